/*
 * Queries ware summary and detail records using SQL from DB_WareWinLost. GetSummary builds a
 * filtered summary query from a caller condition. GetDetail looks up detail rows for a bill number
 * and plan number pair. Both run ExecQuerySql and put the XML result in OutParameter.
 */
using System.Data.SqlServerCe;
using Database;
using Utility;


namespace LogicLayer
{
	/// <summary>
	/// 物资盈亏 业务逻辑层
	/// </summary>
	public class WareWinLost : BussLogicBase
	{
        /// <summary>
        /// 获取汇总信息【按条件】
        /// </summary>
        /// <returns>布尔</returns>
        public bool GetSummary(string condition)
        {
            bool result = false;
            string strOutXml = "";
            string strSql = DB_WareWinLost.Sql_GetSummary;
            string strWhere = "";
            // A missing WHERE clause becomes " WHERE 1=1" so that the wrepaireflag filter on alias
            // w can be appended with AND.
            SqlCeParameter[] pars = ConditionHelper.GetParameters(condition, out strWhere);    //获得条件语句和参数化命令对象数组
            if (string.IsNullOrEmpty(strWhere))
            {
                strWhere = " WHERE 1=1";
            }
            strWhere += " AND w.wrepaireflag = '待进'";
            strSql += strWhere;

            SqlDB db = new SqlDB();
            result = db.ExecQuerySql(strSql, pars, ref strOutXml, this.bXmlFormat, this.bWithSchema);

            OutParameter = strOutXml;
            return result;
        }

        /// <summary>
        /// 根据单据号获得物资盈亏明细信息
        /// </summary>
        /// <param name="billinfo">单据号,盘点计划</param>
        public bool GetDetail(string billinfo)
        {
            bool result = false;
            string strOutXml = "";
            string[] param = StringDealer.ParseStringParam_sx(billinfo);
            // billinfo must yield at least two values, billnum followed by plannum. With fewer,
            // the method returns false and OutParameter keeps its previous value.
            if (param.Length < 2)
            {
                return false;
            }
            string billnum = param[0];
            string plannum = param[1];

            string strSql = DB_WareWinLost.Sql_GetDetail;

            // Sql_GetDetail must reference both @billnum and @plannum.
            SqlCeParameter[] pars = new SqlCeParameter[] 
            {
				new SqlCeParameter("@billnum", billnum),
                new SqlCeParameter("@plannum", plannum),
			};

            SqlDB db = new SqlDB();
            result = db.ExecQuerySql(strSql, pars, ref strOutXml, this.bXmlFormat, this.bWithSchema);

            OutParameter = strOutXml;
            return result;
        }
    }
}
