/*
 * Hides or restores sale records in the local database, with SetWorkMode storing the percentage
 * and choosing the direction. HideRecords selects candidate rows and asks GetHideEndPosition how
 * many of them fit the percentage, counting the records returned by SD_BillCount. It then runs
 * per-bill statements for that leading run of rows. ShowRecords runs per-bill statements for every
 * selected row. Both read with ExecQuerySqlLocal before calling OpenDB, and both close in a
 * finally block.
 */
using System;
using System.Linq;
using Database;
using System.Data;
using Utility;
using System.Data.SqlServerCe;


namespace LogicLayer
{
    public class HideSaleInfo : BussLogicBase
    {
        /// <summary>
        /// The percentage of all records that hiding aims for, 60 until SetWorkMode replaces it. A
        /// value of 0 or less, or one large enough to push the cut past the candidate rows, makes
        /// GetHideEndPosition return 0, so nothing is hidden.
        /// </summary>
        private int HidePercent;
        public HideSaleInfo()
        {
            HidePercent = 60;
        }

        /// <summary>
        /// dHidePercent is stored in both directions; hidetype matters only when hiding and
        /// showtype only when showing.
        /// </summary>
        public bool SetWorkMode(bool bIsHide, int dHidePercent, int hidetype, int showtype)
        {
            HidePercent = dHidePercent;
            if (bIsHide)
            {
                return HideRecords(hidetype);
            }
            else
            {
                return ShowRecords(showtype);
            }

        }
        //获取数据库表数据总数
        private long GetTotalRecordCount()
        {
            string retStr = "";
            try
            {
                // Uses its own SqlDB, separate from the one HideRecords opens later. Any exception
                // yields 0, so the percentage is then measured against the candidate rows alone.
                SqlDB sqlLocalDB = new SqlDB();
                sqlLocalDB.OpenDB(ref retStr);
                sqlLocalDB.SqlStr = CommonStr.SqlText1L.SD_BillCount;
                long n = sqlLocalDB.CountNum((SqlCeParameter[])null, ref retStr);
                sqlLocalDB.CloseDB();
                return n;
            }
            catch (Exception )
            {
                return 0;
            }
        }
        
        //获得序列号
        private int GetHideEndPosition(DataTable dt)
        {
            if (dt == null || dt.Rows.Count == 0) return 0;

            //获取当前数据记录总数和将被留下的记录总数
            int dTotalCount = (int)GetTotalRecordCount();
            int allRecordCount = dTotalCount + dt.Rows.Count;
            // Example: 40 counted records and 60 candidate rows give 100, and at 60 percent that
            // is 60, so dPosition becomes 60 - 40 = 20. The cast truncates, so 99 at 60 percent
            // gives 59.
            int leftRecordCount = (int)(allRecordCount * (this.HidePercent / 100.0d)); //计算被隐藏的记录条数
            if (leftRecordCount<=0) return 0;

            //数据中的位置
            int dPosition = leftRecordCount - dTotalCount;

            // Nothing is hidden when the counted records already reach the target or the target
            // lies beyond the candidates.
            if (dPosition <= 0 || dPosition > dt.Rows.Count) return 0;

            // Moves the cut past following rows with the same bill number as the last row inside
            // it, so one bill is not split. If rows 21 and 22 share row 20's bill, the position
            // becomes 22. This relies on rows of one bill being adjacent.
            string temdate = dt.Rows[dPosition - 1][CommonStr.SqlParamNameL.SH_Billno].ToString();
            for (int i = dPosition; i < dt.Rows.Count; i++)
            {
                if (dt.Rows[i][CommonStr.SqlParamNameL.SH_Billno].ToString() != temdate)
                {
                    break;
                }
                dPosition++;
            }
           
            if (dPosition > dt.Rows.Count)
            {
                dPosition = dt.Rows.Count;
            }

            return dPosition;
        }

