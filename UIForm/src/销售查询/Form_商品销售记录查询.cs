using System;
using System.Windows.Forms;
using LogicLayer;
using UIForm.Controller;
using UIForm.对话框;

namespace UIForm.销售查询
{
    /// <summary>
    /// 商品销售记录查询：某日某店的销售记录（shangping），选中一行看其单据明细
    /// </summary>
    public partial class Form_商品销售记录查询 : GridScreen
    {
        private readonly DateTimePicker date;
        private readonly TextBox shop;
        private readonly ComboBox sellflag;
        private readonly DataGridView lines = NewGrid("单据明细");

        public Form_商品销售记录查询()
        {
            date = AddDate("日期");
            shop = AddShop();
            sellflag = AddCombo("卖出标记", "All", "W_", "R_", "Q_");
            AddButton("查询", Query_Click);
            AddButton("明细", Lines_Click);
            lines.Dock = DockStyle.Bottom;
            lines.Height = 180;
            Controls.Add(lines);
        }

        private void Query_Click(object sender, EventArgs e)
        {
            SaleHistoryInfo bl = new SaleHistoryInfo { bWithSchema = true };
            string msg;
            bool ok = bl.GetSaleReport("0", shop.Text.Trim(), date.Value.ToString("yyyy-MM-dd"), sellflag.Text, "", 0);
            ShowTable(grid, LogicResult.Table(bl, ok, out msg), msg);
        }

        private void Lines_Click(object sender, EventArgs e)
        {
            if (grid.CurrentRow == null)
                return;
            SaleHistoryInfo bl = new SaleHistoryInfo { bWithSchema = true };
            string msg;
            bool ok = bl.LoadSaleBillData(grid.CurrentRow.Cells["salebillnum"].Value + "");
            ShowTable(lines, LogicResult.Table(bl, ok, out msg), msg);
        }
    }
}
