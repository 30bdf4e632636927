/*
 * A fixed-size modal dialog with three text boxes for name, phone and address, and OK and Cancel
 * buttons. The caller sets Billnum, which the Load handler puts into the title. After an OK result
 * the caller reads the trimmed input from CustomName, CustomTel and CustomAddr.
 */
using System;
using System.Windows.Forms;

namespace UIForm.销售查询
{
    /// <summary>
    /// 补录（更正）销售单的顾客姓名、电话、地址
    /// </summary>
    public class Form_补录顾客资料 : Form
    {
        /// <summary>
        /// The text boxes are never filled from these fields, so values put into the Custom ones
        /// before showing do not appear in the dialog. They keep their empty initial values unless
        /// OK is clicked.
        /// </summary>
        public string Billnum = "";
        public string CustomName = "";
        public string CustomTel = "";
        public string CustomAddr = "";

        private TextBox txtName = new TextBox();
        private TextBox txtTel = new TextBox();
        private TextBox txtAddr = new TextBox();
        private Button btnOk = new Button();
        private Button btnCancel = new Button();

        public Form_补录顾客资料()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(300, 140);
            string[] captions = { "姓名", "电话", "地址" };
            TextBox[] boxes = { txtName, txtTel, txtAddr };
            // Rows sit 30 pixels apart, with each box 3 pixels above its label so the texts line
            // up. For i = 2 the address label is at y 75 and its box at y 72.
            for (int i = 0; i < boxes.Length; i++)
            {
                Label lb = new Label();
                lb.SetBounds(12, 15 + i * 30, 60, 21);
                lb.Text = captions[i];
                boxes[i].SetBounds(78, 12 + i * 30, 210, 21);
                Controls.Add(lb);
                Controls.Add(boxes[i]);
            }
            btnOk.SetBounds(132, 106, 75, 25);
            btnOk.Text = "确定";
            // A button's DialogResult closes the modal form with OK, but its Click handler still
            // runs before ShowDialog returns, so the trimmed values are copied in time for the
            // caller.
            btnOk.DialogResult = DialogResult.OK;
            btnOk.Click += btnOk_Click;
            btnCancel.SetBounds(213, 106, 75, 25);
            btnCancel.Text = "取消";
            btnCancel.DialogResult = DialogResult.Cancel;
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            Controls.AddRange(new Control[] { btnOk, btnCancel });
            // The title is built on Load rather than in the constructor, so it reflects a Billnum
            // assigned after construction and before the form is shown.
            Load += (s, e) => Text = "补录顾客资料 " + Billnum;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            CustomName = txtName.Text.Trim();
            CustomTel = txtTel.Text.Trim();
            CustomAddr = txtAddr.Text.Trim();
        }
    }
}
