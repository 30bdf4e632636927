using System;
using System.Windows.Forms;
using LogicLayer;
using UIForm.Controller;
using UIForm.对话框;
using Utility;

namespace UIForm.销售查询
{
    /// <summary>
    /// 收银员日结单：收银员某日（某班次）的收款汇总
    /// </summary>
    public partial class Form_收银员日结单 : GridScreen
    {
        private readonly TextBox cashier;
        private readonly DateTimePicker date;
        private readonly TextBox banci;

        public Form_收银员日结单()
        {
            cashier = AddText("收银员", LoginUser.UserCode, 80);
            date = AddDate("日期");
            banci = AddText("班次", "0", 40);
            AddButton("查询", Query_Click);
        }

        private void Query_Click(object sender, EventArgs e)
        {
            SaleHistoryInfo bl = new SaleHistoryInfo { bWithSchema = true };
            string msg;
            bool ok = bl.GetEmployeeDayReport(cashier.Text.Trim(), date.Value.ToString("yyyy-MM-dd"), StringConvert.str2int32(banci.Text));
            ShowTable(grid, LogicResult.Table(bl, ok, out msg), msg);
        }
    }
}
