/*
 * Reads and writes per-operator rate and maximum-right rows in OPTQTYRATETBL, keyed by operator
 * code and class code, alongside the class list in EMPCLASSTBL. Each query method builds its own
 * SqlDB, passes the inherited bXmlFormat and bWithSchema flags to ExecQuerySql and copies the
 * result string into OutParameter. Save replaces an operator's whole set in one transaction: it
 * queues a delete, one insert per DataTable row and, when maxright is "0", an EMPTBL update, then
 * runs them with ExecSQLTran. The table form of Update opens one connection and passes it to
 * private helpers. Each helper sets SqlStr on that shared SqlDB before running it, and the
 * connection is closed afterwards.
 */
using System;
using System.Data; 


using Database;
using Utility;


namespace LogicLayer
{
    /// <summary>
    /// Gets OutParameter, bXmlFormat and bWithSchema from BussLogicBase. Public methods return
    /// success as a bool and leave data or error text in OutParameter.
    /// </summary>
    public class EmpRateRightSet : BussLogicBase 
    {
        /// <summary>
        /// Lists the class code and name from EMPCLASSTBL, left-joined to OPTQTYRATETBL and ordered
        /// by IDENTITY descending. The result string goes to OutParameter.
        /// </summary>
        public bool Get(string opcode)
        {
            bool flag = false;
            string strDs = "";
            // The collate clause makes the join compare codes case-insensitively under one
            // collation, so columns with different collations can still be joined.
            string strSql = @"select [CLASSCODE],[CLASSNAME] from [EMPCLASSTBL] a left join [OPTQTYRATETBL] b on a.CLASSCODE=b.OPCODE collate Chinese_PRC_CI_AS order by IDENTITY desc";
            System.Data.SqlServerCe.SqlCeParameter[] sqlp={ 
                                            new System.Data.SqlServerCe.SqlCeParameter("@OPCODE",opcode)
                                             };
            SqlDB svrsql = new SqlDB();
            flag = svrsql.ExecQuerySql(strSql, sqlp, ref strDs, bXmlFormat, bWithSchema);
            OutParameter = strDs; 
            return flag;
        }
        /// <summary>
        /// Same query as Get, but the join is against OPTQTYRATETBL2.
        /// </summary>
        public bool GetV2(string opcode)
        {
            bool flag = false;
            string strDs = "";
            string strSql = @"select [CLASSCODE],[CLASSNAME] from [EMPCLASSTBL] a left join [OPTQTYRATETBL2] b on a.CLASSCODE=b.OPCODE collate Chinese_PRC_CI_AS order by IDENTITY desc";
            System.Data.SqlServerCe.SqlCeParameter[] sqlp={ 
                                            new System.Data.SqlServerCe.SqlCeParameter("@OPCODE",opcode)
                                             };
            SqlDB svrsql = new SqlDB();
            flag = svrsql.ExecQuerySql(strSql, sqlp, ref strDs, bXmlFormat, bWithSchema);
            OutParameter = strDs;
            return flag;
        }

        public bool GetRateRight(string opcode,string warecode)
        {
            bool flag = false;
            string strDs = "";
            // The WHERE on b.[OPCODE] drops class rows with no OPTQTYRATETBL match, so only
            // classes the operator has a rate row for are returned. The warecode argument is
            // matched against CLASSCODE.
            string strSql = @"select a.[CLASSCODE],[CLASSNAME],[RATE],[MAXRIGHT] from [EMPCLASSTBL] a left join [OPTQTYRATETBL] b on a.CLASSCODE=b.CLASSCODE collate Chinese_PRC_CI_AS where b.[OPCODE]=@OPCODE and a.[CLASSCODE]=@WARECODE";
            System.Data.SqlServerCe.SqlCeParameter[] sqlp={ 
                                            new System.Data.SqlServerCe.SqlCeParameter("@OPCODE",opcode),
                                             new System.Data.SqlServerCe.SqlCeParameter("@WARECODE",warecode)
                                                          };
            SqlDB svrsql = new SqlDB();
            flag = svrsql.ExecQuerySql(strSql, sqlp, ref strDs, bXmlFormat, bWithSchema);
            OutParameter = strDs;
            return flag;
        }

