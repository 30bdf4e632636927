/*
 * Adds, changes, removes and reads rows of T_PreOwnedDevInfo keyed by BillNum, using parameterized
 * SQL run through SqlDB. AddDatas turns an XML string into a DataTable, queues one insert per row
 * and runs them all in one transaction. Update and Delete each run a single statement, and the two
 * Get overloads run a select whose output format follows bXmlFormat and bWithSchema. Each method
 * reports success through its bool return and passes error text, the bill number or query output
 * back in the inherited OutParameter. Column names are checked by IsSafeColumnName before they are
 * placed into SQL text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Utility;
using System.Data;
using System.Data.SqlServerCe;
using Database;

namespace LogicLayer
{
    /// <summary>
    /// 类名：CustomRepairInfo
    /// 业务类型：商品sku翻新基本信息
    /// 功能说明：处理商品翻新基本信息的添加,删除,修改等功能
    /// 单据类型：无明细数据
    /// </summary>
    public class CustomRepairInfo : BussLogicBase
    {
        /// <summary>
        /// 添加商品翻新信息(同步)
        /// </summary>
        /// <param name="billnum">单据编号</param>
        /// <param name="warecoeds">商品翻新全部参数信息</param>
        /// <returns>true:添加成功 false:失败</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool AddDatas(string billnum,string warecoeds)
        {
            try
            {
                DataTable dt = XMLDataSetConverter.XMLToDataTable(warecoeds);
                // A null table counts as success: nothing is inserted and OutParameter keeps its
                // old value.
                if (dt == null)
                {
                    return true;
                }

                // sqlBase only collects statements here; none of them runs until ExecSQLTran
                // below.
                SqlDB sqlBase = new SqlDB();
                string strInsert;
                List<SqlCeParameter> listParameter;

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // colnums collects column names and cols collects the matching placeholders.
                    // Each entry starts with a comma so both can follow [BillNum] and @BillNum in
                    // the insert template.
                    string colnums = "";
                    string cols = "";
                    DataRow dr = dt.Rows[i];
                    listParameter= new List<SqlCeParameter>();
                    //逐个字段拼接
                    for (int j = 0; j < dt.Columns.Count; j++)
                    {
                        DataColumn dc = dt.Columns[j];
                        string valuess = dr[j].ToString();
                        // Empty cells, including DBNull, whose ToString gives "", are left out of
                        // the insert entirely rather than bound as empty strings.
                        if (!string.IsNullOrEmpty(valuess))
                        {
                            if (!IsSafeColumnName(dc.ColumnName))
                            {
                                // One bad column name aborts the whole batch before anything has
                                // run, and OutParameter is not set.
                                return false;
                            }
                            //判断字段col对应的类型并赋值
                            colnums += "," + dc.ColumnName;
                            cols += ",@" + dc.ColumnName;
                            //添加sqlparameter
                            if (dc.ColumnName.Equals("Settlement")
                                || dc.ColumnName.Equals("IntervalDays")
                                || dc.ColumnName.Equals("WholeMachine")
                                || dc.ColumnName.Equals("MainBoard")
                                || dc.ColumnName.Equals("ScreenModule")
                                || dc.ColumnName.Equals("SongYou")
                                || dc.ColumnName.Equals("Status"))
                            {
                                // The column name decides the bound type: these seven go through
                                // str2int32, the price columns through str2double2, the time
                                // columns through Str2DateTime, and any other column is bound as
                                // the raw string.
                                listParameter.Add(new SqlCeParameter("@" + dc.ColumnName, StringConvert.str2int32(valuess)));
                            }
                            else if (dc.ColumnName.Equals("WholeLow")
                                || dc.ColumnName.Equals("WholeHigh")
                                || dc.ColumnName.Equals("PartLow")
                                || dc.ColumnName.Equals("PartHigh")
                                || dc.ColumnName.Equals("WorkerLow")
                                || dc.ColumnName.Equals("WorkerHigh")
                                || dc.ColumnName.Equals("BackLow")
                                || dc.ColumnName.Equals("BackHigh"))
                            {
                                listParameter.Add(new SqlCeParameter("@" + dc.ColumnName, StringConvert.str2double2(valuess)));
                            }
                            else if (dc.ColumnName.Equals("CreateTime")
                                || dc.ColumnName.Equals("UpdateTime")
                                || dc.ColumnName.Equals("FilierTime")
                                || dc.ColumnName.Equals("OperateTime"))
                            {
                                listParameter.Add(new SqlCeParameter("@" + dc.ColumnName, StringConvert.Str2DateTime(valuess)));
                            }
                            else
                            {
                                listParameter.Add(new SqlCeParameter("@" + dc.ColumnName, valuess));
                            }
                        }
                    }
                    // Example: a row with Status "1" and SongYou "" gives "insert into
                    // T_PreOwnedDevInfo([BillNum],Status )  values (@BillNum ,@Status)".
                    strInsert = string.Format ("insert into T_PreOwnedDevInfo([BillNum]{0} )  values (@BillNum {1})", colnums, cols);
                    // BillNum always comes from the billnum argument and is added after the row's
                    // own parameters.
                    listParameter.Add(new SqlCeParameter("@BillNum", billnum));
                    SqlCeParameter[] paramers = listParameter.ToArray();
                    sqlBase.AddSQL(strInsert, paramers);
                }

                string strErrorBase = "";
                // All queued inserts succeed or fail together. On success OutParameter holds
                // billnum, and on failure it holds the error text.
                bool resultBase = sqlBase.ExecSQLTran(ref strErrorBase);

                if (!resultBase)
                {
                    this.OutParameter = strErrorBase;
                }
                else
                {
                    this.OutParameter = billnum;
                }
                return resultBase;
            }
            catch (Exception)
            {
                // An exception gives false without setting OutParameter, unlike Update and Delete.
                return false;
            }


        }

        /// <summary>
        /// 修改商品翻新信息
        /// </summary>
        /// <param name="billnum">单据编号</param>
        /// <param name="names">字段名列表,以';'分隔</param>
        /// <param name="values">字段值列表,以';'分隔</param>
        /// <returns>true:修改成功 false:失败</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool Update(string billnum,string names, string values)
        {
            bool state = false;

            try
            {
                if (string.IsNullOrEmpty(names) || string.IsNullOrEmpty(values))
                {
                    return false;
                }
                string[] namearr = names.Split(new char[] { ';' });
                string[] valuearr = values.Split(new char[] { ';' });
                // Names and values pair up by position. Example: names "Status;UpdateTime" with
                // values "1;" split into ["Status","UpdateTime"] and ["1",""], so the lengths
                // match.
                if (namearr.Length != valuearr.Length)
                {
                    return false;
                }
                string equalsql = "";
                List<SqlCeParameter> listparams = new List<SqlCeParameter>();
                // @BillNum is added first and is used only in the WHERE clause.
                listparams.Add(new SqlCeParameter("@BillNum", billnum));
                for (int i = 0; i < namearr.Length; i++)
                {
                    string dc = namearr[i];
                    string valuess = valuearr[i];
                    // Every name is checked, including those whose value is empty and which only
                    // get "=null".
                    if (!IsSafeColumnName(dc))
                    {
                        return false;
                    }
                    if (!string.IsNullOrEmpty(valuess))
                    {
                        object sqlparam = valuess;
                        equalsql += "," + dc + "=@" + dc;
                        // Only Status, the four Whole/Part price columns and UpdateTime are
                        // converted here; every other column is bound as a string.
                        if (dc.Equals("Status"))
                        {
                            sqlparam = StringConvert.str2int32(valuess);
                        }
                        else if (dc.Equals("WholeLow")
                            || dc.Equals("WholeHigh")
                            || dc.Equals("PartLow")
                            || dc.Equals("PartHigh"))
                        {
                            sqlparam = StringConvert.str2double2(valuess);
                        }
                        else if (dc.Equals("UpdateTime"))
                        {
                            sqlparam = StringConvert.Str2DateTime(valuess);
                        }
                        listparams.Add(new SqlCeParameter("@" + dc, sqlparam));
                    }
                    else
                    {
                        // An empty value sets the column to SQL NULL instead of an empty string.
                        // Continuing the example, equalsql becomes
                        // ",Status=@Status,UpdateTime=null".
                        equalsql += "," + dc + "=null";

                    }
                }
                string mError = "";
                if (!string.IsNullOrEmpty(equalsql))
                {
                    // Drops the leading comma, giving "Status=@Status,UpdateTime=null".
                    equalsql = equalsql.Substring(1);
                }
                string updateSQl = string.Format("update T_PreOwnedDevInfo set {0}  where BillNum=@BillNum ", equalsql);
                SqlCeParameter[] paras = listparams.ToArray();
                SqlDB sql = new SqlDB();
                // Success needs at least one affected row. An unknown BillNum returns false and
                // leaves OutParameter as it was.
                if (sql.ExecNonQuerySql(updateSQl, paras, ref mError) >= 1)
                {
                    OutParameter = mError;
                    state = true;
                }
            }
            catch (Exception e)
            {
                // Exceptions are reported as their full text in OutParameter.
                OutParameter = e.ToString();
                state = false;
            }
            return state;
        }

        /// <summary>
        /// 根据单据编号删除翻新基本信息
        /// </summary>
        /// <param name="billnum">单据编号</param>
        /// <returns>true:删除成功 false:失败</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool Delete(string billnum)
        {
            bool state = false;
            try
            {
                string strSql = string.Format("delete from T_PreOwnedDevInfo where BillNum=@BillNum ");
                SqlCeParameter[] paras = new SqlCeParameter[]
                {
                    new SqlCeParameter("@BillNum", billnum)
                };
                string mError = "";
                SqlDB sql = new SqlDB();
                // As in Update, deleting nothing counts as failure, and OutParameter stays
                // unchanged in that case.
                if (sql.ExecNonQuerySql(strSql, paras, ref mError) >= 1)
                {
                    OutParameter = mError;
                    state = true;
                }
            }
            catch (Exception e)
            {
                OutParameter = e.ToString();
                state = false;
            }
            return state;
        }

        /// <summary>
        /// 获取商品翻新信息
        /// </summary>
        /// <param name="condition">查询条件, 如:" where id=@id"</param>
        /// OutParameter:返回查询出来的数据
        /// <returns>true:成功 false:失败</returns>

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool Get(string condition)
        {
            bool state = false;
            string mError = "";

            string from = "select * from T_PreOwnedDevInfo";
            string sqlEx = "";
            // ConditionHelper turns the condition into a SQL fragment and its parameters. The
            // fragment is appended directly after the table name, so it needs its own leading
            // space, as in " where id=@id".
            SqlCeParameter[] param = ConditionHelper.GetParameters(condition, out sqlEx);

            from += sqlEx;

            SqlDB sqlDB = new SqlDB();
            // mError receives what ExecQuerySql writes, which is the query output or the error
            // text, and it is copied to OutParameter in either case.
            state = sqlDB.ExecQuerySql(from, param, ref mError, bXmlFormat, bWithSchema);
            this.OutParameter = mError;
            return state;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool Get()
        {
            bool state = false;
            string mError = "";
            string sqlEx = "select * from T_PreOwnedDevInfo";
            SqlDB sqlDB = new SqlDB();
            // Reads the whole table with no parameters; the output reaches OutParameter the same
            // way as in the other overload.
            state =sqlDB.ExecQuerySql(sqlEx, null, ref mError, bXmlFormat, bWithSchema);
            this.OutParameter = mError;
            return state;
        }

        private static bool IsSafeColumnName(string name)
        {
            // Accepts only a letter or underscore followed by letters, digits or underscores.
            // "Status" and "_x1" pass, while "1abc", "[BillNum]" and "Status;x" fail.
            return !string.IsNullOrEmpty(name) && Regex.IsMatch(name, @"^[A-Za-z_][A-Za-z0-9_]*$");
        }
    }
}
