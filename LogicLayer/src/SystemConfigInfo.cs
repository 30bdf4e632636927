/*
 * Manages the name/value rows of a config table through SqlDB. It reads those rows as formatted
 * query text, changes single values or batches of values, and seeds a new database with one of
 * several starting profiles. Each stored value has a hash made by SystemConfigMd5.MakeValueMd5
 * from the row name and value. The parameterized value updates match a row only when both the name
 * and that hash agree, so a row's stored hash must already fit the new value before the value can
 * change. Methods return a bool and put detail, either query output or error text, in the
 * inherited OutParameter. The init methods queue their statements with AddSQL and run them
 * together through ExecSQLTran.
 */
using System;

using System.Data.SqlServerCe;

using Database;
using RemoteClassAgent;

using System.Data;
using System.Runtime.CompilerServices;



using SystemConfignamespace;
using Utility;
using Newtonsoft.Json;


namespace LogicLayer
{
    /// <summary>
    /// Config operations on top of BussLogicBase. OutParameter, bXmlFormat and bWithSchema come
    /// from the base class and are shared by the methods here, so each call that sets OutParameter
    /// replaces what an earlier call left there.
    /// </summary>
    public class SystemConfigInfo : BussLogicBase
    {
        #region Public methods.
        /// <summary>
        /// Reloads configuration through SystemConfig.ReadSysConfig. The error text it fills is
        /// thrown away, so callers see only the bool.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool RefreshConfig()
        {
            string strError = "";
            bool bRst = SystemConfig.ReadSysConfig(ref strError);
            return bRst;
        }

        /// <summary>
        /// Selects every config row ordered by sortvalue. The output comes back through the ref
        /// string strInfo, shaped by the inherited bXmlFormat and bWithSchema flags. OutParameter
        /// is set from strInfo whether or not the query succeeded.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetConfigInfo()
        {
            bool bSucceed = false;
            string strInfo = "";

            string strSQL = "SELECT * FROM config ORDER BY sortvalue ASC";
            SqlDB sdb = new SqlDB();
            bSucceed = sdb.ExecQuerySql(strSQL, null, ref strInfo, bXmlFormat, bWithSchema);
            OutParameter = strInfo;

            return bSucceed;
        }

        /// <summary>
        /// Applies a batch such as "a=1|b=2". The input is split on '|' into pairs and each pair on
        /// '=' into a name and a value, so this example gives two updates. The result is true when
        /// at least one pair updated a row, so a batch where only some pairs match still reports
        /// success.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool SetConfigInfo(string strConfigInfo)
        {
            char[] charArray = new char[1];
            charArray[0] = '|';

            // ParseStringParam splits on the given characters; its result is checked for null as
            // well as for zero length.
            string[] strArray = StringDealer.ParseStringParam(strConfigInfo, charArray);

            // Input with no parts fails at once, before any database work, and the input is echoed
            // into OutParameter.
            if ((strArray == null) || (strArray.Length <= 0))
            {
                this.OutParameter = "配置项至少需要一组值，内容为：" + strConfigInfo;
                return false;
            }

            bool bRst = false;
            // Declared outside the try so the finally block can close the connection on every
            // exit, including the early return when OpenDB fails.
            Database.SqlDB s5db = null;
            try
            {
                s5db = new Database.SqlDB();
                string strError = "";
                if (!s5db.OpenDB(ref strError))
                {
                    Console.WriteLine("初始化系统配置时，数据库打开失败...");
                    return false;
                }

                // The statement text is set once on the SqlDB instance and reused for every pair;
                // each ExecNonQuerySql call supplies only new parameters. Every row it updates
                // gets modifytime cleared to null.
                string strSql = "UPDATE config SET value = @value,modifytime = null WHERE name = @name and hash = @hash";
                s5db.SqlStr = strSql;

                char[] splitMyStrings = new char[] { '=' };
                int nCount = strArray.Length;
                for (int nIndex = 0; nIndex < nCount; nIndex++)
                {
                    string[] myStrList = StringDealer.ParseStringParam(strArray[nIndex], splitMyStrings);
                    // Fragments with no '=' yield fewer than two parts and are skipped; any parts
                    // past the second are ignored.
                    if ((myStrList != null) && (myStrList.Length >= 2))
                    {
                        string param_value = myStrList[1];
                        string param_name = myStrList[0];
                        // The hash is computed from the new value, so the WHERE clause matches
                        // only a row whose stored hash already equals MakeValueMd5(name, new
                        // value). The hash column itself is not changed.
                        string param_hash = SystemConfigMd5.MakeValueMd5(param_name, param_value);

                        SqlCeParameter[] Params = {
	                                              new SqlCeParameter("value", param_value),
	                                              new SqlCeParameter("name", param_name),
	                                              new SqlCeParameter("hash", param_hash)};

                        // Runs the shared SqlStr with this pair's parameters; the returned row
                        // count shows whether the pair matched a row.
                        int rst = s5db.ExecNonQuerySql(Params, ref strError);
                        // Once set, bRst stays true: one matched row makes the batch report
                        // success even if later pairs match nothing.
                        if (rst >= 1)
                        {
                            bRst = true;
                        }
                    }
                }
            }
            catch (System.Exception Ex)
            {
                Console.WriteLine("数据库初始化失败..." + Ex);
                bRst = false;
            }
            finally
            {
                if (s5db != null)
                {
                    s5db.CloseDB();
                }
            }

            // The UI is notified only after at least one row changed. CommonTool.UiSendData
            // receives an XML message whose configname is fulluicfg.
            if (bRst)
            {
                Xml2Map xml2map = new Xml2Map();
                xml2map.SetValue("configname", "fulluicfg");
                CommonTool.UiSendData(xml2map.ToXml());
            }

            return bRst;
        }


