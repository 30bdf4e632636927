/*
 * Edits member card levels in an editable grid: Query binds the table from VipInfo.GetVipClass,
 * and Save sends all grid rows as XML to SaveVipClassSet, so the saved data is whatever the grid
 * holds at that moment, including added rows.
 */
using System;
using LogicLayer;
using UIForm.Controller;
using UIForm.对话框;

namespace UIForm.客户管理
{
    /// <summary>
    /// 会员等级设置：会员卡类型（等级、名称、下限），整表保存（VipInfo.GetVipClass / SaveVipClassSet）
    /// </summary>
    public partial class Form_会员等级设置 : GridScreen
    {
        public Form_会员等级设置()
        {
            AddButton("查询", Query_Click);
            AddButton("保存", Save_Click);
            grid.ReadOnly = false;
            grid.AllowUserToAddRows = true;
        }

        private void Query_Click(object sender, EventArgs e)
        {
            VipInfo bl = new VipInfo { bWithSchema = true };
            string msg;
            ShowTable(grid, LogicResult.Table(bl, bl.GetVipClass(), out msg), msg);
        }

        private void Save_Click(object sender, EventArgs e)
        {
            VipInfo bl = new VipInfo();
            string msg;
            ShowDone(LogicResult.Done(bl, bl.SaveVipClassSet(GridXml(grid)), out msg), msg, "保存成功");
        }
    }
}
