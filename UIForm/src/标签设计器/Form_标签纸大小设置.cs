/*
 * Dialog for six label-paper values. The caller sets the public fields, Load copies them into the
 * inputs, and OK copies the inputs back and closes with OK. Cancel leaves the fields as they were.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using gregn6Lib;

namespace UIForm.标签设计器
{
    /// <summary>
    /// 标签纸大小设置，各尺寸以毫米计
    /// </summary>
    public class Form_标签纸大小设置 : Form
    {
        private NumericUpDown[] inputs;
        private Button btnOK;
        private Button btnCancel;

        /// <summary>所设计的报表</summary>
        public GridppReport Report;
        public int topmargin;
        public int leftmargin;
        public int labelheight;
        public int labelwidth;
        public int gap;
        /// <summary>每行标签数</summary>
        public int labelnum;

        public Form_标签纸大小设置()
        {
            InitializeComponent();
        }

        private void Form_Load(object sender, EventArgs e)
        {
            // This order must match the captions and inputs built in InitializeComponent.
            int[] values = { topmargin, leftmargin, labelheight, labelwidth, gap, labelnum };
            for (int i = 0; i < inputs.Length; i++)
                inputs[i].Value = Math.Max(inputs[i].Minimum, Math.Min(inputs[i].Maximum, values[i]));
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            topmargin = (int)inputs[0].Value;
            leftmargin = (int)inputs[1].Value;
            labelheight = (int)inputs[2].Value;
            labelwidth = (int)inputs[3].Value;
            gap = (int)inputs[4].Value;
            labelnum = (int)inputs[5].Value;
            // Setting DialogResult closes a modal dialog, so all fields are assigned before it.
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            string[] captions = { "上边距(mm):", "左边距(mm):", "标签高(mm):", "标签宽(mm):", "间距(mm):", "每行张数:" };
            this.SuspendLayout();
            this.inputs = new NumericUpDown[captions.Length];
            for (int i = 0; i < captions.Length; i++)
            {
                Label label = new Label();
                label.Location = new Point(20, 20 + i * 30);
                label.Size = new Size(90, 21);
                label.Text = captions[i];
                NumericUpDown input = new NumericUpDown();
                input.Location = new Point(116, 18 + i * 30);
                input.Size = new Size(100, 21);
                input.Minimum = i == 5 ? 1 : 0;
                input.Maximum = 1000;
                input.TabIndex = i;
                this.inputs[i] = input;
                this.Controls.Add(label);
                this.Controls.Add(input);
            }
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.btnOK.Location = new Point(40, 204);
            this.btnOK.Size = new Size(75, 25);
            this.btnOK.Text = "确定";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(141, 204);
            this.btnCancel.Size = new Size(75, 25);
            this.btnCancel.Text = "取消";
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(250, 245);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form_标签纸大小设置";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "标签纸大小设置";
            this.Load += new EventHandler(this.Form_Load);
            this.ResumeLayout(false);
        }
    }
}
