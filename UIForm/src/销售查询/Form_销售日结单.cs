/*
 * A grid screen for the daily settlement report. The chosen type (yz or dp), the trimmed shop code
 * and the picked day go to SaleHistoryInfo.GetSaleDayReport. LogicResult.Table turns the outcome
 * into a table or message for the grid.
 */
using System;
using System.Windows.Forms;
using LogicLayer;
using UIForm.Controller;
using UIForm.对话框;

namespace UIForm.销售查询
{
    /// <summary>
    /// 销售日结单：某店某日的收款日报（类型 yz、dp 各有其列）
    /// </summary>
    public partial class Form_销售日结单 : GridScreen
    {
        private readonly ComboBox type;
        private readonly TextBox shop;
        private readonly DateTimePicker date;

        public Form_销售日结单()
        {
            type = AddCombo("类型", "yz", "dp");
            shop = AddShop();
            date = AddDate("日期");
            AddButton("查询", Query_Click);
        }

        private void Query_Click(object sender, EventArgs e)
        {
            SaleHistoryInfo bl = new SaleHistoryInfo { bWithSchema = true };
            string msg;
            // The fourth argument is passed as an empty string.
            bool ok = bl.GetSaleDayReport(type.Text, shop.Text.Trim(), date.Value.ToString("yyyy-MM-dd"), "");
            ShowTable(grid, LogicResult.Table(bl, ok, out msg), msg);
        }
    }
}
