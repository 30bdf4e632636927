/*
 * Checks that Xml2Map keeps values through ToXml and FromXml, and that AESCrypto output depends
 * only on input and key and decrypts back.
 */
using Utility;
using Xunit;

namespace Backend.Tests
{
    public class UtilityTests
    {
        [Fact]
        public void Xml2MapRoundTripKeepsEveryValue()
        {
            Xml2Map map = new Xml2Map();
            map.SetValue("shopcode", "01");
            // A double comes back as its text "12.5".
            map.SetValue("金额", 12.5);
            // The '<' and '&' characters must survive XML escaping.
            map.SetValue("remark", "a<b & c");
            Xml2Map back = new Xml2Map();
            back.FromXml(map.ToXml());
            Assert.Equal("01", back.GetValue("shopcode"));
            Assert.Equal("12.5", back.GetValue("金额"));
            Assert.Equal("a<b & c", back.GetValue("remark"));
            Assert.False(back.IsSet("none"));
            // An unset key reads as null, not "".
            Assert.Null(back.GetValue("none"));
        }

        [Fact]
        public void AesEncryptIsRepeatableAndDecryptsBack()
        {
            string c1 = AESCrypto.AESEncrypt("MACHINE-01", "key");
            // Equal output on repeated calls shows encryption carries no per-call randomness.
            Assert.Equal(c1, AESCrypto.AESEncrypt("MACHINE-01", "key"));
            Assert.NotEqual(c1, AESCrypto.AESEncrypt("MACHINE-01", "other"));
            Assert.Equal("MACHINE-01", AESCrypto.AESDecrypt(c1, "key"));
            // The wrong key returns "" rather than throwing.
            Assert.Equal("", AESCrypto.AESDecrypt(c1, "other"));
        }
    }
}
