/*
 * Text encryption helpers built on AES. Create derives a 32-byte key from a password and sets ECB
 * with PKCS7 padding. AESEncrypt turns UTF-8 text into Base64 ciphertext, and AESDecrypt reverses
 * it, turning any failure into an empty string. Each call builds and disposes its own Aes object,
 * so no state is shared between calls.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Utility
{
    /// <summary>
    /// AES-256 加解密：密钥为口令的 UTF-8 字节补齐/截断到 32 字节，ECB 模式，PKCS7 填充，
    /// 密文为 Base64。相同明文和口令得到相同密文。
    /// </summary>
    public static class AESCrypto
    {
        public static void sxds()
        {
        }

        private static Aes Create(string key)
        {
            // The password's UTF-8 bytes are copied into a 32-byte buffer. A 5-byte password fills
            // the first 5 bytes and the rest stay zero, while a 40-byte one loses its last 8
            // bytes. A Chinese character takes 3 UTF-8 bytes, so 11 of them already pass the limit
            // and are cut.
            byte[] k = new byte[32];
            byte[] src = Encoding.UTF8.GetBytes(key ?? "");
            Array.Copy(src, k, Math.Min(src.Length, k.Length));
            Aes aes = Aes.Create();
            aes.Key = k;
            // ECB uses no IV, which is why equal plaintext and password always give equal
            // ciphertext.
            aes.Mode = CipherMode.ECB;
            aes.Padding = PaddingMode.PKCS7;
            return aes;
        }

        public static string AESEncrypt(string text, string key)
        {
            using (Aes aes = Create(key))
            using (ICryptoTransform t = aes.CreateEncryptor())
            {
                // Null text is encrypted as the empty string, so it decrypts back to an empty
                // string, not null.
                byte[] data = Encoding.UTF8.GetBytes(text ?? "");
                return Convert.ToBase64String(t.TransformFinalBlock(data, 0, data.Length));
            }
        }

        /// <summary>
        /// 密文或口令不对时返回空串
        /// </summary>
        public static string AESDecrypt(string text, string key)
        {
            try
            {
                using (Aes aes = Create(key))
                using (ICryptoTransform t = aes.CreateDecryptor())
                {
                    byte[] data = Convert.FromBase64String(text ?? "");
                    return Encoding.UTF8.GetString(t.TransformFinalBlock(data, 0, data.Length));
                }
            }
            catch (Exception)
            {
                // Invalid Base64 lands here, and a wrong key usually fails the PKCS7 padding check
                // and lands here too. Callers therefore cannot tell a failure from a plaintext
                // that was empty.
                return "";
            }
        }
    }
}
