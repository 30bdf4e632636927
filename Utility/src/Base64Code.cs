/*
 * Decodes Base64 into UTF-8 text only when IsBase64 accepts the input, and returns any other input
 * unchanged.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;

namespace Utility
{
    /// <summary>
    /// Base64 编码（UTF-8 文本）
    /// </summary>
    public static class Base64Code
    {
        /// <summary>
        /// 不是合法 Base64 时原样返回
        /// </summary>
        public static string Base64Decode(string str)
        {
            if (!IsBase64(str))
                return str;
            return Encoding.UTF8.GetString(Convert.FromBase64String(str));
        }

        public static bool IsBase64(string str)
        {
            // The length must be a multiple of 4, and the text must use the standard alphabet with
            // at most two trailing = signs. A 5-letter word fails and is returned as is, but an
            // ordinary 4-letter word such as abcd passes and gets decoded.
            if (string.IsNullOrEmpty(str) || str.Length % 4 != 0)
                return false;
            return Regex.IsMatch(str, @"^[A-Za-z0-9+/]*={0,2}$");
        }
    }
}
