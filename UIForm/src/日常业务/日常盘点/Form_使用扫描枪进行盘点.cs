/*
 * Stocktaking screen fed by a barcode scanner. Each Enter in the code box, or a click on Add,
 * takes the trimmed code. It either raises that code's CheckNum in the grid table or appends a new
 * row with the next serial number, the shop code and a count of 1. Save sends the grid as XML to
 * CheckRecordInfo.SaveRangeRecordDatas and clears the rows only when saving succeeds.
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
    /// 使用扫描枪进行盘点：扫入的条码逐个计数，保存为盘点记录（CheckRecordInfo.SaveRangeRecordDatas）
    /// </summary>
    public partial class Form_使用扫描枪进行盘点 : GridScreen
    {
        private readonly TextBox shop;
        private readonly TextBox code;

        public Form_使用扫描枪进行盘点()
        {
            shop = AddShop();
            code = AddText("条码", "", 160);
            code.KeyDown += Code_KeyDown;
            AddButton("添加", Add_Click);
            AddButton("保存", Save_Click);
            grid.ReadOnly = false;
            ShowTable(grid, new DataTable(), "", "Serial", "ShopCode", "GoldCode", "CheckNum");
        }

        /// <summary>
        /// 扫描枪以回车结束一个条码
        /// </summary>
        private void Code_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
                Add_Click(sender, e);
        }

        /// <summary>
        /// 已扫过的条码数量加一，否则新增一行
        /// </summary>
        private void Add_Click(object sender, EventArgs e)
        {
            string goldcode = code.Text.Trim();
            // The box is cleared and refocused before any check, so the next scan goes straight
            // in, even after an empty one.
            code.Clear();
            code.Focus();
            if (goldcode.Length == 0)
                return;
            // Expects the grid to be bound to a DataTable with the four columns set up in the
            // constructor.
            DataTable dt = (DataTable)grid.DataSource;
            foreach (DataRow r in dt.Rows)
            {
                if (r["GoldCode"].ToString() == goldcode)
                {
                    // For example, a code scanned three times ends as one row with CheckNum 3.
                    r["CheckNum"] = int.Parse(r["CheckNum"].ToString()) + 1;
                    return;
                }
            }
            // Serial is the row count plus one, so the third distinct code gets 3.
            dt.Rows.Add(dt.Rows.Count + 1, shop.Text.Trim(), goldcode, 1);
        }

        private void Save_Click(object sender, EventArgs e)
        {
            CheckRecordInfo bl = new CheckRecordInfo();
            string msg;
            // Rows are cleared only after a successful save, so the scans are kept when saving
            // fails.
            if (ShowDone(LogicResult.Done(bl, bl.SaveRangeRecordDatas(GridXml(grid)), out msg), msg, "保存成功"))
                ((DataTable)grid.DataSource).Rows.Clear();
        }
    }
}
