/*
 * Reads a group choice and three band parameters (start value, interval and band count), then
 * passes them as raw text with an empty condition to Analysis.
 */
using System;
using System.Windows.Forms;
using LogicLayer;
using UIForm.Controller;
using UIForm.对话框;

namespace UIForm.统计分析
{
    /// <summary>
    /// 销售统计分析：按价格分段的销售统计（Analysis.GetSaleAnalysis）。
    /// 其 SQL 把条件接在 "having min(…)=" 之后，空条件与 ConditionHelper 给出的 " where …" 都使语句无效，
    /// 且用 COLLATE Chinese_PRC_CI_AS，读的 POS_SHOPSELL/POSSHOPHRL 表不在本库中，查询失败
    /// </summary>
    public partial class Form_销售统计分析 : GridScreen
    {
        private readonly ComboBox group;
        private readonly TextBox from;
        private readonly TextBox step;
        private readonly TextBox count;

        public Form_销售统计分析()
        {
            group = AddCombo("分组", "0", "1", "2");
            from = AddText("起始值", "0", 60);
            step = AddText("间隔", "1000", 60);
            count = AddText("段数", "5", 40);
            AddButton("查询", Query_Click);
        }

        private void Query_Click(object sender, EventArgs e)
        {
            Analysis bl = new Analysis { bWithSchema = true };
            string msg;
            // None of the three band values is parsed here, so non-numeric text reaches the logic
            // layer unchanged.
            ShowTable(grid, LogicResult.Table(bl, bl.GetSaleAnalysis(group.Text, "", from.Text.Trim(), step.Text.Trim(), count.Text.Trim()), out msg), msg);
        }
    }
}
