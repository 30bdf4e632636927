/*
 * Sends the analysis type position and the band list, with an empty first argument, to
 * SelfPartAnalysis and shows the table.
 */
using System;
using System.Windows.Forms;
using LogicLayer;
using UIForm.Controller;
using UIForm.对话框;

namespace UIForm.统计分析
{
    /// <summary>
    /// 销售结构分析：各门店销售按柜台、成本价或售价分段的件数（SelfPartAnalysis.GetSalePartAnalysis）。
    /// 其 SQL 写了两次 SELECT（"SELECT SELECT SUM(fnumber)…"），且读表值函数 fn_Get_SaleGoodsAnalysis_zy()，
    /// SQL Server Compact 没有用户函数，查询失败
    /// </summary>
    public partial class Form_销售结构分析 : GridScreen
    {
        private readonly ComboBox type;
        private readonly TextBox parts;

        public Form_销售结构分析()
        {
            type = AddCombo("类型", "柜台", "成本价", "售价");
            parts = AddText("分段", "1000;5000", 160);
            AddButton("查询", Query_Click);
        }

        private void Query_Click(object sender, EventArgs e)
        {
            SelfPartAnalysis bl = new SelfPartAnalysis { bWithSchema = true };
            string msg;
            // The type is sent as "0" for 柜台, "1" for 成本价 and "2" for 售价. The band text is trimmed
            // and passed as typed, without parsing.
            ShowTable(grid, LogicResult.Table(bl, bl.GetSalePartAnalysis("", type.SelectedIndex.ToString(), parts.Text.Trim()), out msg), msg);
        }
    }
}
