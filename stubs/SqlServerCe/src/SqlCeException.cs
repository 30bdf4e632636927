// Stand-in for SQL Server Compact (System.Data.SqlServerCe): the provider's exception.
using System.Data.Common;

namespace System.Data.SqlServerCe
{
    [Serializable]
    public sealed class SqlCeException : DbException
    {
        private readonly int nativeError;

        public SqlCeException(string message) : this(message, 0, null) { }

        public SqlCeException(string message, int nativeError, Exception inner) : base(message, inner)
        {
            this.nativeError = nativeError;
        }

        public int NativeError
        {
            get { return nativeError; }
        }
    }
}
