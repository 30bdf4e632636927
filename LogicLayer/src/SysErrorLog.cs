/*
 * Writes error records into T_Soft_ErrorLog. The static Add inserts one row stamped with the
 * database time and the configured shop code, with errorcode fixed at -1. It needs no instance, so
 * any code can log through it.
 */
using System.Data.SqlServerCe;

namespace LogicLayer
{
    public class SysErrorLog:BussLogicBase
    {
        public static bool Add(string errmsg, int errsource)
        {
            bool errresult = false;
            string errinfo = "";

            string strSql = "insert into T_Soft_ErrorLog(thetime, errorcode, errormessage, errorsource, shopcode) values(getdate(), @errorcode, @errormessage,  @errorsource, @shopcode)";

            SqlCeParameter[] Parameters = new SqlCeParameter[]
                {  
                    new SqlCeParameter("@errorcode",-1),
                    new SqlCeParameter("@errormessage",errmsg),
                    new SqlCeParameter("@errorsource",errsource),
                    new SqlCeParameter("@shopcode", SystemConfignamespace.SystemConfig.shopcode)
                };

            Database.SqlDB sqlDB = new Database.SqlDB();

            // Executed directly rather than queued in a transaction. The error text in errinfo is
            // not passed on.
            int nRows = sqlDB.ExecNonQuerySql(strSql, Parameters, ref errinfo);

            // Success is judged only by the affected row count: one or more inserted rows gives
            // true.
            if (nRows >= 1)
            {
                errresult = true;
            }

            return errresult;
        }
        public  static bool Get(string condition)
        {
            return true;
        }
    }
}
