/*
 * Provides the setup that the other parts of the goods-receiving form share, and the handlers the
 * designer wires up. The constructor points field aliases at designer controls. It builds a bottom
 * bar of options and totals, and a hidden panel of header controls that keep values without
 * showing. It also gives each grid column listed in columnPickers its own dropdown picker.
 * Double-clicking a mapped cell fills that picker's list the first time, places it over the cell,
 * and committing a choice writes back and recalculates through countRow, FillComputedCells and
 * ReSum. ReSum keeps payableAmount equal to the cost-column total, and BuildBillHead reads that
 * field instead of summing cost itself.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using SystemConfignamespace;
using UIForm.Controller;
using UIForm.对话框;
using Utility;

namespace UIForm
{
    /// <summary>
    /// 商品入库：构造、各片段共用的控件与字段、设计器所连的事件
    /// </summary>
    public partial class Form_商品入库 : BaseForm
    {
        #region 控件（设计器之外）与字段
        /// <summary>
        /// 柜台
        /// </summary>
        private ComboBox comboBox_counter;
        /// <summary>
        /// 供应商（厂名）
        /// </summary>
        private ComboBox comboBox_supplier;
        /// <summary>
        /// 商品类型（GetWareTypeCode 取其序号）
        /// </summary>
        private ComboBox comboBox_waretype;
        /// <summary>
        /// Created in the constructor and parented to the hidden panel, so it holds a value but
        /// never shows.
        /// </summary>
        private ComboBox mHSse85ZR5N;
        /// <summary>
        /// 序号 0：复制种类时带出基价与类目系数
        /// </summary>
        private ComboBox fhgs123E8Ks;
        /// <summary>
        /// 入库日期
        /// </summary>
        private DateTimePicker dateTimePicker_indate;
        /// <summary>
        /// 手工单号
        /// </summary>
        private CheckBox checkBox_manualbillnum;
        /// <summary>
        /// Lives in the bottom bar; button_read_Click takes its trimmed text as the bill to load,
        /// and ResetToNewBill clears it.
        /// </summary>
        private TextBox textBox_billnum;
        /// <summary>
        /// 补算理论到账号
        /// </summary>
        private CheckBox checkBox_nextwarenumber;
        /// <summary>
        /// 检查半珠规则
        /// </summary>
        private CheckBox checkBox_halfbeadrule;
        /// <summary>
        /// 复制种类、主成色、款式时重组产品名称
        /// </summary>
        private CheckBox checkBox_rebuildname;
        /// <summary>
        /// Bottom-bar totals label, rewritten in full by every ReSum call.
        /// </summary>
        private Label lb_sum;

        // 表格各列的选择框（双击单元格时显示）
        private ComboBox goldnamePicker;
        private ComboBox stonenamePicker;
        private ComboBox stylenamePicker;
        private ComboBox classnamePicker;
        private ComboBox brandnamePicker;
        private ComboBox salegoldpricePicker;
        private ComboBox shapePicker;
        private ComboBox mstonecolorPicker;
        private ComboBox colorPicker;
        private ComboBox qiegongPicker;
        private ComboBox purePicker;
        private ComboBox styletypePicker;

        // LoadEditData 所读的单头
        private DateTimePicker de_date;
        /// <summary>
        /// Unlike de_date, which aliases the designer's bill-date picker, these header controls are
        /// created in the constructor and sit on the hidden panel.
        /// </summary>
        private ComboBox cb_maincustomer;
        private ComboBox cb_salestaff1;
        private ComboBox cb_salestaff2;
        private TextBox tb_curbillnum;
        private TextBox tb_datebillnum;
        private ComboBox cb_batchno_customer;
        private ComboBox tb_posno;
        private ComboBox cb_sellway;
        private TextBox tb_bzh;

        /// <summary>
        /// 修改已有入库单
        /// </summary>
        private bool editingBill;
        /// <summary>
        /// 入库单号
        /// </summary>
        private string wareInBillnum = "";
        /// <summary>
        /// 修改时沿用的单据序号
        /// </summary>
        private string editBillSeqId = "";
        private bool PfKs15nQS0Z;
        private bool orderedGoodsAdded;
        private bool checkGoldInfo;
        private string QL8s1LQEpwS = "";
        /// <summary>
        /// 理论到账号
        /// </summary>
        private long nextWareNumber;
        /// <summary>
        /// 应付金额（入库成本合计）
        /// </summary>
        private double payableAmount;
        /// <summary>
        /// 入库/销售工费单位：0 按重量，其它为一次计
        /// </summary>
        private byte feeUnitMode;
        private byte saleFeeUnitMode;
        /// <summary>
        /// Set from the base form's sourceUtil in the constructor; dataGridView_CellDoubleClick
        /// uses it to fill a picker's list on first use.
        /// </summary>
        private DataSourceUtil dataSourceUtil;
        private DataTable goldCategoryTable;
        private DataTable otherCategoryTable;
        private Dictionary<string, string> goldpricedict = new Dictionary<string, string>();

        /// <summary>
        /// 要修改的入库单号，空为新增
        /// </summary>
        public string EditBillnum = "";
        /// <summary>
        /// Read right after each LoadEditData call to set editingBill.
        /// </summary>
        private bool billhasdata;
        private string gstrDateBillNo = "";

        /// <summary>
        /// 列与其选择框、选择表键名
        /// </summary>
        private Dictionary<DataGridViewColumn, KeyValuePair<ComboBox, string>> columnPickers;
        /// <summary>
        /// Target of the visible picker, set on each double-click; HidePickers does not clear it.
        /// </summary>
        private DataGridViewCell pickCell;
        #endregion

        public Form_商品入库()
        {
            InitializeComponent();
            // These lines must follow InitializeComponent because they alias controls it creates,
            // so two fields can share one object: dateTimePicker_indate and de_date are both
            // dateTimePicker_billdate.
            dataSourceUtil = sourceUtil;
            comboBox_supplier = comboBox_department;
            dateTimePicker_indate = dateTimePicker_billdate;
            de_date = dateTimePicker_billdate;
            comboBox_counter = comboBoxEx1;
            checkBox_rebuildname = checkBox_copyname;

            // The bottom-bar controls are built in code, and the FlowLayoutPanel docked at the
            // bottom lays them out left to right in AddRange order.
            checkBox_manualbillnum = new CheckBox { Text = "手工单号", AutoSize = true };
            textBox_billnum = new TextBox { Width = 150 };
            comboBox_waretype = new ComboBox { Width = 100 };
            checkBox_nextwarenumber = new CheckBox { Text = "补算理论到账号", AutoSize = true };
            checkBox_halfbeadrule = new CheckBox { Text = "半珠规则检查", AutoSize = true };
            lb_sum = new Label { AutoSize = true };
            FlowLayoutPanel bottom = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 28 };
            bottom.Controls.AddRange(new Control[] { checkBox_manualbillnum, textBox_billnum, new Label { Text = "商品类型", AutoSize = true }, comboBox_waretype, checkBox_nextwarenumber, checkBox_halfbeadrule, lb_sum });
            Controls.Add(bottom);

            mHSse85ZR5N = new ComboBox();
            fhgs123E8Ks = new ComboBox();
            cb_maincustomer = new ComboBox();
            cb_salestaff1 = new ComboBox();
            cb_salestaff2 = new ComboBox();
            tb_curbillnum = new TextBox();
            tb_datebillnum = new TextBox();
            cb_batchno_customer = new ComboBox();
            tb_posno = new ComboBox();
            cb_sellway = new ComboBox();
            tb_bzh = new TextBox();
            // An invisible parent lets these controls exist and keep values that other code can
            // read, with nothing on screen.
            Panel hidden = new Panel { Visible = false };
            hidden.Controls.AddRange(new Control[] { mHSse85ZR5N, fhgs123E8Ks, cb_maincustomer, cb_salestaff1, cb_salestaff2, tb_curbillnum, tb_datebillnum, cb_batchno_customer, tb_posno, cb_sellway, tb_bzh });
            Controls.Add(hidden);

            // The dictionary has to exist before the AddPicker calls below, because each one adds
            // an entry to it.
            columnPickers = new Dictionary<DataGridViewColumn, KeyValuePair<ComboBox, string>>();
            goldnamePicker = AddPicker(goldname, "material");
            stonenamePicker = AddPicker(stonename, "qita");
            stylenamePicker = AddPicker(stylename, "yangshi");
            classnamePicker = AddPicker(classname, "category");
            brandnamePicker = AddPicker(brandname, "brand");
            // Its key is null, so double-clicking never loads a list into this picker; it shows
            // whatever DataSource it already has.
            salegoldpricePicker = AddPicker(salegoldprice, null);
            shapePicker = AddPicker(shape, "shape");
            mstonecolorPicker = AddPicker(mstonecolor, "mstonecolor");
            colorPicker = AddPicker(color, "COLOR");
            qiegongPicker = AddPicker(qiegong, "QIEGONG");
            purePicker = AddPicker(pure, "PURE");
            styletypePicker = AddPicker(styletype, "STYLETYPE");

            // The grid's right-click menu sends clicks to the same handlers as the matching menu
            // items; "多行赋值" calls CopyItem_Click, which button_copy_Click also uses.
            ContextMenuStrip menu = new ContextMenuStrip();
            menu.Items.Add("多行赋值", null, new EventHandler(CopyItem_Click));
            menu.Items.Add("清除数据", null, new EventHandler(clearitem_Click));
            menu.Items.Add("入库单冲单", null, new EventHandler(入库单冲单ToolStripMenuItem_Click));
            menu.Items.Add("使用说明", null, new EventHandler(使用说明ToolStripMenuItem_Click));
            dataGridView.ContextMenuStrip = menu;
        }

        /// <summary>
        /// 列的选择框：放在表格上，选定后写回单元格（显示文字为值，编码为 Tag）
        /// </summary>
        private ComboBox AddPicker(DataGridViewColumn column, string key)
        {
            // DropDownList style allows only list entries, so a committed value always comes from
            // the loaded list.
            ComboBox cmb = new ComboBox { Visible = false, DropDownStyle = ComboBoxStyle.DropDownList };
            cmb.SelectionChangeCommitted += new EventHandler(picker_SelectionChangeCommitted);
            // The picker is a child of the grid, so Bounds from GetCellDisplayRectangle, which are
            // in grid coordinates, place it over the cell; Dictionary.Add throws if the same
            // column is registered twice.
            dataGridView.Controls.Add(cmb);
            columnPickers.Add(column, new KeyValuePair<ComboBox, string>(cmb, key));
            return cmb;
        }

        private void picker_SelectionChangeCommitted(object sender, EventArgs e)
        {
            ComboBox cmb = (ComboBox)sender;
            // Writes back only when a target cell exists and an item is selected; the picker hides
            // in every case.
            if (pickCell != null && cmb.SelectedIndex >= 0)
            {
                pickCell.Value = cmb.Text;
                pickCell.Tag = cmb.SelectedValue;
                // Recalculates the edited row and all totals straight away, so lb_sum and
                // payableAmount follow each pick.
                countRow(pickCell.RowIndex, pickCell.ColumnIndex);
            }
            cmb.Visible = false;
        }

        private void HidePickers()
        {
            // Guards against grid events that fire before the constructor has created the
            // dictionary.
            if (columnPickers == null)
                return;
            foreach (KeyValuePair<ComboBox, string> picker in columnPickers.Values)
                picker.Key.Visible = false;
        }

        /// <summary>
        /// 商品类型：0 黄金、1 珠宝、2/3 配件计价、4 石料，取商品类型框的序号
        /// </summary>
        private byte GetWareTypeCode()
        {
            // A missing selection (-1) and the first entry (0) both give 0; a SelectedIndex of 3
            // gives 3.
            return comboBox_waretype.SelectedIndex > 0 ? (byte)comboBox_waretype.SelectedIndex : (byte)0;
        }

        /// <summary>
        /// 取价方式：行的定价规则（0 按件、1 按克、2 按计克重、3 按计件重、4 偏铺加工、5 深加工）
        /// </summary>
        private int GetPriceType(double amount, string saletype)
        {
            // The result is saletype parsed by StringConvert.str2int32, so "1" gives 1.
            return StringConvert.str2int32(saletype);
        }

        /// <summary>
        /// 新行的默认值：各单元格为空串，序号为行号
        /// </summary>
        private void SetRowDefValue(DataGridViewRow row)
        {
            // Every cell, rowid included, is first set to an empty string; then rowid gets the
            // 1-based position, so the row at index 4 gets 5.
            foreach (DataGridViewCell cell in row.Cells)
                cell.Value = "";
            row.Cells[rowid.Index].Value = row.Index + 1;
        }

        /// <summary>
        /// 改了 col 列后重算 row 行的价格与合计
        /// </summary>
        private void countRow(int row, int col)
        {
            // Recomputes only the given row's cells, then sums again over all rows.
            FillComputedCells(row);
            ReSum();
        }

        /// <summary>
        /// 合计数量、重量与入库成本；入库成本合计即保存后的应付金额
        /// </summary>
        private void ReSum()
        {
            double totalAmount = 0, totalWeight = 0, totalCost = 0;
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                // Skips the grid's new-row placeholder; each value has "" appended so a null
                // becomes an empty string before str2double.
                if (row.IsNewRow)
                    continue;
                totalAmount += StringConvert.str2double(row.Cells[amount.Index].Value + "");
                totalWeight += StringConvert.str2double(row.Cells[weight.Index].Value + "");
                totalCost += StringConvert.str2double(row.Cells[costprice.Index].Value + "");
            }
            // Example: two rows costing 100 and 250.5 make payableAmount 350.5, and the label
            // shows 350.50.
            payableAmount = totalCost;
            lb_sum.Text = string.Format("合计 数量:{0} 重量:{1} 入库成本:{2}", totalAmount, totalWeight.ToString(SystemConfig.WeightFormat), totalCost.ToString("0.00"));
        }

        private void wg_summary()
        {
            ReSum();
        }

        /// <summary>
        /// 入库单头，按 WareInInfo.Add 所读的竖线分隔各项：0 单据序号、1 供应商、2 条码、3 供应商名、4 商品类型、
        /// 5 金价编号、6 重量、7 柜台、8 类型、9 重量、10 数量、11 单价、12 入库成本、13 操作员、14 单号、15 备注、
        /// 16 自动计价、17 入库日期、18 GUID、19 冲单
        /// </summary>
        private string BuildBillHead(string guid)
        {
            // Amount and weight are summed again here, but cost comes from payableAmount, so ReSum
            // has to have run after the last row change.
            double totalAmount = 0, totalWeight = 0;
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                if (row.IsNewRow)
                    continue;
                totalAmount += StringConvert.str2double(row.Cells[amount.Index].Value + "");
                totalWeight += StringConvert.str2double(row.Cells[weight.Index].Value + "");
            }
            string weightText = totalWeight.ToString(SystemConfig.WeightFormat);
            // The weight string fills both slots 6 and 9, and the ware-type code fills both slots
            // 4 and 8; the caller's guid goes to slot 18.
            string[] head = new string[] {
                "0", comboBox_supplier.SelectedValue + "", "", comboBox_supplier.Text.Trim(), GetWareTypeCode().ToString(),
                "", weightText, comboBox_counter.SelectedValue + "", GetWareTypeCode().ToString(), weightText,
                totalAmount.ToString(), "0", payableAmount.ToString("0.00"), LoginUser.UserCode, wareInBillnum,
                textBox_memo.Text.Trim(), bool.FalseString, dateTimePicker_indate.Value.ToString("yyyy-MM-dd HH:mm:ss"), guid, bool.FalseString };
            // The order of elements sets the field positions, so moving or dropping one shifts
            // every later field.
            return string.Join(StringDealer.SX.ToString(), head);
        }

        /// <summary>
        /// 应付款，按 AccountMoneyInfo.PayMoney 所读的竖线分隔各项：0 行号、1 单号、2 科目编码、3 科目名称、4 账号、
        /// 5 备注、6 时间、7 往来单位、8 校验、9 门店、10 同步标志、11 经办人、12 金额、13 金额、14 来源门店、15 必需、16 类型
        /// </summary>
        private string BuildPayMoneyData(string billnum, string money, string remark)
        {
            // The amount appears at both 12 and 13 and the shop code at both 9 and 14; the time is
            // the current clock time, not the bill date.
            string[] pay = new string[] {
                "", billnum, "", "", "", remark, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), comboBox_supplier.Text.Trim(), "",
                SystemConfig.shopcode, "0", LoginUser.UserName, money, money, SystemConfig.shopcode, "0", "" };
            return string.Join(StringDealer.SX.ToString(), pay);
        }

        /// <summary>
        /// 显示 iscompleted 算出的理论到账号
        /// </summary>
        private void ShowNextWareNumber()
        {
            // Only displays the stored value; iscompleted has to have set nextWareNumber first.
            DialogUtil.Show(string.Format("理论到账号:{0}", nextWareNumber), "提示信息");
        }

        /// <summary>
        /// 保存后回到新增状态
        /// </summary>
        private void ResetToNewBill(object sender, EventArgs e)
        {
            // Clearing EditBillnum and editBillSeqId makes the next save a new bill; the grid rows
            // stay, and ReSum recomputes totals from them.
            editingBill = false;
            EditBillnum = "";
            editBillSeqId = "";
            checkBox_manualbillnum.Checked = false;
            textBox_billnum.Text = "";
            ReSum();
        }

        /// <summary>
        /// 选定的顾客订购商品加入明细：同名的列照抄
        /// </summary>
        private void FillWareInOrder(DataTable dt, DataGridViewSelectedRowCollection rows)
        {
            // Returns silently when either input is null, and skips order rows that are not bound
            // to a DataRowView.
            if (dt == null || rows == null)
                return;
            foreach (DataGridViewRow orderRow in rows)
            {
                DataRowView view = orderRow.DataBoundItem as DataRowView;
                if (view == null)
                    continue;
                int index = dataGridView.Rows.Add();
                SetRowDefValue(dataGridView.Rows[index]);
                foreach (DataColumn col in dt.Columns)
                {
                    // Copies only columns whose name also exists as a grid column, and skips rowid
                    // so the number set by SetRowDefValue stays.
                    if (dataGridView.Columns.Contains(col.ColumnName) && col.ColumnName != rowid.Name)
                        dataGridView.Rows[index].Cells[col.ColumnName].Value = view[col.ColumnName] + "";
                }
            }
            // Totals are recomputed once after all rows are added, not per row.
            ReSum();
        }

        #region 设计器所连的事件
        private void Form_商品入库_Load(object sender, EventArgs e)
        {
            // Editing mode then follows whether LoadEditData found the bill.
            LoadEditData();
            editingBill = billhasdata;
        }

        private void button_add_Click(object sender, EventArgs e)
        {
            // Rows.Add returns the new index, and SetRowDefValue fills the row's defaults.
            int index = dataGridView.Rows.Add();
            SetRowDefValue(dataGridView.Rows[index]);
        }

        private void button_copy_Click(object sender, EventArgs e)
        {
            CopyItem_Click(sender, e);
        }

        private void button_OK_Click(object sender, EventArgs e)
        {
            // Saves only if iscompleted passes; an error shows only when dataGridViewToXml returns
            // false with a non-empty message, so a false with an empty message says nothing.
            if (!iscompleted())
                return;
            string exmsg;
            if (!dataGridViewToXml(out exmsg) && exmsg.Length > 0)
                DialogUtil.Show("入库失败：" + exmsg, "提示信息");
        }

        private void button_Del_Click(object sender, EventArgs e)
        {
            // Removing the grid's new-row placeholder throws InvalidOperationException, so that
            // row and the no-row case both return early.
            if (dataGridView.CurrentRow == null || dataGridView.CurrentRow.IsNewRow)
                return;
            dataGridView.Rows.Remove(dataGridView.CurrentRow);
            ReSum();
        }

        private void button_read_Click(object sender, EventArgs e)
        {
            // The bill number comes from the bottom-bar box, so whatever is typed there is what
            // LoadEditData loads.
            EditBillnum = textBox_billnum.Text.Trim();
            LoadEditData();
            editingBill = billhasdata;
        }

        private void button_import_Click(object sender, EventArgs e)
        {
            // The import button reuses button3_Click unchanged.
            button3_Click(sender, e);
        }

        private void button_photo_Click(object sender, EventArgs e)
        {
            // Stores only the chosen file path in imagesavepath; the file itself is not read here.
            if (dataGridView.CurrentRow == null)
                return;
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                    dataGridView.CurrentRow.Cells[imagesavepath.Index].Value = dlg.FileName;
            }
        }

        private void button_cancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void dataGridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header and row-header double-clicks report index -1 and are ignored, as are columns
            // without a picker.
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
                return;
            KeyValuePair<ComboBox, string> picker;
            if (!columnPickers.TryGetValue(dataGridView.Columns[e.ColumnIndex], out picker))
                return;
            ComboBox cmb = picker.Key;
            // The list loads once, on the first double-click; after that the same DataSource is
            // reused.
            if (cmb.DataSource == null && picker.Value != null)
                dataSourceUtil.SetList(cmb, picker.Value, -1, false, false);
            pickCell = dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex];
            // Bounds are fixed when the picker is shown, which is why cell changes and scrolling
            // hide it.
            cmb.Bounds = dataGridView.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, false);
            cmb.Visible = true;
            cmb.Focus();
        }

        private void dataGridView_CurrentCellChanged(object sender, EventArgs e)
        {
            // Hides all pickers whenever the current cell changes, so none stays over a cell it no
            // longer edits.
            HidePickers();
        }

        private void dataGridView_Scroll(object sender, ScrollEventArgs e)
        {
            // Scrolling would move the cells out from under a picker's fixed bounds, so every
            // picker is hidden.
            HidePickers();
        }

        /// <summary>
        /// With an empty handler that leaves ParsingApplied unset, the grid parses edited values in
        /// its default way.
        /// </summary>
        private void dataGridView_CellParsing(object sender, DataGridViewCellParsingEventArgs e)
        {
        }

        private void dataGridView_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
        }

        private void dataGridView_ColumnHeaderMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
        }

        private void dataGridView_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
        }

        private void dataGridView_KeyDown(object sender, KeyEventArgs e)
        {
        }

        private void Form_商品入库_KeyDown(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// With an empty body the close is never cancelled, whatever is still unsaved in the grid.
        /// </summary>
        private void Form_商品入库_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        private void Form_商品入库_FormClosed(object sender, FormClosedEventArgs e)
        {
        }

        private void comboBox_Click(object sender, EventArgs e)
        {
        }

        private void comboBox_KeyPress(object sender, KeyPressEventArgs e)
        {
        }

        private void comboBox_department_SelectedValueChanged(object sender, EventArgs e)
        {
        }

        private void comboBox_tokey_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void comboBox_tokey_Click(object sender, EventArgs e)
        {
        }

        private void comboBox_itemunit_Click(object sender, EventArgs e)
        {
        }

        private void comboBox_PayType_Click(object sender, EventArgs e)
        {
        }

        private void checkBox_more_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void checkBox_printlable_CheckStateChanged(object sender, EventArgs e)
        {
        }

        private void checkBox_OnlyCreate_Click(object sender, EventArgs e)
        {
        }

        private void button_lable_Click(object sender, EventArgs e)
        {
        }

        private void button_find_Click(object sender, EventArgs e)
        {
        }

        private void button_export_Click(object sender, EventArgs e)
        {
        }

        private void button_option_Click(object sender, EventArgs e)
        {
        }

        private void button_c2t_Click(object sender, EventArgs e)
        {
        }

        private void button_barcode_Click(object sender, EventArgs e)
        {
        }

        private void button_fh_Click(object sender, EventArgs e)
        {
        }

        private void button_par_Click(object sender, EventArgs e)
        {
        }

        private void button_topar_Click(object sender, EventArgs e)
        {
        }

        private void button_ext1_Click(object sender, EventArgs e)
        {
        }

        private void button_ext2_Click(object sender, EventArgs e)
        {
        }

        private void button_ext3_Click(object sender, EventArgs e)
        {
        }

        private void button_ext4_Click(object sender, EventArgs e)
        {
        }

        private void button_ext5_Click(object sender, EventArgs e)
        {
        }

        private void button_ext6_Click(object sender, EventArgs e)
        {
        }

        private void button_ext7_Click(object sender, EventArgs e)
        {
        }

        private void button_ext8_Click(object sender, EventArgs e)
        {
        }

        private void button_ext9_Click(object sender, EventArgs e)
        {
        }
        #endregion
    }
}