        /// <summary>
        /// Queues two updates and runs them in one ExecSQLTran call. The first writes rundate,
        /// hashed under the SERVER_START_DATE name. The second stamps the current time, hashed
        /// under traceModifyTime. A failed batch leaves its error in OutParameter; an exception
        /// returns false and leaves OutParameter unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool SetRunDate(string rundate)
        {
            try
            {
                Database.SqlDB sdb = new Database.SqlDB();
                string strSql = "UPDATE config SET value = @value WHERE name = @name and hash = @hash";
                string md5 = SystemConfigMd5.MakeValueMd5("SERVER_START_DATE", rundate);
                SqlCeParameter[] Params = {
	                                              new SqlCeParameter("value", rundate),
	                                              new SqlCeParameter("hash", md5)};
                sdb.AddSQL(strSql, Params);

                DateTime now = DateTime.Now;
                // Millisecond format. The same string feeds both the modifytime parameter and the
                // hash, so both see identical text.
                string strNow = now.ToString("yyyy-MM-dd HH:mm:ss.fff");
                strSql = "UPDATE config SET value = @value,modifytime=@modifytime WHERE name = @name and hash = @hash";
                md5 = SystemConfigMd5.MakeValueMd5("traceModifyTime", strNow);
                SqlCeParameter[] Params1 = {
	                                              new SqlCeParameter("modifytime", strNow),
	                                              new SqlCeParameter("hash", md5)};
                sdb.AddSQL(strSql, Params1);
                string strError = "";
                bool bSucceed = sdb.ExecSQLTran(ref strError);
                if (!bSucceed)
                {
                    OutParameter = strError;
                }
                return bSucceed;
            }
            catch (System.Exception)
            {
                return false;
            }
        }


        /// <summary>
        /// Writes a new database_md5 value as a one-statement batch. The WHERE clause compares the
        /// row's hash with MakeValueMd5("database_md5", dbMd5Value). Errors from ExecSQLTran go to
        /// OutParameter; exceptions just return false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool SetdbMd5(string dbMd5Value)
        {
            try
            {
                Database.SqlDB sdb = new Database.SqlDB();
                string strSql = "UPDATE config SET value = @value WHERE name = @name and hash = @hash";
                string md5 = SystemConfigMd5.MakeValueMd5("database_md5", dbMd5Value);
                SqlCeParameter[] Params = {
	                                              new SqlCeParameter("value", dbMd5Value),
	                                              new SqlCeParameter("hash", md5)};
                sdb.AddSQL(strSql, Params);

                string strError = "";
                bool bSucceed = sdb.ExecSQLTran(ref strError);
                if (!bSucceed)
                {
                    OutParameter = strError;
                }
                return bSucceed;
            }
            catch (System.Exception)
            {
                return false;
            }
        }
        #endregion

        /// <summary>
        /// A plain InitSystem() call binds to this parameterless overload rather than the one with
        /// an optional parameter, because C# prefers the candidate that needs no default arguments.
        /// It passes on one month.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool InitSystem()
        {
            return InitSystem(1);
        }

