/*
 * Prepares a shop's stock count. The range combo and shop box pick one named range, whose counter
 * rows the grid queries, saves and deletes; a separate button runs the pre-count step for a date,
 * shop and type. Each click builds its own business object. Save and delete re-run the query when
 * they succeed, so the grid and the range list show what was stored.
 */
using System;
using System.Data;
using System.Windows.Forms;
using LogicLayer;
using UIForm.Controller;
using UIForm.对话框;

namespace UIForm.日常业务.日常盘点
{
    /// <summary>
    /// 商品盘点准备：门店的盘点选区（CheckRangeSet）查询、保存、删除，
    /// 及开始盘点前清除旧数据、留存库存（CheckRecordInfo.CheckReady）
    /// </summary>
    public partial class Form_商品盘点准备 : GridScreen
    {
        private readonly TextBox shop;
        private readonly ComboBox range;
        private readonly ComboBox type;
        private readonly DateTimePicker date;

        public Form_商品盘点准备()
        {
            shop = AddShop();
            range = AddCombo("选区");
            // DropDown lets the user type a range name that is not in the list yet, so saving can
            // start a new range.
            range.DropDownStyle = ComboBoxStyle.DropDown;
            AddButton("查询", Query_Click);
            AddButton("保存", Save_Click);
            AddButton("删除", Delete_Click);
            type = AddCombo("类型", "销售", "库存", "其他");
            date = AddDate("盘点日期");
            AddButton("准备", Ready_Click);
            grid.ReadOnly = false;
            grid.AllowUserToAddRows = true;
            // Starts with an empty editable table, so rows can be typed in before any query.
            ShowTable(grid, new DataTable(), "", "ID", "RangeName", "ShopCode", "CounterCode", "Stocks", "Sales");
        }

        /// <summary>
        /// 门店的选区名称，及所选选区的柜台
        /// </summary>
        private void Query_Click(object sender, EventArgs e)
        {
            CheckRangeSet bl = new CheckRangeSet { bWithSchema = true };
            string msg;
            DataTable names = LogicResult.Table(bl, bl.GetRangeName(shop.Text.Trim()), out msg);
            // The typed name is saved before the list is rebuilt and written back after it, so the
            // user's entry survives the refresh. The grid query also uses this saved value.
            string text = range.Text;
            range.Items.Clear();
            // If no name table comes back, the list stays empty, but the grid query below still
            // runs.
            if (names != null)
            {
                foreach (DataRow r in names.Rows)
                    range.Items.Add(r["RangeName"].ToString());
            }
            range.Text = text;
            ShowTable(grid, LogicResult.Table(bl, bl.GetRangeData(text.Trim(), shop.Text.Trim()), out msg), msg,
                "ID", "RangeName", "ShopCode", "CounterCode", "Stocks", "Sales");
        }

        /// <summary>
        /// 表格各行记在所选选区与门店下，整个选区替换保存
        /// </summary>
        private void Save_Click(object sender, EventArgs e)
        {
            // EndEdit commits the cell being edited, so its value is in the DataTable before the
            // rows are stamped and serialized.
            grid.EndEdit();
            foreach (DataRow r in ((DataTable)grid.DataSource).Rows)
            {
                // Every row, whether loaded or newly typed, gets the current range and shop. Rows
                // queried under one range are saved under whatever range the combo shows now.
                r["RangeName"] = range.Text.Trim();
                r["ShopCode"] = shop.Text.Trim();
            }
            CheckRangeSet bl = new CheckRangeSet();
            string msg;
            if (ShowDone(LogicResult.Done(bl, bl.SaveRangeDatas(range.Text.Trim(), GridXml(grid)), out msg), msg, "保存成功"))
                Query_Click(sender, e);
        }

        private void Delete_Click(object sender, EventArgs e)
        {
            CheckRangeSet bl = new CheckRangeSet();
            string msg;
            if (ShowDone(LogicResult.Done(bl, bl.DelRangeData(range.Text.Trim(), shop.Text.Trim()), out msg), msg, "删除成功"))
                Query_Click(sender, e);
        }

        /// <summary>
        /// 类型下标：0 销售，1 库存，2 其他
        /// </summary>
        private void Ready_Click(object sender, EventArgs e)
        {
            CheckRecordInfo bl = new CheckRecordInfo();
            string msg;
            // SelectedIndex is sent as text, so with nothing chosen this sends "-1". The date is
            // sent as yyyy-MM-dd, with no time part.
            ShowDone(LogicResult.Done(bl, bl.CheckReady(date.Value.ToString("yyyy-MM-dd"), shop.Text.Trim(), type.SelectedIndex.ToString()), out msg), msg, "准备完成");
        }
    }
}
