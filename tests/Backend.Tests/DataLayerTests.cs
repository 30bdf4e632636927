/*
 * xUnit tests that drive the SqlDB data layer, SystemConfig and the TempCmdBackup command queue
 * against a SQL Server Compact database file. The constructor gives each test a new directory
 * under the temp path and points the static SqlDB settings at main.sdf inside it with password
 * pw1, calling InitMainDB before ChangeDatabase. Those settings are process-wide, so a test that
 * changes them, as the password test does, is set back by the next test's constructor. Query and
 * Scalar wrap ExecQuerySqlLocal and fail the test with the error text when it returns null.
 * Dispose deletes the directory afterwards.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using System.IO;
using System.Text;
using Database;
using SystemConfignamespace;
using UpCmdLogicLayer;
using Utility;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// Each test works on its own temporary database file created from the schema.
    /// </summary>
    public class DataLayerTests : IDisposable
    {
        /// <summary>
        /// A Guid in the name keeps each test instance on its own directory, since xUnit builds a
        /// new instance of the class for every test.
        /// </summary>
        private readonly string dir;
        private readonly string dbFile;

        public DataLayerTests()
        {
            dir = Path.Combine(Path.GetTempPath(), "datalayer_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            dbFile = Path.Combine(dir, "main.sdf");
            // After these two calls the file opens with password pw1, as the first query and the
            // ChangePassword call in DatabaseOpenedWithWrongPasswordIsRefused show.
            SqlDB.InitMainDB("pw1");
            SqlDB.ChangeDatabase(dbFile);
        }

        public void Dispose()
        {
            // Only an IOException is swallowed, which leaves the directory behind instead of
            // failing the test; any other exception still propagates.
            try { Directory.Delete(dir, true); } catch (IOException) { }
        }

        private static DataTable Query(string sql, params SqlCeParameter[] ps)
        {
            string err = "";
            DataTable dt = new SqlDB().ExecQuerySqlLocal(sql, ps, ref err);
            // The error text is the assertion message, so a failed query shows what the data layer
            // reported.
            Assert.True(dt != null, err);
            return dt;
        }

        private static object Scalar(string sql)
        {
            // Rows[0] throws on an empty result, so this is only for queries that return at least
            // one row.
            return Query(sql).Rows[0][0];
        }

        [Fact]
        public void QueuedTransactionWithFailingStatementWritesNothing()
        {
            // AddSQL queues statements and ExecSQLTran runs the queue as one transaction; the
            // second statement names a missing table, so the first insert must be rolled back and
            // the count stays 0.
            SqlDB db = new SqlDB();
            db.AddSQL("insert into sendcmdtobasehall(cmd_class, cmd_direct, last_id) values(@c, 1, @id)",
                new SqlCeParameter("@c", "a"), new SqlCeParameter("@id", 1L));
            db.AddSQL("insert into no_such_table(x) values(1)", null);
            string err = "";
            Assert.False(db.ExecSQLTran(ref err));
            Assert.NotEqual("", err);
            Assert.Equal(0L, Convert.ToInt64(Scalar("select count(*) from sendcmdtobasehall")));

            // ClearSql empties the queue, so the next ExecSQLTran runs only the one insert added
            // after it and the count becomes 1.
            db.ClearSql();
            db.AddSQL("insert into sendcmdtobasehall(cmd_class, cmd_direct, last_id) values('b', 1, 2)");
            Assert.True(db.ExecSQLTran(ref err));
            Assert.Equal(1L, Convert.ToInt64(Scalar("select count(*) from sendcmdtobasehall")));
        }

        [Fact]
        public void ExecQuerySqlResultParsesBackToTheSameRows()
        {
            SqlDB db = new SqlDB();
            string err = "";
            // The time has no fraction of a second, so the exact comparison after the round trip
            // does not depend on how finely cmddatetime stores time.
            DateTime when = new DateTime(2024, 3, 5, 10, 11, 12);
            Assert.Equal(1, db.ExecNonQuerySql("insert into sendcmdtobasehall(cmd_class, cmd_param, cmd_direct, last_id, cmddatetime) values(@c, @p, 2, @id, @d)",
                new[] { new SqlCeParameter("@c", "类别"), new SqlCeParameter("@p", "<a>&b</a>"), new SqlCeParameter("@id", 9000000000L), new SqlCeParameter("@d", when) }, ref err));
            // With last_id 7 this row sorts before 9000000000, so it is row 0 below, and its unset
            // cmd_param reads back as DBNull.
            Assert.Equal(1, db.ExecNonQuerySql("insert into sendcmdtobasehall(cmd_class, cmd_direct, last_id) values('x', 1, 7)", null, ref err));
            const string sql = "select cmd_class, cmd_param, cmd_direct, last_id, cmddatetime from sendcmdtobasehall order by last_id";

            string xml = "";
            // With both flags true the result is XML that keeps column types, so last_id comes
            // back as a long and cmddatetime as a DateTime.
            Assert.True(db.ExecQuerySql(sql, null, ref xml, true, true));
            DataTable typed = XMLDataSetConverter.XMLToDataTable(xml);
            Assert.Equal(2, typed.Rows.Count);
            Assert.Equal("x", typed.Rows[0]["cmd_class"]);
            Assert.Equal(DBNull.Value, typed.Rows[0]["cmd_param"]);
            Assert.Equal("类别", typed.Rows[1]["cmd_class"]);
            Assert.Equal("<a>&b</a>", typed.Rows[1]["cmd_param"]);
            Assert.Equal(9000000000L, typed.Rows[1]["last_id"]);
            Assert.Equal(when, typed.Rows[1]["cmddatetime"]);

            string plain = "";
            // With the second flag false the XML carries no types, so every value parses back as a
            // string, as "9000000000" shows.
            Assert.True(db.ExecQuerySql(sql, null, ref plain, true, false));
            DataTable untyped = XMLDataSetConverter.XMLToDataTable(plain);
            Assert.Equal(2, untyped.Rows.Count);
            Assert.Equal("9000000000", untyped.Rows[1]["last_id"]);

            string json = "";
            // With the first flag false the result is JSON; last_id is converted before comparing,
            // so its JSON column type is not checked.
            Assert.True(db.ExecQuerySql(sql, null, ref json, false, false));
            DataTable fromJson = Json2DataTable.JsonToDataTableWithJsonNet(json);
            Assert.Equal(2, fromJson.Rows.Count);
            Assert.Equal("类别", fromJson.Rows[1]["cmd_class"]);
            Assert.Equal(9000000000L, Convert.ToInt64(fromJson.Rows[1]["last_id"]));

            string bad = "";
            // A failing query returns false and puts the error text in the ref string.
            Assert.False(db.ExecQuerySql("select nothing from nowhere", null, ref bad, true, false));
            Assert.NotEqual("", bad);
        }

        [Fact]
        public void TSqlFormsGiveSqlServerCompactResults()
        {
            SqlDB db = new SqlDB();
            string err = "";
            db.AddSQL("insert into sendcmdtobasehall(cmd_class, cmd_direct, last_id) values('a', 1, 1)");
            db.AddSQL("insert into sendcmdtobasehall(cmd_class, cmd_direct, last_id) values('b', 1, 2)");
            db.AddSQL("insert into sendcmdtobasehall(cmd_class, cmd_direct, last_id) values('c', 2, 3)");
            Assert.True(db.ExecSQLTran(ref err), err);

            DateTime now = Convert.ToDateTime(Scalar("select GETDATE()"));
            Assert.True(Math.Abs((now - DateTime.Now).TotalMinutes) < 1);
            Assert.Equal("a", Scalar("select ISNULL(NULL, 'a')"));
            // Assert.Equal with a long and an object compares boxed values, so integer results
            // must come back as Int64 here, not Int32.
            Assert.Equal(12L, Scalar("select CONVERT(int, '12')"));
            // Style 120 formats as yyyy-mm-dd hh:mi:ss; varchar(10) keeps only the first ten
            // characters, the date.
            Assert.Equal("2024-03-05", Scalar("select CONVERT(varchar(10), CONVERT(datetime, '2024-03-05 10:11:12'), 120)"));
            // 3.7 is truncated toward zero, giving 3, not rounded to 4.
            Assert.Equal(3L, Scalar("select CAST(3.7 AS int)"));
            Assert.Equal("12x", Scalar("select CAST(12 AS nvarchar(10)) + 'x'"));
            Assert.Equal(3L, Scalar("select 1 + 2"));
            // 2024 is a leap year: 27 February plus 3 days passes 28 and 29 February and lands on
            // 1 March.
            Assert.Equal(new DateTime(2024, 3, 1), Convert.ToDateTime(Scalar("select DATEADD(day, 3, '2024-02-27')")));
            // 31 January plus one month has no 31 February, so the day is clamped to the month's
            // last day, 29 February.
            Assert.Equal(new DateTime(2024, 2, 29), Convert.ToDateTime(Scalar("select DATEADD(month, 1, '2024-01-31')")));
            // January has 31 days and February 2024 has 29, so 31 + 29 = 60.
            Assert.Equal(60L, Scalar("select DATEDIFF(day, '2024-01-01', '2024-03-01')"));
            // DATEDIFF counts month boundaries crossed, not whole months elapsed: 31 January to 1
            // February crosses one, so 1.
            Assert.Equal(1L, Scalar("select DATEDIFF(month, '2024-01-31', '2024-02-01')"));
            Assert.Equal(1L, Scalar("select DATEDIFF(year, '2023-12-31 23:59:59', '2024-01-01')"));
            // Subtracting 1 from a datetime takes off one day, so the two values are one day
            // apart.
            Assert.Equal(1L, Scalar("select DATEDIFF(dd, GETDATE() - 1, GETDATE())"));
            // 3 March 2024 is a Sunday, which DATEPART numbers 1.
            Assert.Equal(1L, Scalar("select DATEPART(weekday, '2024-03-03')"));
            Assert.Equal(2L, Scalar("select DATEPART(quarter, '2024-05-01')"));
            // Trailing spaces are not counted, so 'ab  ' has length 2.
            Assert.Equal(2L, Scalar("select LEN('ab  ')"));
            Assert.Equal(3L, Scalar("select CHARINDEX('c', 'abcabc')"));
            // The search starts at position 4 and matches case-insensitively, so 'C' finds the 'c'
            // at position 6.
            Assert.Equal(6L, Scalar("select CHARINDEX('C', 'abcabc', 4)"));
            Assert.Equal("bcd", Scalar("select SUBSTRING('abcdef', 2, 3)"));
            Assert.Equal("ab", Scalar("select LEFT('abcdef', 2)"));
            Assert.Equal("ef", Scalar("select RIGHT('abcdef', 2)"));
            Assert.Equal("[a]", Scalar("select '[' + cmd_class + ']' from [dbo].[sendcmdtobasehall] where last_id = 1"));
            Assert.Equal("aa1", Scalar("select cmd_class + cmd_class + CONVERT(nvarchar(10), last_id) from sendcmdtobasehall where last_id = 1"));
            // Row 'b' has last_id 2 and cmd_direct 1; the string '1' is converted to a number, so
            // 2 + 1 + 1 gives 4, not string concatenation.
            Assert.Equal(4L, Scalar("select last_id + cmd_direct + '1' from sendcmdtobasehall where last_id = 2"));
            Assert.Equal(3L, Convert.ToInt64(Scalar("select count(*) from dbo.sendcmdtobasehall WITH (NOLOCK)")));
            Assert.Equal(1, db.ExecNonQuerySql("INSERT sendcmdtobasehall(cmd_class, cmd_direct, last_id) VALUES('d', 2, 4)", null, ref err));
            DataTable top = Query("select TOP 2 cmd_class from sendcmdtobasehall order by last_id desc");
            Assert.Equal(2, top.Rows.Count);
            Assert.Equal("d", top.Rows[0][0]);
            // The rows with cmd_direct 1 are 'a' (1) and 'b' (2); 'c' and 'd' have 2, so the
            // subquery gives last_id 2 and the result is 'b'.
            Assert.Equal("b", Scalar("select cmd_class from sendcmdtobasehall where last_id = (select TOP (1) last_id from sendcmdtobasehall where cmd_direct = 1 order by last_id desc)"));
            // The case-insensitive collation lets 'D' match the stored 'd'.
            Assert.Equal(1L, Scalar("select count(*) from sendcmdtobasehall where cmd_class = 'D' COLLATE Chinese_PRC_CI_AS"));
            // last_id >= 3 matches 'c' (3) and 'd' (4), so two rows are deleted and two remain.
            Assert.Equal(2, db.ExecNonQuerySql("DELETE sendcmdtobasehall WHERE last_id >= @id", new[] { new SqlCeParameter("@id", 3) }, ref err));
            Assert.Equal(2L, Convert.ToInt64(Scalar("select count(*) from sendcmdtobasehall")));
        }

        [Fact]
        public void OffsetFetchPagesAnOrderedQuery()
        {
            SqlDB db = new SqlDB();
            for (int i = 1; i <= 4; i++)
                db.AddSQL("insert into sendcmdtobasehall(cmd_class, cmd_direct, last_id) values('c" + i + "', 1, " + i + ")");
            string err = "";
            Assert.True(db.ExecSQLTran(ref err), err);
            // Sorted descending the rows are c4, c3, c2, c1; skipping 1 and taking 2 gives c3 and
            // c2.
            DataTable page = Query("select cmd_class from sendcmdtobasehall order by last_id desc offset @skip rows fetch next 2 rows only", new SqlCeParameter("@skip", 1));
            Assert.Equal(2, page.Rows.Count);
            Assert.Equal(new[] { "c3", "c2" }, new[] { page.Rows[0][0], page.Rows[1][0] });
            // Ascending with one row skipped and no FETCH, c2, c3 and c4 remain, so 3 rows.
            Assert.Equal(3, Query("select cmd_class from sendcmdtobasehall order by last_id OFFSET 1 ROW").Rows.Count);
        }

        [Fact]
        public void WhatSqlServerCompactRefusesIsRefused()
        {
            SqlDB db = new SqlDB();
            string[] refused =
            {
                "exec usp_report @a",
                "usp_report 1",
                "DECLARE @n int",
                "IF EXISTS(select 1 from sendcmdtobasehall) BEGIN delete from sendcmdtobasehall END",
                "select * from shopserver.dbo.sendcmdtobasehall"
            };
            foreach (string sql in refused)
            {
                // err is reset for each statement so the Contains check cannot pass on text left
                // by an earlier one.
                string err = "";
                Assert.Equal(-1, db.ExecNonQuerySql(sql, null, ref err));
                Assert.Contains("error parsing the query", err);
            }
        }

        [Fact]
        public void DatabaseOpenedWithWrongPasswordIsRefused()
        {
            string err = "";
            Assert.NotNull(new SqlDB().ExecQuerySqlLocal("select * from systemconfig", null, ref err));

            SqlDB.InitMainDB("other");
            SqlDB.ChangeDatabase(dbFile);
            // The file still has password pw1, so opening it with other returns null and the error
            // mentions the password.
            Assert.Null(new SqlDB().ExecQuerySqlLocal("select * from systemconfig", null, ref err));
            Assert.Contains("password", err);

            // ChangePassword needs the file's current password; after this the file matches the
            // other setting, so the query works again and a second change that gives pw1 as old
            // password fails.
            Assert.True(SqlDB.ChangePassword(dbFile, "pw1", "other"));
            err = "";
            Assert.NotNull(new SqlDB().ExecQuerySqlLocal("select * from systemconfig", null, ref err));
            Assert.False(SqlDB.ChangePassword(dbFile, "pw1", "third"));
        }

        [Fact]
        public void ReadSysConfigFillsSystemConfigFromTheTable()
        {
            string err = "";
            // Exactly one row is updated, so the systemconfig table holds a single row.
            Assert.Equal(1, new SqlDB().ExecNonQuerySql(
                "update systemconfig set shopcode=@s, unittype='1', appnumber=5, validmonth=2, licensemode=1, dbversion='9.35', edition=3, tryusedate=NULL",
                new[] { new SqlCeParameter("@s", "S01") }, ref err));
            Assert.True(SystemConfig.ReadSysConfig(ref err), err);
            Assert.Equal("S01", SystemConfig.shopcode);
            Assert.Equal("1", SystemConfig.unittype);
            Assert.Equal(5, SystemConfig.appnumber);
            // validmonth is read as a byte, licensemode 1 as true and a NULL tryusedate as an
            // empty string.
            Assert.Equal((byte)2, SystemConfig.validmonth);
            Assert.True(SystemConfig.licensemode);
            Assert.Equal("9.35", SystemConfig.dbversion);
            Assert.Equal("", SystemConfig.tryusedate);
            Assert.True(SystemConfig.IsTrialVersion());
            Assert.True(SystemConfig.AdvancedEdition());

            Assert.Equal(1, new SqlDB().ExecNonQuerySql("delete from systemconfig", null, ref err));
            // With the row deleted there is nothing to read, and ReadSysConfig returns false.
            Assert.False(SystemConfig.ReadSysConfig(ref err));
        }

        [Fact]
        public void MaintenanceKeepsTheDataAndABackupFileMustExist()
        {
            string err = "";
            SqlDB db = new SqlDB();
            Assert.Equal(1, db.ExecNonQuerySql("insert into sendcmdtobasehall(cmd_class, cmd_direct, last_id) values('k', 1, 1)", null, ref err));
            // These maintenance calls report failure through ErrMsg and must leave the inserted
            // row in place.
            Assert.True(db.RepairDb(), db.ErrMsg);
            Assert.True(db.ShrinkDb(), db.ErrMsg);
            Assert.True(db.CompactDb(""), db.ErrMsg);
            Assert.Equal("k", Scalar("select cmd_class from sendcmdtobasehall"));

            string copy = Path.Combine(dir, "copy.sdf");
            Assert.True(db.CreateSqlCeDatabaseFile("Password=pw1", copy), db.ErrMsg);
            // A second call on a path that now exists returns false.
            Assert.False(db.CreateSqlCeDatabaseFile("Password=pw1", copy));
            SqlDB backup = new SqlDB();
            backup.SetBackupDbConnectString(copy);
            Assert.True(backup.OpenBackupDb(ref err), err);
            backup.CloseDB();
            // Opening a backup needs SetBackupDbConnectString first; a missing file makes
            // OpenBackupDb return false and is not created.
            backup.SetBackupDbConnectString(Path.Combine(dir, "missing.sdf"));
            Assert.False(backup.OpenBackupDb(ref err));
            Assert.False(File.Exists(Path.Combine(dir, "missing.sdf")));
        }

        private static string B64(string s)
        {
            // TempCmdBackup takes command class and parameter as Base64 of UTF-8 text; the query
            // results hold the decoded text.
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(s));
        }

        [Fact]
        public void CommandSentUpIsQueuedUntilDeleted()
        {
            TempCmdBackup queue = new TempCmdBackup();
            Assert.True(queue.SendUpCmd(B64("SaleBill"), B64("<p>1</p>"), "4711"));

            Assert.True(queue.QueryCmd(7, 1));
            DataTable rows = XMLDataSetConverter.XMLToDataTable(queue.OutParameter);
            Assert.Equal(1, rows.Rows.Count);
            Assert.Equal("SaleBill", rows.Rows[0]["cmd_class"]);
            Assert.Equal("<p>1</p>", rows.Rows[0]["cmd_param"]);
            // last_id was sent as the string "4711" and comes back as a string through the untyped
            // XML in OutParameter.
            Assert.Equal("4711", rows.Rows[0]["last_id"]);

            Assert.True(queue.DelCmd("4711", 1));
            Assert.True(queue.QueryCmd(7, 1));
            Assert.Equal(0, XMLDataSetConverter.XMLToDataTable(queue.OutParameter).Rows.Count);
            // Once the command is deleted, deleting it again finds nothing and returns false.
            Assert.False(queue.DelCmd("4711", 1));
        }

        [Fact]
        public void FailedCommandLeavesTheQueryAndCommandsSentDownUpdateByLastId()
        {
            TempCmdBackup queue = new TempCmdBackup();
            Assert.True(queue.SendUpCmd(B64("A"), B64("1"), "5"));
            Assert.True(queue.FailCmd("5", 1));
            Assert.True(queue.QueryCmd(7, 1));
            // After FailCmd the command with last id 5 is no longer returned by QueryCmd.
            Assert.Equal(0, XMLDataSetConverter.XMLToDataTable(queue.OutParameter).Rows.Count);

            DataTable down = new DataTable("Table");
            down.Columns.Add("lastid");
            down.Columns.Add("cmdclass");
            down.Columns.Add("cmdparam");
            down.Rows.Add("5", "B", "2");
            down.Rows.Add("6", "C", "3");
            // PutDownCmd takes Base64 of the XML of a table with lastid, cmdclass and cmdparam
            // columns; on failure OutParameter holds the message.
            Assert.True(queue.PutDownCmd(B64(XMLDataSetConverter.DataTableToXML(down, true))), queue.OutParameter);
            DataTable all = Query("select cmd_class, cmd_param, cmd_origin, cmd_direct from sendcmdtobasehall order by last_id");
            // Two rows, not three: the down command with lastid 5 updates the row already queued
            // under 5 instead of adding one.
            Assert.Equal(2, all.Rows.Count);
            Assert.Equal("B", all.Rows[0]["cmd_class"]);
            // cmd_origin and cmd_direct compare with an int, so these columns come back as Int32,
            // unlike the Int64 computed results earlier.
            Assert.Equal(2, all.Rows[0]["cmd_origin"]);
            Assert.Equal("C", all.Rows[1]["cmd_class"]);
            Assert.Equal(2, all.Rows[1]["cmd_direct"]);
        }

        [Fact]
        public void ExpiredCommandsAreClearedAndRecentOnesKept()
        {
            string err = "";
            // 40 days old is past the 30-day limit used below, so this row counts as expired.
            Assert.Equal(1, new SqlDB().ExecNonQuerySql("insert into sendcmdtobasehall(cmd_class, cmd_direct, last_id, cmddatetime) values('old', 1, 1, @d)",
                new[] { new SqlCeParameter("@d", DateTime.Now.AddDays(-40)) }, ref err));
            TempCmdBackup queue = new TempCmdBackup();
            Assert.True(queue.SendUpCmd(B64("new"), B64("p"), "2"));
            Assert.True(queue.ClearExpiredCmd(30));
            Assert.Equal("new", Scalar("select cmd_class from sendcmdtobasehall"));
            Assert.Equal(1L, Convert.ToInt64(Scalar("select count(*) from sendcmdtobasehall")));
            // Nothing is expired on the second run, and ClearExpiredCmd returns false when it
            // deletes no row.
            Assert.False(queue.ClearExpiredCmd(30));
        }
    }
}
