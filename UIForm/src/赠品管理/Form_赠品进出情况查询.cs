using System;
using System.Windows.Forms;
using LogicLayer;
using UIForm.Controller;
using UIForm.对话框;

namespace UIForm.赠品管理
{
    /// <summary>
    /// 赠品进出情况查询：门店自开始日期起的进出明细（赠品编码空为全部），带赠品现存量
    /// </summary>
    public partial class Form_赠品进出情况查询 : GridScreen
    {
        private readonly TextBox shop;
        private readonly DateTimePicker start;
        private readonly TextBox gift;

        public Form_赠品进出情况查询()
        {
            shop = AddShop();
            start = AddDate("开始日期");
            start.Value = DateTime.Today.AddMonths(-1);
            gift = AddText("赠品");
            AddButton("查询", Query_Click);
        }

        private void Query_Click(object sender, EventArgs e)
        {
            GiftIn bl = new GiftIn { bWithSchema = true };
            string msg;
            bool ok = bl.GetDetail(shop.Text.Trim(), start.Value.ToString("yyyy-MM-dd"), gift.Text.Trim());
            ShowTable(grid, LogicResult.Table(bl, ok, out msg), msg);
        }
    }
}
