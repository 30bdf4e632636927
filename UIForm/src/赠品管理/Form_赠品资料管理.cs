using System;
using LogicLayer;
using UIForm.Controller;
using UIForm.对话框;

namespace UIForm.赠品管理
{
    /// <summary>
    /// 赠品资料管理：赠品资料表 sp_shop.tblGiftInfo（带架构名，SQL Server Compact 没有），查询显示其失败消息
    /// </summary>
    public partial class Form_赠品资料管理 : GridScreen
    {
        public Form_赠品资料管理()
        {
            AddButton("查询", Query_Click);
        }

        private void Query_Click(object sender, EventArgs e)
        {
            GiftInfo bl = new GiftInfo { bWithSchema = true };
            string msg;
            ShowTable(grid, LogicResult.Table(bl, bl.Get(), out msg), msg);
        }
    }
}
