/*
 * Asks for the company name on first use, prefilled from SystemConfig.companyname. Registering
 * saves the trimmed name through SetError.UpdateCompanyName, and only after that updates the
 * in-memory setting and returns OK. The exit button and Esc return Abort.
 */
using System;
using System.Windows.Forms;
using SystemConfignamespace;

namespace UIForm.日常业务.其他界面
{
    /// <summary>
    /// 用户注册：首次使用时登记公司名称，放弃则退出程序
    /// </summary>
    public partial class Form_用户注册 : Form
    {
        private TextBox tbCompanyName;

        public Form_用户注册()
        {
            Text = "用户注册";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new System.Drawing.Size(380, 110);
            TableLayoutPanel p = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(10) };
            tbCompanyName = new TextBox { Width = 260, Text = SystemConfig.companyname };
            Button btnOK = new Button { Text = "注册" };
            Button btnAbort = new Button { Text = "退出", DialogResult = DialogResult.Abort };
            btnOK.Click += new EventHandler(btnOK_Click);
            p.Controls.Add(new Label { Text = "公司名称:", AutoSize = true }, 0, 0);
            p.Controls.Add(tbCompanyName, 1, 0);
            p.Controls.Add(btnOK, 0, 1);
            p.Controls.Add(btnAbort, 1, 1);
            Controls.Add(p);
            AcceptButton = btnOK;
            CancelButton = btnAbort;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            string name = tbCompanyName.Text.Trim();
            // A name made only of spaces trims to empty and is rejected.
            if (name.Length == 0)
            {
                MessageBox.Show("请输入公司名称");
                return;
            }
            LogicLayer.SetError setError = new LogicLayer.SetError();
            // If the save fails, the dialog stays open and SystemConfig.companyname keeps its old
            // value.
            if (!setError.UpdateCompanyName(name))
            {
                MessageBox.Show("注册失败:" + setError.OutParameter);
                return;
            }
            // Set only after the database update succeeds, so this form never puts an unsaved name
            // into memory.
            SystemConfig.companyname = name;
            DialogResult = DialogResult.OK;
        }
    }
}
