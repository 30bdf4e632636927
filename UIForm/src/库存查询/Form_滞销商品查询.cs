/*
 * Calls WebApp.GetDelayWares for a shop and a day, then reads the JSON text the call leaves in
 * OutParameter. On failure the JSON's error field is shown in a dialog. On success the listArray
 * inside the data-table field is turned into a DataTable and bound to the grid.
 */
using System;
using System.Windows.Forms;
using LogicLayer;
using Newtonsoft.Json.Linq;
using Property;
using UIForm.对话框;
using Utility;

namespace UIForm.库存查询
{
    /// <summary>
    /// 滞销商品查询：某日登记的损耗期限下，门店超期未售的商品（WebApp.GetDelayWares，结果为 JSON）
    /// </summary>
    public partial class Form_滞销商品查询 : GridScreen
    {
        private readonly TextBox shop;
        private readonly DateTimePicker date;

        public Form_滞销商品查询()
        {
            shop = AddShop();
            date = AddDate("日期");
            AddButton("查询", Query_Click);
        }

        private void Query_Click(object sender, EventArgs e)
        {
            WebApp bl = new WebApp();
            bool ok = bl.GetDelayWares(shop.Text.Trim(), date.Value.ToString("yyyy-MM-dd"), "-1", "0");
            // Parsed before ok is checked, because both the error text and the data come from this
            // JSON. Text that is not valid JSON makes Parse throw.
            JObject result = JObject.Parse(bl.OutParameter);
            if (!ok)
            {
                // Appending "" turns a missing error token into an empty string rather than null.
                DialogUtil.Show(result[NetConstant.ErrorInfo] + "");
                return;
            }
            grid.DataSource = Json2DataTable.JsonToDataTableWithJsonNet(result[NetConstant.Datatable]["listArray"].ToString());
        }
    }
}
