/*
 * Turns loosely formatted text into numbers, dates, typed values and pinyin initials. Unparsable
 * numbers become 0 and unparsable dates become DateTime.MinValue. The integer converters try a
 * plain integer parse first and fall back to the double parser. The formatting helpers go through
 * str2double2, so currency signs and thousands separators are accepted. ToType behaves differently
 * and throws when Guid or Convert.ChangeType rejects the text.
 */
using System;
using System.Globalization;
using System.Text;

namespace Utility
{
    /// <summary>
    /// 小数位显示方式
    /// </summary>
    public enum DigitalEnum
    {
        overallsaleprice
    }

    /// <summary>
    /// 字符串转换：无法转换时返回 0 / 最小日期
    /// </summary>
    public static class StringConvert
    {
        public static double str2double(string str)
        {
            double d;
            // Parsed with the invariant culture, so '.' is always the decimal point and ',' a
            // group separator: "1,234.5" gives 1234.5, and null or empty text gives 0.
            if (double.TryParse((str ?? "").Trim(), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out d))
                return d;
            return 0;
        }

        /// <summary>
        /// 带千分位或货币符号的金额文本（如 "¥1,234.50"）也可转换
        /// </summary>
        public static double str2double2(string str)
        {
            // Only leading currency signs are stripped, and every comma is removed, so "¥1,234.50"
            // becomes "1234.50".
            string s = (str ?? "").Trim().TrimStart('¥', '￥', '$').Replace(",", "");
            return str2double(s);
        }

        public static byte str2int8(string str)
        {
            byte b;
            if (byte.TryParse((str ?? "").Trim(), out b))
                return b;
            return (byte)str2double(str);
        }

        public static short str2int16(string str)
        {
            short s;
            if (short.TryParse((str ?? "").Trim(), out s))
                return s;
            return (short)str2double(str);
        }

        public static int str2int32(string str)
        {
            int i;
            if (int.TryParse((str ?? "").Trim(), out i))
                return i;
            // Fallback for text that the integer parse rejects, such as "12.9" or "1,200": the
            // double value is cast, which drops the fraction toward zero, so "12.9" gives 12 and
            // "-3.7" gives -3.
            return (int)str2double(str);
        }

        public static long str2int64(string str)
        {
            long l;
            if (long.TryParse((str ?? "").Trim(), out l))
                return l;
            return (long)str2double(str);
        }

        /// <summary>
        /// 只取日期部分
        /// </summary>
        public static DateTime Str2Date(string str)
        {
            return Str2DateTime(str).Date;
        }

        public static DateTime Str2DateTime(string str)
        {
            DateTime dt;
            string s = (str ?? "").Trim();
            // The parses run in order: current culture, invariant culture, then the three exact
            // formats. The first success wins, so culture-dependent readings take precedence over
            // the exact formats.
            if (DateTime.TryParse(s, CultureInfo.CurrentCulture, DateTimeStyles.None, out dt))
                return dt;
            if (DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
                return dt;
            if (DateTime.TryParseExact(s, new[] { "yyyyMMdd", "yyyyMMddHHmmss", "yyyy-MM-dd HH:mm:ss.fff" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
                return dt;
            return DateTime.MinValue;
        }

        /// <summary>
        /// 数字文本按格式输出，非数字按 0 处理
        /// </summary>
        public static string dstr2fstr(string str, string format)
        {
            return str2double2(str).ToString(format);
        }

        public static string dstr2fstr(string str, DigitalEnum digital)
        {
            return dstr2fstr(str, "0.00");
        }

        /// <summary>
        /// 同 dstr2fstr，但去掉小数末尾的 0
        /// </summary>
        public static string dstr2fstr2(string str, string format)
        {
            string s = dstr2fstr(str, format);
            // Trims only when the formatted text contains '.': with format "0.000", "12.500"
            // becomes "12.5" and "12.000" becomes "12".
            if (s.IndexOf('.') >= 0)
                s = s.TrimEnd('0').TrimEnd('.');
            return s;
        }

        /// <summary>
        /// 差值，按 8 位小数舍入，避免浮点误差
        /// </summary>
        public static double Diff(double a, double b)
        {
            // Example: 0.3 - 0.1 is 0.19999999999999998 in double arithmetic, and it rounds here
            // to 0.2.
            return Math.Round(a - b, 8);
        }

        public static double Diff(double a, double b, double c)
        {
            return Math.Round(a - b - c, 8);
        }

        /// <summary>
        /// 文本转换为指定类型的值；空文本得到 DBNull
        /// </summary>
        public static object ToType(Type type, string value)
        {
            // A string target gets the text back unchanged, even when it is null or empty; for
            // every other type, empty text gives DBNull.
            if (type == typeof(string))
                return value;
            if (string.IsNullOrEmpty(value))
                return DBNull.Value;
            if (type == typeof(DateTime))
                return Str2DateTime(value);
            // Only "1" and a case-insensitive "true" give true; any other text, such as "0" or
            // "yes", gives false.
            if (type == typeof(bool))
                return value == "1" || value.Equals("true", StringComparison.OrdinalIgnoreCase);
            if (type == typeof(Guid))
                return new Guid(value);
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        // GB2312 一级汉字按拼音排序，各声母的起始区位码
        private static readonly int[] pymAreaCodes = { 0xB0A1, 0xB0C5, 0xB2C1, 0xB4EE, 0xB6EA, 0xB7A2, 0xB8C1, 0xB9FE, 0xBBF7, 0xBFA6, 0xC0AC, 0xC2E8, 0xC4C3, 0xC5B6, 0xC5BE, 0xC6DA, 0xC8BB, 0xC8F6, 0xCBFA, 0xCDDA, 0xCEF4, 0xD1B9, 0xD4D1, 0xD7FA };
        private static readonly string pymLetters = "ABCDEFGHJKLMNOPQRSTWXYZ";

        /// <summary>
        /// 取拼音首字母（大写），非汉字原样保留
        /// </summary>
        public static string GetTextpym(string text)
        {
            if (string.IsNullOrEmpty(text))
                return "";
            Encoding gb;
            try
            {
                gb = Encoding.GetEncoding(936);
            }
            catch (Exception)
            {
                return text.ToUpper();
            }
            StringBuilder sb = new StringBuilder();
            foreach (char ch in text)
            {
                if (ch < 0x80)
                {
                    sb.Append(char.ToUpper(ch));
                    continue;
                }
                byte[] bytes = gb.GetBytes(ch.ToString());
                if (bytes.Length < 2)
                {
                    sb.Append(ch);
                    continue;
                }
                // The first byte is taken as the high byte. The loop finds the two neighbouring
                // boundaries the code falls between and takes the letter at that index. There is
                // one more boundary than letters, so pymAreaCodes[i + 1] stays in range, and a
                // code outside every range keeps its original character.
                int code = bytes[0] * 256 + bytes[1];
                char letter = ch;
                for (int i = 0; i < pymLetters.Length; i++)
                {
                    if (code >= pymAreaCodes[i] && code < pymAreaCodes[i + 1])
                    {
                        letter = pymLetters[i];
                        break;
                    }
                }
                sb.Append(letter);
            }
            return sb.ToString();
        }
    }
}
