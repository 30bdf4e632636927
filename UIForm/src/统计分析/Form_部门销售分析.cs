/*
 * Sums sales quantity, amount and margin over a date range for an optional shop type, grouped as
 * chosen, and shows the result.
 */
using System;
using System.Windows.Forms;
using LogicLayer;
using UIForm.Controller;
using UIForm.对话框;

namespace UIForm.统计分析
{
    /// <summary>
    /// 部门销售分析：一段时间按柜组或按门店类型汇总的销量、金额与毛利（SaleHistoryInfo.GetShopCounterMaoliSummary）
    /// </summary>
    public partial class Form_部门销售分析 : GridScreen
    {
        private readonly DateTimePicker start;
        private readonly DateTimePicker end;
        private readonly TextBox classify;
        private readonly ComboBox groupby;

        public Form_部门销售分析()
        {
            start = AddDate("开始日期");
            end = AddDate("结束日期");
            classify = AddText("门店类型", "", 60);
            groupby = AddCombo("汇总", "按柜组", "按类型");
            AddButton("查询", Query_Click);
        }

        private void Query_Click(object sender, EventArgs e)
        {
            SaleHistoryInfo bl = new SaleHistoryInfo { bWithSchema = true };
            string msg;
            // The grouping is sent as its position ("0" for 按柜组, "1" for 按类型). The end date is
            // padded to 23:59:59 to cover the whole last day, and an empty shop type is sent as an
            // empty string.
            ShowTable(grid, LogicResult.Table(bl, bl.GetShopCounterMaoliSummary(classify.Text.Trim(),
                start.Value.ToString("yyyy-MM-dd"), end.Value.ToString("yyyy-MM-dd") + " 23:59:59",
                groupby.SelectedIndex.ToString()), out msg), msg);
        }
    }
}
