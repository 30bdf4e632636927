/*
 * Displays the standard commission for one shop: the query passes the trimmed shop box text to
 * SalerTcRate.Get and shows the resulting table, or the failure message when no table comes back.
 */
using System;
using System.Windows.Forms;
using LogicLayer;
using UIForm.Controller;
using UIForm.对话框;

namespace UIForm.基础设置
{
    /// <summary>
    /// 营业员提成设置：门店的标准提成，其 SQL 在 DbConstant 中（源码没有其文本），查询显示其结果或失败消息
    /// </summary>
    public partial class Form_营业员提成设置 : GridScreen
    {
        private readonly TextBox shop;

        public Form_营业员提成设置()
        {
            shop = AddShop();
            AddButton("查询", Query_Click);
        }

        private void Query_Click(object sender, EventArgs e)
        {
            SalerTcRate bl = new SalerTcRate { bWithSchema = true };
            string msg;
            ShowTable(grid, LogicResult.Table(bl, bl.Get(shop.Text.Trim()), out msg), msg);
        }
    }
}
