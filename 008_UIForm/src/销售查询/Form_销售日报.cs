using System;
using System.Windows.Forms;
using LogicLayer;
using UIForm.Controller;
using UIForm.对话框;

namespace UIForm.销售查询
{
    /// <summary>
    /// 销售日报（Type 0）与销售月报（Type 1）：某日或某月的销售记录（shangping）；
    /// 主窗口在显示前设置 Type，显示时据此选择日报或月报
    /// </summary>
    public partial class Form_销售日报 : GridScreen
    {
        public int Type;
        private readonly DateTimePicker date;
        private readonly TextBox shop;
        private readonly ComboBox sellflag;
        private readonly TextBox classcode;
        private readonly TextBox banci;
        private int shownType = -1;

        public Form_销售日报()
        {
            date = AddDate("日期");
            shop = AddShop();
            sellflag = AddCombo("卖出标记", "All", "W_", "R_", "Q_");
            classcode = AddText("大类", "", 60);
            banci = AddText("班次", "0", 40);
            AddButton("查询", Query_Click);
            Application.Idle += ShowType;
        }

        /// <summary>
        /// 主窗口在显示前设置 Type（窗口已打开时只改 Type 再激活）：显示后按 Type 切换为日报或月报
        /// </summary>
        private void ShowType(object sender, EventArgs e)
        {
            if (!Visible || shownType == Type)
                return;
            shownType = Type;
            Text = Type == 1 ? "销售月报" : "销售日报";
            date.CustomFormat = Type == 1 ? "yyyy-MM" : "yyyy-MM-dd";
            date.Invalidate();
        }

        protected override void Dispose(bool disposing)
        {
            Application.Idle -= ShowType;
            base.Dispose(disposing);
        }

        private void Query_Click(object sender, EventArgs e)
        {
            SaleHistoryInfo bl = new SaleHistoryInfo { bWithSchema = true };
            string msg;
            string day = date.Value.ToString(Type == 1 ? "yyyy-MM-01" : "yyyy-MM-dd");
            bool ok = bl.GetSaleReport(Type.ToString(), shop.Text.Trim(), day, sellflag.Text, classcode.Text.Trim(), Utility.StringConvert.str2int32(banci.Text));
            ShowTable(grid, LogicResult.Table(bl, ok, out msg), msg);
        }
    }
}
