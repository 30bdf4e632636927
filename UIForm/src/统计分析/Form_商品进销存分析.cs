/*
 * Requests a stock-band analysis over a date range, grouped by the combo choice, with the band
 * limits typed as a semicolon-separated list.
 */
using System;
using System.Windows.Forms;
using LogicLayer;
using UIForm.Controller;
using UIForm.对话框;

namespace UIForm.统计分析
{
    /// <summary>
    /// 商品进销存分析：一段时间按商品或厂家、按库存金额分段的结存（SelfPartAnalysis.GetJXCPartAnalysis）。
    /// 其 SQL 写了两次 SELECT，在每个分支的 "and {3}" 处放条件（空条件与 ConditionHelper 给出的 " where …"
    /// 都使语句无效），且所读的进销存明细表不在本库中，查询失败
    /// </summary>
    public partial class Form_商品进销存分析 : GridScreen
    {
        private readonly ComboBox group;
        private readonly DateTimePicker start;
        private readonly DateTimePicker end;
        private readonly TextBox parts;

        public Form_商品进销存分析()
        {
            group = AddCombo("汇总", "按厂家", "按商品");
            start = AddDate("开始日期");
            end = AddDate("结束日期");
            parts = AddText("分段", "1000;5000", 160);
            AddButton("查询", Query_Click);
        }

        private void Query_Click(object sender, EventArgs e)
        {
            SelfPartAnalysis bl = new SelfPartAnalysis { bWithSchema = true };
            string msg;
            // group is sent by position ("0" for 按厂家, "1" for 按商品), and the dates have no time
            // part. The condition argument is empty, and the band list is trimmed but not parsed,
            // so "1000;5000" reaches the logic layer exactly as typed.
            ShowTable(grid, LogicResult.Table(bl, bl.GetJXCPartAnalysis(group.SelectedIndex.ToString(),
                start.Value.ToString("yyyy-MM-dd"), end.Value.ToString("yyyy-MM-dd"), "", parts.Text.Trim()), out msg), msg);
        }
    }
}
