/*
 * Fetches the ware type dictionary with the fixed DB_WareTypeDict.Sql_Get query, passing no
 * parameters, and returns the XML result through OutParameter using the inherited format flags.
 */
using System.Data.SqlServerCe;
using Database;
using Utility;


namespace LogicLayer
{
    /// <summary>
    /// 物资类型字典【获取】业务逻辑层
    /// </summary>
    public class WareTypeDict : BussLogicBase
    {
        /// <summary>
        /// 业务逻辑实现【获取】
        /// </summary>
        /// <returns>布尔</returns>
        public bool Get()
        {
            bool result = false;
            string strOutXml = "";
            string strSql = DB_WareTypeDict.Sql_Get;

            SqlDB db = new SqlDB();
            result = db.ExecQuerySql(strSql, null, ref strOutXml, this.bXmlFormat, this.bWithSchema);

            OutParameter = strOutXml;
            return result;
        }
    }

}