        /// <summary>
        /// Seeds a database whose config and sys_config tables are expected to exist already, since
        /// only account is created here. validmonth is stored as VALID_DAYS and turned into an end
        /// date 30 days per month ahead: validmonth 3 gives now plus 90 days, and 0 gives an end
        /// date equal to now.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool InitSystem(int validmonth = 1)
        {
            try
            {
                Database.SqlDB sdb = new Database.SqlDB();
                // account is created only when it is missing; an existing table keeps its columns.
                string strSql = "CREATE TABLE if not exists account (id INTEGER PRIMARY KEY AUTOINCREMENT,account VARCHAR(255) null,username VARCHAR(255) not null,password VARCHAR(255) not null,idnumber VARCHAR(255) not null,telephone VARCHAR(255) not null,enablestatus VARCHAR(255) null,usertype VARCHAR(255) null,usersubtype VARCHAR(255) null,remark VARCHAR(255) null,creatoraccount VARCHAR(255) null,generatedate VARCHAR(255) null,failedcount VARCHAR(255) null,failedtime VARCHAR(255) null,logintime VARCHAR(255) null,loginip VARCHAR(255) null,roleid VARCHAR(255) null,resu1 varchar(50) null,resu2 varchar(50) null,resu3 varchar(50) null,resu4 varchar(50) null,resu5 varchar(50) null,devicenumber varchar(50) null,unit varchar(50) null,loginkey varchar(50) null)";
                sdb.AddSQL(strSql, null);

                DateTime nowTime = DateTime.Now;
                // Counts 30 days per month instead of calendar months, so validmonth 1 ends
                // exactly 30 days from now even in a 31-day month.
                DateTime validDate = nowTime.AddDays(30 * validmonth);
                string strSvrStartDate = validDate.ToString("yyyy-MM-dd HH:mm:ss");

                // The stored VALID_DAYS value is validmonth as text, such as "1", and the hash is
                // taken over that same string.
                string md5 = SystemConfigMd5.MakeValueMd5("VALID_DAYS", validmonth.ToString());
                strSql = string.Format("insert into config (name,value,hash) values('VALID_DAYS','{0}','{1}')", validmonth, md5);
                sdb.AddSQL(strSql, null);

                md5 = SystemConfigMd5.MakeValueMd5("SERVER_END_DATE", strSvrStartDate);
                strSql = "insert into config (name,value,hash) values('SERVER_END_DATE',@value,@hash)";
                SqlCeParameter[] Params = {
	                                              new SqlCeParameter("value", strSvrStartDate),
	                                              new SqlCeParameter("hash", md5)};
                sdb.AddSQL(strSql, Params);

                // This update changes only an existing SERVER_START_DATE row whose hash matches
                // the tick string; it inserts nothing. The value is DateTime.Now.Ticks as a
                // decimal string, a count of 100-nanosecond intervals.
                strSql = "UPDATE config SET value = @value WHERE name = @name and hash = @hash";
                string strTicks = nowTime.Ticks.ToString();
                md5 = SystemConfigMd5.MakeValueMd5("SERVER_START_DATE", strTicks);
                SqlCeParameter[] Params1 = {
	                                              new SqlCeParameter("value", strTicks),
	                                              new SqlCeParameter("hash", md5)};
                sdb.AddSQL(strSql, Params1);

                strSql = "insert into sys_config(strPath,strConfigValue) values('SERVER_EXE_PATH',@strConfigValue)";
                string dbValue = AppDomain.CurrentDomain.BaseDirectory + "LogicLayer.exe";
                // Paths of 4000 characters or more are stored as the marker "no_get" instead,
                // which keeps the stored value under that length.
                if (dbValue.Length >= 4000)
                {
                    dbValue = "no_get";
                }
                SqlCeParameter[] Params2 = {
	                                              new SqlCeParameter("strConfigValue", dbValue)};
                sdb.AddSQL(strSql, Params2);

                strSql = "insert into sys_config(strPath,strConfigValue) values('SERVER_COMMON_PATH',@strConfigValue)";
                dbValue = AppDomain.CurrentDomain.BaseDirectory + "bin\\GalrolorCommon.dll";
                if (dbValue.Length >= 4000)
                {
                    dbValue = "no_get";
                }
                SqlCeParameter[] Params3 = {
	                                              new SqlCeParameter("strConfigValue", dbValue)};
                sdb.AddSQL(strSql, Params3);

                // database_md5 starts out as the current time in yyyy-MM-dd HH:mm:ss form, hashed
                // like any other value. SetdbMd5 is the method here that updates it.
                strSql = "insert into config (name,value,hash) values('database_md5',@value,@hash)";
                string CurrDateTime = nowTime.ToString("yyyy-MM-dd HH:mm:ss");
                md5 = SystemConfigMd5.MakeValueMd5("database_md5", CurrDateTime);
                SqlCeParameter[] Params4 = {
	                                              new SqlCeParameter("value", CurrDateTime),
	                                              new SqlCeParameter("hash", md5)};
                sdb.AddSQL(strSql, Params4);

                string strError = "";
                // The queued statements run here as one batch. On failure the batch's error text
                // goes to OutParameter.
                bool bSucceed = sdb.ExecSQLTran(ref strError);
                if (!bSucceed)
                {
                    OutParameter = strError;
                }
                return bSucceed;
            }
            catch (System.Exception)
            {
                return false;
            }
        }