        /// <summary>
        /// 判断主键是否已经存在
        /// </summary>
        /// <param name="opcode"></param>
        /// <returns></returns>
        private bool OpIsExisted(ref SqlDB sqlserver, string opcode)
        {
            string strErr = "";
            string sqlstr = @"select count(*) from [OPTQTYRATETBL] where [OPCODE]=@OPCODE ";

 
            System.Data.SqlServerCe.SqlCeParameter[] sqlp={ 
                                                  new System.Data.SqlServerCe.SqlCeParameter("@OPCODE",opcode)
                                             };

            // The caller's SqlDB must already be open. CountNum runs whatever is in SqlStr, so
            // SqlStr is set first, and the error text in strErr is discarded.
            sqlserver.SqlStr = sqlstr;

            // True when the operator has at least one row, whatever its class.
            if (sqlserver.CountNum(sqlp, ref strErr) > 0)
                return true;
            else
                return false;
        }

        /// <summary>
        ///更改比例权限
        /// </summary>
        /// <param name="sqlserver"></param>
        /// <param name="opcode"></param>
        /// <param name="classcode"></param>
        /// <param name="rate"></param>
        /// <param name="maxright"></param>
        /// <returns></returns>
        private bool UpdateRateRight(ref SqlDB sqlserver,  string opcode, string classcode, string rate, string maxright)
        {
            bool flag = false;

            string strerr = "";
            string sqlstr = @"update [OPTQTYRATETBL] set [RATE]=@RATE,[MAXRIGHT]=@MAXRIGHT where [OPCODE]=@OPCODE and [CLASSCODE]=@CLASSCODE";
            // The two-argument ExecNonQuerySql runs the statement stored in SqlStr, so SqlStr must
            // be assigned before each call on the shared connection.
            sqlserver.SqlStr = sqlstr;

            System.Data.SqlServerCe.SqlCeParameter[] sqlp={ 
                                             new System.Data.SqlServerCe.SqlCeParameter("@RATE",rate),
                                             new System.Data.SqlServerCe.SqlCeParameter("@OPCODE",opcode),
                                             new System.Data.SqlServerCe.SqlCeParameter("@CLASSCODE",classcode),
                                             new System.Data.SqlServerCe.SqlCeParameter("@MAXRIGHT",StringConvert.str2int8(maxright))
                                                                                  };

            // False when no row matches the operator and class. The table form of UpdateRateRight
            // relies on this to fall back to an insert.
            if (sqlserver.ExecNonQuerySql(sqlp, ref strerr) >= 1)
            {
                OutParameter = strerr;
                flag = true;
            }

            return flag;
        }

        /// <summary>
        ///增加比例权限
        /// </summary>
        /// <param name="sqlserver"></param>
        /// <param name="opcode"></param>
        /// <param name="classcode"></param>
        /// <param name="rate"></param>
        /// <param name="maxright"></param>
        /// <returns></returns>
        private bool InsertRateRight(ref SqlDB sqlserver, string opcode, string classcode, string rate, string maxright)
        {
            bool flag = false;

            string strerr = "";
            string sqlstr = @"insert into [OPTQTYRATETBL](
                                                    [OPCODE],
                                                    [CLASSCODE],                   
                                                    [RATE],
                                                    [MAXRIGHT] )
                                      values(  @OPCODE,
                                                @CLASSCODE,
                                                @RATE,
                                                @MAXRIGHT )";
            // Same shared-connection pattern as the update helper: set SqlStr, then run it with
            // the parameters.
            sqlserver.SqlStr = sqlstr;

            System.Data.SqlServerCe.SqlCeParameter[] sqlp={ 
                                             new System.Data.SqlServerCe.SqlCeParameter("@OPCODE",opcode),
                                             new System.Data.SqlServerCe.SqlCeParameter("@CLASSCODE",classcode),
                                             new System.Data.SqlServerCe.SqlCeParameter("@RATE",rate),
                                             new System.Data.SqlServerCe.SqlCeParameter("@MAXRIGHT",StringConvert.str2int8(maxright))
                                                                                  };

            if (sqlserver.ExecNonQuerySql(sqlp, ref strerr) >= 1)
            {
                OutParameter = strerr;
                flag = true;
            }

            return flag;
        }

