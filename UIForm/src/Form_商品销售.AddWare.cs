/*
 * Takes one ware record (a DataRow plus the DataTable that describes its columns), checks it with
 * CheckWare and appends it as a new row of the sale grid. Each column the table has is copied and
 * formatted into its cell. A missing column gets a default: an empty string, "0020", "0", the
 * placeholder "空", or a copy of the matching current value for the "old" columns. Along the way it
 * may ask for a counter through a dialog and read the real-time rate. It also derives the
 * receivable money, folds the row into the form's total text boxes, then runs ReCalPrice and,
 * depending on a print-config bit, formatDisplayData. Form fields issamecounter, isoldcounter and
 * oldbillcountid carry the counter choice from one call to the next.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using Resource;
using Utility;
using UIForm.对话框;
using SystemDicts;
using System.Runtime.CompilerServices;

namespace UIForm
{
    public partial class Form_商品销售 : BaseForm
    {
        /// <summary>
        /// wareType defaults to 1 but is replaced by the row's waretype column when the table has
        /// one. addMode 2 marks the grid row with Tag 2 and copies billnum. A null row does nothing
        /// at all.
        /// </summary>
        private void AddWareToGrid(DataTable table, DataRow row, int wareType = 1, int addMode = 1)
        {
            if (row != null)
            {
                // CheckWare decides whether the row may be added. 1 reports the ware code as
                // unregistered and stops; 2 stops silently; any other value carries on.
                byte checkResult = CheckWare(table, row, addMode);
                if (checkResult == 1)
                {
                    Utility.DialogUtil.Show(string.Format("商品{0}在系统还没登记,退回", row["warecode"]), "提示");
                    return;
                }
                else if (checkResult == 2)
                {
                    return;
                }

                //扫码带出柜组再选择
                var counterCode = "";
                // Counter selection runs only when cpzk is at index 4 and addMode is 1. The
                // countercode it settles on is written back into row, so the countername Tag set
                // further down carries that choice.
                if (cpzk.SelectedIndex == 4 && addMode == 1)
                {
                    counterCode = "";
                    if (table.Columns.Contains("countercode"))
                    {
                        counterCode = row["countercode"].ToString();
                    }
                    else
                    {
                        // Adding the column changes the caller's table. The next line relies on
                        // row belonging to table, so that the new column can be reached through
                        // row.
                        table.Columns.Add("countercode");
                        row["countercode"] = "";
                        counterCode = "";
                    }
                    // An empty scanned counter code is written back as it is, and no dialog is
                    // shown.
                    if (!string.IsNullOrEmpty(counterCode))
                    {
                        // The dialog appears only while neither flag is set. Its answers are
                        // stored on the form, so later calls take the else branch and reuse them
                        // without asking again.
                        if (!issamecounter && !isoldcounter)
                        {
                            UIForm.日常业务.Form_商品销售_选择退货柜组 counterDialog = new UIForm.日常业务.Form_商品销售_选择退货柜组();
                            counterDialog.countercode = counterCode;
                            counterDialog.issamecounter = issamecounter;
                            counterDialog.isoldcounter = isoldcounter;
                            counterDialog.ShowDialog();
                            this.issamecounter = counterDialog.issamecounter;
                            this.oldbillcountid = counterDialog.countercode;
                            this.isoldcounter = counterDialog.isoldcounter;
                            // isoldcounter comes from the dialog just closed. When it is set, the
                            // scanned counter is kept; otherwise the counter picked in the dialog
                            // is used.
                            if (isoldcounter)
                            {
                                row["countercode"] = counterCode;
                            }
                            else
                            {
                                row["countercode"] = counterDialog.countercode;
                            }
                        }
                        else
                        {
                            // issamecounter reuses the counter stored in oldbillcountid by an
                            // earlier dialog. Otherwise the row keeps its own scanned counter.
                            if (issamecounter)
                            {
                                row["countercode"] = oldbillcountid;
                            }
                            else
                            {
                                row["countercode"] = counterCode;
                            }
                        }
                    }else
                    {
                        row["countercode"] = counterCode;
                    }
                }


                // The new row is always the last one, and rowid is its 1-based position. For
                // example, with 3 existing rows, Count becomes 4, rowIndex is 3 and rowid shows 4.
                dataGridView.Rows.Add();
                int rowIndex = dataGridView.Rows.Count - 1;
                dataGridView.Rows[rowIndex].Cells[rowid.Index].Value = rowIndex + 1;
                dataGridView.Rows[rowIndex].Cells[warecode.Index].Value = row["warecode"].ToString();
                //销售返回
                if (addMode == 2)
                {
                    // Tag 2 on the warecode and rowid cells marks this row as added in addMode 2.
                    dataGridView.Rows[rowIndex].Cells[warecode.Index].Tag = 2;
                    dataGridView.Rows[rowIndex].Cells[rowid.Index].Tag = 2;

                    // This check looks at row.Table instead of table. The billnum cell is written
                    // again below from table in every case.
                    if (row.Table.Columns.Contains("billnum"))
                    {
                        dataGridView.Rows[rowIndex].Cells[billnum.Index].Value = row["billnum"].ToString();
                    }
                }
                if (table.Columns.Contains("warename"))
                {
                    dataGridView.Rows[rowIndex].Cells[warename.Index].Value = row["warename"].ToString();
                }
                if (table.Columns.Contains("waretype"))
                {
                    dataGridView.Rows[rowIndex].Cells[waretype.Index].Value = row["waretype"].ToString();
                    // The table's waretype overrides the parameter, and every later wareType test
                    // (2, 3, 4) uses this parsed value.
                    wareType = Utility.StringConvert.str2int8(row["waretype"].ToString());
                }
                else
                {
                    dataGridView.Rows[rowIndex].Cells[waretype.Index].Value = wareType;
                }
                // Under cpzk index 4, every ware type except 3 is drawn in red, and the same
                // condition later subtracts its money from the total.
                if (cpzk.SelectedIndex == 4 && wareType != 3)
                {
                    dataGridView.Rows[rowIndex].DefaultCellStyle.ForeColor = System.Drawing.Color.Red;
                }
                if (table.Columns.Contains("amount"))
                {
                    // "N0" rounds to a whole number, so an amount of 2.6 is shown as "3".
                    dataGridView.Rows[rowIndex].Cells[amount.Index].Value = Utility.StringConvert.str2double(row["amount"].ToString()).ToString("N0");
                }else
                {
                    dataGridView.Rows[rowIndex].Cells[amount.Index].Value = "0";
                }
                if (table.Columns.Contains("oldamount"))
                {
                    dataGridView.Rows[rowIndex].Cells[oldamount.Index].Value = row["oldamount"].ToString();
                }
                else
                {
                    // With no oldamount column, the old amount mirrors the amount just shown,
                    // which can be "0".
                    dataGridView.Rows[rowIndex].Cells[oldamount.Index].Value = dataGridView.Rows[rowIndex].Cells[amount.Index].Value;
                }


                if (table.Columns.Contains("showweight"))
                {
                    // The weight cell shows the showweight column, formatted with the configured
                    // WeightFormat. When that column is absent the cell gets the placeholder "空".
                    dataGridView.Rows[rowIndex].Cells[weight.Index].Value = Utility.StringConvert.str2double(row["showweight"].ToString()).ToString(SystemConfignamespace.SystemConfig.WeightFormat);
                }else
                {
                    dataGridView.Rows[rowIndex].Cells[weight.Index].Value = "空";
                }                
                if (table.Columns.Contains("weight"))
                {
                    if (table.Columns.Contains("multiflag") && table.Columns.Contains("leftweightflag"))
                    {
                        // Under cpzk index 4, with both multiflag and leftweightflag equal to
                        // "0020", oldweight copies the displayed showweight instead of the weight
                        // column.
                        if (cpzk.SelectedIndex == 4 && row["multiflag"].ToString() == "0020" && row["leftweightflag"].ToString() == "0020")
                        {
                            dataGridView.Rows[rowIndex].Cells[oldweight.Index].Value = dataGridView.Rows[rowIndex].Cells[weight.Index].Value;
                        }
                        else
                        {
                            dataGridView.Rows[rowIndex].Cells[oldweight.Index].Value = Utility.StringConvert.str2double(row["weight"].ToString()).ToString(SystemConfignamespace.SystemConfig.WeightFormat);
                        }
                    }
                    else
                    {
                        dataGridView.Rows[rowIndex].Cells[oldweight.Index].Value = Utility.StringConvert.str2double(row["weight"].ToString()).ToString(SystemConfignamespace.SystemConfig.WeightFormat);
                    }
                    
                }else
                {
                    // With no weight column, oldweight copies the weight cell, which may be the
                    // "空" placeholder.
                    dataGridView.Rows[rowIndex].Cells[oldweight.Index].Value = dataGridView.Rows[rowIndex].Cells[weight.Index].Value;
                }
                if (table.Columns.Contains("oldsaleprice"))
                {
                    // The salegoldprice cell is filled from the oldsaleprice column. The real-time
                    // fee deduction below may rewrite it.
                    dataGridView.Rows[rowIndex].Cells[salegoldprice.Index].Value = Utility.StringConvert.str2double(row["oldsaleprice"].ToString()).ToString("N2");
                }else
                {
                    dataGridView.Rows[rowIndex].Cells[salegoldprice.Index].Value = "空";
                }
                if (table.Columns.Contains("oldgoldprice"))
                {
                    dataGridView.Rows[rowIndex].Cells[oldgoldprice.Index].Value = Utility.StringConvert.str2double(row["oldgoldprice"].ToString()).ToString("N2");
                }
                else
                {
                    // Each "old" cell below falls back to a copy of its current counterpart when
                    // the table lacks it, placeholder included.
                    dataGridView.Rows[rowIndex].Cells[oldgoldprice.Index].Value = dataGridView.Rows[rowIndex].Cells[salegoldprice.Index].Value;
                }
                if (table.Columns.Contains("fee"))
                {
                    dataGridView.Rows[rowIndex].Cells[fee.Index].Value = Utility.StringConvert.str2double(row["fee"].ToString()).ToString("N2");
                }else
                {
                    dataGridView.Rows[rowIndex].Cells[fee.Index].Value = "空";
                }
                if (table.Columns.Contains("oldfee"))
                {
                    dataGridView.Rows[rowIndex].Cells[oldfee.Index].Value = Utility.StringConvert.str2double(row["oldfee"].ToString()).ToString("N2");
                }
                else
                {
                    dataGridView.Rows[rowIndex].Cells[oldfee.Index].Value = dataGridView.Rows[rowIndex].Cells[fee.Index].Value;
                }
                if (table.Columns.Contains("fee2"))
                {
                    dataGridView.Rows[rowIndex].Cells[fee2.Index].Value = Utility.StringConvert.str2double(row["fee2"].ToString()).ToString("N2");
                }
                else
                {
                    dataGridView.Rows[rowIndex].Cells[fee2.Index].Value = "空";
                }
                if (table.Columns.Contains("oldfee2"))
                {
                    dataGridView.Rows[rowIndex].Cells[oldfee2.Index].Value = Utility.StringConvert.str2double(row["oldfee2"].ToString()).ToString("N2");
                }
                else
                {
                    dataGridView.Rows[rowIndex].Cells[oldfee2.Index].Value = dataGridView.Rows[rowIndex].Cells[fee2.Index].Value;
                }
                if (table.Columns.Contains("salepriceone"))
                {
                    // ToMoney4Yuan applies the system's money rule before the "N2" formatting.
                    // realmoney is computed from this cell when the table has no realmoney column.
                    dataGridView.Rows[rowIndex].Cells[salepriceone.Index].Value = SystemConfignamespace.SystemConfig.ToMoney4Yuan(Utility.StringConvert.str2double(row["salepriceone"].ToString()), "N2");
                }
                else
                {
                    dataGridView.Rows[rowIndex].Cells[salepriceone.Index].Value = "空";
                }
                // The promotion, loss-rate, other-price and rate columns are copied as raw strings
                // without number formatting. When a column is absent its cell stays null, which
                // the rate check below depends on.
                if (table.Columns.Contains("cxcode"))
                {
                    dataGridView.Rows[rowIndex].Cells[cxcode.Index].Value = row["cxcode"].ToString();
                }
                if (table.Columns.Contains("cxname"))
                {
                    dataGridView.Rows[rowIndex].Cells[cxname.Index].Value = row["cxname"].ToString();
                }
                if (table.Columns.Contains("cxoffprice"))
                {
                    dataGridView.Rows[rowIndex].Cells[cxoffprice.Index].Value = row["cxoffprice"].ToString();
                }
                if (table.Columns.Contains("cxnum"))
                {
                    dataGridView.Rows[rowIndex].Cells[cxnum.Index].Value = row["cxnum"].ToString();
                }
                if (table.Columns.Contains("lostrate"))
                {
                    dataGridView.Rows[rowIndex].Cells[lostrate.Index].Value = row["lostrate"].ToString();
                }
                if (table.Columns.Contains("totalotherprice"))
                {
                    dataGridView.Rows[rowIndex].Cells[totalotherprice.Index].Value = row["totalotherprice"].ToString();
                }
                if (table.Columns.Contains("rate"))
                {
                    dataGridView.Rows[rowIndex].Cells[rate.Index].Value = row["rate"].ToString();
                }
                if (table.Columns.Contains("imagesavepath"))
                {
                    // The image path is stored in the grid even when empty. Only a non-empty path
                    // leads to a fetch and a preview.
                    string imagePath = row["imagesavepath"].ToString();
                    dataGridView.Rows[rowIndex].Cells[imagesavepath.Index].Value = imagePath;
                    if (!string.IsNullOrEmpty(imagePath))
                    {
                        // The file is first requested locally through FileTransferController. The
                        // preview is attempted only when the path then exists on disk.
                        UIForm.Controller.FileTransferController.GetFileLocal(imagePath, true, "");
                        if (System.IO.File.Exists(imagePath))
                        {
                            try
                            {
                                System.IO.FileStream fs = new System.IO.FileStream(imagePath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
                                System.IO.BinaryReader reader = new System.IO.BinaryReader(fs);
                                // The whole file is copied into a MemoryStream before
                                // Image.FromStream, because a GDI+ image needs its source stream
                                // kept open for as long as it lives.
                                System.IO.MemoryStream ms = new System.IO.MemoryStream(reader.ReadBytes((int)fs.Length));
                                PbqShopimg.Image = System.Drawing.Image.FromStream(ms);
                                //把此图像显示到PictureBox
                                fs.Close();
                            }
                            catch (Exception)
                            {
                                // Any failure while reading or decoding falls back to the
                                // "ic_cross" image instead of propagating.
                                PbqShopimg.Image = ImageManager.LoadImage("ic_cross");
                            }
                        }
                        
                    }
                }
                if (table.Columns.Contains("checkmoney"))
                {
                    // The checkmoney column feeds the qkmoney cell. Without that column the cell
                    // gets "空".
                    dataGridView.Rows[rowIndex].Cells[qkmoney.Index].Value = Utility.StringConvert.str2double(row["checkmoney"].ToString()).ToString("N2");
                }
                else
                {
                    dataGridView.Rows[rowIndex].Cells[qkmoney.Index].Value = "空";
                }
                string rateText;
                // rateFlag 0 is also the value used when GetRealtimeRate is not called. Together
                // with the "-1" fee below, it makes the deduction step a no-op in that case.
                byte rateFlag = 0;
                // "-1" is the fallback when GetRealtimeRate is not called. A negative real-time
                // fee is not deducted from the combined fee below.
                string realtimeFee = "-1"; //实时工费
                // GetRealtimeRate needs the ware code, the unit price and the weight, so it is
                // called only when both showweight and salepriceone exist and skipRealtimeRate is
                // off. Otherwise the rate text is "0".
                if (table.Columns.Contains("showweight") && table.Columns.Contains("salepriceone"))
                {
                    if (!skipRealtimeRate)
                    {
                        rateText = GetRealtimeRate(row["warecode"].ToString(), row["salepriceone"].ToString(), row["showweight"].ToString(), out rateFlag, out realtimeFee);
                    }
                    else
                    {
                        rateText = "0";
                    }
                }else
                {
                    rateText = "0";
                }
                //计算扣率
                if (rateFlag == 0 && Utility.StringConvert.str2double(realtimeFee) >= 0)
                {
                    double jc = Utility.StringConvert.str2double(realtimeFee); //实时工费
                    //综合工费
                    double zhgf = Utility.StringConvert.str2double(dataGridView.Rows[rowIndex].Cells[salegoldprice.Index].Value.ToString());
                    // When the real-time fee is larger than the value in the salegoldprice cell,
                    // the cell becomes "空" instead of the Diff. For example, a cell of 12.50 with
                    // a fee of 15 gives "空".
                    if (zhgf >= jc)
                    {
                        dataGridView.Rows[rowIndex].Cells[salegoldprice.Index].Value = Utility.StringConvert.Diff(zhgf, jc).ToString("N2");
                    }
                    else
                    {
                        dataGridView.Rows[rowIndex].Cells[salegoldprice.Index].Value = "空";
                    }
                }

                // A null cell means the table had no rate column. In that case the rate text is
                // formatted to two decimals; a rate from the table is left alone.
                if (dataGridView.Rows[rowIndex].Cells[rate.Index].Value == null)
                {
                    dataGridView.Rows[rowIndex].Cells[rate.Index].Value = Utility.StringConvert.dstr2fstr(rateText, "N2");
                }
                // The multiplier always comes from rateText, not from a rate value copied from the
                // table.
                double dou_kouflag_rate = Utility.StringConvert.str2double(rateText);
                //应收价     
                double salep;
                if (table.Columns.Contains("realmoney"))
                {
                    // A realmoney value from the table is shown with "N2" formatting. For example,
                    // 1234.56 is shown as 1,234.56.
                    dataGridView.Rows[rowIndex].Cells[realmoney.Index].Value = Utility.StringConvert.str2double(row["realmoney"].ToString()).ToString("N2");
                }
                else
                {
                    // With no realmoney column, the money is unit price × rate / 10. For example,
                    // 1000 at rate "8.5" gives 1000 × 8.5 / 10 = 850 before ToMoney4Yuan. When
                    // rateText is "0", the result is 0.
                    salep = Utility.StringConvert.str2double(dataGridView.Rows[rowIndex].Cells[salepriceone.Index].Value.ToString());
                    dataGridView.Rows[rowIndex].Cells[realmoney.Index].Value = SystemConfignamespace.SystemConfig.ToMoney4Yuan(salep * dou_kouflag_rate / 10.0, "N2");
                }
                

                if (table.Columns.Contains("diffgoldprice"))
                {
                    dataGridView.Rows[rowIndex].Cells[fcsaleprice.Index].Value = Utility.StringConvert.str2double(row["diffgoldprice"].ToString()).ToString("N2");
                }
                else
                {
                    dataGridView.Rows[rowIndex].Cells[fcsaleprice.Index].Value = "空";
                }
                if (table.Columns.Contains("olddiffgoldprice"))
                {
                    dataGridView.Rows[rowIndex].Cells[oldfcsaleprice.Index].Value = Utility.StringConvert.str2double(row["olddiffgoldprice"].ToString()).ToString("N2");
                }
                else
                {
                    // oldfcsaleprice mirrors the displayed fcsaleprice, or its "空", when the table
                    // has no olddiffgoldprice column.
                    dataGridView.Rows[rowIndex].Cells[oldfcsaleprice.Index].Value = dataGridView.Rows[rowIndex].Cells[fcsaleprice.Index].Value;
                }
                if (table.Columns.Contains("leftweightflag"))
                {
                    dataGridView.Rows[rowIndex].Cells[leftweightflag.Index].Value = row["leftweightflag"].ToString();
                }
                if (table.Columns.Contains("billnum"))
                {
                    dataGridView.Rows[rowIndex].Cells[billnum.Index].Value = row["billnum"].ToString();
                }
                else
                {
                    dataGridView.Rows[rowIndex].Cells[billnum.Index].Value = "";
                }
                //商品描述
                if (table.Columns.Contains("remark"))
                {
                    dataGridView.Rows[rowIndex].Cells[remark.Index].Value = row["remark"].ToString();
                }
                else
                {
                    dataGridView.Rows[rowIndex].Cells[remark.Index].Value = "";
                }

                // Ware type 2 blanks the rate and receivable cells with "空". These cells then add
                // nothing to the money total below.
                if (wareType == 2)
                {
                    dataGridView.Rows[rowIndex].Cells[rate.Index].Value = "空";
                    dataGridView.Rows[rowIndex].Cells[realmoney.Index].Value = "空";
                }
                // With no counterpaytype, or an empty one, the sale type comes from
                // getdefaultsaletype(). Its Tag is the current cpzk index instead of an index
                // looked up from the text.
                if (!table.Columns.Contains("counterpaytype") || row["counterpaytype"].ToString().Length == 0)
                {
                    dataGridView.Rows[rowIndex].Cells[saletype.Index].Value = getdefaultsaletype();
                }
                else
                {
                    dataGridView.Rows[rowIndex].Cells[saletype.Index].Value = row["counterpaytype"].ToString();
                }
                if (wareType == 2)
                {
                    // Ware type 2 replaces only the displayed sale type. The Tag computed next is
                    // left unaffected by it.
                    dataGridView.Rows[rowIndex].Cells[saletype.Index].Value = "原样退货";
                }
                if (!table.Columns.Contains("counterpaytype") || row["counterpaytype"].ToString().Length == 0)
                {
                    dataGridView.Rows[rowIndex].Cells[saletype.Index].Tag = cpzk.SelectedIndex;
                }
                else
                {
                    // GetSaleTypeIndex maps the counterpaytype text back to an index for the Tag.
                    dataGridView.Rows[rowIndex].Cells[saletype.Index].Tag = GetSaleTypeIndex(row["counterpaytype"].ToString());
                }
                if (table.Columns.Contains("countername"))
                {
                    dataGridView.Rows[rowIndex].Cells[countername.Index].Value = row["countername"].ToString();
                }
                else
                {
                    dataGridView.Rows[rowIndex].Cells[countername.Index].Value = "";
                }
                // The counter code is kept in the Tag of the countername cell. In the
                // counter-selection path the column always exists, because it was added earlier if
                // missing.
                if (table.Columns.Contains("countercode"))
                {
                    dataGridView.Rows[rowIndex].Cells[countername.Index].Tag = row["countercode"].ToString();
                }
                else
                {
                    dataGridView.Rows[rowIndex].Cells[countername.Index].Tag = "";
                }

                //--------------------
                if (table.Columns.Contains("salepricemode"))
                {
                    dataGridView.Rows[rowIndex].Cells[salepricemode.Index].Value = row["salepricemode"].ToString();
                }
                else
                {
                    dataGridView.Rows[rowIndex].Cells[salepricemode.Index].Value =  "0020";
                }
                // Concatenating with "" turns the cell value into a string without calling
                // ToString on it.
                string sppm = dataGridView.Rows[rowIndex].Cells[salepricemode.Index].Value+"";

                // Only "0000" and "0021" get their own labels. "0020" and any unknown code get the
                // "总金额" label.
                if (sppm == "0000"){
                    dataGridView.Rows[rowIndex].Cells[salepricemodename.Index].Value = "零售单价";
                }
                else if (sppm == "0020")
                {
                    dataGridView.Rows[rowIndex].Cells[salepricemodename.Index].Value = "总金额";
                }
                else if (sppm == "0021" )
                {
                    dataGridView.Rows[rowIndex].Cells[salepricemodename.Index].Value = "按件";
                }
                else
                {
                    dataGridView.Rows[rowIndex].Cells[salepricemodename.Index].Value = "总金额";
                }
                // The mode is forced to "0020" after the label was chosen. For ware types 2 and 4
                // the label can therefore still name the table's original mode.
                if (wareType == 2 || wareType == 4)
                {
                    //销售退货和回购，销售清单恒定为总金额
                    dataGridView.Rows[rowIndex].Cells[salepricemode.Index].Value =  "0020";
                }
                //---------
                if (table.Columns.Contains("jobcostratetype"))
                {
                    dataGridView.Rows[rowIndex].Cells[costfeeunit.Index].Value = row["jobcostratetype"].ToString();
                }
                else
                {
                    // The cost and sale fee units both default to "0020" when the table lacks
                    // jobcostratetype or jobsaleratetype.
                    dataGridView.Rows[rowIndex].Cells[costfeeunit.Index].Value = "0020";
                }
                if (table.Columns.Contains("jobsaleratetype"))
                {
                    dataGridView.Rows[rowIndex].Cells[salefeeunit.Index].Value = row["jobsaleratetype"].ToString();
                }
                else
                {
                    dataGridView.Rows[rowIndex].Cells[salefeeunit.Index].Value = "0020";
                }
                // The class, type, gold, stone, style and brand codes default to empty strings.
                // multiflag defaults to "0020".
                if (table.Columns.Contains("classcode"))
                {
                    dataGridView.Rows[rowIndex].Cells[classcode.Index].Value = row["classcode"].ToString();
                }
                else
                {
                    dataGridView.Rows[rowIndex].Cells[classcode.Index].Value = "";
                }
                if (table.Columns.Contains("waretypecode"))
                {
                    dataGridView.Rows[rowIndex].Cells[waretypecode.Index].Value = row["waretypecode"].ToString();
                }
                else
                {
                    dataGridView.Rows[rowIndex].Cells[waretypecode.Index].Value = "";
                }
                if (table.Columns.Contains("multiflag"))
                {
                    dataGridView.Rows[rowIndex].Cells[multiflag.Index].Value = row["multiflag"].ToString();
                }
                else
                {
                    dataGridView.Rows[rowIndex].Cells[multiflag.Index].Value = "0020";
                }
                if (table.Columns.Contains("goldcode"))
                {
                    dataGridView.Rows[rowIndex].Cells[goldcode.Index].Value = row["goldcode"].ToString();
                }
                else
                {
                    dataGridView.Rows[rowIndex].Cells[goldcode.Index].Value = "";
                }
                if (table.Columns.Contains("stonecode"))
                {
                    dataGridView.Rows[rowIndex].Cells[stonecode.Index].Value = row["stonecode"].ToString();
                }
                else
                {
                    dataGridView.Rows[rowIndex].Cells[stonecode.Index].Value = "";
                }
                if (table.Columns.Contains("stylecode"))
                {
                    dataGridView.Rows[rowIndex].Cells[stylecode.Index].Value = row["stylecode"].ToString();
                }
                else
                {
                    dataGridView.Rows[rowIndex].Cells[stylecode.Index].Value = "";
                }
                if (table.Columns.Contains("brandcode"))
                {
                    dataGridView.Rows[rowIndex].Cells[brandcode.Index].Value = row["brandcode"].ToString();
                }
                else
                {
                    dataGridView.Rows[rowIndex].Cells[brandcode.Index].Value = "";
                }
                if (table.Columns.Contains("costmoney"))
                {
                    dataGridView.Rows[rowIndex].Cells[salecost.Index].Value = row["costmoney"].ToString();
                    // The cost money is kept in both the Value and the Tag. Without a costmoney
                    // column only the Value is cleared, and the Tag stays null.
                    dataGridView.Rows[rowIndex].Cells[salecost.Index].Tag = row["costmoney"].ToString();
                }
                else
                {
                    dataGridView.Rows[rowIndex].Cells[salecost.Index].Value = "";
                }

                //--------------------
                if (cpzk.SelectedIndex == 5)
                {
                    //赠品
                    dataGridView.Rows[rowIndex].Cells[realmoney.Index].Value = "空";
                    // At cpzk index 5 the money, rate, price and fee cells are set to "空" after
                    // all the values above. The totals below then read these placeholders instead
                    // of the computed amounts.
                    dataGridView.Rows[rowIndex].Cells[rate.Index].Value = "空";
                    dataGridView.Rows[rowIndex].Cells[salegoldprice.Index].Value = "空";
                    dataGridView.Rows[rowIndex].Cells[fee.Index].Value = "空";
                    dataGridView.Rows[rowIndex].Cells[fee2.Index].Value = "空";
                    dataGridView.Rows[rowIndex].Cells[fcsaleprice.Index].Value = "空";
                }
                //----
                double total_totalrealmoney = 0.0;
                // The running total is read back from the text box and updated with this row only.
                // Rows added earlier are not re-summed here.
                total_totalrealmoney = Utility.StringConvert.str2double(txtTotalRealMoney.Text.Trim()) + Utility.StringConvert.str2double(dataGridView.Rows[rowIndex].Cells[realmoney.Index].Value.ToString());
                //销售退货
                if (cpzk.SelectedIndex == 4 && wareType != 3)
                {
                    // This reuses the red-row condition: under index 4 every ware type except 3
                    // subtracts its money from the running total instead of adding it.
                    total_totalrealmoney = Utility.StringConvert.str2double(txtTotalRealMoney.Text.Trim()) - Utility.StringConvert.str2double(dataGridView.Rows[rowIndex].Cells[realmoney.Index].Value.ToString());
                }
                //抹零
                total_totalrealmoney = total_totalrealmoney - Utility.StringConvert.str2double(txtRoundOff.Text);
                //表现
                txtTotalRealMoney.Text = SystemConfignamespace.SystemConfig.ToMoney4Yuan(total_totalrealmoney, "N2");

                //计算总人工费 
                double total_fee = Utility.StringConvert.str2double(txtTotalFee.Text.Trim()) + Utility.StringConvert.str2double(dataGridView.Rows[rowIndex].Cells[fee.Index].Value.ToString()); ;
                // The fee and fee2 totals always add the row's cell value, with no subtraction for
                // index 4.
                txtTotalFee.Text = total_fee.ToString("N2");
                //计算总改价后工费 
                double total_fee2 = Utility.StringConvert.str2double(txtTotalFee2.Text.Trim()) + Utility.StringConvert.str2double(dataGridView.Rows[rowIndex].Cells[fee2.Index].Value.ToString()); ;
                txtTotalFee2.Text = total_fee2.ToString("N2");
                //重新计算
                ReCalPrice(0.0);

                //格式化数据
                if ((SystemConfignamespace.SystemConfig.SalebilldetailPrint & 8) == 0)
                {
                    // formatDisplayData runs only when bit value 8 of SalebilldetailPrint is
                    // clear. For example, 12 (8 + 4) skips it and 4 calls it.
                    formatDisplayData(rowIndex);
                }

            }
        }
    }
}
