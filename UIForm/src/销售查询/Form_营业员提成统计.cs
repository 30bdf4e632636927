/*
 * Builds a query screen with a shop box and two date pickers. The button click asks SalerTcRate
 * for commission amounts over that span. LogicResult.Table turns the outcome into a table or a
 * message, and ShowTable puts it in the grid.
 */
using System;
using System.Windows.Forms;
using LogicLayer;
using UIForm.Controller;
using UIForm.对话框;

namespace UIForm.销售查询
{
    /// <summary>
    /// 营业员提成统计：门店时段内的提成金额
    /// </summary>
    public partial class Form_营业员提成统计 : GridScreen
    {
        private readonly TextBox shop;
        private readonly DateTimePicker start;
        private readonly DateTimePicker end;

        public Form_营业员提成统计()
        {
            shop = AddShop();
            start = AddDate("开始日期");
            end = AddDate("结束日期");
            AddButton("查询", Query_Click);
        }

        private void Query_Click(object sender, EventArgs e)
        {
            SalerTcRate bl = new SalerTcRate { bWithSchema = true };
            string msg;
            // The start string names only the day, while the end string names the last second of
            // the chosen day, so the span takes in all of its final day.
            bool ok = bl.GetTcMoney(shop.Text.Trim(), start.Value.ToString("yyyy-MM-dd"), end.Value.ToString("yyyy-MM-dd 23:59:59"));
            ShowTable(grid, LogicResult.Table(bl, ok, out msg), msg);
        }
    }
}
