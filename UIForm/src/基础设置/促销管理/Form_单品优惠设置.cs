/*
 * Edits single-item discounts for one shop: Query shows OneSaleOffSet.GetAll for the trimmed shop
 * code, and Save sends the whole grid together with that shop code and the logged-in user's code.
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
    /// 单品优惠设置：门店的单品折扣（OneSaleOffSet），整表保存
    /// </summary>
    public partial class Form_单品优惠设置 : GridScreen
    {
        private readonly TextBox shop;

        public Form_单品优惠设置()
        {
            shop = AddShop();
            AddButton("查询", Query_Click);
            AddButton("保存", Save_Click);
            grid.ReadOnly = false;
            grid.AllowUserToAddRows = true;
        }

        private void Query_Click(object sender, EventArgs e)
        {
            OneSaleOffSet bl = new OneSaleOffSet { bWithSchema = true };
            string msg;
            ShowTable(grid, LogicResult.Table(bl, bl.GetAll(shop.Text.Trim()), out msg), msg);
        }

        private void Save_Click(object sender, EventArgs e)
        {
            OneSaleOffSet bl = new OneSaleOffSet();
            string msg;
            // The shop box is read again at save time, so changing it after a query writes the
            // grid rows under the new shop code.
            ShowDone(LogicResult.Done(bl, bl.Save(shop.Text.Trim(), LoginUser.UserCode, GridXml(grid)), out msg), msg, "保存成功");
        }
    }
}
