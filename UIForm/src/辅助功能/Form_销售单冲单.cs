using System;
using System.Windows.Forms;
using LogicLayer;
using SystemConfignamespace;
using UIForm.对话框;
using Utility;

namespace UIForm.辅助功能
{
    /// <summary>
    /// 销售单冲单：按单号取出可冲的明细（业务层 SaleHistoryInfo.GetSaleDetail4Red），整单红冲（SaleRed.Red）
    /// </summary>
    public class Form_销售单冲单 : BaseForm
    {
        private TextBox txtBillnum = new TextBox();
        private Button btnRed = new Button();

        public string Billnum
        {
            get { return txtBillnum.Text.Trim(); }
            set { txtBillnum.Text = value; }
        }

        public Form_销售单冲单()
        {
            Text = "销售单冲单";
            ClientSize = new System.Drawing.Size(320, 60);
            txtBillnum.SetBounds(12, 18, 200, 21);
            btnRed.SetBounds(225, 16, 80, 25);
            btnRed.Text = "冲单";
            btnRed.Click += btnRed_Click;
            Controls.AddRange(new Control[] { txtBillnum, btnRed });
        }

        private void btnRed_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(Billnum))
            {
                DialogUtil.Show("请输入销售单号");
                return;
            }
            if (DialogUtil.Question("确定冲销单据 " + Billnum + "？", "冲单") != DialogResult.Yes)
                return;
            SaleHistoryInfo sale = new SaleHistoryInfo();
            if (!sale.GetSaleDetail4Red(Billnum))
            {
                DialogUtil.Show(sale.OutParameter);
                return;
            }
            SaleRed red = new SaleRed();
            if (red.Red(Billnum, LoginUser.UserCode, SystemConfig.shopcode, sale.OutParameter, "1"))
                DialogUtil.Show("冲单成功");
            else
                DialogUtil.Show("冲单失败:" + red.OutParameter);
        }
    }
}
