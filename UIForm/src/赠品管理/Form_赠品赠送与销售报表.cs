using System;
using System.Windows.Forms;
using LogicLayer;
using UIForm.Controller;
using UIForm.对话框;

namespace UIForm.赠品管理
{
    /// <summary>
    /// 赠品赠送与销售报表：门店在日期范围内的赠品赠送与销售（其 SQL 在 CommonStr 中，源码没有其文本）
    /// </summary>
    public partial class Form_赠品赠送与销售报表 : GridScreen
    {
        private readonly TextBox shop;
        private readonly DateTimePicker start;
        private readonly DateTimePicker end;

        public Form_赠品赠送与销售报表()
        {
            shop = AddShop();
            start = AddDate("开始日期");
            start.Value = DateTime.Today.AddMonths(-1);
            end = AddDate("结束日期");
            AddButton("查询", Query_Click);
        }

        private void Query_Click(object sender, EventArgs e)
        {
            GiftSaleAndBackInfo bl = new GiftSaleAndBackInfo { bWithSchema = true };
            string msg;
            bool ok = bl.GetGiftSaleInfo(shop.Text.Trim(), start.Value.ToString("yyyy-MM-dd"), end.Value.ToString("yyyy-MM-dd"));
            ShowTable(grid, LogicResult.Table(bl, ok, out msg), msg);
        }
    }
}
