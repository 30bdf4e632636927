/*
 * Screen for single-item price adjustment. The header fields are joined with '#' into one string
 * and sent to InPriceModify.ModifySalePrice, together with the editable grid as XML. ShowDone
 * reports the outcome.
 */
using System;
using System.Data;
using System.Windows.Forms;
using LogicLayer;
using UIForm.Controller;
using UIForm.对话框;
using Utility;

namespace UIForm.日常业务.商品价格管理
{
    /// <summary>
    /// 单品金价工费调整：手工单号、供应商与商品的新售价，保存为调价单（InPriceModify.ModifySalePrice）
    /// </summary>
    public partial class Form_单品金价工费调整 : GridScreen
    {
        private readonly TextBox billnum;
        private readonly DateTimePicker time;
        private readonly TextBox remark;
        private readonly TextBox supplier;

        public Form_单品金价工费调整()
        {
            billnum = AddText("单号", "", 120);
            time = AddDate("调整时间");
            remark = AddText("备注", "", 120);
            supplier = AddText("供应商", "", 80);
            AddButton("保存", Save_Click);
            grid.ReadOnly = false;
            grid.AllowUserToAddRows = true;
            ShowTable(grid, new DataTable(), "", "ware_id", "inTime", "AUAdjustqty", "AUCanUseNum", "AUOutStoreQty", "uSupplierId",
                "useNum", "uWareUprice", "uWarePrice", "AURealcost");
        }

        /// <summary>
        /// 单据编号#调整时间#调整人员#备注#供应商
        /// </summary>
        private void Save_Click(object sender, EventArgs e)
        {
            // Field order is fixed by position, and an empty field still keeps its slot; for
            // example, code X1, an empty remark and supplier S give X1#<date>#<user>##S.
            string sumInfos = string.Join("#", billnum.Text.Trim(), time.Value.ToString("yyyy-MM-dd"), LoginUser.UserCode,
                remark.Text.Trim(), supplier.Text.Trim());
            InPriceModify bl = new InPriceModify();
            string msg;
            ShowDone(LogicResult.Done(bl, bl.ModifySalePrice(sumInfos, GridXml(grid)), out msg), msg, "保存成功");
        }
    }
}
