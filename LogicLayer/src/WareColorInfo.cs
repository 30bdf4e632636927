/*
 * Reads the 代码 and 名称 columns of 颜色表 for rows whose 代码 is above zero, with no ORDER BY. It runs
 * the query through SqlDB with the bXmlFormat and bWithSchema strings given to the constructor,
 * returns SqlDB's success flag and leaves any error text in OutParameter.
 */
using System;
using System.Data.SqlServerCe;
using Database;

namespace LogicLayer
{
    public class WareColorInfo : BussLogicBase
    {
        public WareColorInfo() : base() { }
        public WareColorInfo(String bXmlFormat, String bWithSchema) : base(bXmlFormat, bWithSchema) { }

        /// <summary>
        /// 返回颜色列表
        /// </summary>
        public Boolean Get()
        {
            Boolean ret = false;
            String strErrMsg = "";
            String querySql = "SELECT 代码,名称 FROM 颜色表 WHERE 代码>0";

            SqlDB db = new SqlDB();
            ret = db.ExecQuerySql(querySql, null, ref strErrMsg, bXmlFormat, bWithSchema);
            OutParameter = strErrMsg;

            return ret;
        }
    }
}
