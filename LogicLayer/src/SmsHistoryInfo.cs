/*
 * Reads and writes rows of the T_Sms_History table through SqlDB. Save inserts a new record with
 * status 0, GetNeedSendSmsInfo picks up rows still at status 0, and SetSmsSendStatus later
 * rewrites status, serverid, failure text and execution time for rows matched by smsid. GetSmsInfo
 * reports its query through the base class, using the inherited bXmlFormat and bWithSchema flags
 * and leaving error text in OutParameter. GetNeedSendSmsInfo instead returns a DataTable directly.
 */
using System;
using System.Data.SqlServerCe;
using System.Data;
using Utility;
using Database;


namespace LogicLayer
{
    /// <summary>
    /// 短信发送历史
    /// </summary>

    public class SmsHistoryInfo : BussLogicBase
    {
        /// <summary>
        /// 获取记录数据
        /// </summary>
        /// <param name="condition">获取记录时的条件</param>
        /// <returns>获取的数据集</returns>
        public bool GetSmsInfo(string condition)
        {
            bool bResult = false;
            string strErr = "";
            string strSql = null;
            SqlCeParameter[] Parameters = null;
            string conditionstr = null;

            // ConditionHelper splits the caller's condition string into parameters plus filter
            // text in conditionstr. That text is spliced between the column list and the ORDER BY,
            // so the finished query depends on its form.
            Parameters = ConditionHelper.GetParameters(condition, out conditionstr);

            strSql = "select tID,shopcode,telephone,message,status,sendid,cashier,maketime,thetime,type,smsid,failmessage,success  from T_Sms_History  "
                     + conditionstr
                     + "order by thetime desc";

            SqlDB sqlDB = new SqlDB();
            // Only success and error text come back from here. The error text is copied to
            // OutParameter, and the result format follows the inherited bXmlFormat and bWithSchema
            // flags.
            bResult = sqlDB.ExecQuerySql(strSql, Parameters, ref strErr, bXmlFormat, bWithSchema);
            OutParameter = strErr;

            return bResult;
        }

        /// <summary>
        /// 获取需要发送的短信
        /// </summary>
        /// <param name="bSendAllShop"></param>
        /// <returns></returns>
        public DataTable GetNeedSendSmsInfo(bool bSendAllShop)
        {
            string errinfo = "";

            // 把ServerId设置成本门店 只获取本门店的任务
            string strSql = @"select tID,shopcode,telephone,message,status,serverid,cashier,maketime,thetime,type,smsid,sendtimes
                                from T_Sms_History 
                               where status = 0 ";

            // With bSendAllShop false, only pending rows whose serverid equals the configured shop
            // code are returned. With it true, pending rows of every shop are included.
            if (!bSendAllShop)
            {
                strSql += string.Format(" and serverid = {0}", SystemConfignamespace.SystemConfig.shopcode);
            }

            // Highest tID first, so the most recently inserted pending messages lead the table.
            strSql +=" order by tID desc";
            SqlDB sqlDB = new SqlDB();
            // Runs against the local database. The error text in errinfo is not passed on, so a
            // caller sees only the returned table.
            DataTable restbl = sqlDB.ExecQuerySqlLocal(strSql, null, ref errinfo);

            return restbl;
        }

        /// <summary>
        /// 修改短信发送状态
        /// </summary>
        /// <param name="smsId"></param>
        /// <param name="sendStatus"></param>
        /// <returns></returns>
        public int SetSmsSendStatus(long smsId, int sendStatus, int taskId, string failmsg)
        {
            // Status, taskId and smsId are numeric and formatted straight into the statement text.
            // Only the free-text failure message goes through a parameter. Every row carrying the
            // given smsid is updated, and exectime takes the database's current time.
            string updatesql = string.Format(@"update [T_Sms_History] set 
                                                              [status] = {0}, 
                                                              [serverid] = {1},    
                                                              [failmessage] = @failmessage, 
                                                              [exectime] = getdate() 
                                                          where [smsid] = {2}", sendStatus, taskId, smsId);
            // A null failmsg is stored as an empty string.
            SqlCeParameter[] ps = new SqlCeParameter[]
            {
                new SqlCeParameter("@failmessage", failmsg ?? "")
            };

            SqlDB sqldb = new SqlDB();
            string strErr = null;
            // Returns the affected row count, which is 0 when no row has that smsid. The error
            // text is dropped.
            int nRows = sqldb.ExecNonQuerySql(updatesql, ps, ref strErr);
            return nRows;
        }

        /// <summary>
        /// 保存短信发送历史
        /// </summary>
        /// <param name="strXmlConfig">短信历史记录xml数据</param>
        /// <returns>操作成功返回true，否则返回false</returns>
        public bool Save(string strXmlConfig)
        {
            try
            {
                Xml2Map xm = new Xml2Map();
                xm.FromXml(strXmlConfig);

                // Appending "" makes each value a string, so a null from GetValue becomes an empty
                // string rather than a null parameter.
                string strshopcode = xm.GetValue("shopcode") + "";
                string strtelephone = xm.GetValue("telephone") + "";
                string strmessage = xm.GetValue("message") + "";
                string strcashier = xm.GetValue("cashier") + "";
                string strmaketime = xm.GetValue("maketime") + "";
                string strthetime = xm.GetValue("thetime") + "";
                string strtype = xm.GetValue("type") + "";
                string strFailMessage = "";
                // failmessage is optional in the XML and is saved as an empty string when absent.
                if (xm.IsSet("failmessage"))
                {
                    strFailMessage = xm.GetValue("failmessage") + "";
                }


                SqlDB sqlDB = new SqlDB();
                // New rows always start with status 0, the state GetNeedSendSmsInfo selects on.
                // smsid, serverid and sendid are not set by this insert.
                string sql = @"insert into T_Sms_History (shopcode, telephone, message, status, cashier, maketime, thetime, type, failmessage) values (@shopcode, @telephone, @message, 0, @cashier, @maketime, @thetime, @type, @failmessage)";
                SqlCeParameter[] ps = new SqlCeParameter[]
                {
                    new SqlCeParameter("@shopcode",strshopcode),
                    new SqlCeParameter("@telephone",strtelephone),
                    new SqlCeParameter("@message",strmessage),
                    new SqlCeParameter("@cashier",strcashier),
                    new SqlCeParameter("@maketime",strmaketime),
                    new SqlCeParameter("@thetime",strthetime),
                    new SqlCeParameter("@type",strtype),
                    new SqlCeParameter("@failmessage",strFailMessage)
                };
                sqlDB.AddSQL(sql, ps);
                string strErrMessage = "";
                // The queued insert is executed by ExecSQLTran as a transaction. On failure its
                // error text is handed to SetOutValue.
                bool bResult = sqlDB.ExecSQLTran(ref strErrMessage);
                if (!bResult)
                {
                    SetOutValue(strErrMessage);
                }
                return bResult;
            }
            catch (Exception )
            {
                // Any exception raised while parsing or saving yields false without setting an
                // error message.
                return false;
            }            
        }
    }
}
