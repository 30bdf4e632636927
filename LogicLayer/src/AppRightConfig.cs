/*
 * Reads and updates the SaleParam settings and counts the rows of clientlocklist. Update takes its
 * values from XML through Xml2Map and runs one parameterized update. Get returns SaleParam as XML
 * in OutParameter, and GetLicenseNum reports a row count through SetOutValue.
 */
using System;
using System.Linq;
using Utility;
using Database;
using System.Data;
using System.Data.SqlServerCe;
namespace LogicLayer
{
    public class AppRightConfig : BussLogicBase
    {
        public AppRightConfig()
            : base()
        { }
        /// <summary>
        /// Passes the two output format flags to the base class, where Get's ExecQuerySql call
        /// reads them.
        /// </summary>
        public AppRightConfig(string bXmlFormat, string bWithSchema)
            : base(bXmlFormat, bWithSchema)
        { }
        /// <summary>
        /// Sets Master_CounterCode, Master_ShopCode and CompanyName on the SaleParam rows whose
        /// ipcode matches. Returns true only when at least one row changed, so an unknown ipcode
        /// gives false, and the error text in sqlerr is not passed on.
        /// </summary>
        public bool Update(string strXmlInfo)
        {
            Xml2Map xmap = new Xml2Map();
            xmap.FromXml(strXmlInfo);
            string ipcode = Convert.ToString(xmap.GetValue("ipcode"));
            string Master_CounterCode = Convert.ToString(xmap.GetValue("Master_CounterCode"));
            string Master_ShopCode = Convert.ToString(xmap.GetValue("Master_ShopCode"));
            string CompanyName = Convert.ToString(xmap.GetValue("CompanyName"));
            string strsql = @"update SaleParam 
                                                set Master_CounterCode=@Master_CounterCode,
                                                Master_ShopCode=@Master_ShopCode,
                                                CompanyName=@CompanyName
                                                where ipcode=@ipcode";
            SqlCeParameter[] prms = new SqlCeParameter[]
            {
                new SqlCeParameter("@Master_CounterCode",Master_CounterCode),
                new SqlCeParameter("@Master_ShopCode",Master_ShopCode),
                new SqlCeParameter("@CompanyName",CompanyName),
                new SqlCeParameter("@ipcode",ipcode)
            };
            string sqlerr = "";
            SqlDB sqldb = new SqlDB();
            if (sqldb.ExecNonQuerySql(strsql, prms,ref sqlerr) >= 1)
            {
                return true;
            }
            else
            {
                return false;
            }
            
        }

        public bool Get()
        {
            bool result = false;
            string strXmlInfo = "";
            // With no order by, which row top (1) picks is not fixed by the query.
            string strsql = "select top (1) * from  SaleParam";
            SqlDB sqldb = new SqlDB();
            result = sqldb.ExecQuerySql(strsql, null, ref strXmlInfo, bXmlFormat, bWithSchema);
            OutParameter = strXmlInfo;
            return result;
        }

        /// <summary>
        /// Always returns true; the number of clientlocklist rows is the real result, and "0" is
        /// written when ExecQuerySqlLocal returns no table.
        /// </summary>
        public bool GetLicenseNum()
        {
            string strErr = "";
            string strsql = @"select id from clientlocklist";
            SqlDB sqldb = new SqlDB();
            System.Data.DataTable ret = sqldb.ExecQuerySqlLocal(strsql, null,ref strErr);
            if (ret != null)
            {
                SetOutValue(ret.Rows.Count.ToString());
            }
            else
            {
                SetOutValue("0");
            }
            return true;
        }
    }
}
