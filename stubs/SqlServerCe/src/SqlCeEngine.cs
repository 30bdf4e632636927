// Stand-in for SQL Server Compact (System.Data.SqlServerCe): database file maintenance (create,
// verify, repair, shrink, compact), done on the SQLite file.
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public enum RepairOption
    {
        DeleteCorruptedRows = 0,
        RecoverCorruptedRows = 1,
        RecoverAllPossibleRows = 2,
        RecoverAllOrFail = 3
    }

    public sealed class SqlCeEngine : IDisposable
    {
        public SqlCeEngine() { LocalConnectionString = string.Empty; }

        public SqlCeEngine(string connectionString)
        {
            LocalConnectionString = connectionString;
        }

        public string LocalConnectionString { get; set; }

        private string File0
        {
            get { return SqlCeConnection.Setting(LocalConnectionString, "Data Source", "DataSource"); }
        }

        public void CreateDatabase()
        {
            string file = File0;
            if (File.Exists(file))
                throw new SqlCeException("The database file already exists. [ Data Source = " + file + " ]", null);
            string dir = Path.GetDirectoryName(Path.GetFullPath(file));
            if (!Directory.Exists(dir))
                Directory.CreateDirectory(dir);
            using (SqliteConnection c = SqlCeConnection.OpenFile(file))
                SqlCeConnection.SetPassword(c, new SqlCeConnection(LocalConnectionString).Password);
        }

        private void Run(string sql)
        {
            using (SqlCeConnection c = new SqlCeConnection(LocalConnectionString))
            {
                c.Open();
                using (SqliteCommand cmd = new SqliteCommand(sql, c.Inner))
                    cmd.ExecuteNonQuery();
            }
        }

        public bool Verify()
        {
            using (SqlCeConnection c = new SqlCeConnection(LocalConnectionString))
            {
                c.Open();
                using (SqliteCommand cmd = new SqliteCommand("PRAGMA integrity_check", c.Inner))
                    return "ok".Equals(Convert.ToString(cmd.ExecuteScalar()), StringComparison.OrdinalIgnoreCase);
            }
        }

        /// <summary>
        /// The connectionString argument is ignored, and the repair only reindexes and vacuums the
        /// file in place. In SQL CE the option decides how corrupted rows are dropped or recovered,
        /// while here RecoverAllOrFail only makes a file that fails Verify throw.
        /// </summary>
        public void Repair(string connectionString, RepairOption options)
        {
            if (!Verify() && options == RepairOption.RecoverAllOrFail)
                throw new SqlCeException("The database file is corrupted and could not be recovered. [ Data Source = " + File0 + " ]", null);
            Run("REINDEX; VACUUM;");
        }

        public void Shrink()
        {
            Run("VACUUM;");
        }

        // Compacts in place; a destination connection string with its own Data Source writes the
        // compacted copy there, and its Password (when given) becomes the copy's password.
        public void Compact(string destConnectionString)
        {
            string dest = string.IsNullOrEmpty(destConnectionString) ? null : SqlCeConnection.Setting(destConnectionString, "Data Source", "DataSource");
            string newPassword = string.IsNullOrEmpty(destConnectionString) ? null : SqlCeConnection.Setting(destConnectionString, "Password", "Pwd", "ssce:database password");
            using (SqlCeConnection c = new SqlCeConnection(LocalConnectionString))
            {
                c.Open();
                if (string.IsNullOrEmpty(dest))
                {
                    if (newPassword != null)
                        SqlCeConnection.SetPassword(c.Inner, newPassword);
                    using (SqliteCommand cmd = new SqliteCommand("VACUUM;", c.Inner))
                        cmd.ExecuteNonQuery();
                    return;
                }
                if (File.Exists(dest))
                    throw new SqlCeException("The database file already exists. [ Data Source = " + dest + " ]", null);
                using (SqliteCommand cmd = new SqliteCommand("VACUUM INTO @f;", c.Inner))
                {
                    cmd.Parameters.Add(new SqliteParameter("@f", dest));
                    cmd.ExecuteNonQuery();
                }
            }
            if (newPassword != null)
                using (SqliteConnection c = SqlCeConnection.OpenFile(dest))
                    SqlCeConnection.SetPassword(c, newPassword);
        }

        public void Dispose() { }
    }
}
