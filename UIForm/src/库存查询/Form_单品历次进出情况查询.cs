/*
 * Lists one ware's history of stock moving in and out. The button passes the trimmed shop and ware
 * code to WareOutAndIn.GetWareOutInInfo, then hands the LogicResult table and its message to
 * ShowTable for the grid.
 */
using System;
using System.Windows.Forms;
using LogicLayer;
using UIForm.Controller;
using UIForm.对话框;

namespace UIForm.库存查询
{
    /// <summary>
    /// 单品历次进出情况查询：一件商品历次的送入、送出记录
    /// </summary>
    public partial class Form_单品历次进出情况查询 : GridScreen
    {
        private readonly TextBox shop;
        private readonly TextBox ware;

        public Form_单品历次进出情况查询()
        {
            shop = AddShop();
            ware = AddText("商品编码");
            AddButton("查询", Query_Click);
        }

        private void Query_Click(object sender, EventArgs e)
        {
            // Each click creates a new business object, with the schema flag set before the query
            // runs.
            WareOutAndIn bl = new WareOutAndIn { bWithSchema = true };
            string msg;
            ShowTable(grid, LogicResult.Table(bl, bl.GetWareOutInInfo(shop.Text.Trim(), ware.Text.Trim()), out msg), msg);
        }
    }
}
