/*
 * Menu and button handlers for the stock-in entry form, working on its product grid, its header
 * combo boxes and its per-column drop-down pickers. CopyItem_Click copies the selected cell down
 * its whole column. Depending on the column, it then recomputes each row through countRow or the
 * totals once through ReSum. clearitem_Click reloads the four header lists and the picker source
 * for the current column from DataSourceUtil. The remaining handlers open the reversal form with
 * the current bill number, show the help dialog, or pull customer-ordered goods into the grid
 * through FillWareInOrder.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using gregn6Lib;
using Utility;
using UIForm.辅助功能;
using UIForm.客户管理;
using SystemConfignamespace;
using UIForm.对话框;
using System.Drawing.Printing;
using UIForm.Controller;
using UIForm.日常业务;

namespace UIForm
{
    public partial class Form_商品入库 : BaseForm
    {
        //多行赋值
        private void CopyItem_Click(object sender, EventArgs e)
        {
            // Both data-changing handlers run PopedomUtil.Check first and leave without any
            // message when it returns false.
            if (!PopedomUtil.Check())
            {
                return;
            }
            try
            {
                // The current-cell test runs before the row-count test, so with no selected cell
                // the first message is the one shown.
                if (dataGridView.CurrentCell == null)
                {
                    DialogUtil.Show("请选择单元格");
                    return;
                }
                if (dataGridView.Rows.Count == 0)
                {
                    DialogUtil.Show("数据表即没有货号信息");
                    return;
                }
                // The source cell is (currow, curindex). Every loop below writes down column
                // curindex, and that includes the source row itself.
                int curindex = dataGridView.CurrentCell.ColumnIndex;
                int currow = dataGridView.CurrentCell.RowIndex;
                string headtext = dataGridView.Columns[curindex].HeaderText;

                // The rowid and warecode columns are never filled down; a click on them does
                // nothing.
                if ((curindex == rowid.Index)||(curindex == warecode.Index))
                {
                    return;
                }
                
                // For the rate column, each row gets the copied rate and salepriceone is rebuilt
                // as rate × that row's own costprice, kept to two decimals. For example, rate 1.5
                // with costprice 200 gives "300.00". ReSum then runs once, after every row is
                // done.
                if (curindex == rate.Index)//色级
                {
                    // Rows.Count - 1 leaves out the last grid row, the new-row placeholder.
                    for (int i = 0; i < dataGridView.Rows.Count - 1; i++)
                    {
                        // EditedFormattedValue is read rather than Value, so a value still being
                        // typed in the source cell is the one copied.
                        dataGridView.Rows[i].Cells[curindex].Value = dataGridView.Rows[currow].Cells[curindex].EditedFormattedValue;
                        // The rate is read back from row i right after it is written, so each row
                        // pairs the shared rate with its own cost price.
                        double goldrate = StringConvert.str2double(dataGridView.Rows[i].Cells[rate.Index].Value + "");
                        double Costprice = StringConvert.str2double(dataGridView.Rows[i].Cells[costprice.Index].Value + "");
                        dataGridView.Rows[i].Cells[salepriceone.Index].Value = (goldrate * Costprice).ToString("0.00");
                    }
                    ReSum();
                }

                else if (curindex == salefee.Index || curindex == salefee2.Index || curindex == goldinprice.Index || curindex == fee.Index || curindex == fee2.Index)
                {
                    // Fee-type columns: after the copy, countRow(i, curindex) recomputes each row
                    // on its own. This branch does not call ReSum itself.
                    for (int i = 0; i < dataGridView.Rows.Count - 1; i++)
                    {
                        dataGridView.Rows[i].Cells[curindex].Value = dataGridView.Rows[currow].Cells[curindex].EditedFormattedValue;

                        if (curindex == fee.Index)
                        {
                            // Only fee and salefee carry the source Tag across. The salefee2,
                            // goldinprice and fee2 rows keep their own Tag, and only their Value
                            // changes.
                            dataGridView.Rows[i].Cells[fee.Index].Tag = dataGridView.Rows[currow].Cells[fee.Index].Tag;
                        }
                        if (curindex == salefee.Index)
                        {
                            dataGridView.Rows[i].Cells[salefee.Index].Tag = dataGridView.Rows[currow].Cells[salefee.Index].Tag;
                        }
                        
                        countRow(i, curindex); 
                    }
                }
                else if (curindex == classname.Index || curindex == goldname.Index || curindex == stonename.Index || curindex == stylename.Index || curindex == brandname.Index || curindex == salegoldprice.Index || curindex == salepricemode.Index || curindex == costpricemode.Index || curindex == mstonecolor.Index || curindex == qiegong.Index || curindex == shape.Index || curindex == paoguang.Index || curindex == duicheng.Index || curindex == yingguang.Index || curindex == pure.Index || curindex == color.Index || curindex == styletype.Index)
                {
                    // Lookup-style columns copy the committed Value, not the edited text, together
                    // with the cell Tag. Both are read once before the loop, so every row gets the
                    // same pair.
                    string richvalue = dataGridView.Rows[currow].Cells[curindex].Value + "";
                    object richtag = dataGridView.Rows[currow].Cells[curindex].Tag;
                    for (int i = 0; i < dataGridView.Rows.Count - 1; i++)
                    {
                        dataGridView.Rows[i].Cells[curindex].Value = richvalue;
                        dataGridView.Rows[i].Cells[curindex].Tag = richtag;
                        // A change to a gold, stone or style name can rebuild warename. It is the
                        // three name cells joined with no separator, so "A", "" and "C" give "AC".
                        // This happens only while checkBox_rebuildname is checked.
                        if (curindex == goldname.Index || curindex == stonename.Index || curindex == stylename.Index)
                        {
                            if (checkBox_rebuildname.Checked)
                            {
                                dataGridView.Rows[i].Cells[warename.Index].Value = dataGridView.Rows[i].Cells[goldname.Index].Value + "" + dataGridView.Rows[i].Cells[stonename.Index].Value + "" + dataGridView.Rows[i].Cells[stylename.Index].Value + "";
                            }
                            // Only when fhgs123E8Ks is at index 0 and the column is goldname does
                            // the source row's salegoldprice Value and Tag follow the name.
                            if (fhgs123E8Ks.SelectedIndex == 0)
                            {
                                if (curindex == goldname.Index)
                                {
                                    dataGridView.Rows[i].Cells[salegoldprice.Index].Value = dataGridView.Rows[currow].Cells[salegoldprice.Index].Value;
                                    dataGridView.Rows[i].Cells[salegoldprice.Index].Tag = dataGridView.Rows[currow].Cells[salegoldprice.Index].Tag;
                                    // goldrate is looked up by the goldname cell's Tag, not its
                                    // text. That is why the Tag must be copied at the top of the
                                    // loop before this lookup runs.
                                    string goldrate = dataSourceUtil.GetValue("material", dataGridView.Rows[i].Cells[goldname.Index].Tag + "", "Goldrate");
                                    dataGridView[this.goldrate.Index, i].Value = goldrate;
                                }
                            }
                        }
                        // Salefee, salefee2, goldinprice, fee and fee2 are caught by the earlier
                        // branch. So in this branch only a salegoldprice copy reaches countRow.
                        if (curindex == salegoldprice.Index || curindex == salefee.Index || curindex == salefee2.Index
                            || curindex == goldinprice.Index || curindex == fee.Index || curindex == fee2.Index)
                        {
                            countRow(i, curindex);
                        }
                    }
                }
                else
                {
                    // Any other column copies the edited value and the source Tag to all rows,
                    // then totals once with ReSum.
                    object richtag = dataGridView.Rows[currow].Cells[curindex].Tag;
                    for (int i = 0; i < dataGridView.Rows.Count - 1; i++)
                    {
                        dataGridView.Rows[i].Cells[curindex].Value = dataGridView.Rows[currow].Cells[curindex].EditedFormattedValue;
                        dataGridView.Rows[i].Cells[curindex].Tag = richtag;
                    }
                    ReSum();
                }
                
            }
            catch (Exception ex)
            {
                // An exception stops the loop where it is, so rows before the failing one keep
                // their new values.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Reloads lookup data after a Yes answer: the four header combo boxes first, then the
        /// picker of the grid column under the current cell. In the code here it removes no grid
        /// rows.
        /// </summary>
        private void clearitem_Click(object sender, EventArgs e)
        {
            if (!PopedomUtil.Check())
            {
                return;
            }
            // Any answer other than Yes leaves before the wait cursor is set, so nothing is
            // reloaded.
            if (DialogUtil.Question("是否确定要清除数据？", "UNREADABLE_14212") != DialogResult.Yes)
            {
                return;
            }
            try
            {
                this.Cursor = Cursors.WaitCursor;
                // Each header combo box gets a fresh DataSource from its own helper, with the
                // display and value members taken from that same helper.
                DataSourceUtil ds = new DataSourceUtil();

                DataSourceHelper first = ds.GetDataSourceHelper("UNREADABLE_2314", true);
                mHSse85ZR5N.DataSource = first.SourceTable;
                mHSse85ZR5N.ValueMember = first.ValueMember;
                mHSse85ZR5N.DisplayMember = first.DisplayMember;

                DataSourceHelper second = ds.GetDataSourceHelper("UNREADABLE_11848", true);
                comboBox_counter.DataSource = second.SourceTable;
                comboBox_counter.ValueMember = second.ValueMember;
                comboBox_counter.DisplayMember = second.DisplayMember;

                DataSourceHelper third = ds.GetDataSourceHelper("UNREADABLE_2346", true);
                comboBox_supplier.DataSource = third.SourceTable;
                comboBox_supplier.DisplayMember = third.DisplayMember;
                comboBox_supplier.ValueMember = third.ValueMember;

                DataSourceHelper fourth = ds.GetDataSourceHelper("UNREADABLE_2578", true);
                comboBox_waretype.DataSource = fourth.SourceTable;
                comboBox_waretype.DisplayMember = fourth.DisplayMember;
                comboBox_waretype.ValueMember = fourth.ValueMember;

                // With no current cell, the header lists stay reloaded but no picker is touched.
                // The finally block still restores the cursor.
                if (dataGridView.CurrentCell == null)
                {
                    return;
                }
                int curindex = dataGridView.CurrentCell.ColumnIndex;
                if (curindex == goldname.Index)
                {
                    DataSourceHelper gold = ds.GetDataSourceHelper("material", true);
                    goldnamePicker.DataSource = gold.SourceTable;
                    goldnamePicker.DisplayMember = gold.DisplayMember;
                    goldnamePicker.ValueMember = gold.ValueMember;
                }
                else if (curindex == stonename.Index)
                {
                    DataSourceHelper stone = ds.GetDataSourceHelper("qita", true);
                    stonenamePicker.DataSource = stone.SourceTable;
                    stonenamePicker.DisplayMember = stone.DisplayMember;
                    stonenamePicker.ValueMember = stone.ValueMember;
                }
                else if (curindex == stylename.Index)
                {
                    DataSourceHelper style = ds.GetDataSourceHelper("yangshi", true);
                    stylenamePicker.DataSource = style.SourceTable;
                    stylenamePicker.DisplayMember = style.DisplayMember;
                    stylenamePicker.ValueMember = style.ValueMember;
                }
                else if (curindex == classname.Index)
                {
                    DataSourceHelper wareclass = ds.GetDataSourceHelper("category", true);
                    System.Data.DataTable categoryTable = wareclass.SourceTable;
                    // The category table is split on classtype: rows with '0' go to
                    // goldCategoryTable and all others to otherCategoryTable. Both are kept in
                    // members rather than locals.
                    goldCategoryTable = CommonUtil.CopyRowsToTable(categoryTable.Select("classtype='0'"));
                    otherCategoryTable = CommonUtil.CopyRowsToTable(categoryTable.Select("classtype!='0'"));
                    // Ware type code 0 shows only the classtype '0' categories, code 2 shows the
                    // full table, and any other code shows the rest.
                    byte typecode = GetWareTypeCode();
                    if (typecode == 0)
                    {
                        classnamePicker.DataSource = goldCategoryTable;
                    }
                    else if (typecode == 2)
                    {
                        classnamePicker.DataSource = wareclass.SourceTable;
                    }
                    else
                    {
                        classnamePicker.DataSource = otherCategoryTable;
                    }
                    classnamePicker.DisplayMember = wareclass.DisplayMember;
                    classnamePicker.ValueMember = wareclass.ValueMember;
                }
                else if (curindex == brandname.Index)
                {
                    DataSourceHelper brand = ds.GetDataSourceHelper("brand", true);
                    brandnamePicker.DataSource = brand.SourceTable;
                    brandnamePicker.DisplayMember = brand.DisplayMember;
                    brandnamePicker.ValueMember = brand.ValueMember;
                }
                else if (curindex == salegoldprice.Index)
                {
                    // The query keeps, for each goldname, the rows whose addtime equals that
                    // name's latest addtime. If two rows share the latest time, both come back.
                    DataSourceHelper goldprice = ds.GetDataSourceHelper("select a.goldname,a.goldprice from t_sell_goldprice as a inner join(select goldname, max(addtime) as addtime from t_sell_goldprice group by goldname) as b on (a.goldname = b.goldname and a.addtime = b.addtime)", true);
                    // When the helper returns no table, salegoldpricePicker keeps whatever source
                    // it had before.
                    if (goldprice.SourceTable != null)
                    {
                        List<en_goldprice> pricelist = new List<en_goldprice>();
                        foreach (DataRow row in goldprice.SourceTable.Rows)
                        {
                            // Tag and display text are the same string, name and price joined by
                            // "☆", so the picker's display and value hold identical text.
                            string goldnametag = row["goldname"] + "☆" + row["goldprice"];
                            string goldnameshow = row["goldname"] + "☆" + row["goldprice"];

                            // goldpricedict is not a local, so it survives across clicks. The
                            // ContainsKey test stops Add from throwing when the same
                            // name-and-price string comes back again.
                            if (!goldpricedict.ContainsKey(goldnametag))
                            {
                                goldpricedict.Add(goldnametag, goldnameshow);
                            }

                            en_goldprice priceone = new en_goldprice();
                            priceone.goldname = goldnametag;
                            priceone.goldprice = goldnameshow;
                            pricelist.Add(priceone);
                        }

                        // The list is turned into a DataTable. Its first column is used as the
                        // picker's display member and its second as its value member.
                        DataTable wareclassforview = CommonUtil.ConvertListToDataTable(pricelist);
                        salegoldpricePicker.DataSource = wareclassforview;
                        salegoldpricePicker.DisplayMember = wareclassforview.Columns[0].ColumnName;
                        salegoldpricePicker.ValueMember = wareclassforview.Columns[1].ColumnName;
                    }
                }
                else if (curindex == shape.Index)
                {
                    DataSourceHelper shapes = ds.GetDataSourceHelper("shape", true);
                    shapePicker.DataSource = shapes.SourceTable;
                    shapePicker.DisplayMember = shapes.DisplayMember;
                    shapePicker.ValueMember = shapes.ValueMember;
                }
                else if (curindex == mstonecolor.Index)
                {
                    DataSourceHelper stonecolor = ds.GetDataSourceHelper("mstonecolor", true);
                    mstonecolorPicker.DataSource = stonecolor.SourceTable;
                    mstonecolorPicker.DisplayMember = stonecolor.DisplayMember;
                    mstonecolorPicker.ValueMember = stonecolor.ValueMember;
                }
                else if (curindex == color.Index)
                {
                    DataSourceHelper colors = ds.GetDataSourceHelper("COLOR", true);
                    colorPicker.DataSource = colors.SourceTable;
                    colorPicker.DisplayMember = colors.DisplayMember;
                    colorPicker.ValueMember = colors.ValueMember;
                }
                else if (curindex == qiegong.Index)
                {
                    DataSourceHelper qiegongs = ds.GetDataSourceHelper("QIEGONG", true);
                    qiegongPicker.DataSource = qiegongs.SourceTable;
                    qiegongPicker.DisplayMember = qiegongs.DisplayMember;
                    qiegongPicker.ValueMember = qiegongs.ValueMember;
                }
                else if (curindex == pure.Index)
                {
                    DataSourceHelper pures = ds.GetDataSourceHelper("PURE", true);
                    purePicker.DataSource = pures.SourceTable;
                    purePicker.DisplayMember = pures.DisplayMember;
                    purePicker.ValueMember = pures.ValueMember;
                }
                else if (curindex == styletype.Index)
                {
                    DataSourceHelper styletypes = ds.GetDataSourceHelper("STYLETYPE", true);
                    styletypePicker.DataSource = styletypes.SourceTable;
                    styletypePicker.DisplayMember = styletypes.DisplayMember;
                    styletypePicker.ValueMember = styletypes.ValueMember;
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // The cursor goes back to Default on every path, including the early return and
                // any swallowed exception.
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Opens the reversal form through SingletonForm.CreateInstance and hands it the current
        /// wareInBillnum as its Billnum.
        /// </summary>
        private void 入库单冲单ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                Form_入库单冲单 detail = SingletonForm<Form_入库单冲单>.CreateInstance(MainForm, true);

                detail.Billnum = wareInBillnum;

                // In docking MDI mode, a form that is not a FixedDialog docks into this form's
                // DockPanel. Otherwise it is shown floating and brought to the front with
                // Activate.
                if (SystemConfig.IsDockingMdi() && detail.FormBorderStyle != FormBorderStyle.FixedDialog)
                {
                    detail.Show(this.DockPanel);
                }
                else
                {
                    detail.Show();
                    detail.Activate();
                }
            }
            catch (Exception ex)
            {
                // Failures are reported with DialogUtil and the cursor is still reset in finally.
                DialogUtil.Show(ex.Message);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void 使用说明ToolStripMenuItem_Click(object sender, EventArgs e)
        {            
            // The help form is modal: the entry form waits until it is closed.
            Form_入库使用说明 d = new Form_入库使用说明();
            d.ShowDialog();
        }

        private void button3_Click(object sender, EventArgs e)
        {
            // The ordered-goods dialog is modal. Only an OK result passes its dt table and
            // CurSelectedRows to FillWareInOrder.
            Form_商品入库_顾客订购商品 wareinorder = new Form_商品入库_顾客订购商品();
            DialogResult dr = wareinorder.ShowDialog();
            if (dr == DialogResult.OK)
            {
                FillWareInOrder(wareinorder.dt, wareinorder.CurSelectedRows);
                // orderedGoodsAdded is set only after FillWareInOrder returns. A cancelled dialog
                // leaves both the grid and the flag unchanged.
                orderedGoodsAdded = true;
            }
        }
    }
}
