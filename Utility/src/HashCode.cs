/*
 * Computes MD5 digests and renders them as lowercase hex. ToHex is internal so FileMd5 can reuse
 * the same formatting.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Utility
{
    public static class HashCode
    {
        /// <summary>
        /// 字符串（UTF-8）的 MD5，32 位小写十六进制
        /// </summary>
        public static string StrToMD5(string str)
        {
            using (MD5 md5 = MD5.Create())
            {
                return ToHex(md5.ComputeHash(Encoding.UTF8.GetBytes(str ?? "")));
            }
        }

        internal static string ToHex(byte[] bytes)
        {
            StringBuilder sb = new StringBuilder(bytes.Length * 2);
            foreach (byte b in bytes)
                sb.Append(b.ToString("x2"));
            return sb.ToString();
        }
    }
}
