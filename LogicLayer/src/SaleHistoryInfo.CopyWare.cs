using System;
using System.Data.SqlServerCe;
using System.Data;
using Utility;
using Database;
using System.Runtime.CompilerServices;
namespace LogicLayer
{
    public partial class SaleHistoryInfo : BussLogicBase
    {
        /// <summary>
        /// Copies one YJ_SaleHistory row for item warecode onto counter incountercode, using a row
        /// from outcountercode, or from any counter when outcountercode is empty, as the template.
        /// It returns true when the target counter already has a row for the item, or when
        /// ExecSQLTran reports success for the insert. It returns false when no template row is
        /// found, when ExecSQLTran reports failure, or when any exception is thrown. A null
        /// outcountercode throws on .Length, and the empty catch turns that into false. Calling it
        /// twice is harmless, because the first query stops the second call before it inserts
        /// anything.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
		public bool CopyWareInfo(string warecode, string incountercode, string outcountercode)
		{
			// Passed by ref to every SqlDB call to receive error text, but this method returns
			// only a bool, so the text does not reach the caller.
			string strError = "";
			SqlDB Sdb = new SqlDB();
			string strSQL;
			SqlCeParameter[] args;

			DataTable Dt;

			try
			{
				// The first lookup checks only the target counter; existing data there always wins
				// over the copy.
				strSQL = "SELECT ItemCode FROM YJ_SaleHistory WHERE ItemCode = @ItemCode AND CounterCode = @CounterCode";
				args = new SqlCeParameter[2];
				args[0] = new SqlCeParameter("@ItemCode", warecode);
				args[1] = new SqlCeParameter("@CounterCode", incountercode);
				//先查询出该商品的全部原有数据是否存在对应于该柜台的数据，若已存在则无需继续
				Dt = Sdb.ExecQuerySqlLocal(strSQL, args,ref strError);
				// A null table and an empty table are treated alike and both fall through to the
				// copy path, so a failed lookup still leads to an insert attempt.
				if(Dt!=null && Dt.Rows.Count>0)
				{
					return true;
				}

				strSQL = "SELECT * FROM YJ_SaleHistory WHERE ItemCode = @ItemCode";
				// With an empty outcountercode the counter filter is dropped, and the template may
				// be any counter's row for this item, including rows from several counters.
				if(outcountercode.Length>0)
				{
					strSQL += " AND CounterCode = @CounterCode";
				}
				// The @CounterCode parameter is built even when the SQL text was not extended to
				// use it.
				args = new SqlCeParameter[2];
				args[0] = new SqlCeParameter("@ItemCode", warecode);
				args[1] = new SqlCeParameter("@CounterCode", outcountercode);

				Dt = Sdb.ExecQuerySqlLocal(strSQL, args,ref strError);

				// Nothing to copy from, so nothing is written and the caller sees false.
				if(Dt==null || Dt.Rows.Count==0)
				{
					return false;
				}

				// These defaults are what get inserted for any column missing from the result set;
				// CheckFlag alone starts at 2 rather than zero or empty.
				string vItemCode = "";
				int vSerialNumber = 0;
				int vSpecLargeCode = 0;
				int vSpecMidCode = 0;
				int vSpecSmallCode = 0;
				int vUnitCode = 0;
				int vLastRows = 0;
				int vSaleCode = 0;
				string vItemDesc = "";
				string vSpecCode = "";
				string vSpecDesc = "";
				string vCompanyDesc = "";
				string vBatchNo = "";
				string vValidityDate = "";
				string vPassCode = "";
				string vBarcode = "";
				string vCompanyCode = "";
				string vWareLicence = "";
				string vCounterCode = "";
				string vDrugForm = "";
				double vSellPrice=0;
				double vSellCost=0;
				double vSpecCost=0;
				double vSpecPrice=0;
				double vSpecRePrice=0;
				double vTranslucent=0;
				double vSpecLarge=0;
				double vExceedDays=0;
				double vShopCost=0;
				string vMadeDate = "";
				string vSpecStatus = "";
				string vSpecDirect = "";
				string vWareClass = "";
				int vSellPack=0;
				int vReturnPack=0;
				double vSellAmount=0;
				double vReturnAmount=0;
				double vGivenAmount=0;
				int vCheckFlag = 2;

				// Only Rows[0] is read. When several rows match, the query has no ORDER BY, so the
				// template row is whichever the database returns first.
				if(Dt.Columns.Contains("ItemCode"))
				{
					vItemCode = Dt.Rows[0]["ItemCode"].ToString();
				}
				if(Dt.Columns.Contains("SerialNumber"))
				{
					vSerialNumber = StringConvert.str2int32(Dt.Rows[0]["SerialNumber"].ToString());
				}
				if(Dt.Columns.Contains("SpecLargeCode"))
				{
					vSpecLargeCode = StringConvert.str2int32(Dt.Rows[0]["SpecLargeCode"].ToString());
				}
				if(Dt.Columns.Contains("SpecMidCode"))
				{
					vSpecMidCode = StringConvert.str2int32(Dt.Rows[0]["SpecMidCode"].ToString());
				}
				if(Dt.Columns.Contains("SpecSmallCode"))
				{
					vSpecSmallCode = StringConvert.str2int32(Dt.Rows[0]["SpecSmallCode"].ToString());
				}
				// The column check only guards a reset: the source value is never read, and the
				// new counter starts with zero given quantity.
				if(Dt.Columns.Contains("GivenAmount"))
				{
					vGivenAmount = 0;
				}
				if(Dt.Columns.Contains("UnitCode"))
				{
					vUnitCode = StringConvert.str2int32(Dt.Rows[0]["UnitCode"].ToString());
				}
				if(Dt.Columns.Contains("ItemDesc"))
				{
					vItemDesc = Dt.Rows[0]["ItemDesc"].ToString();
				}
				if(Dt.Columns.Contains("SpecCode"))
				{
					vSpecCode = Dt.Rows[0]["SpecCode"].ToString();
				}
				if(Dt.Columns.Contains("SpecDesc"))
				{
					vSpecDesc = Dt.Rows[0]["SpecDesc"].ToString();
				}
				if(Dt.Columns.Contains("CompanyCode"))
				{
					vCompanyCode = Dt.Rows[0]["CompanyCode"].ToString();
				}
				if(Dt.Columns.Contains("CompanyDesc"))
				{
					vCompanyDesc = Dt.Rows[0]["CompanyDesc"].ToString();
				}
				if(Dt.Columns.Contains("BatchNo"))
				{
					vBatchNo = Dt.Rows[0]["BatchNo"].ToString();
				}
				if(Dt.Columns.Contains("ValidityDate"))
				{
					vValidityDate = Dt.Rows[0]["ValidityDate"].ToString();
				}
				if(Dt.Columns.Contains("PassCode"))
				{
					vPassCode = Dt.Rows[0]["PassCode"].ToString();
				}
				if(Dt.Columns.Contains("SellPrice"))
				{
					vSellPrice = StringConvert.str2double(Dt.Rows[0]["SellPrice"].ToString());
				}
				if(Dt.Columns.Contains("SellCost"))
				{
					vSellCost = StringConvert.str2double(Dt.Rows[0]["SellCost"].ToString());
				}
				if(Dt.Columns.Contains("SpecCost"))
				{
					vSpecCost = StringConvert.str2double(Dt.Rows[0]["SpecCost"].ToString());
				}
				if(Dt.Columns.Contains("SpecPrice"))
				{
					vSpecPrice = StringConvert.str2double(Dt.Rows[0]["SpecPrice"].ToString());
				}
				if(Dt.Columns.Contains("SpecRePrice"))
				{
					vSpecRePrice = StringConvert.str2double(Dt.Rows[0]["SpecRePrice"].ToString());
				}

				if(Dt.Columns.Contains("WareClass"))
				{
					vWareClass = Dt.Rows[0]["WareClass"].ToString();
				}
				if(Dt.Columns.Contains("SellPack"))
				{
					vSellPack = StringConvert.str2int32(Dt.Rows[0]["SellPack"].ToString());
				}
				if(Dt.Columns.Contains("ReturnPack"))
				{
					vReturnPack = StringConvert.str2int32(Dt.Rows[0]["ReturnPack"].ToString());
				}
				// As with GivenAmount, the sell and return amounts are zeroed rather than copied,
				// while SellPack and ReturnPack above keep the source values.
				if(Dt.Columns.Contains("SellAmount"))
				{
					vSellAmount = 0;
				}
				if(Dt.Columns.Contains("ReturnAmount"))
				{
					vReturnAmount = 0;
				}
				if(Dt.Columns.Contains("Barcode"))
				{
					vBarcode = Dt.Rows[0]["Barcode"].ToString();
				}
				if(Dt.Columns.Contains("LastRows"))
				{
					vLastRows = StringConvert.str2int32(Dt.Rows[0]["LastRows"].ToString());
				}
				if(Dt.Columns.Contains("SaleCode"))
				{
					vSaleCode = StringConvert.str2int32(Dt.Rows[0]["SaleCode"].ToString());
				}
				if(Dt.Columns.Contains("WareLicence"))
				{
					vWareLicence = Dt.Rows[0]["WareLicence"].ToString();
				}
				// ItemCode and CounterCode are read here, but the insert binds warecode and
				// incountercode instead, so the new row is keyed by the arguments.
				if(Dt.Columns.Contains("CounterCode"))
				{
					vCounterCode = Dt.Rows[0]["CounterCode"].ToString();
				}
				// ExceedDays, and later Translucent and SpecLarge, go through str2int32 even
				// though they are held in double variables.
				if(Dt.Columns.Contains("ExceedDays"))
				{
					vExceedDays = StringConvert.str2int32(Dt.Rows[0]["ExceedDays"].ToString());
				}
				if(Dt.Columns.Contains("ShopCost"))
				{
					vShopCost = StringConvert.str2double(Dt.Rows[0]["ShopCost"].ToString());
				}
				if(Dt.Columns.Contains("MadeDate"))
				{
					vMadeDate = Dt.Rows[0]["MadeDate"].ToString();
				}
				if(Dt.Columns.Contains("SpecStatus"))
				{
					vSpecStatus = Dt.Rows[0]["SpecStatus"].ToString();
				}
				if(Dt.Columns.Contains("SpecDirect"))
				{
					vSpecDirect = Dt.Rows[0]["SpecDirect"].ToString();
				}
				if(Dt.Columns.Contains("Translucent"))
				{
					vTranslucent = StringConvert.str2int32(Dt.Rows[0]["Translucent"].ToString());
				}
				if(Dt.Columns.Contains("SpecLarge"))
				{
					vSpecLarge = StringConvert.str2int32(Dt.Rows[0]["SpecLarge"].ToString());
				}
				if(Dt.Columns.Contains("DrugForm"))
				{
					vDrugForm = Dt.Rows[0]["DrugForm"].ToString();
				}
				// LargessRates has no variable of its own; this sets vSellAmount to 0 again, and
				// that value feeds the @LargessRates parameter.
				if(Dt.Columns.Contains("LargessRates"))
				{
					vSellAmount = 0;
				}
				if(Dt.Columns.Contains("CheckFlag"))
				{
					// CheckFlag is parsed with str2int8; if the column is absent, the default of 2
					// is inserted.
					vCheckFlag = StringConvert.str2int8(Dt.Rows[0]["CheckFlag"].ToString());
				}
						
				// The statement lists 40 columns, and each one is filled from a named parameter in
				// the array below.
				strSQL = "INSERT INTO YJ_SaleHistory(ItemCode,CounterCode,ItemDesc,SellAmount,ReturnAmount,SellPack,ReturnPack,GivenAmount,SerialNumber,";
				strSQL += "SpecCode,SpecDesc,CompanyCode,CompanyDesc,SpecLargeCode,SpecMidCode,SpecSmallCode,UnitCode,SellPrice,SellCost,SpecCost,SpecPrice,SpecRePrice,";
				strSQL += "BatchNo,MadeDate,ValidityDate,WareClass,SpecStatus,SpecDirect,Translucent,SpecLarge,Barcode,LargessRates,LastRows,SaleCode,ExceedDays,ShopCost,WareLicence,DrugForm,PassCode,CheckFlag)";
				strSQL += " VALUES(@ItemCode,@CounterCode,@ItemDesc,@SellAmount,@ReturnAmount,@SellPack,@ReturnPack,@GivenAmount,@SerialNumber,";
				strSQL += "@SpecCode,@SpecDesc,@CompanyCode,@CompanyDesc,@SpecLargeCode,@SpecMidCode,@SpecSmallCode,@UnitCode,@SellPrice,@SellCost,@SpecCost,@SpecPrice,@SpecRePrice,";
				strSQL += "@BatchNo,@MadeDate,@ValidityDate,@WareClass,@SpecStatus,@SpecDirect,@Translucent,@SpecLarge,@Barcode,@LargessRates,@LastRows,@SaleCode,@ExceedDays,@ShopCost,@WareLicence,@DrugForm,@PassCode,@CheckFlag);";
				// The array has 40 slots, matching the 40 column placeholders. Parameters bind by
				// name, so their order here differs from the column order without effect. Adding a
				// column means adding a slot, a placeholder and a parameter together.
				args = new SqlCeParameter[40];		
				args[0] = new SqlCeParameter("@ItemCode", warecode);		
				// The target counter comes from the argument, not from the template row; this is
				// what makes the insert a copy onto the new counter.
				args[1] = new SqlCeParameter("@CounterCode", incountercode);		
				args[2] = new SqlCeParameter("@ItemDesc", vItemDesc);		
				args[3] = new SqlCeParameter("@SerialNumber", vSerialNumber);		
				args[4] = new SqlCeParameter("@SpecCode", vSpecCode);		
				args[5] = new SqlCeParameter("@SpecDesc",vSpecDesc);		
				args[6] = new SqlCeParameter("@CompanyCode", vCompanyCode);		
				args[7] = new SqlCeParameter("@CompanyDesc", vCompanyDesc);		
				args[8] = new SqlCeParameter("@SpecLargeCode", vSpecLargeCode);		
				args[9] = new SqlCeParameter("@SpecMidCode", vSpecMidCode);		
				args[10] = new SqlCeParameter("@SpecSmallCode", vSpecSmallCode);		
				args[11] = new SqlCeParameter("@UnitCode", vUnitCode);		
				args[12] = new SqlCeParameter("@SellPrice", vSellPrice);		
				args[13] = new SqlCeParameter("@SellCost", vSellCost);		
				args[14] = new SqlCeParameter("@SpecCost", vSpecCost);		
				args[15] = new SqlCeParameter("@SpecPrice",vSpecPrice);		
				args[16] = new SqlCeParameter("@SpecRePrice",vSpecRePrice);		
				args[17] = new SqlCeParameter("@BatchNo", vBatchNo);		
				args[18] = new SqlCeParameter("@MadeDate", vMadeDate);		
				args[19] = new SqlCeParameter("@ValidityDate", vValidityDate);		
				args[20] = new SqlCeParameter("@WareClass", vWareClass);		
				args[21] = new SqlCeParameter("@SpecStatus", vSpecStatus);		
				args[22] = new SqlCeParameter("@SpecDirect", vSpecDirect);		
				args[23] = new SqlCeParameter("@Translucent", vTranslucent);		
				args[24] = new SqlCeParameter("@SpecLarge", vSpecLarge);		
				args[25] = new SqlCeParameter("@Barcode", vBarcode);		
				// Always 0 at this point, since every path that assigns vSellAmount sets it to 0.
				args[26] = new SqlCeParameter("@LargessRates", vSellAmount);		
				args[27] = new SqlCeParameter("@LastRows", vLastRows);		
				args[28] = new SqlCeParameter("@SaleCode", vSaleCode);		
				args[29] = new SqlCeParameter("@ExceedDays", vExceedDays);		
				args[30] = new SqlCeParameter("@ShopCost", vShopCost);		
				args[31] = new SqlCeParameter("@WareLicence",vWareLicence);		
				args[32] = new SqlCeParameter("@SellPack",vSellPack);		
				args[33] = new SqlCeParameter("@SellAmount",vSellAmount);		
				args[34] = new SqlCeParameter("@DrugForm", vDrugForm);		
				args[35] = new SqlCeParameter("@PassCode", vPassCode);		
				// vCheckFlag is an int, so the parameter type is inferred from int even though the
				// value came from str2int8.
				args[36] = new SqlCeParameter("@CheckFlag",vCheckFlag);		
				args[37] = new SqlCeParameter("@ReturnAmount",vReturnAmount);		
				args[38] = new SqlCeParameter("@ReturnPack",vReturnPack);		
				args[39] = new SqlCeParameter("@GivenAmount",vGivenAmount);		

				// The insert is handed to Sdb and only runs when ExecSQLTran is called on the next
				// step; nothing is written by AddSQL alone.
				Sdb.AddSQL(strSQL, args);						
				

				// A false result from ExecSQLTran falls through to the final return false, with
				// the error text left in strError.
				if(Sdb.ExecSQLTran(ref strError))
				{
					return true;
				}
			}
			catch(Exception)
			{
			}
			// Reached when ExecSQLTran fails or when any exception in the try block is swallowed
			// by the empty catch, so callers cannot tell a missing template from a database error.
			return false;
		}

    }
}
