/*
 * Edits score rules. Query loads the rules of the first shop in the comma-separated shop box,
 * copies two source columns into the editable ruleType and ruleCondit columns, and sets the three
 * check boxes from the first row. Save sends the grid together with every listed shop code and the
 * three check box states, so the same rules and flags go out for each listed shop.
 */
using System;
using System.Data;
using System.Windows.Forms;
using LogicLayer;
using RemoteClassAgent;
using UIForm.Controller;
using UIForm.对话框;

namespace UIForm.客户管理
{
    /// <summary>
    /// 积分规则设置：门店的积分规则（ScoreRuleSet），规则类型 ruleType 与条件 ruleCondit；
    /// 保存时写入所填的各门店（以逗号隔开），三个选项对这些规则共用
    /// </summary>
    public partial class Form_积分规则设置 : GridScreen
    {
        private readonly TextBox shops;
        private readonly CheckBox stop;
        private readonly CheckBox fee;
        private readonly CheckBox birth;

        public Form_积分规则设置()
        {
            shops = AddShop();
            stop = AddCheck("停用");
            fee = AddCheck("费用计积分");
            birth = AddCheck("生日积分");
            AddButton("查询", Query_Click);
            AddButton("保存", Save_Click);
            grid.ReadOnly = false;
            grid.AllowUserToAddRows = true;
        }

        private void Query_Click(object sender, EventArgs e)
        {
            ScoreRuleSet bl = new ScoreRuleSet { bWithSchema = true };
            string msg;
            // Only the first comma-separated code is queried: a box holding 001,002 reads the
            // rules of 001.
            DataTable dt = LogicResult.Table(bl, bl.Get(shops.Text.Split(',')[0].Trim()), out msg);
            if (!ShowTable(grid, dt, msg, "ruleType", "ruleCondit"))
                return;
            // Each row's scoretypecode and ruleparam are copied into the ruleType and ruleCondit
            // columns that ShowTable just added. The grid updates because it is bound to this same
            // table.
            foreach (DataRow row in dt.Rows)
            {
                row["ruleType"] = row["scoretypecode"];
                row["ruleCondit"] = row["ruleparam"];
            }
            // With no rows the check boxes keep their previous state. A flag counts as set only
            // when its text is exactly 1.
            if (dt.Rows.Count > 0)
            {
                stop.Checked = dt.Rows[0]["bstopflag"].ToString() == "1";
                fee.Checked = dt.Rows[0]["bisfee"].ToString() == "1";
                birth.Checked = dt.Rows[0]["bbirth2score"].ToString() == "1";
            }
        }

        private void Save_Click(object sender, EventArgs e)
        {
            RPCParam codes = new RPCParam();
            foreach (string code in shops.Text.Split(','))
                codes.Add(code.Trim());
            ScoreRuleSet bl = new ScoreRuleSet();
            string msg;
            ShowDone(LogicResult.Done(bl, bl.Save(codes.ToString(), Flag(stop), Flag(fee), Flag(birth), GridXml(grid)), out msg), msg, "保存成功");
        }

        private static string Flag(CheckBox box)
        {
            // The flags are sent as the text true or false.
            return box.Checked ? "true" : "false";
        }
    }
}
