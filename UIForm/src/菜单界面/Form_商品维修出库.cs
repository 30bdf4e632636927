using System;
using System.Data;
using System.Windows.Forms;
using LogicLayer;
using UIForm.Controller;
using UIForm.对话框;
using Utility;

namespace UIForm
{
    /// <summary>
    /// 商品维修出库：手工单号、经手人、部门与送修的商品，保存为报修单（WareRepaireOut.AddDatas），标志“待进”
    /// </summary>
    public partial class Form_商品维修出库 : GridScreen
    {
        private readonly TextBox billnum;
        private readonly TextBox staff;
        private readonly TextBox dept;
        private readonly TextBox remark;

        public Form_商品维修出库()
        {
            billnum = AddText("单号", "", 120);
            staff = AddText("经手人", LoginUser.UserCode, 80);
            dept = AddText("部门", "", 80);
            remark = AddText("备注", "", 120);
            AddButton("保存", Save_Click);
            grid.ReadOnly = false;
            grid.AllowUserToAddRows = true;
            // The grid starts empty with the WareId, SecObjId and WareType columns for entry.
            ShowTable(grid, new DataTable(), "", "WareId", "SecObjId", "WareType");
        }

        /// <summary>
        /// 经手人#部门#标志#时间#备注(Base64)#单号
        /// </summary>
        private void Save_Click(object sender, EventArgs e)
        {
            // The remark is Base64 of its UTF-8 bytes. Base64 never contains '#', so the remark
            // cannot shift the later fields. The flag is always "待进" and the time is the moment of
            // saving.
            string sumInfos = string.Join("#", staff.Text.Trim(), dept.Text.Trim(), "待进", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(remark.Text.Trim())), billnum.Text.Trim());
            WareRepaireOut bl = new WareRepaireOut();
            string msg;
            ShowDone(LogicResult.Done(bl, bl.AddDatas(sumInfos, GridXml(grid, true)), out msg), msg, "保存成功");
        }
    }
}
