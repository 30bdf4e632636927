/*
 * Recalculates the sale-entry text boxes whenever an input changes. RecalculateByWeight and
 * RecalculateByQuantity first reformat the TextBox that raised the event and turn txtFlowDiscount
 * into a discount factor. They then branch on cboEntrySaleType (index 2 or 3), cboEntryPriceMode
 * and cboEntryFeeUnit to write the weight, fee and amount boxes. NetContent_Changed forwards to
 * the weight path, and TotalAmount_Changed works backwards from the total in txtEntryFee to a unit
 * fee. All state lives in the form's controls, and later steps read values that earlier steps have
 * just written, so the order of writes matters. SelectAssistantClerk edits the two assistant clerk
 * boxes through a dialog, and GetWeighedGoodsWeight totals the weight column of weight-priced grid
 * rows.
 */
using System;
using System.Windows.Forms;
using Utility;
using SystemConfignamespace;
using System.Runtime.CompilerServices;
namespace UIForm
{
    public partial class Form_商品销售 : 对话框.BaseForm
    {
        /// <summary>
        /// 按重重量/金额
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
		private void RecalculateByWeight(Object a, System.EventArgs b)
        {
            #region "格式化"
            // Only a TextBox sender is reformatted. When a combo box or any other control raises
            // the event, the text boxes keep their current text and only the recalculation runs.
            if (a is TextBox)
            {
                TextBox txt = a as TextBox;

                // The three weight boxes use SystemConfig.WeightFormat. Every other box is rounded
                // to two decimals, so "3.456" becomes "3.46".
                if (txt == aCAsgzCjXrS || txt == txtExtraWeight || txt == txtEntryWeight)
                {
                    txt.Text = StringConvert.str2double(txt.Text.Trim()).ToString(SystemConfig.WeightFormat);
                }
                else
                {
                    txt.Text = StringConvert.str2double(txt.Text.Trim()).ToString("f2");
                }
            }
            #endregion
            
			// The flow discount is entered on a scale of ten and turned into a factor, so "8.5"
			// gives 0.85. Values above ten are capped at 1, so the discount never raises a weight
			// or price. There is no lower bound.
			double discount = StringConvert.str2double(txtFlowDiscount.Text.Trim()) / 10;
			if (discount > 1)
			{
				discount = 1;
			}
			// Only sale types at index 2 and 3 are recalculated. Any other selection leaves the
			// fields as they were after formatting.
			if (this.cboEntrySaleType.SelectedIndex == 2)
			{
				if (this.cboEntryPriceMode.SelectedIndex == 0)
				{
					double price = 0;
					double weight = 0;
					// Example: aCAsgzCjXrS of 10 with discount 0.9 gives weight 9. That weight is
					// written to txtEntryWeight before the fee is computed.
					weight = StringConvert.str2double(aCAsgzCjXrS.Text.Trim()) * discount;	//重量=重量*商品折扣
                    txtEntryWeight.Text = weight.ToString(SystemConfig.WeightFormat);

					if (this.cboEntryFeeUnit.SelectedIndex == 0)
					{
						// In weight mode the fee is read from the text just written to
						// txtEntryWeight. It therefore uses the weight after rounding to
						// WeightFormat, not the raw product.
						if (Convert.ToString(wYMsgPeGUFL.Tag) == SystemConfig.SalePriceModeWeight)
						{
							price = StringConvert.str2double(txtEntryWeight.Text) * StringConvert.str2double(this.txtEntryUnitFee.Text.Trim());
						}
						else
						{
							price = weight * StringConvert.str2double(this.txtEntryUnitFee.Text.Trim());
						}

					}
					else
					{
						// With any fee unit other than index 0, the unit fee is charged once and
						// scaled only by the discount. A unit fee of 50 with discount 0.8 gives
						// 40.
						price = discount * StringConvert.str2double(this.txtEntryUnitFee.Text.Trim());
					}
					// The amount is the main weight times txtEntryGramPrice, plus the extra weight
					// times its own gram price. For example, 9 × 5 + 1 × 3 = 48.
					double amount = weight * StringConvert.str2double(this.txtEntryGramPrice.Text.Trim()) + StringConvert.str2double(this.txtExtraWeight.Text.Trim()) * StringConvert.str2double(txtExtraGramPrice.Text.Trim());

					double payAmount = amount;

					txtEntryFee.Text = SystemConfig.ToMoney4Yuan(price, "f2");
					IjPsCwLV1uI.Text = SystemConfig.ToMoney4Yuan(payAmount, "f2");
					YYesCYk3kDv.Text = SystemConfig.ToMoney4Yuan(amount, "f2");
				}
				else if (this.cboEntryPriceMode.SelectedIndex == 1)
				{
					// In price mode 1 the amount box simply mirrors aCAsgzCjXrS, and the net
					// content is read back from that box.
					this.YYesCYk3kDv.Text = this.aCAsgzCjXrS.Text.Trim();
					double netContent = StringConvert.str2double(YYesCYk3kDv.Text.Trim());
					// The amount to pay is the net content after discount, minus the value in
					// txtEntryFee2 and minus the total currently shown, so the total must already
					// be set before this runs.
					double payAmount = netContent * discount - StringConvert.str2double(this.txtEntryFee2.Text.Trim()) - StringConvert.str2double(this.txtEntryFee.Text.Trim());

					this.IjPsCwLV1uI.Text = SystemConfig.ToMoney4Yuan(payAmount, "f2");

				}
			}
			else if (this.cboEntrySaleType.SelectedIndex == 3)
			{
				if (this.cboEntryPriceMode.SelectedIndex == 0)
				{
					// For sale type 3 the discounted weight is treated as extra weight. It goes to
					// txtExtraWeight and is priced with txtExtraGramPrice only; txtEntryGramPrice
					// is not used.
					double weight = StringConvert.str2double(aCAsgzCjXrS.Text.Trim()) * discount;

					double price = 0;
					if (this.cboEntryFeeUnit.SelectedIndex == 0)
					{
						price = weight * StringConvert.str2double(this.txtEntryUnitFee.Text.Trim());
					}
					else
					{
						price = discount * StringConvert.str2double(this.txtEntryUnitFee.Text.Trim());
					}

					double amount = weight * StringConvert.str2double(txtExtraGramPrice.Text.Trim());
					double payAmount = weight * StringConvert.str2double(txtExtraGramPrice.Text.Trim());

					this.IjPsCwLV1uI.Text = SystemConfig.ToMoney4Yuan(payAmount, "f2");
					this.txtEntryFee.Text = SystemConfig.ToMoney4Yuan(price, "f2");

					this.txtExtraWeight.Text = weight.ToString(SystemConfig.WeightFormat);

					this.YYesCYk3kDv.Text = SystemConfig.ToMoney4Yuan(amount, "f2");
				}
				else if (this.cboEntryPriceMode.SelectedIndex == 1)
				{
					this.YYesCYk3kDv.Text = aCAsgzCjXrS.Text.Trim();

					double netContent = StringConvert.str2double(YYesCYk3kDv.Text.Trim());
					double price = discount * StringConvert.str2double(this.txtEntryUnitFee.Text.Trim());
					this.txtEntryFee.Text = SystemConfig.ToMoney4Yuan(price, "f2");
					double payAmount = netContent * discount;

					// Unlike the other branches, this result is formatted with plain "f2" instead
					// of SystemConfig.ToMoney4Yuan.
					IjPsCwLV1uI.Text = payAmount.ToString("f2");//格式化
				}
			}
        }

