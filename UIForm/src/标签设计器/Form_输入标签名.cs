/*
 * A fixed-size modal dialog that collects a trimmed, non-empty label template name. The caller
 * sets Rename before showing it to choose the title, presets or reads the name through labelname,
 * and checks DialogResult, which is set to OK only after the empty check passes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Utility;

namespace UIForm.标签设计器
{
    /// <summary>
    /// 输入标签模板名称（新建或重命名）
    /// </summary>
    public class Form_输入标签名 : Form
    {
        private Label label1;
        private TextBox tbName;
        private Button btnOK;
        private Button btnCancel;

        /// <summary>重命名（否则为新建）</summary>
        public bool Rename;

        /// <summary>标签名称</summary>
        public string labelname
        {
            get { return tbName.Text.Trim(); }
            set { tbName.Text = value; }
        }

        public Form_输入标签名()
        {
            InitializeComponent();
        }

        private void Form_Load(object sender, EventArgs e)
        {
            Text = Rename ? "标签重命名" : "输入标签名";
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Because labelname trims, a name made only of spaces also counts as empty and keeps
            // the dialog open.
            if (labelname.Length == 0)
            {
                DialogUtil.Show("请输入标签名称！", "提示信息");
                return;
            }
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.tbName = new TextBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            this.label1.Location = new Point(20, 24);
            this.label1.Size = new Size(70, 21);
            this.label1.Text = "标签名称:";
            this.tbName.Location = new Point(96, 21);
            this.tbName.Name = "tbName";
            this.tbName.Size = new Size(180, 21);
            this.tbName.TabIndex = 0;
            this.btnOK.Location = new Point(96, 60);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 25);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "确定";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(201, 60);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 25);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "取消";
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(300, 100);
            this.Controls.AddRange(new Control[] { this.label1, this.tbName, this.btnOK, this.btnCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form_输入标签名";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "输入标签名";
            this.Load += new EventHandler(this.Form_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
