/*
 * Two queries share one shop box and one grid. Query_Click lists WareInInfo.GetByShop for the
 * shop, and Code_Click looks up WareKcInfo.GetWareKcInfoByCode for a ware code. Each result
 * replaces the grid contents through ShowTable.
 */
using System;
using System.Windows.Forms;
using LogicLayer;
using UIForm.Controller;
using UIForm.对话框;

namespace UIForm.库存查询
{
    /// <summary>
    /// 商品即时库存：门店各柜组入库的商品（WareIn）；按编码查库存走 WareKcInfo
    /// </summary>
    public partial class Form_商品即时库存 : GridScreen
    {
        private readonly TextBox shop;
        private readonly TextBox ware;

        public Form_商品即时库存()
        {
            shop = AddShop();
            AddButton("查询", Query_Click);
            ware = AddText("商品编码");
            AddButton("按编码查询", Code_Click);
        }

        private void Query_Click(object sender, EventArgs e)
        {
            WareInInfo bl = new WareInInfo { bWithSchema = true };
            string msg;
            ShowTable(grid, LogicResult.Table(bl, bl.GetByShop(shop.Text.Trim()), out msg), msg);
        }

        private void Code_Click(object sender, EventArgs e)
        {
            WareKcInfo bl = new WareKcInfo { bWithSchema = true };
            string msg;
            // The argument order here is ware code first and shop second, the reverse of the
            // shop-first calls in the other query screens.
            bool ok = bl.GetWareKcInfoByCode(ware.Text.Trim(), shop.Text.Trim());
            ShowTable(grid, LogicResult.Table(bl, ok, out msg), msg);
        }
    }
}
