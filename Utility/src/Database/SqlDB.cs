/*
 * Wraps SQL Server Compact access with static connection settings for the whole process and
 * connection state for each instance. InitMainDB, InitBackupDB and ChangeDatabase set
 * curConnectString under a lock, and each new SqlDB copies it at construction. Queries and
 * commands other than GetDataReader go through Run, which reuses the instance's open connection or
 * opens a temporary one through Connect. Connect first calls EnsureDatabase, which builds a
 * missing main or backup file from the embedded Schema.sql. Most instance methods catch their
 * errors and report them through return values, err and ErrMsg.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlServerCe;
using System.IO;
using System.Reflection;
using System.Text;
using Newtonsoft.Json;

namespace Database
{
    /// <summary>
    /// 数据库访问：SQL Server Compact 数据库文件（主库、备份库）。
    /// 文件位置来自程序目录下的 DBSet\SqlDB.ini；文件不存在时按 Schema.sql 建库。
    /// </summary>
    public class SqlDB
    {
        /// <summary>
        /// The path is relative to the program directory, and its backslash is replaced by the
        /// platform separator when the file is read.
        /// </summary>
        private const string SettingsFile = "DBSet\\SqlDB.ini";
        /// <summary>
        /// Serialises writes to the static connection strings and the create-if-missing step.
        /// </summary>
        private static readonly object locker = new object();
        private static string mainConnectString;
        private static string backupConnectString;
        /// <summary>
        /// Kept so that ChangeDatabase, the backup-query fallback and SetBackupDbConnectString can
        /// reuse the password last given to InitMainDB.
        /// </summary>
        private static string mainPassword = string.Empty;
        /// <summary>
        /// This is the string new instances pick up, set by whichever of InitMainDB, InitBackupDB
        /// or ChangeDatabase ran last. Until one of them runs it is null, and Connect throws.
        /// </summary>
        private static string curConnectString;

        /// <summary>
        /// Statements queued by AddSQL for ExecSQLTran. The list only shrinks through ClearSql, so
        /// a second ExecSQLTran runs the earlier statements again.
        /// </summary>
        private readonly List<KeyValuePair<string, SqlCeParameter[]>> sqlList = new List<KeyValuePair<string, SqlCeParameter[]>>();
        private string connectString;
        private SqlCeConnection conn;
        /// <summary>
        /// readerOwnsConnection is true when GetDataReader opened conn itself, so that
        /// CloseDataReader also closes it; a connection opened by OpenDB is left open.
        /// </summary>
        private SqlCeDataReader reader;
        private bool readerOwnsConnection;
        private string errMsg = string.Empty;

        public SqlDB()
        {
            // Copied once, so later calls to InitMainDB or ChangeDatabase do not move an instance
            // that already exists.
            connectString = curConnectString;
        }

        /// <summary>
        /// 待执行的 SQL 语句（供只带参数的方法使用）
        /// </summary>
        public string SqlStr { get; set; }

        /// <summary>
        /// Holds the last error message from any method and is never cleared on success.
        /// </summary>
        public string ErrMsg
        {
            get { return errMsg; }
        }

        #region 数据库初始化

        /// <summary>
        /// 以密码 pwd 打开主数据库（此后 new SqlDB() 访问主库）
        /// </summary>
        public static void InitMainDB(string pwd)
        {
            lock (locker)
            {
                mainPassword = pwd ?? string.Empty;
                // The file comes from the MainDB setting and falls back to DBSet\main.sdf under
                // the program directory.
                mainConnectString = MakeConnectString(ReadSetting("MainDB", "DBSet\\main.sdf"), mainPassword);
                curConnectString = mainConnectString;
            }
        }

        /// <summary>
        /// 以密码 pwd 打开备份数据库（此后 new SqlDB() 访问备份库）
        /// </summary>
        public static void InitBackupDB(string pwd)
        {
            lock (locker)
            {
                backupConnectString = MakeConnectString(ReadSetting("BackupDB", "DBSet\\backup.sdf"), pwd ?? string.Empty);
                // From here on, new instances use the backup file until InitMainDB or
                // ChangeDatabase runs. mainPassword is left unchanged.
                curConnectString = backupConnectString;
            }
        }

        /// <summary>
        /// 改用另一个主数据库文件（密码不变）
        /// </summary>
        public static void ChangeDatabase(string dbFileFullPath)
        {
            lock (locker)
            {
                // mainPassword is the one last given to InitMainDB, and it is empty before that
                // call.
                mainConnectString = MakeConnectString(dbFileFullPath, mainPassword);
                curConnectString = mainConnectString;
            }
        }

        /// <summary>
        /// 修改数据库文件密码
        /// </summary>
        public static bool ChangePassword(string dbFile, string oldPwd, string newPwd)
        {
            try
            {
                // The engine opens the file with the old password, and Compact writes a copy under
                // the new one. With an empty Data Source in the destination string, the copy
                // replaces the source file.
                using (SqlCeEngine engine = new SqlCeEngine(MakeConnectString(dbFile, oldPwd)))
                {
                    engine.Compact(string.Format("Data Source=;Password={0}", Quote(newPwd ?? string.Empty)));
                }
                return true;
            }
            catch (Exception ex)
            {
                // The failure is only written to the console; the caller gets false without the
                // reason.
                Console.WriteLine("修改数据库密码失败：" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 在当前数据库中记录模式版本（schemainfo）
        /// </summary>
        public static void CreateSchemaInfo(string ver)
        {
            double dVer;
            // The version is parsed with the invariant culture and stored in hundredths. 2.5
            // becomes 250, and 2.05 becomes 205 because Math.Round corrects the 204.999… that the
            // multiplication gives. Text that is not a number writes nothing.
            if (!double.TryParse(ver, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out dVer))
                return;
            SqlDB db = new SqlDB();
            string err = "";
            SqlCeParameter[] ps = { new SqlCeParameter("@version", (int)Math.Round(dVer * 100)) };
            DataTable dt = db.ExecQuerySqlLocal("select version from schemainfo where version=@version", ps, ref err);
            // The insert runs only when the lookup succeeded and found no row, so a failed lookup
            // (dt null) inserts nothing and an existing version is not added twice.
            if (dt != null && dt.Rows.Count == 0)
                db.ExecNonQuerySql("insert into schemainfo(version) values(@version)", ps, ref err);
        }

        /// <summary>
        /// Values containing ; ' " or = are wrapped in single quotes, with inner quotes doubled, so
        /// they cannot cut a connection-string item short. a;b becomes 'a;b', and it's becomes
        /// 'it''s'.
        /// </summary>
        private static string Quote(string value)
        {
            if (value.IndexOfAny(new char[] { ';', '\'', '"', '=' }) < 0)
                return value;
            return "'" + value.Replace("'", "''") + "'";
        }

        private static string MakeConnectString(string file, string pwd)
        {
            string path = file ?? string.Empty;
            // Relative paths resolve against the program directory, not the current directory, and
            // an empty file name stays empty.
            if (path.Length > 0 && !Path.IsPathRooted(path))
                path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path);
            // Backslashes become the platform separator, so settings written with \ still work
            // where the separator is /.
            path = path.Replace('\\', Path.DirectorySeparatorChar);
            return string.Format("Data Source={0};Password={1};Persist Security Info=False;", Quote(path), Quote(pwd ?? string.Empty));
        }

        /// <summary>
        /// 读取 DBSet\SqlDB.ini：先找与程序同名的节，再找 [SqlDB] 节
        /// </summary>
        private static string ReadSetting(string key, string defaultValue)
        {
            // When there is no entry assembly, program stays null and only the [SqlDB] section
            // counts.
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, SettingsFile.Replace('\\', Path.DirectorySeparatorChar));
            if (!File.Exists(file))
                return defaultValue;
            Assembly entry = Assembly.GetEntryAssembly();
            string program = entry == null ? null : entry.GetName().Name;
            string own = null, common = null, section = null;
            foreach (string raw in File.ReadAllLines(file, Encoding.UTF8))
            {
                string line = raw.Trim();
                // Blank lines, and lines that start with ; or #, are skipped.
                if (line.Length == 0 || line.StartsWith(";") || line.StartsWith("#"))
                    continue;
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    section = line.Substring(1, line.Length - 2).Trim();
                    continue;
                }
                int eq = line.IndexOf('=');
                // eq <= 0 skips lines with no = or with nothing before it, and keys match
                // case-insensitively.
                if (eq <= 0 || !string.Equals(line.Substring(0, eq).Trim(), key, StringComparison.OrdinalIgnoreCase))
                    continue;
                string value = line.Substring(eq + 1).Trim();
                // Within a section, a later line with the same key overwrites an earlier one.
                // Lines before any section header match neither section.
                if (program != null && string.Equals(section, program, StringComparison.OrdinalIgnoreCase))
                    own = value;
                else if (string.Equals(section, "SqlDB", StringComparison.OrdinalIgnoreCase))
                    common = value;
            }
            // The program's own section wins over [SqlDB]. With MainDB set in both, the program's
            // value is used; with it set in neither, the default is used.
            return own ?? common ?? defaultValue;
        }

        /// <summary>
        /// 主库、备份库文件不存在时按 Schema.sql 建库
        /// </summary>
        private static void EnsureDatabase(string connStr)
        {
            // A file is created on demand only for a string equal to the current main or backup
            // string. A string built by SetBackupDbConnectString, for example, is opened as it is.
            if (connStr != mainConnectString && connStr != backupConnectString)
                return;
            // DataSource reads the file path back out of the connection string.
            string file = new SqlCeConnection(connStr).DataSource;
            lock (locker)
            {
                // The check runs inside the lock, so concurrent first connections build the file
                // only once.
                if (File.Exists(file))
                    return;
                // The database is built under a temporary name and renamed only when it is
                // complete, so an interrupted build never leaves a partial file at the real path.
                // A temporary file left by such a build is deleted first.
                string tmp = file + ".creating";
                if (File.Exists(tmp))
                    File.Delete(tmp);
                // The temporary path is put in by replacing the quoted file text inside connStr,
                // which matches the form MakeConnectString wrote.
                CreateFromSchema(connStr.Replace(Quote(file), Quote(tmp)));
                File.Move(tmp, file);
            }
        }

        /// <summary>
        /// 建立数据库文件并按 Schema.sql 建表
        /// </summary>
        private static void CreateFromSchema(string connStr)
        {
            // CreateDatabase makes an empty file. The schema statements then run one at a time on
            // a new connection, and the first failing statement stops the build.
            using (SqlCeEngine engine = new SqlCeEngine(connStr))
                engine.CreateDatabase();
            using (SqlCeConnection c = new SqlCeConnection(connStr))
            {
                c.Open();
                foreach (string sql in SchemaStatements())
                    using (SqlCeCommand cmd = new SqlCeCommand(sql, c))
                        cmd.ExecuteNonQuery();
            }
        }

        private static IEnumerable<string> SchemaStatements()
        {
            string text;
            // The script must be embedded in this assembly as Database.Schema.sql; otherwise s is
            // null and the StreamReader constructor throws.
            using (Stream s = typeof(SqlDB).Assembly.GetManifestResourceStream("Database.Schema.sql"))
            using (StreamReader r = new StreamReader(s, Encoding.UTF8))
                text = r.ReadToEnd();
            StringBuilder sb = new StringBuilder();
            // Carriage returns are removed and the text is split on newlines. Lines starting with
            // -- are skipped whole, and a line holding only GO ends a batch. For example, CREATE
            // TABLE a, then GO, then a -- line, then CREATE TABLE b yields two statements.
            foreach (string raw in text.Replace("\r", "").Split('\n'))
            {
                string line = raw.TrimEnd();
                if (line.TrimStart().StartsWith("--"))
                    continue;
                if (line.Trim().Equals("GO", StringComparison.OrdinalIgnoreCase))
                {
                    if (sb.ToString().Trim().Length > 0)
                        yield return sb.ToString();
                    sb.Length = 0;
                    continue;
                }
                sb.AppendLine(line);
            }
            // Text after the last GO is returned too, so a script without a final GO loses
            // nothing.
            if (sb.ToString().Trim().Length > 0)
                yield return sb.ToString();
        }

        #endregion

        #region 连接

        /// <summary>
        /// The connection stays with the instance until CloseDB. While it is open, every Run call
        /// on the instance's own connection string reuses it.
        /// </summary>
        public bool OpenDB(ref string err)
        {
            try
            {
                if (conn == null || conn.State != ConnectionState.Open)
                    conn = Connect(connectString);
                return true;
            }
            catch (Exception ex)
            {
                err = errMsg = ex.Message;
                return false;
            }
        }

        public void CloseDB()
        {
            // A reader that owns the connection closes it here, so the null check that follows
            // then skips.
            CloseDataReader();
            if (conn != null)
            {
                conn.Close();
                conn = null;
            }
        }

        private static SqlCeConnection Connect(string connStr)
        {
            if (string.IsNullOrEmpty(connStr))
                throw new InvalidOperationException("数据库未初始化");
            EnsureDatabase(connStr);
            SqlCeConnection c = new SqlCeConnection(connStr);
            c.Open();
            return c;
        }

        /// <summary>
        /// 用已打开的连接，或临时打开一个连接执行 work
        /// </summary>
        private T Run<T>(string connStr, Func<SqlCeConnection, T> work)
        {
            // The shared connection is used only when it is open and connStr is the instance's own
            // string. Any other call gets a connection that is opened and closed around work.
            if (conn != null && conn.State == ConnectionState.Open && connStr == connectString)
                return work(conn);
            using (SqlCeConnection c = Connect(connStr))
                return work(c);
        }

        private static SqlCeCommand MakeCommand(string sql, SqlCeParameter[] ps, SqlCeConnection c)
        {
            SqlCeCommand cmd = new SqlCeCommand(sql, c);
            if (ps != null)
                cmd.Parameters.AddRange(ps);
            return cmd;
        }

        #endregion

        #region 查询

        /// <summary>
        /// 查询，结果以 XML（bXmlFormat）或 JSON 放入 result；失败时 result 为错误信息
        /// </summary>
        public bool ExecQuerySql(string sql, SqlCeParameter[] ps, ref string result, bool bXmlFormat, bool bWithSchema)
        {
            return Query(connectString, sql, ps, ref result, bXmlFormat, bWithSchema);
        }

        /// <summary>
        /// 在备份库上查询
        /// </summary>
        public bool ExecQuerySql4BackupDb(string sql, SqlCeParameter[] ps, ref string result, bool bXmlFormat, bool bWithSchema)
        {
            // When InitBackupDB has not run, the backup path is read from the settings and paired
            // with the main password. That string does not equal backupConnectString, so a missing
            // file is not created for it.
            string connStr = backupConnectString ?? MakeConnectString(ReadSetting("BackupDB", "DBSet\\backup.sdf"), mainPassword);
            return Query(connStr, sql, ps, ref result, bXmlFormat, bWithSchema);
        }

        private bool Query(string connStr, string sql, SqlCeParameter[] ps, ref string result, bool bXmlFormat, bool bWithSchema)
        {
            try
            {
                // On failure result holds the exception message instead of data, so callers must
                // check the return value before parsing result.
                DataTable dt = Run(connStr, c => Fill(sql, ps, c, "Table"));
                result = Serialize(dt, bXmlFormat, bWithSchema);
                return true;
            }
            catch (Exception ex)
            {
                result = errMsg = ex.Message;
                return false;
            }
        }

        private static string Serialize(DataTable dt, bool bXmlFormat, bool bWithSchema)
        {
            // Json.NET writes a DataTable as an array of row objects keyed by column name.
            if (!bXmlFormat)
                return JsonConvert.SerializeObject(dt);
            return Utility.XMLDataSetConverter.DataTableToXML(dt, bWithSchema);
        }

        private static DataTable Fill(string sql, SqlCeParameter[] ps, SqlCeConnection c, string table)
        {
            // An empty table name falls back to Table.
            DataTable dt = new DataTable(string.IsNullOrEmpty(table) ? "Table" : table);
            using (SqlCeCommand cmd = MakeCommand(sql, ps, c))
            using (SqlCeDataAdapter da = new SqlCeDataAdapter(cmd))
                da.Fill(dt);
            return dt;
        }

        /// <summary>
        /// 查询，返回 DataTable；失败返回 null，错误信息放入 err
        /// </summary>
        public DataTable ExecQuerySqlLocal(string sql, SqlCeParameter[] ps, ref string err)
        {
            try
            {
                return Run(connectString, c => Fill(sql, ps, c, "Table"));
            }
            catch (Exception ex)
            {
                err = errMsg = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// 耗时较长的查询，返回 DataTable
        /// </summary>
        public DataTable ExecQuerySqlLocalLong(string sql, SqlCeParameter[] ps, ref string err)
        {
            // Runs exactly the same path as ExecQuerySqlLocal, with no separate timeout setting.
            return ExecQuerySqlLocal(sql, ps, ref err);
        }

        public DataTable GetDataTable(SqlCeParameter[] ps, string tableName, ref string err)
        {
            try
            {
                // A SqlStr that is only a WHERE clause selects from the named table.
                string sql = SqlStr.TrimStart().StartsWith("WHERE", StringComparison.OrdinalIgnoreCase) ? "SELECT * FROM " + tableName + " " + SqlStr : SqlStr;
                // With SqlStr "where id=@id" and tableName goods, this runs SELECT * FROM goods
                // where id=@id. Any other SqlStr runs unchanged, and tableName only names the
                // result. A null SqlStr throws inside the try, so the method returns null with the
                // message in err.
                return Run(connectString, c => Fill(sql, ps, c, tableName));
            }
            catch (Exception ex)
            {
                err = errMsg = ex.Message;
                return null;
            }
        }

        public DataSet GetDataSet(SqlCeParameter[] ps, string tableName, ref string err)
        {
            // On failure this returns null rather than an empty set; on success the set holds
            // exactly one table.
            DataTable dt = GetDataTable(ps, tableName, ref err);
            if (dt == null)
                return null;
            DataSet ds = new DataSet();
            ds.Tables.Add(dt);
            return ds;
        }

        public void FillDataSet(SqlCeParameter[] ps, ref DataSet ds, ref string err, string tableName)
        {
            try
            {
                // A null ds is created here and handed back through ref. Fill appends rows to a
                // table of the same name that already exists in the set.
                if (ds == null)
                    ds = new DataSet();
                DataSet target = ds;
                // The row count that Fill returns through Run is discarded.
                Run(connectString, c =>
                {
                    using (SqlCeCommand cmd = MakeCommand(SqlStr, ps, c))
                    using (SqlCeDataAdapter da = new SqlCeDataAdapter(cmd))
                        return da.Fill(target, string.IsNullOrEmpty(tableName) ? "Table" : tableName);
                });
            }
            catch (Exception ex)
            {
                err = errMsg = ex.Message;
            }
        }

        /// <summary>
        /// 按 SqlStr 打开一个 DataReader；用完调用 CloseDataReader
        /// </summary>
        public SqlCeDataReader GetDataReader(SqlCeParameter[] ps, ref string err)
        {
            try
            {
                // An instance holds one reader at a time, so a previous reader is closed first,
                // together with its connection if it owned one.
                CloseDataReader();
                // If OpenDB left conn open, the reader borrows it and CloseDataReader leaves it
                // open; otherwise the reader owns a new connection.
                readerOwnsConnection = conn == null || conn.State != ConnectionState.Open;
                if (readerOwnsConnection)
                    conn = Connect(connectString);
                using (SqlCeCommand cmd = MakeCommand(SqlStr, ps, conn))
                    reader = cmd.ExecuteReader();
                return reader;
            }
            catch (Exception ex)
            {
                err = errMsg = ex.Message;
                // On failure, the partly opened reader and any connection it owned are closed
                // before null is returned.
                CloseDataReader();
                return null;
            }
        }

        public void CloseDataReader()
        {
            if (reader != null)
            {
                reader.Close();
                reader = null;
            }
            // conn is closed only when the reader opened it. The flag is cleared first, so a
            // second call does nothing.
            if (readerOwnsConnection)
            {
                readerOwnsConnection = false;
                if (conn != null)
                {
                    conn.Close();
                    conn = null;
                }
            }
        }

        /// <summary>
        /// 按 SqlStr 统计记录数（首行首列），失败返回 -1
        /// </summary>
        public long CountNum(SqlCeParameter[] ps, ref string err)
        {
            try
            {
                object o = Run(connectString, c =>
                {
                    using (SqlCeCommand cmd = MakeCommand(SqlStr, ps, c))
                        return cmd.ExecuteScalar();
                });
                // An empty result or a NULL counts as 0, which leaves -1 to mean an error.
                if (o == null || o is DBNull)
                    return 0;
                // Convert.ToInt64 accepts the int that COUNT returns as well as other numeric
                // types.
                return Convert.ToInt64(o);
            }
            catch (Exception ex)
            {
                err = errMsg = ex.Message;
                return -1;
            }
        }

        #endregion

        #region 执行

        /// <summary>
        /// 执行语句，返回影响的行数；失败返回 -1，错误信息放入 err
        /// </summary>
        public int ExecNonQuerySql(string sql, SqlCeParameter[] ps, ref string err)
        {
            try
            {
                return Run(connectString, c =>
                {
                    using (SqlCeCommand cmd = MakeCommand(sql, ps, c))
                        return cmd.ExecuteNonQuery();
                });
            }
            catch (Exception ex)
            {
                err = errMsg = ex.Message;
                return -1;
            }
        }

        /// <summary>
        /// 执行 SqlStr
        /// </summary>
        public int ExecNonQuerySql(SqlCeParameter[] ps, ref string err)
        {
            return ExecNonQuerySql(SqlStr, ps, ref err);
        }

        /// <summary>
        /// 执行不带参数的 SqlStr
        /// </summary>
        public int ExecNonQuerySql(ref string err)
        {
            return ExecNonQuerySql(SqlStr, null, ref err);
        }

        /// <summary>
        /// 加入事务队列
        /// </summary>
        public void AddSQL(string sql, params SqlCeParameter[] ps)
        {
            // The statement and its parameters are kept as given until ExecSQLTran runs, and ps
            // may be empty.
            sqlList.Add(new KeyValuePair<string, SqlCeParameter[]>(sql, ps));
        }

        public void ClearSql()
        {
            sqlList.Clear();
        }

        /// <summary>
        /// 在一个事务中执行队列中的全部语句：全部成功才提交，否则回滚
        /// </summary>
        public bool ExecSQLTran(ref string err)
        {
            try
            {
                // All queued statements run in one transaction on the Run connection. The first
                // one that fails rolls back everything before it, and its message lands in err.
                return Run(connectString, c =>
                {
                    using (SqlCeTransaction tran = c.BeginTransaction())
                    {
                        try
                        {
                            foreach (KeyValuePair<string, SqlCeParameter[]> item in sqlList)
                            {
                                using (SqlCeCommand cmd = MakeCommand(item.Key, item.Value, c))
                                {
                                    cmd.Transaction = tran;
                                    cmd.ExecuteNonQuery();
                                }
                            }
                            tran.Commit();
                            // An empty queue commits an empty transaction and returns true.
                            return true;
                        }
                        catch
                        {
                            tran.Rollback();
                            // Rethrowing after the rollback lets the outer catch fill err and
                            // return false.
                            throw;
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                err = errMsg = ex.Message;
                return false;
            }
        }

        #endregion

        #region 维护

        /// <summary>
        /// 建立数据库文件并建表
        /// </summary>
        public bool CreateSqlCeDatabaseFile(string createString, string fileName)
        {
            try
            {
                // createString supplies the rest of the connection string, such as a password. The
                // tables always come from the embedded Schema.sql, never from createString.
                CreateFromSchema(string.Format("Data Source={0};{1}", Quote(fileName), createString));
                return true;
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
                return false;
            }
        }

        private bool Maintain(Action<SqlCeEngine> work)
        {
            try
            {
                // The engine works on the file by connection string, so the instance's own reader
                // and connection are closed first.
                CloseDB();
                using (SqlCeEngine engine = new SqlCeEngine(connectString))
                    work(engine);
                return true;
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
                return false;
            }
        }

        public bool RepairDb()
        {
            // Repair rewrites the file and keeps every row it can recover.
            return Maintain(e => e.Repair(null, RepairOption.RecoverAllPossibleRows));
        }

        public bool ShrinkDb()
        {
            return Maintain(e => e.Shrink());
        }

        public bool CompactDb(string destConnectString)
        {
            // destConnectString names the copy. Without a Data Source in it, the source file is
            // replaced, as in ChangePassword.
            return Maintain(e => e.Compact(destConnectString));
        }

        /// <summary>
        /// 本实例改连备份数据库文件（密码与主库相同）
        /// </summary>
        public void SetBackupDbConnectString(string dbFileFullPath)
        {
            // Any open connection is closed so later calls open the new file. Only this instance
            // changes; new instances still follow curConnectString.
            CloseDB();
            connectString = MakeConnectString(dbFileFullPath, mainPassword);
        }

        public bool OpenBackupDb(ref string err)
        {
            // This is the same as OpenDB: it opens whatever file connectString names, which is the
            // backup file only after SetBackupDbConnectString.
            return OpenDB(ref err);
        }

        #endregion
    }
}
