/*
 * Records the book and counted amounts for each area of a shop. The query loads the existing
 * records and marks them unchanged, so save can send only the rows the user added afterwards. Save
 * fills blank areas from the combo, turns the added rows into XML and re-queries when it succeeds,
 * which resets change tracking again.
 */
using System;
using System.Data;
using System.Windows.Forms;
using LogicLayer;
using UIForm.Controller;
using UIForm.对话框;
using Utility;

namespace UIForm.日常业务.日常盘点
{
    /// <summary>
    /// 日常点数：门店按盘点区域记下的账面数与实点数（CheckRangeSet2），查询后新增的行保存为点数记录
    /// </summary>
    public partial class Form_日常点数 : GridScreen
    {
        private readonly TextBox shop;
        private readonly ComboBox range;

        public Form_日常点数()
        {
            shop = AddShop();
            range = AddCombo("盘点区域");
            range.DropDownStyle = ComboBoxStyle.DropDown;
            AddButton("查询", Query_Click);
            AddButton("保存", Save_Click);
            grid.ReadOnly = false;
            grid.AllowUserToAddRows = true;
            ShowTable(grid, new DataTable(), "", "PDRANGE", "AMOUNT", "REALAMOUNT", "ZAMOUNT");
        }

        /// <summary>
        /// 门店的点数记录，及其盘点区域列表
        /// </summary>
        private void Query_Click(object sender, EventArgs e)
        {
            CheckRangeSet2 bl = new CheckRangeSet2 { bWithSchema = true };
            string msg;
            DataTable dt = LogicResult.Table(bl, bl.Get(shop.Text.Trim()), out msg);
            // If the record query fails, the area list is not refreshed.
            if (!ShowTable(grid, dt, msg, "PDRANGE", "AMOUNT", "REALAMOUNT", "ZAMOUNT"))
                return;
            // Makes sure the loaded rows count as Unchanged, so GetChanges(Added) in Save_Click
            // returns only rows typed in later.
            dt.AcceptChanges();

            DataTable names = LogicResult.Table(bl, bl.GetRangeName(shop.Text.Trim()), out msg);
            string text = range.Text;
            range.Items.Clear();
            if (names != null)
            {
                foreach (DataRow r in names.Rows)
                    range.Items.Add(r["PDRANGE"].ToString());
            }
            range.Text = text;
        }

        /// <summary>
        /// 只保存新增的行；没填区域的行记在所选盘点区域下
        /// </summary>
        private void Save_Click(object sender, EventArgs e)
        {
            grid.EndEdit();
            DataTable dt = (DataTable)grid.DataSource;
            // GetChanges returns null when no rows were added. Clone then gives an empty table
            // with the same columns, so an empty set is serialized instead of a null one.
            DataTable added = dt.GetChanges(DataRowState.Added) ?? dt.Clone();
            foreach (DataRow r in added.Rows)
            {
                // A DBNull cell also turns into an empty string here, so both null and blank areas
                // take the combo's area.
                if (string.IsNullOrEmpty(r["PDRANGE"].ToString()))
                    r["PDRANGE"] = range.Text.Trim();
            }
            CheckRangeSet2.CheckRecordInfo bl = new CheckRangeSet2.CheckRecordInfo();
            string msg;
            if (ShowDone(LogicResult.Done(bl, bl.SaveCheck(LoginUser.UserCode, shop.Text.Trim(), XMLDataSetConverter.DataTableToXML(added, true)), out msg), msg, "保存成功"))
                Query_Click(sender, e);
        }
    }
}
