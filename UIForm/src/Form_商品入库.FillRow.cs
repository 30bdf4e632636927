/*
 * Fills the derived price, rate and weight cells of one row in the stock-in grid, choosing
 * formulas by the ware type code from GetWareTypeCode (0 to 4; any other code leaves the row as it
 * is). Input cells are parsed to doubles with StringConvert and combined into a cost price and a
 * sale price. Most results are written back only into cells that currently parse to zero, so
 * figures the user has typed are kept. The fields feeUnitMode and saleFeeUnitMode pick per-weight
 * or flat fees, and types 3 and 4 also write saleFeeUnitMode, so one call can change how later
 * calls price rows. The caller must pass the index of an existing row.
 */
using System;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using Utility;
using SystemConfignamespace;
using UIForm.对话框;
using JjbOHKXEKmIFRLQArK;

namespace UIForm
{
	public partial class Form_商品入库 : BaseForm
	{
		/// <summary>
		/// Recomputes one row in place and returns nothing; every result goes into dataGridView
		/// cells. Within each branch the order matters: cost is settled and written first, then the
		/// sale price is derived from it, then the rate is back-filled from the pair, so moving a
		/// step changes which values a later step sees.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void FillComputedCells(int rowIndex)
		{
			// When this check is false the method returns before reading any cell, and the row is
			// left untouched.
			if (!gRbgL7erXs9OBJTntB.RS2sajjb0pi(7320))
			{
				return;
			}
			int wareTypeCode = GetWareTypeCode();
			// These reads call ToString on Value directly, so each of these thirteen cells must
			// hold a non-null value or a NullReferenceException is thrown; later reads use
			// string.Concat, which turns a null Value into an empty string.
			double weightValue = StringConvert.str2double(dataGridView.Rows[rowIndex].Cells[gRbgL7erXs9OBJTntB.JkasadZj6aU(38326)].Value.ToString());
			double quantity = StringConvert.str2double(dataGridView.Rows[rowIndex].Cells[gRbgL7erXs9OBJTntB.JkasadZj6aU(38298)].Value.ToString());
			double goldInPrice = StringConvert.str2double(dataGridView.Rows[rowIndex].Cells[gRbgL7erXs9OBJTntB.JkasadZj6aU(278206)].Value.ToString());
			double saleGoldPrice = StringConvert.str2double(dataGridView.Rows[rowIndex].Cells[gRbgL7erXs9OBJTntB.JkasadZj6aU(99388)].Value.ToString());
			double feeValue = StringConvert.str2double(dataGridView.Rows[rowIndex].Cells[gRbgL7erXs9OBJTntB.JkasadZj6aU(16328)].Value.ToString());
			double extraCost = StringConvert.str2double(dataGridView.Rows[rowIndex].Cells[gRbgL7erXs9OBJTntB.JkasadZj6aU(16338)].Value.ToString());
			double priceRate = StringConvert.str2double(dataGridView.Rows[rowIndex].Cells[gRbgL7erXs9OBJTntB.JkasadZj6aU(16246)].Value.ToString());
			double stoneRate = StringConvert.str2double(dataGridView.Rows[rowIndex].Cells[gRbgL7erXs9OBJTntB.JkasadZj6aU(16272)].Value.ToString());
			double saleFeeValue = StringConvert.str2double(dataGridView.Rows[rowIndex].Cells[gRbgL7erXs9OBJTntB.JkasadZj6aU(99448)].Value.ToString());
			double saleExtra = StringConvert.str2double(dataGridView.Rows[rowIndex].Cells[gRbgL7erXs9OBJTntB.JkasadZj6aU(100696)].Value.ToString());
			double lossRate = StringConvert.str2double(dataGridView.Rows[rowIndex].Cells[gRbgL7erXs9OBJTntB.JkasadZj6aU(99328)].Value.ToString());
			double otherCost = StringConvert.str2double(dataGridView.Rows[rowIndex].Cells[gRbgL7erXs9OBJTntB.JkasadZj6aU(111018)].Value.ToString());
			double certCost = StringConvert.str2double(dataGridView.Rows[rowIndex].Cells[gRbgL7erXs9OBJTntB.JkasadZj6aU(167372)].Value.ToString());
			// Both start at zero, and a zero later means "not computed", which the branches test
			// before writing or dividing.
			double costPrice = 0.0;
			double salePrice = 0.0;
			// A zero stone rate is taken as 1, so in types 3 and 4 the stone sale price falls back
			// to the plain stone total instead of zero.
			if (stoneRate == 0.0)
			{
				stoneRate = 1.0;
			}
			if (wareTypeCode == 0)
			{
				// When feeUnitMode is 0, the fee is charged per unit of weight and grossed up by
				// the loss rate together with the gold price. Otherwise it is added once as a flat
				// amount.
				if (feeUnitMode == 0)
				{
					// Example: weight 10, loss rate 0.02, gold in-price 400, fee 20, extra 5 and
					// other 0 give 10 × 1.02 × 420 + 5 = 4289.
					costPrice = weightValue * (1.0 + lossRate) * (goldInPrice + feeValue) + extraCost + otherCost;
				}
				else
				{
					// The same inputs with a flat fee give 10 × 1.02 × 400 + 20 + 5 = 4105.
					costPrice = weightValue * (1.0 + lossRate) * goldInPrice + feeValue + extraCost + otherCost;
				}
				// The computed cost goes into the cell only when it parses to zero; a typed value
				// stays, but the row total below is still built from the computed costPrice, not
				// from the cell.
				if (StringConvert.str2double(dataGridView.Rows[rowIndex].Cells[gRbgL7erXs9OBJTntB.JkasadZj6aU(16350)].Value.ToString()) == 0.0)
				{
					dataGridView.Rows[rowIndex].Cells[gRbgL7erXs9OBJTntB.JkasadZj6aU(16350)].Value = costPrice.ToString(gRbgL7erXs9OBJTntB.JkasadZj6aU(47690));
				}
				// saleFeeUnitMode selects per-weight or flat sale fee in the same way. No loss rate is
				// applied on the sale side.
				if (saleFeeUnitMode == 0)
				{
					// Example: weight 10, sale gold price 450, sale fee 30 and no extra give 10 ×
					// 480 = 4800; with a flat fee the result is 4500 + 30 = 4530.
					salePrice = weightValue * (saleGoldPrice + saleFeeValue) + saleExtra;
				}
				else
				{
					salePrice = weightValue * saleGoldPrice + saleFeeValue + saleExtra;
				}
				if (StringConvert.str2double(dataGridView.Rows[rowIndex].Cells[gRbgL7erXs9OBJTntB.JkasadZj6aU(47542)].Value.ToString()) == 0.0)
				{
					dataGridView.Rows[rowIndex].Cells[gRbgL7erXs9OBJTntB.JkasadZj6aU(47542)].Value = salePrice.ToString(gRbgL7erXs9OBJTntB.JkasadZj6aU(47690));
				}
				if (StringConvert.str2double(dataGridView.Rows[rowIndex].Cells[gRbgL7erXs9OBJTntB.JkasadZj6aU(16116)].Value.ToString()) == 0.0)
				{
					// The total is quantity times the computed unit cost, for example 3 × 4289 =
					// 12867, and it is filled only when that cell is zero.
					dataGridView.Rows[rowIndex].Cells[gRbgL7erXs9OBJTntB.JkasadZj6aU(16116)].Value = (quantity * costPrice).ToString(gRbgL7erXs9OBJTntB.JkasadZj6aU(47690));
				}
			}
			else if (wareTypeCode == 1)
			{
				// Type 1 uses no loss rate, other cost or certificate cost. Example: weight 10,
				// gold 400, fee 20 and extra 5 give 4205 with a per-weight fee, or 4025 with a
				// flat fee.
				if (feeUnitMode == 0)
				{
					costPrice = weightValue * (goldInPrice + feeValue) + extraCost;
				}
				else
				{
					costPrice = weightValue * goldInPrice + feeValue + extraCost;
				}
				// When the formula yields zero, for instance with no weight entered, the cost
				// already in the cell is used instead, so the rate steps below can still work from
				// a typed cost.
				if (costPrice == 0.0)
				{
					costPrice = StringConvert.str2double(dataGridView.Rows[rowIndex].Cells[gRbgL7erXs9OBJTntB.JkasadZj6aU(16350)].Value.ToString());
				}
				// salePrice is still zero at this point in type 1, so it is always loaded from the
				// cell that receives the sale price.
				if (salePrice == 0.0)
				{
					salePrice = StringConvert.str2double(dataGridView.Rows[rowIndex].Cells[gRbgL7erXs9OBJTntB.JkasadZj6aU(47542)].Value.ToString());
				}
				if (StringConvert.str2double(dataGridView.Rows[rowIndex].Cells[gRbgL7erXs9OBJTntB.JkasadZj6aU(16350)].Value.ToString()) == 0.0)
				{
					dataGridView.Rows[rowIndex].Cells[gRbgL7erXs9OBJTntB.JkasadZj6aU(16350)].Value = costPrice.ToString(gRbgL7erXs9OBJTntB.JkasadZj6aU(47690));
				}
				if (StringConvert.str2double(dataGridView.Rows[rowIndex].Cells[gRbgL7erXs9OBJTntB.JkasadZj6aU(16116)].Value.ToString()) == 0.0)
				{
					dataGridView.Rows[rowIndex].Cells[gRbgL7erXs9OBJTntB.JkasadZj6aU(16116)].Value = (quantity * costPrice).ToString(gRbgL7erXs9OBJTntB.JkasadZj6aU(47690));
				}
				// A nonzero rate marks the cost up: a cost of 4205 with rate 1.3 gives 5466.5.
				// This replaces the value loaded from the cell, but it is written only if that
				// cell is zero.
				if (priceRate != 0.0 && costPrice != 0.0)
				{
					salePrice = costPrice * priceRate;
				}
				if (StringConvert.str2double(string.Concat(dataGridView.Rows[rowIndex].Cells[gRbgL7erXs9OBJTntB.JkasadZj6aU(47542)].Value)) == 0.0)
				{
					dataGridView.Rows[rowIndex].Cells[gRbgL7erXs9OBJTntB.JkasadZj6aU(47542)].Value = salePrice.ToString(gRbgL7erXs9OBJTntB.JkasadZj6aU(47690));
				}
				// With no rate given, the rate is derived as sale ÷ cost, for example 5000 / 4000
				// = 1.25. The rate cell parsed to zero to reach this point, and the nonzero-cost
				// test guards the division.
				if (priceRate == 0.0 && costPrice != 0.0)
				{
					priceRate = salePrice / costPrice;
					dataGridView.Rows[rowIndex].Cells[gRbgL7erXs9OBJTntB.JkasadZj6aU(16246)].Value = priceRate.ToString(gRbgL7erXs9OBJTntB.JkasadZj6aU(111248));
				}
			}
			else if (wareTypeCode == 2)
			{
				// Type 2 also reads an accessory price and a mode string from the row, and both
				// cells must be non-null because ToString is called on them.
				double accessoryPrice = StringConvert.str2double(dataGridView.Rows[rowIndex].Cells[gRbgL7erXs9OBJTntB.JkasadZj6aU(16220)].Value.ToString());
				string priceMode = dataGridView.Rows[rowIndex].Cells[gRbgL7erXs9OBJTntB.JkasadZj6aU(47698)].Value.ToString();
				if (feeUnitMode == 0)
				{
					// Cost adds accessory, other and certificate costs to the type-0 formula; with
					// accessory 200 and certificate 50 on the type-0 inputs the result is 4289 +
					// 250 = 4539.
					costPrice = weightValue * (1.0 + lossRate) * (goldInPrice + feeValue) + extraCost + accessoryPrice + otherCost + certCost;
				}
				else
				{
					costPrice = weightValue * (1.0 + lossRate) * goldInPrice + feeValue + extraCost + accessoryPrice + otherCost + certCost;
				}
				if (StringConvert.str2double(dataGridView.Rows[rowIndex].Cells[gRbgL7erXs9OBJTntB.JkasadZj6aU(16350)].Value.ToString()) == 0.0)
				{
					dataGridView.Rows[rowIndex].Cells[gRbgL7erXs9OBJTntB.JkasadZj6aU(16350)].Value = costPrice.ToString(gRbgL7erXs9OBJTntB.JkasadZj6aU(47690));
				}
				if (StringConvert.str2double(dataGridView.Rows[rowIndex].Cells[gRbgL7erXs9OBJTntB.JkasadZj6aU(16116)].Value.ToString()) == 0.0)
				{
					dataGridView.Rows[rowIndex].Cells[gRbgL7erXs9OBJTntB.JkasadZj6aU(16116)].Value = (quantity * costPrice).ToString(gRbgL7erXs9OBJTntB.JkasadZj6aU(47690));
				}
				// The mode cell's text picks one of three sale-price rules, and the cell's Tag is
				// set to a matching string for each. Text that matches neither of the first two
				// falls to the last rule.
				if (priceMode == gRbgL7erXs9OBJTntB.JkasadZj6aU(11796))
				{
					dataGridView.Rows[rowIndex].Cells[gRbgL7erXs9OBJTntB.JkasadZj6aU(47698)].Tag = gRbgL7erXs9OBJTntB.JkasadZj6aU(20034);
					// This mode uses the same weight-based sale formula as type 0.
					if (saleFeeUnitMode == 0)
					{
						salePrice = weightValue * (saleGoldPrice + saleFeeValue) + saleExtra;
					}
					else
					{
						salePrice = weightValue * saleGoldPrice + saleFeeValue + saleExtra;
					}
					if (StringConvert.str2double(dataGridView.Rows[rowIndex].Cells[gRbgL7erXs9OBJTntB.JkasadZj6aU(47542)].Value.ToString()) == 0.0)
					{
						dataGridView.Rows[rowIndex].Cells[gRbgL7erXs9OBJTntB.JkasadZj6aU(47542)].Value = salePrice.ToString(gRbgL7erXs9OBJTntB.JkasadZj6aU(47690));
					}
				}
				else if (priceMode == gRbgL7erXs9OBJTntB.JkasadZj6aU(25058))
				{
					dataGridView.Rows[rowIndex].Cells[gRbgL7erXs9OBJTntB.JkasadZj6aU(47698)].Tag = gRbgL7erXs9OBJTntB.JkasadZj6aU(12260);
					// Marks up the cost by the rate; if either is zero, salePrice stays zero and a
					// zero is written into an empty sale cell.
					if (costPrice != 0.0 && priceRate != 0.0)
					{
						salePrice = costPrice * priceRate;
					}
					if (StringConvert.str2double(dataGridView.Rows[rowIndex].Cells[gRbgL7erXs9OBJTntB.JkasadZj6aU(47542)].Value.ToString()) == 0.0)
					{
						dataGridView.Rows[rowIndex].Cells[gRbgL7erXs9OBJTntB.JkasadZj6aU(47542)].Value = salePrice.ToString(gRbgL7erXs9OBJTntB.JkasadZj6aU(47690));
					}
				}
				else
				{
					// In the remaining mode only the accessory part is marked up by the rate,
					// while the gold part is priced at the sale gold price.
					dataGridView.Rows[rowIndex].Cells[gRbgL7erXs9OBJTntB.JkasadZj6aU(47698)].Tag = gRbgL7erXs9OBJTntB.JkasadZj6aU(21340);
					double accessorySalePrice = 0.0;
					// Example: an accessory price of 200 with rate 1.5 gives 300.
					if (accessoryPrice != 0.0 && priceRate != 0.0)
					{
						accessorySalePrice = accessoryPrice * priceRate;
					}
					// An empty accessory-sale cell receives the computed figure; a filled one
					// wins, and its value replaces accessorySalePrice.
					if (StringConvert.str2double(dataGridView.Rows[rowIndex].Cells[gRbgL7erXs9OBJTntB.JkasadZj6aU(100716)].Value.ToString()) == 0.0)
					{
						dataGridView.Rows[rowIndex].Cells[gRbgL7erXs9OBJTntB.JkasadZj6aU(100716)].Value = accessorySalePrice.ToString(gRbgL7erXs9OBJTntB.JkasadZj6aU(47690));
					}
					else
					{
						accessorySalePrice = Utility.StringConvert.str2double(dataGridView.Rows[rowIndex].Cells[gRbgL7erXs9OBJTntB.JkasadZj6aU(100716)].Value.ToString());
					}
					if (Utility.StringConvert.str2double(this.dataGridView.Rows[rowIndex].Cells[gRbgL7erXs9OBJTntB.JkasadZj6aU(100716)].Value.ToString()) == 0.0)
					{
						this.dataGridView.Rows[rowIndex].Cells[gRbgL7erXs9OBJTntB.JkasadZj6aU(100716)].Value = accessorySalePrice.ToString(gRbgL7erXs9OBJTntB.JkasadZj6aU(47690));
					}
					else
					{
						accessorySalePrice = Utility.StringConvert.str2double(this.dataGridView.Rows[rowIndex].Cells[gRbgL7erXs9OBJTntB.JkasadZj6aU(100716)].Value.ToString());
					}
					// Example: weight 10 at sale gold price 450 plus 300 gives 4800. Sale fee and
					// sale extra are not used in this mode.
					salePrice = weightValue * saleGoldPrice + accessorySalePrice;
					if (StringConvert.str2double(dataGridView.Rows[rowIndex].Cells[gRbgL7erXs9OBJTntB.JkasadZj6aU(47542)].Value.ToString()) == 0.0)
					{
						dataGridView.Rows[rowIndex].Cells[gRbgL7erXs9OBJTntB.JkasadZj6aU(47542)].Value = salePrice.ToString(gRbgL7erXs9OBJTntB.JkasadZj6aU(47690));
					}
				}
				// A missing rate is derived from the final pair, for example 4800 / 4539 ≈ 1.057;
				// when cost is zero the rate stays zero.
				if (priceRate == 0.0 && costPrice != 0.0)
				{
					priceRate = salePrice / costPrice;
				}
				// The rate cell is filled only when it parses to zero, so a typed rate is kept; it
				// is formatted with a different format string from the price cells.
				if (StringConvert.str2double(dataGridView.Rows[rowIndex].Cells[gRbgL7erXs9OBJTntB.JkasadZj6aU(16246)].Value.ToString()) == 0.0)
				{
					dataGridView.Rows[rowIndex].Cells[gRbgL7erXs9OBJTntB.JkasadZj6aU(16246)].Value = priceRate.ToString(gRbgL7erXs9OBJTntB.JkasadZj6aU(111248));
				}
				// An empty whole-weight cell becomes weight plus pjweight, for example 10 + 0.8 =
				// 10.8, formatted with SystemConfig.WeightFormat.
				if (Utility.StringConvert.str2double(string.Concat(this.dataGridView.Rows[rowIndex].Cells[wholeweight.Index].Value)) == 0.0)
				{
					dataGridView.Rows[rowIndex].Cells[wholeweight.Index].Value = (StringConvert.str2double(string.Concat(this.dataGridView.Rows[rowIndex].Cells[weight.Index].Value)) + StringConvert.str2double(string.Concat(this.dataGridView.Rows[rowIndex].Cells[pjweight.Index].Value))).ToString(SystemConfig.WeightFormat);
				}
			}
			else if (wareTypeCode == 3)
			{
				// Stone totals are unit price times weight and are written on every call,
				// overwriting any value in those cells. Example: 2000 × 0.5 = 1000 for the main
				// stone.
				double mainStoneTotal = StringConvert.str2double(string.Concat(this.dataGridView.Rows[rowIndex].Cells[mstonepriceone.Index].Value)) * StringConvert.str2double(string.Concat(this.dataGridView.Rows[rowIndex].Cells[mstoneweight.Index].Value));
				dataGridView.Rows[rowIndex].Cells[mstonetotalprice.Index].Value = mainStoneTotal.ToString(gRbgL7erXs9OBJTntB.JkasadZj6aU(47690));
				double sideStoneTotal = StringConvert.str2double(string.Concat(this.dataGridView.Rows[rowIndex].Cells[sstonepriceone.Index].Value)) * StringConvert.str2double(string.Concat(this.dataGridView.Rows[rowIndex].Cells[sstoneweight.Index].Value));
				dataGridView.Rows[rowIndex].Cells[sstonetotalprice.Index].Value = sideStoneTotal.ToString(gRbgL7erXs9OBJTntB.JkasadZj6aU(47690));
				// With side stones at 500 × 0.3 = 150 and stone rate 1.2, the stone sale price is
				// (1000 + 150) × 1.2 = 1380.
				double stoneSalePrice = (mainStoneTotal + sideStoneTotal) * stoneRate;
				if (StringConvert.str2double(string.Concat(this.dataGridView.Rows[rowIndex].Cells[stonesaleprice.Index].Value)) == 0.0)
				{
					dataGridView.Rows[rowIndex].Cells[stonesaleprice.Index].Value = stoneSalePrice.ToString(gRbgL7erXs9OBJTntB.JkasadZj6aU(47690));
				}
				// Unlike types 0 to 2, cost here is taken from the cell first and is rebuilt only
				// when the cell is zero.
				costPrice = StringConvert.str2double(string.Concat(this.dataGridView.Rows[rowIndex].Cells[gRbgL7erXs9OBJTntB.JkasadZj6aU(16350)].Value));
				// A typed cost with a rate gives sale = cost × rate. A typed cost without a rate
				// leaves salePrice at zero, and the sale-cell step below then sets the rate from a
				// typed sale price.
				if (costPrice != 0.0 && priceRate != 0.0)
				{
					salePrice = costPrice * priceRate;
				}
				else if (costPrice == 0.0)
				{
					double processFee = 0.0;
					// This rebuild reads EditedFormattedValue, so text the user is still typing in
					// a cell is included. Here the fee unit comes from the row's own feeunit cell,
					// not from feeUnitMode.
					int feeUnit = StringConvert.str2int8(string.Concat(this.dataGridView.Rows[rowIndex].Cells[feeunit.Index].EditedFormattedValue));
					if (feeUnit == 0)
					{
						processFee = StringConvert.str2double(string.Concat(this.dataGridView.Rows[rowIndex].Cells[weight.Index].EditedFormattedValue)) * StringConvert.str2double(string.Concat(this.dataGridView.Rows[rowIndex].Cells[fee.Index].EditedFormattedValue));
					}
					else
					{
						processFee = StringConvert.str2double(string.Concat(this.dataGridView.Rows[rowIndex].Cells[fee.Index].EditedFormattedValue));
					}
					// Cost is weight grossed up by the loss rate times the gold in-price, plus
					// both stone totals, the process fee, pjprice, other and certificate prices.
					// Example: 10 × 1.02 × 400 + 1150 + 200 (fee 20 per weight) = 5430.
					costPrice = StringConvert.str2double(string.Concat(this.dataGridView.Rows[rowIndex].Cells[weight.Index].EditedFormattedValue)) * (1.0 + StringConvert.str2double(string.Concat(this.dataGridView.Rows[rowIndex].Cells[lostrate.Index].EditedFormattedValue))) * StringConvert.str2double(string.Concat(this.dataGridView.Rows[rowIndex].Cells[goldinprice.Index].EditedFormattedValue)) + (mainStoneTotal + sideStoneTotal) + processFee + StringConvert.str2double(string.Concat(this.dataGridView.Rows[rowIndex].Cells[pjprice.Index].EditedFormattedValue)) + StringConvert.str2double(string.Concat(this.dataGridView.Rows[rowIndex].Cells[otherprice.Index].EditedFormattedValue)) + StringConvert.str2double(string.Concat(this.dataGridView.Rows[rowIndex].Cells[certprice.Index].EditedFormattedValue));
					// The rebuilt cost is written without a zero check; the cell was already zero
					// to reach this point.
					dataGridView.Rows[rowIndex].Cells[gRbgL7erXs9OBJTntB.JkasadZj6aU(16350)].Value = costPrice.ToString(gRbgL7erXs9OBJTntB.JkasadZj6aU(47690));
					if (priceRate != 0.0)
					{
						salePrice = costPrice * priceRate;
					}
					else
					{
						// This assigns the saleFeeUnitMode field, not a local. The value read here
						// stays in effect for later calls that test it.
						saleFeeUnitMode = StringConvert.str2int8(string.Concat(this.dataGridView.Rows[rowIndex].Cells[salefeeunit.Index].EditedFormattedValue));
						double saleFeeAmount;
						if (saleFeeUnitMode == 0)
						{
							saleFeeAmount = StringConvert.str2double(string.Concat(this.dataGridView.Rows[rowIndex].Cells[weight.Index].EditedFormattedValue)) * StringConvert.str2double(string.Concat(this.dataGridView.Rows[rowIndex].Cells[salefee.Index].EditedFormattedValue));
						}
						else
						{
							saleFeeAmount = StringConvert.str2double(string.Concat(this.dataGridView.Rows[rowIndex].Cells[salefee.Index].EditedFormattedValue));
						}
						// The sale price mirrors the cost rebuild using the sale gold price and
						// the stone sale price in place of the stone totals. Accessory, other and
						// certificate prices are added unchanged.
						salePrice = StringConvert.str2double(string.Concat(this.dataGridView.Rows[rowIndex].Cells[weight.Index].EditedFormattedValue)) * (1.0 + StringConvert.str2double(string.Concat(this.dataGridView.Rows[rowIndex].Cells[lostrate.Index].EditedFormattedValue))) * StringConvert.str2double(string.Concat(this.dataGridView.Rows[rowIndex].Cells[salegoldprice.Index].EditedFormattedValue)) + stoneSalePrice + saleFeeAmount + StringConvert.str2double(string.Concat(this.dataGridView.Rows[rowIndex].Cells[pjprice.Index].EditedFormattedValue)) + StringConvert.str2double(string.Concat(this.dataGridView.Rows[rowIndex].Cells[otherprice.Index].EditedFormattedValue)) + StringConvert.str2double(string.Concat(this.dataGridView.Rows[rowIndex].Cells[certprice.Index].EditedFormattedValue));
					}
				}
				// An empty sale cell takes the computed price. Otherwise the typed sale price is
				// kept and, when it and the cost are both nonzero, the rate cell is overwritten
				// with sale ÷ cost even if a rate was already there.
				if (StringConvert.str2double(string.Concat(this.dataGridView.Rows[rowIndex].Cells[gRbgL7erXs9OBJTntB.JkasadZj6aU(47542)].Value)) == 0.0)
				{
					dataGridView.Rows[rowIndex].Cells[gRbgL7erXs9OBJTntB.JkasadZj6aU(47542)].Value = salePrice.ToString(gRbgL7erXs9OBJTntB.JkasadZj6aU(47690));
				}
				else
				{
					salePrice = StringConvert.str2double(string.Concat(this.dataGridView.Rows[rowIndex].Cells[gRbgL7erXs9OBJTntB.JkasadZj6aU(47542)].Value));
					if (costPrice != 0.0 && salePrice != 0.0)
					{
						priceRate = salePrice / costPrice;
						dataGridView.Rows[rowIndex].Cells[gRbgL7erXs9OBJTntB.JkasadZj6aU(16246)].Value = priceRate.ToString(gRbgL7erXs9OBJTntB.JkasadZj6aU(47690));
					}
				}
				// Whole weight adds 0.2 times the summed stone weights to weight and pjweight.
				// Example: weight 10, stones 1.5 + 0.5 and pjweight 0.8 give 10 + 0.4 + 0.8 =
				// 11.2.
				if (StringConvert.str2double(string.Concat(this.dataGridView.Rows[rowIndex].Cells[wholeweight.Index].Value)) == 0.0)
				{
					double stoneWeight = (StringConvert.str2double(string.Concat(this.dataGridView.Rows[rowIndex].Cells[mstoneweight.Index].Value)) + StringConvert.str2double(string.Concat(this.dataGridView.Rows[rowIndex].Cells[sstoneweight.Index].Value))) * 0.2;
					dataGridView.Rows[rowIndex].Cells[wholeweight.Index].Value = (StringConvert.str2double(string.Concat(this.dataGridView.Rows[rowIndex].Cells[weight.Index].Value)) + stoneWeight + StringConvert.str2double(string.Concat(this.dataGridView.Rows[rowIndex].Cells[pjweight.Index].Value))).ToString(SystemConfig.WeightFormat);
				}
			}
			else
			{
				// Codes other than 0 to 4 end here with no cell changed.
				if (wareTypeCode != 4)
				{
					return;
				}
				// Type 4 runs the same steps as type 3, in the same order and with the same
				// formulas.
				double mainStoneTotal = StringConvert.str2double(string.Concat(this.dataGridView.Rows[rowIndex].Cells[mstonepriceone.Index].Value)) * StringConvert.str2double(string.Concat(this.dataGridView.Rows[rowIndex].Cells[mstoneweight.Index].Value));
				dataGridView.Rows[rowIndex].Cells[mstonetotalprice.Index].Value = mainStoneTotal.ToString(gRbgL7erXs9OBJTntB.JkasadZj6aU(47690));
				double sideStoneTotal = StringConvert.str2double(string.Concat(this.dataGridView.Rows[rowIndex].Cells[sstonepriceone.Index].Value)) * StringConvert.str2double(string.Concat(this.dataGridView.Rows[rowIndex].Cells[sstoneweight.Index].Value));
				dataGridView.Rows[rowIndex].Cells[sstonetotalprice.Index].Value = sideStoneTotal.ToString(gRbgL7erXs9OBJTntB.JkasadZj6aU(47690));
				double stoneSalePrice = (mainStoneTotal + sideStoneTotal) * stoneRate;
				if (StringConvert.str2double(string.Concat(this.dataGridView.Rows[rowIndex].Cells[stonesaleprice.Index].Value)) == 0.0)
				{
					dataGridView.Rows[rowIndex].Cells[stonesaleprice.Index].Value = stoneSalePrice.ToString(gRbgL7erXs9OBJTntB.JkasadZj6aU(47690));
				}
				costPrice = StringConvert.str2double(string.Concat(this.dataGridView.Rows[rowIndex].Cells[gRbgL7erXs9OBJTntB.JkasadZj6aU(16350)].Value));
				if (costPrice != 0.0 && priceRate != 0.0)
				{
					salePrice = costPrice * priceRate;
				}
				else if (costPrice == 0.0)
				{
					double processFee = 0.0;
					// As in type 3, this rebuild takes its fee unit from the row's feeunit cell
					// and its inputs from edited text.
					int feeUnit = StringConvert.str2int8(string.Concat(this.dataGridView.Rows[rowIndex].Cells[feeunit.Index].EditedFormattedValue));
					if (feeUnit == 0)
					{
						processFee = StringConvert.str2double(string.Concat(this.dataGridView.Rows[rowIndex].Cells[weight.Index].EditedFormattedValue)) * StringConvert.str2double(string.Concat(this.dataGridView.Rows[rowIndex].Cells[fee.Index].EditedFormattedValue));
					}
					else
					{
						processFee = StringConvert.str2double(string.Concat(this.dataGridView.Rows[rowIndex].Cells[fee.Index].EditedFormattedValue));
					}
					costPrice = StringConvert.str2double(string.Concat(this.dataGridView.Rows[rowIndex].Cells[weight.Index].EditedFormattedValue)) * (1.0 + StringConvert.str2double(string.Concat(this.dataGridView.Rows[rowIndex].Cells[lostrate.Index].EditedFormattedValue))) * StringConvert.str2double(string.Concat(this.dataGridView.Rows[rowIndex].Cells[goldinprice.Index].EditedFormattedValue)) + (mainStoneTotal + sideStoneTotal) + processFee + StringConvert.str2double(string.Concat(this.dataGridView.Rows[rowIndex].Cells[pjprice.Index].EditedFormattedValue)) + StringConvert.str2double(string.Concat(this.dataGridView.Rows[rowIndex].Cells[otherprice.Index].EditedFormattedValue)) + StringConvert.str2double(string.Concat(this.dataGridView.Rows[rowIndex].Cells[certprice.Index].EditedFormattedValue));
					dataGridView.Rows[rowIndex].Cells[gRbgL7erXs9OBJTntB.JkasadZj6aU(16350)].Value = costPrice.ToString(gRbgL7erXs9OBJTntB.JkasadZj6aU(47690));
					if (priceRate != 0.0)
					{
						salePrice = costPrice * priceRate;
					}
					else
					{
						// Writes the saleFeeUnitMode field from this row's cell, so a later type 0
						// or type 2 row follows this row's per-weight or flat choice.
						saleFeeUnitMode = StringConvert.str2int8(string.Concat(this.dataGridView.Rows[rowIndex].Cells[salefeeunit.Index].EditedFormattedValue));
						double saleFeeAmount;
						if (saleFeeUnitMode == 0)
						{
							saleFeeAmount = StringConvert.str2double(string.Concat(this.dataGridView.Rows[rowIndex].Cells[weight.Index].EditedFormattedValue)) * StringConvert.str2double(string.Concat(this.dataGridView.Rows[rowIndex].Cells[salefee.Index].EditedFormattedValue));
						}
						else
						{
							saleFeeAmount = StringConvert.str2double(string.Concat(this.dataGridView.Rows[rowIndex].Cells[salefee.Index].EditedFormattedValue));
						}
						salePrice = StringConvert.str2double(string.Concat(this.dataGridView.Rows[rowIndex].Cells[weight.Index].EditedFormattedValue)) * (1.0 + StringConvert.str2double(string.Concat(this.dataGridView.Rows[rowIndex].Cells[lostrate.Index].EditedFormattedValue))) * StringConvert.str2double(string.Concat(this.dataGridView.Rows[rowIndex].Cells[salegoldprice.Index].EditedFormattedValue)) + stoneSalePrice + saleFeeAmount + StringConvert.str2double(string.Concat(this.dataGridView.Rows[rowIndex].Cells[pjprice.Index].EditedFormattedValue)) + StringConvert.str2double(string.Concat(this.dataGridView.Rows[rowIndex].Cells[otherprice.Index].EditedFormattedValue)) + StringConvert.str2double(string.Concat(this.dataGridView.Rows[rowIndex].Cells[certprice.Index].EditedFormattedValue));
					}
				}
				// A typed sale price is kept and, with a nonzero cost, replaces the rate cell with
				// sale ÷ cost, for example 6000 / 5000 = 1.2.
				if (StringConvert.str2double(string.Concat(this.dataGridView.Rows[rowIndex].Cells[gRbgL7erXs9OBJTntB.JkasadZj6aU(47542)].Value)) == 0.0)
				{
					dataGridView.Rows[rowIndex].Cells[gRbgL7erXs9OBJTntB.JkasadZj6aU(47542)].Value = salePrice.ToString(gRbgL7erXs9OBJTntB.JkasadZj6aU(47690));
				}
				else
				{
					salePrice = StringConvert.str2double(string.Concat(this.dataGridView.Rows[rowIndex].Cells[gRbgL7erXs9OBJTntB.JkasadZj6aU(47542)].Value));
					if (costPrice != 0.0 && salePrice != 0.0)
					{
						priceRate = salePrice / costPrice;
						dataGridView.Rows[rowIndex].Cells[gRbgL7erXs9OBJTntB.JkasadZj6aU(16246)].Value = priceRate.ToString(gRbgL7erXs9OBJTntB.JkasadZj6aU(47690));
					}
				}
				// Uses the same whole-weight rule as type 3, with each unit of stone weight
				// counted as 0.2.
				if (StringConvert.str2double(string.Concat(this.dataGridView.Rows[rowIndex].Cells[wholeweight.Index].Value)) == 0.0)
				{
					double stoneWeight = (StringConvert.str2double(string.Concat(this.dataGridView.Rows[rowIndex].Cells[mstoneweight.Index].Value)) + StringConvert.str2double(string.Concat(this.dataGridView.Rows[rowIndex].Cells[sstoneweight.Index].Value))) * 0.2;
					dataGridView.Rows[rowIndex].Cells[wholeweight.Index].Value = (StringConvert.str2double(string.Concat(this.dataGridView.Rows[rowIndex].Cells[weight.Index].Value)) + stoneWeight + StringConvert.str2double(string.Concat(this.dataGridView.Rows[rowIndex].Cells[pjweight.Index].Value))).ToString(SystemConfig.WeightFormat);
				}
			}
		}
	}
}