        /// <summary>
        /// Reports the end date in OutParameter and always returns true. It reads the
        /// SERVER_END_DATE row, turns the query text into a DataTable and takes the value column of
        /// the first row. When no row comes back, or the stored value is the literal "Expired", it
        /// computes now plus 7 days and passes that to SetConfigItemValue. OutParameter gets that
        /// date whatever SetConfigItemValue returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ToTry()
        {
            string strConfigName = "SERVER_END_DATE";
            string strValue = string.Empty;
            // GetConfigItemValue also sets OutParameter, which is overwritten below. Its bool is
            // ignored; any result that converts to no rows leads to the Expired branch.
            GetConfigItemValue(strConfigName, out strValue);
            DataTable dt = Utility.XMLDataSetConverter.XMLToDataTable(strValue);
            if (dt != null && dt.Rows.Count > 0)
            {
                strValue = dt.Rows[0]["value"].ToString();
            }
            else
            {
                strValue = "Expired";
            }
            if (strValue == "Expired")
            {
                DateTime currTime = DateTime.Now;
                // Seven days ahead at the same clock time; for example, a call at 09:15:00 yields
                // a date a week later at 09:15:00. The write succeeds only if the row's hash
                // already matches this new date.
                strValue = currTime.AddDays(7).ToString("yyyy-MM-dd HH:mm:ss");
                SetConfigItemValue(strConfigName, strValue);
                OutParameter = strValue;
            }
            else
            {
                OutParameter = strValue;
            }
            return true;
        }

        #region Public methods.
        /// <summary>
        /// Updates one named row and clears its modifytime; returns true only when at least one row
        /// matched. Because the WHERE clause includes hash = MakeValueMd5(name, value), the row
        /// must already carry the hash of the new value, which SetConfigItemMd5Value can store
        /// first. Otherwise zero rows match and the method returns false. Exceptions are written to
        /// the console with their message and give false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool SetConfigItemValue(string strConfigName, string strConfigValue)
        {
            bool bRst = false;
            Database.SqlDB tableconfig;
            try
            {
                tableconfig = new Database.SqlDB();
                string strSql = "UPDATE config SET value = @value,modifytime = null WHERE name = @name and hash = @hash";
                string str_hash = SystemConfigMd5.MakeValueMd5(strConfigName, strConfigValue);
                SqlCeParameter[] Params = {
	                                              new SqlCeParameter("value", strConfigValue),
	                                              new SqlCeParameter("name", strConfigName),
	                                              new SqlCeParameter("hash", str_hash)};

                string strError = "";
                int rst = tableconfig.ExecNonQuerySql(strSql, Params, ref strError);
                if (rst >= 1)
                {
                    bRst = true;
                }
            }
            catch (System.Exception Ex)
            {
                Console.WriteLine("数据库初始化失败..." + Ex.Message);
                bRst = false;
            }

            return bRst;
        }


        /// <summary>
        /// Overwrites the hash of every row with the given name, without checking the current
        /// value, and clears modifytime. The caller passes a finished hash string, not a value to
        /// hash. If several rows share the name, all of them are updated, and one match is enough
        /// for true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool SetConfigItemMd5Value(string strConfigName, string strConfigValue)
        {
            bool bRst = false;
            Database.SqlDB tableconfig;
            try
            {
                tableconfig = new Database.SqlDB();
                string strSql = "UPDATE config SET hash = @hash,modifytime = null WHERE name = @name";
                SqlCeParameter[] Params = {
	                                              new SqlCeParameter("hash", strConfigValue),
	                                              new SqlCeParameter("name", strConfigName)};

                string strError = "";
                int rst = tableconfig.ExecNonQuerySql(strSql, Params, ref strError);
                if (rst >= 1)
                {
                    bRst = true;
                }
            }
            catch (System.Exception Ex)
            {
                Console.WriteLine("数据库初始化失败..." + Ex.Message);
                bRst = false;
            }

            return bRst;
        }

        /// <summary>
        /// Selects every column of the rows with the given name. The query output arrives in the
        /// ref string strError and is copied to both OutParameter and strConfigValue. On success
        /// strConfigValue therefore holds the formatted result set, not the bare value; ToTry shows
        /// how to pull out the value column. If several rows share the name, all of them appear.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetConfigItemValue(string strConfigName, out string strConfigValue)
        {
            strConfigValue = "";
            bool bRst = false;
            string strError = "";

            string sqlText = "SELECT * FROM config WHERE name = @name";
            SqlCeParameter[] Params = {new SqlCeParameter("name", strConfigName)};

            Database.SqlDB sqlData = new Database.SqlDB();
            bRst = sqlData.ExecQuerySql(sqlText, Params, ref strError, bXmlFormat, bWithSchema);
            OutParameter = strError;
            strConfigValue = strError;
            return bRst;
        }


        /// <summary>
        /// Same pattern as GetConfigItemValue but selects only the hash column. Callers still have
        /// to parse the formatted result to get the hash string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetConfigItemMd5Value(string strConfigName, out string strConfigValue)
        {
            strConfigValue = "";
            bool bRst = false;
            string strError = "";

            string sqlText = "SELECT hash FROM config WHERE name = @name";
            SqlCeParameter[] Params = { new SqlCeParameter("name", strConfigName) };

            Database.SqlDB sqlData = new Database.SqlDB();
            bRst = sqlData.ExecQuerySql(sqlText, Params, ref strError, bXmlFormat, bWithSchema);
            OutParameter = strError;
            strConfigValue = strError;
            return bRst;
        }

        #endregion

