/*
 * Implements part of the sales form: recalling held orders, reopening a selected line for editing,
 * recomputing the whole order under a discount, and checking the order before it is saved. All of
 * it reads and writes the rows of dataGridView, where each column cell holds a value and the
 * saletype cell's Tag holds the line's sale-type code. GuaDan_num counts held orders, and the
 * hold/recall button captions follow it. Editing a line and applying a whole-order discount both
 * first fold any positive round-off in txtRoundOff into the total through zdlouzhel, so the later
 * totals start from a single figure.
 */
using System;
using System.Data;
using System.Windows.Forms;

using Utility;
using RemoteClassAgent;
using SystemConfignamespace;
using SystemDicts;
using UIForm.对话框;


namespace UIForm
{
    public partial class Form_商品销售 : BaseForm
    {
		/// <summary>
        /// 调单
        /// </summary>
        void _mtdTabChange(object sender, EventArgs e)
        {
			// With no held orders there is nothing to recall, so the method stops before touching
			// the grid.
			if (GuaDan_num == 0)
				{
                DialogUtil.Show("没有挂单的信息可以被检索", "出错提示");
					return;
				}

                // Recalling replaces the grid. The confirm dialog defaults to its second button
                // (No), so pressing Enter keeps the current entry.
                if (dataGridView.Rows.Count > 0)
                {
                    if (MessageBox.Show("调取挂单会覆盖当前录入的信息，是否继续？", "出错提示", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button2) == DialogResult.No)
                        return;
                }

			   // With exactly one held order, the grid is cleared and that order is bound back
			   // whole. No selection dialog opens.
			   if (GuaDan_num == 1)
			   {
				   // Rows are cleared and NotLink is called before RestoreHangBill refills the
				   // grid, so recalled lines are not added to the old ones. The counter gold price
				   // is then reloaded for the restored order.
				   dataGridView.Rows.Clear();  
				   NotLink();
                   RestoreHangBill();
                   getCounterGoldPrice();
				   GuaDan_num--;
                   if (GuaDan_num == 0)
                   {
                       btn_GuaDan_begin.Text = "挂单";
                       btn_GuaDan_detail.Text = "调单";
                   }
				   return;
			   }
			// With two or more held orders, the dialog receives this form so the user can pick
			// which order to recall. Only a Yes result changes anything.
			日常业务.Form_商品销售_调单 newWindow = new 日常业务.Form_商品销售_调单( this); 
			if(newWindow.ShowDialog() == DialogResult.Yes)
			{
				dataGridView.Rows.Clear();     
				NotLink();
				// Only the rows the dialog selected from dt_GuaDan are bound. The two literal
				// arguments are passed as they stand.
				BindGridInfo(dt_GuaDan, newWindow.CurSelectedRows, false, 1);	     
				// The captions show the remaining count. For example, 3 held orders become 2 after
				// a recall, giving "挂单(2)" and "调单(2)". At 0 the captions revert to plain text.
				GuaDan_num--;
                if (GuaDan_num == 0)
                {
                    btn_GuaDan_begin.Text = "挂单";
                    btn_GuaDan_detail.Text = "调单";
                }
                else
                {
                    btn_GuaDan_begin.Text = string.Format("挂单({0})", GuaDan_num);
                    btn_GuaDan_detail.Text = string.Format("调单({0})", GuaDan_num);
                }
           }
        }

        //判断整单是否打折
        bool louZDzk()
        {
            // Only a positive round-off counts as an order-level discount. A zero or negative
            // value returns false.
            if (StringConvert.str2double(txtRoundOff.Text) > 0.0)
                return true;

            return false;
        }

        //楼整单转折扣
        void zdlouzhel()
        {
            // Adds the round-off back onto the real total and clears it. For example, a total of
            // 980 with a round-off of 20 becomes 1000 after formatting through ToMoney4Yuan. Later
            // per-line recalculations then no longer carry a separate round-off.
            double zonge = StringConvert.str2double(txtTotalRealMoney.Text.ToString()) + StringConvert.str2double(txtRoundOff.Text);
            txtTotalRealMoney.Text = SystemConfig.ToMoney4Yuan(zonge, "f2");
            txtRoundOff.Text = "";
        }

