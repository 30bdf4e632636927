/*
 * Keeps one commission-limit row per operator in F3F4TBL. Get looks up an operator's row and hands
 * the result to callers through OutParameter. Save opens one SqlDB connection and asks OpIsExisted
 * whether the operator already has a row. It then passes that same connection by reference to
 * UpdateF3F4Right or InsertF3F4Right, and closes it in finally. Each helper stores its statement
 * in SqlStr before calling a parameter-only execute method, so that assignment has to come first
 * or the previous statement would run.
 */
using System;


using Database;
using Utility;


namespace LogicLayer
{
    /// <summary>
    /// Stores one commission-limit record per operator in F3F4TBL: whether the limit applies, and
    /// the limits by unit price and by percentage.
    /// </summary>
    public class F3F4RightSet : BussLogicBase
    {
        public bool Get(string opcode)
        {
            bool flag = false;
            string strDs = "";
            string strSql = @"select [OPCODE],[ISNEEDLIMIT],[PROFITMONEY],[PROFITPERCENT] from [F3F4TBL] where [OPCODE]=@OPCODE";

            System.Data.SqlServerCe.SqlCeParameter[] sqlp={ 
                                            new System.Data.SqlServerCe.SqlCeParameter("@OPCODE",opcode)
                                             };
            SqlDB svrsql = new SqlDB();
            // OutParameter is assigned whatever ExecQuerySql left in strDs, whether or not the
            // query succeeded. Its format follows the bXmlFormat and bWithSchema settings.
            flag = svrsql.ExecQuerySql(strSql, sqlp, ref strDs, bXmlFormat, bWithSchema);
            OutParameter = strDs;
            return flag;
        }

        /// <param name="opcode">操作员代码</param>
        /// <param name="needlimit">操作员是否受提成点控制</param>
        /// <param name="money">提成点--按单价控制</param>
        /// <param name="percent">提成点--按比例控制</param>
        /// <returns></returns>
        public bool Save(string opcode,
                         byte needlimit,
                         Double money,
                         Double percent)
        {
            bool f = false;
            Database.SqlDB svr = null;
            string strErr = "";
            try
            {
                svr = new Database.SqlDB();
                // The helpers below need an open connection because they execute on svr without
                // opening it themselves.
                if (!svr.OpenDB(ref strErr))
                {
                    System.Console.WriteLine("打开数据库失败!");
                    // Only a fixed message is printed, and the open error in strErr is not copied
                    // to OutParameter. The finally block still runs on this return.
                    return false;
                }

                // The check and the write are separate statements with no transaction, so two
                // concurrent saves for a new operator can both choose to insert.
                if (OpIsExisted(ref svr, opcode))
                {
                    f = UpdateF3F4Right(ref svr, opcode, needlimit, money, percent);
                }
                else
                {
                    f = InsertF3F4Right(ref svr, opcode, needlimit, money, percent);
                }

            }
            catch (Exception e)
            {
                // Exceptions are printed to the console and turned into a false result;
                // OutParameter is left unchanged.
                System.Console.WriteLine("操作失败！" + e.ToString());
                f = false;
            }
            finally
            {
                // CloseDB runs on every path once svr has been constructed, including the early
                // return after a failed OpenDB.
                if (!String.Equals(svr, null))
                    svr.CloseDB();
            }

            return f;
        }

