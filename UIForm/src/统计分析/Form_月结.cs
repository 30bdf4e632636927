/*
 * Generates or clears the accounting periods, and after either one succeeds it shows the first
 * period. Generation calls the static FinanceMonthInfo.Add with the start date as yyyyMMdd and the
 * year count as typed text. The result of ShowDone decides whether the grid is refreshed.
 */
using System;
using System.Windows.Forms;
using LogicLayer;
using UIForm.Controller;
using UIForm.对话框;

namespace UIForm.统计分析
{
    /// <summary>
    /// 月结：从开始日期起按月生成几年的会计期间（FinanceMonthInfo），或清空；表格显示第一期
    /// </summary>
    public partial class Form_月结 : GridScreen
    {
        private readonly DateTimePicker start;
        private readonly TextBox years;

        public Form_月结()
        {
            start = AddDate("开始日期");
            years = AddText("年数", "1", 40);
            AddButton("生成", Make_Click);
            AddButton("清空", Clear_Click);
            AddButton("查询", Query_Click);
        }

        private void Make_Click(object sender, EventArgs e)
        {
            // Add is called statically and its result goes straight to ShowDone with an empty
            // message, instead of passing through LogicResult.Done.
            if (ShowDone(FinanceMonthInfo.Add(start.Value.ToString("yyyyMMdd"), years.Text.Trim()), "", "生成成功"))
                Query_Click(sender, e);
        }

        private void Clear_Click(object sender, EventArgs e)
        {
            FinanceMonthInfo bl = new FinanceMonthInfo();
            string msg;
            // Delete takes no argument, and the grid is reloaded only when ShowDone reports
            // success.
            if (ShowDone(LogicResult.Done(bl, bl.Delete(), out msg), msg, "已清空"))
                Query_Click(sender, e);
        }

        private void Query_Click(object sender, EventArgs e)
        {
            FinanceMonthInfo bl = new FinanceMonthInfo { bWithSchema = true };
            string msg;
            ShowTable(grid, LogicResult.Table(bl, bl.GetFirst(), out msg), msg);
        }
    }
}
