/*
 * Holds global settings in static fields. ReadSysConfig copies the first row of the local
 * systemconfig table into them: each column is matched by name, ignoring case, to a public static
 * field of this class and converted by ToFieldValue. Columns with no matching field are ignored,
 * and fields with no column keep their current values. The other helpers read these fields to
 * answer edition and trial questions, format money with SaleMoney4yuanFormat and record schema
 * versions in schemainfo.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using System.Globalization;
using System.Reflection;
using Database;

namespace SystemConfignamespace
{
    /// <summary>
    /// 系统配置：ReadSysConfig 从 systemconfig 表读入（列名与字段名相同）
    /// </summary>
    public static class SystemConfig
    {
        /// <summary>
        /// 发送给界面的消息类型
        /// </summary>
        public static class SendMsgType
        {
            public const string 消息通知 = "消息通知";
            public const string 刷新基础资料 = "刷新基础资料";
            public const string 刷新柜组信息 = "刷新柜组信息";
            public const string 刷新当前业务资料 = "刷新当前业务资料";
        }

        #region systemconfig 表中的配置
        public static string shopcode = string.Empty;
        public static string managershopcode = string.Empty;
        public static string unittype = string.Empty;
        public static string companyname = string.Empty;
        public static string dbversion = string.Empty;
        public static string Version = string.Empty;
        public static string serverip = string.Empty;
        public static string serverport = string.Empty;
        public static string fileserverport = string.Empty;
        public static string imagesavepath = string.Empty;
        public static int imagenameformat;
        public static string dbbackpath = string.Empty;
        public static string updatepackagename = string.Empty;
        public static string STOCKBUYSYSTEM_INTERNET = string.Empty;
        public static string MCBUYSYSTEM_INTERNET = string.Empty;
        public static int appnumber;
        public static int usernumber;
        public static string shopregsv = string.Empty;
        public static string adminregsv = string.Empty;
        public static int weightprecision;
        public static int displaygoldprice;
        public static int SalebilldetailPrint;
        public static bool netmode;
        public static bool limitcode;
        public static bool bcmode;
        public static string jbtime = string.Empty;
        public static int codemode;
        public static int leftweightflag;
        /// <summary>
        /// 版本：1 标准版，2 专业版，3 高级版，4 定制版（来自授权）
        /// </summary>
        public static int edition;
        /// <summary>
        /// 0 售前，1 已部署
        /// </summary>
        public static int initstate;
        public static bool initflag;
        /// <summary>
        /// 0 服务期，1 永久，其他 试用
        /// </summary>
        public static byte validmonth;
        public static bool licensemode;
        public static string tryusedate = string.Empty;
        public static string rundate = string.Empty;
        public static string systemtime = string.Empty;
        public static string servicedate = string.Empty;
        public static string registerdate = string.Empty;
        #endregion

        #region 运行时设置
        public static string localip = string.Empty;
        public static bool IsVerifyConfig = true;
        public static int Docking;
        public static string WeightFormat = "f3";
        public static string SaleMoney4yuanFormat = "f2";
        public static string SalePriceModeWeight;
        public static string SW03001 = "SW03001";
        public static string action = string.Empty;
        public static int deldays;
        public static short hidepercent;
        public static byte zjunit;
        #endregion

        /// <summary>
        /// 读取系统配置
        /// </summary>
        public static bool ReadSysConfig(ref string strError)
        {
            try
            {
                SqlDB db = new SqlDB();
                string err = "";
                DataTable dt = db.ExecQuerySqlLocal("select * from systemconfig", null, ref err);
                if (dt == null)
                {
                    strError = err;
                    return false;
                }
                // An empty table is treated as a failure with its own message, because there is no
                // row to copy.
                if (dt.Rows.Count == 0)
                {
                    strError = "系统配置信息不存在";
                    return false;
                }
                // Only the first row is used; any further rows are ignored.
                DataRow dr = dt.Rows[0];
                foreach (DataColumn dc in dt.Columns)
                {
                    FieldInfo fi = typeof(SystemConfig).GetField(dc.ColumnName, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
                    // Const fields cannot be assigned through reflection, so they are skipped.
                    if (fi == null || fi.IsLiteral)
                        continue;
                    // Fields are set one at a time. If a conversion throws, the fields already set
                    // keep their new values, the rest keep their old ones, and the catch returns
                    // false with the exception message.
                    fi.SetValue(null, ToFieldValue(fi.FieldType, dr[dc]));
                }
                return true;
            }
            catch (Exception ex)
            {
                strError = ex.Message;
                return false;
            }
        }

        private static object ToFieldValue(Type type, object value)
        {
            bool isNull = value == null || value is DBNull;
            if (type == typeof(string))
                return isNull ? string.Empty : Convert.ToString(value, CultureInfo.InvariantCulture);
            if (isNull)
                return Activator.CreateInstance(type);
            if (type == typeof(bool))
            {
                string s = Convert.ToString(value, CultureInfo.InvariantCulture).Trim();
                // Booleans are read as text, so only 1 and a case-insensitive true count as true;
                // a stored 2 gives false.
                return s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase);
            }
            // Numbers are converted with invariant rules, and Convert rounds halves to even: a
            // stored 12.5 going into an int field becomes 12, and 13.5 becomes 14.
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// 记录数据库版本（版本号×100）
        /// </summary>
        public static bool UpdateVersion(double version)
        {
            SqlDB db = new SqlDB();
            string err = "";
            // The version is rounded to an integer first, so 311.9999 is stored as 312; the same
            // parameter array serves both the lookup and the insert.
            SqlCeParameter[] ps = { new SqlCeParameter("@version", (int)Math.Round(version)) };
            DataTable dt = db.ExecQuerySqlLocal("select version from schemainfo where version=@version", ps, ref err);
            if (dt == null)
                return false;
            // An existing row counts as success, so repeated calls with the same version insert
            // only one row.
            if (dt.Rows.Count > 0)
                return true;
            return db.ExecNonQuerySql("insert into schemainfo(version) values(@version)", ps, ref err) >= 1;
        }

        public static bool IsTrialVersion()
        {
            // Any validmonth other than 0 or 1, that is 2 to 255, counts as trial.
            return validmonth != 0 && validmonth != 1;
        }

        public static bool IsDockingMdi()
        {
            return Docking == 1;
        }

        public static bool StandardEdition()
        {
            return edition == 1;
        }

        public static bool ProfessionalEdition()
        {
            return edition == 2;
        }

        public static bool AdvancedEdition()
        {
            return edition == 3;
        }

        public static bool CustomEdition()
        {
            return edition == 4;
        }

        public static string GetProductEdition()
        {
            if (StandardEdition())
                return "标准版";
            if (ProfessionalEdition())
                return "专业版";
            if (AdvancedEdition())
                return "高级版";
            if (CustomEdition())
                return "定制版";
            // An edition outside 1 to 4 gives an empty name; this includes the default 0 before
            // the configuration is loaded.
            return string.Empty;
        }

        /// <summary>
        /// 金额按销售金额格式显示
        /// </summary>
        public static string ToMoney4Yuan(double money)
        {
            // Formats with the current culture's number format, unlike the ref overload below,
            // which uses the invariant culture.
            return money.ToString(SaleMoney4yuanFormat);
        }

        public static string ToMoney4Yuan(double money, string format)
        {
            return money.ToString(format);
        }

        /// <summary>
        /// 金额按销售金额格式取舍
        /// </summary>
        public static void ToMoney4Yuan(ref double money)
        {
            // Rounds by formatting and then parsing back, with the invariant culture on both sides
            // so the decimal point matches: with format "f2", 12.3456 becomes 12.35.
            money = double.Parse(money.ToString(SaleMoney4yuanFormat, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
        }
    }
}
