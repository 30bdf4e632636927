using System;
using System.Windows.Forms;
using LogicLayer;
using UIForm.Controller;
using UIForm.对话框;

namespace UIForm.销售查询
{
    /// <summary>
    /// 商场提成统计：门店时段内（某营业员）的商场场租费
    /// </summary>
    public partial class Form_商场提成统计 : GridScreen
    {
        private readonly TextBox shop;
        private readonly DateTimePicker start;
        private readonly DateTimePicker end;
        private readonly TextBox employee;

        public Form_商场提成统计()
        {
            shop = AddShop();
            start = AddDate("开始日期");
            end = AddDate("结束日期");
            employee = AddText("营业员", "", 80);
            AddButton("查询", Query_Click);
        }

        private void Query_Click(object sender, EventArgs e)
        {
            SaleHistoryInfo bl = new SaleHistoryInfo { bWithSchema = true };
            string msg;
            bool ok = bl.GetRateFeeMoney(shop.Text.Trim(), start.Value.ToString("yyyy-MM-dd"), end.Value.ToString("yyyy-MM-dd"), employee.Text.Trim());
            ShowTable(grid, LogicResult.Table(bl, ok, out msg), msg);
        }
    }
}
