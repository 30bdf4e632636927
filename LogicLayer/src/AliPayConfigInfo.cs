/*
 * Reads and updates name/value settings in the POS_SETUP table through Database.SqlDB, one row per
 * SETUPITEMNAME. Readers run a query and leave its output in OutParameter, formatted by the
 * inherited bXmlFormat and bWithSchema flags. Writers only update existing rows, either one pair
 * directly or many pairs queued and run as a single transaction. Each method builds its own SqlDB,
 * so calls share no state beyond OutParameter.
 */
using System;
using System.Data.SqlServerCe;

namespace LogicLayer
{
    public class AliPayConfigInfo : BussLogicBase
    {
        public bool GetAliPayConfig()
        {
            bool ret = false;

            string strOutput = "";
            string strSQL = "select * from POS_SETUP ";
            Database.SqlDB sqlDB = new Database.SqlDB();
            ret = sqlDB.ExecQuerySql(strSQL, null, ref strOutput, bXmlFormat, bWithSchema);
            OutParameter = strOutput;
            return ret;
        }

        public bool SetAliPayConfig(string strConfigInfo)
        {
            char[] chSpilits = { '|' };
            // Input is pipe-separated name=value pairs, so "A=1|B=2" becomes two updates; a piece
            // that yields no value after '=' is skipped.
            string[] fieldArray = Utility.StringDealer.ParseStringParam(strConfigInfo, chSpilits);

            // If nothing is parsed, OutParameter gets a format error message with the raw input,
            // and no SQL runs.
            if (fieldArray == null || fieldArray.Length <= 0)
            {
                OutParameter = "数据格式错误：" + strConfigInfo;
                return false;
            }

            bool ret = false;
            Database.SqlDB ws = null;
            string strOutInfo = null;
            try
            {
                ws = new Database.SqlDB();
                string sSql = "update POS_SETUP set SETUPITEMVALUE=? where SETUPITEMNAME=?";
                char[] chSpilitKeyValue = { '=' };
                int iLen = fieldArray.Length;
                for (int i = 0; i < iLen; i++)
                {
                    string[] keyValue = Utility.StringDealer.ParseStringParam(fieldArray[i], chSpilitKeyValue);
                    if (keyValue != null && keyValue.Length >= 2)
                    {
                        // The ? placeholders are positional, so the value must come before the
                        // name, as in the update statement.
                        SqlCeParameter[] sparam = new SqlCeParameter[]
                        {
                            new SqlCeParameter("SETUPITEMVALUE",keyValue[1]),
                            new SqlCeParameter("SETUPITEMNAME",keyValue[0])
                        };
                        ws.AddSQL(sSql, sparam);
                    }

                }
                // All queued updates run in one transaction, and the result is ExecSQLTran's
                // success flag; strOutInfo is not passed on.
                ret = ws.ExecSQLTran(ref strOutInfo);
            }
            catch (Exception ex)
            {
                Console.WriteLine("操作表错误：" + ex.Message);
                ret = false;
            }
            return ret;
        }

        public bool SetKeyValue(string stKeyName, string strKeyValue)
        {
            bool ret = false;
            Database.SqlDB ws;
            string strOutInfo = null;

            try
            {
                ws = new Database.SqlDB();
                string sSql = "update POS_SETUP set SETUPITEMVALUE=? where SETUPITEMNAME=?";
                SqlCeParameter[] sparam = new SqlCeParameter[]
                {
                            new SqlCeParameter("SETUPITEMVALUE",strKeyValue),
                            new SqlCeParameter("SETUPITEMNAME",stKeyName)
                };
                int iRet = ws.ExecNonQuerySql(sSql, sparam, ref strOutInfo);
                // A name with no row updates nothing, so the method returns false and does not add
                // the setting.
                if (iRet >= 1)
                {
                    ret = true;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("操作表错误：" + ex.Message);
                ret = false;
            }
            return ret;
        }

        public bool GetKeyValue(string strKeyName, out string strKeyValue)
        {
            strKeyValue = "";
            bool ret = false;

            string strOutput = "";
            string strSQL = "select SETUPITEMVALUE from POS_SETUP where SETUPITEMNAME=?";

            SqlCeParameter[] sparam = new SqlCeParameter[]
                {
                            new SqlCeParameter("SETUPITEMNAME",strKeyName)
                };

            Database.SqlDB sqlDB = new Database.SqlDB();
            ret = sqlDB.ExecQuerySql(strSQL, sparam, ref strOutput, bXmlFormat, bWithSchema);
            OutParameter = strOutput;
            // The caller gets the same formatted query output as OutParameter, not a value
            // extracted from it.
            strKeyValue = strOutput;
            return ret;
        }
    }
}
