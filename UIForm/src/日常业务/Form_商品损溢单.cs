/*
 * Records a loss or gift bill from header boxes and an editable item grid. Save packs thirteen
 * header values into an RPCParam and sends its string, with the grid as XML, to WareBs.AddDatas.
 * ShowDone then reports the result.
 */
using System;
using System.Data;
using System.Windows.Forms;
using LogicLayer;
using RemoteClassAgent;
using UIForm.Controller;
using UIForm.对话框;
using Utility;

namespace UIForm.日常业务
{
    /// <summary>
    /// 商品损溢单：柜台、类型（报损/赠送）、手工单号与商品明细，保存为损溢单（WareBs.AddDatas）
    /// </summary>
    public partial class Form_商品损溢单 : GridScreen
    {
        private readonly TextBox counter;
        private readonly ComboBox type;
        private readonly TextBox remark;
        private readonly TextBox billnum;

        public Form_商品损溢单()
        {
            // The counter box starts with the logged-in user's counter code.
            counter = AddText("柜台", LoginUser.CounterCode, 80);
            // Each item starts with a type code followed by a space; Save keeps only that code.
            type = AddCombo("类型", "21 报损", "14 赠送");
            remark = AddText("备注", "", 120);
            billnum = AddText("单号", "", 120);
            AddButton("保存", Save_Click);
            grid.ReadOnly = false;
            grid.AllowUserToAddRows = true;
            ShowTable(grid, new DataTable(), "", "usercode", "pi_id", "ware_taxnum", "ware_retprice", "ware_status");
        }

        /// <summary>
        /// 十三项竖线分隔：柜台|备注|操作员|大厅单(Base64)|extramark|mark02…mark06|note|类型|单号
        /// </summary>
        private void Save_Click(object sender, EventArgs e)
        {
            RPCParam p = new RPCParam();
            p.Add(counter.Text.Trim());
            p.Add(remark.Text.Trim());
            p.Add(LoginUser.UserCode);
            // The true flag goes with the slot the summary marks as Base64. The slot is always
            // added empty.
            p.Add("", true);
            // Seven empty strings fill extramark, mark02 to mark06, and note, which brings the
            // count to thirteen once type and bill number follow.
            for (int i = 0; i < 7; i++)
                p.Add("");
            // Split(' ')[0] turns "21 报损" into "21".
            p.Add(type.Text.Split(' ')[0]);
            p.Add(billnum.Text.Trim());
            WareBs bl = new WareBs();
            string msg;
            ShowDone(LogicResult.Done(bl, bl.AddDatas(p.ToString(), GridXml(grid)), out msg), msg, "保存成功");
        }
    }
}
