/*
 * Event handlers for the goods-sale form. Double-clicking a grid row opens a promotion dialog and
 * folds its discount into the row's paid amount and rate. Pressing a row loads a product image
 * preview, and menu items open bill correction, reversal, old-material and enlarged-image windows.
 * Closing asks for confirmation while grid lines or held bills in dt_GuaDan remain; with nothing
 * pending, it either closes or hides and minimizes depending on isFormCloseEnable. Picking an
 * additional salesman copies stored field values from a data row back into the form's controls.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using UIForm.Controller;
using Utility;

namespace UIForm
{
    /// <summary>
    /// 商品销售
    /// </summary>
    public partial class Form_商品销售 : UIForm.对话框.BaseForm
    {
        
        /// <summary>
        /// Only rows whose sale type is 促销 or 捆绑销售 react; other rows and an empty grid do nothing.
        /// The promotion dialog is seeded from the current row and form totals. Its result decides
        /// how the promotion cells, realmoney and rate are rewritten: OK applies, Cancel removes,
        /// and Abort leaves the row unchanged. Any exception is shown in a message box instead of
        /// propagating.
        /// </summary>
        private void dataGridView_CellDoubleClick(object sender, EventArgs e)
        {
            try
            {
                if (dataGridView.Rows.Count == 0)
                {
                    return;
                }
                if (dataGridView.CurrentCell == null)
                {
                    return;
                }

                int rowindex = dataGridView.CurrentCell.RowIndex;

                // string.Concat turns a null cell value into an empty string, so a blank cell
                // fails the type test rather than throwing.
                string saletypename = string.Concat(dataGridView.Rows[rowindex].Cells[saletype.Index].Value);
               
                if (saletypename == "促销" || saletypename == "捆绑销售")
                {
                    UIForm.日常业务.Form_促销活动 frmcxhd = new UIForm.日常业务.Form_促销活动();

                    // The counter cell's Tag, not its Value, carries the code used to look up the
                    // selling shop; errinfo from the lookup is not inspected.
                    string cxpatchcodetag = string.Concat(dataGridView.Rows[rowindex].Cells[countername.Index].Tag);
                    string errinfo;
                    string shopcode = ShopInfoController.GetShopByCounter(cxpatchcodetag, out errinfo);
                    frmcxhd.shopcode = shopcode;          //销售门店
                    frmcxhd.classcode = string.Concat(dataGridView.Rows[rowindex].Cells[classcode.Index].Value);
                    frmcxhd.cxcode = string.Concat(dataGridView.Rows[rowindex].Cells["cxcode"].Value);
                    frmcxhd.cxname = string.Concat(dataGridView.Rows[rowindex].Cells["cxname"].Value);
                    frmcxhd.cxmoney = string.Concat(dataGridView.Rows[rowindex].Cells["cxoffprice"].Value);
                    frmcxhd.cxnum = string.Concat(dataGridView.Rows[rowindex].Cells["cxnum"].Value);
                    frmcxhd.weight = string.Concat(dataGridView.Rows[rowindex].Cells["weight"].Value);
                    frmcxhd.saleprice = string.Concat(dataGridView.Rows[rowindex].Cells["salepriceone"].Value);
                    frmcxhd.weight = string.Concat(dataGridView.Rows[rowindex].Cells["weight"].Value);
                    //显示总金額与总重量

                    frmcxhd.totalsaleprice = this.DmbTotalMoney.Text == null ? "" : this.DmbTotalMoney.Text;
                    frmcxhd.totalweight = string.Concat(GetTotalWeight());

                    // The promotion mode is kept in the Tag of the cxnum cell, beside the quantity
                    // in its Value; the OK branch writes the dialog's mode back into that Tag.
                    frmcxhd.cxmode = string.Concat(dataGridView.Rows[rowindex].Cells["cxnum"].Tag);

                    string safepricemode = string.Concat(dataGridView.Rows[rowindex].Cells[salepricemode.Index].Value);
                    frmcxhd.salepricemode = StringConvert.str2int8(safepricemode);
                    DialogResult dr = frmcxhd.ShowDialog();
                    // Abort returns before any cell is touched, so the row keeps whatever
                    // promotion it already had.
                    if (dr == DialogResult.Abort)
                    {
                        return;
                    }
                     // The dialog's returned quantity and per-item amount, read back as text,
                     // define the new discount.
                     int finalnum = StringConvert.str2int32(frmcxhd.cxnum);        //促销数量
                    double finalsalemoney = StringConvert.str2double(frmcxhd.cxmoney);   //促销每件金額
                    double finaloffert=0;
                    // Example: quantity 2 at 5 per item gives 10 off; in gold-price mode with a
                    // row gold price of 300 it gives 2 × 5 × 300 = 3000 off.
                    if (frmcxhd.offmode == 0)  //==0 按金額;==1 按金价;
                    {
                        finaloffert = finalnum*finalsalemoney;
               
                    }
                    else
                    {

                       string glodprice = string.Concat(dataGridView.Rows[rowindex].Cells[salegoldprice.Index].Value);
                       finaloffert = finalnum * finalsalemoney*StringConvert.str2double(glodprice);
                       
                    }
                  
                    //记录原金額、实付金額
                    double finalsalepriceone= StringConvert.str2double(string.Concat(dataGridView.Rows[rowindex].Cells[salepriceone.Index].Value));
                    //实付金額
                    double finalrealmoney = StringConvert.str2double(string.Concat(dataGridView.Rows[rowindex].Cells[realmoney.Index].Value));
                    if (dr == DialogResult.OK)            //确认使用促销活动
                    {
                        // The discount the line already carries is added back first, so
                        // confirming again replaces it instead of taking it off twice.
                        double appliedoffert = StringConvert.str2int32(string.Concat(dataGridView.Rows[rowindex].Cells["cxnum"].Value)) * StringConvert.str2double(string.Concat(dataGridView.Rows[rowindex].Cells["cxoffprice"].Value));
                        // The discount already on the row is rebuilt from the old cxnum and
                        // cxoffprice cells, before they are overwritten. It is scaled by gold
                        // price according to the dialog's offmode, not the mode stored in the
                        // cxnum Tag.
                        if (frmcxhd.offmode != 0)
                        {
                            appliedoffert = appliedoffert * StringConvert.str2double(string.Concat(dataGridView.Rows[rowindex].Cells[salegoldprice.Index].Value));
                        }
                        // The promotion cells are overwritten only after appliedoffert has been
                        // read from their old values. Swapping the order would add back the new
                        // discount instead of the old one.
                        dataGridView.Rows[rowindex].Cells["cxcode"].Value = frmcxhd.cxcode;
                        dataGridView.Rows[rowindex].Cells["cxname"].Value = frmcxhd.cxname;
                        dataGridView.Rows[rowindex].Cells["cxoffprice"].Value = frmcxhd.cxmoney;
                        dataGridView.Rows[rowindex].Cells["cxnum"].Value = frmcxhd.cxnum;
                        dataGridView.Rows[rowindex].Cells["cxnum"].Tag = frmcxhd.cxmode;
                        // Applying a promotion subtracts the recomputed discount from the paid
                        // amount without the earlier one.
                        finalrealmoney = finalrealmoney + appliedoffert - finaloffert;
                        //最低为零
                        if (finalrealmoney<0)
                        {
                            // Example: paid 100, old discount 10 and new discount 30 give 100 + 10
                            // − 30 = 80. A new discount of 150 would give −40, which is clamped
                            // here to 0. The line's sale type then becomes 自销 with Tag 5, so later
                            // double-clicks no longer open the promotion dialog for it.
                            finalrealmoney = 0;
                            dataGridView.Rows[rowindex].Cells[saletype.Index].Value = "自销";
                            dataGridView.Rows[rowindex].Cells[saletype.Index].Tag = 5;
                        }
                    }
                    else if (dr == DialogResult.Cancel)   //取消使用促销活动
                    {
                        // Cancel adds the discount computed from the dialog's returned values back
                        // to the paid amount. It then blanks every promotion cell, including the
                        // mode Tag.
                        finalrealmoney = finalrealmoney + finaloffert;
                        dataGridView.Rows[rowindex].Cells["cxcode"].Value = "";
                        dataGridView.Rows[rowindex].Cells["cxname"].Value = "";
                        dataGridView.Rows[rowindex].Cells["cxoffprice"].Value = "";
                        dataGridView.Rows[rowindex].Cells["cxnum"].Value = "";
                        dataGridView.Rows[rowindex].Cells["cxnum"].Tag = "";
                    }
                    // The paid amount is stored back as text with two decimals.
                    dataGridView.Rows[rowindex].Cells[realmoney.Index].Value = finalrealmoney.ToString("0.00");
                    // The rate is on a ten-point scale: paid divided by the original unit price,
                    // times 10, so 80 paid on 100 gives 8.00. A zero original price keeps the
                    // default 10 and avoids dividing by zero.
                    double finalrate = 10;

                    if (finalsalepriceone != 0)
                    {
                        finalrate = (finalrealmoney / finalsalepriceone) * 10;
                    }
                    
                    dataGridView.Rows[rowindex].Cells[rate.Index].Value = finalrate.ToString("0.00");
                    // Runs after both the OK and Cancel paths, once the row has been rewritten.
                    ReCalPrice(0);

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Remembers the chosen bill source text in selectnobilltype and moves focus to the member
        /// code box.
        /// </summary>
        private void IBTxiaoshoudanhao_SelectedIndexChanged(object sender, EventArgs e)
        {
            selectnobilltype = string.Concat(CboBillSource.SelectedItem);
            txtVipCode.Focus();
        }

        /// <summary>
        /// Unsettled grid lines or held bills in dt_GuaDan need a Yes before closing; the default
        /// button is No, and answering No keeps the form open without clearing the label-print
        /// whitelist. With nothing pending, the whitelist is cleared first. If isFormCloseEnable is
        /// false, the form is hidden and minimized and the close is cancelled, so the form object
        /// is kept rather than disposed.
        /// </summary>
        private void Form_商品销售_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (dataGridView.Rows.Count > 0 || (dt_GuaDan != null && dt_GuaDan.Rows.Count > 0))
            {
                if (MessageBox.Show("有没有结算的商品，是否退出?", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                {

                    //清除标签打印的白名单
                    ClearSealTagWhiteList();

                    e.Cancel = false;
                }
                else
                {
                    e.Cancel = true;
                }
            }
            else
            {

                //清除标签打印的白名单
                ClearSealTagWhiteList();

                if (isFormCloseEnable)
                {
                    e.Cancel = false;
                }
                else
                {
                    this.Hide();
                    this.WindowState = FormWindowState.Minimized;
                    e.Cancel = true;
                }
            }
        }

        private void dataGridView_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Only a non-empty path that points to an existing file changes the preview. A path to
            // a missing file leaves the previous image showing. A press on a header has no row.
            if (e.RowIndex < 0)
            {
                return;
            }
            string imagepath = string.Concat(dataGridView.Rows[e.RowIndex].Cells["imagesavepath"].Value);

            if (!string.IsNullOrEmpty(imagepath))
            {
                if (System.IO.File.Exists(imagepath))
                {
                    try
                    {
                        // The whole file is copied into a MemoryStream before the image is built
                        // from it, so the FileStream can be closed right away. Image.FromStream
                        // needs its source stream for the image's lifetime.
                        System.IO.FileStream stream = new System.IO.FileStream(imagepath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
                        System.IO.BinaryReader br = new System.IO.BinaryReader(stream);
                        System.IO.MemoryStream mstream = new System.IO.MemoryStream(br.ReadBytes((int)stream.Length));
                        PbqShopimg.Image = Image.FromStream(mstream);
                        stream.Close();
                    }
                    catch (Exception)
                    {
                        // Files that fail to read or decode fall back to the NoneImage resource.
                        PbqShopimg.Image = Resource.ImageManager.LoadImage("NoneImage");
                    }
                }
            }
            else
            {
                PbqShopimg.Image = Resource.ImageManager.LoadImage("NoneImage"); 
            }

       }

        /// <summary>
        /// Enter moves focus to the next control, as Tab would.
        /// </summary>
        private void CbxcyOrder_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                SendKeys.Send("{TAB}");
            }
        }

        /// <summary>
        /// Saves the report page type selected in cbReport as the default sale bill layout. The
        /// error message is dropped; only the success flag is returned.
        /// </summary>
        private bool SaveToDefaulSaletBillPage()
        {
            string serrmsg = "";
            string reportPageType = string.Concat(cbReport.SelectedValue);
            bool result = ReportFieldsConfigController.SetDefaultSaleBill(reportPageType, out serrmsg);
           
            return result;
        }
                private void CboBillSource_SelectedIndexChanged(object sender, EventArgs e)
        {
          
        }

        private void LabelBillAttr_SelectedIndexChanged(object sender, EventArgs e)
        {
          
        }

  
        #region //商品效果方法
        /// <summary>
        /// Does nothing when the picture box has no ImageLocation. The enlarged preview window is
        /// created on first use and kept in pricturebig, so later calls reuse it and only change
        /// DisplayPicName.
        /// </summary>
        private void ShowShopimgBig()
        {
            if (string.IsNullOrEmpty(PbqShopimg.ImageLocation))
            {
                return;
            }
            if (pricturebig == null)
            {
                pricturebig = new UIForm.日常业务.其他界面.Form_商品图片放大预览();
            }
            pricturebig.DisplayPicName = PbqShopimg.ImageLocation;
            pricturebig .Show();
        }

        private void 商品效果图ToolStripMenuItem9_Click_1(object sender, EventArgs e)
        {
            ShowShopimgBig();
        }
        private void PbqShopimg_DoubleClick(object sender, EventArgs e)
        {
            ShowShopimgBig();
        }

        #endregion

        /// <summary>
        /// The reset item's Tag holds CloseContinuous only while its click handler runs, and is
        /// cleared right after. Code reading that Tag sees the marker only during this reset.
        /// </summary>
        private void 关闭连续模式ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            重置所有项ToolStripMenuItem.Tag = "CloseContinuous";
            重置所有项ToolStripMenuItem_Click(sender, e);
            重置所有项ToolStripMenuItem.Tag = null;
        }

        /// <summary>
        /// Any key character this handler receives is marked handled and beeps, so it is not taken
        /// as input.
        /// </summary>
        private void Form_商品销售_KeyPress(object sender, KeyPressEventArgs e)
        {
            System.Media.SystemSounds.Beep.Play();
            e.Handled = true;
        }

        /// <summary>
        /// Forces the list open when the drop-down event fires while it is still closed.
        /// </summary>
        private void CboBillSource_DropDown(object sender, EventArgs e)
        {
            ComboBox o = sender as ComboBox;
            if (!o.DroppedDown)
            {
                o.DroppedDown = true;
            }
        }

       
        /// <summary>
        /// Rewrites the bill source text as "code name". The code is the sub-item at index 0 from
        /// StringDealer.GetSubItemValue_sx, and its name is looked up under "xl". If either the
        /// code or the name comes back empty, the text is cleared instead.
        /// </summary>
        private void RefreshBillSourceText()
        {
            string text = CboBillSource.Text;

            string id = StringDealer.GetSubItemValue_sx(text, 0);

            if (string.IsNullOrEmpty(id))
            {
                CboBillSource.Text = "";
                return;
            }

            DataSourceUtil du = new DataSourceUtil();
            
            string name = du.ConvertCodeToName("xl",id);

            if (string.IsNullOrEmpty(name))
            {
                CboBillSource.Text = "";
                return;
            }
            CboBillSource.Text = string.Format("{0} {1}",id,name);
        }

        /// <summary>
        /// Enter here and a selected-value change both run the same text rewrite.
        /// </summary>
        private void CboBillSource_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                RefreshBillSourceText();
            }
        }

        private void CboBillSource_SelectedValueChanged(object sender, EventArgs e)
        {
            RefreshBillSourceText();
        }

        /// <summary>
        /// Needs a bill number in SaleBillNum, otherwise it only shows a hint. On OK in the
        /// customer-detail dialog, name, phone and address are joined with '|' and saved against
        /// that bill.
        /// </summary>
        private void ToolMenuCustomerInfo_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(SaleBillNum))
            {
                DialogUtil.Show("请从截单查询中选中一条单据,然后再修改!");
                return;
            }
            string billno = SaleBillNum;
            string shopcode = StringDealer.GetSubItemValue_sx(CboBillSource.Text, 0);
            //更正会员信息
            UIForm.销售查询.Form_补录顾客资料 f = new UIForm.销售查询.Form_补录顾客资料();
            f.Billnum = billno;
            DialogResult dr = f.ShowDialog();
            if (dr == DialogResult.OK)
            {
                string newinfo = string.Format("{0}|{1}|{2}",f.CustomName,f.CustomTel,f.CustomAddr);

                string serrmsg="";
                string loginshopcode = LoginUser.ShopCode;

                // The update uses the login user's shop code by default. It is replaced by the
                // shopcode of the first row that GetShopByOpcodeSource returns for the code in the
                // bill source text.
                DataTable dtShop = this.sourceUtil.GetShopByOpcodeSource(shopcode);
                if (dtShop != null && dtShop.Rows.Count >= 1)
                {
                    loginshopcode = dtShop.Rows[0]["shopcode"].ToString();
                }

                bool result = SaleHistoryInfoController.UpdateCustomInfo(loginshopcode, billno,newinfo, out  serrmsg);
                if (result)
                {
                    DialogUtil.Show("更正成功");
                }
                else
                {
                    DialogUtil.Show("更正会员信息失败:"+serrmsg);
                }
            }
        }

        private void ToolMenuRepCard_Click(object sender, EventArgs e)
        {
            InputRepCard();
        }

        /// <summary>
        /// The total-money label, checkbox and base value box are enabled together when RbtHint is
        /// checked and disabled together when it is not.
        /// </summary>
        private void RbtHint_CheckedChanged(object sender, EventArgs e)
        {
            LblTotalMoneyPre.Enabled = ckbTotalDmb.Enabled = RbtHint.Checked;
            TxtTotalDmbBaseV.Enabled = RbtHint.Checked;
        }

        /// <summary>
        /// Runs only for users with the PifaRate special power. The limits default to 10, 0, 10 and
        /// 10. When a row exists for the selected active sale type, its first row supplies the four
        /// values passed to InitFormOffSetinfo.
        /// </summary>
        private void CboSaleOffertInfo_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool haspower = UIForm.Controller.PowerController.IsHasSpecialPower(UIForm.Controller.Enum_SpecialPower.PifaRate);
            if (haspower)
            {
                double bfororderMinOff = 10.0;
                double bfororderMaxOff = 0.0;
                double avgMinOff = 10.0;
                double avgMaxOff = 10.0;

                string activesaletyperec = string.Concat(CboActiveSaleType.SelectedValue);
                if (!string.IsNullOrEmpty(activesaletyperec))
                {
                    string serrmsg;
                    DataTable dt = PifaSaleOffSetController.Get(activesaletyperec, "", out serrmsg);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        DataRow dr = dt.Rows[0];
                        bfororderMinOff = StringConvert.str2double(dr["BforOrder_MinOff"].ToString());
                        bfororderMaxOff = StringConvert.str2double(dr["BforOrder_MaxOff"].ToString());
                        avgMinOff = StringConvert.str2double(dr["Avg_MinOff"].ToString());
                        avgMaxOff = StringConvert.str2double(dr["Avg_MaxOff"].ToString());
                    }
                }
                InitFormOffSetinfo(bfororderMinOff, bfororderMaxOff, avgMinOff, avgMaxOff);
            }
        }

        /// <summary>
        /// The card number and label are reset before the sender check, so they reset even when the
        /// sender is not a Button. The button's Tag holds the sale scope index to select.
        /// </summary>
        private void LblInputCard_Click(object sender, EventArgs e)
        {
            curInputCardNo = string.Empty;
            LblInputCard.Text = "或刷会员卡(&R) :";

            Button o = sender as Button;
            if (o == null)
            {
                return;
            }
            
            CboSaleScope.SelectedIndex = StringConvert.str2int8(string.Concat(o.Tag));

            o.Focus();

            txtVipCode.Focus();
        }

        /// <summary>
        /// Opens the reversal form as a single instance for SaleBillNum. It floats when docking is
        /// off or the form is a fixed dialog, and docks into DockPanel otherwise. Exceptions are
        /// swallowed, and the finally block restores the cursor either way.
        /// </summary>
        private void ToolMenuReverse_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                UIForm.辅助功能.Form_销售单冲单 frmreverse = Utility.SingletonForm<UIForm.辅助功能.Form_销售单冲单>.CreateInstance(MainForm,true);
                frmreverse.Billnum = SaleBillNum;
                if (!SystemConfignamespace.SystemConfig.IsDockingMdi() || frmreverse.FormBorderStyle == FormBorderStyle.FixedDialog)
                {
                    frmreverse.Show();
                    frmreverse.Activate();
                }
                else
                {
                    frmreverse.Show(DockPanel);
                }
            }
            catch (Exception)
            {
                
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }  
        }

        private void IBTCustomCode_Click(object sender, EventArgs e)
        {
            txtVipCode.Focus();
        }
      
        /// <summary>
        /// Single quotes are doubled so a quote in the code stays inside the string literal of the
        /// DataTable.Select filter. When no row of the bound table matches, the user is asked to
        /// open staff info first. Otherwise the first match is copied into the form.
        /// </summary>
        private void CboAdditionalSalesman_MouseClick(object sender, MouseEventArgs e)
        {
            DataTable dt = (DataTable)CboAdditionalSalesman.DataSource;
            if (dt == null)
            {
                return;
            }
            string shoppingcode = string.Concat(CboAdditionalSalesman.SelectedValue);
            DataRow[] dr = dt.Select(string.Format("shoppingcode='{0}'", shoppingcode.Replace("'", "''")));
            if (dr.Length == 0)
            {
                DialogUtil.Show("请先打开员工信息,以便自动加载数据");
                return;
            }
            ReSetFormByPromgressData(dr[0]);
        }

        /// <summary>
        /// Copies each field present in the row's table into its control; a missing column leaves
        /// the control unchanged, except VipCardCode and PromType, which reset to -1 and index 0.
        /// Promotion card code and name are copied only for sale scope index 2 or 3. Any exception
        /// stops the copy partway without a message.
        /// </summary>
        private void ReSetFormByPromgressData(DataRow dr)
        {
            try
            {
                DataTable dt = dr.Table;
                if (dt.Columns.Contains("VipCardCode"))
                {
                    CboVipCardCode.SelectedValue = dr["VipCardCode"].ToString();
                }
                else
                {
                    CboVipCardCode.SelectedValue = -1;
                }
                if (dt.Columns.Contains("PromType"))
                {
                    CbxcyOrder.SelectedIndex = StringConvert.str2int8(dr["PromType"].ToString());
                }
                else
                {
                    CbxcyOrder.SelectedIndex = 0;
                }
                if (dt.Columns.Contains("PromoterName"))
                {
                    CboPromoterName.SelectedValue = dr["PromoterName"].ToString();
                }
                if (dt.Columns.Contains("DzSaleMode"))
                {
                    CbxdzOrder.SelectedValue = dr["DzSaleMode"].ToString();
                }
                if (dt.Columns.Contains("RationCode"))
                {
                    CboRationCode.SelectedValue = dr["RationCode"].ToString();
                }
                if (dt.Columns.Contains("IDCardCode"))
                {
                    CboCertificateTypeID.SelectedValue = dr["IDCardCode"].ToString();
                }
                if (dt.Columns.Contains("IDCardNo"))
                {
                    TxtCertificateID.Text = dr["IDCardNo"].ToString();
                }
                if (CboSaleScope.SelectedIndex == 2)
                {
                    if (dt.Columns.Contains("PromCardCode"))
                    {
                        TxtFansEntityCode.Text = dr["PromCardCode"].ToString();
                    }
                    if (dt.Columns.Contains("PromCardName"))
                    {
                        TxtFansEntityName.Text = dr["PromCardName"].ToString();
                    }
                }
                else if (CboSaleScope.SelectedIndex == 3)
                {
                    if (dt.Columns.Contains("PromCardCode"))
                    {
                        TxtFansEntityCode.Text = dr["PromCardCode"].ToString();
                    }
                    if (dt.Columns.Contains("PromCardName"))
                    {
                        TxtFansEntityName.Text = dr["PromCardName"].ToString();
                    }
                }
                if (dt.Columns.Contains("SalePriceRatio"))
                {
                    MtbSalePriceRatio.Text = StringConvert.str2double(dr["SalePriceRatio"].ToString()).ToString("0.00");
                }
                if (dt.Columns.Contains("FansType"))
                {
                    // FansType "0000" selects the staff (翻包) mode. Any other value selects the
                    // member-card mode and shows the sale price ratio already formatted above as
                    // the fans discount.
                    if (dr["FansType"].ToString() == "0000")
                    {
                        BtnFansInfo.Text = "员工信息(翻包)";
                        BtnFansInfo.Tag = "0000";
                        CboFansScope.SelectedIndex = 0;
                    }
                    else
                    {
                        BtnFansInfo.Text = "会员卡信息(检查)";
                        BtnFansInfo.Tag = "0001";
                        LblFansDiscount.Text = MtbSalePriceRatio.Text;
                        CboFansScope.SelectedIndex = 1;
                    }
                }
                string tag;
                if (dt.Columns.Contains("SaleOffertInfo"))
                {
                    tag = dr["SaleOffertInfo"].ToString();
                    MtbSaleOffert.Tag = tag;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Loads CustomerNameList again and rebinds the additional salesman combo to it.
        /// </summary>
        private void SearchBtnType_Click(object sender, EventArgs e)
        {
            sourceUtil.GetDataSourceHelper("CustomerNameList", true);
            sourceUtil.SetList(CboAdditionalSalesman, "CustomerNameList", -1, false, false);
        }

        /// <summary>
        /// On OK, the rows selected in the old-material list are bound as old-material detail. If
        /// that form reports Dirty, whether or not OK was chosen, the customer name list is
        /// reloaded the same way SearchBtnType_Click does it.
        /// </summary>
        private void ToolMenuBrokenIn_Click(object sender, EventArgs e)
        {
            UIForm.日常业务.Form_常用旧料列表查询 frmold = new UIForm.日常业务.Form_常用旧料列表查询(MainForm);
            if (frmold.ShowDialog() == DialogResult.OK)
            {
                BindOldMaterialDetail(frmold.CurSelectedRows);
            }
            if (frmold.Dirty)
            {
                sourceUtil.GetDataSourceHelper("CustomerNameList", true);
                sourceUtil.SetList(CboAdditionalSalesman, "CustomerNameList", -1, false, false);
            }
        }
    }
}
