/*
 * Reads 代码 and 名称 from 库房表 for rows whose 代码 is above zero, with no ORDER BY. It runs through
 * SqlDB with the constructor's format strings and leaves any error text in OutParameter.
 */
using System;
using System.Data.SqlServerCe;
using Database;

namespace LogicLayer
{
    public class WarehuaseInfo : BussLogicBase
    {
        public WarehuaseInfo() : base() { }
        public WarehuaseInfo(String bXmlFormat, String bWithSchema) : base(bXmlFormat, bWithSchema) { }

        /// <summary>
        /// 返回库房列表
        /// </summary>
        public Boolean Get()
        {
            Boolean ret = false;
            String strErrMsg = "";
            String querySql = "SELECT 代码,名称 FROM 库房表 WHERE 代码>0";

            SqlDB db = new SqlDB();
            ret = db.ExecQuerySql(querySql, null, ref strErrMsg, bXmlFormat, bWithSchema);
            OutParameter = strErrMsg;

            return ret;
        }
    }
}
