/*
 * Signs a configuration value by hashing its name and value joined with no separator, and checks a
 * stored hash against a freshly computed one; the check ignores case and rejects an empty stored
 * hash.
 */
using System;

namespace Utility
{
    /// <summary>
    /// 配置值签名：名称和值一起取 MD5
    /// </summary>
    public static class SystemConfigMd5
    {
        public static string MakeValueMd5(string name, string value)
        {
            return HashCode.StrToMD5((name ?? "") + (value ?? ""));
        }

        public static bool ValidateMd5(string md5, string name, string value)
        {
            return !string.IsNullOrEmpty(md5) && string.Equals(md5, MakeValueMd5(name, value), StringComparison.OrdinalIgnoreCase);
        }
    }
}
