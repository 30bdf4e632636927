/*
 * Hashes file contents with MD5 and compares two files by their hashes. HashCode.ToHex formats the
 * digest, so file and string hashes share one lowercase hex format.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace Utility
{
    public static class FileMd5
    {
        /// <summary>
        /// 文件内容的 MD5（32 位小写十六进制），文件不存在返回空串
        /// </summary>
        public static string MD5File(string fileName)
        {
            if (!File.Exists(fileName))
                return "";
            using (MD5 md5 = MD5.Create())
            using (FileStream fs = File.OpenRead(fileName))
            {
                return HashCode.ToHex(md5.ComputeHash(fs));
            }
        }

        public static bool TwoFileIsSame(string file1, string file2)
        {
            string m1 = MD5File(file1);
            // A missing first file gives an empty hash, so the result is false; two missing files
            // are therefore never reported as the same.
            return m1.Length > 0 && m1 == MD5File(file2);
        }
    }
}
