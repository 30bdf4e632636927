/*
 * Reads and toggles software feature switches in T_Soft_FuncConfig. GetFuncConfig selects all
 * columns and reports through the base class with error text in OutParameter. FunEnable sets
 * funenable for one funid inside a transaction and puts any error or exception message in
 * OutParameter.
 */
using System;
using System.Data.SqlServerCe;


namespace LogicLayer
{
    /// <summary>
    /// 软件功能开启关闭
    /// </summary>

    public class SoftFuncConfig:BussLogicBase
    {
        public bool GetFuncConfig()
        {
            bool bResult = false;
            string strErr = "";

            string strSql = "select * from T_Soft_FuncConfig";

            Database.SqlDB sqlDB = new Database.SqlDB();
            bResult = sqlDB.ExecQuerySql(strSql, null, ref strErr, bXmlFormat, bWithSchema);
            // The error text is copied to OutParameter whether or not the query succeeded.
            OutParameter = strErr;

            return bResult;
        }

        /// <summary>
        /// 保存设置结果
        /// </summary>
        /// <returns></returns>
        public bool FunEnable(string funid, byte enable)
        {
            bool result =false;

            try
            {
                Database.SqlDB sql = new Database.SqlDB();
                // Rows are matched by funid, and the enable byte is written exactly as passed.
                string sqlstr = "update T_Soft_FuncConfig set funenable = @enable where funid = @funid";
                SqlCeParameter[] psv = new SqlCeParameter[]
                {
                    new SqlCeParameter("@funid",funid),
                    new SqlCeParameter("@enable",enable)
                };
                sql.AddSQL(sqlstr, psv);
                string errinfo = "";
                result = sql.ExecSQLTran(ref errinfo);
                if (!result)
                {
                    // On a failed transaction the caller finds its error text in OutParameter.
                    OutParameter = errinfo;
                }
            }
            catch (Exception ex)
            {
                // Unlike the other classes here, an exception's message is kept in OutParameter
                // rather than dropped.
                OutParameter = ex.Message;
                result = false;
            }
            return result;
        }
    }
}
