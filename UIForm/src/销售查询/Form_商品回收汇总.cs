using System;
using System.Windows.Forms;
using LogicLayer;
using UIForm.Controller;
using UIForm.对话框;

namespace UIForm.销售查询
{
    /// <summary>
    /// 商品回收汇总：回收旧料的重量与成本，按门店或按金种汇总
    /// </summary>
    public partial class Form_商品回收汇总 : GridScreen
    {
        private readonly ComboBox group;
        private readonly TextBox shop;

        public Form_商品回收汇总()
        {
            group = AddCombo("汇总方式", "按门店", "按金种");
            shop = AddShop();
            AddButton("查询", Query_Click);
        }

        private void Query_Click(object sender, EventArgs e)
        {
            OldGoldBackInfo bl = new OldGoldBackInfo { bWithSchema = true };
            string msg;
            bool ok = bl.GetOldSummaryKc(group.SelectedIndex.ToString(), shop.Text.Trim());
            ShowTable(grid, LogicResult.Table(bl, ok, out msg), msg);
        }
    }
}
