/*
 * Sends a date range as two yyyy-MM-dd strings, plus an empty condition, to Analysis and shows
 * either the returned table or its message.
 */
using System;
using System.Windows.Forms;
using LogicLayer;
using UIForm.Controller;
using UIForm.对话框;

namespace UIForm.统计分析
{
    /// <summary>
    /// 款号进销存分析：一段时间各款号的进销存（Analysis.GetStylenoJxcReport）。
    /// 其 SQL 把条件接在 "where POS_SHOPSELL." 之后（空条件时成了 "POS_SHOPSELL. and …"），
    /// 读的 POS_SHOPSELL/POSSHOPHRL 表也不在本库中，查询失败
    /// </summary>
    public partial class Form_款号进销存分析 : GridScreen
    {
        private readonly DateTimePicker start;
        private readonly DateTimePicker end;

        public Form_款号进销存分析()
        {
            start = AddDate("开始日期");
            end = AddDate("结束日期");
            AddButton("查询", Query_Click);
        }

        private void Query_Click(object sender, EventArgs e)
        {
            Analysis bl = new Analysis { bWithSchema = true };
            string msg;
            // The condition argument is always empty here, and the end date carries no time
            // suffix.
            ShowTable(grid, LogicResult.Table(bl, bl.GetStylenoJxcReport(start.Value.ToString("yyyy-MM-dd"), end.Value.ToString("yyyy-MM-dd"), ""), out msg), msg);
        }
    }
}
