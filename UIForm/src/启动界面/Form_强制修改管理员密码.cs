/*
 * Makes the user set a new administrator password. Both boxes must hold the same non-empty text,
 * which is hashed and stored through EmployeeInfo.InitSuperPwad. The caller sets admin before
 * showing the form. Only a successful save closes it with OK; Esc or Cancel returns Cancel.
 */
using System;
using System.Windows.Forms;
using Utility;

namespace UIForm.其他界面
{
    /// <summary>
    /// 强制修改管理员密码
    /// </summary>
    public partial class Form_强制修改管理员密码 : Form
    {
        public string admin = "";

        private TextBox tbPassword;
        private TextBox tbPassword2;

        public Form_强制修改管理员密码()
        {
            Text = "修改管理员密码";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new System.Drawing.Size(340, 150);
            TableLayoutPanel layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(10) };
            tbPassword = new TextBox { PasswordChar = '*', Width = 200 };
            tbPassword2 = new TextBox { PasswordChar = '*', Width = 200 };
            Button btnOK = new Button { Text = "确定" };
            Button btnCancel = new Button { Text = "取消", DialogResult = DialogResult.Cancel };
            btnOK.Click += new EventHandler(btnOK_Click);
            layout.Controls.Add(new Label { Text = "新密码:", AutoSize = true }, 0, 0);
            layout.Controls.Add(tbPassword, 1, 0);
            layout.Controls.Add(new Label { Text = "确认密码:", AutoSize = true }, 0, 1);
            layout.Controls.Add(tbPassword2, 1, 1);
            layout.Controls.Add(btnOK, 0, 2);
            layout.Controls.Add(btnCancel, 1, 2);
            Controls.Add(layout);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // An empty first box gets the same message as differing entries. Because the boxes
            // must match, an empty second box is caught as well.
            if (tbPassword.Text.Length == 0 || tbPassword.Text != tbPassword2.Text)
            {
                MessageBox.Show("两次输入的密码不一致");
                return;
            }
            LogicLayer.EmployeeInfo emp = new LogicLayer.EmployeeInfo();
            // Only the value from SystemConfigMd5.MakeValueMd5, built from the admin name and the
            // password, is passed on; the plain text is not.
            if (!emp.InitSuperPwad(admin, SystemConfigMd5.MakeValueMd5(admin, tbPassword.Text)))
            {
                // On failure the dialog stays open and shows the OutParameter text from the logic
                // layer.
                MessageBox.Show("修改密码失败:" + emp.OutParameter);
                return;
            }
            DialogResult = DialogResult.OK;
        }
    }
}
