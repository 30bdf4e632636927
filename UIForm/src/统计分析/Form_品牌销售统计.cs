/*
 * Passes the trimmed shop code and a date range to SaleHistoryInfo and shows either the returned
 * table or its message.
 */
using System;
using System.Windows.Forms;
using LogicLayer;
using UIForm.Controller;
using UIForm.对话框;

namespace UIForm.统计分析
{
    /// <summary>
    /// 品牌销售统计：门店一段时间各品牌（sellingpoint）的销量（SaleHistoryInfo.GetBrandSummary）
    /// </summary>
    public partial class Form_品牌销售统计 : GridScreen
    {
        private readonly TextBox shop;
        private readonly DateTimePicker start;
        private readonly DateTimePicker end;

        public Form_品牌销售统计()
        {
            shop = AddShop();
            start = AddDate("开始日期");
            end = AddDate("结束日期");
            AddButton("查询", Query_Click);
        }

        private void Query_Click(object sender, EventArgs e)
        {
            SaleHistoryInfo bl = new SaleHistoryInfo { bWithSchema = true };
            string msg;
            // " 23:59:59" is appended to the end date so that sales made at any time on the chosen
            // last day are still inside the range.
            ShowTable(grid, LogicResult.Table(bl, bl.GetBrandSummary(shop.Text.Trim(),
                start.Value.ToString("yyyy-MM-dd"), end.Value.ToString("yyyy-MM-dd") + " 23:59:59"), out msg), msg);
        }
    }
}
