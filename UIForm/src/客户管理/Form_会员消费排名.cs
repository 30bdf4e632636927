/*
 * Ranks members by spending over a date range: the query passes the top-count text, the start
 * date, the end date and the sort index to VipInfo.GetSaleInfo and shows the table.
 */
using System;
using System.Windows.Forms;
using LogicLayer;
using UIForm.Controller;
using UIForm.对话框;

namespace UIForm.客户管理
{
    /// <summary>
    /// 会员消费排名：一段时间消费金额或次数最多的前 N 名会员（VipInfo.GetSaleInfo）
    /// </summary>
    public partial class Form_会员消费排名 : GridScreen
    {
        private readonly TextBox top;
        private readonly DateTimePicker start;
        private readonly DateTimePicker end;
        private readonly ComboBox order;

        public Form_会员消费排名()
        {
            top = AddText("前几名", "10", 40);
            start = AddDate("开始日期");
            end = AddDate("结束日期");
            order = AddCombo("排序", "按金额", "按次数");
            AddButton("查询", Query_Click);
        }

        private void Query_Click(object sender, EventArgs e)
        {
            VipInfo bl = new VipInfo { bWithSchema = true };
            string msg;
            // The end date gets 23:59:59 appended so purchases during the whole last day fall in
            // range. The sort argument is the combo index as text: 0 for amount and 1 for count.
            // The top count is passed as typed text.
            ShowTable(grid, LogicResult.Table(bl, bl.GetSaleInfo(top.Text.Trim(), start.Value.ToString("yyyy-MM-dd"),
                end.Value.ToString("yyyy-MM-dd") + " 23:59:59", order.SelectedIndex.ToString()), out msg), msg);
        }
    }
}
