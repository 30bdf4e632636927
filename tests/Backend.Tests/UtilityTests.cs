using System;
using System.Data;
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
            map.SetValue("金额", 12.5);
            map.SetValue("remark", "a<b & c");
            Xml2Map back = new Xml2Map();
            back.FromXml(map.ToXml());
            Assert.Equal("01", back.GetValue("shopcode"));
            Assert.Equal("12.5", back.GetValue("金额"));
            Assert.Equal("a<b & c", back.GetValue("remark"));
            Assert.False(back.IsSet("none"));
            Assert.Null(back.GetValue("none"));
        }

        [Fact]
        public void AesEncryptIsRepeatableAndDecryptsBack()
        {
            string c1 = AESCrypto.AESEncrypt("MACHINE-01", "key");
            Assert.Equal(c1, AESCrypto.AESEncrypt("MACHINE-01", "key"));
            Assert.NotEqual(c1, AESCrypto.AESEncrypt("MACHINE-01", "other"));
            Assert.Equal("MACHINE-01", AESCrypto.AESDecrypt(c1, "key"));
            Assert.Equal("", AESCrypto.AESDecrypt(c1, "other"));
        }

        [Fact]
        public void ExtraNumSplitsPrefixFromTrailingNumber()
        {
            string num = "", other = "";
            Assert.Equal(2, StringDealer.ExtraNum("JZ00123", ref num, ref other));
            Assert.Equal("00123", num);
            Assert.Equal("JZ", other);
            Assert.Equal(-1, StringDealer.ExtraNum("0123", ref num, ref other));
            Assert.Equal("0123", num);
            Assert.Equal(-1, StringDealer.ExtraNum("ABC", ref num, ref other));
        }

        private class Entry
        {
            public string billnum { get; set; }
            public string remark { get; set; }
            public int billnotype { get; set; }
        }

        [Fact]
        public void ParamsOfAnEntryAreParsedBackInOrder()
        {
            string s = CommonUtil.GetParams(new Entry { billnum = "B01", remark = "", billnotype = 14 });
            Assert.Equal(new[] { "B01", "", "14" }, StringDealer.ParseStringParam_sx(s));
            Assert.Equal("14", StringDealer.GetSubItemValue_sx(s, 2));
            Assert.Equal("", StringDealer.GetSubItemValue_sx(s, 5));
        }

        [Fact]
        public void PinyinInitialsOfChineseName()
        {
            Assert.Equal("ZSF1", StringConvert.GetTextpym("张三丰1"));
        }

        [Fact]
        public void NumberTextConversionFallsBackToZero()
        {
            Assert.Equal(1234.5, StringConvert.str2double2("¥1,234.50"));
            Assert.Equal(0, StringConvert.str2double("abc"));
            // The screens write amounts as "N2", with thousands separators.
            Assert.Equal(1300, StringConvert.str2double("1,300.00"));
            Assert.Equal(3, StringConvert.str2int32("3.7"));
            Assert.Equal("1.25", StringConvert.dstr2fstr2("1.2500", "0.00000000"));
            Assert.Equal(0.1, StringConvert.Diff(0.3, 0.2));
        }

        [Fact]
        public void SalePriceAndGoldPriceAreInverse()
        {
            double fee = WarePriceCalTool.GetTotalSaleFee(300, 2, 0, 2);
            Assert.Equal(120, fee, 6);
            double price = WarePriceCalTool.GetWarePrice(2, 400, fee, 10);
            Assert.Equal(400, WarePriceCalTool.GetGoldPrice(price, fee, 10, 2), 6);
            Assert.Equal(60, WarePriceCalTool.GetSaleFee(fee, 2, 0), 6);
            Assert.Equal(8.5, WarePriceCalTool.GetRate(200, 170), 6);
        }

        [Fact]
        public void SmsContentFillsTemplateAndSignsWithShopName()
        {
            SmsTask task = new SmsTask();
            task.SmsDict.Add("{name}", "王");
            Assert.Equal("【东店】您好王", task.BuildSmsContent("您好{name}", new DataTable(), "东店", "公司"));
            Assert.Equal(1, CommonUtil.CalSmsNum(70));
            Assert.Equal(2, CommonUtil.CalSmsNum(71));
        }
    }
}
