/*
 * Reads column ad08 from the first row of the local sales bill history table matching one bill
 * number and ware code, and returns it as a string, or an empty string when nothing is found.
 */
using System.Linq;
using Newtonsoft.Json;
using Utility;
using Database;
using System.Data.SqlServerCe;
using System.Data;

namespace LogicLayer
{
    public partial class SaleHistoryInfo : BussLogicBase
    {
        public string GetSaleCountercode(string salebillnum, string salewarecode)
        {
            string error = null;
            
            
            string sql = @"select top 1 ad08 from ACCU_ACCU_SALESBILL_HISTORY where ad02 = @salewarecode and ad01 = @salebillnum ";


            // Both inputs are bound as named parameters rather than spliced into the SQL text.
            SqlCeParameter[] param = new SqlCeParameter[2];
            param[0] = new SqlCeParameter("@salewarecode", salewarecode);
            param[1] = new SqlCeParameter("@salebillnum", salebillnum);

            SqlDB db = new SqlDB();
            DataTable history = db.ExecQuerySqlLocal(sql, param, ref error);

            // A failed query (null table) and no matching row both give an empty string, so
            // callers cannot tell them apart.
            if (history == null || history.Rows.Count == 0)
            {
                return "";
            }
            else
            {
                // A database null in ad08 also comes back as an empty string, since DBNull
                // converts to "".
                return history.Rows[0]["ad08"].ToString();
            }
            
         }
    }
}
