/*
 * Reads goods-return records from T_WareBack and reports summaries, details, a combined listing
 * and bills after a date. Each query method builds its SQL and parameter array, then runs it
 * through a new SqlDB with the inherited bXmlFormat and bWithSchema settings. It puts the
 * resulting text into the inherited OutParameter and returns the success flag from the database
 * call. The summary and listing queries add their BackType restriction to the caller's condition
 * clause.
 */
using System;
using System.Data.SqlClient;
using Database;
using Utility;
using System.Data.SqlServerCe;

namespace LogicLayer
{
    public class WareBackFactory:BussLogicBase
    {

        /// <summary>
        /// Counts return records and totals BackAmt per CurrShopCode, counting only rows whose
        /// BackType is 0 or 2.
        /// </summary>
        public bool GetSummary(string condition)
        {
            bool result = false;
            string strResult = "";

            string strSql = @"select CurrShopCode as ShopCode,'รขร‚' as TypeName,count(WareCode) as RecCount,sum(BackAmt) as Qty  from T_WareBack ";

            string strWhere = "";
            // The helper parses the caller's condition into parameters and returns the matching
            // clause through strWhere. A non-empty clause gets " and " appended so the BackType
            // filter joins it. An empty clause is replaced by "Where ", giving "from T_WareBack
            // Where  (BackType=0 or BackType=2) group by CurrShopCode".
            SqlCeParameter[] prams = ConditionHelper.GetParameters(condition, out strWhere);
            if (!string.IsNullOrEmpty(strWhere))
            {
                strWhere += " and ";
            }
            else
            {
                strWhere = "Where ";
            }
            // The group by must come after every filter, so it is appended last.
            strWhere += string.Format(" (BackType=0 or BackType=2) group by CurrShopCode");
            strSql += strWhere;
            SqlDB objSql = new SqlDB();
            result = objSql.ExecQuerySql(strSql, prams, ref strResult, bXmlFormat, bWithSchema);
            OutParameter = strResult;

            return result;
        }

        /// <summary>
        /// Looks up currShopCode for one return bill number.
        /// </summary>
        public bool GetShopcodeByBillnum(string billnum)
        {
            try
            {
                string strResult = "";

                string strSql = @"select currShopCode from T_wareback where backbillnum=@backbillnum ";

                SqlCeParameter[] prams = new SqlCeParameter[]
            {
                new SqlCeParameter("@backbillnum",billnum),
            };

                SqlDB objSql = new SqlDB();
                Boolean result = objSql.ExecQuerySql(strSql, prams, ref strResult, bXmlFormat, bWithSchema);
                OutParameter = strResult;

                return result;
            }catch(Exception e)
            {
                Console.WriteLine("Error:" + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Returns every column of one return bill's rows, newest BackDate first.
        /// </summary>
        public bool GetDetail(string billnum)
        {
            bool result = false;
            string strResult = "";
            string strSql = @"select * from T_WareBack  where BackBillNum=@BackBillNum  order by BackDate desc";

            SqlCeParameter[] prams = new SqlCeParameter[]
            {
                new SqlCeParameter("@BackBillNum",billnum),
            };

            SqlDB objSql = new SqlDB();
            result = objSql.ExecQuerySql(strSql, prams, ref strResult, bXmlFormat, bWithSchema);
            OutParameter = strResult;
            return result;
        }

        /// <summary>
        /// Lists return rows with display-name column aliases for the same BackType 0 or 2 set as
        /// the summary, without grouping.
        /// </summary>
        public bool GetSynthesis(string condition)
        {
            bool result = false;
            string strResult = "";

            // strftime turns BackDate into text shaped like 2000-01-31 08:05:09 under the alias
            // column.
            string strSql = @"select VipCode as 会员代码,WareName as 名称,
                               WareGid,ShopName as 店名,ShopCode as 店号,ReadWareCode as 条码,
                               strftime('%Y-%m-%d %H:%M:%S',BackDate) as 退库日期,BackPrice as 单价,
                               StateName as 状态,BusiName as 促销类型,PromotionBillNum as 促销单号,BackAmt as 数量,
                               TypeName as 退库类型,Amt as 总金额,BackUserName as 操作员,BackRemark as 备注,CurrShopCode as 续收店号,CurrRate as 现折比例 
                               from T_WareBack ";
            string strWhere = "";
            SqlCeParameter[] prams = ConditionHelper.GetParameters(condition, out strWhere);

            if (!string.IsNullOrEmpty(strWhere))
            {
                strWhere += " and ";
            }
            else
            {
                strWhere = "Where ";
            }
            strWhere += " (BackType=0 or BackType=2)";
            strSql += strWhere;

            SqlDB objSql = new SqlDB();
            result = objSql.ExecQuerySql(strSql, prams, ref strResult, bXmlFormat, bWithSchema);
            OutParameter = strResult;
            return result;
        }

        /// <summary>
        /// Convenience overload that applies no shop filter.
        /// </summary>
        public bool GetBillsByDate(string time)
        {
            return GetBillsByDate(time, "");
        }

        public bool GetBillsByDate(string time, string strQueryShop) {
            bool result = false;
            string strResult = "";

            // The comparison is strict, so a row whose BackDate equals time is not returned.
            string strSql = string.Format(@"select * from T_WareBack where BackDate>@time ");

                // The shop condition is added only for a non-empty shop code. Otherwise every
                // shop's rows after the date are returned.
                if (!string.IsNullOrEmpty(strQueryShop))
                {
                    strSql += " and CurrShopCode=@strQueryShop";
                }

                SqlCeParameter[] prams = new SqlCeParameter[]
            {
                new SqlCeParameter("@time",time),
                new SqlCeParameter("@strQueryShop",strQueryShop),
            };

                SqlDB objSql = new SqlDB();
                result = objSql.ExecQuerySql(strSql, prams, ref strResult, bXmlFormat, bWithSchema);
                OutParameter = strResult;
            return result;
        }
    }
}