        /// <summary>
        /// 修改造型信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		void _mtbxgClick(object sender, EventArgs e)
        {
            // Does nothing when the grid is empty or no cell is current, since the row index comes
            // from CurrentCell.
            if (dataGridView.Rows.Count == 0 || dataGridView.CurrentCell == null)
                return;
            string waretypecode = "" + dataGridView.Rows[dataGridView.CurrentCell.RowIndex].Cells[waretype.Index].Value;
            // Lines whose waretype is 3 skip the round-off check. Every other line asks before
            // folding the round-off into the total, and declining aborts the edit.
            if (StringConvert.str2int8(waretypecode) != 3)
            {
                if (louZDzk())
                {
                    if (MessageBox.Show("该操作会前把楼整单转折扣，是否继续？", "出错提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                        return;
                    zdlouzhel();
                }
            }
            int curRow = dataGridView.CurrentCell.RowIndex;
            string rowtype = "" + dataGridView.Rows[curRow].Cells[saletype.Index].Tag;
            // Gold lines (saletype Tag "0" or "1") are edited on a fitting tab, not in a dialog.
            // The tab is switched first, and then showGoldData copies the row into that tab's
            // controls.
            if (rowtype == "0")
            {
                _mtdToFittingTab(tbxFitting, e);
				showGoldData(curRow);
                return;
            }
            if (rowtype == "1")
            {
                _mtdToFittingTab(tbxFitting2, e);
                showGoldData(curRow);
                return;
            }     
            // Other line types open the modal edit dialog with this form. After the dialog closes,
            // its RateSigner is copied into txtSignerR whatever the dialog result.
            UIForm.日常业务.Form_商品销售_修改 newWin = new UIForm.日常业务.Form_商品销售_修改(this);
            newWin.ShowDialog();
            txtSignerR.Text = newWin.RateSigner;      
						
        }

        //展示金
		void showGoldData(int currow)
		{
            // m_Warecode keeps the edited row's ware code. The combo boxes are driven by
            // SelectedValue from the row's codes, and the two index-based combos take their index
            // from salepricemode and salefeeunit.
            DataGridViewRow curInfo = dataGridView.Rows[currow];
            m_Warecode = "" + curInfo.Cells[warecode.Index].Value;        
            cbx_saleType.Text = "黄金"; 
            cbxCounterCode.SelectedValue = "" + curInfo.Cells[countername.Index].Tag;
            cbxClassCode.SelectedValue = "" + curInfo.Cells[classcode.Index].Value;
            cbbGoldRateType.SelectedIndex = StringConvert.str2int8("" + curInfo.Cells[salepricemode.Index].Value);
            cbxGoldCode.SelectedValue = "" + curInfo.Cells[goldcode.Index].Value;
            cbxStyleCode.SelectedValue = "" + curInfo.Cells[stylecode.Index].Value;        
            cbxStone.SelectedValue = "" + curInfo.Cells[stonecode.Index].Value;
            txtgoldchi.Text = "" + curInfo.Cells[rate.Index].Tag;
            txtRemark.Text = "" + curInfo.Cells[remark.Index].Value;
            // When multiflag is "0", weight and unit price are shown and the sale price is
            // derived. For example, a unit price of 450 with a rate Tag of 9.5 gives 450 × 9.5 /
            // 10 = 427.50.
            if ("" + curInfo.Cells[multiflag.Index].Value == "0")
            {
                txtGoldWeight.Text = "" + curInfo.Cells[weight.Index].Value;
                txtAmountOne.Text = "" + curInfo.Cells[salepriceone.Index].Value;
                double price = StringConvert.str2double(txtAmountOne.Text) * StringConvert.str2double(txtgoldchi.Text) / 10;
                txtSalePrice.Text = price.ToString("f2");
            }
            else
            {
                // Otherwise the unit-price box shows the oldweight column. Where the weight value
                // and the "黄金重量" label go depends on whether saletype Tag is "0". The gold price
                // goes to txtLowPrice1 or txtLowPrice2.
                txtAmountOne.Text = "" + curInfo.Cells[oldweight.Index].Value;
                string goldtype = "" + curInfo.Cells[saletype.Index].Tag;
                if (goldtype == "0")
                {
                    txtLowCurency1.Text = "黄金重量";
                    txtLowWeight1.Text = "" + curInfo.Cells[weight.Index].Value;
                    txtLowPrice1.Text = "" + curInfo.Cells[salegoldprice.Index].Value;
                }
                else
                {
                    txtLowCurency1.Text = "" + curInfo.Cells[weight.Index].Value;
                    txtLowWeight1.Text = "黄金重量";
                    txtLowPrice2.Text = "" + curInfo.Cells[salegoldprice.Index].Value;
                }
			    txtSalePrice.Text = "" + curInfo.Cells[salepriceone.Index].Value;

            }
			txtTotalPrice.Text = "" + curInfo.Cells[amount.Index].Value;
            txtLaborCost.Text = "" + curInfo.Cells[fee.Index].Value;
            txtLaborCost2.Text = "" + curInfo.Cells[fee2.Index].Value;
			cbxFeeType.SelectedIndex = StringConvert.str2int8("" + curInfo.Cells[salefeeunit.Index].Value);
		}

        /// <summary>
        /// A double-click first runs the same edit path as the edit button, with null sender and
        /// args.
        /// </summary>
        void dataGridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            _mtbxgClick(null, null);
            dataGridView_CellDoubleClick(sender, (EventArgs)e);
        }

		/// <summary>
		/// Recomputes every row and the order totals from the discount dialog's values. Rates are
		/// on a 10-point scale, so 8 means 80% and 10 leaves an amount unchanged. A GoldRate of 0
		/// keeps each row's own oldgoldprice.
		/// </summary>
		void checkPortsData(double RetailMade, double GoldRate, double LabCharRate, double LabCharRate2)  //修改整单折扣
		{
			double realmoney_all = 0;
			double labcost_all = 0;
			double labcost2_all = 0;
			double disformoney = 0;
			double labcost = 0;
			double labcost2 = 0;
			double oLabcost,oLabcost2,LabcostRate,goldprice,lostRate,recprice;
			string curcurrency;
			byte typeFlag;
			for (int i = 0; i < dataGridView.Rows.Count; i++)
			{
                double onerealmoney = 0;
				string pmode = "" + dataGridView.Rows[i].Cells[salepricemode.Index].Value;
				typeFlag = StringConvert.str2int8("" + dataGridView.Rows[i].Cells[saletype.Index].Tag);
				// Return lines (type 4) add their fee, fee2, real money and list price as
				// negatives to every running total, and none of their cells are rewritten.
				if (typeFlag == 4)  //退货商品不受折扣影响
				{
					labcost = 0 - StringConvert.str2double("" + dataGridView.Rows[i].Cells[fee.Index].Value);
					labcost2 = 0 - StringConvert.str2double("" + dataGridView.Rows[i].Cells[fee2.Index].Value);
					labcost_all += labcost;
					labcost2_all += labcost2;
					onerealmoney = 0 - StringConvert.str2double("" + dataGridView.Rows[i].Cells[realmoney.Index].Value);
					realmoney_all += onerealmoney;
					disformoney += 0 - StringConvert.str2double("" + dataGridView.Rows[i].Cells[salepriceone.Index].Value);
					continue;
				}	
				// Per-gram labour comes from oldfee / weight, or 0 when weight is 0. For example,
				// oldfee 50 over 10 g gives 5 per gram, and LabCharRate 8 scales it to 4.
				if (pmode == "0")       // 金价
				{
					double goodsweight = StringConvert.str2double("" + dataGridView.Rows[i].Cells[weight.Index].Value);
					int countnum = (int)StringConvert.str2double("" + dataGridView.Rows[i].Cells[amount.Index].Value);
					oLabcost = StringConvert.str2double("" + dataGridView.Rows[i].Cells[oldfee.Index].Value);
                    LabcostRate = 0;
                    if (goodsweight != 0)
                    {
                        LabcostRate = oLabcost / goodsweight;
                    }
                    else
                    {
                        LabcostRate = 0;
                    }

					oLabcost2 = StringConvert.str2double("" + dataGridView.Rows[i].Cells[oldfee2.Index].Value);
					recprice = StringConvert.str2double("" + dataGridView.Rows[i].Cells[salepriceone.Index].Value);
					goldprice = StringConvert.str2double("" + dataGridView.Rows[i].Cells[oldgoldprice.Index].Value);
					double goldpricecopy;
					if (GoldRate == 0)
						goldpricecopy = goldprice;
					else
						goldpricecopy = GoldRate;
					dataGridView.Rows[i].Cells[salegoldprice.Index].Value = goldpricecopy.ToString( "f2" );

					lostRate = StringConvert.str2double("" + dataGridView.Rows[i].Cells[lostrate.Index].Value);
					curcurrency = "" + dataGridView.Rows[i].Cells[salefeeunit.Index].Value;
					// With fee unit "0", labour is charged per gram. For example, 10 g × 1.02 ×
					// 400 gold + 10 × 4 + fee2 = 4120 + fee2, and fee becomes 40. Otherwise the
					// scaled rate is added once as a flat amount, and fee keeps oldfee.
					if (curcurrency == "0")    // 工费计价
					{
						LabcostRate = LabcostRate * LabCharRate / 10;
						oLabcost2 = oLabcost2 * LabCharRate2 / 10;
						onerealmoney = (goodsweight * (1 + lostRate) * goldpricecopy) + (goodsweight * LabcostRate) + oLabcost2;
						oLabcost = goodsweight * LabcostRate;
					}
					else
					{
						LabcostRate = LabcostRate * LabCharRate / 10;
						oLabcost2 = oLabcost2 * LabCharRate2 / 10;
						onerealmoney = (goodsweight * (1 + lostRate) * goldpricecopy) + LabcostRate + oLabcost2;
					}
					labcost_all += oLabcost;
					labcost2_all += oLabcost2;
					dataGridView.Rows[i].Cells[fee.Index].Value = oLabcost.ToString("f2");
                    dataGridView.Rows[i].Cells[fee2.Index].Value = oLabcost2.ToString("f2");
					SystemConfig.ToMoney4Yuan(ref onerealmoney);		
					dataGridView.Rows[i].Cells[realmoney.Index].Value = onerealmoney.ToString("f2");
					// The row's new rate is realmoney / list price × 10. For example, 4120 against
					// 4500 stores 9.16.
					double newrate = onerealmoney / recprice * 10;
					dataGridView.Rows[i].Cells[rate.Index].Value = newrate.ToString("f2");

				}
                else if (pmode == "1")  //定额          
                {
                    oLabcost2 = StringConvert.str2double("" + dataGridView.Rows[i].Cells[fee2.Index].Value);
                    // Fixed-amount lines only scale the list price. For example, 1000 × 8.5 / 10 =
                    // 850. Their fee2 is counted unchanged, and their fee is not added to the
                    // labour total.
                    onerealmoney = StringConvert.str2double("" + dataGridView.Rows[i].Cells[salepriceone.Index].Value) * (RetailMade / 10);
                    SystemConfig.ToMoney4Yuan(ref onerealmoney);
                    dataGridView.Rows[i].Cells[realmoney.Index].Value = onerealmoney.ToString("f2");
                    dataGridView.Rows[i].Cells[rate.Index].Value = RetailMade.ToString("f2");
                    labcost2_all += oLabcost2;
                }
                else if (pmode == "2")  //固定价
                {
					double goodsweight = StringConvert.str2double("" + dataGridView.Rows[i].Cells[weight.Index].Value);
					recprice = StringConvert.str2double("" + dataGridView.Rows[i].Cells[salepriceone.Index].Value);
					goldprice = StringConvert.str2double("" + dataGridView.Rows[i].Cells[oldgoldprice.Index].Value);
                    double goldpricecopy;
                    if (GoldRate == 0)
                        goldpricecopy = goldprice;
                    else
                        goldpricecopy = GoldRate;
                    dataGridView.Rows[i].Cells[salegoldprice.Index].Value = goldpricecopy.ToString("f2");
					lostRate = StringConvert.str2double("" + dataGridView.Rows[i].Cells[lostrate.Index].Value);

					// Fixed-price lines reprice only the gold part. The current fee and fee2
					// cells, the fcsaleprice and the totalotherprice are summed as they stand,
					// with no labour rates applied.
					double goldsaleprice = goodsweight * (1 + lostRate) * goldpricecopy;

					double fcprice = StringConvert.str2double("" + dataGridView.Rows[i].Cells[fcsaleprice.Index].Value);

					double totalprice = StringConvert.str2double("" + dataGridView.Rows[i].Cells[totalotherprice.Index].Value);

					oLabcost = StringConvert.str2double("" + dataGridView.Rows[i].Cells[fee.Index].Value);
					oLabcost2 = StringConvert.str2double("" + dataGridView.Rows[i].Cells[fee2.Index].Value);

					labcost_all += oLabcost; 
					labcost2_all += oLabcost2;
					onerealmoney = goldsaleprice + fcprice + oLabcost + oLabcost2 + totalprice;

					SystemConfig.ToMoney4Yuan(ref onerealmoney);
					dataGridView.Rows[i].Cells[realmoney.Index].Value = onerealmoney.ToString("f2");

                    double newrate = onerealmoney / recprice * 10;
					dataGridView.Rows[i].Cells[rate.Index].Value = newrate.ToString("f2");    
                }
				// Every non-return line adds its recomputed real money and its list price, so the
				// two sums can be compared after the loop.
				realmoney_all += onerealmoney;
				disformoney += StringConvert.str2double2("" + dataGridView.Rows[i].Cells[salepriceone.Index].Value);
			}

			// The total before the allowance is kept, so that the total-discount figure is taken
			// from the list sum and the real sum before txtDisRMoney is subtracted.
			double temprealmoney = realmoney_all;

			realmoney_all -= StringConvert.str2double(txtDisRMoney.Text); //折让

            txtTotalRealMoney.Text = SystemConfig.ToMoney4Yuan(realmoney_all, "f2");     //实收金额
			txtTotalFee.Text = SystemConfig.ToMoney4Yuan(labcost_all, "f2");       //补工费        
            txtTotalFee2.Text = SystemConfig.ToMoney4Yuan(labcost2_all, "f2");     //批发工费
            // The total discount is produced by StringConvert.Diff from the list-price sum and the
            // pre-allowance real total.
            txtTotalDisRMoney.Text = SystemConfig.ToMoney4Yuan(StringConvert.Diff(disformoney, temprealmoney), "f2");  //总折让    
		}


        //修改整单折扣
		void _mtdTuikuang(object sender, EventArgs e)
        {
			// Needs at least one row. Access also requires a loaded rights table whose first row's
			// tuikuang2 is not "N".
			if (dataGridView.Rows.Count == 0)
			{
                return;
			}
            if (cur_right_dt == null || cur_right_dt.Rows[0]["tuikuang2"].ToString() == "N")  //不能修改整单折扣
			{
                // The refusal message depends on SystemConfig.unittype, and the text for "FGS"
                // differs from the others.
                if (SystemConfig.unittype == "FGS")
                    DialogUtil.Show("没有整单折扣权限，无法进行该操作","出错提示");
                else
                    DialogUtil.Show("请让【销售点】开通【退货协议款】功能给该员工","出错提示");
               return;
            }
            // The round-off is folded first, so the discount is applied to a total that already
            // includes it.
            if (louZDzk())
            {
                if (MessageBox.Show("该操作会前把楼整单转折扣，是否继续？", "出错提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    return;
                zdlouzhel();
            }
            DialogResult dret;
            UIForm.日常业务.Form_商品销售_整单折扣 newWin = new UIForm.日常业务.Form_商品销售_整单折扣();
			dret = newWin.ShowDialog();
			if (dret == DialogResult.OK)
			{
				// Only an OK result applies the dialog's rate, gold price, fee rate and fee2 rate.
				// Any other result leaves the grid unchanged.
				checkPortsData(newWin.Rate,newWin.GoldPrice,newWin.FeeRate,newWin.Fee2Rate);
			}
        }

		/// <summary>
		/// Validates the order before it is saved and returns false at the first refusal. Some
		/// checks only warn and let the user continue with Yes.
		/// </summary>
		bool checkEnter()
		{
            DateTime nowtime = DateTime.Now;
            string curdate = nowtime.ToString("yyyy-MM-dd");
            string setdate = dtpSaleDate.Value.ToString("yyyy-MM-dd");
            int diffday = CommonUtil.DateDiff(dtpSaleDate.Value, DateTime.Now);
            // A negative day difference always asks for confirmation. A positive one asks only
            // when the pre-entry option is unchecked. Anything other than Yes aborts.
            if ((!rbn_preenter.Checked && diffday > 0) || diffday < 0)   //日期与当前不同                   
            {

                if (MessageBox.Show("当前日期" + curdate + "与销售日期[" + setdate + "]不符，请确认，是否继续操作？", "警告",
                                     MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    return false;
            }
            
            if (dataGridView.Rows.Count == 0)    //销售'实物金'
            {                
                DialogUtil.Show("还没有进行任何销售，操作失败","出错提示");
                return false;
            }

            string username = cboClerk.Text;

            if (string.IsNullOrEmpty(username))
            {                 
                DialogUtil.Show("没有填写营业员");
                cboClerk.Focus();
                return false;
            }

            // goldType is set when any row has code "1". inventoryType records the last row seen
            // with code "2" (value 1) or code "4" (value 2).
            byte goldType = 0, inventoryType = 0;
            string curstyle  = "销售";
            for (int i = 0; i < dataGridView.Rows.Count; i++)
            {                
                // A row with a null Tag reuses the previous row's code, because curstyle is not
                // reset inside the loop.
                if (dataGridView.Rows[i].Cells[saletype.Index].Tag != null)
                    curstyle = dataGridView.Rows[i].Cells[saletype.Index].Tag.ToString();
                if (curstyle == "1")     //黄金
                {
                    goldType = 1;
                } 
                else if (curstyle == "2")  //库存品
                {
                    inventoryType = 1;
                }
                else if (curstyle == "4")  //退货
                {
                    inventoryType = 2;
                }
                // Every line except gold and return lines must have a nonzero quantity. The
                // quantity is truncated to int, so 0.5 counts as 0.
                if (curstyle != "1" && curstyle != "4")
                {
                    int curNum = (int)StringConvert.str2double(dataGridView.Rows[i].Cells[amount.Index].Value.ToString());
                    if (curNum == 0)
                    {
                        DialogUtil.Show(string.Format("第{0}行数  量为0，无法录入", i + 1), "出错提示");
                        return false;
                    }               
                    if (curstyle == "0" || curstyle == "2" || curstyle == "5")
                    {
                        int typeFlag = StringConvert.str2int32(dataGridView.Rows[i].Cells[waretype.Index].Value.ToString());
                        string curWarecode = dataGridView.Rows[i].Cells[warecode.Index].Value.ToString();
                        string multiflag = "" + dataGridView.Rows[i].Cells[countername.Index].Tag;
                        DataTable taga = null;
                        string errmsg = "";

                        // Stock lookup by waretype. Codes up to 1 query GetRetailBarCode with
                        // warecode, the countername Tag and the quantity joined by delimStr. Code
                        // 2 queries GetCommBarCode with warecode and quantity. Other codes skip
                        // the lookup.
                        if (typeFlag <= 1)
                           taga = LocalRPCProxyer.GetRPC("GetRetailBarCode", curWarecode + delimStr + multiflag + delimStr + curNum, out errmsg);
                        else if(typeFlag == 2)
                           taga = LocalRPCProxyer.GetRPC("GetCommBarCode", curWarecode + delimStr + curNum, out errmsg);
                        else
                           continue;
                      
                        // A null or empty result only warns, and the user may continue.
                        if (taga == null || taga.Rows.Count <= 0)
                        {
                            if(MessageBox.Show("第" + (i + 1) + "行商品条码"+curWarecode+"编码错误，库存中不存在，是否继续操作？","提示", MessageBoxButtons.YesNo,MessageBoxIcon.Warning)!=DialogResult.Yes)
                                return false;
                        }
                    }
                }
            }

			// Order matters in the final check. For example, rows coded [2, 4] end with
			// inventoryType 2 and pass, while [4, 2] ends with 1 and, with no gold row, is
			// rejected.
			if(goldType == 1 && inventoryType ==0)
			{
                DialogUtil.Show("销售的都是黄金，不能销售实物，操作失败", "出错提示");
                return false;
			}
			if(goldType == 0 && inventoryType == 1)
			{
                DialogUtil.Show("销售的都是实物，不能销售黄金，操作失败", "出错提示");
                return false;
			}
            return true;
		}
    }
}
