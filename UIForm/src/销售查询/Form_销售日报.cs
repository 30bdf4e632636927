/*
 * One grid screen serves both the daily and the monthly sales report. The Type setter switches the
 * title and the date picker's display format. The query sends the type, trimmed shop code, day,
 * sell flag, class code and shift number to SaleHistoryInfo.GetSaleReport and shows the resulting
 * table or message.
 */
using System;
using System.Windows.Forms;
using LogicLayer;
using UIForm.Controller;
using UIForm.对话框;

namespace UIForm.销售查询
{
    /// <summary>
    /// 销售日报（Type 0）与销售月报（Type 1）：某日或某月的销售记录（shangping）；
    /// 主窗口在显示前设置 Type，据此为日报或月报
    /// </summary>
    public partial class Form_销售日报 : GridScreen
    {
        private int type;
        private readonly DateTimePicker date;
        private readonly TextBox shop;
        private readonly ComboBox sellflag;
        private readonly TextBox classcode;
        private readonly TextBox banci;

        public Form_销售日报()
        {
            date = AddDate("日期");
            shop = AddShop();
            sellflag = AddCombo("卖出标记", "All", "W_", "R_", "Q_");
            classcode = AddText("大类", "", 60);
            // The shift defaults to 0 and is turned into an int by StringConvert.str2int32 only
            // when the query runs.
            banci = AddText("班次", "0", 40);
            AddButton("查询", Query_Click);
        }

        /// <summary>
        /// 0 日报，1 月报：同一窗体作销售日报与销售月报，主窗口每次显示前设置，标题与日期格式随之
        /// </summary>
        public int Type
        {
            get { return type; }
            set
            {
                type = value;
                Text = value == 1 ? "销售月报" : "销售日报";
                date.CustomFormat = value == 1 ? "yyyy-MM" : "yyyy-MM-dd";
                // Invalidate repaints the picker so the new format shows at once, even if the form
                // is already visible.
                date.Invalidate();
            }
        }

        private void Query_Click(object sender, EventArgs e)
        {
            SaleHistoryInfo bl = new SaleHistoryInfo { bWithSchema = true };
            string msg;
            // For the monthly report the day is pinned to the 1st: a picked 17th becomes the 1st
            // of the same month, so any day picked within a month gives the same request. The type
            // goes over as the text "0" or "1".
            string day = date.Value.ToString(Type == 1 ? "yyyy-MM-01" : "yyyy-MM-dd");
            bool ok = bl.GetSaleReport(Type.ToString(), shop.Text.Trim(), day, sellflag.Text, classcode.Text.Trim(), Utility.StringConvert.str2int32(banci.Text));
            ShowTable(grid, LogicResult.Table(bl, ok, out msg), msg);
        }
    }
}
