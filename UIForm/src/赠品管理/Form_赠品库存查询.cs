using System;
using System.Windows.Forms;
using LogicLayer;
using UIForm.Controller;
using UIForm.对话框;

namespace UIForm.赠品管理
{
    /// <summary>
    /// 赠品库存查询：门店、赠品编码（空为全部）与“仅有库存”（去掉零库存和已删除的赠品）；库存报警列出不高于安全库存的赠品
    /// </summary>
    public partial class Form_赠品库存查询 : GridScreen
    {
        private readonly TextBox shop;
        private readonly TextBox gift;
        private readonly CheckBox onlyStock;

        public Form_赠品库存查询()
        {
            shop = AddShop();
            gift = AddText("赠品");
            onlyStock = AddCheck("仅有库存");
            AddButton("查询", Query_Click);
            AddButton("库存报警", Alarm_Click);
        }

        private void Query_Click(object sender, EventArgs e)
        {
            GiftIn bl = new GiftIn { bWithSchema = true };
            string msg;
            // "1" limits the result to gifts with stock; "0" lists all of them. An empty gift code
            // means every gift.
            bool ok = bl.GetGiftKC(shop.Text.Trim(), gift.Text.Trim(), onlyStock.Checked ? "1" : "0");
            ShowTable(grid, LogicResult.Table(bl, ok, out msg), msg);
        }

        private void Alarm_Click(object sender, EventArgs e)
        {
            GiftIn bl = new GiftIn { bWithSchema = true };
            string msg;
            // The alarm uses only the shop; gift code and the checkbox are ignored. Its result
            // replaces the query result in the same grid.
            ShowTable(grid, LogicResult.Table(bl, bl.GetAlarmGift(shop.Text.Trim()), out msg), msg);
        }
    }
}
