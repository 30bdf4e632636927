/*
 * Shows sales tasks for one month. The month box defaults to today's month written as six digits,
 * year then month. The query passes its trimmed text to ShopSaleTask.Get and shows the result.
 */
using System;
using System.Windows.Forms;
using LogicLayer;
using UIForm.Controller;
using UIForm.对话框;

namespace UIForm.基础设置
{
    /// <summary>
    /// 门店销售任务设置（Type 1 门店任务，0 营业员任务，主窗体在显示前设置）：月份的销售任务由存储过程（usp_）给出，
    /// SQL Server Compact 没有存储过程，查询显示其失败消息
    /// </summary>
    public partial class Form_门店销售任务设置 : GridScreen
    {
        private int type;

        private readonly TextBox month;

        public Form_门店销售任务设置()
        {
            month = AddText("月份", DateTime.Today.ToString("yyyyMM"), 80);
            AddButton("查询", Query_Click);
        }

        /// <summary>
        /// 1 门店任务，0 营业员任务：同一窗体作门店任务设置与营业员任务设置，主窗体每次显示前设置，标题随之
        /// </summary>
        public int Type
        {
            get { return type; }
            set
            {
                type = value;
                // Setting Type replaces the class-name title that BaseForm set; any value other
                // than 1 gives the 营业员 title.
                Text = value == 1 ? "门店任务设置" : "营业员任务设置";
            }
        }

        private void Query_Click(object sender, EventArgs e)
        {
            ShopSaleTask bl = new ShopSaleTask { bWithSchema = true };
            string msg;
            ShowTable(grid, LogicResult.Table(bl, bl.Get(month.Text.Trim()), out msg), msg);
        }
    }
}
