/*
 * Builds and clears the monthly analysis data for a month id made of year and month digits, and
 * reads that data back. Write methods queue statements on one SqlDB with AddSQL and run them
 * together with ExecSQLTran. If that fails, the text it returns goes into OutParameter. Read
 * methods run a single query and put the XML result into OutParameter, formatted by the base
 * class's bXmlFormat and bWithSchema. Each method creates its own SqlDB, so no queue is shared
 * between calls.
 */
using System;
using System.Linq;
using Database;
using Utility;
using System.Data;
using System.Data.SqlServerCe;
namespace LogicLayer
{
    public class AnalysisMonthDetail:BussLogicBase
    {
        /// <summary>
        /// Prepares a month for analysis. It clears AnalysisMonthDetail and linshipays, and removes
        /// that month's rows from CounterWorkLogSpot, shopsaleofday, TransSaleMonthLog and
        /// AnalysisMonthWaresSum. It then fills a per-month pbulletno table with the highest
        /// PlanIncome bill number of each day.
        /// </summary>
        public bool BornMonthData(string monthid)
        {
            try
            {
                #region
                SqlDB sqldb = new SqlDB();
                string sql = "";
                sql = @"Delete AnalysisMonthDetail";
                // Nothing runs until ExecSQLTran, so the early return below leaves the database
                // unchanged even though this statement is already queued.
                sqldb.AddSQL(sql, null);
                 string strsql = "", strsqlTmp = "";

                // monthid is later pasted into a table name with string.Format, so only digit
                // strings go on; null or empty input also returns false.
                if (string.IsNullOrEmpty(monthid) || !monthid.All(c => c >= '0' && c <= '9'))
                {
                    return false;
                }

                // For "202403" this gives year 2024 and month 3. Extra digits after the sixth
                // become part of the month, and a month outside 1 to 12 makes the DateTime
                // constructor throw, which the catch turns into false.
                int year= StringConvert.str2int32(monthid.Substring(0, 4));
                int mon= StringConvert.str2int32(monthid.Substring(4));  

                DateTime date=new DateTime(year,mon,1);
                // The range runs from midnight on the first day to one second before the next
                // month, e.g. 2024-03-01 00:00:00 to 2024-03-31 23:59:59, and both ends are
                // inclusive in the queries below.
                DateTime lastdate = date.AddMonths(1).AddSeconds(-1);

                strsql = @"Delete CounterWorkLogSpot where datex>=@begin and datex<=@end";
                SqlCeParameter[] prms = new SqlCeParameter[]{
                new SqlCeParameter("begin",date),
                new SqlCeParameter("end",lastdate)
                };
                sqldb.AddSQL(strsql, prms);

                strsql = @"Delete shopsaleofday where hdate>=@begin and hdate<=@end";
                prms = new SqlCeParameter[]{
                new SqlCeParameter("begin",date),
                new SqlCeParameter("end",lastdate)
                };
                sqldb.AddSQL(strsql, prms);

                strsqlTmp = "delete linshipays";
                sqldb.AddSQL(strsqlTmp, null);

                strsqlTmp = @"delete TransSaleMonthLog where monthid=@monthid";
                prms = new SqlCeParameter[]
                {
                    new SqlCeParameter("@monthid",monthid)
                };
                sqldb.AddSQL(strsqlTmp, prms);

                // Creates the month's table, e.g. pbulletno202403, only when sys.sysobjects lists
                // no user table of that name, so an existing table is kept.
                strsql = string.Format("IF NOT EXISTS(SELECT * FROM sys.sysobjects WHERE xtype = 'U' and name='pbulletno{0}') create table  pbulletno{0}(pid char(16) primary key,lastbno char(10) not null default 0) ", monthid);
                sqldb.AddSQL(strsql, null);
                strsql = @"delete AnalysisMonthWaresSum where monthid=@monthid";
                prms = new SqlCeParameter[]
                {
                    new SqlCeParameter("@monthid",monthid)
                };
                sqldb.AddSQL(strsql, prms);

                // Writes one row per distinct tdate in the month, with the date as pid and its
                // largest tbillno as lastbno.
                strsql = string.Format(@"Insert Into pbulletno{0}(pid,lastbno) Select tdate,Max(tbillno) from PlanIncome Where tdate>=@begin and tdate<=@end group by tdate ", monthid);
                prms = new SqlCeParameter[]
                {
                    new SqlCeParameter("@lastmonth",date.AddMonths(-1).ToString("yyyyMM")),
                    new SqlCeParameter("begin",date),
                    new SqlCeParameter("end",lastdate)
                };
                sqldb.AddSQL(strsql, prms);
                sql = "";
                // On failure ExecSQLTran fills sql with text that is passed on through
                // OutParameter; on success OutParameter is left as it was.
                bool ret = sqldb.ExecSQLTran(ref sql);
                if (!ret)
                {
                    OutParameter = sql;
                }
                return ret;
                #endregion
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The return value reports whether the query ran, not whether any month exists; the
        /// analysismonth rows are in OutParameter.
        /// </summary>
        public bool HasMonthData()
        {
            bool result = false;
            string strXmlInfo = "";
            string strsql = string.Format("select monthid from analysismonth");
            SqlDB sqldb = new SqlDB();
            result = sqldb.ExecQuerySql(strsql, null, ref strXmlInfo, bXmlFormat, bWithSchema);
            OutParameter = strXmlInfo;
            return result;
        }
        public bool GetLastMonth()
        {
            bool result = false;
            string strXmlInfo = "";
            string strsql = string.Format("select max(monthid) from analysismonth");
            SqlDB sqldb = new SqlDB();
            result = sqldb.ExecQuerySql(strsql, null, ref strXmlInfo, bXmlFormat, bWithSchema);
            OutParameter = strXmlInfo;
            return result;
        }
         /// <summary>
         /// Runs the same query as GetLastMonth but returns the DataTable from ExecQuerySqlLocal;
         /// the text written into strXmlInfo is dropped.
         /// </summary>
         public DataTable GetLastMonth4Local()
        {
            string strXmlInfo = "";
            string strsql = string.Format("select max(monthid) from analysismonth");
            SqlDB sqldb = new SqlDB();
            DataTable result = sqldb.ExecQuerySqlLocal(strsql, null,ref strXmlInfo);
            return result;
        }
        /// <summary>
        /// isSum "0" returns all matching rows ordered by wareskind, colorbh and sizebh. Any other
        /// value returns one row totalling counters and sumamount, and a null isSum throws.
        /// ConditionHelper splits conditon into a SQL fragment, placed after "where 1=1", and its
        /// parameters, so an empty fragment leaves the query unfiltered.
        /// </summary>
        public bool GetAnalysisMonthDetail(string isSum, string conditon)
        {
            bool result = false;
            string strXmlInfo = "";
            string retCondition = "";
            SqlCeParameter[] prms = ConditionHelper.GetParameters(conditon, out  retCondition);
            string strsql = "";
            if (isSum.Equals("0"))
            {
                strsql = string.Format(@"select * from AnalysisMonthDetail 
                                                         where 1=1 {0} 
                                                        order by wareskind,colorbh,sizebh", retCondition);
            }
            else {
                strsql = string.Format(@"select Sum(counters) counters,Sum(sumamount) sumamount from AnalysisMonthDetail 
                                                         where 1=1 {0}", retCondition);
            }
            SqlDB sqldb = new SqlDB();
            result = sqldb.ExecQuerySql(strsql, prms, ref strXmlInfo, bXmlFormat, bWithSchema);
            OutParameter = strXmlInfo;
            return result;
        }
        /// <summary>
        /// Same shape as GetAnalysisMonthDetail but over AnalysisMonthSum, with rows ordered by
        /// monthid.
        /// </summary>
        public bool GetAnalysisMonthSum(string isSum, string conditon) {
            bool result = false;
            string strXmlInfo = "";
            string retCondition = "";
            SqlCeParameter[] prms = ConditionHelper.GetParameters(conditon, out  retCondition);
            string strsql = "";
            if (isSum.Equals("0"))
            {
                strsql = string.Format(@"select * from AnalysisMonthSum 
                                                         where 1=1 {0}
                                                        order by monthid ", retCondition);
            }
            else {
                strsql = string.Format(@"select Sum(counters) counters,Sum(sumamount) sumamount from AnalysisMonthSum 
                                                         where 1=1 {0}  ", retCondition);
            }
            SqlDB sqldb = new SqlDB();
            result = sqldb.ExecQuerySql(strsql, prms, ref strXmlInfo, bXmlFormat, bWithSchema);
            OutParameter = strXmlInfo;
            return result;
        }
        /// <summary>
        /// Clears all of AnalysisMonthDetail and deletes the month from AnalysisMonthSum,
        /// AnalysisMonthWaresSum and analysismonth in one ExecSQLTran call. monthid gets no digit
        /// check here; a short string or an invalid month throws, and the catch returns false.
        /// </summary>
        public bool DeleteMonthData(string monthid) {
            try
            {
                #region

                SqlDB sqldb = new SqlDB();
                string sql = "";
                sql = @"Delete AnalysisMonthDetail";
                sqldb.AddSQL(sql, null);

                int year = StringConvert.str2int32(monthid.Substring(0, 4));
                int mon = StringConvert.str2int32(monthid.Substring(4));

                DateTime date = new DateTime(year, mon, 1);
                sql = @"delete AnalysisMonthSum where MonthId=@monthid";
                SqlCeParameter[] prms = new SqlCeParameter[]
                {
                    new SqlCeParameter("@monthid",date)
                };
                sqldb.AddSQL(sql, prms);

                sql = @"delete AnalysisMonthWaresSum where monthid=@monthid";
                prms = new SqlCeParameter[]
                {
                    new SqlCeParameter("@monthid",monthid)
                };
                sqldb.AddSQL(sql, prms);

                sql = @"delete analysismonth where monthid=@monthid";
                prms = new SqlCeParameter[]
                {
                    new SqlCeParameter("@monthid",monthid)
                };
                sqldb.AddSQL(sql, prms);
                sql = "";
                bool ret = sqldb.ExecSQLTran(ref sql);
                if (!ret)
                {
                    OutParameter = sql;
                }
                return ret;
                #endregion
            }
            catch (Exception)
            {
                return false;
            }

        }
    }
}
