/*
 * A dialog owned by the sales form. The user types a sale bill number, and Query loads its details
 * into both the grid and the public dt. After OK, the caller reads CurSelectedRows to learn which
 * rows to bring back as returns.
 */
using System;
using System.Data;
using System.Windows.Forms;
using LogicLayer;
using UIForm.Controller;

namespace UIForm.日常业务
{
    /// <summary>
    /// 按销售单号查出销售明细（业务层 SaleHistoryInfo.GetSaleDetail），选中的行按退货带回销售窗口
    /// </summary>
    public class Form_商品退货_查询销售记录 : Form
    {
        /// <summary>
        /// Holds the last query's table. It is null before any query, and whenever
        /// LogicResult.Table returned null.
        /// </summary>
        public DataTable dt;

        private TextBox txtBillnum = new TextBox();
        private Button btnQuery = new Button();
        private DataGridView dgvSale = new DataGridView();
        private Button btnOk = new Button();
        private Button btnCancel = new Button();

        /// <summary>
        /// Returns the grid's live selection, so the rows belong to whatever result the grid holds
        /// when this is read.
        /// </summary>
        public DataGridViewSelectedRowCollection CurSelectedRows
        {
            get { return dgvSale.SelectedRows; }
        }

        public Form_商品退货_查询销售记录(Form saleForm)
        {
            // Setting the sales form as Owner keeps this dialog above it, and CenterParent centres
            // the dialog on it when shown modally.
            Owner = saleForm;
            Text = "查询销售记录";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(600, 360);
            txtBillnum.SetBounds(12, 12, 200, 21);
            btnQuery.SetBounds(218, 10, 75, 25);
            btnQuery.Text = "查询";
            btnQuery.Click += btnQuery_Click;
            dgvSale.SetBounds(12, 42, 576, 270);
            dgvSale.ReadOnly = true;
            dgvSale.AllowUserToAddRows = false;
            // With full-row selection, the grid is read-only and has no new-row line, so every
            // selected row is a real sale line.
            dgvSale.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            // OK has no click handler; it only closes the dialog with DialogResult.OK. Escape
            // triggers Cancel through CancelButton.
            btnOk.SetBounds(432, 324, 75, 25);
            btnOk.Text = "确定";
            btnOk.DialogResult = DialogResult.OK;
            btnCancel.SetBounds(513, 324, 75, 25);
            btnCancel.Text = "取消";
            btnCancel.DialogResult = DialogResult.Cancel;
            CancelButton = btnCancel;
            Controls.AddRange(new Control[] { txtBillnum, btnQuery, dgvSale, btnOk, btnCancel });
        }

        private void btnQuery_Click(object sender, EventArgs e)
        {
            SaleHistoryInfo bl = new SaleHistoryInfo();
            string msg;
            dt = LogicResult.Table(bl, bl.GetSaleDetail(txtBillnum.Text.Trim()), out msg);
            // A null table shows the message, and assigning null to the grid still clears any
            // earlier result.
            if (dt == null)
                Utility.DialogUtil.Show(msg);
            dgvSale.DataSource = dt;
        }
    }
}
