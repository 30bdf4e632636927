/*
 * Reads and updates name/value settings in the PayConfig table, whose rows pair an AttName with an
 * AttValue. The two read methods return their query output as text, both in OutParameter and, for
 * GetKeyValue, through strKeyValue. SetWxPayConfig queues one parameterized UPDATE per name=value
 * pair and runs them all in one ExecSQLTran call, while SetKeyValue updates a single row directly.
 * Updates only change rows that already exist; none are inserted.
 */
using System;
using System.Runtime.CompilerServices;
using System.Data.SqlServerCe;

using Utility;
using Database;

/// <summary>
/// 微信支付参数业务逻辑类WxPayConfigInfo：
/// </summary>
namespace LogicLayer
{
    public class WxPayConfigInfo : BussLogicBase
    {
        #region 微信支付参数
        /// <summary>
        /// 获得所有微信支付参数
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetWxPayConfig()
        {
            bool bResult = false;
            string outXml = "";
            
            String strSQL = "SELECT AttName,AttValue FROM PayConfig";
            SqlDB db = new SqlDB();

            // The query output, shaped by the bXmlFormat and bWithSchema flags, comes back in
            // outXml and is copied to OutParameter for the caller.
            bResult = db.ExecQuerySql(strSQL, null, ref outXml, bXmlFormat, bWithSchema);
            OutParameter = outXml;

            return bResult;
        }

        /// <summary>
        /// 设置所有微信支付参数
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool SetWxPayConfig(string strConfigInfo)
        {
            //parse
            char[] delimiterChars = { '|' };
            // For input a=1|b=2, if ParseStringParam splits on the given characters, this yields
            // "a=1" and "b=2", and the loop below queues two UPDATEs.
            string[] arrPairs = StringDealer.ParseStringParam(strConfigInfo, delimiterChars);

            // A null or empty split result rejects the input, and OutParameter carries a message
            // followed by the raw string.
            if (arrPairs == null || arrPairs.Length <= 0)
            {
                OutParameter = "配置数据XML格式异常：" + strConfigInfo;
                return false;
            }
            bool bResult = false;
            SqlDB sqlDB = null;
            String strErrReturnText = null;
            try
            {
                sqlDB = new SqlDB();
                String strSQL = "UPDATE PayConfig SET AttValue = @AttValue WHERE AttName = @AttName";

                char[] delimiterCharsInner = { '=' };
                int nLen = arrPairs.Length;
                for (int i = 0; i < nLen; i++)
                {
                    string[] arrKeyValuePair = StringDealer.ParseStringParam(arrPairs[i], delimiterCharsInner);
                    // Element 0 is used as AttName and element 1 as AttValue, so any further '='
                    // parts are ignored and a piece without '=' is skipped.
                    if (arrKeyValuePair != null && arrKeyValuePair.Length >= 2)
                    {
                        SqlCeParameter[] pars = new SqlCeParameter[]
                        {
                             new SqlCeParameter("@AttValue",arrKeyValuePair[1]), 
                             new SqlCeParameter("@AttName",arrKeyValuePair[0])
                        };
                        sqlDB.AddSQL(strSQL, pars);
                    }
                }

                // Nothing reaches the database until this call, which runs every queued UPDATE
                // together.
                bResult = sqlDB.ExecSQLTran(ref strErrReturnText);
            }
            catch (System.Exception ex)
            {
                // On an exception the method only logs to the console and returns false, leaving
                // OutParameter unchanged.
                System.Console.WriteLine("SetWxPayConfig 异常：" + ex.Message);
                bResult = false;
            }
            return bResult;
        }

        /// <summary>
        /// 更新PayConfig表中一条key/value参数 - 接口方法
        /// </summary>
        /// <param name="stKeyName">key值</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool SetKeyValue(string stKeyName, string strKeyValue)
        {
            bool bResult = false;
            try
            {
                SqlDB sqlDB = new SqlDB();
                String strSQL = "UPDATE PayConfig SET AttValue = @AttValue WHERE AttName = @AttName";
                SqlCeParameter[] pars = new SqlCeParameter[]
                {
                     new SqlCeParameter("@AttValue",strKeyValue), 
                     new SqlCeParameter("@AttName",stKeyName)
                };

                String strErrReturnText = null;
                int effectRows = sqlDB.ExecNonQuerySql(strSQL, pars, ref strErrReturnText);
                // The method returns true only when at least one row matched, so an AttName absent
                // from the table gives false.
                if (effectRows >= 1)
                   { bResult = true; }
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine("向PayConfig中插入数据SetKeyValue 异常：" + ex.Message);
                bResult = false;
            }
            return bResult;
        }

        /// <summary>
        /// 通过key值获取value - 接口方法
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetKeyValue(String strKeyName, out String strKeyValue)
        {
            strKeyValue = "";
            bool bResult = false;
            string outXml = "";


            String strSQL = "SELECT AttValue FROM PayConfig WHERE AttName = @AttName";
            SqlCeParameter[] pars = new SqlCeParameter[]{
                  new SqlCeParameter("@AttName",strKeyName)
            };
            SqlDB db = new SqlDB();

            // The lookup is parameterized on AttName, so the name is passed as a value and not
            // pasted into the SQL text.
            bResult = db.ExecQuerySql(strSQL, pars, ref outXml, bXmlFormat, bWithSchema);
            OutParameter = outXml;

            // The caller gets the whole query output text as the value, the same text placed in
            // OutParameter, not a single field extracted from it.
            strKeyValue = outXml;

            return bResult;
        }
        #endregion
    }

}
