/*
 * Totals the collected payment amounts per payment type from the shopsell table over a time range,
 * optionally for one shop. The grouped rows come back through ExecQuerySql and OutParameter.
 */
using System;
using System.Data.SqlServerCe;

namespace LogicLayer
{
	public class ShopPayInfo : BussLogicBase
    {
        /// <summary>
        /// 获取各店的收款总额
        /// </summary>
        public bool GetShopPaySummary(string shopcode, string startTime, string endTime)
        {
            bool b_return = false;

            string s_remsg = "";

            string whererShopCode = "and shopsell.shopcode = @shopcode";

            // The shop filter is spliced in only when shopcode is non-empty, so an empty code sums
            // across all shops. Rows with saleflag 9 are excluded, BETWEEN includes both ends, and
            // payname falls back to paycode when it is null.
            string strsql = String.Format(@"SELECT 
                                    paycode paytypecode,
                                    isnull(payname, paycode) paytypename,
                                    sum(payfactvalue) subtotal
                                    FROM   shopsell where saleflag<>9 {0}
									and advbiztime BETWEEN @startTime AND @endTime

                                    GROUP  BY paycode,
                                              payname 
", string.IsNullOrEmpty(shopcode) ? "" : whererShopCode);

            SqlCeParameter csParam1 = null;
            // @shopcode is created only together with the filter text; otherwise csParam1 stays
            // null in the array.
            if (!string.IsNullOrEmpty(shopcode))
            {
                csParam1 = new SqlCeParameter("@shopcode", shopcode);
            }

            SqlCeParameter[] csParams = { new SqlCeParameter("@startTime", startTime), new SqlCeParameter("@endTime", endTime), csParam1 };

            Database.SqlDB db = new Database.SqlDB();

            b_return = db.ExecQuerySql(strsql, csParams, ref s_remsg, bXmlFormat, bWithSchema);

            OutParameter = s_remsg;

            return b_return;
        }
    }
}
