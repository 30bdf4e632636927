/*
 * Checks text against two anchored patterns; null or empty text fails both checks before any regex
 * runs.
 */
using System;
using System.Text.RegularExpressions;

namespace Utility
{
    public static class ValidationRegex
    {
        /// <summary>
        /// 全部是英文字母（如拼音简称）
        /// </summary>
        public static bool VadidateLetter(string str)
        {
            return !string.IsNullOrEmpty(str) && Regex.IsMatch(str, "^[A-Za-z]+$");
        }

        /// <summary>
        /// 11 位手机号码
        /// </summary>
        public static bool ValidatePhone(string str)
        {
            // Requires a leading 1 followed by exactly ten digits, eleven characters in all.
            return !string.IsNullOrEmpty(str) && Regex.IsMatch(str, @"^1\d{10}$");
        }
    }
}
