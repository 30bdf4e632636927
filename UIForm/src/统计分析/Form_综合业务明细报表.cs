/*
 * Replaces the inherited single grid with a tab control holding one named grid per business type.
 * A query fills every tab from its own logic object for the chosen day and shop. Grids are found
 * again by the name passed to NewGrid, so the tab names and the names given to Page must match.
 * All five queries share one msg variable.
 */
using System;
using System.Windows.Forms;
using LogicLayer;
using UIForm.Controller;
using UIForm.对话框;

namespace UIForm.统计分析
{
    /// <summary>
    /// 综合业务明细报表：每种业务一页，各由其 GetBillsByDate 填充。
    /// 销售按日期（单号中的 yyyy-MM-dd）统计小票数，调拨、返厂列出该日期之后的单据，报损列出该日（yyyyMMdd）的汇总，
    /// 账务单的查询只有 WHERE 部分，执行失败
    /// </summary>
    public partial class Form_综合业务明细报表 : GridScreen
    {
        private readonly DateTimePicker date;
        private readonly TextBox shop;
        private readonly TabControl tabs = new TabControl { Dock = DockStyle.Fill };

        public Form_综合业务明细报表()
        {
            date = AddDate("日期");
            shop = AddShop();
            AddButton("查询", Query_Click);
            // The inherited grid is taken off the form so that the tab control can take its place.
            Controls.Remove(grid);
            foreach (string name in new[] { "销售", "调拨", "返厂", "报损", "账务" })
            {
                TabPage page = new TabPage(name);
                DataGridView g = NewGrid(name);
                g.Dock = DockStyle.Fill;
                page.Controls.Add(g);
                tabs.TabPages.Add(page);
            }
            Controls.Add(tabs);
            // BringToFront puts the tabs at the front of the z-order, so Fill docking gives them
            // only the space the filter controls leave.
            tabs.BringToFront();
        }

        private DataGridView Page(string name)
        {
            // Searches nested controls by Name, which requires NewGrid to set the grid's Name to
            // the tab text. If no control has that name, indexing the empty result throws.
            return (DataGridView)tabs.Controls.Find(name, true)[0];
        }

        private void Query_Click(object sender, EventArgs e)
        {
            string day = date.Value.ToString("yyyy-MM-dd");
            string shopcode = shop.Text.Trim();
            string msg;
            SaleHistoryInfo sale = new SaleHistoryInfo { bWithSchema = true };
            // The return value of ShowTable is ignored throughout, so every page is queried even
            // when an earlier one reports an error.
            ShowTable(Page("销售"), LogicResult.Table(sale, sale.GetBillsByDate(day, shopcode), out msg), msg);
            DiaoboBillInfo transfer = new DiaoboBillInfo { bWithSchema = true };
            ShowTable(Page("调拨"), LogicResult.Table(transfer, transfer.GetBillsByDate(day, shopcode), out msg), msg);
            WareBackFactory back = new WareBackFactory { bWithSchema = true };
            ShowTable(Page("返厂"), LogicResult.Table(back, back.GetBillsByDate(day, shopcode), out msg), msg);
            WareBs bs = new WareBs { bWithSchema = true };
            // Loss bills take the day as yyyyMMdd, while the other four pages use yyyy-MM-dd.
            ShowTable(Page("报损"), LogicResult.Table(bs, bs.GetBillsByDate(date.Value.ToString("yyyyMMdd"), shopcode), out msg), msg);
            AccountMoneyInfo account = new AccountMoneyInfo { bWithSchema = true };
            ShowTable(Page("账务"), LogicResult.Table(account, account.GetBillsByDate(day, shopcode), out msg), msg);
        }
    }
}
