/*
 * Reads and overwrites the settings held in eScaleConfigTBL. GeteScaleConfig returns every column
 * and row through OutParameter. SeteScaleConfig splits a '|'-separated string into ten values and
 * writes them with one UPDATE that has no WHERE clause, so every row gets the same values. Both
 * methods print any exception to the console and return false.
 */
using System;


using Database;
using Utility;


namespace LogicLayer
{
    public class eScaleConfig : BussLogicBase
    {
        public bool GeteScaleConfig()
        {
            bool flag = false;
            string strRet = "";
            try
            {
                SqlDB sqlserver = new SqlDB();
                string strSql = @"select * from [eScaleConfigTBL] ";
 
                flag = sqlserver.ExecQuerySql(strSql, null, ref strRet, bXmlFormat, bWithSchema);
                OutParameter = strRet;
                return flag;
            }
            catch (Exception e)
            {
                System.Console.WriteLine("操作失败！" + e.Message);
                return false;
            }
        }

        public bool SeteScaleConfig(string strConfigInfo)
        {
            char[] sep  = new char[1] { '|' };
            string[] param = Utility.StringDealer.ParseStringParam(strConfigInfo, sep);
            // Exactly ten fields are required, in the order IP, Port, UdpPort, AD0, AD1, MacAddr,
            // DHCP, UdpCtrl, HostName, GateWay. Example: nine fields are rejected, and the message
            // echoes the input.
            if(param == null || param.Length != 10)//10是配置表字段数
            {
                OutParameter = "传入的配置信息错误:"+strConfigInfo;
                return false;
            }

            string strRet = "";
            bool flag = false;
            try
            {

                string strSql = @"update [eScaleConfigTBL] set IP =@IP,
                                                                Port=@Port,
                                                                UdpPort=@UdpPort,
                                                                AD0=@AD0,
                                                                AD1=@AD1,
                                                                MacAddr=@MacAddr,
                                                                DHCP=@DHCP,
                                                                UdpCtrl=@UdpCtrl,
                                                                HostName=@HostName,
                                                                GateWay=@GateWay";
                // UdpPort is parsed with Convert.ToInt32, and UdpCtrl and GateWay with
                // Convert.ToByte. Non-numeric text, or a byte value above 255, throws. The catch
                // below then returns false without setting OutParameter. The other fields are
                // passed as strings.
                System.Data.SqlServerCe.SqlCeParameter[] sqlp={ 
                                          new System.Data.SqlServerCe.SqlCeParameter("@IP",param[0]),
                                          new System.Data.SqlServerCe.SqlCeParameter("@Port",param[1]),//TCP端口
                                          new System.Data.SqlServerCe.SqlCeParameter("@UdpPort",Convert.ToInt32(param[2])),//UDP端口
                                          new System.Data.SqlServerCe.SqlCeParameter("@AD0",param[3]),
                                          new System.Data.SqlServerCe.SqlCeParameter("@AD1",param[4]), 
                                          new System.Data.SqlServerCe.SqlCeParameter("@MacAddr",param[5]),
                                          new System.Data.SqlServerCe.SqlCeParameter("@DHCP",param[6]),
                                          new System.Data.SqlServerCe.SqlCeParameter("@UdpCtrl",Convert.ToByte(param[7])),
                                          new System.Data.SqlServerCe.SqlCeParameter("@HostName",param[8]),
                                          new System.Data.SqlServerCe.SqlCeParameter("@GateWay",Convert.ToByte(param[9]))
                                                                       };
                SqlDB sqlserver = new SqlDB();
                // An UPDATE on an empty table affects zero rows and returns false, because no row
                // is inserted.
                if (sqlserver.ExecNonQuerySql(strSql, sqlp, ref strRet) >= 1)
                {
                    OutParameter = strRet;
                    flag = true;
                }

                return flag;
            }
            catch (Exception e)
            {
                System.Console.WriteLine("操作失败！" + e.Message);
                return false;
            }
        }
    }
}