        /// <summary>
        /// Seeds the Single profile in one ExecSQLTran batch. It creates config and account if they
        /// are missing and drops several tables. It inserts VALID_DAYS and multiclient as "2",
        /// TOKEN_OPTIONS as "0", SERVER_END_DATE one calendar month ahead, SERVER_EXE_PATH and
        /// database_md5, each config value with its computed hash. The order matters because the
        /// config table must exist before the inserts that follow.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool InitSingle()
        {
            try
            {
                Database.SqlDB sdb = new Database.SqlDB();

                // The column layout is the same in InitShop and InitManager. name and hash are
                // required, and sortvalue is the ordering key GetConfigInfo sorts by.
                string strSql = "CREATE TABLE if not exists config (name VARCHAR(255) not null,value VARCHAR(255) null,status int,valuetype int,selvalue VARCHAR(255) null,sortvalue int not null,remark VARCHAR(255) null,valuelen int,validation VARCHAR(255) null,type int,modifytime datetime null ,hash VARCHAR(255) not null)";
                sdb.AddSQL(strSql, null);
                strSql = "drop table if exists patient";
                sdb.AddSQL(strSql, null);

                // This account definition uses nvarchar and makes account not null, unlike the
                // varchar form in InitSystem, InitShop and InitManager. With if not exists,
                // whichever definition runs first decides the table's shape.
                string sql = string.Format("create table if not exists account(id INTEGER PRIMARY KEY AUTOINCREMENT,account nvarchar(255) not null,username nvarchar(255) not null,password nvarchar(255) not null,idnumber nvarchar(255) not null,telephone nvarchar(255) not null,enablestatus nvarchar(255) null,usertype nvarchar(255) null,usersubtype nvarchar(255) null, remark nvarchar(255) null,creatoraccount nvarchar(255) null,generatedate nvarchar(255) null , failedcount nvarchar(255) null,failedtime nvarchar(255) null,logintime nvarchar(255) null,loginip nvarchar(255) null,roleid nvarchar(255) null,resu1 varchar(50) null,resu2 varchar(50) null,resu3 varchar(50) null,resu4 varchar(50) null,resu5 varchar(50) null,devicenumber varchar(50) null,unit varchar(50) null, loginkey varchar(50) null)");
                sdb.AddSQL(sql, null);


                // VALID_DAYS is seeded as "2" here, where InitSystem stores its validmonth
                // argument instead.
                string strValue = "2";
                string md5 = SystemConfigMd5.MakeValueMd5("VALID_DAYS", strValue);
                strSql = string.Format("insert into config (name,value,hash) values('VALID_DAYS','{0}','{1}')", strValue, md5);
                sdb.AddSQL(strSql, null);

                // multiclient gets the value "2", with its hash bound through parameters.
                strSql = "insert into config (name,value,hash) values('multiclient',@value,@hash)";
                strValue = "2";
                md5 = SystemConfigMd5.MakeValueMd5("multiclient", strValue);
                SqlCeParameter[] Params = {
	                                              new SqlCeParameter("value", strValue),
	                                              new SqlCeParameter("hash", md5)};
                sdb.AddSQL(strSql, Params);

                strSql = "drop table if exists applicationitems";
                sdb.AddSQL(strSql, null);

                strSql = "drop table if exists appcfglist";
                sdb.AddSQL(strSql, null);

                // Changes only an existing SERVER_START_DATE row whose hash matches the tick
                // string; no row is inserted.
                strSql = "UPDATE config SET value = @value WHERE name = @name and hash = @hash";
                string strTicks = DateTime.Now.Ticks.ToString();
                md5 = SystemConfigMd5.MakeValueMd5("SERVER_START_DATE", strTicks);
                SqlCeParameter[] Params5 = {
	                                              new SqlCeParameter("value", strTicks),
	                                              new SqlCeParameter("hash", md5)};
                sdb.AddSQL(strSql, Params5);

                DateTime nowTime = DateTime.Now;
                // AddMonths moves by a calendar month and clamps the day when needed, so the 31st
                // followed by a 30-day month lands on the 30th. InitSystem adds 30 days per month
                // instead.
                DateTime validDate = nowTime.AddMonths(1);
                string strSvrStartDate = validDate.ToString("yyyy-MM-dd HH:mm:ss");
                md5 = SystemConfigMd5.MakeValueMd5("SERVER_END_DATE", strSvrStartDate);
                strSql = "insert into config (name,value,hash) values('SERVER_END_DATE',@value,@hash)";
                SqlCeParameter[] Params1 = {
	                                              new SqlCeParameter("value", strSvrStartDate),
	                                              new SqlCeParameter("hash", md5)};
                sdb.AddSQL(strSql, Params1);

                strSql = "drop table if exists privilegelist";
                sdb.AddSQL(strSql, null);

                strSql = "drop table if exists roleappitems";
                sdb.AddSQL(strSql, null);

                // TOKEN_OPTIONS starts at "0" in the Single, Shop and Manager profiles.
                strSql = "insert into config (name,value,hash) values('TOKEN_OPTIONS',@value,@hash)";
                strValue = "0";
                md5 = SystemConfigMd5.MakeValueMd5("TOKEN_OPTIONS", strValue);
                SqlCeParameter[] Params3 = {
	                                              new SqlCeParameter("value", strValue),
	                                              new SqlCeParameter("hash", md5)};
                sdb.AddSQL(strSql, Params3);

                strSql = "insert into sys_config(strPath,strConfigValue) values('SERVER_EXE_PATH',@strConfigValue)";
                string dbValue = AppDomain.CurrentDomain.BaseDirectory + "LogicLayer.exe";
                if (dbValue.Length >= 4000)
                {
                    dbValue = "no_get";
                }
                SqlCeParameter[] Params2 = {
	                                              new SqlCeParameter("strConfigValue", dbValue)};
                sdb.AddSQL(strSql, Params2);

                // database_md5 starts as the current time string, the same starting value
                // InitSystem writes.
                strSql = "insert into config (name,value,hash) values('database_md5',@value,@hash)";
                DateTime nowTime2 = DateTime.Now;
                string CurrDateTime = nowTime2.ToString("yyyy-MM-dd HH:mm:ss");
                md5 = SystemConfigMd5.MakeValueMd5("database_md5", CurrDateTime);
                SqlCeParameter[] Params4 = {
	                                              new SqlCeParameter("value", CurrDateTime),
	                                              new SqlCeParameter("hash", md5)};
                sdb.AddSQL(strSql, Params4);

                string strCount = string.Format("update config set value ={0} where name ='VALID_PROGRAM_COUNT'", 1);
                strSql = string.Format("update config set value ={0} , hash ='00b65ed33d1e60fcada2f38b75e103eb' where name ='IsUsingMultiToken'", strCount);
                sdb.AddSQL(strSql, null);

                string strError = "";
                bool bSucceed = sdb.ExecSQLTran(ref strError);
                if (!bSucceed)
                {
                    OutParameter = strError;
                }
                return bSucceed;
            }
            catch (System.Exception)
            {
                return false;
            }
        }


