/*
 * Reads and writes the rows of t_dict_gd_analysisdbset: one method returns every row, an overload
 * returns the rows for one ftype, and Update rewrites fzonesection for one ftype. Each method
 * opens its own SqlDB, copies the error text into OutParameter and returns the success flag.
 */
using Database;

namespace LogicLayer
{
    /// <summary>
    /// Band limit settings, one row per ftype, stored in fzonesection as the semicolon-separated
    /// text read by the analysis reports.
    /// </summary>
    public class SelfPartSetting : BussLogicBase
    {
        //获取设置的分段
        public bool GetParts()
        {
            bool blSuccess = false;
            string strErr = "";
            string sql = string.Format(@"SELECT * FROM t_dict_gd_analysisdbset");
            SqlDB db = new SqlDB();
            blSuccess = db.ExecQuerySql(sql, null, ref strErr, this.bXmlFormat, this.bWithSchema);
            this.OutParameter = strErr;
            return blSuccess;
        }

        /// <summary>
        /// Returns only the settings row for the given ftype.
        /// </summary>
        public bool GetParts(string type)
        {
            bool blSuccess = false;
            string strErr = "";
            string sql = string.Format(@"SELECT * FROM t_dict_gd_analysisdbset WHERE ftype = @type");
            System.Data.SqlServerCe.SqlCeParameter[] parameters = new System.Data.SqlServerCe.SqlCeParameter[]
                {
                    new System.Data.SqlServerCe.SqlCeParameter("@type", type)
                };
            SqlDB db = new SqlDB();
            blSuccess = db.ExecQuerySql(sql, parameters, ref strErr, this.bXmlFormat, this.bWithSchema);
            this.OutParameter = strErr;
            return blSuccess;
        }

        //设置分段
        public bool Update(string type, string parts)
        {
            bool blSuccess = false;
            string strErr = "";
            // The parts text is stored exactly as given and is not split or checked here. This
            // only changes existing rows, so an ftype with no row returns false and no row is
            // created.
            string sql = string.Format(@"UPDATE t_dict_gd_analysisdbset SET fzonesection = @parts WHERE ftype = @type");
            System.Data.SqlServerCe.SqlCeParameter[] parameters = new System.Data.SqlServerCe.SqlCeParameter[]
                {
                    new System.Data.SqlServerCe.SqlCeParameter("@type", type),
                    new System.Data.SqlServerCe.SqlCeParameter("@parts", parts)
                };
            SqlDB db = new SqlDB();
            // Success means at least one row changed.
            if (db.ExecNonQuerySql(sql, parameters, ref strErr) >= 1)
            {
                this.OutParameter = strErr;
                blSuccess = true;
            }
            // OutParameter is assigned on both paths, so a false result still carries whatever
            // error text ExecNonQuerySql returned.
            this.OutParameter = strErr;
            return blSuccess;
        }

    }
}
