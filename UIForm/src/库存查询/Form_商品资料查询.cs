/*
 * Builds one text box per label. On query it collects the boxes' trimmed texts, in Labels order,
 * into an RPCParam and sends that object's string form to WareInInfo.QueryWareInfo.
 */
using System;
using System.Windows.Forms;
using LogicLayer;
using RemoteClassAgent;
using UIForm.Controller;
using UIForm.对话框;

namespace UIForm.库存查询
{
    /// <summary>
    /// 商品资料查询：按品名、编号、类别、日期、来源、品牌、批准文号、状态查商品资料（t_dict_ware）；
    /// 空的条件不参与，品名按 like 比较（通配符自行输入）
    /// </summary>
    public partial class Form_商品资料查询 : GridScreen
    {
        /// <summary>
        /// The order of this array is the order of the parameters sent, so reordering it changes
        /// which criterion lands in which slot.
        /// </summary>
        private static readonly string[] Labels = { "品名", "商品编号", "商品类别", "进店日期", "生产日期", "来源", "品牌", "批准文号", "状态" };

        public Form_商品资料查询()
        {
            foreach (string label in Labels)
                AddText(label, "", 70);
            AddButton("查询", Query_Click);
        }

        private void Query_Click(object sender, EventArgs e)
        {
            RPCParam param = new RPCParam();
            foreach (string label in Labels)
                param.Add(inputs.Controls[label].Text.Trim());
            WareInInfo bl = new WareInInfo { bWithSchema = true };
            string msg;
            ShowTable(grid, LogicResult.Table(bl, bl.QueryWareInfo(param.ToString()), out msg), msg);
        }
    }
}
