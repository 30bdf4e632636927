/*
 * Shared static helpers for the logic layer: they build paged SQL, check whether a query returns
 * any row, and push notifications over UDP. Three long-lived ApSycClient instances, one per UI
 * kind, are created when the class is first used. SystemConfig.unittype decides which of them a
 * message goes to. A separate UdpClient, created on first use, sends SMS notices to a local port.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using System.Linq;
using System.Net.Sockets;
using System.Text;

using ApServer4Udp;
using Utility;
using Database;
using System.Net.NetworkInformation;


namespace LogicLayer
{
    public partial class CommonTool
    {
        #region
        /// <summary>
        /// Each client is built from an address key and a port: shop on 8090, manager on 8088 and
        /// single on 8089.
        /// </summary>
        public static ApServer4Udp.ApSycClient apUIShopClient = new ApServer4Udp.ApSycClient("UI_SHOP_ADDRESS", 8090, true, 0);
        public static ApServer4Udp.ApSycClient apUIManagerClient = new ApServer4Udp.ApSycClient("UI_MANAGER_ADDRESS", 8088, true, 0);
        public static ApServer4Udp.ApSycClient apUISingleClient = new ApServer4Udp.ApSycClient("UI_SINGLE_ADDRESS", 8089, true, 0);

        /// <summary>
        /// Wraps oldSQL as a subquery and numbers its rows by orderColumn. When isSumTotalRows is
        /// set, it also adds a Total column through count(0) OVER(). nPageNo counts from 1: page 3
        /// with nPageSize 20 gives offset 20*(3-1)=40, which is limit 40,20.
        /// </summary>
        public static string GetBatchPageSql(string oldSQL, int nPageNo, int nPageSize, string orderColumn, bool isSumTotalRows = true)
        {
            string strSumTotalRow = string.Empty;
            if (isSumTotalRows)
            {
                strSumTotalRow = ", Total = count(0) OVER()";
            }

            string strSQL = string.Format(@"          
            select    Number = row_number() over(order by {1}),* {4}
            from     ({2}) cc
             limit {3},{0}", nPageSize, orderColumn, oldSQL, nPageSize * (nPageNo - 1), strSumTotalRow); ;

            return strSQL;
        }

        public static bool IsExistRecord(string strQuerySQL, SqlCeParameter[] sqlParam = null)
        {
            string strErrMsg = "";
            Database.SqlDB pSqlDB = new Database.SqlDB();

            // A null table and an empty table both yield false; the error text from
            // ExecQuerySqlLocal is discarded.
            DataTable dtCYLB = pSqlDB.ExecQuerySqlLocal(strQuerySQL, sqlParam, ref strErrMsg);
            if (dtCYLB != null && dtCYLB.Rows.Count >= 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion


        public static void UiSend(string key)
        {
            // Doubled braces are literal braces in string.Format, so key K produces
            // key=K&value={"Keys":["AYGZ"],"Datas":["K"]}.
            string rstMsg = string.Format(@"key={0}&value={{""Keys"":[""AYGZ""],""Datas"":[""{0}""]}}", key);
            System.Console.WriteLine("发送界面消息" + rstMsg);
            // Unit type 1010 routes to the shop client, 1020 to the manager client, and any other
            // value to the single client.
            if (SystemConfignamespace.SystemConfig.unittype == "1010")
            {
                apUIShopClient.Send(rstMsg);
            }
            else if (SystemConfignamespace.SystemConfig.unittype == "1020")
            {
                apUIManagerClient.Send(rstMsg);
            }
            else
            {
                apUISingleClient.Send(rstMsg);
            }
        }

        public static void UiSendData(string data)
        {  
            // Unlike UiSend, unit types other than 1010 and 1020 send nothing and log nothing.
            if (SystemConfignamespace.SystemConfig.unittype == "1010")
            {
                System.Console.WriteLine("发送界面消息" + data);
                apUIShopClient.Send(data);
            }
            else if (SystemConfignamespace.SystemConfig.unittype == "1020")
            {
                System.Console.WriteLine("发送界面消息" + data);
                apUIManagerClient.Send(data);
            }
        }

        #region
        public static bool NotifySendSms()
        {
            try
            {
                if (udpClient == null)
                {
                    udpClient = new UdpClient();
                    udpClient.Connect("127.0.0.1", 8087);
                }

                var sendMsg = "{\"Keys\":[\"IOT;SMS\",\"ByTable\",\"orgid=0&tabname=SMS_Log&opera=id desc\",\"DZMC\"],\"Datas\":[true,\"server\"],\"responseurl\":\"127.0.0.1\",\"version\":\"V2.0\"}";

                var data = System.Text.Encoding.UTF8.GetBytes(sendMsg);
                var sendedCount = udpClient.Send(data, data.Length);
                return sendedCount > 0;
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message);
                return false;
            }
        }
        private static UdpClient udpClient = null;
        #endregion
    }
}
