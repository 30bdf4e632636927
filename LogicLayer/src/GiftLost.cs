/*
 * Reads sp_shop.tblGiftlost, summing coldrecord per gift and calendar day. GetDetail covers one
 * shop on one day and can be narrowed to one gift. GetSynthesis takes its filter and parameters
 * from a condition string decoded by ConditionHelper.
 */
using Utility;
using Database;
using System;
using System.Linq;
using System.Data.SqlServerCe;
namespace LogicLayer
{
    public class GiftLost : BussLogicBase
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public bool GetDetail(string shopcode, string date, string giftcode)
        {
            bool bOK = false;
            string strNum = "";
            // datediff(day, coldate, @coldate)=0 keeps every row on the same calendar day as date,
            // whatever its time. Style 23 shows the grouped day as yyyy-mm-dd.
            string strSql = string.Format(@"select giftcode,giftname,convert(varchar(20),coldate,23) as coldate,
            sum(coldrecord) as coldrecord from sp_shop.tblGiftlost
             where shopcode=@shopcode and datediff(day,coldate,@coldate)=0 {0} group by giftcode,giftname,convert(varchar(20),coldate,23)",
                string.IsNullOrEmpty(giftcode) ? "" : " and giftcode=@giftcode");
			// The array size must match the optional giftcode clause: 2 parameters without it, 3
			// with it.
			int cnt = string.IsNullOrEmpty(giftcode) ? 2 : 3;

            SqlCeParameter[] parameters = new SqlCeParameter[cnt];
            parameters[0] = new SqlCeParameter("@shopcode", shopcode);
            // DateTime.Parse throws on a null or unparseable date before any query runs.
            parameters[1] = new SqlCeParameter("@coldate", DateTime.Parse(date));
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
            string strSql = @"select giftcode,giftname,convert(varchar(20),coldate,23) as coldate,
            sum(coldrecord) as coldrecord from sp_shop.tblGiftlost";

            string strWhere = "";
            SqlCeParameter[] pamameter = ConditionHelper.GetParameters(condition, out  strWhere);
            // strWhere is appended straight after the table name, so it needs its own leading
            // space.
            strSql += strWhere;

           	SqlDB sqldb = new SqlDB();
            bOK = sqldb.ExecQuerySql(strSql, pamameter, ref strNum, bXmlFormat, bWithSchema);
            OutParameter = strNum;
            return bOK;
        }

    }
}
