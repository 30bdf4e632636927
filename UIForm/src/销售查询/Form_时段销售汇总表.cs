using System;
using System.Windows.Forms;
using LogicLayer;
using UIForm.Controller;
using UIForm.对话框;

namespace UIForm.销售查询
{
    /// <summary>
    /// 时段销售汇总表：按销售时段汇总笔数、数量、金额（shangping_se）
    /// </summary>
    public partial class Form_时段销售汇总表 : GridScreen
    {
        /// <summary>
        /// 汇总方式对应的 sumType：1 年、2 月、4 周
        /// </summary>
        private static readonly string[] SumTypes = { "1", "2", "4" };
        private readonly ComboBox sumType;

        public Form_时段销售汇总表()
        {
            sumType = AddCombo("汇总方式", "年", "月", "周");
            AddButton("查询", Query_Click);
        }

        private void Query_Click(object sender, EventArgs e)
        {
            SaleHistoryInfo bl = new SaleHistoryInfo { bWithSchema = true };
            string msg;
            bool ok = bl.GetSaleSummary(SumTypes[sumType.SelectedIndex], "", "");
            ShowTable(grid, LogicResult.Table(bl, ok, out msg), msg);
        }
    }
}
