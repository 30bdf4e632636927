// Stand-in for SQL Server Compact (System.Data.SqlServerCe): command parameters. DbType and
// SqlDbType are kept in step as in the real provider.
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeParameter : DbParameter, ICloneable
    {
        private string name = string.Empty;
        private object value;
        private SqlDbType sqlDbType = SqlDbType.NVarChar;
        private DbType dbType = DbType.String;
        private bool typeSet;

        public SqlCeParameter() { }

        public SqlCeParameter(string parameterName, object value)
        {
            ParameterName = parameterName;
            Value = value;
        }

        public SqlCeParameter(string parameterName, SqlDbType dbType)
        {
            ParameterName = parameterName;
            SqlDbType = dbType;
        }

        public SqlCeParameter(string parameterName, SqlDbType dbType, int size) : this(parameterName, dbType)
        {
            Size = size;
        }

        public override string ParameterName
        {
            get { return name; }
            set { name = value ?? string.Empty; }
        }

        public override object Value
        {
            get { return value; }
            set
            {
                this.value = value;
                if (!typeSet)
                    InferType(value);
            }
        }

        public SqlDbType SqlDbType
        {
            get { return sqlDbType; }
            set
            {
                sqlDbType = value;
                dbType = ToDbType(value);
                typeSet = true;
            }
        }

        public override DbType DbType
        {
            get { return dbType; }
            set
            {
                sqlDbType = ToSqlDbType(value);
                dbType = ToDbType(sqlDbType);
                typeSet = true;
            }
        }

        public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;
        public override bool IsNullable { get; set; }
        public override int Size { get; set; }
        public override string SourceColumn { get; set; } = string.Empty;
        public override bool SourceColumnNullMapping { get; set; }
        public override DataRowVersion SourceVersion { get; set; } = DataRowVersion.Current;

        public override void ResetDbType()
        {
            typeSet = false;
            sqlDbType = SqlDbType.NVarChar;
            dbType = DbType.String;
            InferType(value);
        }

        public object Clone()
        {
            SqlCeParameter p = (SqlCeParameter)MemberwiseClone();
            return p;
        }

        public override string ToString()
        {
            return name;
        }

        private void InferType(object v)
        {
            if (v == null || v is DBNull)
                return;
            DbType t;
            switch (Type.GetTypeCode(v.GetType()))
            {
                case TypeCode.Boolean: t = DbType.Boolean; break;
                case TypeCode.Byte: t = DbType.Byte; break;
                case TypeCode.SByte: t = DbType.Int16; break;
                case TypeCode.Int16: t = DbType.Int16; break;
                case TypeCode.UInt16: t = DbType.Int32; break;
                case TypeCode.Int32: t = DbType.Int32; break;
                case TypeCode.UInt32: t = DbType.Int64; break;
                case TypeCode.Int64: t = DbType.Int64; break;
                case TypeCode.UInt64: t = DbType.Decimal; break;
                case TypeCode.Single: t = DbType.Single; break;
                case TypeCode.Double: t = DbType.Double; break;
                case TypeCode.Decimal: t = DbType.Decimal; break;
                case TypeCode.DateTime: t = DbType.DateTime; break;
                case TypeCode.Char:
                case TypeCode.String: t = DbType.String; break;
                default:
                    if (v is Guid) t = DbType.Guid;
                    else if (v is byte[]) t = DbType.Binary;
                    else t = DbType.String;
                    break;
            }
            sqlDbType = ToSqlDbType(t);
            dbType = ToDbType(sqlDbType);
        }

        internal static SqlDbType ToSqlDbType(DbType t)
        {
            switch (t)
            {
                case DbType.AnsiString:
                case DbType.String:
                case DbType.Xml: return SqlDbType.NVarChar;
                case DbType.AnsiStringFixedLength:
                case DbType.StringFixedLength: return SqlDbType.NChar;
                case DbType.Binary: return SqlDbType.VarBinary;
                case DbType.Boolean: return SqlDbType.Bit;
                case DbType.Byte: return SqlDbType.TinyInt;
                case DbType.SByte:
                case DbType.Int16: return SqlDbType.SmallInt;
                case DbType.UInt16:
                case DbType.Int32: return SqlDbType.Int;
                case DbType.UInt32:
                case DbType.Int64: return SqlDbType.BigInt;
                case DbType.UInt64:
                case DbType.VarNumeric:
                case DbType.Decimal: return SqlDbType.Decimal;
                case DbType.Currency: return SqlDbType.Money;
                case DbType.Single: return SqlDbType.Real;
                case DbType.Double: return SqlDbType.Float;
                case DbType.Date:
                case DbType.Time:
                case DbType.DateTime: return SqlDbType.DateTime;
                case DbType.Guid: return SqlDbType.UniqueIdentifier;
                default:
                    throw new ArgumentException("No mapping exists from DbType " + t + " to a known SqlDbType.");
            }
        }

        internal static DbType ToDbType(SqlDbType t)
        {
            switch (t)
            {
                case SqlDbType.BigInt: return DbType.Int64;
                case SqlDbType.Binary:
                case SqlDbType.Image:
                case SqlDbType.Timestamp:
                case SqlDbType.VarBinary: return DbType.Binary;
                case SqlDbType.Bit: return DbType.Boolean;
                case SqlDbType.Char:
                case SqlDbType.NChar: return DbType.StringFixedLength;
                case SqlDbType.NText:
                case SqlDbType.NVarChar:
                case SqlDbType.Text:
                case SqlDbType.VarChar: return DbType.String;
                case SqlDbType.DateTime: return DbType.DateTime;
                case SqlDbType.Decimal: return DbType.Decimal;
                case SqlDbType.Float: return DbType.Double;
                case SqlDbType.Int: return DbType.Int32;
                case SqlDbType.Money: return DbType.Currency;
                case SqlDbType.Real: return DbType.Single;
                case SqlDbType.SmallInt: return DbType.Int16;
                case SqlDbType.TinyInt: return DbType.Byte;
                case SqlDbType.UniqueIdentifier: return DbType.Guid;
                default:
                    throw new ArgumentException("SqlDbType " + t + " is not supported by SQL Server Compact.");
            }
        }
    }

    /// <summary>
    /// SQL Server Compact's SqlCeParameterCollection derives from DbParameterCollection and offers
    /// lookup by name, Contains, IndexOf, Remove and Add overloads; this stub keeps only a list
    /// with Add, AddRange, Clear, Count, a positional getter and enumeration, so it cannot be used
    /// as a DbCommand's parameter collection.
    /// </summary>
    public sealed class SqlCeParameterCollection : IEnumerable<SqlCeParameter>
    {
        private readonly List<SqlCeParameter> items = new List<SqlCeParameter>();

        public int Count
        {
            get { return items.Count; }
        }

        public SqlCeParameter this[int index]
        {
            get { return items[index]; }
        }

        public SqlCeParameter Add(SqlCeParameter p)
        {
            items.Add(p);
            return p;
        }

        public void AddRange(SqlCeParameter[] ps)
        {
            if (ps == null)
                return;
            foreach (SqlCeParameter p in ps)
                if (p != null)
                    items.Add(p);
        }

        public void Clear()
        {
            items.Clear();
        }

        public IEnumerator<SqlCeParameter> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }
}
