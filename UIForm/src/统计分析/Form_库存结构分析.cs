/*
 * Loads, edits, saves and applies stock band limits for each analysis type. All three buttons use
 * the type key from TypeCode and the same band box, so reading, saving and querying act on the
 * currently selected type. Reading fills the box from the stored setting, saving writes the box
 * back, and the query sends the box as typed.
 */
using System;
using System.Data;
using System.Windows.Forms;
using LogicLayer;
using UIForm.Controller;
using UIForm.对话框;
using Utility;

namespace UIForm.统计分析
{
    /// <summary>
    /// 库存结构分析：各门店库存按柜台、成本价或售价分段的件数（SelfPartAnalysis.GetKcPartAnalysis），
    /// 分段以分号隔开，按类型保存（SelfPartSetting）
    /// </summary>
    public partial class Form_库存结构分析 : GridScreen
    {
        private readonly ComboBox type;
        private readonly TextBox parts;

        public Form_库存结构分析()
        {
            type = AddCombo("类型", "柜台", "成本价", "售价");
            parts = AddText("分段", "", 160);
            AddButton("读取分段", Read_Click);
            AddButton("保存分段", Save_Click);
            AddButton("查询", Query_Click);
        }

        private string TypeCode
        {
            // The position of the chosen type as text: 柜台 "0", 成本价 "1", 售价 "2". This one key is
            // used for reading, saving and querying.
            get { return type.SelectedIndex.ToString(); }
        }

        private void Read_Click(object sender, EventArgs e)
        {
            SelfPartSetting bl = new SelfPartSetting { bWithSchema = true };
            string msg;
            DataTable dt = LogicResult.Table(bl, bl.GetParts(TypeCode), out msg);
            if (dt == null)
                DialogUtil.Show(msg);
            else
                parts.Text = dt.Rows.Count > 0 ? dt.Rows[0]["fzonesection"].ToString() : "";
        }

        private void Save_Click(object sender, EventArgs e)
        {
            SelfPartSetting bl = new SelfPartSetting();
            string msg;
            ShowDone(LogicResult.Done(bl, bl.Update(TypeCode, parts.Text.Trim()), out msg), msg, "保存成功");
        }

        private void Query_Click(object sender, EventArgs e)
        {
            SelfPartAnalysis bl = new SelfPartAnalysis { bWithSchema = true };
            string msg;
            // The query uses the box text as it stands, so edits take effect before they are
            // saved.
            ShowTable(grid, LogicResult.Table(bl, bl.GetKcPartAnalysis("", TypeCode, parts.Text.Trim()), out msg), msg);
        }
    }
}
