/*
 * Reads and maintains operator records in the local SQL Server Compact table CF_OpRight, and pulls
 * single operator records from a remote server over RPC. Most query methods pick SQL text from
 * PosDBSqlString, run it through a new SqlDB, and leave the serialized result or the database
 * message in the inherited OutParameter while returning a success flag. Login and LoginEncrpt open
 * a connection, read the first matching row and format a display string. Add, Update, Delete,
 * UpdatePassword, UpdateUserHelpTip and InitSuperPwad write rows, and several of them send UI
 * refresh actions after a successful write. On a shop unit, Update can hand off to OpIsExist,
 * SyncEmpInfo or Delete instead of updating, and SyncEmpInfo sets up the shared static server
 * proxy on first use.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using System.Linq;
using Database;
using LogicLayer;
using Utility;
using SystemConfignamespace;
using RemoteClassAgent;


namespace LogicLayer
{
    // 员工定义层
    public class EmployeeInfo : BussLogicBase
    {
        /// <summary>
        /// Holds the operator code from the last Login or LoginEncrpt call, or whatever was
        /// assigned through OpCode.
        /// </summary>
        private string m_OpCode;
        /// <summary>
        /// After Login this holds the MD5 value built from opcode and password, but after
        /// LoginEncrpt it holds the password argument exactly as passed.
        /// </summary>
        private string m_Password;

        #region Property
        public string OpCode
        {
            get { return m_OpCode; }
            set { m_OpCode = value; }
        }
        /// <summary>
        /// Returns the stored m_Password value, whose form depends on which login method last ran.
        /// </summary>
        public string Password
        {
            get { return m_Password; }
            set { m_Password = value; }
        }
        #endregion

        #region constructor
        /// <summary>
        /// Leaves the serialization flags to the base class's parameterless constructor.
        /// </summary>
        public EmployeeInfo()
            : base()
        {

        }

        /// <summary>
        /// The XML format and schema flags are passed to the base class, and every query method
        /// serializes its result with them.
        /// </summary>
        public EmployeeInfo(string bXmlFormat, string bWithSchema)
            : base(bXmlFormat, bWithSchema)
        {

        }
        #endregion

        /// <summary>
        /// 是否应用到该收银机
        /// </summary>
        /// <param name="opcode"></param>
        /// <returns></returns>
        public bool IsUsed(string opcode)
        {
            string outmsg = "";
            // With no format arguments, string.Format returns the SQL text as is, apart from
            // collapsing doubled braces.
            string SqlStr = string.Format(PosDBSqlString.Get_EmplUse_Sql);
            SqlCeParameter[] sqlParams = new SqlCeParameter[]
            {
                new SqlCeParameter("@opcode", opcode)
            };

            SqlDB sqldb = new SqlDB();
            // The local call returns a DataTable instead of serialized text. Only the row count
            // matters here.
            DataTable dt = sqldb.ExecQuerySqlLocal(SqlStr, sqlParams, ref outmsg);
            // A null table and a table with no rows are both reported as not used.
            if (dt != null && dt.Rows.Count > 0)
            {
                // The answer travels only in OutParameter, as one of the two PosDBSqlString
                // markers.
                OutParameter = PosDBSqlString.IsUsed;
            }
            else
                OutParameter = PosDBSqlString.IsNotUsed;

            // The result is true whatever the query did, so callers must read OutParameter to
            // learn the answer.
            return true;
        }

        /// <summary>
        /// Chooses one of four queries depending on which filters are non-empty. When both are
        /// empty, all employees are returned. Both arguments must be non-null, because Length is
        /// read directly.
        /// </summary>
        public bool Get(string strOpcode, string strUserName)
        {
            // Filled by ExecQuerySql with the serialized rows or a message, then copied to
            // OutParameter.
            string strOutMsg = "";
            bool bResult;

            #region 拼装sql语句

            string SqlStr;
            // Stays null in the all-employees branch, so no parameters are bound there.
            SqlCeParameter[] sqlParams = null;
            // Single quotes are doubled because the user name is also formatted straight into the
            // SQL text, alongside the @username parameter.
            string safeUserName = strUserName.Replace("'", "''");
            // For example, strOpcode "1001" with an empty user name selects Sql_EmployeeInfo and
            // binds only @opcode.
            if (strOpcode.Length == 0 && strUserName.Length == 0)
            {
                SqlStr = PosDBSqlString.Sql_GetAllEmloyee;
            }
            else if (strOpcode.Length > 0 && strUserName.Length == 0)
            {
                SqlStr = PosDBSqlString.Sql_EmployeeInfo;
                sqlParams = new SqlCeParameter[]                
                {
                    new SqlCeParameter("@opcode", strOpcode)
                };
            }
            else if (strOpcode.Length == 0 && strUserName.Length > 0)
            {
                // The template receives the escaped name as placeholder 0 and its lower-case form
                // as placeholder 1.
                SqlStr = string.Format(PosDBSqlString.Sql_EmployeeInfo_UserName, safeUserName, safeUserName.ToLower());
                
                // @username gets the original text, since a bound parameter needs no quote
                // doubling.
                sqlParams = new SqlCeParameter[]                
                {
                    new SqlCeParameter("@username", strUserName)
                };
            }
            else
            {
                // Both filters set: the same two format placeholders as the user-name branch, plus
                // both parameters.
                SqlStr = string.Format(PosDBSqlString.Sql_EmployeeInfo_opcodeUserName, safeUserName, safeUserName.ToLower());
                sqlParams = new SqlCeParameter[]                
                {
                    new SqlCeParameter("@opcode", strOpcode),
                    new SqlCeParameter("@username", strUserName)
                };
            }

            // The trailing clause depends on whether the chosen query already has a where key.
            // This keeps the appended condition valid whether or not a WHERE is already present.
            if (SqlStr.Contains(PosDBSqlString.Sql_Where_Key))
            {
                SqlStr += PosDBSqlString.Sql_EmployeeInfo_opcodeUserName_2;
            }
            else
            {
                SqlStr += PosDBSqlString.Sql_EmployeeInfo_opcodeUserName_1;
            }

            #endregion


            SqlDB sqldb = new SqlDB();
            // ExecQuerySql serializes the rows according to the bXmlFormat and bWithSchema values
            // held by the base class. The flag it returns is passed back unchanged.
            bResult = sqldb.ExecQuerySql(SqlStr, sqlParams, ref strOutMsg,
                                            bXmlFormat,
                                            bWithSchema);
            // OutParameter takes whatever ExecQuerySql left in strOutMsg, whether result data or a
            // message.
            OutParameter = strOutMsg;

            return bResult;
        }

        /// <summary>
        /// Looks up operators by shop code through Get_Opcode_By_Shop_Sql. The result is serialized
        /// into OutParameter.
        /// </summary>
        public bool GetTheOpCode(string shopcode)
        {
            bool bResult = false;
            string strOutMsg = "";
            // The shop code is bound as @shopcode, so no quote escaping is needed here.
            string SqlStr = PosDBSqlString.Get_Opcode_By_Shop_Sql;

            SqlCeParameter[] sqlParams = new SqlCeParameter[]                
                {
                    new SqlCeParameter("@shopcode", shopcode)
                };

            SqlDB sqldb = new SqlDB();
            bResult = sqldb.ExecQuerySql(SqlStr, sqlParams, ref strOutMsg,
                                            bXmlFormat,
                                            bWithSchema);
            OutParameter = strOutMsg;

            return bResult;
        }


        /// <summary>
        /// Runs Get_EmployInfo_By_Opcode for one operator, the same base text that
        /// GetOpCodeInfo(shopcode, opcode) extends with a shop clause.
        /// </summary>
        public bool GetNameByOpCode(string opcode)
        {
            bool bResult = false;
            string strOutMsg = "";
            string SqlStr = PosDBSqlString.Get_EmployInfo_By_Opcode;

            SqlCeParameter[] sqlParams = new SqlCeParameter[]                
                {
                    new SqlCeParameter("@opcode", opcode)
                };

            SqlDB sqldb = new SqlDB();
            bResult = sqldb.ExecQuerySql(SqlStr, sqlParams, ref strOutMsg,
                                            bXmlFormat,
                                            bWithSchema);
            OutParameter = strOutMsg;

            return bResult;
        }


        public bool GetShopcodeByOpCode(string opcode)
        {
            bool bResult = false;
            string strOutMsg = "";
            // Shares its SQL constant with GetShopcodeByOpCodeLocal. The two differ only in how
            // the result is handed back.
            string SqlStr = PosDBSqlString.Get_Shopcode_By_OpCode;
            
            SqlCeParameter[] sqlParams = new SqlCeParameter[]                
                {
                    new SqlCeParameter("@opcode", opcode)
                };

            SqlDB sqldb = new SqlDB();
            bResult = sqldb.ExecQuerySql(SqlStr, sqlParams, ref strOutMsg,
                                            bXmlFormat,
                                            bWithSchema);
            OutParameter = strOutMsg;

            return bResult;
        }

        /// <summary>
        /// Same query as GetShopcodeByOpCode, but the table is returned directly instead of being
        /// serialized into OutParameter.
        /// </summary>
        public DataTable GetShopcodeByOpCodeLocal(string opcode)
        {
            // Any database message stays in this local, so the caller sees only the returned
            // table.
            string strOutMsg = "";
            string SqlStr = PosDBSqlString.Get_Shopcode_By_OpCode;
            SqlCeParameter[] sqlParams = new SqlCeParameter[]                
                {
                    new SqlCeParameter("@opcode", opcode)
                };

            SqlDB sqldb = new SqlDB();
            // OutParameter is left unchanged by this method.
            return sqldb.ExecQuerySqlLocal(SqlStr, sqlParams, ref strOutMsg);
        }

        /// <summary>
        /// 获取一般员工
        /// </summary>
        /// <returns></returns>
        public bool GetNormalOpCodeInfo()
        {
            bool bResult = false;
            string strOutMsg = "";

            // Runs without parameters, so the SQL constant alone decides which operators count as
            // normal.
            string SqlStr = PosDBSqlString.Sql_GetNormalEmloyee;

            SqlDB sqldb = new SqlDB();
            bResult = sqldb.ExecQuerySql(SqlStr, null, ref strOutMsg,
                                            bXmlFormat,
                                            bWithSchema);
            OutParameter = strOutMsg;

            return bResult;
        }

        //获得员工信息
        public bool GetOpCodeInfo(string shopcode)
        {
            bool bResult = false;
            string strOutMsg = "";
            // The shop clause below is appended to this text, so it must continue the
            // all-employees query.
            string SqlStr = PosDBSqlString.Sql_GetAllEmloyee;
            // A null or empty shop code returns every employee. Otherwise the shop filter is
            // formatted into the SQL with its quotes doubled.
            if (!string.IsNullOrEmpty(shopcode))
            {
                // For example, shop code A'1 is formatted in as A''1.
                SqlStr += string.Format(PosDBSqlString.Sql_GetEmloyeeByShopCode, shopcode.Replace("'", "''"));
            }

            SqlDB sqldb = new SqlDB();
            bResult = sqldb.ExecQuerySql(SqlStr, null, ref strOutMsg,
                                            bXmlFormat,
                                            bWithSchema);
            OutParameter = strOutMsg;

            return bResult;
        }

        public bool GetOpCodeInfo(string shopcode,string opcode)
        {
            bool bResult = false;
            string strOutMsg = "";
            // For example, with shopcode empty only the opcode lookup runs. With "S01" the extra
            // clause also restricts to that shop.
            string SqlStr = PosDBSqlString.Get_EmployInfo_By_Opcode;
            // @shopcode is always passed, but it is referenced only when the extra shop clause is
            // appended.
            if (!string.IsNullOrEmpty(shopcode))
            {
                SqlStr += PosDBSqlString.Get_EmployInfo_By_Opcode1;
            }

            SqlCeParameter[] sqlParams = new SqlCeParameter[]                
                {
                    new SqlCeParameter("@opcode", opcode),
                    new SqlCeParameter("@shopcode", shopcode),
                };

            SqlDB sqldb = new SqlDB();
            bResult = sqldb.ExecQuerySql(SqlStr, sqlParams, ref strOutMsg,
                                            bXmlFormat,
                                            bWithSchema);
            OutParameter = strOutMsg;

            return bResult;
        }

        //获得所有员工的电话
        public bool GetAllTelphone()
        {
            bool bResult = false;
            string strOutMsg = "";
            // Runs a fixed query with no parameters, and the serialized rows go to OutParameter.
            string SqlStr = PosDBSqlString.Get_All_Empl_Phone_Sql;

            SqlDB sqldb = new SqlDB();
            bResult = sqldb.ExecQuerySql(SqlStr, null, ref strOutMsg,
                                            bXmlFormat,
                                            bWithSchema);
            OutParameter = strOutMsg;

            return bResult;
        }

        //获得销售员opcode
        public bool GetSaleOpCode(string shopcode)
        {
            bool bResult = false;
            string strOutMsg = "";
            string SqlStr;
            
            // One SqlDB instance serves whichever branch runs.
            SqlDB sqldb = new SqlDB();

            // Without a shop code, every employee is returned rather than only sales staff.
            if (string.IsNullOrEmpty(shopcode))
            {
                SqlStr = PosDBSqlString.Sql_GetAllEmloyee;
                bResult = sqldb.ExecQuerySql(SqlStr, null, ref strOutMsg,
                                                bXmlFormat,
                                                bWithSchema);
            }
            else
            {
                // With a shop code, a different constant is used and the shop code is bound as
                // @shopcode instead of being formatted in.
                SqlStr = PosDBSqlString.Sql_GetEmloyeeByShopCode1;

                SqlCeParameter[] sqlParams = new SqlCeParameter[]                
                    {
                        new SqlCeParameter("@shopcode", shopcode)
                    };
                bResult = sqldb.ExecQuerySql(SqlStr, sqlParams, ref strOutMsg,
                                                bXmlFormat,
                                                bWithSchema);
            }

            OutParameter = strOutMsg;

            return bResult;
        }
        public bool GetOpCodeInfo(int type)
        {
            bool bResult = false;
            string strOutMsg = "";
            string cmd;
            // Cashier and backstage types use fixed clauses. Any other type value is formatted
            // into the generic type filter.
            switch (type)
            {
                case (int)POSOpCodeType.CASHIER_LS:
                    cmd = PosDBSqlString.Sql_Cashier;
                    break;

                case (int)POSOpCodeType.BACKSTAGE:
                    cmd = PosDBSqlString.Sql_Backstage;
                    break;

                default:
                    // For example, a type of 5 is formatted as the text 5 into
                    // Get_Emploee_By_Type. The value is an int, so no quoting applies.
                    cmd = string.Format(PosDBSqlString.Get_Emploee_By_Type, type);
                    break;
            }
            // Each chosen clause is appended to the all-employees query, so every clause must be a
            // valid continuation of it.
            string SqlStr = PosDBSqlString.Sql_GetAllEmloyee + cmd;
            SqlDB sqldb = new SqlDB();
            bResult = sqldb.ExecQuerySql(SqlStr, null, ref strOutMsg,
                                            bXmlFormat,
                                            bWithSchema);
            OutParameter = strOutMsg;

            return bResult;
        }

        public bool GetOpCodeInfo()
        {
            bool bResult = false;
            string strOutMsg = "";
            // Parameterless overload that uses its own constant, sql_GetOpcode, rather than the
            // all-employees query.
            string SqlStr = PosDBSqlString.sql_GetOpcode;

            SqlDB sqldb = new SqlDB();
            bResult = sqldb.ExecQuerySql(SqlStr, null, ref strOutMsg,
                                            bXmlFormat,
                                            bWithSchema);
            OutParameter = strOutMsg;

            return bResult;
        }

        public bool GetEmpDetailInfo(string opcode)
        {
            bool bResult = false;
            string strOutMsg = "";

            // Fetches the detail query for one operator, bound through @opcode.
            string SqlStr = PosDBSqlString.Employee_Detail_By_Opcode;

            SqlDB sqldb = new SqlDB();

            SqlCeParameter[] sqlParams = new SqlCeParameter[]                
                {
                    new SqlCeParameter("@opcode", opcode)
                };

            bResult = sqldb.ExecQuerySql(SqlStr, sqlParams, ref strOutMsg,
                                            bXmlFormat,
                                            bWithSchema);
            OutParameter = strOutMsg;

            return bResult;
        }

        /// <summary>
        /// Checks an operator against CF_OpRight with a plain password, which is hashed here before
        /// the lookup. On success OutParameter holds the second and third columns of the matching
        /// row, formatted as "col1(col2)". Any database exception counts as a failed login rather
        /// than being rethrown.
        /// </summary>
        public bool Login(string strOpCode,string strPassword)
        {
            bool iResult = false;
            // Stored before the query, so OpCode reflects the attempted operator even when login
            // fails.
            m_OpCode  = strOpCode;

            // The stored value is the hash of opcode and password together, so the same password
            // gives a different hash for each operator. Login fails if either half changes.
            m_Password = SystemConfigMd5.MakeValueMd5(m_OpCode, strPassword);
            SqlDB sqldb = null;
            try
            {
                sqldb = new SqlDB();
                
                string strErr = "";
                // An unopened database returns false at once. The finally block still runs the
                // close calls.
                if (sqldb.OpenDB(ref strErr) == false)
                {
                    Console.WriteLine("打开数据库失败");
                    return false;
                }
                string strSqlText = "select *  from [CF_OpRight] where [Opcode] = @opcode and [Password] =@password ";
                // GetDataReader runs the text held in SqlStr, so this assignment must come before
                // the reader call.
                sqldb.SqlStr = strSqlText;
                SqlCeParameter[] sqlParams = new SqlCeParameter[]                
                {
                    new SqlCeParameter("@opcode",strOpCode),
                    new SqlCeParameter("@password", m_Password)
                };
                SqlCeDataReader reader = sqldb.GetDataReader(sqlParams, ref strErr);
                // Only the first matching row is read. A missing row and a null reader are treated
                // the same way, as a rejected login.
                if (reader != null && reader.Read())
                {
                    // For example, if column 1 holds X and column 2 holds Y, OutParameter becomes
                    // X(Y).
                    OutParameter = reader[1] + "(" + reader[2] + ")";
                    Console.WriteLine("userid=" + strOpCode + " login " + OutParameter + " success!");
                    iResult = true;
                }
                else
                {
                    iResult = false;
                    // OutParameter is not written on this path, so the log shows whatever value it
                    // held before.
                    Console.WriteLine("userid=" + strOpCode + " login " + OutParameter + " fail!");
                }
            }
            catch (Exception e)
            {
                // The full exception text is only logged, and OutParameter keeps its earlier
                // value.
                Console.WriteLine("query database exception. " + e.ToString());
                iResult = false;
            }
            finally
            {
                // The reader is closed before the connection on every path, including the early
                // return when the database will not open.
                if (sqldb != null)
                {
                    sqldb.CloseDataReader();
                    sqldb.CloseDB();
                }
            }
            return iResult;
        }

        //修改填写帮助状态
        public bool UpdateUserHelpTip(string opcode, bool helptip)
        {
            bool bResult = false;
            string strOutMsg = "";
            
            // Runs UpdateHelpTip with two bound parameters, and ExecNonQuerySql returns the
            // affected row count.
            string sql = PosDBSqlString.UpdateHelpTip;

            SqlCeParameter[] Param =new SqlCeParameter[]                
                {
                    new SqlCeParameter("@helptip", helptip?1:0),
                    new SqlCeParameter("@opcode", opcode)
                };

            SqlDB sqldb = new SqlDB();
            // Counts as success only when a row with that opcode was updated. The helptip flag is
            // stored as 1 or 0.
            if (sqldb.ExecNonQuerySql(sql, Param, ref strOutMsg) >= 1)
            {
                // OutParameter is set only on success. A failed update leaves its earlier value
                // and returns false.
                OutParameter = strOutMsg;
                bResult = true;
            }
            return bResult;
        }

        //同上面一样，多了处理/，用于登陆时和下载时的处理
        public bool LoginEncrpt(string strOpCode, string strPassword)
        {
            bool bResult = false;
            this.m_OpCode = strOpCode;
            // Unlike Login, no hashing is done, so strPassword must already be in the stored form
            // for the comparison to match.
            this.m_Password = strPassword;
            SqlDB sqldb = null;

            try
            {
                sqldb = new SqlDB();

                string strErr = "";
                if (sqldb.OpenDB(ref strErr) == false)
                {
                    Console.WriteLine("打开数据库失败");
                    return false;
                }
                // The left joins keep an operator who has no shop or net-area row, so those
                // operators can still log in. The shop and net-area columns then come back null,
                // and the message is formatted from columns 1 to 5 of the joined row.
                string strSqlText = "select * from [CF_OpRight]  [A] left join [CF_Shop] [b] on [A].[Shopcode]=[b].[Shopcode] left join [CF_NetArea] c on [A].[netareaid]=c.[netareaid] where [A].[Opcode] = @opcode and [A].[Password] =@password ";
                // As in Login, SqlStr must be set before GetDataReader reads it.
                sqldb.SqlStr = strSqlText;
                SqlCeParameter[] sqlParams = new SqlCeParameter[]                
                {
                    new SqlCeParameter("@opcode",strOpCode),
                    new SqlCeParameter("@password", strPassword)
               };
                SqlCeDataReader reader = sqldb.GetDataReader(sqlParams, ref strErr);
                if (reader != null && reader.Read())
                {
                    // Null join columns come through DBNull, which formats as empty text, so the
                    // message still builds when the shop or net area is missing.
                    OutParameter = string.Format("{0}({1}) 收银机:{2} 门店:{3}({4})",reader[1],reader[2],reader[3],reader[4],reader[5]);
                    Console.WriteLine("userid=" + strOpCode + " login " + OutParameter + " success!");
                    bResult = true;
                }
                else
                {
                    bResult = false;
                    // OutParameter keeps its earlier value here, as in Login.
                    Console.WriteLine("userid=" + strOpCode + " login " + OutParameter + " fail!");
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("query database exception. " + e);
                bResult = false;
            }
            finally
            {
                if (sqldb != null)
                {
                    sqldb.CloseDataReader();
                    sqldb.CloseDB();
                }
            }

            return bResult;
        }

        /// <summary>
        /// Sets the password and then runs the check query in a single transaction, so a failure in
        /// either step rolls back both. OutParameter is written only on failure.
        /// </summary>
        public bool InitSuperPwad(string opcode,string newpwd)
        {
            // One SqlDB collects both statements through AddSQL, and ExecSQLTran runs them as one
            // transaction.
            SqlDB sqldb = new SqlDB();

            // newpwd is stored exactly as given, with no hashing in this method.
            string strSqlText = "update [CF_OpRight] set [password]=@password where 1=1 and [opcode]=@opcode ";
            SqlCeParameter[] sqlParams = new SqlCeParameter[]                
                {
                    new SqlCeParameter("@password",newpwd),
                    new SqlCeParameter("@opcode", opcode)
                };
            
            // The update is queued, not run. Nothing reaches the database until ExecSQLTran.
            sqldb.AddSQL(strSqlText, sqlParams);

            string strSqlText2 = "select 1 from CF_MISSION_LS where OPCODE_NAME='SUPER001'";
            // Queued with no parameters, since the check uses a literal value.
            sqldb.AddSQL(strSqlText2, null);

            string outmsg = "";
            // outmsg receives the transaction's error text, which is copied to OutParameter only
            // when the transaction fails.
            bool btran = sqldb.ExecSQLTran(ref outmsg);

            if (btran == false)
                OutParameter = outmsg;

            return btran;
        }


        /// <summary>
        /// The new password is written as given, with no hashing here. The method returns true only
        /// if at least one row with that opcode existed.
        /// </summary>
        public bool UpdatePassword(string strOpCode, string strNewPassword)
        {
            bool bResult = false;
            SqlDB sqldb = null;

            try
            {
                sqldb = new SqlDB();

                string strErr = "";
                if (sqldb.OpenDB(ref strErr) == false)
                {
                    Console.WriteLine("打开数据库失败");
                    return false;
                }
                // The same statement text as in InitSuperPwad, run here on its own rather than in
                // a transaction.
                string SqlText = "update [CF_OpRight] set [password]=@password where 1=1 and [opcode]=@opcode ";
                sqldb.SqlStr = SqlText;
                SqlCeParameter[] Param = new SqlCeParameter[]                
                {
                    new SqlCeParameter("@password",strNewPassword),
                    new SqlCeParameter("@opcode", strOpCode)
                };

                // Reads the statement from SqlStr. A count of zero, meaning no such opcode,
                // returns false without any message.
                if (sqldb.ExecNonQuerySql(Param, ref strErr) >= 1)
                {
                    bResult = true;
                }
            }
            catch (Exception e)
            {
                // Only the exception message is logged. OutParameter is not touched in this
                // method.
                Console.WriteLine("query database exception." + e.Message);
                bResult = false;
            }
            finally
            {
                if (sqldb != null)
                {
                    // No reader is opened here, so only the connection is closed.
                    sqldb.CloseDB();
                }
            }

            return bResult;
        }

        /// <summary>
        /// Returns true only if a row was actually removed. The drawer UI refresh is sent only in
        /// that case.
        /// </summary>
        public bool Delete(string strOpCode)
        {
            bool bResult = false;

            // The opcode is logged before any database work, so the log line appears even when the
            // delete fails.
            Console.WriteLine("删除操作员信息OpCode=" + strOpCode);

            SqlDB sqldb = null;

            try
            {
                sqldb = new SqlDB();

                string strErr = "";
                if (sqldb.OpenDB(ref strErr) == false)
                {
                    Console.WriteLine("打开数据库失败");
                    return false;
                }
                string strSqlText = "delete from [CF_OpRight]  where [OpCode]= @opcode";
                sqldb.SqlStr = strSqlText;
                SqlCeParameter[] sqlParams = new SqlCeParameter[]
                {
                    new SqlCeParameter("@opcode", strOpCode)
                };

                // Any positive count counts as success, for example 1 when the opcode existed and
                // 0 when it did not.
                if (sqldb.ExecNonQuerySql(sqlParams, ref strErr) >= 1)
                {
                    bResult = true;

                    // Asks the UI to refresh its drawer view after the row is gone.
                    CommonTool.UiSend(UIActionType.UI_DRAWER);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("query database exception." + e.Message);
                bResult = false;
            }
            finally
            {
                if (sqldb != null)
                {
                    sqldb.CloseDB();
                }
            }

            return bResult;
        }

        /// <summary>
        /// 判断该OPCODE在本地是否已经存在
        /// </summary>
        /// <param name="opcode"></param>
        /// <returns></returns>
        public bool OpIsExist(string opcode)
        {
            bool isexist = false;
            string outmsg = "";
            // Formatted with no arguments, as in IsUsed, so the constant is used as is.
            string sqlstr = string.Format(PosDBSqlString.Get_Opcode_Sql);
            SqlCeParameter[] sqlParams = new SqlCeParameter[]
            {
                new SqlCeParameter("@opcode",opcode)
            };
            SqlDB sqldb = new SqlDB();
            // Uses the local query path and inspects only the row count.
            DataTable dt = sqldb.ExecQuerySqlLocal(sqlstr, sqlParams, ref outmsg);
            if (dt == null || dt.Rows.Count == 0)
            {
                // Writes the same two markers that IsUsed uses, but here the return value also
                // carries the answer.
                OutParameter = PosDBSqlString.IsNotUsed;
                isexist = false;
            }
            else
            {
                OutParameter = PosDBSqlString.IsUsed;
                isexist = true;
            }
            return isexist;
        }       

        /// <summary>
        /// 从服务器同步下员工信息
        /// </summary>
        /// <param name="opcode"></param>
        /// <param name="strOutMsg"></param>
        /// <returns></returns>
        public bool SyncEmpInfo(string opcode, out string strOutMsg)
        {
            bool bResult = false;
            DataTable dtResult;

            // An out parameter must be assigned before any return, so it starts empty for the
            // early exits.
            strOutMsg = "";
            // The server proxy is set up once, on the first sync. Later calls reuse its stored IP
            // and port until bInit is cleared.
            if (!ServerRpcProxyerNoUI.bInit)
            {
                // The configured server name is resolved here. The resolved text is stored in the
                // shared static field for later calls.
                ServerRpcProxyerNoUI.strServerIP = NetInfo.DnsParseIp(SystemConfignamespace.SystemConfig.serverip);
                // If the configured host name does not resolve, the method stops before any RPC is
                // attempted and reports Can_Not_Connect_Server.
                if (String.IsNullOrEmpty(ServerRpcProxyerNoUI.strServerIP))
                {
                    Console.WriteLine("ip地址错误serverip::={0}", SystemConfignamespace.SystemConfig.serverip);
                    OutParameter = PosDBSqlString.Can_Not_Connect_Server;
                    return false;
                }
                ServerRpcProxyerNoUI.strPort = SystemConfignamespace.SystemConfig.serverport;
                // A failed proxy setup stops the sync with the same connection message as a bad
                // address.
                if (!ServerRpcProxyerNoUI.InitServerProxy())
                {
                    Console.WriteLine("获取服务器代理失败");
                    OutParameter = PosDBSqlString.Can_Not_Connect_Server;
                    return false;
                }
            }

            // Only the first returned row is used. Any extra rows are ignored.
            dtResult = ServerRpcProxyerNoUI.GetRPC(RemoteConst.GET_EMPLOYEE_INFO, opcode, out strOutMsg, null);
            if (dtResult == null || dtResult.Rows.Count == 0)
            {
                // No row from the server counts as success, with no local change and no UI
                // refresh.
                return true;
            }

            string strOpcode = "";	// 员工号
            string strUsername = "";	// 自定义员工名称
            // Defaults stay in place for any column the server omits.
            byte iGrp = 0;	// 小组
            string strShop = "";	// 商店代码
            // Parsed through str2int8 and then widened to int.
            int iPosid = 0;	// POS
            string strDempment = "";	// 部门
            string strArea = "";	// 区域
            string strNetArea = "";
            string strPowerid = "";		// 卡积分方案   
            string strRecommendid = "";	//推荐卡
            string strTelphone = "";
            string strRoleID = "";
            string strPassword = "";
            string strField14 = "";
            string strField15 = "";
            string strField16 = "";
            int UserLevel = 0;
            // Start and end default to the current time when the server sends no Starttime or
            // Endtime column.
            DateTime dtStart = DateTime.Now;	// 启用时间
            DateTime dtEnd = DateTime.Now;	// 截至时间
            string strRemark = "";	// 备注 
            string strPYM = "";
            // 解析数据
            DataRow dr = dtResult.Rows[0];
            // Each field is copied only when the server's table has that column. A missing column
            // leaves the default above, so an older server schema still syncs.
            if (dtResult.Columns.Contains("Opcode"))
                strOpcode = dr["Opcode"].ToString();

            if (dtResult.Columns.Contains("Username"))
                strUsername = dr["Username"].ToString();

            if (dtResult.Columns.Contains("Grp"))
                iGrp = StringConvert.str2int8(dr["Grp"].ToString());

            if (dtResult.Columns.Contains("Shopcode"))
                strShop = dr["Shopcode"].ToString();

            if (dtResult.Columns.Contains("PosID"))
                iPosid = StringConvert.str2int8(dr["PosID"].ToString());

            if (dtResult.Columns.Contains("Dempment"))
                strDempment = dr["Dempment"].ToString();

            if (dtResult.Columns.Contains("Area"))
                strArea = dr["Area"].ToString();

            if (dtResult.Columns.Contains("NetareaID"))
                strNetArea = dr["NetareaID"].ToString();

            if (dtResult.Columns.Contains("PowerID"))
                strPowerid = dr["PowerID"].ToString();

            if (dtResult.Columns.Contains("RecommendID"))
                strRecommendid = dr["RecommendID"].ToString();

            if (dtResult.Columns.Contains("TelPhone"))
                strTelphone = dr["TelPhone"].ToString();

            if (dtResult.Columns.Contains("RoleID"))
                strRoleID = dr["RoleID"].ToString();

            // The server's Password value is copied as is, with no hashing in this method.
            if (dtResult.Columns.Contains("Password"))
                strPassword = dr["Password"].ToString();

            if (dtResult.Columns.Contains("Field14"))
                strField14 = dr["Field14"].ToString();

            if (dtResult.Columns.Contains("Field15"))
                strField15 = dr["Field15"].ToString();

            if (dtResult.Columns.Contains("Field16"))
                strField16 = dr["Field16"].ToString();

            if (dtResult.Columns.Contains("userlevel"))
                UserLevel = StringConvert.str2int8(dr["userlevel"].ToString());

            if (dtResult.Columns.Contains("Starttime"))
                dtStart = StringConvert.Str2Date(dr["Starttime"].ToString());

            if (dtResult.Columns.Contains("Endtime"))
                dtEnd = StringConvert.Str2Date(dr["Endtime"].ToString());

            if (dtResult.Columns.Contains("Remark"))
                strRemark = dr["Remark"].ToString();

            // When the server sends no PYM, it is generated locally from the user name.
            if (dtResult.Columns.Contains("PYM"))
                strPYM = dr["PYM"].ToString();
            else
                strPYM = StringConvert.GetTextpym(strUsername);//备用

            // A new SqlDB instance is used for the local write.
            SqlDB SqlDB = new SqlDB();
            string strSqlText;
            // Replace into writes a whole row keyed by the opcode, so every listed column is
            // overwritten and TimeStamp is set from getdate().
            strSqlText = " replace into CF_OpRight( [OpCODE] ,[Username],[Grp],[Shopcode],[PosID],[Dempment],[Area],[netareaid],[Powerid],[Recommendid],"
                        + " [telphone],[roleid],[Password],[Starttime],[Endtime],[Remark],[TimeStamp],[pym],[userlevel])"
                        + " Values(@OpCODE, @Username,@Grp,@Shopcode,@PosID,@Dempment,@Area,@netareaid,@Powerid,@Recommendid,  "
                        + "  @telphone,@roleid,@Password,@Starttime,@Endtime,@Remark,getdate(),@pym,@userlevel)  ";

            // The array also builds Field13 to Field16, which the statement text does not name.
            SqlCeParameter[] Param = new SqlCeParameter[]                
                {
                    new SqlCeParameter("@opcode", opcode),
                    new SqlCeParameter("@password", strPassword),
                    new SqlCeParameter("@username", strUsername), 
                    new SqlCeParameter("@Grp", iGrp),                   
                    new SqlCeParameter("@shopcode", strShop), 
                    new SqlCeParameter("@PosID", iPosid),
                    new SqlCeParameter("@Dempment",strDempment),
                    new SqlCeParameter("@Area",strArea),
                    new SqlCeParameter("@netareaid",strNetArea),
                    new SqlCeParameter("@Powerid",strPowerid),
                    new SqlCeParameter("@Recommendid",strRecommendid),
                    new SqlCeParameter("@telphone",strTelphone),
                    new SqlCeParameter("@roleid",strRoleID),
                    new SqlCeParameter("@Field13",strPassword),
                    new SqlCeParameter("@Field14",strField14),
                    new SqlCeParameter("@Field15",strField15),
                    new SqlCeParameter("@Field16",strField16),
                    new SqlCeParameter("@userlevel",UserLevel),
                    new SqlCeParameter("@Starttime",dtStart), 
                    new SqlCeParameter("@Endtime",dtEnd),
                    new SqlCeParameter("@Remark",strRemark),
                    new SqlCeParameter("@pym",strPYM)
                }; 
            // Replace into reports at least one affected row for both a new and an existing
            // record. Either case is treated as success and triggers the UI refresh.
            if (SqlDB.ExecNonQuerySql(strSqlText, Param, ref strOutMsg) >= 1)
            {
                // The three UI actions below are sent only after the local row was written.
                bResult = true;

                // 发送刷新指令到主界面
                CommonTool.UiSend(UIActionType.UI_DRAWER);
                // Asks the UI to refresh its operator query view.
                CommonTool.UiSend(UIActionType.UI_OPERATOR_QUERY);
                // Asks the UI to refresh its download data view.
                CommonTool.UiSend(UIActionType.UI_DOWNLOADDATA);
            }
            else
                OutParameter = strOutMsg;


            return bResult;
        }

        /// <summary>
        /// update操作员
        /// </summary>
        /// <param name="strOpCode"></param>
        /// <param name="strEmployeeInfo"></param>
        /// <returns></returns>
        public bool Update(string strOpCode, string strEmployeeInfo)
        {
            // Defaults to failure. Only a successful local update sets it to true.
            bool bResult = false;

            string strOutMsg = "";

            // 解析数据
            char[] cSeparator = { '|' };
            // ParseStringParam splits the record on the pipe character. The field positions are
            // fixed by the sender's layout.
            string[] strArrayTmp = StringDealer.ParseStringParam(strEmployeeInfo, cSeparator);
            // A record shorter than 16 fields is rejected before any database work, with the raw
            // text echoed in OutParameter.
            if (strArrayTmp == null || strArrayTmp.Length < 16)
            {
                OutParameter = "update_empinfo error: " + strEmployeeInfo;
                return false;
            }
            SqlDB SqlDB = null;
            try
            {
                SqlDB = new SqlDB();
                string strErr = "";
                // strOutMsg, not strErr, receives the open error here, and strErr is later passed
                // to CountNum.
                if (SqlDB.OpenDB(ref strOutMsg) == false)
                {
                    Console.WriteLine("打开数据库失败");
                    return false;
                }
                // 限制登陆销售人员数量
                string shopcode = strArrayTmp[2];
                // Start time, end time, remark and user level sit at indexes 16 to 19 of the
                // record.
                DateTime dtStart = StringConvert.Str2Date(strArrayTmp[16]);	// 启用时间
                DateTime dtEnd = StringConvert.Str2Date(strArrayTmp[17]);	// 截至时间
                string strRemark = strArrayTmp[18];	// 备注 
                byte Userlevel = StringConvert.str2int8(strArrayTmp[19]);
                string pym = "";
                Byte iSale = 0;
                // Field 20 is optional. When it is absent, iSale stays 0 and the sales-count check
                // is skipped.
                if (strArrayTmp.Length >= 21)
                    iSale = StringConvert.str2int8(strArrayTmp[20]);

                //商品促销判断
                if (iSale == 1)
                {
                    // An appnumber of 0 means no sales staff are allowed at all, so the request is
                    // refused without counting.
                    if (SystemConfig.appnumber == 0)
                    {
                        OutParameter = string.Format(PosDBSqlString.Sql_Buss_Sale_Limit, SystemConfig.appnumber);
                        return false;
                    }

                    string SqlText = PosDBSqlString.Get_Buss_Sales_Sql;
                    SqlDB.SqlStr = SqlText;
                    // CountNum runs Get_Buss_Sales_Sql on this open connection with no parameters.
                    long count = SqlDB.CountNum(null, ref strErr);

                    // The count includes existing sales staff. For example, with appnumber 3 and 3
                    // already on file, the update is refused, while with 2 on file it proceeds.
                    if (count >= SystemConfig.appnumber)
                    {
                        OutParameter = string.Format(PosDBSqlString.Sql_Buss_Sale_Limit, SystemConfig.appnumber);
                        return false;
                    }
                }

                string username = strArrayTmp[0];
                // The PYM is regenerated from the user name at index 0 on every update.
                pym = StringConvert.GetTextpym(username);
                //POS门店，不给予分配权限，门店内部无法同步人员权限
                if (SystemConfig.unittype == BasicInfo.UnitType.SHOP)
                {
                    //这里先判断更新的opcode在本地数据库是否存在，如果不存在则向服务器端去查找并下载
                    if (!OpIsExist(strOpCode))
                    {
                        // An opcode missing from the local store is fetched from the server
                        // instead. SyncEmpInfo's result is returned and the update below is
                        // skipped.
                        return SyncEmpInfo(strOpCode, out strErr);
                    }
                    else if (shopcode != SystemConfig.shopcode)
                    {
                        // An operator now assigned to another shop is removed locally, and
                        // Delete's result is returned in place of an update.
                        return Delete(strOpCode);
                    }
                }

                string strSqlText = "update CF_OpRight set [Username]=@Username,[Powerid]=@Powerid," +
                                        "[Area]=@Area,[Dempment]=@Dempment,[grp]=@grp, " +
                                        "[PosID]=@PosID,[Shopcode]=@Shopcode,[RoleID] =@roleid, [telphone]=@telphone, " +
                                        "[NetareaID]=@NetareaID ,[RecommendID]=@RecommendID,[Starttime]=@Starttime," +
                                        "[Endtime]=@Endtime,[Remark]=@Remark,[TimeStamp]=getdate(),pym=@pym,userlevel=@userlevel " +
                                        " where [Opcode] = @OpCode";
                // ExecNonQuerySql below reads this SqlStr, so the assignment must come first.
                SqlDB.SqlStr = strSqlText;

                // The full statement text is logged before parameters are bound.
                Console.WriteLine("------------------------" + strSqlText);

                // The array positions are not in column order. For example, Area comes from index
                // 7 and netareaid from index 6, so any change to the record layout must be matched
                // here.
                SqlCeParameter[] sqlParam = new SqlCeParameter[]
                {
                    new SqlCeParameter("@username", strArrayTmp[0]),
                    new SqlCeParameter("@Grp",  strArrayTmp[1]),
                    new SqlCeParameter("@shopcode",  strArrayTmp[2]),
                    new SqlCeParameter("@PosID", strArrayTmp[3]),
                    new SqlCeParameter("@Dempment", strArrayTmp[4]),
                    new SqlCeParameter("@Area", strArrayTmp[7]),
                    new SqlCeParameter("@netareaid",strArrayTmp[6]),
                    new SqlCeParameter("@Powerid", strArrayTmp[5]),
                    new SqlCeParameter("@Recommendid",strArrayTmp[11]),
                    new SqlCeParameter("@telphone",strArrayTmp[9]),
                    new SqlCeParameter("@roleid",strArrayTmp[10]),
                    new SqlCeParameter("@Field13",strArrayTmp[13]),
                    new SqlCeParameter("@Field14",strArrayTmp[8]),
                    new SqlCeParameter("@Field15",strArrayTmp[14]),
                    new SqlCeParameter("@Field16",strArrayTmp[12]),
                    new SqlCeParameter("@Field17",strArrayTmp[15]),
                    new SqlCeParameter("@opcode",strOpCode),
                    new SqlCeParameter("@Starttime",dtStart), 
                    new SqlCeParameter("@Endtime",dtEnd),
                    new SqlCeParameter("@Remark",strRemark),
                    new SqlCeParameter("@pym",pym),
                    new SqlCeParameter("@userlevel",Userlevel),
                    new SqlCeParameter("@Sale",iSale)
                };

                // Returns false when no row matches the opcode. In that case OutParameter carries
                // the database message, which may be empty.
                if (SqlDB.ExecNonQuerySql(sqlParam, ref strOutMsg) >= 1)
                {
                    bResult = true;

                    // 发送刷新指令到主界面
                    CommonTool.UiSend(UIActionType.UI_DRAWER);
                    CommonTool.UiSend(UIActionType.UI_OPERATOR_QUERY);
                    CommonTool.UiSend(UIActionType.UI_DOWNLOADDATA);
                }
                else
                    OutParameter = strOutMsg;
            }
            catch (Exception e)
            {
                Console.WriteLine("query database exception." + e.Message);
                // Only the exception message reaches OutParameter, not the stack trace.
                OutParameter = e.Message;
                bResult = false;
            }
            finally
            {
                if (SqlDB != null)
                {
                    // Closed on every path, including the early returns for the sales limit, the
                    // sync handoff and the delete handoff.
                    SqlDB.CloseDB();
                }
            }
            return bResult;
        }

        /// <summary>
        /// 新增操作员
        /// </summary>
        /// <param name="strEmployeeInfo"></param>
        /// <returns></returns>
        public bool Add(string strEmployeeInfo)
        {
            bool bResult = false;

            // 解析数据
            char[] cSeparator = { '|' };
            // The record is split on the pipe character, and Add uses a different field layout
            // from Update, starting with opcode and password.
            string[] strArrayTmp = StringDealer.ParseStringParam(strEmployeeInfo, cSeparator);
            // A record shorter than 18 fields is rejected with the raw text echoed in
            // OutParameter.
            if (strArrayTmp == null || strArrayTmp.Length < 18)
            {
                OutParameter = "update_empinfo error: " + strEmployeeInfo;
                return false;
            }

            // Start time, end time, remark and user level sit at indexes 18 to 21, two places
            // later than in Update.
            DateTime dtStart = StringConvert.Str2Date(strArrayTmp[18]);	// 启用时间
            DateTime dtEnd = StringConvert.Str2Date(strArrayTmp[19]);	// 截至时间
            string strRemark = strArrayTmp[20];	// 备注 
            Byte Userlevel = StringConvert.str2int8(strArrayTmp[21]);
            Byte iSale = 0;
            // Field 22 is optional. When it is absent, iSale stays 0 and the sales-count check is
            // skipped.
            if (strArrayTmp.Length >= 23)
                iSale = StringConvert.str2int8(strArrayTmp[22]);

            string strPYM = "";

            SqlDB sqldb = null;
            string strErr = "";
            try
            {
                sqldb = new SqlDB();
                if (sqldb.OpenDB(ref strErr) == false)
                {
                    Console.WriteLine("打开数据库失败");
                    return false;
                }

                //商品促销判断
                if (iSale == 1)
                {
                    // The sales-staff limit is checked as in Update. An appnumber of 0 refuses at
                    // once, with no count.
                    if (SystemConfig.appnumber == 0)
                    {
                        OutParameter = string.Format(PosDBSqlString.Sql_Buss_Sale_Limit, SystemConfig.appnumber);
                        return false;
                    }

                    string SqlText = PosDBSqlString.Get_Buss_Sales_Sql;
                    sqldb.SqlStr = SqlText;
                    // For example, with appnumber 3 and a count of 3, the add is refused, and with
                    // a count of 2 it proceeds.
                    long count = sqldb.CountNum(null, ref strErr);

                    if (count >= SystemConfig.appnumber)
                    {
                        OutParameter = string.Format(PosDBSqlString.Sql_Buss_Sale_Limit, SystemConfig.appnumber);
                        return false;
                    }
                }

                // The PYM is built from the user name at index 2, not from the opcode.
                strPYM = StringConvert.GetTextpym(strArrayTmp[2]);

                // Unlike SyncEmpInfo's replace, a plain insert is used here, so an existing opcode
                // makes the insert fail and lands in the catch or the else branch.
                string strSqlText = "insert into CF_OpRight( [OpCODE],[password], [Username],[Grp],[Shopcode],[PosID],[Dempment],[Area],[netareaid],"
                                        + "   [Powerid],[Recommendid],[Starttime],[Endtime],[Remark],[TimeStamp],[pym],[roleid],[telphone],[userlevel] )"
                                        + " Values(@OpCODE, @password,@Username,@Grp,@Shopcode,@PosID,@Dempment,@Area,@netareaid,@Powerid, "
                                        + "@Recommendid,@Starttime,@Endtime,@Remark,getdate(),@pym,@roleid,@telphone,@userlevel)";

                // ExecNonQuerySql below reads this SqlStr, so it must be set first.
                sqldb.SqlStr = strSqlText;

                // A blank password defaults to the opcode, so a new operator always has a
                // non-empty password value.
                if (string.IsNullOrEmpty(strArrayTmp[1]))
                    strArrayTmp[1] = strArrayTmp[0];

                // Unlike Update, these parameters follow the record's field order index by index,
                // from opcode at 0 through Field17 at 17.
                SqlCeParameter[] sqlparams = new SqlCeParameter[]
                {
                    new SqlCeParameter("@opcode", strArrayTmp[0]),
                    new SqlCeParameter("@password",strArrayTmp[1]),
                    new SqlCeParameter("@username",strArrayTmp[2]),
                    new SqlCeParameter("@Grp",strArrayTmp[3]),
                    new SqlCeParameter("@shopcode", strArrayTmp[4]),
                    new SqlCeParameter("@PosID",strArrayTmp[5]),
                    new SqlCeParameter("@Dempment",strArrayTmp[6]), 
                    new SqlCeParameter("@Area",strArrayTmp[7]),
                    new SqlCeParameter("@netareaid",strArrayTmp[8]),
                    new SqlCeParameter("@Powerid",strArrayTmp[9]), 
                    new SqlCeParameter("@Recommendid",strArrayTmp[10]),
                    new SqlCeParameter("@telphone",strArrayTmp[11]),
                    new SqlCeParameter("@roleid",strArrayTmp[12]),
                    new SqlCeParameter("@Field13",strArrayTmp[13]),
                    new SqlCeParameter("@Field14",strArrayTmp[14]),
                    new SqlCeParameter("@Field15",strArrayTmp[15]),
                    new SqlCeParameter("@Field16",strArrayTmp[16]),
                    new SqlCeParameter("@Field17",strArrayTmp[17]),
                    new SqlCeParameter("@Starttime",dtStart),
                    new SqlCeParameter("@Endtime",dtEnd),
                    new SqlCeParameter("@Remark",strRemark),
                    new SqlCeParameter("@pym",strPYM),
                    new SqlCeParameter("@userlevel",Userlevel),
                    new SqlCeParameter("@Sale",iSale)
                };

                // Only a successful insert triggers the UI refresh messages. Failures leave the
                // database message in OutParameter.
                if (sqldb.ExecNonQuerySql(sqlparams, ref strErr) >= 1)
                {
                    // UI refresh actions are sent only after the insert succeeds.
                    bResult = true;

                    // 发送刷新指令到主界面
                    CommonTool.UiSend(UIActionType.UI_DRAWER);
                    CommonTool.UiSend(UIActionType.UI_OPERATOR_QUERY);
                    CommonTool.UiSend(UIActionType.UI_DOWNLOADDATA);
                }
                else
                    OutParameter = strErr;
            }
            catch (Exception e)
            {
                Console.WriteLine("query database exception." + e.ToString());
                // The full exception text, including its stack trace, goes to OutParameter, while
                // Update stores only the message.
                OutParameter = e.ToString();
                bResult = false;
            }
            finally
            {
                if (sqldb != null)
                {
                    // The connection is closed on every path, including the early returns for the
                    // sales limit.
                    sqldb.CloseDB();
                }
            }
                        
            return bResult;
        }

    }
}
