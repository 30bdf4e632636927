/*
 * Edits the items excluded from discounts for one shop: Query shows NoSaleOffSet.GetAll for the
 * trimmed shop code, and Save sends every grid row with the shop code and the logged-in user's
 * code.
 */
using System;
using System.Windows.Forms;
using LogicLayer;
using UIForm.Controller;
using UIForm.对话框;
using Utility;

namespace UIForm.基础设置.促销管理
{
    /// <summary>
    /// 长期不优惠商品设置：门店的不优惠商品（NoSaleOffSet），整表保存
    /// </summary>
    public partial class Form_长期不优惠商品设置 : GridScreen
    {
        private readonly TextBox shop;

        public Form_长期不优惠商品设置()
        {
            shop = AddShop();
            AddButton("查询", Query_Click);
            AddButton("保存", Save_Click);
            grid.ReadOnly = false;
            grid.AllowUserToAddRows = true;
        }

        private void Query_Click(object sender, EventArgs e)
        {
            NoSaleOffSet bl = new NoSaleOffSet { bWithSchema = true };
            string msg;
            // A status column is added when the result lacks it, so new rows in the grid have a
            // status cell to fill.
            ShowTable(grid, LogicResult.Table(bl, bl.GetAll(shop.Text.Trim()), out msg), msg, "status");
        }

        private void Save_Click(object sender, EventArgs e)
        {
            NoSaleOffSet bl = new NoSaleOffSet();
            string msg;
            ShowDone(LogicResult.Done(bl, bl.Save(shop.Text.Trim(), LoginUser.UserCode, GridXml(grid)), out msg), msg, "保存成功");
        }
    }
}
