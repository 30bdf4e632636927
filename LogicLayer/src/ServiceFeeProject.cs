/*
 * Reads and rewrites the service fee settings in t_dict_servicefeesetting. The Get overloads
 * return either every row or the rows matching one service code. Save replaces the whole table
 * with the rows from an XML string in one ExecSQLTran call.
 */
using System;
using System.Data;
using Database;
using Utility;
using System.Data.SqlServerCe;

namespace LogicLayer
{
    public class ServiceFeeProject : BussLogicBase
    {
        public bool Get()
        {
            bool blSuccess = false;
            string strErr = "";
            string sql = @"SELECT * FROM t_dict_servicefeesetting";
            SqlDB db = new SqlDB();
            // No parameters are passed, so every row of the table is returned.
            blSuccess = db.ExecQuerySql(sql, null, ref strErr, this.bXmlFormat, this.bWithSchema);
            this.OutParameter = strErr;
            return blSuccess;
        }

        public bool Get(string servicecode)
        {
            bool blSuccess = false;
            string strErr = "";
            string sql = string.Format(@"SELECT * FROM t_dict_servicefeesetting WHERE servicecode = @servicecode");
            SqlCeParameter[] parameters = new SqlCeParameter[]
                {
                    new SqlCeParameter("@servicecode", servicecode)
                };
            SqlDB db = new SqlDB();
            blSuccess = db.ExecQuerySql(sql, parameters, ref strErr, this.bXmlFormat, this.bWithSchema);
            this.OutParameter = strErr;
            return blSuccess;
        }

        /// <summary>
        /// The delete of every row is added in both branches, so when the XML converter returns
        /// null the table is only cleared and the call can still succeed. After that, each
        /// DataTable row adds one insert, and rows are not checked for duplicate servicecode
        /// values.
        /// </summary>
        public bool Save(string strXmlServicefee)
        {
            try
            {
                SqlDB db = new SqlDB();
                DataTable dt = XMLDataSetConverter.XMLToDataTable(strXmlServicefee);
                string strDel;
                if (dt == null)
                {
                    strDel = @"DELETE FROM t_dict_servicefeesetting";
                    db.AddSQL(strDel, null);
                }
                else
                {
                    string inSql;
                    strDel = @"DELETE FROM t_dict_servicefeesetting";
                    db.AddSQL(strDel, null);
                    inSql = @"INSERT INTO t_dict_servicefeesetting(fservicefeevalue,servicecode,servicename,bstopflag,islogistics)
                              VALUES(@fservicefeevalue,@servicecode,@servicename,@bstopflag,@islogistics)";
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {

                        // fservicefeevalue is parsed as a double, so a fractional fee is
                        // kept as given.
                        SqlCeParameter[] parameters = new SqlCeParameter[]{
                        new SqlCeParameter("@fservicefeevalue", StringConvert.str2double(dt.Rows[i]["fservicefeevalue"].ToString())),
                        new SqlCeParameter("@servicecode", dt.Rows[i]["servicecode"].ToString()),
                        new SqlCeParameter("@servicename", dt.Rows[i]["servicename"].ToString()),
                        new SqlCeParameter("@bstopflag", StringConvert.str2double(dt.Rows[i]["bstopflag"].ToString())),
                         new SqlCeParameter("@islogistics", dt.Rows[i]["islogistics"].ToString())};
                        db.AddSQL(inSql, parameters);
                    }
                }

                string strErr = "";
                bool blSuccess = db.ExecSQLTran(ref strErr);
                if (!blSuccess)
                {
                    this.OutParameter = strErr;
                }
                return blSuccess;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
