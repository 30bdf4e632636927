/*
 * Loads the mapping from print type to printer name out of the local database into the static
 * PrinterNames dictionary.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Database;

namespace SystemConfignamespace
{
    /// <summary>
    /// 打印机设置：从 printerconfig 表读入各类单据所用的打印机名
    /// </summary>
    public static class PrinterConfig
    {
        public static Dictionary<string, string> PrinterNames = new Dictionary<string, string>();

        public static bool ReadPrinterNameConfig()
        {
            SqlDB db = new SqlDB();
            string err = "";
            DataTable dt = db.ExecQuerySqlLocal("select printtype, printername from printerconfig", null, ref err);
            if (dt == null)
                return false;
            Dictionary<string, string> map = new Dictionary<string, string>();
            foreach (DataRow dr in dt.Rows)
                map[Convert.ToString(dr["printtype"])] = Convert.ToString(dr["printername"]);
            // The new map is swapped in whole, so a failed query leaves the old mapping in place.
            // A duplicate print type keeps the last row read, and a null printer name becomes an
            // empty string.
            PrinterNames = map;
            return true;
        }
    }
}
