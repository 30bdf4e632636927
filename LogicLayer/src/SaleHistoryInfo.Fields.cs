/*
 * Holds the working fields of one bill for the partial SaleHistoryInfo class, plus four private
 * lookups over them. Strings start empty, numbers at zero, flags false and the DataTables null.
 * saleDate and operateTime take the clock at construction, and the Xml2Map fields start as new
 * instances. GetDiscountAmount and GetPriceSourceType read only billInfo, so they reflect data
 * only once other members have put entries into it.
 */
using System;
using System.Data;
using Utility;

namespace LogicLayer
{
    public partial class SaleHistoryInfo
    {
        // Working state shared by the bill-saving helpers of the other parts.
        private string billNumber = "";
        private string billShopCode = "";
        /// <summary>
        /// saleDate and operateTime are captured when the instance is built, not when a bill is
        /// saved.
        /// </summary>
        private DateTime saleDate = DateTime.Now;
        private DataTable saleDetailTable;
        private DataTable payModeTable;
        private DataTable sGTV8O3CsB;
        private Xml2Map billHead = new Xml2Map();
        private Xml2Map r03ViyCYtx = new Xml2Map();
        private string MEZVm3vPiZ = "";
        private bool replaceOldRows;
        private bool iZqVs6d5yw;
        private int earnedPoints;
        private double receiveMoney;
        private double arrears;
        private double deductionFeeTotal;
        private string cardCode = "";
        private string receiveZone = "";
        private string billSaleCode = "";
        private string B5eVb6Vgdf = "";
        private string counterCode = "";
        private double receivePay;
        private double billPoints;
        private double depositMoney;
        private double otherPayMoney;
        private string cardClass = "";

        private double usedPoints;
        private string memberCardNo = "";
        private double pointRate;
        private double pointBase;
        private string memberName = "";
        private bool pointsCounted;
        private double receivAccount;
        private string machineCode = "";
        private string shopCode = "";
        private bool needClearFlow;
        private string firstPromoName = "";
        private double firstPromoAmount;
        private double secondPromoAmount;
        private double thirdPromoAmount;
        private int pointsMode;
        private double couponAmount;
        private double couponPoints;
        private DataTable memberTable;
        private DateTime operateTime = DateTime.Now;
        private string memberLevel = "";
        private bool isSaved;
        private double accountReceiv;
        private string currentOrderCode = "";
        private Xml2Map memberInfo = new Xml2Map();
        private Xml2Map billInfo = new Xml2Map();
        /// <summary>
        /// This starts as an empty array rather than null, so Length and foreach work before any
        /// settings are loaded.
        /// </summary>
        private string[] billSettings = new string[0];

        /// <summary>
        /// 单据类型对应的匹配类型
        /// </summary>
        private string GetMatchType(byte saleType)
        {
            // Gives the decimal text of the byte, e.g. 3 becomes "3" and 255 becomes "255".
            return saleType.ToString();
        }

        /// <summary>
        /// 整单信息中的折扣金额
        /// </summary>
        private double GetDiscountAmount(string name)
        {
            // A null value from billInfo becomes an empty string through Convert.ToString before
            // str2double parses it.
            return StringConvert.str2double(Convert.ToString(billInfo.GetValue(name)));
        }

        /// <summary>
        /// 会员表中卡号对应的手机号，找不到时为空
        /// </summary>
        private string GetMobile(string wareCode, string cardNo, DataTable members)
        {
            // A null table, or one lacking either column, yields an empty string before any row is
            // read, so a missing column never throws.
            if (members == null || !members.Columns.Contains("Mobile") || !members.Columns.Contains("CardNo"))
                return "";
            foreach (DataRow row in members.Rows)
            {
                // The first matching row wins, so duplicate card numbers return the earliest row's
                // mobile. The match is exact and case-sensitive, and a DBNull card cell compares
                // as an empty string.
                if (Convert.ToString(row["CardNo"]) == cardNo)
                    return Convert.ToString(row["Mobile"]);
            }
            return "";
        }

        /// <summary>
        /// 商品的价格来源类型
        /// </summary>
        private string GetPriceSourceType(string wareCode)
        {
            // The ware code itself is the key into billInfo, and a null entry comes back as an
            // empty string.
            return Convert.ToString(billInfo.GetValue(wareCode));
        }
    }
}
