/*
 * Queries issued and unused gift tickets by type code and writes each result as text into
 * OutParameter. GetDetail lists ticket type codes for one shop on one day. GetSynthesis sums
 * unused ticket counts under a condition supplied by the caller.
 */
using System;
using Database;
using System.Data.SqlServerCe;
using Utility;

namespace LogicLayer
{
    /// <summary>
    /// 礼券返还
    /// </summary>
    public class GiftBackFactory : BussLogicBase
    {
        //明细
        public bool GetDetail(string shopcode, string date, string giftcode)
        {
            bool bResult = false;
            string strOutput = "";

            // The optional type-code filter is placed right after the join's ON condition, so it
            // narrows the join itself. The DATEADD/DATEDIFF pair strips the time from dMakeDate,
            // so it matches a date parsed at midnight.
            string strSql = string.Format(@"select sstticket_list.cTypeCode ticketcode from sstticket join sstticket_list on 
            sstticket.cTicketCode = sstticket_list.cTicketCode {0} where sstticket.cShopCode = @cShopCode
            and DATEADD(day,0,DATEDIFF(day,0,sstticket.dMakeDate)) = @dMakeDate ",
            string.IsNullOrEmpty(giftcode) ? "" : "and cTypeCode = @cTypeCode");

            // Keeps the array length equal to the placeholders in the text: two without a type
            // code, three with one.
            int paramsNum = string.IsNullOrEmpty(giftcode) ? 2 : 3;

            SqlCeParameter[] paraArr = new SqlCeParameter[paramsNum];
            paraArr[0] = new SqlCeParameter("@cShopCode", shopcode);
            paraArr[1] = new SqlCeParameter("@dMakeDate", DateTime.Parse(date));
            if (paramsNum == 3)
            {
                paraArr[2] = new SqlCeParameter("@cTypeCode", giftcode);
            }


            SqlDB db = new SqlDB();
            bResult = db.ExecQuerySql(strSql, paraArr, ref strOutput, bXmlFormat, bWithSchema);
            this.OutParameter = strOutput;
            return bResult;
        }

        //汇总
        public bool GetSynthesis(string condition)
        {
            bool bRelt = false;
            string strOutput = "";
            // Only tickets with cIsUse = 0 are summed, and ISNULL turns an empty sum into 0.
            string sqlStr = "select sstticket_list.cTypeCode ticketcode, "
            + "(select convert(int, isnull(sum(sstticket_list.iTicketNum),0)) from sstticket_list join ( select * from sstticket where cIsUse = 0) sstticket "
            + "on sstticket.cTicketCode = sstticket_list.cTicketCode ";
            string where = "";
            // The WHERE text from ConditionHelper is appended directly after the inner ON clause,
            // and its parameters must match the placeholders that text writes.
            SqlCeParameter[] parameters = ConditionHelper.GetParameters(condition, out where);
            sqlStr += where;

            SqlDB db = new SqlDB();
            bRelt = db.ExecQuerySql(sqlStr, parameters, ref strOutput, bXmlFormat, bWithSchema);
            this.OutParameter = strOutput;
            return bRelt;
        }


    }
}
