/*
 * Sets up the product sales form, fills it from a saved sale bill, looks up a per-class retail
 * setting and shows or hides the detail panel. InitSaleForm applies the user's permissions to the
 * controls and loads the report list, the sale-item list and the rate rights. It restores the
 * user's last saved choices and attaches change handlers only after the lists are filled. When
 * SaleBillNum is set, its last step is LoadSaleBill, which fills the header labels and the grid
 * from the bill's rows. The row height that InitSaleForm saves in detailRowHeight is what
 * HideDetailPanel(false) puts back later.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SystemConfignamespace;
using Utility;
using Resource;
using UIForm.Controller;
using UIForm.对话框;
using System.Collections.Concurrent;

namespace UIForm
{
    public partial class Form_商品销售 : BaseForm
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitSaleForm()
        {
            // All of the setup below runs only when this guard call returns true; otherwise the
            // form is left untouched.
            if (JjbOHKXEKmIFRLQArK.gRbgL7erXs9OBJTntB.RS2sajjb0pi(7528))
            {
                // The detail row height is saved before InitControls runs, so later layout changes
                // cannot affect the value that HideDetailPanel restores.
                detailRowHeight = tableLayoutPanel1.RowStyles[3].Height;
                InitControls();
                cbBuRu.Checked = false;
                cbPrint.Checked = true;
                cbBuRuOption.Checked = false;
                // cbBuRu was just unchecked, so the print and option boxes start disabled; they
                // are enabled only while cbBuRu is checked.
                cbPrint.Enabled = cbBuRuOption.Enabled = cbBuRu.Checked;

                DataGridViewUtil.SetDataGridStyle<string>(dataGridView, false);
                dataGridView.MultiSelect = true;
                dataGridView.BorderStyle = BorderStyle.None;
                cbBuRu.Visible = PowerController.IsHasSpecialPower(Enum_SpecialPower.BuRuSaleBill);
                // The message label and both option boxes are shown only when cbBuRu is, which
                // depends on the BuRuSaleBill special power.
                lbBuRuMsg.Visible = cbPrint.Visible = cbBuRuOption.Visible = cbBuRu.Visible;
                pbClose.Image = ImageManager.LoadImage("UIForm.Resources.close.png");
                // The confirm, quick-save, save and open buttons share one switch: all four need
                // the sales power.
                btnConfirm.Enabled = btnQuickSave.Enabled = btnSaveBill.Enabled = btnOpenBill.Enabled = PowerController.IsHasPower(Enum_Power.商品销售);

                btn_Details.Enabled = PowerController.IsHasPower(Enum_Power.商品历史销售单管理修改销售单);
                // The sale date can be edited unless ForbiddenUpdateSaleTime is granted, and any
                // nonzero validmonth locks it whatever the user's powers.
                dtpSaleDate.Enabled = !PowerController.IsHasSpecialPower(Enum_SpecialPower.ForbiddenUpdateSaleTime);
                if (SystemConfig.validmonth != 0)
                {
                    dtpSaleDate.Enabled = false;
                }
                // Without the PifaRate power, the pifa combo and its label stay hidden; later they
                // can also be hidden when the combo gets no data source.
                if (!PowerController.IsHasSpecialPower(Enum_SpecialPower.PifaRate))
                {
                    cbx_pifa.Visible = false;
                    lbPifa.Visible = false;
                }

                // Setting SelectedIndex to 0 on a ComboBox with no items throws
                // ArgumentOutOfRangeException, so cbQkType must already have items here.
                cbQkType.SelectedIndex = 0;
                string SR1 = "";
                // The out message is not used. A null table only shows a dialog; setup continues
                // and binds null to cbReport.
                dtReport = ReportFieldsConfigController.GetReportNames(out SR1);
                if (dtReport == null)
                {
                    DialogUtil.Show(JjbOHKXEKmIFRLQArK.gRbgL7erXs9OBJTntB.JkasadZj6aU(289826));
                }
                cbReport.DataSource = dtReport;
                cbReport.DisplayMember = "reportname";
                cbReport.ValueMember = "reportname";

                // The first row flagged ifdown=1 becomes the default report, and reportdown keeps
                // its name; with no flagged row, nothing is preselected.
                if (dtReport != null && dtReport.Columns.Contains("ifdown"))
                {
                    DataRow[] dr = dtReport.Select("ifdown=1");//找出默认的打印
                    if (dr.Length >= 1)
                    {
                        reportdown = System.Convert.ToString(dr[0]["reportname"]);
                        cbReport.SelectedValue = dr[0]["reportname"];
                    }
                }               
                KeyPreview = true;
                pbClose.Cursor = Cursors.Hand;
                lbOperator.Text = LoginUser.UserName;
                Txt_Classcode.Text = "";
                Txt_Goldcode.Text = "";

                string saleItemSourceName = JjbOHKXEKmIFRLQArK.gRbgL7erXs9OBJTntB.JkasadZj6aU(2578);
                // The source is fetched with the flag false first, and again with it true only if
                // that gives no table.
                DataSourceHelper saleItemSource = sourceUtil.GetDataSourceHelper(saleItemSourceName, false);
                if (saleItemSource.SourceTable == null)
                {
                    saleItemSource = sourceUtil.GetDataSourceHelper(saleItemSourceName, true);
                }
                if (saleItemSource.SourceTable != null)
                {
                    string lastSaleCode = "";
                    // Slot 2 holds the user's last sale item; its first sub-item, read with
                    // GetSubItemValue_sx, is the code matched below.
                    lastSaleItem = UserOpStatusController.Get(2);
                    if (!string.IsNullOrEmpty(lastSaleItem))
                    {
                        lastSaleCode = StringDealer.GetSubItemValue_sx(lastSaleItem, 0);
                    }
                    // regionPageData keeps the saved string as it was read, before lastSaleItem
                    // may be replaced by the rebuilt text.
                    regionPageData = lastSaleItem;
                    string saleItemText = "";
                    // Each row with a non-empty first column becomes "code#name"; a row ("01",
                    // "Gift") gives "01#Gift". Rows with an empty code are skipped.
                    foreach (DataRow dr in saleItemSource.SourceTable.Rows)
                    {
                        if (!string.IsNullOrEmpty(dr.ItemArray[0].ToString()))
                        {
                            saleItemText = dr.ItemArray[0] + "#" + dr.ItemArray[1];
                            // On a code match, lastSaleItem becomes the freshly built text, so the
                            // selection uses the current name even if the saved text had another
                            // one.
                            if(lastSaleCode == dr.ItemArray[0].ToString())
                            {
                                lastSaleItem = saleItemText;
                            }
                            scrollToRemarkMethod.Items.Add(saleItemText);
                        }
                    }
                    scrollToRemarkMethod.SelectedItem = lastSaleItem;
                }
                cbQkType.SelectedIndex = 0;
                txtVipCode.TabIndex = 0;
                {
                    string SR2;
                    // The out message is ignored. Both fields point to the same DataTable object,
                    // because assigning a reference-type variable does not copy the table.
                    opcode_right_dt = EmpRateRightSetController.GetOpcodeRightV2(LoginUser.UserCode, out SR2);
                    cur_right_dt = opcode_right_dt;
                    LoadRateRight();
                    InitSaleEmployee();

                    cboClerk.Tag = "0";
                    // Handlers are attached only after the lists are bound and the defaults
                    // chosen, so the initial selections above do not fire them.
                    cbReport.SelectedIndexChanged += cbReport_SelectedIndexChanged;
                    scrollToRemarkMethod.SelectedIndexChanged += cbReport_SelectedIndexChanged2;
                    sourceUtil.SetCmb(cbx_pifa, JjbOHKXEKmIFRLQArK.gRbgL7erXs9OBJTntB.JkasadZj6aU(22082), -1, true, false);
                    // The pifa handler is added after SetCmb fills the combo, for the same reason.
                    cbx_pifa.SelectedValueChanged += new EventHandler(CboSaleOffertInfo_SelectedIndexChanged);
                    {
                        DataTable dtPifaType = (DataTable)cbx_pifa.DataSource;                           
                        if (dtPifaType == null)
                        {
                            cbx_pifa.Visible = false;
                            lbPifa.Visible = false;
                        }

                        {
                            string lastBigClassText = "";
                            // Slot 4 holds the last big class. It is stored in both Lastbigclass
                            // and lastBigClassValue only when non-empty; otherwise both keep their
                            // earlier values.
                            lastBigClassText = UserOpStatusController.Get(4);
                            if (!string.IsNullOrEmpty(lastBigClassText))
                            {
                                Lastbigclass = StringConvert.str2int8(lastBigClassText);
                                lastBigClassValue = Lastbigclass;
                            }
                            dgvRightQuick.Focus();
                            // The saved bill is loaded last, so its values land on controls whose
                            // lists and handlers are already in place.
                            if (!string.IsNullOrEmpty(SaleBillNum))
                            {
                                LoadSaleBill();
                            }
                        }
                    }
                }
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void LoadSaleBill()
        {
            // As in InitSaleForm, the body runs only when the guard call returns true.
            if (JjbOHKXEKmIFRLQArK.gRbgL7erXs9OBJTntB.RS2sajjb0pi(7532))
            {
                if (string.IsNullOrEmpty(SaleBillNum))
                {
                    return;
                }

                // currentBillNum is set before the data is checked, so it keeps the bill number
                // even when the method returns early for a missing header row.
                currentBillNum = SaleBillNum;
                DataTable pageData = UIForm.Controller.SaleHistoryInfoController.LoadSaleBillData(SaleBillNum);
                DataRow[] foundRows;
                DataRow[] foundRows2;
                // The row with rowid 1 supplies the header fields and totals, and the rows with
                // rowid 0 supply the grid lines.
                foundRows = pageData.Select("rowid=1");
                foundRows2 = pageData.Select("rowid=0");

                if (foundRows.Length == 0)
                {
                    return;
                }
                // isHadLoadingBill is set only once a header row has been found.
                isHadLoadingBill = true;
                string tickettime = foundRows[0][("salertime")].ToString();
                dtpSaleDate.Value = StringConvert.Str2DateTime(tickettime);
                string ach001 = foundRows[0][("mediatorcode")].ToString();
                txtVipCode.Text = ach001;
                string vipmessage;
                DataTable mediatormessage;                                                    
                // With a member code, member details come from VipInfoController and FillVipInfo;
                // if that lookup returns no rows, the name and phone fields are left as they were.
                // Without a code, the name and phone stored on the bill are shown.
                if (!string.IsNullOrEmpty(ach001))
                {
                    vipmessage = "";
                    mediatormessage = VipInfoController.GetVipInfo("by_c_mediator_code", txtVipCode.Text.Trim(), out vipmessage);
                    if (mediatormessage != null && mediatormessage.Rows.Count > 0)
                    {
                        FillVipInfo(mediatormessage, mediatormessage.Rows[0]);
                    }
                }
                else 
                {
                    tbqVipName.Text = foundRows[0][("mediatorname")].ToString();
                    txtVTel.Text = foundRows[0][("mediatortel")].ToString();
                }
                DataSourceUtil DataUti = new DataSourceUtil();
                scrollToRemarkMethod.SelectedValue = foundRows[0][("ifprint")].ToString();
                Txt_Classcode.Text = foundRows[0][("classcode")].ToString();
                // The text boxes show the codes, and their Tags hold the names that
                // ConvertCodeToName gives for them.
                Txt_Classcode.Tag = DataUti.ConvertCodeToName(("CN25"), foundRows[0][("classcode")].ToString());
                Txt_Goldcode.Text = foundRows[0][("mgoldcode")].ToString();
                Txt_Goldcode.Tag = DataUti.ConvertCodeToName(("CN25"), foundRows[0][("mgoldcode")].ToString());

                lbSumqktotal.Text = StringConvert.dstr2fstr(foundRows[0][("totalamount")].ToString(), ("0.00"));

                // Bill data that has no totalweight column shows the text 未计算 instead of a number.
                if (pageData.Columns.Contains("totalweight"))
                {
                    lbTotalWeight.Text = StringConvert.dstr2fstr(foundRows[0][("totalweight")].ToString(), ("0.00"));
                }
                else
                {
                    lbTotalWeight.Text = ("未计算");
                }
                // The fee total is written only when it is nonzero; otherwise the label keeps its
                // previous text.
                if (StringConvert.str2double(foundRows[0][("totalfee2")].ToString()) != 0)
                {
                    lbFeeTotalAll.Text = StringConvert.dstr2fstr(foundRows[0][("totalfee2")].ToString(), ("0.00")); 
                }
                lbTotalAmt.Text = StringConvert.dstr2fstr(foundRows[0][("totalsaleprice")].ToString(), ("0.00"));
                lbHJ1.Text = StringConvert.dstr2fstr(foundRows[0][("totalsaleprice")].ToString(), ("0.00"));
                lbxSumSaleTotal.Text = StringConvert.dstr2fstr(foundRows[0][("totalmoney")].ToString(), ("0.00"));
                lbTotalMoney.Text = StringConvert.dstr2fstr(foundRows[0][("totalamt")].ToString(), ("0.00"));
                // The box is checked only when ifprint is exactly "0"; any other value leaves it
                // unchecked.
                cbPrint.Checked = (foundRows[0][("ifprint")].ToString() == "0" ? true : false);
                billMemo = foundRows[0]["bill_memo"].ToString();


                // The grid is cleared first, so each detail i lands in row i and is numbered i +
                // 1; three details are numbered 1, 2 and 3.
                dataGridView.Rows.Clear();
                for (int i = 0; i < foundRows2.Length; i++)
                {
                    dataGridView.Rows.Add();
                    dataGridView.Rows[i].Cells[rowid.Index].Value = (i + 1);
                    dataGridView.Rows[i].Cells[rowid.Index].Tag = 0;
                    dataGridView.Rows[i].Cells[warecode.Index].Value = foundRows2[i][("barcode")].ToString();
                    dataGridView.Rows[i].Cells[warename.Index].Value = foundRows2[i][("warename")].ToString();

                    dataGridView.Rows[i].Cells[countername.Index].Tag = foundRows2[i][("countercode")].ToString();
                    dataGridView.Rows[i].Cells[amount.Index].Value = StringConvert.dstr2fstr(foundRows2[i]["salenum"].ToString(), ("F2"));
                    // A zero member price, fee or fee2 is shown as an empty cell instead of 0.00.
                    if (StringConvert.str2double(foundRows2[i][("mediatorsale")].ToString()) != 0)
                    {
                        dataGridView.Rows[i].Cells[fcsaleprice.Index].Value = StringConvert.dstr2fstr(foundRows2[i][("mediatorsale")].ToString(), ("0.00"));
                    }
                    else
                    {
                        dataGridView.Rows[i].Cells[fcsaleprice.Index].Value = ("");
                    }
                    if (StringConvert.str2double(foundRows2[i][("fee")].ToString()) != 0)
                    {
                        dataGridView.Rows[i].Cells[fee.Index].Value = StringConvert.dstr2fstr(foundRows2[i][("fee")].ToString(), ("0.00"));
                    }
                    else
                    {
                        dataGridView.Rows[i].Cells[fee.Index].Value = ("");
                    }
                    if (StringConvert.str2double(foundRows2[i][("fee2")].ToString()) != 0)
                    {
                        dataGridView.Rows[i].Cells[fee2.Index].Value = StringConvert.dstr2fstr(foundRows2[i][("fee2")].ToString(), ("0.00"));
                    }
                    else
                    {
                        dataGridView.Rows[i].Cells[fee2.Index].Value = ("");
                    }

                    dataGridView.Rows[i].Cells[salepriceone.Index].Value = StringConvert.dstr2fstr(foundRows2[i][("saleonegoldprice")].ToString(), ("0.00"));
                    dataGridView.Rows[i].Cells[realmoney.Index].Value = StringConvert.dstr2fstr(foundRows2[i][("totalamt")].ToString(), ("0.00"));
                    dataGridView.Rows[i].Cells[saletype.Index].Value = foundRows2[i][("ordertype")].ToString();
                    dataGridView.Rows[i].Cells[saletype.Index].Tag = foundRows2[i][("ordertypecode")].ToString();
                    dataGridView.Rows[i].Cells[imagesavepath.Index].Value = foundRows2[i][("basemessage")].ToString();

                    dataGridView.Rows[i].Cells[salepricemode.Index].Value = foundRows2[i][("salepricemode")].ToString();
                    // Mode "0" (料价) shows weight and gold price with no rate. Mode "1" (定价) shows
                    // only the rate. Any other value, such as "2", falls to 金料, which shows all
                    // three.
                    if (dataGridView.Rows[i].Cells[salepricemode.Index].Value.ToString()=="0")
                    {
                        dataGridView.Rows[i].Cells[salepricemodename.Index].Value = "料价";
                        dataGridView.Rows[i].Cells[weight.Index].Value = StringConvert.dstr2fstr(foundRows2[i][("fineweight")].ToString(), ("F2"));
                        dataGridView.Rows[i].Cells[salegoldprice.Index].Value = StringConvert.str2double(foundRows2[i][("goldrealprice")].ToString());
                        dataGridView.Rows[i].Cells[rate.Index].Value = ""; 
                    }
                    else if (dataGridView.Rows[i].Cells[salepricemode.Index].Value.ToString() == "1")
                    {
                        dataGridView.Rows[i].Cells[salepricemodename.Index].Value = "定价";
                        dataGridView.Rows[i].Cells[weight.Index].Value = "";
                        dataGridView.Rows[i].Cells[salegoldprice.Index].Value = "";
                        dataGridView.Rows[i].Cells[rate.Index].Value = StringConvert.dstr2fstr(foundRows2[i][("pratetax")].ToString(), ("0.000"));
                    }
                    else 
                    {
                        dataGridView.Rows[i].Cells[salepricemodename.Index].Value = "金料";
                        dataGridView.Rows[i].Cells[weight.Index].Value = StringConvert.dstr2fstr(foundRows2[i][("fineweight")].ToString(), ("F2"));
                        dataGridView.Rows[i].Cells[salegoldprice.Index].Value = StringConvert.str2double(foundRows2[i][("goldrealprice")].ToString());
                        dataGridView.Rows[i].Cells[rate.Index].Value = StringConvert.dstr2fstr(foundRows2[i][("pratetax")].ToString(), ("0.000"));
                    }

                    dataGridView.Rows[i].Cells[costfeeunit.Index].Value = foundRows2[i][("c_fee_grammode")].ToString();
                    dataGridView.Rows[i].Cells[salefeeunit.Index].Value = foundRows2[i][("feemode")].ToString();

                    dataGridView.Rows[i].Cells[classcode.Index].Value = foundRows2[i][("classcode")].ToString();
                    dataGridView.Rows[i].Cells[goldcode.Index].Value = foundRows2[i][("mgoldcode")].ToString();
                    dataGridView.Rows[i].Cells[stylecode.Index].Value = foundRows2[i][("stylecode")].ToString();
                    dataGridView.Rows[i].Cells[stonecode.Index].Value = foundRows2[i][("stonecode")].ToString();
                    dataGridView.Rows[i].Cells[brandcode.Index].Value = foundRows2[i][("brandcode")].ToString();
                    dataGridView.Rows[i].Cells[remark.Index].Value = foundRows2[i][("remark")].ToString();
                    dataGridView.Rows[i].Cells[billnum.Index].Value = foundRows2[i]["billnum"].ToString();
                    dataGridView.Rows[i].Cells[leftweightflag.Index].Value = foundRows2[i][("inlaidweightmode")].ToString();

                    dataGridView.Rows[i].Cells[cxcode.Index].Value = foundRows2[i][("activitycode")].ToString();
                    dataGridView.Rows[i].Cells[cxoffprice.Index].Value = foundRows2[i][("activityoff")].ToString();
                    dataGridView.Rows[i].Cells[salecost.Index].Value = StringConvert.dstr2fstr(foundRows2[i][("salecost")].ToString(), ("F2"));
                    // The old* cells hold separate copies of the loaded member price, fine weight
                    // and quantity.
                    dataGridView.Rows[i].Cells[oldfcsaleprice.Index].Value = StringConvert.dstr2fstr(foundRows2[i][("oldmediatorsale")].ToString(), ("F2"));
                    dataGridView.Rows[i].Cells[oldweight.Index].Value = StringConvert.str2double(foundRows2[i]["fineweight"].ToString());
                    dataGridView.Rows[i].Cells[oldamount.Index].Value = StringConvert.str2double(foundRows2[i][("salenum")].ToString());
                    dataGridView.Rows[i].Cells[waretype.Index].Value = StringConvert.str2double(foundRows2[i][("wareclass")].ToString());
                    dataGridView.Rows[i].Cells[waretypecode.Index].Value = StringConvert.str2double(foundRows2[i][("wareclasscode")].ToString());
                    dataGridView.Rows[i].Cells[multiflag.Index].Value = StringConvert.str2double(foundRows2[i][("multiflag")].ToString());                    
                    dataGridView.Rows[i].Cells[qkmoney.Index].Value = StringConvert.str2double(foundRows2[i][("upcombination")].ToString());
                    dataGridView.Rows[i].Cells[lostrate.Index].Value = StringConvert.str2double(foundRows2[i][("yqlostrate")].ToString());

                    // Bill data without an otherasmealprice column gets the string "0" instead of
                    // a parsed number.
                    if (pageData.Columns.Contains("otherasmealprice"))
                    {
                         dataGridView.Rows[i].Cells[totalotherprice.Index].Value = StringConvert.str2double(foundRows2[i][("otherasmealprice")].ToString());
                    }
                    else
                    {
                        dataGridView.Rows[i].Cells[totalotherprice.Index].Value = "0";
                    }
                }
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private byte GetRetailKeepRemark(string warecode)
        {
            // Returns 99 when the source has no table or no retailkeepremark column, and also when
            // no row matches.
            DataSourceHelper ShopMess = null;
            int i = 0;
            if (JjbOHKXEKmIFRLQArK.gRbgL7erXs9OBJTntB.RS2sajjb0pi(7536))
            {
            }
            else
            {
                // The shop source is read with the flag false.
                ShopMess = this.sourceUtil.GetDataSourceHelper(JjbOHKXEKmIFRLQArK.gRbgL7erXs9OBJTntB.JkasadZj6aU(9194), false);
                if (ShopMess.SourceTable == null || !ShopMess.SourceTable.Columns.Contains("retailkeepremark"))
                {
                    return 99;
                }

                i = 0;
            }
            // The scan is linear, and the first row whose classcode equals the given code wins.
            for (; i < ShopMess.SourceTable.Rows.Count; i++)
            {
                if (ShopMess.SourceTable.Rows[i]["classcode"].ToString() == warecode)
                {
                    // The stored retailkeepremark text is converted with str2int8 into the byte
                    // result.
                    return StringConvert.str2int8(ShopMess.SourceTable.Rows[i]["retailkeepremark"].ToString());
                }
            }
            return 99;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void HideDetailPanel(bool ifhid = true)
        {
             // Hiding also sets row 3 of the layout to height 0, which collapses that row; showing
             // puts back the height saved in InitSaleForm.
             if (ifhid)
            {
                detailPanel.Visible = false;
                tableLayoutPanel1.RowStyles[3].Height = 0;
            }
            else
            {
                detailPanel.Visible = true;
                tableLayoutPanel1.RowStyles[3].Height = detailRowHeight;
            }
        }
    }
}
