/*
 * Runs KcAlermSet.GetNeedAlarmWare for the trimmed shop code and shows the resulting table, or its
 * message, through ShowTable.
 */
using System;
using System.Windows.Forms;
using LogicLayer;
using UIForm.Controller;
using UIForm.对话框;

namespace UIForm.库存查询
{
    /// <summary>
    /// 库存预警查询：按预警级别需要报警的商品
    /// </summary>
    public partial class Form_库存预警查询 : GridScreen
    {
        private readonly TextBox shop;

        public Form_库存预警查询()
        {
            shop = AddShop();
            AddButton("查询", Query_Click);
        }

        private void Query_Click(object sender, EventArgs e)
        {
            KcAlermSet bl = new KcAlermSet { bWithSchema = true };
            string msg;
            ShowTable(grid, LogicResult.Table(bl, bl.GetNeedAlarmWare(shop.Text.Trim()), out msg), msg);
        }
    }
}
