/*
 * Modal list of old-gold recycling settings from OldGoldBackSet.Get. Load binds them to a
 * read-only, full-row-select grid, and the caller reads CurSelectedRows after OK.
 */
using System;
using System.Data;
using System.Windows.Forms;
using LogicLayer;
using UIForm.Controller;

namespace UIForm.日常业务
{
    /// <summary>
    /// 常用旧料：列出旧料回收设置（业务层 OldGoldBackSet），选中的行带回销售窗口
    /// </summary>
    public class Form_常用旧料列表查询 : Form
    {
        /// <summary>
        /// 列表是否被改动过（改动后销售窗口重取下拉表）
        /// </summary>
        public bool Dirty;

        private DataGridView dgvOld = new DataGridView();
        private Button btnOk = new Button();
        private Button btnCancel = new Button();

        public DataGridViewSelectedRowCollection CurSelectedRows
        {
            // Holds whole rows, since SelectionMode is FullRowSelect; it is empty when nothing is
            // selected.
            get { return dgvOld.SelectedRows; }
        }

        public Form_常用旧料列表查询(Form mainForm)
        {
            Owner = mainForm;
            Text = "常用旧料";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(600, 330);
            dgvOld.SetBounds(12, 12, 576, 270);
            dgvOld.ReadOnly = true;
            dgvOld.AllowUserToAddRows = false;
            dgvOld.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            btnOk.SetBounds(432, 294, 75, 25);
            btnOk.Text = "确定";
            btnOk.DialogResult = DialogResult.OK;
            btnCancel.SetBounds(513, 294, 75, 25);
            btnCancel.Text = "取消";
            btnCancel.DialogResult = DialogResult.Cancel;
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            Controls.AddRange(new Control[] { dgvOld, btnOk, btnCancel });
            Load += Form_Load;
        }

        private void Form_Load(object sender, EventArgs e)
        {
            OldGoldBackSet bl = new OldGoldBackSet();
            string msg;
            DataTable dt = LogicResult.Table(bl, bl.Get(), out msg);
            // On failure the message is shown and the grid is bound to null, so it stays empty.
            if (dt == null)
                Utility.DialogUtil.Show(msg);
            dgvOld.DataSource = dt;
        }
    }
}
