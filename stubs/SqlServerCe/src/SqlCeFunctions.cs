// Stand-in for SQL Server Compact (System.Data.SqlServerCe): the T-SQL built-in functions SQL CE
// offers, as SQLite functions. Dates are kept as text "yyyy-MM-dd HH:mm:ss.fff".
using System.Globalization;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    internal static class SqlCeFunctions
    {
        public const string DateFormat = "yyyy-MM-dd HH:mm:ss.fff";
        private static readonly object gate = new object();
        private static bool registered;

        private static readonly string[] dateFormats =
        {
            "yyyy-MM-dd HH:mm:ss.FFFFFFF", "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd HH:mm", "yyyy-MM-dd",
            "yyyy-MM-ddTHH:mm:ss.FFFFFFF", "yyyy/MM/dd HH:mm:ss", "yyyy/MM/dd", "yyyyMMdd", "yyyy.MM.dd",
            "yyyy-M-d H:m:s", "yyyy-M-d", "yyyy/M/d H:m:s", "yyyy/M/d", "HH:mm:ss"
        };

        public static void Register()
        {
            lock (gate)
            {
                if (registered)
                    return;
                foreach (Type t in typeof(SqlCeFunctions).GetNestedTypes(Reflection.BindingFlags.NonPublic))
                    if (typeof(SqliteFunction).IsAssignableFrom(t))
                        SqliteFunction.RegisterFunction(t);
                registered = true;
            }
        }

        public static object ToParameterValue(object v)
        {
            if (v == null)
                return DBNull.Value;
            // A DateTime is stored as text in DateFormat and a decimal as a double, so a decimal
            // keeps only double precision, where SQL CE stores numeric values exactly.
            if (v is DateTime)
                return ((DateTime)v).ToString(DateFormat, CultureInfo.InvariantCulture);
            if (v is bool)
                return (bool)v ? 1L : 0L;
            if (v is decimal)
                return (double)(decimal)v;
            if (v is float)
                return (double)(float)v;
            if (v is Enum)
                return Convert.ToInt64(v, CultureInfo.InvariantCulture);
            if (v is char || v is Guid || v is TimeSpan)
                return v.ToString();
            return v;
        }

        private static bool IsNull(object v)
        {
            return v == null || v is DBNull;
        }

        internal static DateTime? ToDate(object v)
        {
            if (IsNull(v))
                return null;
            if (v is DateTime)
                return (DateTime)v;
            if (v is long || v is double || v is int)
                return new DateTime(1900, 1, 1).AddDays(Convert.ToDouble(v, CultureInfo.InvariantCulture));
            string s = Convert.ToString(v, CultureInfo.InvariantCulture).Trim();
            DateTime d;
            if (DateTime.TryParseExact(s, dateFormats, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out d))
                return d;
            if (DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out d))
                return d;
            if (DateTime.TryParse(s, CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out d))
                return d;
            throw new FormatException("Conversion failed when converting date and/or time from character string.");
        }

        private static object Date(DateTime? d)
        {
            if (d == null)
                return DBNull.Value;
            return d.Value.ToString(DateFormat, CultureInfo.InvariantCulture);
        }

        private static string Text(object v)
        {
            // A double is written with up to 15 decimals, so 1234567.5 gives "1234567.5", while
            // T-SQL's default float-to-string conversion keeps 6 significant digits and gives
            // "1.23457e+006".
            if (v is double)
                return ((double)v).ToString("0.###############", CultureInfo.InvariantCulture);
            return Convert.ToString(v, CultureInfo.InvariantCulture);
        }

        private static string Part(object v)
        {
            switch (Convert.ToString(v, CultureInfo.InvariantCulture).Trim().ToLowerInvariant())
            {
                case "year": case "yy": case "yyyy": return "year";
                case "quarter": case "qq": case "q": return "quarter";
                case "month": case "mm": case "m": return "month";
                case "dayofyear": case "dy": case "y": return "dayofyear";
                case "day": case "dd": case "d": return "day";
                case "week": case "wk": case "ww": return "week";
                case "weekday": case "dw": return "weekday";
                case "hour": case "hh": return "hour";
                case "minute": case "mi": case "n": return "minute";
                case "second": case "ss": case "s": return "second";
                case "millisecond": case "ms": return "millisecond";
                default: throw new ArgumentException("Invalid datepart: " + v);
            }
        }

        internal static DateTime AddPart(string part, double n, DateTime d)
        {
            int k = (int)n;
            switch (part)
            {
                case "year": return d.AddYears(k);
                case "quarter": return d.AddMonths(3 * k);
                case "month": return d.AddMonths(k);
                case "dayofyear":
                case "day":
                case "weekday": return d.AddDays(k);
                case "week": return d.AddDays(7 * k);
                case "hour": return d.AddHours(k);
                case "minute": return d.AddMinutes(k);
                case "second": return d.AddSeconds(k);
                default: return d.AddMilliseconds(k);
            }
        }

        /// <summary>
        /// Results are long, so a long span counted in milliseconds comes back whole, where T-SQL
        /// DATEDIFF returns int and fails on overflow.
        /// </summary>
        internal static long DiffPart(string part, DateTime a, DateTime b)
        {
            switch (part)
            {
                case "year": return b.Year - a.Year;
                case "quarter": return (b.Year - a.Year) * 4 + (b.Month - 1) / 3 - (a.Month - 1) / 3;
                case "month": return (b.Year - a.Year) * 12 + b.Month - a.Month;
                case "dayofyear":
                case "day":
                case "weekday": return (long)(b.Date - a.Date).TotalDays;
                case "week":
                    {
                        DateTime origin = new DateTime(1899, 12, 31); // a Sunday
                        return (long)Math.Floor((b.Date - origin).TotalDays / 7) - (long)Math.Floor((a.Date - origin).TotalDays / 7);
                    }
                case "hour": return (long)(Trunc(b, TimeSpan.TicksPerHour) - Trunc(a, TimeSpan.TicksPerHour)) / TimeSpan.TicksPerHour;
                case "minute": return (long)(Trunc(b, TimeSpan.TicksPerMinute) - Trunc(a, TimeSpan.TicksPerMinute)) / TimeSpan.TicksPerMinute;
                case "second": return (long)(Trunc(b, TimeSpan.TicksPerSecond) - Trunc(a, TimeSpan.TicksPerSecond)) / TimeSpan.TicksPerSecond;
                default: return (long)(Trunc(b, TimeSpan.TicksPerMillisecond) - Trunc(a, TimeSpan.TicksPerMillisecond)) / TimeSpan.TicksPerMillisecond;
            }
        }

        private static long Trunc(DateTime d, long unit)
        {
            return d.Ticks / unit * unit;
        }

        internal static long DatePart(string part, DateTime d)
        {
            switch (part)
            {
                case "year": return d.Year;
                case "quarter": return (d.Month - 1) / 3 + 1;
                case "month": return d.Month;
                case "dayofyear": return d.DayOfYear;
                case "day": return d.Day;
                case "week": return (d.DayOfYear + (int)new DateTime(d.Year, 1, 1).DayOfWeek - 1) / 7 + 1;
                case "weekday": return (int)d.DayOfWeek + 1;
                case "hour": return d.Hour;
                case "minute": return d.Minute;
                case "second": return d.Second;
                default: return d.Millisecond;
            }
        }

        internal static object Convert2(string type, object v, object style)
        {
            if (IsNull(v))
                return DBNull.Value;
            string t = type.Trim().ToLowerInvariant();
            int length = -1;
            int paren = t.IndexOf('(');
            string args = null;
            if (paren >= 0)
            {
                args = t.Substring(paren + 1).TrimEnd(')', ' ');
                t = t.Substring(0, paren).Trim();
            }
            switch (t)
            {
                case "int":
                case "bigint":
                case "smallint":
                case "tinyint":
                    {
                        double d = v is string ? double.Parse(((string)v).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture) : Convert.ToDouble(v, CultureInfo.InvariantCulture);
                        if (v is string && ((string)v).IndexOf('.') >= 0)
                            throw new FormatException("Conversion failed when converting the varchar value '" + v + "' to data type int.");
                        // Every integer target gives a long with no range check, so
                        // CONVERT(tinyint, 300) yields 300 here, where T-SQL raises an arithmetic
                        // overflow error.
                        return (long)Math.Truncate(d);
                    }
                case "bit":
                    {
                        double d = v is string ? double.Parse(((string)v).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture) : Convert.ToDouble(v, CultureInfo.InvariantCulture);
                        return d != 0 ? 1L : 0L;
                    }
                case "float":
                case "real":
                    return v is string ? double.Parse(((string)v).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture) : Convert.ToDouble(v, CultureInfo.InvariantCulture);
                case "decimal":
                case "numeric":
                case "money":
                    {
                        decimal m = v is string ? decimal.Parse(((string)v).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture) : Convert.ToDecimal(v, CultureInfo.InvariantCulture);
                        int scale = t == "money" ? 4 : 0;
                        if (args != null)
                        {
                            string[] ps = args.Split(',');
                            scale = ps.Length > 1 ? int.Parse(ps[1].Trim(), CultureInfo.InvariantCulture) : 0;
                        }
                        // The rounded decimal is returned as a double, so a value with more digits
                        // than a double holds loses them, which SQL CE keeps.
                        return (double)Math.Round(m, scale, MidpointRounding.AwayFromZero);
                    }
                case "datetime":
                    {
                        if (!IsNull(style) && v is string)
                        {
                            string f = StyleFormat(Convert.ToInt32(style, CultureInfo.InvariantCulture));
                            DateTime d;
                            if (f != null && DateTime.TryParseExact(((string)v).Trim(), f, CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
                                return Date(d);
                        }
                        return Date(ToDate(v));
                    }
                case "varchar":
                case "nvarchar":
                case "char":
                case "nchar":
                case "ntext":
                case "text":
                    {
                        if (args != null && !args.Equals("max"))
                            length = int.Parse(args, CultureInfo.InvariantCulture);
                        else if (args == null && t != "ntext" && t != "text")
                            length = 30;
                        string s;
                        string f = IsNull(style) ? null : StyleFormat(Convert.ToInt32(style, CultureInfo.InvariantCulture));
                        DateTime d;
                        // A style is applied only when the value is text matching dateFormats.
                        // Otherwise, and with no style, a date comes back as its stored DateFormat
                        // text, where T-SQL's default style 0 for datetime gives a month-name form
                        // with AM or PM.
                        if (f != null && v is string && DateTime.TryParseExact(((string)v).Trim(), dateFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
                            s = d.ToString(f, CultureInfo.InvariantCulture);
                        else
                            s = Text(v);
                        if (length >= 0 && s.Length > length)
                            s = s.Substring(0, length);
                        if ((t == "char" || t == "nchar") && length > s.Length)
                            s = s.PadRight(length);
                        return s;
                    }
                default:
                    return v;
            }
        }

        private static string StyleFormat(int style)
        {
            switch (style)
            {
                case 20: case 120: return "yyyy-MM-dd HH:mm:ss";
                case 21: case 121: return "yyyy-MM-dd HH:mm:ss.fff";
                case 23: return "yyyy-MM-dd";
                case 101: return "MM/dd/yyyy";
                case 102: return "yyyy.MM.dd";
                case 103: return "dd/MM/yyyy";
                case 104: return "dd.MM.yyyy";
                case 105: return "dd-MM-yyyy";
                case 110: return "MM-dd-yyyy";
                case 111: return "yyyy/MM/dd";
                case 112: return "yyyyMMdd";
                case 8: case 108: return "HH:mm:ss";
                case 114: return "HH:mm:ss:fff";
                case 126: return "yyyy-MM-ddTHH:mm:ss.fff";
                default: return null;
            }
        }

        private static readonly Text.RegularExpressions.Regex StoredDate = new Text.RegularExpressions.Regex(@"^\d{4}-\d{2}-\d{2} \d{2}:\d{2}:\d{2}(\.\d+)?$");

        private static bool IsNumber(object v)
        {
            return v is long || v is double || v is int || v is decimal;
        }

        // T-SQL '+': numbers add, strings join, a string with a number is read as a number, a
        // datetime with a number moves by days.
        internal static object Add(object x, object y)
        {
            if (IsNull(x) || IsNull(y))
                return DBNull.Value;
            // Two binary values cannot be added here, while T-SQL joins varbinary operands with
            // '+'.
            if (x is byte[] || y is byte[])
                throw new FormatException("The data types are incompatible in the add operator.");
            if (!IsNumber(x) && !IsNumber(y))
                return Text(x) + Text(y);
            if (IsNumber(x) && IsNumber(y))
            {
                // Two integers add as long with no overflow check, so a sum beyond the long range
                // wraps, where T-SQL raises an arithmetic overflow error.
                if (x is long && y is long)
                    return (long)x + (long)y;
                return Convert.ToDouble(x, CultureInfo.InvariantCulture) + Convert.ToDouble(y, CultureInfo.InvariantCulture);
            }
            string s = IsNumber(x) ? Text(y) : Text(x);
            object n = IsNumber(x) ? x : y;
            if (StoredDate.IsMatch(s))
                return Date(ToDate(s).Value.AddDays(Convert.ToDouble(n, CultureInfo.InvariantCulture)));
            long l;
            if (n is long && long.TryParse(s.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out l))
                return l + (long)n;
            double d;
            if (!(n is long) && double.TryParse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                return d + Convert.ToDouble(n, CultureInfo.InvariantCulture);
            throw new FormatException("Conversion failed when converting the nvarchar value '" + s + "' to data type " + (n is long ? "int" : "float") + ".");
        }

        [SqliteFunction(Name = "SQLCE_ADD", Arguments = 2, FuncType = FunctionType.Scalar)]
        private sealed class AddF : SqliteFunction
        {
            public override object Invoke(object[] a) { return Add(a[0], a[1]); }
        }

        // the Chinese collation the SQL names: case-insensitive
        [SqliteFunction(Name = "Chinese_PRC_CI_AS", FuncType = FunctionType.Collation)]
        private sealed class ChineseCiAs : SqliteFunction
        {
            public override int Compare(string x, string y)
            {
                return string.Compare(x, y, StringComparison.OrdinalIgnoreCase);
            }
        }

        [SqliteFunction(Name = "GETDATE", Arguments = 0, FuncType = FunctionType.Scalar)]
        private sealed class GetDate : SqliteFunction
        {
            /// <summary>
            /// Returns local time as DateFormat text to the millisecond, while T-SQL GETDATE
            /// returns a datetime rounded to steps of .000, .003 or .007 seconds.
            /// </summary>
            public override object Invoke(object[] a) { return Date(DateTime.Now); }
        }

        [SqliteFunction(Name = "SQLCE_ADDDAYS", Arguments = 3, FuncType = FunctionType.Scalar)]
        private sealed class AddDays : SqliteFunction
        {
            public override object Invoke(object[] a)
            {
                if (IsNull(a[0]) || IsNull(a[2])) return DBNull.Value;
                return Date(ToDate(a[0]).Value.AddDays(Convert.ToDouble(a[1], CultureInfo.InvariantCulture) * Convert.ToDouble(a[2], CultureInfo.InvariantCulture)));
            }
        }

        [SqliteFunction(Name = "DATEADD", Arguments = 3, FuncType = FunctionType.Scalar)]
        private sealed class DateAddF : SqliteFunction
        {
            public override object Invoke(object[] a)
            {
                if (IsNull(a[1]) || IsNull(a[2])) return DBNull.Value;
                return Date(AddPart(Part(a[0]), Convert.ToDouble(a[1], CultureInfo.InvariantCulture), ToDate(a[2]).Value));
            }
        }

        [SqliteFunction(Name = "DATEDIFF", Arguments = 3, FuncType = FunctionType.Scalar)]
        private sealed class DateDiffF : SqliteFunction
        {
            public override object Invoke(object[] a)
            {
                if (IsNull(a[1]) || IsNull(a[2])) return DBNull.Value;
                return DiffPart(Part(a[0]), ToDate(a[1]).Value, ToDate(a[2]).Value);
            }
        }

        [SqliteFunction(Name = "DATEPART", Arguments = 2, FuncType = FunctionType.Scalar)]
        private sealed class DatePartF : SqliteFunction
        {
            public override object Invoke(object[] a)
            {
                if (IsNull(a[1])) return DBNull.Value;
                return DatePart(Part(a[0]), ToDate(a[1]).Value);
            }
        }

        [SqliteFunction(Name = "YEAR", Arguments = 1, FuncType = FunctionType.Scalar)]
        private sealed class YearF : SqliteFunction
        {
            public override object Invoke(object[] a) { return IsNull(a[0]) ? (object)DBNull.Value : (long)ToDate(a[0]).Value.Year; }
        }

        [SqliteFunction(Name = "MONTH", Arguments = 1, FuncType = FunctionType.Scalar)]
        private sealed class MonthF : SqliteFunction
        {
            public override object Invoke(object[] a) { return IsNull(a[0]) ? (object)DBNull.Value : (long)ToDate(a[0]).Value.Month; }
        }

        [SqliteFunction(Name = "DAY", Arguments = 1, FuncType = FunctionType.Scalar)]
        private sealed class DayF : SqliteFunction
        {
            public override object Invoke(object[] a) { return IsNull(a[0]) ? (object)DBNull.Value : (long)ToDate(a[0]).Value.Day; }
        }

        [SqliteFunction(Name = "LEN", Arguments = 1, FuncType = FunctionType.Scalar)]
        private sealed class LenF : SqliteFunction
        {
            public override object Invoke(object[] a) { return IsNull(a[0]) ? (object)DBNull.Value : (long)Text(a[0]).TrimEnd(' ').Length; }
        }

        [SqliteFunction(Name = "CHARINDEX", Arguments = -1, FuncType = FunctionType.Scalar)]
        private sealed class CharIndexF : SqliteFunction
        {
            public override object Invoke(object[] a)
            {
                if (a.Length < 2 || IsNull(a[0]) || IsNull(a[1])) return DBNull.Value;
                string needle = Text(a[0]), hay = Text(a[1]);
                int start = a.Length > 2 && !IsNull(a[2]) ? Convert.ToInt32(a[2], CultureInfo.InvariantCulture) : 1;
                if (start < 1) start = 1;
                if (needle.Length == 0 || start > hay.Length) return 0L;
                return (long)(CultureInfo.InvariantCulture.CompareInfo.IndexOf(hay, needle, start - 1, CompareOptions.IgnoreCase) + 1);
            }
        }

        [SqliteFunction(Name = "SQLCE_LEFT", Arguments = 2, FuncType = FunctionType.Scalar)]
        private sealed class LeftF : SqliteFunction
        {
            public override object Invoke(object[] a)
            {
                if (IsNull(a[0]) || IsNull(a[1])) return DBNull.Value;
                string s = Text(a[0]);
                // A negative length counts as zero and gives an empty string, where T-SQL LEFT and
                // RIGHT raise an invalid-length error.
                int n = Math.Max(0, Convert.ToInt32(a[1], CultureInfo.InvariantCulture));
                return n >= s.Length ? s : s.Substring(0, n);
            }
        }

        [SqliteFunction(Name = "SQLCE_RIGHT", Arguments = 2, FuncType = FunctionType.Scalar)]
        private sealed class RightF : SqliteFunction
        {
            public override object Invoke(object[] a)
            {
                if (IsNull(a[0]) || IsNull(a[1])) return DBNull.Value;
                string s = Text(a[0]);
                int n = Math.Max(0, Convert.ToInt32(a[1], CultureInfo.InvariantCulture));
                return n >= s.Length ? s : s.Substring(s.Length - n);
            }
        }

        [SqliteFunction(Name = "SQLCE_CONVERT", Arguments = -1, FuncType = FunctionType.Scalar)]
        private sealed class ConvertF : SqliteFunction
        {
            public override object Invoke(object[] a)
            {
                return Convert2(Convert.ToString(a[0], CultureInfo.InvariantCulture), a[1], a.Length > 2 ? a[2] : null);
            }
        }

        [SqliteFunction(Name = "SQLCE_CONVERT_STR", Arguments = -1, FuncType = FunctionType.Scalar)]
        private sealed class ConvertStrF : SqliteFunction
        {
            public override object Invoke(object[] a)
            {
                return Convert2(Convert.ToString(a[0], CultureInfo.InvariantCulture), a[1], a.Length > 2 ? a[2] : null);
            }
        }
    }
}
