using System;
using System.Windows.Forms;
using LogicLayer;
using UIForm.Controller;
using UIForm.对话框;

namespace UIForm.销售查询
{
    /// <summary>
    /// 营业员主副推明细：营业员时段内的销售明细
    /// </summary>
    public partial class Form_营业员主副推明细 : GridScreen
    {
        private readonly TextBox employee;
        private readonly DateTimePicker start;
        private readonly DateTimePicker end;

        public Form_营业员主副推明细()
        {
            employee = AddText("营业员", "", 80);
            start = AddDate("开始日期");
            end = AddDate("结束日期");
            AddButton("查询", Query_Click);
        }

        private void Query_Click(object sender, EventArgs e)
        {
            SaleHistoryInfo bl = new SaleHistoryInfo { bWithSchema = true };
            string msg;
            bool ok = bl.GetEmployeeSaleDetail(employee.Text.Trim(), start.Value.ToString("yyyy-MM-dd"), end.Value.ToString("yyyy-MM-dd 23:59:59"));
            ShowTable(grid, LogicResult.Table(bl, ok, out msg), msg);
        }
    }
}