        /// <summary>
        /// 按商品数量
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
		private void RecalculateByQuantity(Object a, System.EventArgs b)
        {
            #region "格式化"
            // The same formatting rule as in RecalculateByWeight applies: weight boxes use
            // WeightFormat, and all others get two decimals.
            if (a is TextBox)
            {
                TextBox txt = a as TextBox;

                if (txt == aCAsgzCjXrS || txt == txtExtraWeight || txt == txtEntryWeight)
                {
                    txt.Text = StringConvert.str2double(txt.Text.Trim()).ToString(SystemConfig.WeightFormat);
                }
                else
                {
                    txt.Text = StringConvert.str2double(txt.Text.Trim()).ToString("f2");
                }
            }
            #endregion

			double discount = StringConvert.str2double(txtFlowDiscount.Text.Trim()) / 10;
			if (discount > 1)
			{
				discount = 1;
			}
			if (this.cboEntrySaleType.SelectedIndex == 2)
			{
				if (this.cboEntryPriceMode.SelectedIndex == 0)
				{
					double visualAmount = 0;
					double actualWeight = 0;
					double netWeight = 0;
					double weight = 0;
					// Tv5sqOAAK0b fills visualAmount and actualWeight through ref parameters. Its
					// return value selects the branch: 1, 0, or any other value, which falls back
					// to the plain discounted weight.
					byte calcResult = Tv5sqOAAK0b(ref visualAmount, ref actualWeight);
					if (calcResult == 1)//可以计算计重商品
					{
						double salePrice = StringConvert.str2double(txtEntryGramPrice.Text);
						// If txtEntryGramPrice is zero, this block is skipped. Weight and
						// netWeight then stay 0, and txtExtraWeight keeps its previous text for
						// the amount computed below.
						if (salePrice != 0)
						{
							IjPsCwLV1uI.Text = SystemConfig.ToMoney4Yuan(visualAmount, "f2");

							// When txtEntryWeight's Tag equals SystemConfig.SW03001, a weight
							// already typed in is kept. Only a zero weight is replaced by the
							// discounted net content.
							if (Convert.ToString(txtEntryWeight.Tag) == SystemConfig.SW03001)
							{
								weight = StringConvert.str2double(txtEntryWeight.Text);

								if (weight == 0)
								{
									weight = StringConvert.str2double(this.aCAsgzCjXrS.Text.Trim()) * discount;
									this.txtEntryWeight.Text = weight.ToString(SystemConfig.WeightFormat);
								}
							}
							else
							{
								weight = StringConvert.str2double(this.aCAsgzCjXrS.Text.Trim()) * discount;	//重量=重量*商品折扣
								this.txtEntryWeight.Text = weight.ToString(SystemConfig.WeightFormat);

							}
							netWeight = StringConvert.str2double(this.aCAsgzCjXrS.Text.Trim()) * discount;	//重量=重量*商品折扣

							// Any net weight beyond the entered weight becomes extra weight,
							// priced separately. Net 9 with entered 7 puts 2 in txtExtraWeight and
							// enables txtExtraGramPrice. Otherwise the extra weight is reset to
							// "0" and its price box is disabled.
							if (netWeight > weight)
							{
								txtExtraWeight.Enabled = false;
								txtExtraGramPrice.Enabled = true;
								txtExtraWeight.Text = StringConvert.Diff(netWeight, weight).ToString(SystemConfig.WeightFormat);//格式化
								txtEntryWeight.Text = weight.ToString(SystemConfig.WeightFormat);
							}
							else
							{
								txtExtraWeight.Enabled = false;
								txtExtraGramPrice.Enabled = false;
								txtExtraWeight.Text = "0";
							}
						}



						double price = 0;
						if (this.cboEntryFeeUnit.SelectedIndex == 0)
						{
							if (Convert.ToString(wYMsgPeGUFL.Tag) == SystemConfig.SalePriceModeWeight)
							{
								price = StringConvert.str2double(txtEntryWeight.Text) * StringConvert.str2double(this.txtEntryUnitFee.Text.Trim());
							}
							else
							{
								price = netWeight * StringConvert.str2double(this.txtEntryUnitFee.Text.Trim());
							}
						}
						else
						{
							price = discount * StringConvert.str2double(this.txtEntryUnitFee.Text.Trim());
						}
						//实现金额
						double amount = 0;
						amount = weight * StringConvert.str2double(this.txtEntryGramPrice.Text.Trim()) + StringConvert.str2double(this.txtExtraWeight.Text.Trim()) * StringConvert.str2double(txtExtraGramPrice.Text.Trim());
						double payAmount = amount;


						txtEntryFee.Text = SystemConfig.ToMoney4Yuan(price, "f2");
						IjPsCwLV1uI.Text = SystemConfig.ToMoney4Yuan(payAmount, "f2");
						YYesCYk3kDv.Text = SystemConfig.ToMoney4Yuan(amount, "f2");
					}
					else if (calcResult == 0)//不能计算计重商品
					{

						// Here actualWeight from Tv5sqOAAK0b caps the main weight. Net content 20
						// at discount 1 with actualWeight 15 gives weight 15, leaving 5 as extra
						// weight. When the SW03001 tag is set, the typed weight is used instead of
						// actualWeight.
						double netContent = StringConvert.str2double(aCAsgzCjXrS.Text.Trim());
						netWeight = netContent * discount;
						if (netWeight > actualWeight)
						{
							if (Convert.ToString(txtEntryWeight.Tag) == SystemConfig.SW03001)
							{
								weight = StringConvert.str2double(txtEntryWeight.Text);
							}
							else
							{
								weight = actualWeight;
							}
						}
						else
						{
							weight = netWeight;
						}
						// Both branches below rewrite txtEntryWeight in WeightFormat. Before that,
						// a zero weight falls back to actualWeight.
						txtEntryWeight.Text = weight.ToString();
						if (weight == 0)
						{
							weight = actualWeight;
						}

						if (netWeight > weight)
						{
							txtExtraWeight.Enabled = false;
							txtExtraGramPrice.Enabled = true;
							txtExtraWeight.Text = (netWeight - weight).ToString(SystemConfig.WeightFormat);//格式化
							txtEntryWeight.Text = weight.ToString(SystemConfig.WeightFormat);
						}
						else
						{
							// When the net weight does not exceed the main weight, the main weight
							// is clamped down to it, so no extra weight is charged.
							weight = netWeight;
							txtExtraWeight.Enabled = false;
							txtExtraGramPrice.Enabled = false;
							txtExtraWeight.Text = "0";
							txtEntryWeight.Text = netWeight.ToString(SystemConfig.WeightFormat);
						}



						double price = 0;
						if (this.cboEntryFeeUnit.SelectedIndex == 0)
						{
							if (Convert.ToString(wYMsgPeGUFL.Tag) == SystemConfig.SalePriceModeWeight)
							{
								price = StringConvert.str2double(txtEntryWeight.Text) * StringConvert.str2double(this.txtEntryUnitFee.Text.Trim());
							}
							else
							{
								price = netWeight * StringConvert.str2double(this.txtEntryUnitFee.Text.Trim());
							}
						}
						else
						{
							price = discount * StringConvert.str2double(this.txtEntryUnitFee.Text.Trim());
						}
						//实现金额
						double amount = 0;
						amount = weight * StringConvert.str2double(this.txtEntryGramPrice.Text.Trim()) + StringConvert.str2double(this.txtExtraWeight.Text.Trim()) * StringConvert.str2double(txtExtraGramPrice.Text.Trim());
						double payAmount = amount;

						txtEntryFee.Text = SystemConfig.ToMoney4Yuan(price, "f2");
						IjPsCwLV1uI.Text = SystemConfig.ToMoney4Yuan(payAmount, "f2");
						YYesCYk3kDv.Text = SystemConfig.ToMoney4Yuan(amount, "f2");
					}
					else
					{
						// For any other result from Tv5sqOAAK0b, the discounted net content is
						// priced directly with txtEntryGramPrice, with no extra weight.
						weight = StringConvert.str2double(aCAsgzCjXrS.Text.Trim()) * discount;
						double price = 0;
						if (cboEntryFeeUnit.SelectedIndex == 0)
						{
							price = weight * StringConvert.str2double(txtEntryUnitFee.Text.Trim());
						}
						else
						{
							price = discount * StringConvert.str2double(txtEntryUnitFee.Text.Trim());
						}
						double amount = weight * StringConvert.str2double(txtEntryGramPrice.Text.Trim());
						double payAmount = amount;

						txtEntryFee.Text = SystemConfig.ToMoney4Yuan(price, "f2");
						IjPsCwLV1uI.Text = SystemConfig.ToMoney4Yuan(payAmount, "f2");
						YYesCYk3kDv.Text = SystemConfig.ToMoney4Yuan(amount, "f2");
						txtEntryWeight.Text = weight.ToString(SystemConfig.WeightFormat);
					}
				}
				else if (this.cboEntryPriceMode.SelectedIndex == 1)
				{
					// This mirrors the price-mode-1 calculation of RecalculateByWeight, including
					// the subtraction of txtEntryFee2 and txtEntryFee.
					this.YYesCYk3kDv.Text = aCAsgzCjXrS.Text.Trim();
					#region "实际计算方式"

					double netContent = StringConvert.str2double(YYesCYk3kDv.Text.Trim());


					double payAmount = netContent * discount - StringConvert.str2double(txtEntryFee2.Text.Trim()) - StringConvert.str2double(txtEntryFee.Text.Trim());
					this.IjPsCwLV1uI.Text = SystemConfig.ToMoney4Yuan(payAmount, "f2");
					#endregion

				}

			}
			else if (this.cboEntrySaleType.SelectedIndex == 3)
			{
				// Sale type 3 is computed the same way as in RecalculateByWeight. Tv5sqOAAK0b is
				// not consulted here.
				if (this.cboEntryPriceMode.SelectedIndex == 0)
				{
					double weight = StringConvert.str2double(aCAsgzCjXrS.Text.Trim()) * discount;
					double price = 0;
					if (this.cboEntryFeeUnit.SelectedIndex == 0)
					{
						price = weight * StringConvert.str2double(this.txtEntryUnitFee.Text.Trim());
					}
					else
					{
						price = discount * StringConvert.str2double(this.txtEntryUnitFee.Text.Trim());
					}

					double amount = weight * StringConvert.str2double(txtExtraGramPrice.Text.Trim());//金额

					double payAmount = weight * StringConvert.str2double(txtExtraGramPrice.Text.Trim());

					this.IjPsCwLV1uI.Text = SystemConfig.ToMoney4Yuan(payAmount, "f2");
					this.txtEntryFee.Text = SystemConfig.ToMoney4Yuan(price, "f2");

					this.txtExtraWeight.Text = weight.ToString(SystemConfig.WeightFormat);

					this.YYesCYk3kDv.Text = SystemConfig.ToMoney4Yuan(amount, "f2");
				}
				else if (this.cboEntryPriceMode.SelectedIndex == 1)
				{
					this.YYesCYk3kDv.Text = aCAsgzCjXrS.Text.Trim();

					double netContent = StringConvert.str2double(YYesCYk3kDv.Text.Trim());
					double price = discount * StringConvert.str2double(this.txtEntryUnitFee.Text.Trim());
					this.txtEntryFee.Text = SystemConfig.ToMoney4Yuan(price, "f2");

					double payAmount = netContent * discount;
					IjPsCwLV1uI.Text = payAmount.ToString("f2");//格式化
				}
			}
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
		private void SelectAssistantClerk(Object a, System.EventArgs b)
        {
			// The dialog receives the main clerk code, parsed from cboClerk's text by
			// GetSubItemValue_sx at item 0, plus both assistant codes. Assistant names travel in
			// the text boxes' Tag properties.
			UIForm.日常业务.Form_商品销售_选择副推营业员 form = new 日常业务.Form_商品销售_选择副推营业员(this);
			form.msalecode =StringDealer.GetSubItemValue_sx(cboClerk.Text, 0);
			form.ssalecode = txtAssistantClerk.Text;
			form.ssalecode2 = txtAssistantClerk2.Text;
			// A name is passed to the dialog only when the matching Tag is not null.
			if (txtAssistantClerk.Tag != null) {
				form.ssalename=txtAssistantClerk.Tag.ToString();
			}            
			if (txtAssistantClerk2.Tag != null) {
				form.ssalename2=txtAssistantClerk2.Tag.ToString();
			}
			// Codes and names are written back only when the dialog returns OK. Cancelling keeps
			// the previous assistants and their Tags.
			if (form.ShowDialog() == DialogResult.OK)
			{ 
					txtAssistantClerk.Text = form.ssalecode;
					txtAssistantClerk.Tag = form.ssalename;
				txtAssistantClerk2.Text = form.ssalecode2;
				txtAssistantClerk2.Tag = form.ssalename2;
			}
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void NetContent_Changed(Object a, System.EventArgs b)
        {
            // Passes aCAsgzCjXrS as the sender, so the formatting step reformats it with
            // WeightFormat before recalculating. The null EventArgs is never read.
            RecalculateByWeight(aCAsgzCjXrS, null);
        }


        /// <summary>
        /// 按合计金额计算单价
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
		private void TotalAmount_Changed(Object a, System.EventArgs b)
        {
            // Works in reverse. The total in txtEntryFee is normalised to two decimals and then
            // divided by the same quantity the forward calculation multiplied by, which gives the
            // unit fee.
            txtEntryFee.Text = StringConvert.dstr2fstr(txtEntryFee.Text, "f2");
            double totalAmount = StringConvert.str2double(txtEntryFee.Text);
			double discount = StringConvert.str2double(txtFlowDiscount.Text.Trim()) / 10;
			if (discount > 1)
			{
				discount = 1;
			}
			if (this.cboEntrySaleType.SelectedIndex == 2)
			{
				if (this.cboEntryPriceMode.SelectedIndex == 0)
				{
					double weight = StringConvert.str2double(aCAsgzCjXrS.Text) * discount;
					double actualWeight = StringConvert.str2double(txtEntryWeight.Text);
					// The divisor depends on the fee unit and the price mode tag. In weight mode
					// it is the entered txtEntryWeight; otherwise it is the discounted net
					// content. For example, a total of 90 over weight 9 gives 10.00.
					if (this.cboEntryFeeUnit.SelectedIndex == 0)
					{
						if (Convert.ToString(wYMsgPeGUFL.Tag) == SystemConfig.SalePriceModeWeight)
						{
							if (actualWeight != 0)
							{
								this.txtEntryUnitFee.Text = (totalAmount / actualWeight).ToString("f2");//格式化
							}
						}
						else
						{
							if (weight != 0)
							{
								this.txtEntryUnitFee.Text = (totalAmount / weight).ToString("f2");//格式化
							}
						}

					}
					else
					{
						// A zero divisor is skipped, which leaves txtEntryUnitFee unchanged rather
						// than dividing by zero.
						if (discount != 0)
						{
							this.txtEntryUnitFee.Text = (totalAmount / discount).ToString("f2");//格式化
						}

					}
				}
			}
			else if (this.cboEntrySaleType.SelectedIndex == 3)
			{
				// Sale type 3 divides by the discounted net content or by the discount. Sale type
				// 2 in price mode 1 has no reverse step.
				if (this.cboEntryPriceMode.SelectedIndex == 0)
				{
					double weight = StringConvert.str2double(aCAsgzCjXrS.Text.Trim()) * discount;
					if (this.cboEntryFeeUnit.SelectedIndex == 0)
					{
						if (weight != 0)
						{
							this.txtEntryUnitFee.Text = (totalAmount / weight).ToString("f2");//格式化
						}

					}
					else
					{
						if (discount != 0)
						{
							this.txtEntryUnitFee.Text = (totalAmount / discount).ToString("f2");//格式化
						}

					}
				}
				else if (this.cboEntryPriceMode.SelectedIndex == 1)
				{
					if (discount != 0)
					{
						this.txtEntryUnitFee.Text = (totalAmount / discount).ToString("f2");//格式化
					}
				}
			}
			// Focus moves to txtRemark after every total change, whichever branch ran.
			txtRemark.Focus();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
		private void ActualQuantity_Changed(Object a, System.EventArgs b)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
		private void GoodsListTotal_Changed(Object a, System.EventArgs b)
        {
        }
		/// <summary>
		/// 净菜业务/商品重量
		/// </summary>		
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private double GetWeighedGoodsWeight()
		{
			// Sums the weight cell of each grid row whose salepricemode cell equals
			// SalePriceModeWeight. Other rows are ignored, and a grid with no rows gives 0.
			double sumweight = 0, singleweight = 0;
			int rowCount = dataGridView.Rows.Count;
			for (int i = 0; i < rowCount; i++)
			{
				if (Convert.ToString(dataGridView.Rows[i].Cells[salepricemode.Index].Value) == SystemConfig.SalePriceModeWeight)
				{
					singleweight = StringConvert.str2double(Convert.ToString(dataGridView.Rows[i].Cells[weight.Index].Value));
					sumweight += singleweight;
				}
			}
			return sumweight;
		}
		
	}
}
