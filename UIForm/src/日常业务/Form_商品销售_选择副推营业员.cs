/*
 * Modal dialog choosing two helper salespeople. Before showing it, the caller sets msalecode and,
 * optionally, the current helper codes. On Load, both combos are filled from
 * EmployeeInfo.GetOpCodeInfo, leaving out the main salesperson and preselecting the earlier
 * choices. OK splits each combo's text on '#' back into the code and name fields.
 */
using System;
using System.Data;
using System.Windows.Forms;
using LogicLayer;
using UIForm.Controller;

namespace UIForm.日常业务
{
    /// <summary>
    /// 选择两名副推营业员（主营业员 msalecode 不可再选）
    /// </summary>
    public class Form_商品销售_选择副推营业员 : Form
    {
        /// <summary>
        /// Main salesperson code; any row with this code is left out of both lists.
        /// </summary>
        public string msalecode = "";
        public string ssalecode = "";
        public string ssalecode2 = "";
        public string ssalename = "";
        public string ssalename2 = "";

        private ComboBox cbSaler = new ComboBox();
        private ComboBox cbSaler2 = new ComboBox();
        private Button btnOk = new Button();
        private Button btnCancel = new Button();

        public Form_商品销售_选择副推营业员(Form parent)
        {
            Owner = parent;
            Text = "选择副推营业员";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(300, 110);
            cbSaler.SetBounds(12, 12, 276, 21);
            cbSaler2.SetBounds(12, 42, 276, 21);
            btnOk.SetBounds(132, 76, 75, 25);
            btnOk.Text = "确定";
            btnOk.DialogResult = DialogResult.OK;
            btnOk.Click += btnOk_Click;
            btnCancel.SetBounds(213, 76, 75, 25);
            btnCancel.Text = "取消";
            btnCancel.DialogResult = DialogResult.Cancel;
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            Controls.AddRange(new Control[] { cbSaler, cbSaler2, btnOk, btnCancel });
            Load += Form_Load;
        }

        private void Form_Load(object sender, EventArgs e)
        {
            EmployeeInfo bl = new EmployeeInfo();
            string msg;
            DataTable dt = LogicResult.Table(bl, bl.GetOpCodeInfo(), out msg);
            Fill(cbSaler, dt, ssalecode);
            // The second combo gets its own copy of the table. A null table stays null, and Fill
            // then adds only the blank item.
            Fill(cbSaler2, dt == null ? null : dt.Copy(), ssalecode2);
        }

        private void Fill(ComboBox cb, DataTable dt, string code)
        {
            // The blank first item lets the user pick no helper, and its code then comes back as
            // an empty string.
            cb.Items.Add("");
            if (dt != null && dt.Columns.Count > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    string opcode = dr[0].ToString();
                    if (opcode != msalecode)
                        cb.Items.Add(opcode + "#" + dr[Math.Min(1, dt.Columns.Count - 1)]);
                }
            }
            // Matches on the part before '#'; when several items share that code, the last one
            // ends up selected.
            foreach (object item in cb.Items)
            {
                if (!string.IsNullOrEmpty(code) && item.ToString().Split('#')[0] == code)
                    cb.SelectedItem = item;
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // The combo text can be typed freely. Text without '#' gives a code and an empty name,
            // and a blank entry gives an empty code.
            string[] s1 = cbSaler.Text.Split('#');
            string[] s2 = cbSaler2.Text.Split('#');
            ssalecode = s1[0];
            ssalename = s1.Length > 1 ? s1[1] : "";
            ssalecode2 = s2[0];
            ssalename2 = s2.Length > 1 ? s2[1] : "";
        }
    }
}