        //获取哪些时间之前数据可以被隐藏
        private bool HideRecords(int hidetype)
        {
            string retStr = "";
            SqlDB sqlDB = new SqlDB();

            string strSql;

            try
            {
                //获取截止时间
                if (hidetype==1)//全部隐藏（除未上传外）
                {
                    // Type 1 and any type other than 2 or 3 use the current time. Type 2 uses
                    // SD_HideRecords3 with no time. Type 3 uses midnight on the first day of the
                    // previous month.
                    strSql = string.Format(CommonStr.SqlText1L.SD_HideRecords1,
                        DateTime.Now.ToString(BusinessConst.GetDateTimePatten()));
                }
                else if (hidetype == 2)
                {
                    strSql = string.Format(CommonStr.SqlText1L.SD_HideRecords3);
                }
                else if (hidetype == 3)
                {
                    DateTime dt = Convert.ToDateTime(DateTime.Today.AddMonths(-1).ToString("yyyy-MM-01") + " 00:00:00");
                    strSql = string.Format(CommonStr.SqlText1L.SD_HideRecords1, dt.ToString(BusinessConst.GetDateTimePatten()));
                }
                else
                {
                    strSql = string.Format(CommonStr.SqlText1L.SD_HideRecords1,
                        DateTime.Now.ToString(BusinessConst.GetDateTimePatten()));
                }

                DataTable table = sqlDB.ExecQuerySqlLocal(strSql, (SqlCeParameter[])null, ref retStr);
                // Having no candidates counts as success. The finally block still calls CloseDB
                // even though OpenDB has not run.
                if (table == null || table.Rows.Count == 0)
                {
                    return true;
                }

                //获取数据中序列号
                int hideEndPosition = GetHideEndPosition(table);
                if (hideEndPosition <= 0)
                {
                    return true;
                }

                string sql1 = string.Format(CommonStr.SqlText1L.SD_HideRecords4, hideEndPosition);
                // The row limit is applied by replacing SD_HideRecords2 text inside the selection
                // query with SD_HideRecords4 filled with hideEndPosition. The result is wrapped in
                // SD_HideRecords5 and run once before the loop.
                strSql = strSql.Replace(CommonStr.SqlText1L.SD_HideRecords2, sql1);

                string sql2 = string.Format(CommonStr.SqlText1L.SD_HideRecords5, strSql);

                //query insert
                string sql3 = CommonStr.SqlText1L.SD_HideRecords6;
                string sql4 = CommonStr.SqlText1L.SD_HideRecords7;
                string sql5 = CommonStr.SqlText1L.SD_HideRecords8;
                string sql6 = CommonStr.SqlText1L.SD_HideRecords9;

                // begin 同时修改数据库
                if (!sqlDB.OpenDB(ref retStr))
                {
                    SetOutValue(retStr);
                    return false;
                }

                sqlDB.SqlStr = sql2;
                sqlDB.ExecNonQuerySql((SqlCeParameter[])null, ref retStr);

                // Walks the same leading rows that GetHideEndPosition measured, so the selection's
                // row order decides which bills are affected. The four statements per row are not
                // checked, and retStr is overwritten each time.
                for (int i = 0; i < hideEndPosition; i++)
                {
                    sqlDB.SqlStr = string.Format(sql3, table.Rows[i][CommonStr.SqlParamNameL.SH_Billno].ToString());
                    sqlDB.ExecNonQuerySql((SqlCeParameter[])null, ref retStr);

                    sqlDB.SqlStr = string.Format(sql4, 
                        table.Rows[i][CommonStr.SqlParamNameL.SH_CloudCommand].ToString(),
                        table.Rows[i][CommonStr.SqlParamNameL.SH_CloudParam].ToString());
                    sqlDB.ExecNonQuerySql((SqlCeParameter[])null, ref retStr);

                    sqlDB.SqlStr = string.Format(sql5, table.Rows[i][CommonStr.SqlParamNameL.SH_Billno].ToString());
                    sqlDB.ExecNonQuerySql((SqlCeParameter[])null, ref retStr);

                    sqlDB.SqlStr = string.Format(sql6, table.Rows[i][CommonStr.SqlParamNameL.SH_Billno].ToString());
                    sqlDB.ExecNonQuerySql((SqlCeParameter[])null, ref retStr);
                }
            
                //最后更新记录中状态为1的数量
                string sql7 = CommonStr.SqlText1L.SD_HideRecords10;
                sqlDB.SqlStr = sql7;
                // Success rests only on SD_HideRecords10 affecting at least one row.
                int n = sqlDB.ExecNonQuerySql((SqlCeParameter[])null, ref retStr);
                if (n >= 1)
                {
                    return true;
                }

                SetOutValue(retStr);
                return false;
            }
            catch (Exception ex)
            {
                SetOutValue(ex.Message);
                return false;
            }
            finally
            {
                sqlDB.CloseDB();
            }
        }