        /// <summary>
        /// 更新员工比例权限
        /// </summary>
        /// <param name="opcode">员工代码</param>
        /// <param name="classcode">类别代码</param>
        /// <param name="rate">比例</param>
        /// <param name="maxright">权限</param>
        /// <returns></returns>
        public bool Update(string opcode, string classcode, string rate, string maxright)
        {
            // Updates one existing operator/class row on a fresh SqlDB through the three-argument
            // ExecNonQuerySql. A missing row is not inserted and gives false.
            bool flag = false;

            string strerr = "";
            string sqlstr = @"update [OPTQTYRATETBL] set [RATE]=@RATE,[MAXRIGHT]=@MAXRIGHT where [OPCODE]=@OPCODE and [CLASSCODE]=@CLASSCODE";

            System.Data.SqlServerCe.SqlCeParameter[] sqlp={ 
                                             new System.Data.SqlServerCe.SqlCeParameter("@RATE",rate),
                                             new System.Data.SqlServerCe.SqlCeParameter("@OPCODE",opcode),
                                             new System.Data.SqlServerCe.SqlCeParameter("@CLASSCODE",classcode),
                                             new System.Data.SqlServerCe.SqlCeParameter("@MAXRIGHT",StringConvert.str2int8(maxright))
                                                                                  };

            SqlDB sqldb = new SqlDB();
            if (sqldb.ExecNonQuerySql(sqlstr, sqlp, ref strerr) >= 1)
            {
                OutParameter = strerr;
                flag = true;
            }
            return flag;
        }

