/*
 * Runs sale-history queries and one delete through SqlDB, building each SQL string together with
 * its SqlCeParameter array. The query methods hand SqlDB the bXmlFormat and bWithSchema flags,
 * store the text it returns in OutParameter, and pass its success flag back to the caller.
 * GetSaledWareInfo builds its filter one clause at a time, and bHasWhere decides whether each
 * clause starts with " where" or " and". DeleteHistorySaleData removes one month of rows for one
 * customer code inside a transaction and turns any exception into false.
 */
using System;
using Utility;
using Database;
using SystemConfignamespace;
using System.Data.SqlServerCe;

//---------------------------------------------------------------------------
namespace LogicLayer
{
	public partial class SaleHistoryInfo:BussLogicBase
	{
        public bool GetTodaySale()
        {
            // An empty shop string means no shop filter, so no parameter array is built.
            return this.GetTodaySale("");
        }
        public bool GetTodaySale(string strQueryShop)
        {
            bool bRet = false;
            string strOut = "";
            string strSql = "exec Report_TodayOption";

            // Stays null unless a shop is given, so the plain call passes a null parameter array
            // to SqlDB.
            SqlCeParameter[] arrParam = null;
            if (!string.IsNullOrEmpty(strQueryShop))
            {
                //添加查询柜组权限
                strSql += " and e.工号 in( select 工号 from  tmpDB.dbo.加盟商柜组表 where 加盟商=@加盟商)";
                arrParam = new SqlCeParameter[]{ new SqlCeParameter("@加盟商",strQueryShop)};
            }

            SqlDB sqlDb = new SqlDB();
            bRet = sqlDb.ExecQuerySql(strSql, arrParam,ref strOut, bXmlFormat, bWithSchema);

            // OutParameter is assigned even when the query fails, so callers should check the
            // return value first.
            OutParameter = strOut;
            return bRet;
        }
        public bool GetSaledWareInfo(string strQueryVar)
        {
            bool bRet = false;
            string strOut = "";
            bool bHasWhere = false;

            // Positional fields: 0 group ID, 1 category ID, 2 begin date, 3 end date, 4 style
            // number, 5 ware code or barcode.
            string[] arrParam = StringDealer.ParseStringParam_sx(strQueryVar);
            if (arrParam == null || arrParam.Length < 6)
            {
                // Fewer than six fields returns before any query, leaving OutParameter unchanged.
                return false;
            }

            string strSql = "select s.货号,s.款号,s.柜组,s.大类,s.数量,s.金额,s.交款日期 from T_SaleHistory s";
            // The array is sized to the field count, not to the filters used, so any slot for an
            // empty field stays null.
            SqlCeParameter[] arrSqlParam = new SqlCeParameter[arrParam.Length];
            int nIndex = 0;
            if (arrParam[0].Length > 0)
            {
                if (bHasWhere)
                {
                    strSql += " and s.柜组ID=@柜组ID";
                }
                else
                {
                    bHasWhere = true;
                    strSql += " where s.柜组ID=@柜组ID";
                }
                arrSqlParam[nIndex++] = new SqlCeParameter("@柜组ID", arrParam[0]);
            }
            if (arrParam[1].Length > 0)
            {
                if (bHasWhere)
                {
                    strSql += " and s.大类别ID=@大类别ID";
                }
                else
                {
                    bHasWhere = true;
                    strSql += " where s.大类别ID=@大类别ID";
                }
                arrSqlParam[nIndex++] = new SqlCeParameter("@大类别ID", arrParam[1]);
            }
            // Either date bound alone enables the range; only the supplied bounds are added as
            // parameters, so a missing bound leaves that side open.
            if (arrParam[2].Length > 0 || arrParam[3].Length > 0)
            {
                if (bHasWhere)
                {
                    strSql += " and";
                }
                else
                {
                    bHasWhere = true;
                    strSql += " where";
                }
                // Both bounds give a between; a begin alone gives ">= @tmpBeginDate", and an end
                // alone gives "<= @tmpEndDate".
                if (arrParam[2].Length > 0 && arrParam[3].Length > 0)
                {
                    strSql += " s.交款日期 between @tmpBeginDate and @tmpEndDate";
                }
                else if (arrParam[2].Length > 0)
                {
                    strSql += " s.交款日期>=@tmpBeginDate";
                }
                else
                {
                    strSql += " s.交款日期<=@tmpEndDate";
                }
                if (arrParam[2].Length > 0)
                {
                    arrSqlParam[nIndex++] = new SqlCeParameter("@tmpBeginDate", arrParam[2]);
                }
                if (arrParam[3].Length > 0)
                {
                    arrSqlParam[nIndex++] = new SqlCeParameter("@tmpEndDate", arrParam[3]);
                }
            }
            if (arrParam[4].Length > 0)
            {
                if (bHasWhere)
                {
                    strSql += " and s.款号=@款号";
                }
                else
                {
                    bHasWhere = true;
                    strSql += " where s.款号=@款号";
                }
                arrSqlParam[nIndex++] = new SqlCeParameter("@款号", arrParam[4]);
            }
            if (arrParam[5].Length > 0)
            {
                string strWare = arrParam[5];
                string strNum = string.Empty;
                string strPrefix = string.Empty;
                // When ExtraNum returns a negative value and the ware starts with
                // SystemConfig.shopcode, the shop code becomes the prefix and the rest becomes the
                // number. For example, shop code "AB" and ware "AB123" give prefix "AB" and number
                // "123".
                int nNum = StringDealer.ExtraNum(strWare, ref strNum, ref strPrefix);
                if (nNum < 0 && strWare.Length >= SystemConfig.shopcode.Length && strWare.Substring(0, SystemConfig.shopcode.Length) == SystemConfig.shopcode)
                {
                    strPrefix = SystemConfig.shopcode;
                    strNum = strWare.Substring(SystemConfig.shopcode.Length);
                }
                if (bHasWhere)
                {
                    // A row matches if its 货号 equals the whole input, or if 客户编号 and 货号 equal the
                    // prefix and number, or if 条码 equals the whole input. The three inline values
                    // go through EscapeSqlText because they are placed in the text rather than
                    // passed as parameters.
                    strSql += string.Format(" and (s.货号=@tmpWare or (s.客户编号='{0}' and s.货号='{1}') or s.条码='{2}')", EscapeSqlText(strPrefix), EscapeSqlText(strNum), EscapeSqlText(strWare));
                }
                else
                {
                    bHasWhere = true;
                    strSql += string.Format(" where (s.货号=@tmpWare or (s.客户编号='{0}' and s.货号='{1}') or s.条码='{2}')", EscapeSqlText(strPrefix), EscapeSqlText(strNum), EscapeSqlText(strWare));
                }
                arrSqlParam[nIndex++] = new SqlCeParameter("@tmpWare", strWare);
            }
            // The quantity filter is always added, so rows with zero quantity never appear, and
            // results come back ordered by payment date.
            if (bHasWhere)
            {
                strSql += " and s.数量<>0 order by s.交款日期";
            }
            else
            {
                strSql += " where s.数量<>0 order by s.交款日期";
            }

            SqlDB sqlDb = new SqlDB();
            bRet = sqlDb.ExecQuerySql(strSql, arrSqlParam, ref strOut, bXmlFormat, bWithSchema);

            OutParameter = strOut;
            return bRet;
        }

