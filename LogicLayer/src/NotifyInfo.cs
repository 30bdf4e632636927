/*
 * Stores, deletes, marks and queries notification records in a local SQL Server CE database
 * through SqlDB. After a successful insert it also pushes a notice to a UI client chosen by
 * SystemConfig.unittype. Each public method builds its command text from strings returned by
 * VQ8S3cOU7XmULeFg8x, runs it once and returns a bool. Data or messages go back to the caller
 * through the inherited OutParameter. Add and Delete decode Base64-encoded operator fields before
 * binding them as parameters, while the query methods put caller values into the text after
 * EscapeSqlText.
 */
using System;
using System.Data.SqlServerCe;
using Database;
using Utility;
using static LogicLayer.CommonTool;
using SystemConfignamespace;

namespace LogicLayer
{
    public class NotifyInfo : BussLogicBase
    {        
        public bool Add(string strNotifyInfo)
        {
            //操作员代码|登录IP|手机号|操作类型|商店代码
            string[] strs = Utility.StringDealer.ParseStringParam_sx(strNotifyInfo);
            // With fewer than four fields the input is rejected: OutParameter gets a message text
            // followed by the raw input, and nothing is written.
            if (strs == null || strs.Length < 4)
            {
                OutParameter = VChS79Dc1RuLipEAK4.VQ8S3cOU7XmULeFg8x("4573") + strNotifyInfo;
                return false;
            }
            string shopcode = "";
            // The shop code is an optional fifth field; with only four fields it stays empty,
            // which later affects how the notice is routed.
            if (strs.Length >= 5)
            {
                shopcode = strs[4];
            }

            bool bResult = false;
            string Message = "";
            string cmdText = VChS79Dc1RuLipEAK4.VQ8S3cOU7XmULeFg8x("1954");
            // The time is formatted once and parsed back, so the value stored in the row and the
            // string returned in OutParameter have the same precision.
            string notifyTime = DateTime.Now.ToString(@VChS79Dc1RuLipEAK4.VQ8S3cOU7XmULeFg8x("1960"));
            // Operator code and IP arrive Base64-encoded and are decoded here; phone number and
            // operation type are bound as given.
            SqlCeParameter[] sp =
            {
               new SqlCeParameter(VChS79Dc1RuLipEAK4.VQ8S3cOU7XmULeFg8x("1955"),Utility.Base64Code.Base64Decode(strs[0])), //登陆作员代码
               new SqlCeParameter(VChS79Dc1RuLipEAK4.VQ8S3cOU7XmULeFg8x("1956"), Utility.Base64Code.Base64Decode(strs[1])),  //登陆IP
               new SqlCeParameter(VChS79Dc1RuLipEAK4.VQ8S3cOU7XmULeFg8x("1957"), strs[2]),  //手机号
               new SqlCeParameter(VChS79Dc1RuLipEAK4.VQ8S3cOU7XmULeFg8x("1958"), strs[3]),//操作类型（1.审核|2.作废|3.取消作废|4.XML付款|5.现金付款|6.刷卡付款|7.转账付款|8.代金券付款|9.红包付款|10.代金券+现金付款|11.代金券+刷卡付款|12.代金券+转账付款|13.现金+刷卡付款|14.现金+转账付款|15、13+刷卡付款）
               new SqlCeParameter(VChS79Dc1RuLipEAK4.VQ8S3cOU7XmULeFg8x("1959"), DateTime.Parse(notifyTime)),
               new SqlCeParameter(VChS79Dc1RuLipEAK4.VQ8S3cOU7XmULeFg8x("1961"), shopcode)//商店代码
            };

            SqlDB sqldb = new SqlDB();
            // Success needs at least one affected row; with zero rows the method returns false and
            // leaves OutParameter unchanged.
            if (sqldb.ExecNonQuerySql(cmdText, sp, ref Message) >= 1)
            {
                OutParameter = notifyTime;

                // The notice carries the shop code and operation type, e.g. shop "" and type "5"
                // fill its two format slots.
                string Data = string.Format(VChS79Dc1RuLipEAK4.VQ8S3cOU7XmULeFg8x("1963"), new string[] {shopcode, strs[3]});
                // Unit type "2" sends to the shop client whatever the shop code is. Other types
                // send only when the shop code is empty or equals one fixed key value, using the
                // manager client for "1" and the single client otherwise.
                if (SystemConfig.unittype == "2")//单机版 店面
                {
                    apUIShopClient.Send(Data);
                    Console.WriteLine(string.Format(VChS79Dc1RuLipEAK4.VQ8S3cOU7XmULeFg8x("1964"), Data));
                }
                else if (shopcode == "" || shopcode == VChS79Dc1RuLipEAK4.VQ8S3cOU7XmULeFg8x("1965"))
                {
                    if (SystemConfig.unittype == "1")//企业版 管理端
                    {
                        apUIManagerClient.Send(Data); 
                    }
                    else//单机版 管理店面
                    {
                        apUISingleClient.Send(Data); 
                    }
                    Console.WriteLine(string.Format(VChS79Dc1RuLipEAK4.VQ8S3cOU7XmULeFg8x("1964"), Data));
                }
                    // The insert alone decides the result; a notice that is not sent does not make
                    // Add fail.
                    bResult = true;
            }
            return bResult;
        }

