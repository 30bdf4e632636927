/*
 * Queries one shop over a span of dates. The main grid shows per-range record data. The lower grid
 * shows count records for the same span and is loaded only when the first query succeeds.
 */
using System;
using System.Windows.Forms;
using LogicLayer;
using UIForm.Controller;
using UIForm.对话框;

namespace UIForm.日常业务.日常盘点
{
    /// <summary>
    /// 盘点记录查询：门店各盘点选区的数量、成本与重量（CheckRecordInfo.GetRangeRecordData），
    /// 及期间内各门店的点数记录（CheckRangeSet2.CheckRecordInfo.Get）
    /// </summary>
    public partial class Form_盘点记录查询 : GridScreen
    {
        private readonly TextBox shop;
        private readonly DateTimePicker start;
        private readonly DateTimePicker end;
        private readonly DataGridView counts;

        public Form_盘点记录查询()
        {
            shop = AddShop();
            start = AddDate("开始");
            end = AddDate("结束");
            AddButton("查询", Query_Click);
            Controls.Add(new Label { Text = "点数记录", Dock = DockStyle.Bottom, Height = 20 });
            counts = NewGrid("点数");
            counts.Dock = DockStyle.Bottom;
            counts.Height = 200;
            Controls.Add(counts);
        }

        private void Query_Click(object sender, EventArgs e)
        {
            // The dates are widened to whole days, from midnight on the start day to 23:59:59 on
            // the end day. Picking the same date twice therefore covers that single day.
            string from = start.Value.ToString("yyyy-MM-dd") + " 00:00:00";
            string to = end.Value.ToString("yyyy-MM-dd") + " 23:59:59";
            CheckRecordInfo bl = new CheckRecordInfo { bWithSchema = true };
            string msg;
            if (!ShowTable(grid, LogicResult.Table(bl, bl.GetRangeRecordData(shop.Text.Trim(), from, to), out msg), msg))
                return;
            CheckRangeSet2.CheckRecordInfo record = new CheckRangeSet2.CheckRecordInfo { bWithSchema = true };
            // Both queries reuse the same shop and span strings.
            ShowTable(counts, LogicResult.Table(record, record.Get("1", shop.Text.Trim(), from, to), out msg), msg);
        }
    }
}
