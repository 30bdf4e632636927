/*
 * Passes a shop type, a year and a group choice to Analysis and shows either the returned table or
 * its message.
 */
using System;
using System.Windows.Forms;
using LogicLayer;
using UIForm.Controller;
using UIForm.对话框;

namespace UIForm.统计分析
{
    /// <summary>
    /// 部门月销售表：一年中各月的销售（Analysis.GetShopMonthAnalysis）。
    /// 其 SQL 在联接种类之后再写一个 join（“left join join”），且用 SQL Server Compact 不支持的 PIVOT 与
    /// COLLATE Chinese_PRC_CI_AS，读的 POS_SHOPSELL/POSSHOPHRL 表也不在本库中，查询失败
    /// </summary>
    public partial class Form_部门月销售表 : GridScreen
    {
        private readonly TextBox classify;
        private readonly TextBox year;
        private readonly ComboBox group;

        public Form_部门月销售表()
        {
            classify = AddText("门店类型", "", 60);
            // The year defaults to the current year as text. It is trimmed but not checked, so any
            // text reaches the logic layer.
            year = AddText("年份", DateTime.Today.Year.ToString(), 50);
            group = AddCombo("分组", "0", "1", "2");
            AddButton("查询", Query_Click);
        }

        private void Query_Click(object sender, EventArgs e)
        {
            Analysis bl = new Analysis { bWithSchema = true };
            string msg;
            // group.Text sends the chosen item "0", "1" or "2" directly.
            ShowTable(grid, LogicResult.Table(bl, bl.GetShopMonthAnalysis(classify.Text.Trim(), year.Text.Trim(), group.Text), out msg), msg);
        }
    }
}
