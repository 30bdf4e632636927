/*
 * Logs a user in by work number and password through EmployeeInfo.Login, then reads the display
 * name and role id from the local CF_OpRight table. Login can also be called directly and records
 * its outcome in CurStatus. The OK button closes the dialog only on success; on failure it clears
 * the password for another try.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using System.Windows.Forms;
using Utility;

namespace UIForm
{
    /// <summary>
    /// 登录界面：工号和密码通过员工信息登录
    /// </summary>
    public partial class Form_登录界面 : Form
    {
        public string UserCode = "";
        public string UserName = "";
        public string CounterCode = "";
        public string HelpTip = "";
        public string CurStatus = "未登录";
        public int OpFlag;
        public int RightMode;

        private Label label1;
        private Label label2;
        private TextBox tbUserCode;
        private TextBox tbPassword;
        private Button btnOK;
        private Button btnCancel;

        public Form_登录界面()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 登录：成功时填写用户信息
        /// </summary>
        public bool Login(string usercode, string password)
        {
            LogicLayer.EmployeeInfo emp = new LogicLayer.EmployeeInfo();
            // A failed login leaves UserCode, UserName and OpFlag as they were.
            if (!emp.Login(usercode, password))
            {
                CurStatus = "登录失败";
                return false;
            }
            UserCode = usercode;
            string err = "";
            // The work number is passed as a parameter, and this lookup runs only after the login
            // has passed.
            DataTable dt = new Database.SqlDB().ExecQuerySqlLocal("select [Username],[roleid] from [CF_OpRight] where [OpCODE]=@opcode",
                new SqlCeParameter[] { new SqlCeParameter("@opcode", usercode) }, ref err);
            // If no CF_OpRight row is found, the login still succeeds, with UserName and OpFlag
            // unchanged.
            if (dt != null && dt.Rows.Count > 0)
            {
                UserName = dt.Rows[0]["Username"].ToString();
                OpFlag = StringConvert.str2int16(dt.Rows[0]["roleid"].ToString());
            }
            CurStatus = "登录成功";
            return true;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // The work number is trimmed, but the password is passed as typed, so spaces count as
            // part of it.
            if (Login(tbUserCode.Text.Trim(), tbPassword.Text))
            {
                DialogResult = DialogResult.OK;
                return;
            }
            MessageBox.Show("工号或密码错误");
            tbPassword.Clear();
            tbPassword.Focus();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // The status and the dialog result are both set here, because the designer gives this
            // button no DialogResult.
            CurStatus = "取消登录";
            DialogResult = DialogResult.Cancel;
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.label2 = new Label();
            this.tbUserCode = new TextBox();
            this.tbPassword = new TextBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            this.label1.Location = new System.Drawing.Point(30, 28);
            this.label1.Size = new System.Drawing.Size(60, 21);
            this.label1.Text = "工号:";
            this.label2.Location = new System.Drawing.Point(30, 63);
            this.label2.Size = new System.Drawing.Size(60, 21);
            this.label2.Text = "密码:";
            this.tbUserCode.Location = new System.Drawing.Point(96, 25);
            this.tbUserCode.Name = "tbUserCode";
            this.tbUserCode.Size = new System.Drawing.Size(160, 21);
            this.tbUserCode.TabIndex = 0;
            this.tbPassword.Location = new System.Drawing.Point(96, 60);
            this.tbPassword.Name = "tbPassword";
            this.tbPassword.PasswordChar = '*';
            this.tbPassword.Size = new System.Drawing.Size(160, 21);
            this.tbPassword.TabIndex = 1;
            this.btnOK.Location = new System.Drawing.Point(96, 100);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 25);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "登录";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            this.btnCancel.Location = new System.Drawing.Point(181, 100);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 25);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "取消";
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(300, 150);
            this.Controls.AddRange(new Control[] { this.label1, this.label2, this.tbUserCode, this.tbPassword, this.btnOK, this.btnCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form_登录界面";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "用户登录";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
