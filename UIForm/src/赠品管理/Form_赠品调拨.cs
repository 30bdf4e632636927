using System;
using System.Data;
using System.Windows.Forms;
using LogicLayer;
using UIForm.Controller;
using UIForm.对话框;
using Utility;

namespace UIForm.赠品管理
{
    /// <summary>
    /// 赠品调拨：从门店调出到调入门店（GiftIn.SaveGiftOutBill 的第二项为调入门店，记在 Checkin），
    /// 赠品行为 GiftCode 与数量 InPrice
    /// </summary>
    public partial class Form_赠品调拨 : GridScreen
    {
        private readonly TextBox shop;
        private readonly TextBox toShop;
        private readonly TextBox bill;
        private readonly TextBox memo;

        public Form_赠品调拨()
        {
            shop = AddShop();
            toShop = AddText("调入门店", "", 80);
            bill = AddText("单号");
            memo = AddText("备注");
            AddButton("保存", Save_Click);
            grid.ReadOnly = false;
            grid.AllowUserToAddRows = true;
            // Each row has its own Memo. Operator defaults to the current user, and InPrice is the
            // quantity moved.
            ShowTable(grid, new DataTable(), "", "GiftCode", "InPrice", "Memo", "Operator");
            ((DataTable)grid.DataSource).Columns["Operator"].DefaultValue = LoginUser.UserCode;
        }

        private void Save_Click(object sender, EventArgs e)
        {
            string xml = GridXml(grid, true);
            GiftIn bl = new GiftIn();
            // The second field is the receiving shop, so no date is sent. The first field is the
            // sending shop.
            string param = string.Join("|", shop.Text.Trim(), toShop.Text.Trim(), memo.Text, bill.Text.Trim());
            string msg;
            ShowDone(LogicResult.Done(bl, bl.SaveGiftOutBill(param, xml), out msg), msg, "保存成功");
        }
    }
}
