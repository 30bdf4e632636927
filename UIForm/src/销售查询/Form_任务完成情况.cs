using System;
using System.Windows.Forms;
using LogicLayer;
using UIForm.Controller;
using UIForm.对话框;
using Utility;

namespace UIForm.销售查询
{
    /// <summary>
    /// 任务完成情况：某年或某月的销售任务完成情况
    /// </summary>
    public partial class Form_任务完成情况 : GridScreen
    {
        private readonly ComboBox type;
        private readonly DateTimePicker date;

        public Form_任务完成情况()
        {
            type = AddCombo("统计方式", "按月", "按年");
            date = AddDate("年月");
            date.CustomFormat = "yyyy-MM";
            AddButton("查询", Query_Click);
        }

        private void Query_Click(object sender, EventArgs e)
        {
            bool year = type.SelectedIndex == 1;
            SaleHistoryInfo bl = new SaleHistoryInfo { bWithSchema = true };
            string msg;
            bool ok = bl.GetTaskInfo(year ? "year" : "month", date.Value.ToString(year ? "yyyy" : "yyyyMM"), LoginUser.UserCode);
            ShowTable(grid, LogicResult.Table(bl, ok, out msg), msg);
        }
    }
}
