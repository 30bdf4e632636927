/*
 * Modal dialog where a signer confirms with employee code and password through EmployeeInfo.Login.
 * Only a passing check closes it with OK, so callers read OpCode after OK; Cancel closes with no
 * check.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using LogicLayer;
using Utility;

namespace UIForm.日常业务
{
    /// <summary>
    /// 打折签批：签批人以工号和密码确认，其工号（OpCode）用于取签批人的折扣权限
    /// </summary>
    public class Form_商品销售_打折签批 : Form
    {
        private Label label1;
        private Label label2;
        private TextBox tbOpCode;
        private TextBox tbPassword;
        private Button btnOK;
        private Button btnCancel;

        /// <summary>签批人工号</summary>
        public string OpCode
        {
            // Trimmed on every read, so Login checks the same code that callers get back.
            get { return tbOpCode.Text.Trim(); }
        }

        public Form_商品销售_打折签批()
        {
            InitializeComponent();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (!new EmployeeInfo().Login(OpCode, tbPassword.Text))
            {
                DialogUtil.Show("工号或密码错误！", "提示");
                return;
            }
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.label2 = new Label();
            this.tbOpCode = new TextBox();
            this.tbPassword = new TextBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            this.label1.Location = new Point(20, 24);
            this.label1.Size = new Size(70, 21);
            this.label1.Text = "签批工号:";
            this.label2.Location = new Point(20, 59);
            this.label2.Size = new Size(70, 21);
            this.label2.Text = "密码:";
            this.tbOpCode.Location = new Point(96, 21);
            this.tbOpCode.Name = "tbOpCode";
            this.tbOpCode.Size = new Size(160, 21);
            this.tbOpCode.TabIndex = 0;
            this.tbPassword.Location = new Point(96, 56);
            this.tbPassword.Name = "tbPassword";
            this.tbPassword.PasswordChar = '*';
            this.tbPassword.Size = new Size(160, 21);
            this.tbPassword.TabIndex = 1;
            this.btnOK.Location = new Point(96, 94);
            this.btnOK.Size = new Size(75, 25);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "确定";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(181, 94);
            this.btnCancel.Size = new Size(75, 25);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "取消";
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(284, 136);
            this.Controls.AddRange(new Control[] { this.label1, this.label2, this.tbOpCode, this.tbPassword, this.btnOK, this.btnCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form_商品销售_打折签批";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "打折签批";
            this.ResumeLayout(false);
        }
    }
}
