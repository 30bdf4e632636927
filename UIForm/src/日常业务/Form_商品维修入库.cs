/*
 * Books repaired goods back in. Header boxes take the repair-out bill number, a manual bill number
 * and a remark, and the editable grid holds the returned items. Save builds a '#'-joined header
 * and calls WareRepaireIn.AddDatas with the out bill number, the header and the grid as XML.
 */
using System;
using System.Data;
using System.Windows.Forms;
using LogicLayer;
using UIForm.Controller;
using UIForm.对话框;
using Utility;

namespace UIForm.日常业务
{
    /// <summary>
    /// 商品维修入库：维修出库单号、手工单号与收回的商品，保存为维修入库（WareRepaireIn.AddDatas）
    /// </summary>
    public partial class Form_商品维修入库 : GridScreen
    {
        private readonly TextBox outbillnum;
        private readonly TextBox billnum;
        private readonly TextBox remark;

        public Form_商品维修入库()
        {
            outbillnum = AddText("出库单号", "", 120);
            billnum = AddText("单号", "", 120);
            remark = AddText("备注", "", 120);
            AddButton("保存", Save_Click);
            grid.ReadOnly = false;
            grid.AllowUserToAddRows = true;
            ShowTable(grid, new DataTable(), "", "warecode", "skucode", "outbillnum", "inrnum", "quantity", "retainNum");
        }

        /// <summary>
        /// statuspos#matrixpos#printCount#billTime#备注(Base64)#billsource
        /// </summary>
        private void Save_Click(object sender, EventArgs e)
        {
            // There are six '#' fields: two empty position fields, print count 0, the current
            // time, the remark as UTF-8 Base64, and the manual bill number as billsource. Base64
            // keeps a '#' in the remark from splitting the header; for example "ab" becomes
            // "YWI=". The bill number is not encoded.
            string sumInfos = string.Join("#", "", "", "0", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(remark.Text.Trim())), billnum.Text.Trim());
            WareRepaireIn bl = new WareRepaireIn();
            string msg;
            // The repair-out bill number travels as its own argument, ahead of the header and the
            // grid XML.
            ShowDone(LogicResult.Done(bl, bl.AddDatas(outbillnum.Text.Trim(), sumInfos, GridXml(grid)), out msg), msg, "保存成功");
        }
    }
}
