/*
 * Shows the machine id passed to the constructor and lets the user check whether it has been
 * registered. The check passes only when MachineInfo.MachineIsRegister returns true and its
 * OutParameter starts with "1". Then bRegisterOK is set and the dialog closes with OK; a failed
 * check keeps the dialog open.
 */
using System;
using System.Windows.Forms;

namespace UIForm.帮助
{
    /// <summary>
    /// 获取机器识别码：显示本机识别码，登记后检查本机是否已注册
    /// </summary>
    public partial class Form_获取机器识别码 : Form
    {
        public string unittype = "";
        public bool bRegisterOK = false;

        private readonly string machineId;

        public Form_获取机器识别码(string machineId)
        {
            this.machineId = machineId;
            Text = "获取机器识别码";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new System.Drawing.Size(420, 120);
            TableLayoutPanel p = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(10) };
            TextBox tbMachineId = new TextBox { ReadOnly = true, Width = 300, Text = machineId };
            Button btnCheck = new Button { Text = "已注册", AutoSize = true };
            Button btnClose = new Button { Text = "关闭", DialogResult = DialogResult.Cancel };
            btnCheck.Click += new EventHandler(btnCheck_Click);
            p.Controls.Add(new Label { Text = "机器识别码:", AutoSize = true }, 0, 0);
            p.Controls.Add(tbMachineId, 1, 0);
            p.Controls.Add(btnCheck, 0, 1);
            p.Controls.Add(btnClose, 1, 1);
            Controls.Add(p);
            // Esc closes the dialog through the close button with Cancel. No AcceptButton is set,
            // so Enter does not start the check by default.
            CancelButton = btnClose;
        }

        private void btnCheck_Click(object sender, EventArgs e)
        {
            LogicLayer.MachineInfo info = new LogicLayer.MachineInfo();
            // Because of short-circuiting, OutParameter is inspected only after the call returned
            // true. An OutParameter of "0", or an empty one, means not registered.
            if (!info.MachineIsRegister(machineId) || !info.OutParameter.StartsWith("1"))
            {
                MessageBox.Show("本机尚未注册，请把机器识别码交给管理员注册");
                return;
            }
            bRegisterOK = true;
            DialogResult = DialogResult.OK;
        }
    }
}
