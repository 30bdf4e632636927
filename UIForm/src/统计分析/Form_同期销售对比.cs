/*
 * Sales comparison between a current period and a comparison period. The constructor adds a shop
 * box, a group choice and four date pickers, and the query sends all six values as strings to the
 * logic layer.
 */
using System;
using System.Windows.Forms;
using LogicLayer;
using UIForm.Controller;
using UIForm.对话框;

namespace UIForm.统计分析
{
    /// <summary>
    /// 同期销售对比：本期与上期的销售对比（Analysis.GetSaleCompare）。
    /// 其 SQL 在联接种类之后再写一个 join（“left join join”），且用 SQL Server Compact 不支持的 PIVOT 与
    /// COLLATE Chinese_PRC_CI_AS，读的 POS_SHOPSELL/POSSHOPHRL 表也不在本库中，查询失败
    /// </summary>
    public partial class Form_同期销售对比 : GridScreen
    {
        private readonly TextBox shop;
        private readonly ComboBox group;
        private readonly DateTimePicker start;
        private readonly DateTimePicker end;
        private readonly DateTimePicker lastStart;
        private readonly DateTimePicker lastEnd;

        public Form_同期销售对比()
        {
            shop = AddShop();
            group = AddCombo("分组", "0", "1", "2");
            start = AddDate("本期开始");
            end = AddDate("本期结束");
            lastStart = AddDate("上期开始");
            lastEnd = AddDate("上期结束");
            // Both comparison pickers start at the current date moved back one year. AddYears
            // turns a 29 February start into 28 February.
            lastStart.Value = lastStart.Value.AddYears(-1);
            lastEnd.Value = lastEnd.Value.AddYears(-1);
            AddButton("查询", Query_Click);
        }

        private void Query_Click(object sender, EventArgs e)
        {
            Analysis bl = new Analysis { bWithSchema = true };
            string msg;
            // group.Text sends the chosen item "0", "1" or "2" as is. Every date is sent as
            // yyyy-MM-dd with no time part.
            ShowTable(grid, LogicResult.Table(bl, bl.GetSaleCompare(shop.Text.Trim(), group.Text,
                start.Value.ToString("yyyy-MM-dd"), end.Value.ToString("yyyy-MM-dd"),
                lastStart.Value.ToString("yyyy-MM-dd"), lastEnd.Value.ToString("yyyy-MM-dd")), out msg), msg);
        }
    }
}
