/*
 * Reads, creates, updates and deletes sale-bill report definitions and the field rows that belong
 * to them, all through SqlDB with statement text taken from StringArray. Read methods run one
 * query and copy the ref error string into OutParameter, whatever the outcome. Write methods that
 * touch more than one statement queue them on a single SqlDB instance with AddSQL and run them
 * with one ExecSQLTran call. AddReportData and SaveReportData turn an XML string into a DataTable
 * and queue one field insert per row. Each of these methods creates its own SqlDB, so no database
 * state is shared between calls.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlServerCe;
using Database;

using Utility;

namespace LogicLayer
{
    public class ReportFieldsConfigInfo : BussLogicBase
    {

        public bool Get()
        {
            bool result = false;
            string errstr = "";
            string sqlcmd = StringArray.reportfieldsconfig_get;
            SqlDB mysql = new SqlDB();
            // The bool result says whether the query ran; errstr is passed by ref and whatever the
            // call leaves in it goes to OutParameter on success as well as failure.
            result = mysql.ExecQuerySql(sqlcmd, null, ref errstr, this.bXmlFormat, this.bWithSchema);
            this.OutParameter = errstr;
            return result;
        }

        public bool IsExistModelName(string reportname)
        {

            string errstr = "";
            // Single quotes are doubled before the name is formatted into the statement text, so
            // O'Brien becomes O''Brien; a null name is passed to string.Format as null, which it
            // renders as an empty string.
            string sqlcmd = string.Format(StringArray.reportfieldsconfig_exist_where_name, reportname == null ? null : reportname.Replace("'", "''"));
            SqlDB mysql = new SqlDB();
            DataTable dt = mysql.ExecQuerySqlLocal(sqlcmd, null, ref errstr);
            // A null table and an empty table both give false, so a failed query cannot be told
            // apart from a missing name, and errstr is dropped.
            if(dt != null && dt.Rows.Count >= 1)
            {
                return true;
            }
            return false;
        }

        public bool GetSaleReportList()
        {
            bool result = false;
            string errstr = "";
            string sqlcmd = StringArray.salebill_report_list;
            SqlDB mysql = new SqlDB();
            // Same pattern as Get, with no parameters; the caller reads the outcome from the
            // return value and OutParameter.
            result = mysql.ExecQuerySql(sqlcmd, null, ref errstr, this.bXmlFormat, this.bWithSchema);
            this.OutParameter = errstr;
            return result;
        }

        public bool SetDefaultSaleBill(string reportname)
        {
            try
            {
                SqlDB mysql = new SqlDB();
                // The parameterless statement is queued first and the one filtered by name second,
                // so they run in that order inside the single ExecSQLTran call below.
                string sqlcmd = StringArray.salebill_report_default_all;
                mysql.AddSQL(sqlcmd,null);
                sqlcmd = StringArray.salebill_report_default;
                SqlCeParameter[] plist = { new SqlCeParameter(StringArray.param_name, reportname) };
                mysql.AddSQL(sqlcmd, plist);

                string errstr = "";
                // OutParameter is written only when the batch fails; on success it keeps whatever
                // value it had before.
                bool result = mysql.ExecSQLTran(ref errstr);
                if (result == false)
                {
                    this.OutParameter = errstr;
                }
                return result;
            }
            catch (Exception ex)
            {
                // An exception gives false without touching OutParameter, so the caller gets no
                // message in this path.
                return false;
            }
        }

        public bool GetSaleReportData(string name)
        {
            bool result = false;
            string errstr = "";
            string sqlcmd = StringArray.salebill_report_config;
            // Here the name goes in as a SqlCeParameter rather than being formatted into the SQL
            // text, so no quote doubling is needed.
            SqlCeParameter[] plist = { new SqlCeParameter(StringArray.param_name, name) };
 
            SqlDB mysql = new SqlDB();
            result = mysql.ExecQuerySql(sqlcmd, plist, ref errstr, this.bXmlFormat, this.bWithSchema);
            this.OutParameter = errstr;
            return result;
        }

        public bool GetSaleReportFields(string  name)
        {
            bool result = false;
            string errstr = "";
            string sqlcmd = StringArray.salebill_report_fieldsconfig_get_bymodelname;
            SqlCeParameter[] plist = { new SqlCeParameter(StringArray.param_name, name) };
 
            SqlDB mysql = new SqlDB();
            result = mysql.ExecQuerySql(sqlcmd, plist, ref errstr, this.bXmlFormat, this.bWithSchema);
            this.OutParameter = errstr;
            return result;
        }

        //新建报表
        public bool AddReportData(string name,string type,string isSys,string reportdata,string fieds)
        {
            try
            {
                SqlDB mysql = new SqlDB();
                string sqlcmd = StringArray.salebill_report_insert;
                // type and isSys arrive as strings and are converted with StringConvert.str2int32
                // before binding; name and reportdata are bound as given.
                SqlCeParameter[] plist = {  
                                            new SqlCeParameter(StringArray.param_name, name),
                                            new SqlCeParameter(StringArray.param_reportdata, reportdata),   
                                            new SqlCeParameter(StringArray.param_type,StringConvert.str2int32(type)),   
                                            new SqlCeParameter(StringArray.param_issys,StringConvert.str2int32(isSys)),   
                                      };
                mysql.AddSQL(sqlcmd, plist);

                // fieds is XML that XMLDataSetConverter turns into a table; if it yields null or
                // no rows, only the report insert is queued and the report is saved with no field
                // rows.
                DataTable dt = XMLDataSetConverter.XMLToDataTable(fieds);
                if (dt != null && dt.Rows.Count > 0)
                {
                    sqlcmd = StringArray.salebill_report_fieldsconfig_insert;
                    foreach (DataRow dr in dt.Rows)
                    {
                        SqlCeParameter[] plist1 = { new SqlCeParameter(StringArray.param_name, name),
                                                  new SqlCeParameter(StringArray.param_fieldtype,StringConvert.str2int32(dr[StringArray.reportfieldstype_field].ToString())), 
                                                  new SqlCeParameter(StringArray.param_fieldname,dr[StringArray.reportfieldstype_name].ToString()), 
                                                  new SqlCeParameter(StringArray.param_fieldwidth,dr[StringArray.reportfieldstype_width].ToString()), 
                                                  new SqlCeParameter(StringArray.param_fieldpricefieldname,dt.Columns.Contains(StringArray.reportfieldstype_priceFieldName) ? dr[StringArray.reportfieldstype_priceFieldName]:"")};
                        mysql.AddSQL(sqlcmd, plist1);
                    }
                }

                string errstr = "";
                // The report insert and every field insert run in one ExecSQLTran call, in the
                // order they were queued.
                bool result = mysql.ExecSQLTran(ref errstr);
                if (result == false)
                {
                    this.OutParameter = errstr;
                }
                return result;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        public bool UpdateReportConfig(string reportname, string strXmlReportConfig)
        {
             try
            {
                Xml2Map reportconfig = new Xml2Map();
                // The XML holds the page settings; each value is read by key and turned into a
                // string, and any exception while parsing or reading ends in the catch below with
                // its message in the out value.
                reportconfig.FromXml(strXmlReportConfig);
                string name = reportconfig.GetValue(PreProcPrintReportStandardConfig.report_config_name).ToString() ;
                string top = reportconfig.GetValue(PreProcPrintReportStandardConfig.report_config_top).ToString();
                string bottom = reportconfig.GetValue(PreProcPrintReportStandardConfig.report_config_bottom).ToString() ;
                string left = reportconfig.GetValue(PreProcPrintReportStandardConfig.report_config_left).ToString() ;
                string width = reportconfig.GetValue(StringArray.reportdataconfig_width).ToString() ;
                string height = reportconfig.GetValue(StringArray.reportdataconfig_height).ToString() ;
                // Orientation is the only setting converted to a number, a byte via str2int8; top,
                // bottom, left, width and height are bound as strings.
                byte orientation = StringConvert.str2int8(reportconfig.GetValue(StringArray.flag_orientation).ToString());
                string sqlcmd = StringArray.reportconfig_update;  
                SqlCeParameter[] plist = { 
                                             new SqlCeParameter(StringArray.param_reportname,reportname),
                                             new SqlCeParameter(StringArray.param_name,name), 
                                             new SqlCeParameter(StringArray.param_top,top), 
                                             new SqlCeParameter(StringArray.param_left,left),
                                             new SqlCeParameter(StringArray.param_bottom,bottom),   
                                             new SqlCeParameter(StringArray.param_width,width),   
                                             new SqlCeParameter(StringArray.param_height,height),   
                                             new SqlCeParameter(StringArray.param_orientation,orientation), 
                                         };

                SqlDB mysql = new SqlDB();
                int recount;
                string errstr = "";
                recount = mysql.ExecNonQuerySql(sqlcmd, plist, ref errstr);
                // A count of zero or less is treated as failure, so an update that matches no row
                // returns false with errstr as the out value.
                if (recount <= 0)
                {
                    this.SetOutValue(errstr);
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                // Unlike the other write methods here, this one reports the exception message
                // through SetOutValue.
                this.SetOutValue(ex.Message);
                return false;
            }

        }

        //保存已有报表
        public bool SaveReportData(string name, string reportdata, string fieds)
        {
            try
            {
                SqlDB mysql = new SqlDB();
                string sqlcmd = StringArray.salebill_report_update;
                SqlCeParameter[] plist = { 
                                            new SqlCeParameter(StringArray.param_name,name), 
                                            new SqlCeParameter(StringArray.param_reportdata,reportdata),  
                                          };
                mysql.AddSQL(sqlcmd, plist);
                
                // Field rows for the name are deleted after the report update and before the new
                // inserts, so the saved field list is rebuilt from the XML each time.
                sqlcmd = StringArray.salebill_report_fieldsconfig_delete;
                SqlCeParameter[] plist1 = { 
                                            new SqlCeParameter(StringArray.param_name,name),                                                 
                                          };
                mysql.AddSQL(sqlcmd, plist1);

                DataTable dt = XMLDataSetConverter.XMLToDataTable(fieds);
                // When the XML gives no rows, the delete above still runs, so the report is left
                // with no field rows.
                if (dt != null && dt.Rows.Count > 0)
                {
                    sqlcmd = StringArray.salebill_report_fieldsconfig_insert;
                    foreach (DataRow dr in dt.Rows)
                    {
                        SqlCeParameter[] plist2 = { new SqlCeParameter(StringArray.param_name, name),
                                                  new SqlCeParameter(StringArray.param_fieldtype,StringConvert.str2int32(dr[StringArray.reportfieldstype_field].ToString())), 
                                                  new SqlCeParameter(StringArray.param_fieldname,dr[StringArray.reportfieldstype_name].ToString()), 
                                                  new SqlCeParameter(StringArray.param_fieldwidth,dr[StringArray.reportfieldstype_width].ToString()), 
                                                  new SqlCeParameter(StringArray.param_fieldpricefieldname,dt.Columns.Contains(StringArray.reportfieldstype_priceFieldName) ? dr[StringArray.reportfieldstype_priceFieldName]:"")};
                        mysql.AddSQL(sqlcmd, plist2);
                    }
                }

                string errstr = "";
                // Update, delete and inserts all go through this one ExecSQLTran call.
                bool result = mysql.ExecSQLTran(ref errstr);
                if (result == false)
                {
                    this.OutParameter = errstr;
                }
                return result;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        public bool DeleteReport(string name)
        {
            try
            {
                SqlDB mysql = new SqlDB();
                string sqlcmd = StringArray.salebill_report_delete;
                SqlCeParameter[] plist = { 
                                            new SqlCeParameter(StringArray.param_name,name),  
                                          };
                mysql.AddSQL(sqlcmd, plist);
                
                sqlcmd = StringArray.salebill_report_fieldsconfig_delete;               
                // The same one-element parameter array, holding only the name, is reused for the
                // second statement.
                mysql.AddSQL(sqlcmd, plist);
               
                string errstr = "";
                bool result = mysql.ExecSQLTran(ref errstr);
                if (result == false)
                {
                    this.OutParameter = errstr;
                }
                return result;
            }
            catch (Exception ex)
            {
                return false;
            }
        }
    }
}
