/*
 * A modal dialog for editing a promotion. The caller fills the public fields first, and Form_Load
 * copies code, name, amount, count and offmode into the controls. Either of the first two buttons
 * copies the edited values back before the dialog closes with OK or Cancel. The Close button
 * returns Abort and leaves the fields untouched.
 */
using System;
using System.Windows.Forms;

namespace UIForm.日常业务
{
    /// <summary>
    /// 促销活动：确认（OK）按输入的促销编号、名称、每件优惠与件数使用促销，取消促销（Cancel），关闭不改（Abort）。
    /// offmode 0 按金额优惠，1 按金价优惠
    /// </summary>
    public class Form_促销活动 : Form
    {
        /// <summary>
        /// These public fields are the dialog's input and output: set them before showing the
        /// dialog and read them after it returns.
        /// </summary>
        public string shopcode = "";
        public string classcode = "";
        public string cxcode = "";
        public string cxname = "";
        public string cxmoney = "";
        public string cxnum = "";
        public string weight = "";
        public string saleprice = "";
        public string totalsaleprice = "";
        public string totalweight = "";
        public string cxmode = "";
        public byte salepricemode;
        public int offmode;

        private TextBox txtCode = new TextBox();
        private TextBox txtName = new TextBox();
        private TextBox txtMoney = new TextBox();
        private TextBox txtNum = new TextBox();
        private ComboBox cbOffMode = new ComboBox();
        private Button btnOk = new Button();
        private Button btnCancelCx = new Button();
        private Button btnClose = new Button();

        public Form_促销活动()
        {
            Text = "促销活动";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(300, 200);
            string[] captions = { "促销编号", "促销名称", "每件优惠", "促销数量", "优惠方式" };
            Control[] boxes = { txtCode, txtName, txtMoney, txtNum, cbOffMode };
            // Each row sits 30 pixels below the one before, and each label starts 3 pixels lower
            // than its box so the text lines up. For example, row 2 puts its label at Y 75 and its
            // box at Y 72.
            for (int i = 0; i < boxes.Length; i++)
            {
                Label lb = new Label();
                lb.SetBounds(12, 15 + i * 30, 80, 21);
                lb.Text = captions[i];
                boxes[i].SetBounds(98, 12 + i * 30, 190, 21);
                Controls.Add(lb);
                Controls.Add(boxes[i]);
            }
            cbOffMode.DropDownStyle = ComboBoxStyle.DropDownList;
            // The item index equals offmode: 0 means by amount, 1 means by gold price.
            cbOffMode.Items.AddRange(new object[] { "按金额", "按金价" });
            btnOk.SetBounds(51, 166, 75, 25);
            btnOk.Text = "使用促销";
            btnOk.DialogResult = DialogResult.OK;
            btnOk.Click += btnOk_Click;
            btnCancelCx.SetBounds(132, 166, 75, 25);
            btnCancelCx.Text = "取消促销";
            btnCancelCx.DialogResult = DialogResult.Cancel;
            // Cancel promotion also runs btnOk_Click, so the box values are copied back even when
            // the result is Cancel; the caller tells the two apart only by DialogResult.
            btnCancelCx.Click += btnOk_Click;
            btnClose.SetBounds(213, 166, 75, 25);
            btnClose.Text = "关闭";
            // Abort has no click handler, so closing with this button leaves every field as it
            // was. Closing with the title-bar button also copies nothing, and the dialog returns
            // Cancel.
            btnClose.DialogResult = DialogResult.Abort;
            Controls.AddRange(new Control[] { btnOk, btnCancelCx, btnClose });
            Load += Form_Load;
        }

        private void Form_Load(object sender, EventArgs e)
        {
            txtCode.Text = cxcode;
            txtName.Text = cxname;
            txtMoney.Text = cxmoney;
            txtNum.Text = cxnum;
            // Any offmode other than 1, including out-of-range values, selects the first item.
            cbOffMode.SelectedIndex = offmode == 1 ? 1 : 0;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            cxcode = txtCode.Text.Trim();
            cxname = txtName.Text.Trim();
            cxmoney = txtMoney.Text.Trim();
            cxnum = txtNum.Text.Trim();
            // The index is always 0 or 1 here: Load always selects an item, and a drop-down list
            // cannot be cleared by the user.
            offmode = cbOffMode.SelectedIndex;
        }
    }
}
