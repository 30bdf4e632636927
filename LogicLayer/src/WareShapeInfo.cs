/*
 * Reads 代码 and 名称 from 形状表 for rows whose 代码 is zero or more, sorted by 代码. It leaves out the 单位年龄
 * column that WareStyleInfo reads from the same table, and any error text goes to OutParameter.
 */
using System;
using System.Data.SqlServerCe;
using Database;

namespace LogicLayer
{
    public class WareShapeInfo : BussLogicBase
    {
        public WareShapeInfo() : base() { }
        public WareShapeInfo(String bXmlFormat, String bWithSchema) : base(bXmlFormat, bWithSchema) { }

        /// <summary>
        /// 返回形状列表
        /// </summary>
        public Boolean Get()
        {
            Boolean ret = false;
            String strErrMsg = "";
            String querySql = "SELECT 代码,名称 FROM 形状表 WHERE 代码 >= 0 ORDER BY 代码";

            SqlDB db = new SqlDB();
            ret = db.ExecQuerySql(querySql, null, ref strErrMsg, bXmlFormat, bWithSchema);
            OutParameter = strErrMsg;

            return ret;
        }
    }
}
