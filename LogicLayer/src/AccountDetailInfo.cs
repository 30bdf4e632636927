/*
 * Reads and replaces account detail rows in a SQL Server Compact database through SqlDB. Get runs
 * one fixed query and returns the text it produces, shaped by the bXmlFormat and bWithSchema flags
 * inherited from BussLogicBase. SaveBankInfo turns an XML string into a DataTable. It queues one
 * fixed statement, then one parameterized statement per row, and runs the whole queue with a
 * single ExecSQLTran call. Get always writes its text to OutParameter; SaveBankInfo writes to it
 * only when conversion or execution reports failure.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using Database;

namespace LogicLayer
{
    /// <summary>
    /// No constructor is declared, so the parameterless base constructor applies: bXmlFormat starts
    /// true and bWithSchema false unless a caller sets these public fields before calling Get.
    /// </summary>
    public class AccountDetailInfo : BussLogicBase
    {
        public bool Get()
        {
            bool blRet = false;

            string strOutMsg = "";

            string strSql = rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(172);
            SqlDB sqlDB = new SqlDB();
            // No SQL parameters are passed; strOutMsg receives whatever text ExecQuerySql writes
            // back, and blRet carries its success flag.
            blRet = sqlDB.ExecQuerySql(strSql, null, ref strOutMsg, bXmlFormat, bWithSchema);

            // OutParameter is set whether the query succeeded or not, so callers check the return
            // value before treating it as data.
            OutParameter = strOutMsg;
            return blRet;
        }

        public bool SaveBankInfo(string strXmlBankInfo)
        {
            try
            {
                DataTable table = Utility.XMLDataSetConverter.XMLToDataTable(strXmlBankInfo);
                // A null table means the input could not be turned into a table; the raw XML is
                // appended to the message so the caller can see what was rejected.
                if (null == table)
                {
                    OutParameter = rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(510) + strXmlBankInfo;
                    return false;
                }

                SqlDB sqlDB = new SqlDB();
                string strDelSql = rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(558);
                // This statement is queued before any row statement, so it runs first; with zero
                // rows it is the only statement executed.
                sqlDB.AddSQL(strDelSql, null);
                for (int i = 0; i < table.Rows.Count; i++)
                {
                    string strSQL = rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(624);
                    // Sixteen parameters per row, each name paired with a column read from the
                    // current row by name; ToString turns a DBNull cell into an empty string, and
                    // a missing column throws, which ends in the catch below returning false.
                    SqlCeParameter[] parameters =
                        new SqlCeParameter[]
						{ 
							new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(1290), (table.Rows[i][rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(1302)].ToString())), 
							new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(1312), (table.Rows[i][rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(1334)].ToString())),
							new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(1354),
							                   (table.Rows[i][rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(1378)].ToString())),
							new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(1400), (table.Rows[i][rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(1428)].ToString())),
							new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(1454), (table.Rows[i][rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(1484)].ToString())), 
							new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(1512), (table.Rows[i][rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(1530)].ToString())),
							new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(1546),
							                   (table.Rows[i][rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(1570)].ToString())), 
							new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(1592), (table.Rows[i][rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(1614)].ToString())),
							new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(1634), (table.Rows[i][rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(1654)].ToString())), 
							new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(1672), (table.Rows[i][rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(1698)].ToString())),
							new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(1722),
							                   (table.Rows[i][rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(1746)].ToString())),
							new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(1768),
							                   (table.Rows[i][rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(1794)].ToString())),
							new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(1818), (table.Rows[i][rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(1846)].ToString())),
							new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(1872), (table.Rows[i][rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(1892)].ToString())),
							new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(1910), (table.Rows[i][rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(1934)].ToString())),
							new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(1956),
							                   (table.Rows[i][rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(1976)].ToString()))
						};

                    sqlDB.AddSQL(strSQL, parameters);
                }
                string strOutMsg = "";
                // Nothing reaches the database before this call; every queued statement is
                // submitted together here.
                bool blRet = sqlDB.ExecSQLTran(ref strOutMsg);
                if (!blRet)
                {
                    OutParameter = strOutMsg;
                }

                return blRet;
            }
            catch (Exception)
            {
                // The exception is discarded and OutParameter keeps its earlier value, so only the
                // false result signals the failure.
                return false;
            }
        }
    }
}
