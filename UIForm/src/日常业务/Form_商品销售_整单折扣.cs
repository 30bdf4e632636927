/*
 * Modal dialog that collects four whole-bill discount figures. The constructor lays out four label
 * and text-box pairs from parallel arrays. OK parses each box into its public field before the
 * dialog closes, so callers read Rate, GoldPrice, FeeRate and Fee2Rate only after ShowDialog
 * returns OK.
 */
using System;
using System.Windows.Forms;
using Utility;

namespace UIForm.日常业务
{
    /// <summary>
    /// 整单折扣：折扣率、金价、工费折扣率、改价后工费折扣率
    /// </summary>
    public class Form_商品销售_整单折扣 : Form
    {
        /// <summary>
        /// Set only by btnOk_Click, so all four fields stay 0 when the dialog is cancelled.
        /// </summary>
        public double Rate;
        public double GoldPrice;
        public double FeeRate;
        public double Fee2Rate;

        private TextBox txtRate = new TextBox();
        private TextBox txtGoldPrice = new TextBox();
        private TextBox txtFeeRate = new TextBox();
        private TextBox txtFee2Rate = new TextBox();
        private Button btnOk = new Button();
        private Button btnCancel = new Button();

        public Form_商品销售_整单折扣()
        {
            Text = "整单折扣";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(260, 170);
            // Captions and boxes are paired by index, so both arrays must keep the same order and
            // length.
            string[] captions = { "折扣率", "金价", "工费折扣率", "工费2折扣率" };
            TextBox[] boxes = { txtRate, txtGoldPrice, txtFeeRate, txtFee2Rate };
            for (int i = 0; i < boxes.Length; i++)
            {
                Label lb = new Label();
                // Each row sits 30 pixels below the last, and labels are 3 pixels lower than their
                // boxes; for example, row 2 has its label at y=75 and its box at y=72.
                lb.SetBounds(12, 15 + i * 30, 90, 21);
                lb.Text = captions[i];
                boxes[i].SetBounds(108, 12 + i * 30, 140, 21);
                Controls.Add(lb);
                Controls.Add(boxes[i]);
            }
            btnOk.SetBounds(92, 136, 75, 25);
            btnOk.Text = "确定";
            // The click handler fills the fields first, and the form then closes with OK through
            // this DialogResult.
            btnOk.DialogResult = DialogResult.OK;
            btnOk.Click += btnOk_Click;
            btnCancel.SetBounds(173, 136, 75, 25);
            btnCancel.Text = "取消";
            btnCancel.DialogResult = DialogResult.Cancel;
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            Controls.AddRange(new Control[] { btnOk, btnCancel });
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            Rate = StringConvert.str2double(txtRate.Text);
            GoldPrice = StringConvert.str2double(txtGoldPrice.Text);
            FeeRate = StringConvert.str2double(txtFeeRate.Text);
            Fee2Rate = StringConvert.str2double(txtFee2Rate.Text);
        }
    }
}
