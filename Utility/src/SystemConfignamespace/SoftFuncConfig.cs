/*
 * Loads function switches from the local database into the static FuncEnable dictionary, keyed by
 * function id, and passes the database error text back through strError on failure.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Database;

namespace SystemConfignamespace
{
    /// <summary>
    /// 软件功能开关：从 T_Soft_FuncConfig 读入
    /// </summary>
    public static class SoftFuncConfig
    {
        public static Dictionary<string, bool> FuncEnable = new Dictionary<string, bool>();

        public static bool GetFuncConfig(ref string strError)
        {
            SqlDB db = new SqlDB();
            string err = "";
            DataTable dt = db.ExecQuerySqlLocal("select funid, funenable from T_Soft_FuncConfig", null, ref err);
            if (dt == null)
            {
                strError = err;
                return false;
            }
            Dictionary<string, bool> map = new Dictionary<string, bool>();
            foreach (DataRow dr in dt.Rows)
                map[Convert.ToString(dr["funid"])] = !(dr["funenable"] is DBNull) && Convert.ToInt32(dr["funenable"]) != 0;
            FuncEnable = map;
            return true;
        }
    }
}
