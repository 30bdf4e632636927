/*
 * Queries factory return-material bills through SqlDB in one of two ways. GetDetail filters by
 * shop and date, with an optional factory filter. GetSynthesis uses a condition string that
 * ConditionHelper turns into SQL text and parameters. Both methods set OutParameter from the query
 * output and return its success flag.
 */
using System;
using System.Data.SqlServerCe;
using Database;
using Utility;
using SystemDicts;

namespace LogicLayer
{
    /// <summary>
    /// 付料调拨查询
    /// </summary>
    public class CGoodsBackFactory : BussLogicBase
    {
        /// <summary>
        /// 查询当天工厂退料单
        /// </summary>
        /// <param name="shopcode">店铺号</param>
        /// <param name="date">日期</param>
        /// <param name="cgoodscode">工厂号</param>
        /// <returns></returns>
        public bool GetDetail(string shopcode, string date, string cgoodscode)
        {
            bool result = false;
            string strOutParameter = "";
            
            // With a factory code, the filter clause fills placeholder 0 and a third parameter is
            // bound. Otherwise the placeholder gets an empty string and the array has two slots,
            // so the clause and the parameter count stay in step.
            string strSql = String.Format(sqlbill.getBackFactoryBill, String.IsNullOrEmpty(cgoodscode) ? "" : " and a.CGoodsCode=@cgoodscode");
            int parametercount = String.IsNullOrEmpty(cgoodscode) ? 2 : 3;

            SqlCeParameter[] parameters = new SqlCeParameter[parametercount];
            parameters[0] = new SqlCeParameter("@shopcode", shopcode);
            // DateTime.Parse runs before the query, so an unparseable date throws FormatException
            // here and a null date throws ArgumentNullException.
            parameters[1] = new SqlCeParameter("@date", DateTime.Parse(date));
            if (parametercount == 3)
            {
                parameters[2] = new SqlCeParameter("@cgoodscode", cgoodscode);
            }

            Database.SqlDB sqldb = new Database.SqlDB();
            result = sqldb.ExecQuerySql(strSql, parameters, ref strOutParameter, bXmlFormat, bWithSchema);
            OutParameter = strOutParameter;
            return result;
        }


        /// <summary>
        /// 按条件综合查询工厂退料单
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <returns></returns>
        public bool GetSynthesis(string condition)
        {
            bool result = false;
            string strOutParameter = "";

            string strSql = sqlbill.searchCgoodsBack;
            string strConditionSql = "";
            // ConditionHelper returns both the parameters and a SQL fragment. The fragment is
            // appended to searchCgoodsBack and the query runs with those parameters.
            SqlCeParameter[] parameters = ConditionHelper.GetParameters(condition, out strConditionSql);
            strSql += strConditionSql;
            Database.SqlDB sqldb = new Database.SqlDB();
            result = sqldb.ExecQuerySql(strSql, parameters, ref strOutParameter, bXmlFormat, bWithSchema);
            OutParameter = strOutParameter;
            return result;
        }
    }
}
