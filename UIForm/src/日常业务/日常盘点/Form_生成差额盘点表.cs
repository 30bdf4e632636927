/*
 * For one day, and optionally one shop, builds a condition string and runs two queries with it.
 * Counted goods with their differences go to the main grid. Uncounted goods go to the lower grid,
 * and only when the first query succeeded.
 */
using System;
using System.Data;
using System.Windows.Forms;
using LogicLayer;
using UIForm.Controller;
using UIForm.对话框;

namespace UIForm.日常业务.日常盘点
{
    /// <summary>
    /// 生成差额盘点表：某日已盘商品的库存数、盘点数与盘盈亏数，及当日未盘的商品（CheckRecordInfo）
    /// </summary>
    public partial class Form_生成差额盘点表 : GridScreen
    {
        private readonly TextBox shop;
        private readonly DateTimePicker date;
        private readonly DataGridView uncounted;

        public Form_生成差额盘点表()
        {
            // 门店空为全部门店
            shop = AddText("门店", "", 80);
            date = AddDate("盘点日期");
            AddButton("生成", Make_Click);
            Controls.Add(new Label { Text = "未盘商品", Dock = DockStyle.Bottom, Height = 20 });
            uncounted = NewGrid("未盘");
            uncounted.Dock = DockStyle.Bottom;
            uncounted.Height = 200;
            Controls.Add(uncounted);
        }

        /// <summary>
        /// 条件：门店（填了时）与盘点日期当天
        /// </summary>
        private void Make_Click(object sender, EventArgs e)
        {
            string day = date.Value.ToString("yyyy-MM-dd");
            // Each clause is name#operator#value#type, and clauses are joined by ';'. For a day D
            // the span runs from D 00:00:00 to D 23:59:59, both ends included.
            string condition = "CheckDate#>=#" + day + " 00:00:00#DateTime;CheckDate#<=#" + day + " 23:59:59#DateTime";
            if (shop.Text.Trim().Length > 0)
                condition = "ShopCode#=#" + shop.Text.Trim() + ";" + condition;
            CheckRecordInfo bl = new CheckRecordInfo { bWithSchema = true };
            string msg;
            if (ShowTable(grid, LogicResult.Table(bl, bl.GetCheckDataByCondition(condition), out msg), msg))
                ShowTable(uncounted, LogicResult.Table(bl, bl.GetUnCheckDataByCondition(condition), out msg), msg);
        }
    }
}