        /// <summary>
        /// 将数据表写入数据库
        /// </summary>
        /// <param name="sqlserver">sql数据对象</param>
        /// <param name="opcode">    主键</param>
        /// <param name="maxright">   最大权限</param>
        /// <param name="dt">     数据表</param>
        /// <returns></returns>
        private bool UpdateRateRight(ref SqlDB sqlserver, 
                                    string opcode, 
                                    string maxright,
                                    System.Data.DataTable dt)
        {
            bool flag = false;
            try
            {
                // If the operator already has rows, each class is updated in place or else
                // inserted. Otherwise every class is inserted directly.
                if (OpIsExisted(ref sqlserver, opcode))
                {
                    // Columns are read by position: index 4 is the class code and index 2 the
                    // rate. All rows share the single maxright argument.
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // A class with no stored row is inserted. flag stays true only while every
                        // row is written, and an empty table returns false.
                        flag = (i == 0 || flag) & (UpdateRateRight(ref sqlserver, opcode, dt.Rows[i].ItemArray[4].ToString(),
                                           dt.Rows[i].ItemArray[2].ToString(), maxright)
                               || InsertRateRight(ref sqlserver, opcode, dt.Rows[i].ItemArray[4].ToString(),
                                           dt.Rows[i].ItemArray[2].ToString(), maxright));
                    }
                }
                else
                {
                    // flag is overwritten on each pass, so the result is that of the last row
                    // only. An empty table returns false.
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        flag = InsertRateRight(ref sqlserver, opcode, dt.Rows[i].ItemArray[4].ToString(),
                                           dt.Rows[i].ItemArray[2].ToString(), maxright);
                    }
                }
            }
            catch (Exception)
            {
                // Any exception, such as a table with fewer than five columns, gives false.
                flag = false;
            }
            return flag;
        }

        /// <summary>
        /// 将数据表写入数据库(部分数据写入)
        /// </summary>
        /// <param name="opcode">    主键</param>
        /// <param name="maxright">   最大权限</param>
        /// <param name="strXmlDataTable">     数据表</param>
        /// <returns></returns>
        public bool Save(string opcode,
                         string maxright,
                         string strXmlDataTable)
        {
            // A null table means the XML could not be parsed. Nothing is written and OutParameter
            // is untouched.
            System.Data.DataTable dt = Utility.XMLDataSetConverter.XMLToDataTable(strXmlDataTable);
            if (dt == null) return false;//strXmlDataTable格式有问题

            bool bHasRate1 = false;
            if (dt.Columns.Contains("RATE1"))
            {
                bHasRate1 = true;
            }

            // Default MAXRIGHT for every inserted row, used unless a RATE1 column overrides it per
            // row.
            byte lMaxRight = StringConvert.str2int8(maxright);

            

            // AddSQL only queues statements. Nothing reaches the database until ExecSQLTran runs
            // the queue in one transaction.
            SqlDB sqlserver = new SqlDB();
 
            //删除操作员原有比例权限
            string sqlstr = @"delete from [OPTQTYRATETBL] where [OPCODE]=@OPCODE";
            System.Data.SqlServerCe.SqlCeParameter[] sqlp1={ 
                                             new System.Data.SqlServerCe.SqlCeParameter("@OPCODE",opcode)
                                                  
                                                          };
            // The delete is queued first so the inserts replace the operator's whole set. An empty
            // table leaves the operator with no rows.
            sqlserver.AddSQL(sqlstr, sqlp1);
 
            string sqlstr2 = @"insert into [OPTQTYRATETBL](
                                                    [OPCODE],
                                                    [CLASSCODE],                   
                                                    [RATE],
                                                    [MAXRIGHT] )
                                      values(  @OPCODE,
                                                @CLASSCODE,
                                                @RATE,
                                                @MAXRIGHT )";
           for (int i = 0; i < dt.Rows.Count; i++)
            {
                 if (bHasRate1)
                 {
                     // Example: with maxright "5" and no RATE1 column, three rows give three
                     // inserts with MAXRIGHT 5. With RATE1 values 3 and 7, the rows get 3 and 7.
                     lMaxRight = StringConvert.str2int8(dt.Rows[i]["RATE1"].ToString());  //如果带有RATE1，则取用RATE1作为最大权限
                 }
                
                System.Data.SqlServerCe.SqlCeParameter[] sqlp2 = { 
                                             new System.Data.SqlServerCe.SqlCeParameter("@OPCODE",opcode),
                                             new System.Data.SqlServerCe.SqlCeParameter("@CLASSCODE",dt.Rows[i]["CLASSCODE"].ToString()),
                                             new System.Data.SqlServerCe.SqlCeParameter("@RATE",dt.Rows[i]["RATE"].ToString()),
                                             new System.Data.SqlServerCe.SqlCeParameter("@MAXRIGHT",lMaxRight)
                                                                       };
                sqlserver.AddSQL(sqlstr2, sqlp2);//添加到事务处理中
            }
            // Only when maxright is exactly "0" is EMPTBL.MAXRIGHT set for the employee whose
            // EMPCODE equals opcode. The queued update runs after the inserts in the same
            // transaction, so it takes the highest new MAXRIGHT, or 0 when none were inserted.
            // Example: RATE1 values 3 and 7 give 7.
            if (maxright == "0")
            {
                //更新操作员表中权限
                string sqlstr3 = @"update EMPTBL set MAXRIGHT=(select isnull(max(maxright),0) from OPTQTYRATETBL where OPCODE=@OPCODE) where EMPCODE=@EMPCODE";//更新操作员权限
                System.Data.SqlServerCe.SqlCeParameter[] sqlp3 = { 
                                             new System.Data.SqlServerCe.SqlCeParameter("@OPCODE",opcode),
                                             new System.Data.SqlServerCe.SqlCeParameter("@EMPCODE",opcode)
                                                                       };
                sqlserver.AddSQL(sqlstr3, sqlp3);
            }
            string strErr = "";
            // On failure the error text goes to OutParameter. On success OutParameter keeps its
            // previous value.
            bool bExect = sqlserver.ExecSQLTran(ref strErr);//开始执行更新
            if (!bExect)
            {
                OutParameter = strErr;
            }
            return bExect;
        }

        /// <summary>
        /// 更新员工最大比例权限
        /// </summary>
        /// <param name="opcode">员工代码</param>
        /// <param name="maxright">权限</param>
        /// <param name="strXmlDataTable">数据集</param>
        /// <returns></returns>

        public bool Update(string opcode, string maxright, string strXmlDataTable)
        {
            Database.SqlDB sqldb = null;
 
            string strErr = "";

            System.Data.DataTable dt = Utility.XMLDataSetConverter.XMLToDataTable(strXmlDataTable);
            // Returns before any connection is opened, so nothing needs closing.
            if (dt == null) return false;//strXmlDataTable格式有问题

            bool flag = false;
            try
            {
                sqldb = new Database.SqlDB();
                // The helpers run their statements on this connection through SqlStr, so it must
                // be open first. If opening fails, the method returns false and the finally block
                // still closes sqldb.
                if (!sqldb.OpenDB(ref strErr))
                {
                    System.Console.WriteLine("打开数据库失败!");
                    return false;
                }

                flag = UpdateRateRight(ref sqldb,opcode, maxright, dt);
             

            }
            catch (Exception e)
            {
                System.Console.WriteLine("操作失败！" + e.ToString());
                flag = false;
            }
            finally
            {
                // string.Equals(object, object) is true only when sqldb is null, so CloseDB runs
                // whenever the SqlDB was constructed.
                if (!string.Equals(sqldb, null))
                    sqldb.CloseDB();
            }
            return flag;
        }
    }
}
