/*
 * Collects a summary mode, a shop and a date range, passes them to WareKcInfo, and shows either
 * the returned table or its message.
 */
using System;
using System.Windows.Forms;
using LogicLayer;
using UIForm.Controller;
using UIForm.对话框;

namespace UIForm.统计分析
{
    /// <summary>
    /// 商品进销存月报表：门店一段时间的进销存汇总（WareKcInfo.SumHistoryJxc）。
    /// 其 SQL 与汇总方式取自资源文本 AppResource，源码中没有，查询失败
    /// </summary>
    public partial class Form_商品进销存月报表 : GridScreen
    {
        private readonly ComboBox group;
        private readonly TextBox shop;
        private readonly DateTimePicker start;
        private readonly DateTimePicker end;

        public Form_商品进销存月报表()
        {
            group = AddCombo("汇总", "柜组", "类别", "产地");
            shop = AddShop();
            start = AddDate("开始日期");
            end = AddDate("结束日期");
            AddButton("查询", Query_Click);
        }

        private void Query_Click(object sender, EventArgs e)
        {
            WareKcInfo bl = new WareKcInfo { bWithSchema = true };
            string msg;
            // The summary mode is sent as its displayed text, and the end date as a bare
            // yyyy-MM-dd string without a time suffix.
            ShowTable(grid, LogicResult.Table(bl, bl.SumHistoryJxc(group.Text, shop.Text.Trim(),
                start.Value.ToString("yyyy-MM-dd"), end.Value.ToString("yyyy-MM-dd")), out msg), msg);
        }
    }
}