        /// <summary>
        /// 查询操作员代码是否已经存在
        /// </summary>
        /// <param name="sqlserver"></param>
        /// <param name="opcode"></param>
        /// <returns></returns>
        private bool OpIsExisted(ref SqlDB sqlserver, string opcode)
        {
            string strErr = "";
            string sqlstr = @"select count(*) from [F3F4TBL] where [OPCODE]=@OPCODE ";
            System.Data.SqlServerCe.SqlCeParameter[] sqlp={ 
                                                  new System.Data.SqlServerCe.SqlCeParameter("@OPCODE",opcode)
                                             };

            sqlserver.SqlStr = sqlstr;

            // Only the returned count decides between update and insert in Save; strErr is not
            // examined.
            if (sqlserver.CountNum(sqlp, ref strErr) > 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// 更改F3F4权限
        /// </summary>
        /// <param name="sqlserver"></param>
        /// <param name="opcode">操作员代码</param>
        /// <param name="needlimit">是否受提成点百分比</param>
        /// <param name="money"></param>
        /// <param name="percent"></param>
        /// <returns></returns>
        private bool UpdateF3F4Right(ref SqlDB sqlserver, string opcode, byte needlimit , Double money, Double percent)
        {
            bool f = false;

            string strErr = "";
            // Every row whose OPCODE matches is changed. Save only takes this path after
            // OpIsExisted has counted at least one row.
            string sqlstr = @"update [F3F4TBL] set [ISNEEDLIMIT]=@ISNEEDLIMIT,[PROFITMONEY]=@PROFITMONEY,[PROFITPERCENT]=@PROFITPERCENT where [OPCODE]=@OPCODE";
            sqlserver.SqlStr = sqlstr;
 
            System.Data.SqlServerCe.SqlCeParameter[] sqlp={     
                                             new System.Data.SqlServerCe.SqlCeParameter("@ISNEEDLIMIT",needlimit),
                                             new System.Data.SqlServerCe.SqlCeParameter("@PROFITMONEY",money),
                                             new System.Data.SqlServerCe.SqlCeParameter("@PROFITPERCENT",percent),
                                             new System.Data.SqlServerCe.SqlCeParameter("@OPCODE",opcode)
                                                                                  };

            // Success needs at least one affected row. If no row matches, f stays false and
            // OutParameter is not written. On success, OutParameter receives the error text from
            // the call, not the row count.
            if (sqlserver.ExecNonQuerySql(sqlp, ref strErr) >= 1)
            {
                OutParameter = strErr;
                f = true;
            }

            return f;
        }

        /// <summary>
        /// 增加F3F4权限
        /// </summary>
        /// <param name="sqlserver"></param>
        /// <param name="opcode">操作员代码</param>
        /// <param name="needlimit">是否受提成点百分比</param>
        /// <param name="money"></param>
        /// <param name="percent"></param>
        /// <returns></returns>
        private bool InsertF3F4Right(ref SqlDB sqlserver, string opcode, byte needlimit, Double money, Double percent)
        {
            bool f = false;

            string strerr = "";
            // The OPCODE column is written from opcode as given, so the same code used by
            // OpIsExisted and the update finds this row later.
            string sqlstr = @"insert into [F3F4TBL](
                                                    [OPCODE],
                                                    [ISNEEDLIMIT],                   
                                                    [PROFITMONEY],
                                                    [PROFITPERCENT] )
                                      values(  @OPCODE,
                                                @ISNEEDLIMIT,
                                                @PROFITMONEY,
                                                @PROFITPERCENT)";
            sqlserver.SqlStr = sqlstr;

            System.Data.SqlServerCe.SqlCeParameter[] sqlp={ 
                                             new System.Data.SqlServerCe.SqlCeParameter("@OPCODE",opcode),
                                             new System.Data.SqlServerCe.SqlCeParameter("@ISNEEDLIMIT",needlimit),
                                             new System.Data.SqlServerCe.SqlCeParameter("@PROFITMONEY",money),
                                             new System.Data.SqlServerCe.SqlCeParameter("@PROFITPERCENT",percent)
                                                                                  };

            // A failed or zero-row insert returns false, and the strerr text is discarded rather
            // than reported.
            if (sqlserver.ExecNonQuerySql(sqlp, ref strerr) >= 1)
            {
                OutParameter = strerr;
                // Save returns this value directly, so true means the insert reported at least one
                // affected row.
                f = true;
            }

            return f;
        }
    }
}
