/*
 * Has no inputs. The button calls WareKcInfo.GetSumWareIn with an empty string and shows the
 * table, or the message, in the grid.
 */
using System;
using LogicLayer;
using UIForm.Controller;
using UIForm.对话框;

namespace UIForm.库存查询
{
    /// <summary>
    /// 采购入库汇总：商品入库的数量与金额汇总
    /// </summary>
    public partial class Form_采购入库汇总 : GridScreen
    {
        public Form_采购入库汇总()
        {
            AddButton("查询", Query_Click);
        }

        private void Query_Click(object sender, EventArgs e)
        {
            WareKcInfo bl = new WareKcInfo { bWithSchema = true };
            string msg;
            ShowTable(grid, LogicResult.Table(bl, bl.GetSumWareIn(""), out msg), msg);
        }
    }
}
