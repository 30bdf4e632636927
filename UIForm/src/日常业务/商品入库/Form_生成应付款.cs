/*
 * Modal dialog that confirms an amount payable and a note. Callers preset PayMoney and Remark,
 * show the dialog, and read both back after OK. Both getters return trimmed text, and the amount
 * stays a string that is not checked as a number here.
 */
using System;
using System.Windows.Forms;

namespace UIForm.日常业务
{
    /// <summary>
    /// 生成应付款：入库单保存后确认应付金额与备注
    /// </summary>
    public class Form_生成应付款 : Form
    {
        private readonly TextBox tb_money;
        private readonly TextBox tb_remark;

        public Form_生成应付款()
        {
            Text = "生成应付款";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new System.Drawing.Size(360, 130);
            Controls.Add(new Label { Text = "应付金额", Location = new System.Drawing.Point(12, 15), AutoSize = true });
            tb_money = new TextBox { Location = new System.Drawing.Point(80, 12), Width = 260 };
            Controls.Add(tb_money);
            Controls.Add(new Label { Text = "备注", Location = new System.Drawing.Point(12, 48), AutoSize = true });
            tb_remark = new TextBox { Location = new System.Drawing.Point(80, 45), Width = 260 };
            Controls.Add(tb_remark);
            Button ok = new Button { Text = "确定", DialogResult = DialogResult.OK, Location = new System.Drawing.Point(184, 88) };
            Button cancel = new Button { Text = "取消", DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(265, 88) };
            Controls.Add(ok);
            Controls.Add(cancel);
            // Enter and Escape map to OK and Cancel, which close the dialog through the buttons'
            // DialogResult.
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public string PayMoney
        {
            // Returns trimmed text, so an amount made only of spaces comes back empty.
            get { return tb_money.Text.Trim(); }
            set { tb_money.Text = value; }
        }

        public string Remark
        {
            get { return tb_remark.Text.Trim(); }
            set { tb_remark.Text = value; }
        }
    }
}
