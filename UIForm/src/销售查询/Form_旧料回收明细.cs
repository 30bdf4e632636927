using System;
using System.Windows.Forms;
using LogicLayer;
using UIForm.Controller;
using UIForm.对话框;

namespace UIForm.销售查询
{
    /// <summary>
    /// 旧料回收明细：结存不为零的回收旧料（bck_principal）；单品明细为某柜组某商品的实存（bck_realstock）
    /// </summary>
    public partial class Form_旧料回收明细 : GridScreen
    {
        private readonly TextBox ware;
        private readonly TextBox counter;

        public Form_旧料回收明细()
        {
            AddButton("查询", Query_Click);
            ware = AddText("商品编码");
            counter = AddText("柜组", "", 80);
            AddButton("单品明细", Detail_Click);
        }

        private void Query_Click(object sender, EventArgs e)
        {
            OldGoldBackInfo bl = new OldGoldBackInfo { bWithSchema = true };
            string msg;
            ShowTable(grid, LogicResult.Table(bl, bl.GetDetailInfo4Old(""), out msg), msg);
        }

        private void Detail_Click(object sender, EventArgs e)
        {
            OldGoldBackInfo bl = new OldGoldBackInfo { bWithSchema = true };
            string msg;
            bool ok = bl.GetOldDetail(ware.Text.Trim(), counter.Text.Trim());
            ShowTable(grid, LogicResult.Table(bl, ok, out msg), msg);
        }
    }
}
