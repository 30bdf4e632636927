/*
 * Builds and reads a table of monthly accounting periods in sstmonthaccInfo. Add opens a
 * connection and hands it to InitDay. InitDay empties the table through InitDayTable, then writes
 * one row per month through InsertRecord; each row runs from a start day to the day before the
 * next start. The instance readers query the same table using the yyyyMMdd start-day key. Get
 * pages through it twelve months at a time from the earliest key, and GetRecordNum estimates how
 * many periods there are. GetFirst returns the earliest row as text in OutParameter, while
 * GetFirst4Local returns it as a DataTable.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using System.Data.OleDb;
using Database;
using Utility;

namespace LogicLayer
{
    public class FinanceMonthInfo : BussLogicBase
    {
        #region private
        /// <summary>
        /// Returns true only when at least one row was deleted, so an already empty table gives
        /// false; InitDay ignores this result and goes on to insert.
        /// </summary>
        private static bool InitDayTable(ref SqlDB db)
        {
            bool bHaveRead = false;
            string strError = "";

            string strSql = "DELETE FROM sstmonthaccInfo";

            db.SqlStr = strSql;

           
                if (db.ExecNonQuerySql(null, ref strError) >= 1)
                {
                    bHaveRead = true;
                }
           
            return bHaveRead;
        }


        /// <summary>
        /// The VALUES list names no columns, so the table's columns must be in this order: the
        /// yyyyMMdd text key, the start date, the end date. Returns true when the insert affected
        /// at least one row.
        /// </summary>
        private static bool InsertRecord(ref SqlDB db, DateTime dtStart, DateTime dtEnd)
        {
            bool bHaveRead = false;
            string strError = "";

            string strSql = "INSERT INTO sstmonthaccInfo VALUES(@cStartDay, @cStart, @cEnd)";
            db.SqlStr = strSql;
            SqlCeParameter[] paraArr = new SqlCeParameter[]
            {
                new SqlCeParameter("@cStartDay", dtStart.ToString("yyyyMMdd")),
                new SqlCeParameter("@cStart", dtStart),
                new SqlCeParameter("@cEnd", dtEnd)
            };

            if (db.ExecNonQuerySql(paraArr, ref strError) >= 1)
            {
                bHaveRead = true;
            }

            return bHaveRead;
        }


        /// <summary>
        /// strStartYear must be a yyyyMMdd string. The initial values below are replaced by the
        /// parse, and any parse or date error lands in the catch and returns false. strTotalYear
        /// counts years, so 2 gives 24 periods.
        /// </summary>
        private static bool InitDay(ref SqlDB db, string strStartYear, string strTotalYear)
        {
            bool bHaveRead = false;
            int iYear = 2017;

            int iMonth = 01;
            int iDay = 01;
            int iHowYear = 20;
            try
            {
                iYear = Convert.ToInt32(strStartYear.Substring(0, 4));       //参数1  开始的年
                iMonth = Convert.ToInt32(strStartYear.Substring(4, 2));   //参数2  开始的月
                iDay = Convert.ToInt32(strStartYear.Substring(6, 2));     //参数3  开始的日
                iHowYear = Convert.ToInt32(strTotalYear);                                    //参数4  初始化几年
                int iMonths = 12 * iHowYear;                                                         //共生成几月

                DateTime dtStart = new DateTime(iYear, iMonth, iDay);

                InitDayTable(ref db);

                // With zero years the loop never runs, so the table is left empty and the method
                // returns false.
                for (int i = 0; i < iMonths; i++)
                {
                    // AddMonths clamps to the month's end, so a start on the 31st gives a February
                    // period starting on the 28th, and later periods keep the 28th. A start on the
                    // 15th gives periods from the 15th to the 14th of the next month.
                    DateTime dtNew = dtStart.AddMonths(1);
                    bHaveRead = InsertRecord(ref db, dtStart, dtNew.AddDays(-1));
                    // Stops at the first failed insert and returns false, leaving the rows already
                    // written in place.
                    if (!bHaveRead)
                    {
                        break;
                    }

                    dtStart = dtNew;

                }
            }
            catch (Exception)
            {
                bHaveRead = false;
            }
            return bHaveRead;
        }
        #endregion

        #region 外部调用接口



        public static bool Add(string strStartDate, string strTotalYear)
        {
           
            SqlDB db = null;
            bool success = false;
            string strProviderError = "";
            try
            {
                db = new SqlDB();
                // On open failure the method returns false; the finally block still calls CloseDB
                // because db is already set.
                if (!db.OpenDB(ref strProviderError))
                {
                    System.Console.WriteLine("open database failed!");
                    return false;
                }
               
                success = InitDay(ref db, strStartDate, strTotalYear);
               
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine("Execption:" + ex.ToString());
                success = false;
            }
            finally
            {
                if (db != null)
                {
                    db.CloseDB();
                }
            }
            return success;
        }


        public bool Delete()
        {
            bool bResult = false;
            string strOutput = "";

            string strSql = "DELETE FROM sstmonthaccInfo";

            SqlDB db = new SqlDB();

           

                // Returns true only if rows were deleted; an empty table gives false and leaves
                // OutParameter unchanged.
                if (db.ExecNonQuerySql(strSql, null, ref strOutput) >= 1)
                {
                    this.OutParameter = strOutput;
                    bResult = true;
                }
            
            return bResult;     
        }


        //获取月份信息
        public bool Get(string pageno)
        {
            bool bResult = false;
            string strOutPut = "";
            try
            {
                SqlDB db = new SqlDB();
                // The base date is the start day of the first stored period.
                string strBase = db.ExecQuerySqlLocal("select min(cStartDay) from sstmonthaccInfo", null, ref strOutPut).Rows[0][0].ToString();
                // On an empty table the minimum comes back as DBNull, whose text is empty, so
                // Substring throws and the catch returns false; a non-numeric page number fails
                // the same way.
                int iYear = Convert.ToInt32(strBase.Substring(0, 4));    //参数1  开始的年
                int iMonth = Convert.ToInt32(strBase.Substring(4, 2)); //参数2  开始的月
                int iDay = Convert.ToInt32(strBase.Substring(6, 2));     //参数3  开始的日

                DateTime dtStart = new DateTime(iYear, iMonth, iDay);
                // Each page covers twelve months: page 1 starts at the base, and page 3 starts at
                // the base plus 24 months. The key is compared as yyyyMMdd text, which sorts in
                // date order. The query has no upper bound, so it returns every period from that
                // start onward.
                string strStart = dtStart.AddMonths(12 * (Convert.ToInt32(pageno) - 1)).ToString("yyyyMMdd");

                string strSql = "select * from sstmonthaccInfo where cStartDay >= @cStartDay order by cStartDay";

                SqlCeParameter[] paramArr =
                        {       
                            new SqlCeParameter("@cStartDay", strStart),
                        };

                // bXmlFormat and bWithSchema are inherited from BussLogicBase and passed through
                // to shape the result text.
                bResult = db.ExecQuerySql(strSql, paramArr, ref strOutPut,bXmlFormat, bWithSchema);
                this.OutParameter = strOutPut;
            }
            catch (Exception)
            {
                bResult = false;
            }
            return bResult;
        }


        //获取一共有几条，生成了几期的月结
        public bool GetRecordNum()
        {
            bool bResult = false;
            string strOutPut = "";
            // Estimates the period count as days since the start day of the first stored period
            // divided by 30, rounded, plus one; 45 days gives round(1.5)+1 = 3.
            string strSql = "select ROUND(DATEDIFF(dd,(select min(cStartDay) from sstmonthaccInfo),CONVERT(CHAR,GETDATE(),112))/30.0,0)+1 'nums'";

            SqlDB db = new SqlDB();
            bResult = db.ExecQuerySql(strSql, null, ref strOutPut, bXmlFormat, bWithSchema);
            this.OutParameter = strOutPut;
            return bResult;
        }

        //获取第一条
        public bool GetFirst()
        {
            bool bResult = false;
            string strOutPut = "";
            string strSql = "select top 1 * from sstmonthaccInfo order by cStartDay asc ";

            SqlDB db = new SqlDB();
            bResult = db.ExecQuerySql(strSql, null, ref strOutPut, bXmlFormat, bWithSchema);
            this.OutParameter = strOutPut;
            return bResult;
        }

        //从本地获取，客户端离线后的使用
        public DataTable GetFirst4Local()
        {
            string strOutPut = "";
            string strSql = "select top 1 * from sstmonthaccInfo order by cStartDay asc ";

            SqlDB db = new SqlDB();
            // Returns the table from ExecQuerySqlLocal instead of writing OutParameter, so it
            // reads through the local path that GetFirst does not use.
            DataTable dt = db.ExecQuerySqlLocal(strSql, null, ref strOutPut);
            return dt;
        }

        #endregion

    }
}
