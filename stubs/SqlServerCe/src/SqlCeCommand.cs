// Stand-in for SQL Server Compact (System.Data.SqlServerCe): a command; its T-SQL text is carried
// over to SQLite by SqlCeDialect before it runs.
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// Unlike the real SqlCeCommand, which derives from DbCommand, this class implements only
    /// IDisposable, so it cannot be passed where a DbCommand or IDbCommand is expected.
    /// </summary>
    public sealed class SqlCeCommand : IDisposable
    {
        private readonly SqlCeParameterCollection parameters = new SqlCeParameterCollection();

        public SqlCeCommand() { CommandText = string.Empty; }

        public SqlCeCommand(string commandText) { CommandText = commandText; }

        public SqlCeCommand(string commandText, SqlCeConnection connection)
        {
            CommandText = commandText;
            Connection = connection;
        }

        public SqlCeCommand(string commandText, SqlCeConnection connection, SqlCeTransaction transaction)
            : this(commandText, connection)
        {
            Transaction = transaction;
        }

        public string CommandText { get; set; }
        public CommandType CommandType { get; set; } = CommandType.Text;
        public SqlCeConnection Connection { get; set; }
        public SqlCeTransaction Transaction { get; set; }

        public SqlCeParameterCollection Parameters
        {
            get { return parameters; }
        }

        internal SqliteCommand Build()
        {
            if (Connection == null || Connection.State != ConnectionState.Open)
                throw new InvalidOperationException("ExecuteNonQuery requires an open and available Connection.");
            if (CommandType == CommandType.StoredProcedure)
                throw new ArgumentException("SQL Server Compact does not support stored procedures.");
            // TableDirect here just selects every row of the named table, while in SQL CE it opens
            // a base-table cursor that can use an index and Seek.
            string text = CommandType == CommandType.TableDirect ? "SELECT * FROM [" + CommandText + "]" : SqlCeDialect.Translate(CommandText);
            SqliteCommand cmd = new SqliteCommand(text, Connection.Inner);
            if (Transaction != null)
                cmd.Transaction = Transaction.Inner;
            foreach (SqlCeParameter p in parameters)
            {
                string name = p.ParameterName;
                if (name.Length > 0 && name[0] != '@' && name[0] != ':' && name[0] != '$')
                    name = "@" + name;
                cmd.Parameters.Add(new SqliteParameter(name, SqlCeFunctions.ToParameterValue(p.Value)));
            }
            return cmd;
        }

        internal static SqlCeException Wrap(Exception e)
        {
            SqlCeException ce = e as SqlCeException;
            if (ce != null)
                return ce;
            return new SqlCeException(e.Message, e);
        }

        public int ExecuteNonQuery()
        {
            try
            {
                using (SqliteCommand cmd = Build())
                    return cmd.ExecuteNonQuery();
            }
            catch (Exception e) when (e is SqliteException || e is FormatException || e is ArgumentException || e is InvalidCastException || e is OverflowException)
            {
                throw Wrap(e);
            }
        }

        public object ExecuteScalar()
        {
            try
            {
                using (SqliteCommand cmd = Build())
                    return cmd.ExecuteScalar();
            }
            catch (Exception e) when (e is SqliteException || e is FormatException || e is ArgumentException || e is InvalidCastException || e is OverflowException)
            {
                throw Wrap(e);
            }
        }

        public SqlCeDataReader ExecuteReader()
        {
            return ExecuteReader(CommandBehavior.Default);
        }

        public SqlCeDataReader ExecuteReader(CommandBehavior behavior)
        {
            SqliteCommand cmd = Build();
            try
            {
                return new SqlCeDataReader(cmd, cmd.ExecuteReader(behavior));
            }
            catch (Exception e) when (e is SqliteException || e is FormatException || e is ArgumentException || e is InvalidCastException || e is OverflowException)
            {
                cmd.Dispose();
                throw Wrap(e);
            }
        }

        public void Dispose() { }
    }

    /// <summary>
    /// Only SelectCommand and Fill exist here, whereas the real SqlCeDataAdapter is a DbDataAdapter
    /// with insert, update and delete commands and an Update method that writes DataTable changes
    /// back.
    /// </summary>
    public sealed class SqlCeDataAdapter : IDisposable
    {
        public SqlCeDataAdapter() { }

        public SqlCeDataAdapter(SqlCeCommand selectCommand)
        {
            SelectCommand = selectCommand;
        }

        public SqlCeDataAdapter(string selectCommandText, SqlCeConnection connection)
        {
            SelectCommand = new SqlCeCommand(selectCommandText, connection);
        }

        public SqlCeCommand SelectCommand { get; set; }

        public int Fill(DataTable table)
        {
            try
            {
                using (SqliteCommand cmd = SelectCommand.Build())
                using (SqliteDataAdapter a = new SqliteDataAdapter(cmd))
                    return a.Fill(table);
            }
            catch (Exception e) when (e is SqliteException || e is FormatException || e is ArgumentException || e is InvalidCastException || e is OverflowException)
            {
                throw Wrap(e);
            }
        }

        public int Fill(DataSet dataSet)
        {
            return Fill(dataSet, "Table");
        }

        public int Fill(DataSet dataSet, string srcTable)
        {
            try
            {
                using (SqliteCommand cmd = SelectCommand.Build())
                using (SqliteDataAdapter a = new SqliteDataAdapter(cmd))
                    return a.Fill(dataSet, srcTable);
            }
            catch (Exception e) when (e is SqliteException || e is FormatException || e is ArgumentException || e is InvalidCastException || e is OverflowException)
            {
                throw Wrap(e);
            }
        }

        private static SqlCeException Wrap(Exception e)
        {
            return SqlCeCommand.Wrap(e);
        }

        public void Dispose() { }
    }
}
