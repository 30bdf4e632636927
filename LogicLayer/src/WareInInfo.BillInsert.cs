/*
 * Turns one DataRow of an inbound ware bill into a single parameterized insert into HX_WareInInfo
 * and hands it to a shared SqlDB. The method reads the row's columns, converts them through
 * Utility.StringConvert, and derives several values: a spec pair, prices scaled by a unit factor,
 * and two converted totals. It binds those together with bill-level values taken from parms and
 * the current time. Nothing here runs the statement; it only passes the SQL and its parameters to
 * db.AddSQL, so the caller controls when and whether the batch runs.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using Database;

namespace LogicLayer
{
	public partial class WareInInfo : BussLogicBase
	{
		/// <summary>
		/// Preconditions: parms must hold at least 16 entries, because indices up to 15 are read.
		/// The row must contain every column it reads except f_WareStatus, since a DataRow indexer
		/// throws ArgumentException for an unknown column name. The method returns true on every
		/// path that does not throw, and db is passed by ref but never reassigned here.
		/// </summary>
		private bool Wrio_billInsertDB(ref SqlDB db, string[] parms, DataRow row)
		{
			byte num2;
			num2 = 0;
			// f_WareStatus is the only column checked for existence, so tables without it still
			// insert, with status 0. The value ends up bound to @f_Price7.
			if (row.Table.Columns.Contains("f_WareStatus"))
			{
				num2 = Utility.StringConvert.str2int8(row["f_WareStatus"]?.ToString());
			}
			else
			{
				num2 = 0;
			}
			// parms[0] is a bill-level code parsed with str2int8 twice below: once as the first
			// argument to GetCalPriceAmount and once for @f_ConvertNum.
			string value = parms[0];
			string text = row["f_Spec"]?.ToString();
			int num3 = 0;
			double num4 = 0.0;
			// The spec text is split into at most an integer part and a numeric value. For
			// example, a result of ["3","2.5"] gives num3 = 3 and num4 = 2.5. A null result, an
			// empty result or three or more parts leave both at 0.
			string[] array = Utility.StringDealer.ParseStringParam_sx(text);
			if (array != null && array.Length > 0)
			{
				if (array.Length == 2)
				{
					num3 = Utility.StringConvert.str2int32(array[0]);
					num4 = Utility.StringConvert.str2double(array[1]);
				}
				else if (array.Length == 1)
				{
					// With one part, that part is taken as the numeric value and the integer part
					// stays 0. For example, ["2.5"] gives num3 = 0 and num4 = 2.5.
					num3 = 0;
					num4 = Utility.StringConvert.str2double(array[0]);
				}
			}
			// num5 is never changed from 0 and is bound to @f_Attribute2.
			int num5 = 0;
			double num6 = Utility.StringConvert.str2double(row["f_Price"]?.ToString());
			double num7 = Utility.StringConvert.str2double(row["f_PriceTax"]?.ToString());
			double num8 = Utility.StringConvert.str2double(row["f_Amount"]?.ToString());
			// The coefficient is parsed as a double and then cast, so the fraction is truncated
			// toward zero. For example, "2.9" becomes 2 and "0.5" becomes 0.
			int num9 = (int)Utility.StringConvert.str2double(row["f_UnitCoeff"]?.ToString());
			num5 = 0;
			// A missing, unparsable or non-positive unit index falls back to 1. That value is
			// bound to both @f_TareWeight and @f_Attribute1.
			int num13 = Utility.StringConvert.str2int8(row["f_UnitIndex"]?.ToString());
			if (num13 <= 0)
			{
				num13 = 1;
			}
			double num14 = 0.0;
			double num15 = 0.0;
			// GetCalPriceAmount receives num9 before the clamp below, so a coefficient of 0
			// reaches it unchanged. Only the binding of @f_WareUnit sees the clamped value.
			double calPriceAmount = Utility.WarePriceCalTool.GetCalPriceAmount(Utility.StringConvert.str2int8(value), num13, num9);
			// Both prices are multiplied by the same factor. For example, f_Price 10 and
			// f_PriceTax 11.3 with a factor of 12 give num14 = 120 and num15 = 135.6, bound to
			// @f_SpecInfo and @f_ProduceNo.
			num14 = num6 * calPriceAmount;
			num15 = num7 * calPriceAmount;
			// The clamp keeps @f_WareUnit at 1 or more. The later bindings that re-read
			// f_UnitCoeff straight from the row are not affected and can still carry 0.
			if (num9 <= 0)
			{
				num9 = 1;
			}
			double num16 = 0.0;
			double num17 = 0.0;
			// f_PriceOption picks the multiplier: 0 uses the amount, and anything else uses the
			// row's unit coefficient read as a double. For example, ConvertPrice 5 with amount 4
			// and coefficient 6 gives 20 when the option is 0 and 30 otherwise.
			num16 = ((Utility.StringConvert.str2int8(row["f_PriceOption"]?.ToString()) != 0) ? (Utility.StringConvert.str2double(row["f_ConvertPrice"]?.ToString()) * Utility.StringConvert.str2double(row["f_UnitCoeff"]?.ToString())) : (Utility.StringConvert.str2double(row["f_ConvertPrice"]?.ToString()) * num8));
			// This mirrors the choice above, but driven by f_ConvertPriceOption and using
			// f_ConvertTaxPrice. Here too 0 multiplies by the amount and any other value by the
			// coefficient. The result num17 is bound to @f_Price1.
			if (Utility.StringConvert.str2int8(row["f_ConvertPriceOption"]?.ToString()) == 0)
			{
				num17 = Utility.StringConvert.str2double(row["f_ConvertTaxPrice"]?.ToString()) * num8;
			}
			else
			{
				double num18 = Utility.StringConvert.str2double(row["f_ConvertTaxPrice"]?.ToString());
				// The coefficient is re-parsed here as an unclamped, untruncated double. For
				// example, "2.9" gives 2.9, while num9 holds 2 at this point.
				double num19 = Utility.StringConvert.str2double(row["f_UnitCoeff"]?.ToString());
				num17 = num18 * num19;
			}
			// Values are attached by parameter name through the SqlCeParameter list below. A
			// column list and its placeholder list must be edited together whenever a column is
			// added or removed.
			string inSQL = "insert into HX_WareInInfo (f_InvNo, f_InDate, f_InType, f_SupplierNo, f_Warehouse, f_Operator, f_Remark, f_SerialNo, f_WareCode, f_WareUnit, f_Amount, f_Price, f_ShouldNotaxPrice, f_ShouldTaxPrice, f_ShouldNotaxMoney, f_ShouldTaxMoney, f_ShouldTaxRate, f_ShouldTax, f_RealPrice, f_RealNotaxPrice, f_RealTaxPrice, f_RealNotaxMoney, f_RealTaxMoney, f_RealTaxRate, f_RealTax, f_ConvertNum, f_ConvertUnit, f_ProductDate, f_ShelfLife, f_DealDate, f_Batch, f_CostNotaxPrice, f_CostTaxPrice, f_PlanDate, f_CarBatch, f_CarCheckInDate, f_CarCheckOutDate, f_GrossWeight, f_TareWeight, f_SuttleWeight, f_CarNumber, f_CarTare, f_ReadWeight, f_IsFree, f_WareCarrier, f_BarCode, f_SpecInfo, f_ProduceNo, f_Attribute1, f_Attribute2, f_Provider, f_CarSupplier, f_CalUnitIndex, f_UnitCoeff, f_LockAmount, f_TempAmount, f_SecAmount, f_SecLockAmount, f_SecTempAmount, f_UnitIndex, f_DynAmount, f_Spec, f_SpecVal, f_CarPrice, f_CarNotaxPrice, f_ReadAdjustType, f_ReadAdjustOption, f_SecClassIndex, f_ChangeAmount, f_ChangeWeight, f_ChangeBoxNum, f_Price1, f_Price2, f_Price3, f_Price4, f_Price5, f_Price6, f_Price7, f_Price8, f_Price9, f_Price10, f_Price11, f_Price12, f_Price13, f_PriceTax, f_ConvertPriceTax, f_OutNotaxTotal, f_Tax, f_EqvNumerator, f_EqvDenominator, f_EqvWeight, f_f9, f_PriceClass, f_ShouldRate, f_PriceOption, f_ConvertPriceOption, f_RealRate, f_SecWeightUnitIndex, f_WeightUnitIndex) values (@f_InvNo, @f_InDate, @f_InType, @f_SupplierNo, @f_Warehouse, @f_Operator, @f_Remark, @f_SerialNo, @f_WareCode, @f_WareUnit, @f_Amount, @f_Price, @f_ShouldNotaxPrice, @f_ShouldTaxPrice, @f_ShouldNotaxMoney, @f_ShouldTaxMoney, @f_ShouldTaxRate, @f_ShouldTax, @f_RealPrice, @f_RealNotaxPrice, @f_RealTaxPrice, @f_RealNotaxMoney, @f_RealTaxMoney, @f_RealTaxRate, @f_RealTax, @f_ConvertNum, @f_ConvertUnit, @f_ProductDate, @f_ShelfLife, @f_DealDate, @f_Batch, @f_CostNotaxPrice, @f_CostTaxPrice, @f_PlanDate, @f_CarBatch, @f_CarCheckInDate, @f_CarCheckOutDate, @f_GrossWeight, @f_TareWeight, @f_SuttleWeight, @f_CarNumber, @f_CarTare, @f_ReadWeight, @f_IsFree, @f_WareCarrier, @f_BarCode, @f_SpecInfo, @f_ProduceNo, @f_Attribute1, @f_Attribute2, @f_Provider, @f_CarSupplier, @f_CalUnitIndex, @f_UnitCoeff, @f_LockAmount, @f_TempAmount, @f_SecAmount, @f_SecLockAmount, @f_SecTempAmount, @f_UnitIndex, @f_DynAmount, @f_Spec, @f_SpecVal, @f_CarPrice, @f_CarNotaxPrice, @f_ReadAdjustType, @f_ReadAdjustOption, @f_SecClassIndex, @f_ChangeAmount, @f_ChangeWeight, @f_ChangeBoxNum, @f_Price1, @f_Price2, @f_Price3, @f_Price4, @f_Price5, @f_Price6, @f_Price7, @f_Price8, @f_Price9, @f_Price10, @f_Price11, @f_Price12, @f_Price13, @f_PriceTax, @f_ConvertPriceTax, @f_OutNotaxTotal, @f_Tax, @f_EqvNumerator, @f_EqvDenominator, @f_EqvWeight, @f_f9, @f_PriceClass, @f_ShouldRate, @f_PriceOption, @f_ConvertPriceOption, @f_RealRate, @f_SecWeightUnitIndex, @f_WeightUnitIndex)";
			// Most entries convert a row column with the str2int8, str2int16, str2int32 or
			// str2double helper, and some pass the column's string through. Others take the locals
			// computed above, the parms entries at indices 1, 2, 3, 5, 7, 13, 14 and 15, or
			// DateTime.Now for @f_RealTax, so those columns do not come from the row.
			SqlCeParameter[] value2 = new SqlCeParameter[78]
			{
				new SqlCeParameter("@f_InvNo", (object)row["f_InvNo"]?.ToString()),
				new SqlCeParameter("@f_InDate", (object)row["f_InDate"]?.ToString()),
				new SqlCeParameter("@f_InType", (object)Utility.StringConvert.str2int16(row["f_InType"]?.ToString())),
				new SqlCeParameter("@f_SupplierNo", (object)Utility.StringConvert.str2int16(row["f_SupplierNo"]?.ToString())),
				new SqlCeParameter("@f_Warehouse", (object)Utility.StringConvert.str2int16(row["f_Warehouse"]?.ToString())),
				new SqlCeParameter("@f_Operator", (object)Utility.StringConvert.str2int16(row["f_Operator"]?.ToString())),
				new SqlCeParameter("@f_Remark", (object)row["f_Remark"]?.ToString()),
				new SqlCeParameter("@f_SerialNo", (object)row["f_SerialNo"]?.ToString()),
				new SqlCeParameter("@f_WareCode", (object)row["f_WareCode"]?.ToString()),
				new SqlCeParameter("@f_WareUnit", (object)num9),
				new SqlCeParameter("@f_Amount", (object)Utility.StringConvert.str2double(row["f_Price"]?.ToString())),
				new SqlCeParameter("@f_Price", (object)Utility.StringConvert.str2double(row["f_TaxRate"]?.ToString())),
				new SqlCeParameter("@f_ShouldNotaxPrice", (object)Utility.StringConvert.str2double(row["f_PriceTax"]?.ToString())),
				new SqlCeParameter("@f_ShouldTaxPrice", (object)Utility.StringConvert.str2double(row["f_ShouldTaxPrice"]?.ToString())),
				new SqlCeParameter("@f_ShouldNotaxMoney", (object)Utility.StringConvert.str2double(row["f_Amount"]?.ToString())),
				new SqlCeParameter("@f_ShouldTaxMoney", (object)row["f_ShouldTaxMoney"]?.ToString()),
				new SqlCeParameter("@f_ShouldTaxRate", (object)Utility.StringConvert.str2int16(row["f_ShouldTaxRate"]?.ToString())),
				new SqlCeParameter("@f_ShouldTax", (object)row["f_ShouldTax"]?.ToString()),
				new SqlCeParameter("@f_RealPrice", (object)row["f_RealPrice"]?.ToString()),
				new SqlCeParameter("@f_RealNotaxPrice", (object)row["f_RealNotaxPrice"]?.ToString()),
				new SqlCeParameter("@f_RealTaxPrice", (object)row["f_RealTaxPrice"]?.ToString()),
				new SqlCeParameter("@f_RealNotaxMoney", (object)parms[1]),
				new SqlCeParameter("@f_RealTaxMoney", (object)parms[2]),
				new SqlCeParameter("@f_RealTaxRate", (object)parms[3]),
				new SqlCeParameter("@f_RealTax", (object)DateTime.Now),
				new SqlCeParameter("@f_ConvertNum", (object)Utility.StringConvert.str2int8(value)),
				new SqlCeParameter("@f_ConvertUnit", (object)Utility.StringConvert.str2int8(row["f_ConvertUnit"]?.ToString())),
				new SqlCeParameter("@f_ProductDate", (object)row["f_ProductDate"]?.ToString()),
				new SqlCeParameter("@f_ShelfLife", (object)Utility.StringConvert.str2double(row["f_ShelfLife"]?.ToString())),
				new SqlCeParameter("@f_DealDate", (object)Utility.StringConvert.str2int32(row["f_DealDate"]?.ToString())),
				new SqlCeParameter("@f_Batch", (object)row["f_Batch"]?.ToString()),
				new SqlCeParameter("@f_CostNotaxPrice", (object)Utility.StringConvert.str2double(row["f_CostNotaxPrice"]?.ToString())),
				new SqlCeParameter("@f_CostTaxPrice", (object)Utility.StringConvert.str2int32(row["f_CostTaxPrice"]?.ToString())),
				new SqlCeParameter("@f_PlanDate", (object)Utility.StringConvert.str2int8(row["f_PlanDate"]?.ToString())),
				new SqlCeParameter("@f_CarBatch", (object)Utility.StringConvert.str2int8(row["f_CarBatch"]?.ToString())),
				new SqlCeParameter("@f_CarCheckInDate", (object)Utility.StringConvert.str2int8(row["f_CarCheckInDate"]?.ToString())),
				new SqlCeParameter("@f_CarCheckOutDate", (object)Utility.StringConvert.str2int8(row["f_CarCheckOutDate"]?.ToString())),
				new SqlCeParameter("@f_GrossWeight", (object)row["f_GrossWeight"]?.ToString()),
				new SqlCeParameter("@f_TareWeight", (object)num13),
				new SqlCeParameter("@f_SuttleWeight", (object)row["f_SuttleWeight"]?.ToString()),
				new SqlCeParameter("@f_CarNumber", (object)parms[13]),
				new SqlCeParameter("@f_CarTare", (object)Utility.StringConvert.str2int32(row["f_UnitCoeff"]?.ToString())),
				new SqlCeParameter("@f_ReadWeight", (object)Utility.StringConvert.str2double(row["f_Amount"]?.ToString())),
				new SqlCeParameter("@f_IsFree", (object)num3),
				new SqlCeParameter("@f_WareCarrier", (object)num4),
				new SqlCeParameter("@f_BarCode", (object)Utility.StringConvert.str2double(row["f_BarCode"]?.ToString())),
				new SqlCeParameter("@f_SpecInfo", (object)num14),
				new SqlCeParameter("@f_ProduceNo", (object)num15),
				new SqlCeParameter("@f_Attribute1", (object)num13),
				new SqlCeParameter("@f_Attribute2", (object)num5),
				new SqlCeParameter("@f_Provider", (object)parms[14]),
				new SqlCeParameter("@f_CarSupplier", (object)parms[5]),
				new SqlCeParameter("@f_CalUnitIndex", (object)parms[7]),
				new SqlCeParameter("@f_UnitCoeff", (object)Utility.StringConvert.str2int8(row["f_SecUnitIndex"]?.ToString())),
				new SqlCeParameter("@f_LockAmount", (object)Utility.StringConvert.str2int8(row["f_LockAmount"]?.ToString())),
				new SqlCeParameter("@f_TempAmount", (object)parms[15]),
				new SqlCeParameter("@f_SecAmount", (object)Utility.StringConvert.str2double(row["f_SecAmount"]?.ToString())),
				new SqlCeParameter("@f_SecLockAmount", (object)Utility.StringConvert.str2double(row["f_SecLockAmount"]?.ToString())),
				new SqlCeParameter("@f_SecTempAmount", (object)Utility.StringConvert.str2double(row["f_SecTempAmount"]?.ToString())),
				new SqlCeParameter("@f_UnitIndex", (object)Utility.StringConvert.str2double(row["f_SecWeight"]?.ToString())),
				new SqlCeParameter("@f_DynAmount", (object)Utility.StringConvert.str2double(row["f_DynAmount"]?.ToString())),
				new SqlCeParameter("@f_Spec", (object)Utility.StringConvert.str2double(row["f_SecPrice"]?.ToString())),
				new SqlCeParameter("@f_SpecVal", (object)Utility.StringConvert.str2double(row["f_SpecVal"]?.ToString())),
				new SqlCeParameter("@f_CarPrice", (object)Utility.StringConvert.str2double(row["f_CarPrice"]?.ToString())),
				new SqlCeParameter("@f_CarNotaxPrice", (object)Utility.StringConvert.str2double(row["f_CarNotaxPrice"]?.ToString())),
				new SqlCeParameter("@f_ReadAdjustType", (object)Utility.StringConvert.str2double(row["f_ReadAdjustType"]?.ToString())),
				new SqlCeParameter("@f_ReadAdjustOption", (object)Utility.StringConvert.str2double(row["f_ReadAdjustOption"]?.ToString())),
				new SqlCeParameter("@f_SecClassIndex", (object)Utility.StringConvert.str2double(row["f_ConvertPrice"]?.ToString())),
				new SqlCeParameter("@f_ChangeAmount", (object)num16),
				new SqlCeParameter("@f_ChangeWeight", (object)Utility.StringConvert.str2double(row["f_ChangeWeight"]?.ToString())),
				new SqlCeParameter("@f_ChangeBoxNum", (object)Utility.StringConvert.str2double(row["f_ConvertTaxPrice"]?.ToString())),
				new SqlCeParameter("@f_Price1", (object)num17),
				new SqlCeParameter("@f_Price2", (object)Utility.StringConvert.str2double(row["f_Price2"]?.ToString())),
				new SqlCeParameter("@f_Price3", (object)Utility.StringConvert.str2int8(row["f_PriceOption"]?.ToString())),
				new SqlCeParameter("@f_Price4", (object)Utility.StringConvert.str2int8(row["f_ConvertPriceOption"]?.ToString())),
				new SqlCeParameter("@f_Price5", (object)Utility.StringConvert.str2double(row["f_Price5"]?.ToString())),
				new SqlCeParameter("@f_Price6", (object)Utility.StringConvert.str2int8(row["f_Price6"]?.ToString())),
				new SqlCeParameter("@f_Price7", (object)num2)
			};
			// The statement and its parameters are only handed over here. Execution, any
			// transaction and any error from the database happen wherever the caller runs the
			// SqlDB batch.
			db.AddSQL(inSQL, value2);
			// There is no failure return; every problem raised above surfaces as an exception
			// instead.
			return true;
		}
	}
}
