/*
 * Writes, purges and searches rows of the client operation log through SqlDB, using SQL text and
 * column-parameter names inherited from BussLogicBase. Add and Delete run a non-query and report
 * success only when at least one row is affected. Get builds its filter clause piece by piece from
 * whichever arguments are non-empty. Each method reports through OutParameter: the message text
 * returned by the database call.
 */
using System;
using Database;
using System.Data.SqlServerCe;

namespace LogicLayer
{
    /// <summary>
    /// 系统操作记录表LogOpInfo,记录客户端的操作
    /// operid   		varchar(10)		--操作员id,可为空
    /// opdate           datetime       --操作日期
    /// optime           varchar(8)	    --操作时间
    /// opcode           varchar(50)	    --操作代码
    /// opname           varchar(50)	    --操作名称
    /// opdetail           varchar(50)	    --操作细节
    /// </summary>
    public partial class OpLogInfo : BussLogicBase
    {
        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="opcode">操作代码</param>
        /// <param name="opname">操作名称</param>
        /// <param name="opdetail">操作细节</param>
        public bool Add(string opcode, string opname, string opdetail)
        {
            bool rs = false;
            string strErrMsg = "";
            // The pipe character is swapped for a comma before storing. A null opdetail throws
            // here, before any database work.
            opdetail = opdetail.Replace('|', ',');
            String strSql = g_strSql_2106_1;
            {
                SqlCeParameter[] parameters ={
			   new SqlCeParameter(g_strCol_22084, opcode),//操作代码
               new SqlCeParameter(g_strCol_2108_1, opname),//操作名称
               new SqlCeParameter(g_strCol_2108_2, opdetail)//操作细节
            };

                SqlDB sql = new SqlDB();
                // Success means at least one row inserted. On zero rows OutParameter is left
                // untouched, so it may still hold an earlier call's message.
                if (sql.ExecNonQuerySql(strSql, parameters, ref strErrMsg) >= 1)
                {
                    OutParameter = strErrMsg;
                    rs = true;
                }
            }
            return rs;
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="days">删除这些天之前的数据</param>
        public bool Delete(string days, string queryflag = "0")
        {
            bool rs = false;
            string strErrMsg = "";
            string strSql = "";
            // Only the exact string "1" selects the alternate delete statement. Any other value,
            // including null, uses the default one.
            if (queryflag == "1")
            {
                strSql = g_strSql_2109;
            }
            else
            {
                strSql = g_strSql_2110;
            }
            {
                SqlCeParameter[] parameters ={
               new SqlCeParameter(g_strCol_2111_1, days)
            };

                SqlDB sql = new SqlDB();
                // A purge that matches no rows returns false, just like a failed one.
                if (sql.ExecNonQuerySql(strSql, parameters, ref strErrMsg) >= 1)
                {
                    OutParameter = strErrMsg;
                    rs = true;
                }
            }
            return rs;
        }

        /// <summary>
        /// 查询
        /// </summary>
        public bool Get(string opcode, string opname, string opdetail, string optime)
        {
            // An empty shop code makes the full overload skip both the shop-specific SQL and the
            // shop filter.
            return Get(opcode, opname, opdetail, optime, "");
        }
        public bool Get(string opcode, string opname, string opdetail, string optime, string strQueryShop)
        {
            bool rs = false;
            string strErrMsg = "";

            String strSql = g_strSql_2111;
            // Records whether a condition has already been appended. The first active filter uses
            // one SQL fragment and later ones use another. For example, with opcode empty and
            // opname "x", the opname filter takes g_strSql_2114 and fills parameters[0].
            bool needcomm = false;
            if( !string.IsNullOrEmpty( strQueryShop ))
            {
                strSql += g_strSql_9;
            }

            {

                // There is one slot per possible filter. Slots for skipped filters stay null, so
                // the array can hold trailing nulls.
                SqlCeParameter[] parameters = new SqlCeParameter[5];
                int n = 0;

                // Every filter argument must be non-null, since .Length is read directly; pass ""
                // to skip a filter.
                if (opcode.Length > 0)
                {
                    needcomm = true;
                    strSql += g_strSql_2112;
                    parameters[n++] = new SqlCeParameter(g_strCol_22084, opcode);
                }

                if (opname.Length > 0)
                {
                    if (needcomm)
                    {
                        strSql += g_strSql_2113;
                    }
                    else
                    {
                        needcomm = true;
                        strSql += g_strSql_2114;
                    }
                    parameters[n++] = new SqlCeParameter(g_strCol_2108_1, opname);
                }
                if (opdetail.Length > 0)
                {
                    if (needcomm)
                    {
                        // The detail filter places the parameter name between string-concatenation
                        // pieces ending in a '%' wildcard. The pattern is therefore assembled
                        // inside the SQL and the value still travels as a parameter.
                        strSql += g_strSql_2115 + "' + " + g_strCol_2108_2 + " + '%'";
                    }
                    else
                    {
                        needcomm = true;
                        strSql +=g_strSql_2116 + "' + " + g_strCol_2108_2 + " + '%'";
                    }
                    parameters[n++] = new SqlCeParameter(g_strCol_2108_2, opdetail);
                }
                if (optime.Length > 0)
                {
                    if (needcomm)
                    {
                        strSql += g_strSql_2117;
                    } 
                    else
                    {
                        needcomm = true;
                        strSql += g_strSql_2118;
                    }
                    parameters[n++] = new SqlCeParameter(g_strCol_2119, optime);
                }

                // The shop filter is always checked last, so its parameter takes the next free
                // slot after the other filters.
                if( !string.IsNullOrEmpty( strQueryShop ))
                {
                    if (needcomm)
                    {
                        strSql += g_strSql_2120;
                    }
                    else
                    {
                        needcomm = true;
                        strSql += g_strSql_2121;
                    }
                    parameters[n++] = new SqlCeParameter(g_strCol_1000, strQueryShop);
                }

                SqlDB sql = new SqlDB();
                // Unlike Add and Delete, the result comes straight from the query call. The output
                // format follows the inherited bXmlFormat and bWithSchema flags, and OutParameter
                // is set whether or not the query succeeds.
                rs = sql.ExecQuerySql(strSql, parameters, ref strErrMsg, bXmlFormat, bWithSchema);
                OutParameter = strErrMsg;
            }
            return rs;
        }
    }
}
