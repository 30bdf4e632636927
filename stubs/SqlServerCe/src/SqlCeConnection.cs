// Stand-in for SQL Server Compact (System.Data.SqlServerCe): a connection to one database file,
// held by SQLite. SQLite has no encryption here, so the file keeps a salted hash of its password
// in a private table and a connection with another password is refused, as SQL CE refuses it.
using System.Data.Common;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// The real SqlCeConnection derives from DbConnection, but this one only implements
    /// IDisposable, so code typed to DbConnection or IDbConnection cannot take it.
    /// </summary>
    public sealed class SqlCeConnection : IDisposable
    {
        /// <summary>
        /// This table sits in the same SQLite file as the user tables, so schema listings and
        /// queries can see it, while a SQL CE database has no such table.
        /// </summary>
        internal const string SecurityTable = "__sqlce_security";
        private string connectionString = string.Empty;
        internal SqliteConnection Inner;

        public SqlCeConnection() { }

        public SqlCeConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public string ConnectionString
        {
            get { return connectionString; }
            set { connectionString = value ?? string.Empty; }
        }

        public string DataSource
        {
            get { return Setting(connectionString, "Data Source", "DataSource"); }
        }

        public string Database
        {
            get { return DataSource; }
        }

        internal string Password
        {
            get { return Setting(connectionString, "Password", "Pwd", "ssce:database password") ?? string.Empty; }
        }

        public ConnectionState State
        {
            get { return Inner == null ? ConnectionState.Closed : Inner.State; }
        }

        internal static string Setting(string connectionString, params string[] keys)
        {
            DbConnectionStringBuilder b = new DbConnectionStringBuilder();
            b.ConnectionString = connectionString;
            foreach (string k in keys)
            {
                object v;
                if (b.TryGetValue(k, out v))
                    return Convert.ToString(v);
            }
            return null;
        }

        public void Open()
        {
            if (State == ConnectionState.Open)
                throw new InvalidOperationException("The connection is already open.");
            string file = DataSource;
            if (string.IsNullOrEmpty(file))
                throw new ArgumentException("The connection string does not name a data source.");
            if (!File.Exists(file))
                throw new SqlCeException("The database file cannot be found. Check the path to the database. [ Data Source = " + file + " ]", null);
            SqliteConnection c = OpenFile(file);
            try
            {
                CheckPassword(c, Password, file);
            }
            catch
            {
                c.Dispose();
                throw;
            }
            Inner = c;
        }

        internal static SqliteConnection OpenFile(string file)
        {
            SqlCeFunctions.Register();
            SqliteConnection c = new SqliteConnection("Data Source=" + file + ";Version=3;Default Timeout=30;");
            try
            {
                c.Open();
            }
            catch (SqliteException e)
            {
                c.Dispose();
                throw new SqlCeException("The database file may be corrupted. [ Data Source = " + file + " ] " + e.Message, e);
            }
            return c;
        }

        private static void CheckPassword(SqliteConnection c, string password, string file)
        {
            string salt = null, hash = null;
            try
            {
                using (SqliteCommand cmd = new SqliteCommand("SELECT salt, hash FROM " + SecurityTable, c))
                using (SqliteDataReader r = cmd.ExecuteReader())
                {
                    if (r.Read())
                    {
                        salt = r.GetString(0);
                        hash = r.GetString(1);
                    }
                }
            }
            catch (SqliteException e)
            {
                throw new SqlCeException("The file is not a valid database file. [ Data Source = " + file + " ] " + e.Message, e);
            }
            if (hash == null || Hash(salt, password) != hash)
                throw new SqlCeException("The specified password does not match the database password. [ Data Source = " + file + " ]", null);
        }

        internal static void SetPassword(SqliteConnection c, string password)
        {
            byte[] s = new byte[16];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
                rng.GetBytes(s);
            string salt = Convert.ToBase64String(s);
            using (SqliteCommand cmd = new SqliteCommand("CREATE TABLE IF NOT EXISTS " + SecurityTable + " (salt TEXT NOT NULL, hash TEXT NOT NULL); DELETE FROM " + SecurityTable + "; INSERT INTO " + SecurityTable + " (salt, hash) VALUES (@s, @h)", c))
            {
                cmd.Parameters.Add(new SqliteParameter("@s", salt));
                cmd.Parameters.Add(new SqliteParameter("@h", Hash(salt, password ?? string.Empty)));
                cmd.ExecuteNonQuery();
            }
        }

        private static string Hash(string salt, string password)
        {
            using (SHA256 sha = SHA256.Create())
                return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(salt + "\n" + password)));
        }

        public SqlCeTransaction BeginTransaction()
        {
            return BeginTransaction(IsolationLevel.ReadCommitted);
        }

        /// <summary>
        /// The isolation level is ignored and SQLite's own locking applies, whereas SQL CE honours
        /// ReadCommitted, RepeatableRead and Serializable.
        /// </summary>
        public SqlCeTransaction BeginTransaction(IsolationLevel level)
        {
            if (State != ConnectionState.Open)
                throw new InvalidOperationException("The connection is not open.");
            return new SqlCeTransaction(this, Inner.BeginTransaction());
        }

        public void Close()
        {
            if (Inner != null)
            {
                Inner.Close();
                Inner.Dispose();
                Inner = null;
            }
        }

        public void Dispose()
        {
            Close();
        }
    }

    /// <summary>
    /// The real SqlCeTransaction is a DbTransaction whose Commit also takes a CommitMode, but here
    /// Commit and Rollback pass straight to SQLite.
    /// </summary>
    public sealed class SqlCeTransaction : IDisposable
    {
        internal readonly SqliteTransaction Inner;
        private readonly SqlCeConnection connection;

        internal SqlCeTransaction(SqlCeConnection connection, SqliteTransaction inner)
        {
            this.connection = connection;
            Inner = inner;
        }

        public SqlCeConnection Connection
        {
            get { return connection; }
        }

        public void Commit()
        {
            Inner.Commit();
        }

        public void Rollback()
        {
            Inner.Rollback();
        }

        public void Dispose()
        {
            Inner.Dispose();
        }
    }
}
