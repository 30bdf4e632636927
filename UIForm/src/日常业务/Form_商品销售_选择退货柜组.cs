/*
 * Modal dialog picking the counter that a returned item goes back into. The caller presets
 * countercode and both flags. Load binds the combo to CounterInfo.Get, using column 0 as the value
 * and column 1 (or column 0) as the display text, then selects the preset code and restores the
 * check boxes. OK writes the selection and both flags back to the public fields.
 */
using System;
using System.Data;
using System.Windows.Forms;
using LogicLayer;
using UIForm.Controller;

namespace UIForm.日常业务
{
    /// <summary>
    /// 销售退货：选择退货入哪个柜组（原柜组或另选柜组），“同一柜组”勾选后本次不再询问
    /// </summary>
    public class Form_商品销售_选择退货柜组 : Form
    {
        public string countercode = "";
        public bool issamecounter;
        public bool isoldcounter;

        private ComboBox cbCounter = new ComboBox();
        private CheckBox ckSame = new CheckBox();
        private CheckBox ckOld = new CheckBox();
        private Button btnOk = new Button();

        public Form_商品销售_选择退货柜组()
        {
            Text = "选择退货柜组";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(300, 130);
            cbCounter.SetBounds(12, 12, 276, 21);
            cbCounter.DropDownStyle = ComboBoxStyle.DropDownList;
            ckSame.SetBounds(12, 44, 276, 21);
            ckSame.Text = "以后退货都退入此柜组";
            ckOld.SetBounds(12, 68, 276, 21);
            ckOld.Text = "退回原柜组";
            btnOk.SetBounds(213, 96, 75, 25);
            btnOk.Text = "确定";
            btnOk.DialogResult = DialogResult.OK;
            btnOk.Click += btnOk_Click;
            AcceptButton = btnOk;
            Controls.AddRange(new Control[] { cbCounter, ckSame, ckOld, btnOk });
            Load += Form_Load;
        }

        private void Form_Load(object sender, EventArgs e)
        {
            CounterInfo bl = new CounterInfo();
            string msg;
            DataTable dt = LogicResult.Table(bl, bl.Get(), out msg);
            if (dt != null && dt.Columns.Count > 0)
            {
                cbCounter.DataSource = dt;
                cbCounter.ValueMember = dt.Columns[0].ColumnName;
                cbCounter.DisplayMember = dt.Columns[Math.Min(1, dt.Columns.Count - 1)].ColumnName;
                // ?? turns a null preset into an empty string before it is matched against the
                // value column.
                cbCounter.SelectedValue = countercode ?? "";
            }
            // The flags are restored even when the counter list fails to load.
            ckSame.Checked = issamecounter;
            ckOld.Checked = isoldcounter;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // SelectedValue is null when no counter is selected or the list failed to load;
            // countercode then keeps its preset value.
            if (cbCounter.SelectedValue != null)
                countercode = cbCounter.SelectedValue.ToString();
            issamecounter = ckSame.Checked;
            isoldcounter = ckOld.Checked;
        }
    }
}
