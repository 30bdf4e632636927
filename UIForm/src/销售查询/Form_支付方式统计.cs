using System;
using System.Windows.Forms;
using LogicLayer;
using UIForm.Controller;
using UIForm.对话框;
using Utility;

namespace UIForm.销售查询
{
    /// <summary>
    /// 支付方式统计：时段内各支付方式的应收与实收（CashGuestStat）
    /// </summary>
    public partial class Form_支付方式统计 : GridScreen
    {
        private readonly TextBox shop;
        private readonly DateTimePicker start;
        private readonly DateTimePicker end;
        private readonly TextBox banci;

        public Form_支付方式统计()
        {
            shop = AddShop();
            start = AddDate("开始日期");
            end = AddDate("结束日期");
            banci = AddText("班次", "0", 40);
            AddButton("查询", Query_Click);
        }

        private void Query_Click(object sender, EventArgs e)
        {
            SaleHistoryInfo bl = new SaleHistoryInfo { bWithSchema = true };
            string msg;
            bool ok = bl.GetPaymentSummaryNew(shop.Text.Trim(), start.Value.ToString("yyyy-MM-dd"), end.Value.ToString("yyyy-MM-dd 23:59:59"), StringConvert.str2int32(banci.Text));
            ShowTable(grid, LogicResult.Table(bl, ok, out msg), msg);
        }
    }
}