        private bool ShowRecords(int showtype)
        {
            string retStr = "";
            SqlDB sqlDB = new SqlDB();

            string strSql, strSql1;

            try
            {
                //获取截止时间
                if (showtype == 1)
                {
                    // Type 1 and unknown types share one pair of queries. Type 2 uses a window
                    // from 23:59:59 one month ago to 23:59:59 today.
                    strSql = CommonStr.SqlText1L.SD_ShowRecords1;
                    strSql1 = CommonStr.SqlText1L.SD_ShowRecords7;
                }
                else if (showtype == 2)
                {
                    DateTime t1 = Convert.ToDateTime(DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd") + " 23:59:59");
                    DateTime t2 = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd") + " 23:59:59");

                    strSql = string.Format(CommonStr.SqlText1L.SD_ShowRecords8, t1.ToString(BusinessConst.GetDateTimePatten()), t2.ToString(BusinessConst.GetDateTimePatten()));
                    strSql1 = string.Format(CommonStr.SqlText1L.SD_ShowRecords9, t1.ToString(BusinessConst.GetDateTimePatten()), t2.ToString(BusinessConst.GetDateTimePatten()));
                }
                else
                {
                    strSql = CommonStr.SqlText1L.SD_ShowRecords1;
                    strSql1 = CommonStr.SqlText1L.SD_ShowRecords7;
                }

                DataTable table = sqlDB.ExecQuerySqlLocal(strSql, (SqlCeParameter[])null, ref retStr);
                if (table == null || table.Rows.Count == 0) return true;

                string sql2 = CommonStr.SqlText1L.SD_ShowRecords2;
                string sql3 = CommonStr.SqlText1L.SD_ShowRecords3;
                string sql4 = CommonStr.SqlText1L.SD_ShowRecords4;
                string sql5 = CommonStr.SqlText1L.SD_ShowRecords5;

                // begin 同时修改数据库
                if (!sqlDB.OpenDB(ref retStr))
                {
                    SetOutValue(retStr);
                    return false;
                }

                sqlDB.SqlStr = sql2;
                sqlDB.ExecNonQuerySql((SqlCeParameter[])null, ref retStr);

                for (int i = 0; i < table.Rows.Count; i++)
                {
                    sqlDB.SqlStr = string.Format(sql3, table.Rows[i][CommonStr.SqlParamNameL.SH_CloudCommand].ToString(), table.Rows[i][CommonStr.SqlParamNameL.SH_CloudParam].ToString());
                    sqlDB.ExecNonQuerySql((SqlCeParameter[])null, ref retStr);

                    sqlDB.SqlStr = string.Format(sql4, table.Rows[i][CommonStr.SqlParamNameL.SH_Billno].ToString());
                    sqlDB.ExecNonQuerySql((SqlCeParameter[])null, ref retStr);
                }

                // SD_ShowRecords6 runs only for type 1, not for the unknown types that share its
                // queries. No result is checked, so reaching this point returns true.
                sqlDB.SqlStr = sql5;
                sqlDB.ExecNonQuerySql((SqlCeParameter[])null, ref retStr);

                sqlDB.SqlStr = strSql1;
                sqlDB.ExecNonQuerySql((SqlCeParameter[])null, ref retStr);

                if (showtype == 1)
                {
                    sqlDB.SqlStr = CommonStr.SqlText1L.SD_ShowRecords6;
                    sqlDB.ExecNonQuerySql((SqlCeParameter[])null, ref retStr);
                }

                return true;
            }
            catch (Exception)
            {
                // Returns false without SetOutValue, so no message is left for the caller.
                return false;
            }
            finally
            {
                sqlDB.CloseDB();
            }
        }
    }
}
