/*
 * Shows the commission rates for the shop typed in the box: the query button builds a
 * ShopTCRateInfo, asks for rates by the trimmed shop code, and lets ShowTable display either the
 * returned table or the failure message.
 */
using System;
using System.Windows.Forms;
using LogicLayer;
using UIForm.Controller;
using UIForm.对话框;

namespace UIForm.基础设置
{
    /// <summary>
    /// 商场提成设置：门店的提成比例由存储过程（usp_）给出，SQL Server Compact 没有存储过程，查询显示其失败消息
    /// </summary>
    public partial class Form_商场提成设置 : GridScreen
    {
        private readonly TextBox shop;

        public Form_商场提成设置()
        {
            shop = AddShop();
            AddButton("查询", Query_Click);
        }

        private void Query_Click(object sender, EventArgs e)
        {
            ShopTCRateInfo bl = new ShopTCRateInfo { bWithSchema = true };
            string msg;
            ShowTable(grid, LogicResult.Table(bl, bl.GetTcRateByShop(shop.Text.Trim()), out msg), msg);
        }
    }
}
