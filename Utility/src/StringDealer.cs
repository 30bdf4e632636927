/*
 * Splits and builds '|'-separated parameter strings, reads single items from them by position, and
 * splits codes into a text prefix and a trailing number.
 */
using System;

namespace Utility
{
    /// <summary>
    /// 参数串处理：_sx 方法使用竖线 '|' 分隔各项
    /// </summary>
    public static class StringDealer
    {
        public const char SX = '|';

        public static string[] ParseStringParam(string str, char[] separators)
        {
            if (str == null)
                return null;
            // Empty items are kept, so "a||b" gives three items with an empty middle one; null
            // input gives null.
            return str.Split(separators);
        }

        public static string[] ParseStringParam_sx(string str)
        {
            return ParseStringParam(str, new char[] { SX });
        }

        /// <summary>
        /// 取竖线分隔串的第 index 项，没有则返回空串
        /// </summary>
        public static string GetSubItemValue_sx(string str, int index)
        {
            string[] items = ParseStringParam_sx(str);
            if (items == null || index < 0 || index >= items.Length)
                return "";
            return items[index];
        }

        /// <summary>
        /// SQL 执行结果消息表示成功（没有错误信息）
        /// </summary>
        public static bool SqlExecOk(string msg)
        {
            // Any non-empty message counts as failure, whatever it says.
            return string.IsNullOrEmpty(msg);
        }

        /// <summary>
        /// 把编码拆成前缀和末尾的数字：num 为末尾连续数字，other 为其前面的部分。
        /// 两部分都不为空时返回前缀长度，否则返回 -1。
        /// </summary>
        public static int ExtraNum(string str, ref string num, ref string other)
        {
            num = "";
            other = "";
            if (string.IsNullOrEmpty(str))
                return -1;
            int i = str.Length;
            // Walks back from the end over digits. "AB0012" gives num "0012" and other "AB" and
            // returns 2. "1234" fills num but returns -1 because other is empty.
            while (i > 0 && char.IsDigit(str[i - 1]))
                i--;
            num = str.Substring(i);
            other = str.Substring(0, i);
            if (num.Length == 0 || other.Length == 0)
                return -1;
            return other.Length;
        }
    }
}