        private static string EscapeSqlText(string strValue)
        {
            // Doubles each single quote so the value fits inside a quoted SQL literal, e.g. O'Neil
            // becomes O''Neil; null is returned as null.
            return strValue == null ? null : strValue.Replace("'", "''");
        }

        public bool DeleteHistorySaleData(string monthid, string shopcode)
        {
            try
            {
                //fperiod 年份,月份
                int nYear = StringConvert.str2int32(monthid.Substring(0, 4));
                // monthid is read as four year digits followed by the month, so a trailing "07"
                // gives month 7. A value shorter than four characters, or a month outside 1 to 12,
                // throws here or in the DateTime constructor and ends up as false.
                int nMonth = StringConvert.str2int32(monthid.Substring(4));
                DateTime fperiod = new DateTime(nYear, nMonth, 1);

                // The month and year are both compared, so only rows from that calendar month and
                // that customer code are deleted.
                string strSQL = @"delete from T_SaleHistory
                                  where month(交款日期)=month(@fperiod) and year(交款日期)=year(@fperiod) and  客户编号=@加盟商 ";
                SqlCeParameter[] arrparams = new SqlCeParameter[]{
                                             new SqlCeParameter("@fperiod",fperiod),
                                             new SqlCeParameter("@加盟商",shopcode)
                                             };

                SqlDB sqlDb = new SqlDB();
                sqlDb.AddSQL(strSQL, arrparams);

                string strError = null;
                // strError is filled by the call but not passed on; callers see only the boolean.
                bool bRet = sqlDb.ExecSQLTran(ref strError);
                return bRet;
            }
            catch (Exception) { return false; }
        }
        public bool GetSaleInfoByWareID(string warecode)
        {
            bool bRet = false;
            string strOut = "";

            // Only the ware-code list argument gets a value, bound to @tmpWare; every other
            // procedure argument is passed as null.
            string strSql = @"exec Report_Consumptive 
                              @tmpBeginDate=null,
								@tmpEndDate=null,
								@tmpBeginDate1=null,
								@tmpEndDate1=null,
								@tmpSupplier=null,
								@tmpWarecodelist=@tmpWare,
								@tmpBrandList=null,
								@tmpTypeList=null,
								@tmpSeriesInput=null,
								@tmpFinishGoodid=null,
								@tmpIsSale=null,
								@TmpWorkno=null,
								@TmpIsBasic=null";

            SqlCeParameter[] arrParam = new SqlCeParameter[]{ new SqlCeParameter("@tmpWare",warecode)};
            
            SqlDB sqlDb = new SqlDB();
            bRet = sqlDb.ExecQuerySql(strSql, arrParam,ref strOut, bXmlFormat, bWithSchema);

            OutParameter = strOut;
            return bRet;
        }
    }
}
