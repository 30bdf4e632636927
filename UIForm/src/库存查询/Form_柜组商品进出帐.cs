/*
 * Queries WareOutAndIn.GetCounterOutInInfo for a shop, a counter and a date range, then shows the
 * table or the failure message in the grid.
 */
using System;
using System.Windows.Forms;
using LogicLayer;
using UIForm.Controller;
using UIForm.对话框;

namespace UIForm.库存查询
{
    /// <summary>
    /// 柜组商品进出帐：门店或柜组时段内的收货、退货与扣项流水
    /// </summary>
    public partial class Form_柜组商品进出帐 : GridScreen
    {
        private readonly TextBox shop;
        private readonly TextBox counter;
        private readonly DateTimePicker start;
        private readonly DateTimePicker end;

        public Form_柜组商品进出帐()
        {
            shop = AddShop();
            counter = AddText("柜组", "", 80);
            start = AddDate("开始日期");
            end = AddDate("结束日期");
            AddButton("查询", Query_Click);
        }

        private void Query_Click(object sender, EventArgs e)
        {
            WareOutAndIn bl = new WareOutAndIn { bWithSchema = true };
            string msg;
            // The start date has no time part and the end date carries 23:59:59, so both end days
            // are covered in full. The fifth argument is always an empty string.
            bool ok = bl.GetCounterOutInInfo(shop.Text.Trim(), counter.Text.Trim(), start.Value.ToString("yyyy-MM-dd"), end.Value.ToString("yyyy-MM-dd 23:59:59"), "");
            ShowTable(grid, LogicResult.Table(bl, ok, out msg), msg);
        }
    }
}