        /// <summary>
        /// Seeds the Shop profile. It is like InitSingle, but it creates the varchar account table
        /// and never writes SERVER_END_DATE. It also renames the row whose value is lowshop to
        /// unit, sets CreditCert to SCAN_30, and drops a longer list of tables that includes
        /// tabitemlist, roletabitems and WebAddr. It queues no IsUsingMultiToken update. Results
        /// and errors come back the same way as in the other init methods.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool InitShop()
        {
            try
            {
                Database.SqlDB sdb = new Database.SqlDB();

                string strSql = "CREATE TABLE if not exists config (name VARCHAR(255) not null,value VARCHAR(255) null,status int,valuetype int,selvalue VARCHAR(255) null,sortvalue int not null,remark VARCHAR(255) null,valuelen int,validation VARCHAR(255) null,type int,modifytime datetime null ,hash VARCHAR(255) not null)";
                sdb.AddSQL(strSql, null);
                strSql = "CREATE TABLE if not exists account (id INTEGER PRIMARY KEY AUTOINCREMENT,account VARCHAR(255) null,username VARCHAR(255) not null,password VARCHAR(255) not null,idnumber VARCHAR(255) not null,telephone VARCHAR(255) not null,enablestatus VARCHAR(255) null,usertype VARCHAR(255) null,usersubtype VARCHAR(255) null,remark VARCHAR(255) null,creatoraccount VARCHAR(255) null,generatedate VARCHAR(255) null,failedcount VARCHAR(255) null,failedtime VARCHAR(255) null,logintime VARCHAR(255) null,loginip VARCHAR(255) null,roleid VARCHAR(255) null,resu1 varchar(50) null,resu2 varchar(50) null,resu3 varchar(50) null,resu4 varchar(50) null,resu5 varchar(50) null,devicenumber varchar(50) null,unit varchar(50) null,loginkey varchar(50) null)";
                sdb.AddSQL(strSql, null);
                strSql = string.Format("drop table if exists patient");
                sdb.AddSQL(strSql, null);

                string strValue = "2";
                string md5 = SystemConfigMd5.MakeValueMd5("VALID_DAYS", strValue);
                strSql = string.Format("insert into config (name,value,hash) values('VALID_DAYS','{0}','{1}')", strValue, md5);
                sdb.AddSQL(strSql, null);

                strSql = "insert into config (name,value,hash) values('multiclient',@value,@hash)";
                strValue = "2";
                md5 = SystemConfigMd5.MakeValueMd5("multiclient", strValue);
                SqlCeParameter[] Params = {
	                                              new SqlCeParameter("value", strValue),
	                                              new SqlCeParameter("hash", md5)};
                sdb.AddSQL(strSql, Params);

                // Renames by value, not by name: every row whose value is lowshop gets the name
                // unit, and its hash column is left as it was.
                strSql = "update config set name = 'unit' where value ='lowshop'";
                sdb.AddSQL(strSql, null);
                string strCert = "SCAN_30";
                // CreditCert is changed without any hash condition, unlike the parameterized value
                // updates that filter on hash.
                strSql = string.Format("update config set value ='{0}' where name ='CreditCert'", strCert);
                sdb.AddSQL(strSql, null);

                // As in the other profiles, this changes only an existing SERVER_START_DATE row
                // whose hash matches the new tick string.
                strSql = "UPDATE config SET value = @value WHERE name = @name and hash = @hash";
                string strTicks = DateTime.Now.Ticks.ToString();
                md5 = SystemConfigMd5.MakeValueMd5("SERVER_START_DATE", strTicks);
                SqlCeParameter[] Params1 = {
	                                              new SqlCeParameter("value", strTicks),
	                                              new SqlCeParameter("hash", md5)};
                sdb.AddSQL(strSql, Params1);

                strSql = "insert into config (name,value,hash) values('TOKEN_OPTIONS',@value,@hash)";
                strValue = "0";
                md5 = SystemConfigMd5.MakeValueMd5("TOKEN_OPTIONS", strValue);
                SqlCeParameter[] Params3 = {
	                                              new SqlCeParameter("value", strValue),
	                                              new SqlCeParameter("hash", md5)};
                sdb.AddSQL(strSql, Params3);

                strSql = "insert into sys_config(strPath,strConfigValue) values('SERVER_EXE_PATH',@strConfigValue)";
                string dbValue = AppDomain.CurrentDomain.BaseDirectory + "LogicLayer.exe";
                if (dbValue.Length >= 4000)
                {
                    dbValue = "no_get";
                }
                SqlCeParameter[] Params2 = {
	                                              new SqlCeParameter("strConfigValue", dbValue)};
                sdb.AddSQL(strSql, Params2);


                //初始化权限组
                strSql = "drop table if exists appcfglist";
                sdb.AddSQL(strSql, null);

                strSql = "drop table if exists tabitemlist";
                sdb.AddSQL(strSql, null);

                strSql = "drop table if exists applicationitems";
                sdb.AddSQL(strSql, null);

                strSql = "drop table if exists privilegelist";
                sdb.AddSQL(strSql, null);

                strSql = "drop table if exists roleappitems";
                sdb.AddSQL(strSql, null);


                strSql = "drop table if exists roletabitems";
                sdb.AddSQL(strSql, null);

                strSql = "drop table if exists WebAddr";
                sdb.AddSQL(strSql, null);


                strSql = "insert into config (name,value,hash) values('database_md5',@value,@hash)";
                DateTime nowTime2 = DateTime.Now;
                string CurrDateTime = nowTime2.ToString("yyyy-MM-dd HH:mm:ss");
                md5 = SystemConfigMd5.MakeValueMd5("database_md5", CurrDateTime);
                SqlCeParameter[] Params4 = {
	                                              new SqlCeParameter("value", CurrDateTime),
	                                              new SqlCeParameter("hash", md5)};
                sdb.AddSQL(strSql, Params4);

                string strError = "";
                bool bSucceed = sdb.ExecSQLTran(ref strError);
                if (!bSucceed)
                {
                    OutParameter = strError;
                }
                return bSucceed;
            }
            catch (System.Exception)
            {
                return false;
            }
        }



