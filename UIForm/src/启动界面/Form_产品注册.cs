/*
 * Shows a registration dialog that checks an entered code against one computed from the machine id
 * and a password read from the hardware key. The caller sets machineid before showing the form,
 * and the Load handler copies it into the read-only box. A matching code sets bRegOk and closes
 * the dialog with OK; cancelling leaves bRegOk false.
 */
using System;
using System.Windows.Forms;
using Utility;

namespace UIForm.其他界面
{
    /// <summary>
    /// 产品注册：注册码须与加密锁按本机识别码算出的注册码相同
    /// </summary>
    public partial class Form_产品注册 : Form
    {
        public string machineid = "";
        public string warename = "";
        /// <summary>
        /// Stays false unless the register click finds a matching code.
        /// </summary>
        public bool bRegOk = false;

        private TextBox tbMachineId;
        private TextBox tbRegCode;

        public Form_产品注册()
        {
            Text = "产品注册";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new System.Drawing.Size(420, 150);
            TableLayoutPanel p = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(10) };
            tbMachineId = new TextBox { ReadOnly = true, Width = 300 };
            tbRegCode = new TextBox { Width = 300 };
            Button btnReg = new Button { Text = "注册" };
            Button btnCancel = new Button { Text = "取消", DialogResult = DialogResult.Cancel };
            btnReg.Click += new EventHandler(btnReg_Click);
            p.Controls.Add(new Label { Text = "机器识别码:", AutoSize = true }, 0, 0);
            p.Controls.Add(tbMachineId, 1, 0);
            p.Controls.Add(new Label { Text = "注册码:", AutoSize = true }, 0, 1);
            p.Controls.Add(tbRegCode, 1, 1);
            p.Controls.Add(btnReg, 0, 2);
            p.Controls.Add(btnCancel, 1, 2);
            Controls.Add(p);
            // Enter runs the register click, and Esc closes the dialog through the cancel button.
            AcceptButton = btnReg;
            CancelButton = btnCancel;
            Load += new EventHandler(Form_产品注册_Load);
        }

        private void Form_产品注册_Load(object sender, EventArgs e)
        {
            tbMachineId.Text = machineid;
        }

        private void btnReg_Click(object sender, EventArgs e)
        {
            string aesPwd, machineCode, key;
            // If the hardware key cannot be read, no code is checked and the dialog stays open.
            if (!Win32API.UserAPI.getuk(out aesPwd, out machineCode, out key))
            {
                MessageBox.Show("读取加密锁失败，注册未完成");
                return;
            }
            // The expected code is the MD5 of the machine id after it is encrypted with the
            // password read from the key.
            string regcode = HashCode.StrToMD5(AESCrypto.AESEncrypt(machineid, aesPwd));
            // The entered code is trimmed and compared ignoring case. An empty expected code is
            // rejected even when the box is empty too.
            if (string.IsNullOrEmpty(regcode) || !regcode.Equals(tbRegCode.Text.Trim(), StringComparison.OrdinalIgnoreCase))
            {
                MessageBox.Show("注册码不正确");
                return;
            }
            bRegOk = true;
            DialogResult = DialogResult.OK;
        }
    }
}