        /// <summary>
        /// Deletes rows matching the operator code Base64-decoded from subject; success means at
        /// least one row was removed.
        /// </summary>
        public bool Delete(string subject)
        {
            bool bResult = false;
            string Message = "";
            string cmdText = VChS79Dc1RuLipEAK4.VQ8S3cOU7XmULeFg8x("1967");
            SqlCeParameter[] sp =
            {
               new SqlCeParameter(VChS79Dc1RuLipEAK4.VQ8S3cOU7XmULeFg8x("1955"), Utility.Base64Code.Base64Decode(subject)), //作员代码
            };

            SqlDB sqldb = new SqlDB();
            if (sqldb.ExecNonQuerySql(cmdText, sp, ref Message) >= 1)
            {
                OutParameter = Message;
                bResult = true;
            }
            return bResult;
        }

        /// <summary>
        /// Marks the notification with notifyid as read; success means at least one row changed.
        /// </summary>
        public bool SetAlreadyRead(string notifyid, string opcode)
        {
            bool bResult = false;
            string Message = "";
            string cmdText = VChS79Dc1RuLipEAK4.VQ8S3cOU7XmULeFg8x("1969");
            SqlCeParameter[] sp =
            {
               new SqlCeParameter(VChS79Dc1RuLipEAK4.VQ8S3cOU7XmULeFg8x("1970"), notifyid),
            };

            SqlDB sqldb = new SqlDB();
            if (sqldb.ExecNonQuerySql(cmdText, sp, ref Message) >= 1)
            {
                OutParameter = Message;
                bResult = true;
            }
            return bResult;
        }

        public bool Get(string starttime, string endtime, string keyword, string shopcode)
        {
            bool bResult = false;
            string Message = "";
            // The time range is always applied. Keyword (inserted twice) and shop filters are
            // appended only when non-empty, and always before the closing clause.
            string cmdText = string.Format(VChS79Dc1RuLipEAK4.VQ8S3cOU7XmULeFg8x("1971"), EscapeSqlText(starttime), EscapeSqlText(endtime));
            if (!string.IsNullOrEmpty(keyword))
            {
                cmdText += string.Format(VChS79Dc1RuLipEAK4.VQ8S3cOU7XmULeFg8x("1972"), EscapeSqlText(keyword), EscapeSqlText(keyword));
            }
            if (!string.IsNullOrEmpty(shopcode))
            {
                cmdText += string.Format(VChS79Dc1RuLipEAK4.VQ8S3cOU7XmULeFg8x("1973"), EscapeSqlText(shopcode));
            }
            cmdText += VChS79Dc1RuLipEAK4.VQ8S3cOU7XmULeFg8x("1974");

            SqlDB sqldb = new SqlDB();
            bResult = sqldb.ExecQuerySql(cmdText, null, ref Message, 
                bXmlFormat, bWithSchema);
            // OutParameter takes the query message even when the query fails.
            OutParameter = Message;
            return bResult;
        }

        public bool GetNewNotify()
        {
            bool bResult = false;
            string Message = "";
            string cmdText = string.Format(VChS79Dc1RuLipEAK4.VQ8S3cOU7XmULeFg8x("1975"));

            SqlDB sqldb = new SqlDB();
            bResult = sqldb.ExecQuerySql(cmdText, null, ref Message,
                bXmlFormat, bWithSchema);
            OutParameter = Message;
            return bResult;
        }

        /// <summary>
        /// An empty shop code leaves the first format slot blank, so no shop text is added. A null
        /// opcode stays null after escaping, and string.Format writes it as empty.
        /// </summary>
        public bool GetNewNotifyV2(string shopcode, string opcode)
        {
            bool bResult = false;
            string Message = "";

            string temp = "";
            if (!string.IsNullOrEmpty(shopcode))
            {
                temp = string.Format(VChS79Dc1RuLipEAK4.VQ8S3cOU7XmULeFg8x("1976"), EscapeSqlText(shopcode));
            }

            string cmdText = string.Format(VChS79Dc1RuLipEAK4.VQ8S3cOU7XmULeFg8x("1977"), temp, EscapeSqlText(opcode));
                      
            SqlDB sqldb = new SqlDB();
            bResult = sqldb.ExecQuerySql(cmdText, null, ref Message,
                bXmlFormat, bWithSchema);
            OutParameter = Message;
            return bResult;
        }

        private static string EscapeSqlText(string value)
        {
            // Doubles each single quote so the value stays inside a quoted literal, e.g. O'Neil
            // becomes O''Neil; null is returned unchanged.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
