/*
 * Shows member versus non-member sales in the main grid and, in a second grid docked at the
 * bottom, the members active in the same range. Both queries use one from/to pair.
 */
using System;
using System.Windows.Forms;
using LogicLayer;
using UIForm.Controller;
using UIForm.对话框;

namespace UIForm.统计分析
{
    /// <summary>
    /// 群体消费贡献统计：一段时间会员与非会员的小票数与销量（SaleHistoryInfo.GetCustomTypeSummry），
    /// 下方为这段时间有消费或充值的会员（VipInfo.GetSaleInfoByClass）
    /// </summary>
    public partial class Form_群体消费贡献统计 : GridScreen
    {
        private readonly DateTimePicker start;
        private readonly DateTimePicker end;
        /// <summary>
        /// Created at field initialisation, before the constructor body runs, and then docked at
        /// the bottom with a fixed height of 200.
        /// </summary>
        private readonly DataGridView vips = NewGrid("会员消费");

        public Form_群体消费贡献统计()
        {
            start = AddDate("开始日期");
            end = AddDate("结束日期");
            AddButton("查询", Query_Click);
            vips.Dock = DockStyle.Bottom;
            vips.Height = 200;
            Controls.Add(vips);
        }

        private void Query_Click(object sender, EventArgs e)
        {
            string from = start.Value.ToString("yyyy-MM-dd");
            // The end of the range is padded to 23:59:59 so the whole last day is included.
            string to = end.Value.ToString("yyyy-MM-dd") + " 23:59:59";
            SaleHistoryInfo bl = new SaleHistoryInfo { bWithSchema = true };
            string msg;
            // The member list is queried only when ShowTable reports success for the summary;
            // otherwise the lower grid keeps its previous contents.
            if (!ShowTable(grid, LogicResult.Table(bl, bl.GetCustomTypeSummry(from, to), out msg), msg))
                return;
            VipInfo vip = new VipInfo { bWithSchema = true };
            ShowTable(vips, LogicResult.Table(vip, vip.GetSaleInfoByClass(from, to), out msg), msg);
        }
    }
}
