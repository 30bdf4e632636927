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
    /// 赠品入库：门店、日期、单号、备注与赠品行（GiftCode，InPrice 为数量），保存为入库单并加到门店库存
    /// </summary>
    public partial class Form_赠品入库 : GridScreen
    {
        private readonly TextBox shop;
        private readonly DateTimePicker date;
        private readonly TextBox bill;
        private readonly TextBox memo;

        public Form_赠品入库()
        {
            shop = AddShop();
            date = AddDate("日期");
            bill = AddText("单号");
            memo = AddText("备注");
            AddButton("保存", Save_Click);
            grid.ReadOnly = false;
            grid.AllowUserToAddRows = true;
            // Operator defaults to the logged-in user, so new rows carry it without typing.
            // InPrice holds the quantity.
            ShowTable(grid, new DataTable(), "", "GiftCode", "InPrice", "Memo", "Operator");
            ((DataTable)grid.DataSource).Columns["Operator"].DefaultValue = LoginUser.UserCode;
        }

        private void Save_Click(object sender, EventArgs e)
        {
            GiftIn bl = new GiftIn();
            // Field order is shop|date|memo|bill. Only the memo is passed untrimmed.
            string param = string.Join("|", shop.Text.Trim(), date.Value.ToString("yyyy-MM-dd"), memo.Text, bill.Text.Trim());
            string msg;
            // GridXml is called without the second argument here, unlike the loss and transfer
            // forms.
            ShowDone(LogicResult.Done(bl, bl.SaveGiftInBill(param, GridXml(grid)), out msg), msg, "保存成功");
        }
    }
}
