/*
 * Queries WareKcInfo.GetDetailKc4History for the chosen date, with the first two arguments left
 * empty, and shows the table. An ArgumentException from the query is shown as a message instead of
 * escaping the click handler.
 */
using System;
using System.Windows.Forms;
using LogicLayer;
using UIForm.Controller;
using UIForm.对话框;
using Utility;

namespace UIForm.库存查询
{
    /// <summary>
    /// 结存商品明细单：某日结存的商品明细
    /// </summary>
    public partial class Form_结存商品明细单 : GridScreen
    {
        private readonly DateTimePicker date;

        public Form_结存商品明细单()
        {
            date = AddDate("结存日期");
            AddButton("查询", Query_Click);
        }

        private void Query_Click(object sender, EventArgs e)
        {
            WareKcInfo bl = new WareKcInfo { bWithSchema = true };
            string msg;
            // Only ArgumentException is caught here; any other exception still propagates out of
            // the click.
            try
            {
                bool ok = bl.GetDetailKc4History("", "", date.Value.ToString("yyyy-MM-dd"));
                ShowTable(grid, LogicResult.Table(bl, ok, out msg), msg);
            }
            catch (ArgumentException ex)
            {
                // 远程调用时异常即为失败消息，直接调用时同样显示
                DialogUtil.Show(ex.Message);
            }
        }
    }
}
