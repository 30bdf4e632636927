/*
 * Reads 代码 and 名称 from 纯度表 for rows whose 代码 is zero or more, sorted by 代码, so a row with code 0
 * is included. The query runs through SqlDB with the constructor's format strings, and any error
 * text is left in OutParameter.
 */
using System;
using System.Data.SqlServerCe;
using Database;

namespace LogicLayer
{
    public class WarePureInfo : BussLogicBase
    {
        public WarePureInfo() : base() { }
        public WarePureInfo(String bXmlFormat, String bWithSchema) : base(bXmlFormat, bWithSchema) { }

        /// <summary>
        /// 返回纯度列表
        /// </summary>
        public Boolean Get()
        {
            Boolean ret = false;
            String strErrMsg = "";
            String querySql = "SELECT 代码,名称 FROM 纯度表 WHERE 代码 >= 0 ORDER BY 代码";

            SqlDB db = new SqlDB();
            ret = db.ExecQuerySql(querySql, null, ref strErrMsg, bXmlFormat, bWithSchema);
            OutParameter = strErrMsg;

            return ret;
        }
    }
}
