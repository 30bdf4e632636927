/*
 * Modal picker over the sale form's held-bill table. The grid binds straight to
 * saleForm.dt_GuaDan. The pick button returns Yes rather than OK, so callers test for Yes before
 * reading CurSelectedRows.
 */
using System;
using System.Windows.Forms;

namespace UIForm.日常业务
{
    /// <summary>
    /// 调单：列出销售窗口已挂起的明细，选中的行取回（Yes）
    /// </summary>
    public class Form_商品销售_调单 : Form
    {
        private DataGridView dgvHang = new DataGridView();
        private Button btnOk = new Button();
        private Button btnCancel = new Button();

        public DataGridViewSelectedRowCollection CurSelectedRows
        {
            // Full-row select makes each selected item a whole held line; the collection is empty
            // if nothing is chosen.
            get { return dgvHang.SelectedRows; }
        }

        public Form_商品销售_调单(Form_商品销售 saleForm)
        {
            Owner = saleForm;
            Text = "调单";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(600, 330);
            dgvHang.SetBounds(12, 12, 576, 270);
            dgvHang.ReadOnly = true;
            dgvHang.AllowUserToAddRows = false;
            dgvHang.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            // Binds to the sale form's own table, so the rows shown are that form's held data
            // itself.
            dgvHang.DataSource = saleForm.dt_GuaDan;
            btnOk.SetBounds(432, 294, 75, 25);
            btnOk.Text = "调单";
            btnOk.DialogResult = DialogResult.Yes;
            btnCancel.SetBounds(513, 294, 75, 25);
            btnCancel.Text = "取消";
            btnCancel.DialogResult = DialogResult.Cancel;
            CancelButton = btnCancel;
            Controls.AddRange(new Control[] { dgvHang, btnOk, btnCancel });
        }
    }
}
