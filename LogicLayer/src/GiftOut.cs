/*
 * Reads sp_shop.tblGiftout. GetInDetail and GetOutDetail run the same query for one shop on one
 * calendar day of giftindate, optionally for one gift. The two differ only in the giftoutstat
 * value they keep, 1 or 2. GetSynthesis returns all columns, filtered by a condition string
 * decoded by ConditionHelper. Each method stores its strNum text in OutParameter.
 */
using Database;
using System;
using System.Data.SqlServerCe;
using System.Linq;
using Utility;
namespace LogicLayer
{
    public class GiftOut : BussLogicBase
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public bool GetInDetail(string shopcode, string date, string giftcode)
        {
            bool bOK = false;
            string strNum = "";
            // A null pack fee becomes 0, and the day shows as yyyy-mm-dd (style 23).
            // datediff(day,...)=0 matches any time on the calendar day of date.
            string strSql = string.Format(@"select giftcode,giftname,outwarehouse,convert(varchar(20),giftindate,23) as giftindate,giftoutrecord,isnull(giftpackfee,0) as giftpackfee,giftprice,giftenvelope
 from sp_shop.tblGiftout where shopcode=@shopcode and giftoutstat = 1 and datediff(day,giftindate,@date)=0 {0}",
                string.IsNullOrEmpty(giftcode) ? "" : " and giftcode=@giftcode");
			// The parameter count follows the optional giftcode clause: 2 without a code, 3 with
			// one.
			int cnt = string.IsNullOrEmpty(giftcode) ? 2 : 3;

            SqlCeParameter[] parameters = new SqlCeParameter[cnt];
            parameters[0] = new SqlCeParameter("@shopcode", shopcode);
            // DateTime.Parse throws on a null or badly formed date before any query runs.
            parameters[1] = new SqlCeParameter("@date", DateTime.Parse(date));
            if (cnt == 3)
            {
                parameters[2] = new SqlCeParameter("@giftcode", giftcode);
            }

            SqlDB sqldb = new SqlDB();
            bOK = sqldb.ExecQuerySql(strSql, parameters, ref strNum, bXmlFormat, bWithSchema);
            OutParameter = strNum;
            return bOK;

        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public bool GetOutDetail(string shopcode, string date, string giftcode)
        {
            bool bOK = false;
            string strNum = "";
            // This is identical to GetInDetail except for giftoutstat = 2. It still filters and
            // reports by giftindate.
            string strSql = string.Format(@"select giftcode,giftname,outwarehouse,convert(varchar(20),giftindate,23) as giftindate,giftoutrecord,isnull(giftpackfee,0) as giftpackfee,giftprice,giftenvelope
 from sp_shop.tblGiftout where shopcode=@shopcode and giftoutstat = 2 and datediff(day,giftindate,@date)=0 {0}",
                string.IsNullOrEmpty(giftcode) ? "" : " and giftcode=@giftcode");
			int cnt = string.IsNullOrEmpty(giftcode) ? 2 : 3;

            SqlCeParameter[] parameters = new SqlCeParameter[cnt];
            parameters[0] = new SqlCeParameter("@shopcode", shopcode);
            parameters[1] = new SqlCeParameter("@date", DateTime.Parse(date));
            if (cnt == 3)
            {
                parameters[2] = new SqlCeParameter("@giftcode", giftcode);
            }

            SqlDB sqldb = new SqlDB();
            bOK = sqldb.ExecQuerySql(strSql, parameters, ref strNum, bXmlFormat, bWithSchema);
            OutParameter = strNum;
            return bOK;

        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public bool GetSynthesis(string condition)
        {
            bool bOK = false;
            string strNum = "";
            string strSql = "select * from sp_shop.tblGiftout";

            string strWhere = "";
            // The where text and its parameters both come from ConditionHelper and are appended
            // directly after the table name.
            SqlCeParameter[] pamameter = ConditionHelper.GetParameters(condition, out  strWhere);
            strSql += strWhere;

            SqlDB sqldb = new SqlDB();
            bOK = sqldb.ExecQuerySql(strSql, pamameter, ref strNum, bXmlFormat, bWithSchema);
            OutParameter = strNum;
            return bOK;
        }
    }
}
