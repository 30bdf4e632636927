/*
 * Modal dialog for the text of a label field. The caller fills the public fields, Load copies them
 * into the controls, and OK copies the edits back before closing with DialogResult.OK. Cancel
 * closes without changing displayText, texttype or TextDir.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace UIForm.CustomDesign
{
    /// <summary>
    /// 标签文字设置：插入数据字段时的显示文字、文字类型、方向和字体
    /// </summary>
    public class Form_标签文字设置 : Form
    {
        private Label lbName;
        private TextBox tbText;
        private ComboBox cbType;
        private ComboBox cbDir;
        private Button btnFont;
        private Button btnOK;
        private Button btnCancel;

        /// <summary>修改已有文字（否则为新插入）</summary>
        public bool bEditStatus;
        /// <summary>文字方向：0 横排，1 竖排</summary>
        public int TextDir;
        /// <summary>数据字段表</summary>
        public DataTable dt;
        public string displayText = "";
        public string displayname = "";
        /// <summary>文字类型：0 固定文字，1 文字后接字段值</summary>
        public int texttype;
        public Font textFont;

        public Form_标签文字设置()
        {
            InitializeComponent();
        }

        private void Form_Load(object sender, EventArgs e)
        {
            Text = bEditStatus ? "修改标签文字" : "插入标签文字";
            lbName.Text = displayname;
            tbText.Text = displayText;
            // Any value other than 1 selects the first item, so out-of-range settings show up as
            // 0.
            cbType.SelectedIndex = texttype == 1 ? 1 : 0;
            cbDir.SelectedIndex = TextDir == 1 ? 1 : 0;
        }

        private void btnFont_Click(object sender, EventArgs e)
        {
            using (FontDialog dlg = new FontDialog())
            {
                if (textFont != null)
                    dlg.Font = textFont;
                if (dlg.ShowDialog() == DialogResult.OK)
                    textFont = dlg.Font;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            displayText = tbText.Text;
            texttype = cbType.SelectedIndex;
            TextDir = cbDir.SelectedIndex;
            // Setting DialogResult closes the modal form, and AcceptButton makes Enter run this
            // handler too.
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            this.lbName = new Label();
            this.tbText = new TextBox();
            this.cbType = new ComboBox();
            this.cbDir = new ComboBox();
            this.btnFont = new Button();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            this.lbName.Location = new Point(20, 16);
            this.lbName.Size = new Size(260, 21);
            this.tbText.Location = new Point(20, 44);
            this.tbText.Name = "tbText";
            this.tbText.Size = new Size(260, 21);
            this.cbType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbType.Items.AddRange(new object[] { "固定文字", "文字+字段值" });
            this.cbType.Location = new Point(20, 76);
            this.cbType.Name = "cbType";
            this.cbType.Size = new Size(125, 21);
            this.cbDir.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbDir.Items.AddRange(new object[] { "横排", "竖排" });
            this.cbDir.Location = new Point(155, 76);
            this.cbDir.Name = "cbDir";
            this.cbDir.Size = new Size(125, 21);
            this.btnFont.Location = new Point(20, 112);
            this.btnFont.Size = new Size(75, 25);
            this.btnFont.Text = "字体...";
            this.btnFont.Click += new EventHandler(this.btnFont_Click);
            this.btnOK.Location = new Point(124, 112);
            this.btnOK.Size = new Size(75, 25);
            this.btnOK.Text = "确定";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(205, 112);
            this.btnCancel.Size = new Size(75, 25);
            this.btnCancel.Text = "取消";
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(300, 152);
            this.Controls.AddRange(new Control[] { this.lbName, this.tbText, this.cbType, this.cbDir, this.btnFont, this.btnOK, this.btnCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form_标签文字设置";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Load += new EventHandler(this.Form_Load);
            this.ResumeLayout(false);
        }
    }
}
