// Stand-in for SQL Server Compact (System.Data.SqlServerCe): the provider's exception.
using System.Data.Common;

namespace System.Data.SqlServerCe
{
    [Serializable]
    public sealed class SqlCeException : DbException
    {
        public SqlCeException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
