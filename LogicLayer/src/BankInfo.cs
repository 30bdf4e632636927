/*
 * Reads the BankInfo, BankMachineCardCountInfo, DJQCountInfo and saleModeDict tables and rewrites
 * BankInfo from XML. Each Get method selects every row of one table, puts the XML in OutParameter
 * and returns whether the query ran. SaveBankInfo queues one delete and an insert per row on a
 * single SqlDB and runs them with ExecSQLTran.
 */
using System;
using System.Linq;
using Utility;
using Database;
using System.Data;
using System.Data.SqlServerCe;

namespace LogicLayer
{
    public class BankInfo:BussLogicBase
    {
       
        public bool Get()
        {
            bool result = false;
            string strXmlInfo = "";
            string strsql = "select * from  BankInfo";
            SqlDB sqldb = new SqlDB();
            result = sqldb.ExecQuerySql(strsql, null, ref strXmlInfo, bXmlFormat, bWithSchema);
            OutParameter = strXmlInfo;
            return result;
        }
        public bool GetBankCard()
        {
            bool result = false;
            string strXmlInfo = "";
            string strsql = "select * from  BankMachineCardCountInfo";
            SqlDB sqldb = new SqlDB();
            result = sqldb.ExecQuerySql(strsql, null, ref strXmlInfo, bXmlFormat, bWithSchema);
            OutParameter = strXmlInfo;
            return result;
        }
        public bool GetDJQ()
        {
            bool result = false;
            string strXmlInfo = "";
            string strsql = "select * from  DJQCountInfo";
            SqlDB sqldb = new SqlDB();
            result = sqldb.ExecQuerySql(strsql, null, ref strXmlInfo, bXmlFormat, bWithSchema);
            OutParameter = strXmlInfo;
            return result;
        }

        public bool GetPayModeDict()
        {
            bool result = false;
            string strXmlInfo = "";
            string strsql = "select * from  saleModeDict";
            SqlDB sqldb = new SqlDB();
            result = sqldb.ExecQuerySql(strsql, null, ref strXmlInfo, bXmlFormat, bWithSchema);
            OutParameter = strXmlInfo;
            return result;
        }

        /// <summary>
        /// Replaces all of BankInfo with the rows of the given XML. When ExecSQLTran fails,
        /// OutParameter holds its error text and the method returns false. An XML table with no
        /// rows leaves BankInfo empty.
        /// </summary>
        public bool SaveBankInfo(string strXmlBankInfo)
        {
            try
            {
                DataTable dt = XMLDataSetConverter.XMLToDataTable(strXmlBankInfo);
                // When conversion fails, OutParameter gets a fixed message followed by the input
                // XML.
                if (dt == null)
                {
                    OutParameter = "数据转换失败严重错误" + strXmlBankInfo;
                    return false;
                }
                SqlDB sqldb = new SqlDB();
                string strsql = "Delete BankInfo";
                sqldb.AddSQL(strsql, null);
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    strsql = @"INSERT INTO BankInfo(CardIndex,CardName) Values(@CardIndex,@CardName)";
                    SqlCeParameter[] prms = new SqlCeParameter[]
                    {
                        new SqlCeParameter("@CardName",dt.Rows[i]["CardName"].ToString()),
                        new SqlCeParameter("@CardIndex",StringConvert.str2int8( dt.Rows[i]["CardIndex"].ToString()))
                    };
                    sqldb.AddSQL(strsql, prms);
                }

                string strerr = "";
                bool ret = sqldb.ExecSQLTran(ref strerr);
                if (!ret)
                {
                    OutParameter = strerr;
                }
                return ret;
            }
            catch (Exception)
            {
                return false;
            }
        }

    }

}
