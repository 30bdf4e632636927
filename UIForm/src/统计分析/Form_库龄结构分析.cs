/*
 * Works out stock age bands in the form itself. It loads a shop's stock rows and parses the
 * semicolon list into sorted day limits. It then builds one result row per band plus an open-ended
 * last row, and counts each stock row into the first band whose limit is at least its age, adding
 * its Amount to that band.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Windows.Forms;
using LogicLayer;
using UIForm.Controller;
using UIForm.对话框;

namespace UIForm.统计分析
{
    /// <summary>
    /// 库龄结构分析：门店库存（WareInInfo.GetByShop）按入库日期 InDate 到今天的天数分段计数，
    /// 分段为天数，以分号隔开（如 30;90 分为 0-30、31-90、90 天以上）
    /// </summary>
    public partial class Form_库龄结构分析 : GridScreen
    {
        private readonly TextBox shop;
        private readonly TextBox parts;

        public Form_库龄结构分析()
        {
            shop = AddShop();
            parts = AddText("分段(天)", "30;90;180;365", 120);
            AddButton("查询", Query_Click);
        }

        private void Query_Click(object sender, EventArgs e)
        {
            WareInInfo bl = new WareInInfo { bWithSchema = true };
            string msg;
            DataTable wares = LogicResult.Table(bl, bl.GetByShop(shop.Text.Trim()), out msg);
            if (wares == null)
            {
                ShowTable(grid, null, msg);
                return;
            }
            List<int> limits = new List<int>();
            // Entries that do not parse as integers are dropped. Duplicates are kept: 30;30 gives
            // a band labelled 31-30天 that never receives a row, because FindIndex stops at the
            // first match.
            foreach (string p in parts.Text.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int days;
                if (int.TryParse(p.Trim(), out days))
                    limits.Add(days);
            }
            // The sort is required because FindIndex returns the first limit not below the age;
            // unsorted limits would put ages into the wrong band.
            limits.Sort();

            DataTable dt = new DataTable();
            dt.Columns.Add("库龄");
            dt.Columns.Add("件数", typeof(int));
            dt.Columns.Add("数量", typeof(decimal));
            // Builds limits.Count + 1 rows. With 30;90 the labels are 0-30天, 31-90天 and 90天以上.
            // With no valid limits, a single 全部 row collects everything.
            for (int i = 0; i <= limits.Count; i++)
            {
                string from = i == 0 ? "0" : (limits[i - 1] + 1).ToString();
                dt.Rows.Add(i == limits.Count ? (i == 0 ? "全部" : limits[i - 1] + "天以上") : from + "-" + limits[i] + "天", 0, 0m);
            }
            foreach (DataRow ware in wares.Rows)
            {
                if (ware["InDate"] == DBNull.Value)
                    continue;
                // The age is the number of whole days from the entry date to today. A future
                // InDate gives a negative age, which lands in the first row.
                int age = (DateTime.Today - Convert.ToDateTime(ware["InDate"], CultureInfo.InvariantCulture).Date).Days;
                // With limits 30;90, an age of 45 gives index 1 (31-90天). An age of 200 gives -1,
                // which maps to the last row, 90天以上.
                int band = limits.FindIndex(l => age <= l);
                DataRow row = dt.Rows[band < 0 ? limits.Count : band];
                row["件数"] = (int)row["件数"] + 1;
                // Rows with a null InDate are skipped entirely, but rows with a null Amount still
                // add to the count.
                if (ware["Amount"] != DBNull.Value)
                    row["数量"] = (decimal)row["数量"] + Convert.ToDecimal(ware["Amount"], CultureInfo.InvariantCulture);
            }
            // The table is shown even when the shop has no stock, with every count at zero.
            ShowTable(grid, dt, "");
        }
    }
}
