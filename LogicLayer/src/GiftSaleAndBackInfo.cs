/*
 * Runs three read-only lookups that share one pattern. Each fills a query template with an
 * optional filter fragment and binds the matching SqlCeParameter values. It then runs the query
 * through a fresh SqlDB and leaves the result text in the inherited OutParameter, formatted
 * according to bXmlFormat and bWithSchema. Each method returns the success flag from ExecQuerySql,
 * and callers read OutParameter afterwards.
 */
using System;
using Database;
using System.Data.SqlServerCe;

namespace LogicLayer
{
    public class GiftSaleAndBackInfo : BussLogicBase
    {
        public bool GetBackDetail(string shopcode, string date, string giftcode)
        {
            bool ret = false;
            string retStr = "";
            string tSql = "";
            int retLen = 0;
            SqlCeParameter[] tSqlCeParameterArray = null;

            // With a null or empty giftcode the {0} slot receives an empty string, so the query
            // has no gift filter. Otherwise the filter fragment is spliced in, and it needs the
            // third parameter bound below.
            tSql = string.Format(CommonStr.SqlText2L.SG_SalePaymentRecord,
                string.IsNullOrEmpty(giftcode) ? "" : CommonStr.SqlText1L.SG_SalePaymentRecord);

            // The array size uses the same test as the fragment above. If the two drift apart, the
            // query would reference an unbound parameter or receive an unused one.
            retLen = (string.IsNullOrEmpty(giftcode)) ? 2 : 3;
            tSqlCeParameterArray = new SqlCeParameter[retLen];
            tSqlCeParameterArray[0] = new SqlCeParameter(CommonStr.SqlParamNameL.BD_ShopCode, shopcode);
            // DateTime.Parse throws on a date string it cannot read, so a bad date fails before
            // any database work.
            tSqlCeParameterArray[1] = new SqlCeParameter(CommonStr.SqlParamNameL.BD_Date, DateTime.Parse(date));

            if (retLen == 3)
            {
                tSqlCeParameterArray[2] = new SqlCeParameter(CommonStr.SqlParamNameL.BD_GiftCode, giftcode);
            }

            Database.SqlDB sqlDB = new Database.SqlDB();
            ret = sqlDB.ExecQuerySql(tSql, tSqlCeParameterArray, ref retStr, bXmlFormat, bWithSchema);
            OutParameter = retStr;
            return ret;
        }

        public bool GetSaleDetail(string shopcode, string date, string giftcode)
        {
            bool ret = false;
            string retStr = "";
            string tSql = "";
            int retLen = 0;
            SqlCeParameter[] tSqlCeParameterArray = null;

            // Uses the same optional-filter scheme as GetBackDetail, applied to the sale-detail
            // template.
            tSql = string.Format(CommonStr.SqlText2L.SD_SaleDetail,
                string.IsNullOrEmpty(giftcode) ? "" : CommonStr.SqlText1L.SG_SalePaymentRecord);

            retLen = (string.IsNullOrEmpty(giftcode)) ? 2 : 3;
            tSqlCeParameterArray = new SqlCeParameter[retLen];
            tSqlCeParameterArray[0] = new SqlCeParameter(CommonStr.SqlParamNameL.BD_ShopCode, shopcode);
            tSqlCeParameterArray[1] = new SqlCeParameter(CommonStr.SqlParamNameL.BD_Date, DateTime.Parse(date));

            if (retLen == 3)
            {
                tSqlCeParameterArray[2] = new SqlCeParameter(CommonStr.SqlParamNameL.BD_GiftCode, giftcode);
            }

            Database.SqlDB sqlDB = new Database.SqlDB();
            ret = sqlDB.ExecQuerySql(tSql, tSqlCeParameterArray, ref retStr, bXmlFormat, bWithSchema);
            OutParameter = retStr;
            return ret;
        }

        public bool GetGiftSaleInfo(string shopcode, string startTime, string endTime)
        {
            bool ret = false;
            string retStr = "";
            string tSql = "";
            int retLen = 0;
            SqlCeParameter[] tSqlCeParameterArray = null;

            // Here the optional filter is on shop. An empty shopcode queries every shop in the
            // time window with only the two time parameters; a non-empty one adds the shop
            // fragment and the third parameter.
            tSql = string.Format(CommonStr.SqlText2L.GSI_Info,
                string.IsNullOrEmpty(shopcode) ? "" : CommonStr.SqlText1L.SD_ShopCode_GSI_Info);

            retLen = (string.IsNullOrEmpty(shopcode)) ? 2 : 3;
            tSqlCeParameterArray = new SqlCeParameter[retLen];
            tSqlCeParameterArray[0] = new SqlCeParameter(CommonStr.SqlParamNameL.BD_StartTime, DateTime.Parse(startTime));
            tSqlCeParameterArray[1] = new SqlCeParameter(CommonStr.SqlParamNameL.BD_EndTime, DateTime.Parse(endTime));

            if (retLen == 3)
            {
                tSqlCeParameterArray[2] = new SqlCeParameter(CommonStr.SqlParamNameL.BD_ShopCode, shopcode);
            }

            Database.SqlDB sqlDB = new Database.SqlDB();
            ret = sqlDB.ExecQuerySql(tSql, tSqlCeParameterArray, ref retStr, bXmlFormat, bWithSchema);
            OutParameter = retStr;
            return ret;
        }
    }
}
