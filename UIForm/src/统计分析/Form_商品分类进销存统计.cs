/*
 * Runs a category stock summary from two combo choices and an empty third argument, and shows
 * either the table or the message.
 */
using System;
using System.Windows.Forms;
using LogicLayer;
using UIForm.Controller;
using UIForm.对话框;
using Utility;

namespace UIForm.统计分析
{
    /// <summary>
    /// 商品分类进销存统计：柜组或品种的进存汇总（WareKcInfo.GetSummaryKc）。
    /// 其 SQL、字段名与汇总方式取自资源文本 AppResource，源码中没有：以空字段名替换条件时即抛出异常，查询失败
    /// </summary>
    public partial class Form_商品分类进销存统计 : GridScreen
    {
        private readonly ComboBox group;
        private readonly ComboBox type;

        public Form_商品分类进销存统计()
        {
            group = AddCombo("汇总", "柜组", "类别", "产地");
            type = AddCombo("统计", "入库", "销售", "库存");
            AddButton("查询", Query_Click);
        }

        private void Query_Click(object sender, EventArgs e)
        {
            WareKcInfo bl = new WareKcInfo { bWithSchema = true };
            string msg;
            // Only ArgumentException is caught and shown as a message; other exceptions leave the
            // click handler.
            try
            {
                // The Chinese item texts of both combos are passed on, not their indexes.
                ShowTable(grid, LogicResult.Table(bl, bl.GetSummaryKc(group.Text, type.Text, ""), out msg), msg);
            }
            catch (ArgumentException ex)
            {
                // 以空的资源文本为被替换串时 string.Replace 抛出异常
                DialogUtil.Show(ex.Message);
            }
        }
    }
}
