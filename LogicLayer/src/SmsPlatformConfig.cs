/*
 * Stores the connection settings of the SMS sending endpoint in T_Sms_Config. Save queues a delete
 * of rows whose ip and port both differ from the new ones, then an update-or-insert for that ip
 * and port. Both statements run together through one ExecSQLTran call. GetSmsConfig reads the
 * settings back, and ModifyPassword writes an account and password onto the table.
 */
using System;
using System.Data.SqlServerCe;
using System.Data;
using Utility;
using Database;


namespace LogicLayer
{
    /// <summary>
    /// 短信发送端配置
    /// </summary>

    public class SmsPlatformConfig : BussLogicBase
    {
        /// <summary>
        /// 短信服务器配置保存
        /// </summary>
        /// <param name="strXmlConfig">xml配置信息</param>
        /// <returns>操作成功返回true，否则返回false</returns>
        public bool Save(string strXmlConfig)
        {
            try
            {
                Xml2Map xm = new Xml2Map();
                xm.FromXml(strXmlConfig);

                // The XML keys smsip, smsport, deviceid and smsaccount are read. The "" append
                // turns missing values into empty strings.
                string strip = xm.GetValue("smsip") + "";
                string strport = xm.GetValue("smsport") + "";
                string strdeviceid = xm.GetValue("deviceid") + "";
                string strAccount = xm.GetValue("smsaccount") + "";


                SqlDB sqlDB = new SqlDB();

                //升级时使用，清空历史配置
                string delhistory = @"delete from T_Sms_Config where smsip <> @ip and smsport <> @port";
                // The delete removes a row only when both its ip and its port differ. For example,
                // a stored row with ip A and port P survives a save of ip B and port P, because
                // the ports are equal.
                sqlDB.AddSQL(delhistory, new SqlCeParameter[]
                {
                    new SqlCeParameter("@ip",strip),
                    new SqlCeParameter("@port",strport)
                });

                // If a row with this ip and port exists, its deviceid is rewritten (ip and port
                // are set to the values they already hold). Otherwise a new row is inserted.
                string sql = @"if exists(select * from T_Sms_Config where smsip =@ip and smsport = @port   ) 
                                    update T_Sms_Config set 
		                                   smsip = @ip,
		                                   smsport = @port,
		                                   deviceid = @deviceid                        
                                    where smsip = @ip and smsport = @port   
                               else 
                                    insert into T_Sms_Config (smsip, smsport, deviceid) values (@ip, @port, @deviceid) ";
                SqlCeParameter[] ps = new SqlCeParameter[]
                {
                    new SqlCeParameter("@ip",strip),
                    new SqlCeParameter("@port",strport),
                    new SqlCeParameter("@deviceid",strdeviceid),
                    new SqlCeParameter("@smsaccount",strAccount)
                };
                sqlDB.AddSQL(sql, ps);
                string strErrMessage = "";
                // The delete and the upsert run as one transaction. On failure the error text goes
                // to SetOutValue.
                bool bResult = sqlDB.ExecSQLTran(ref strErrMessage);
                if (!bResult)
                {
                    SetOutValue(strErrMessage);
                }
                return bResult;
            }
            catch (Exception )
            {
                // Any exception returns false without an error message.
                return false;
            }
        }

        /// <summary>
        /// 获得短信发送配置信息
        /// </summary>
        /// <returns></returns>
        public bool GetSmsConfig()
        {
            bool bResult = false;
            string strErr = "";
            // Reads every stored row. The password column is not part of the selection.
            string strSql = "select [smsip],[smsport],[deviceid],smsaccount from T_Sms_Config";

            SqlDB sqlDB = new SqlDB();
            bResult = sqlDB.ExecQuerySql(strSql, null, ref strErr, bXmlFormat, bWithSchema);
            OutParameter = strErr;

            return bResult;
        }

        /// <summary>
        /// 修改本地zmcomm登陆密码
        /// </summary>
        /// <param name="strAccount"></param>
        /// <param name="strNewPwd"></param>
        /// <returns></returns>
        public bool ModifyPassword(string strAccount, string strNewPwd)
        {
            try
            {
                SqlDB sqlDB = new SqlDB();
                // The statement has no WHERE clause, so every row in T_Sms_Config receives the
                // given account and password.
                string sql = "update T_Sms_Config set smsaccount = @smsaccount, password = @password";

                SqlCeParameter[] Parameters = new SqlCeParameter[]
                {  
                    new SqlCeParameter("@smsaccount",strAccount),
                    new SqlCeParameter("@password",strNewPwd)
                };
                sqlDB.AddSQL(sql, Parameters);
                string strErrMessage = "";
                bool bResult = sqlDB.ExecSQLTran(ref strErrMessage);
                if (!bResult)
                {
                    SetOutValue(strErrMessage);
                }
                return bResult;

            }
            catch (Exception )
            {
                // Any exception returns false without an error message.
                return false;
            }
        }
    }
}