        /// <summary>
        /// Seeds the Manager profile. It is close to InitSingle, with the varchar account table,
        /// VALID_DAYS built from the int 2, the lowshop row renamed to unit as in InitShop, and a
        /// SERVER_END_DATE one calendar month ahead. It drops privilegelist, roleappitems,
        /// appcfglist and tabitemlist; appcfglist is dropped twice, and if exists makes the second
        /// drop do nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool InitManager()
        {
            try
            {
                Database.SqlDB sdb = new Database.SqlDB();

                string strSql = "CREATE TABLE if not exists config (name VARCHAR(255) not null,value VARCHAR(255) null,status int,valuetype int,selvalue VARCHAR(255) null,sortvalue int not null,remark VARCHAR(255) null,valuelen int,validation VARCHAR(255) null,type int,modifytime datetime null ,hash VARCHAR(255) not null)";
                sdb.AddSQL(strSql, null);
                strSql = "drop table if exists patient";
                sdb.AddSQL(strSql, null);
                strSql = string.Format("CREATE TABLE if not exists account (id INTEGER PRIMARY KEY AUTOINCREMENT,account VARCHAR(255) null,username VARCHAR(255) not null,password VARCHAR(255) not null,idnumber VARCHAR(255) not null,telephone VARCHAR(255) not null,enablestatus VARCHAR(255) null,usertype VARCHAR(255) null,usersubtype VARCHAR(255) null,remark VARCHAR(255) null,creatoraccount VARCHAR(255) null,generatedate VARCHAR(255) null,failedcount VARCHAR(255) null,failedtime VARCHAR(255) null,logintime VARCHAR(255) null,loginip VARCHAR(255) null,roleid VARCHAR(255) null,resu1 varchar(50) null,resu2 varchar(50) null,resu3 varchar(50) null,resu4 varchar(50) null,resu5 varchar(50) null,devicenumber varchar(50) null,unit varchar(50) null,loginkey varchar(50) null)");
                sdb.AddSQL(strSql, null);

                // The int is converted before hashing, so both the stored literal and the hash see
                // the string "2".
                int nValue = 2;
                string strValue = nValue.ToString();
                string md5 = SystemConfigMd5.MakeValueMd5("VALID_DAYS", strValue);
                strSql = string.Format("insert into config (name,value,hash) values('VALID_DAYS','{0}','{1}')", strValue, md5);
                sdb.AddSQL(strSql, null);


                strSql = "insert into config (name,value,hash) values('multiclient',@value,@hash)";
                strValue = "2";
                md5 = SystemConfigMd5.MakeValueMd5("multiclient", strValue);
                SqlCeParameter[] Params = {
	                                              new SqlCeParameter("value", strValue),
	                                              new SqlCeParameter("hash", md5)};
                sdb.AddSQL(strSql, Params);

                strSql = "update config set name = 'unit' where value ='lowshop'";
                sdb.AddSQL(strSql, null);

                strSql = "drop table if exists appcfglist";
                sdb.AddSQL(strSql, null);

                strSql = "UPDATE config SET value = @value WHERE name = @name and hash = @hash";
                string strTicks = DateTime.Now.Ticks.ToString();
                md5 = SystemConfigMd5.MakeValueMd5("SERVER_START_DATE", strTicks);
                SqlCeParameter[] Params5 = {
	                                              new SqlCeParameter("value", strTicks),
	                                              new SqlCeParameter("hash", md5)};
                sdb.AddSQL(strSql, Params5);

                // The end date uses a second DateTime.Now reading, so it can differ by a few ticks
                // from the SERVER_START_DATE value above.
                DateTime nowTime = DateTime.Now;
                DateTime validDate = nowTime.AddMonths(1);
                string strSvrStartDate = validDate.ToString("yyyy-MM-dd HH:mm:ss");
                md5 = SystemConfigMd5.MakeValueMd5("SERVER_END_DATE", strSvrStartDate);
                strSql = "insert into config (name,value,hash) values('SERVER_END_DATE',@value,@hash)";
                SqlCeParameter[] Params1 = {
	                                              new SqlCeParameter("value", strSvrStartDate),
	                                              new SqlCeParameter("hash", md5)};
                sdb.AddSQL(strSql, Params1);

                strSql = "insert into config (name,value,hash) values('TOKEN_OPTIONS',@value,@hash)";
                strValue = "0";
                md5 = SystemConfigMd5.MakeValueMd5("TOKEN_OPTIONS", strValue);
                SqlCeParameter[] Params3 = {
	                                              new SqlCeParameter("value", strValue),
	                                              new SqlCeParameter("hash", md5)};
                sdb.AddSQL(strSql, Params3);

                strSql = "insert into sys_config(strPath,strConfigValue) values('SERVER_EXE_PATH',@strConfigValue)";
                string dbValue = AppDomain.CurrentDomain.BaseDirectory + "LogicLayer.exe";
                if (dbValue.Length >= 4000)
                {
                    dbValue = "no_get";
                }
                SqlCeParameter[] Params2 = {
	                                              new SqlCeParameter("strConfigValue", dbValue)};
                sdb.AddSQL(strSql, Params2);


                //初始化权限组

                strSql = "drop table if exists privilegelist";
                sdb.AddSQL(strSql, null);

                strSql = "drop table if exists roleappitems";
                sdb.AddSQL(strSql, null);

                strSql = "drop table if exists appcfglist";
                sdb.AddSQL(strSql, null);

                strSql = "drop table if exists tabitemlist";
                sdb.AddSQL(strSql, null);



                strSql = "insert into config (name,value,hash) values('database_md5',@value,@hash)";
                DateTime nowTime2 = DateTime.Now;
                string CurrDateTime = nowTime2.ToString("yyyy-MM-dd HH:mm:ss");
                md5 = SystemConfigMd5.MakeValueMd5("database_md5", CurrDateTime);
                SqlCeParameter[] Params4 = {
	                                              new SqlCeParameter("value", CurrDateTime),
	                                              new SqlCeParameter("hash", md5)};
                sdb.AddSQL(strSql, Params4);

                string strCount = string.Format("update config set value ={0} where name ='VALID_PROGRAM_COUNT'", 1);
                strSql = string.Format("update config set value ={0} , hash ='00b65ed33d1e60fcada2f38b75e103eb' where name ='IsUsingMultiToken'", strCount);
                sdb.AddSQL(strSql, null);

                string strError = "";
                // Any error from the batch is left in OutParameter. Exceptions thrown while
                // building or running it return false and leave OutParameter unchanged.
                bool bSucceed = sdb.ExecSQLTran(ref strError);
                if (!bSucceed)
                {
                    OutParameter = strError;
                }
                return bSucceed;
            }
            catch (System.Exception)
            {
                return false;
            }
        }

    }
}
