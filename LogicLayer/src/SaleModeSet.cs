/*
 * Reads and replaces the whole _Top_SaleModeSet table of class-level price-range discount rules.
 * Both Get methods run a query through Database.SqlDB, ordered by class and then branch, and leave
 * the result text in OutParameter. Save queues a delete of every row plus one insert per XML row
 * and runs them together with ExecSQLTran, so the table is rebuilt entirely from the supplied XML.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using Utility;

namespace LogicLayer
{
    public class SaleModeSet : BussLogicBase
    {
        public bool Get()
        {
            bool flag = false;
            string strMsg = "";
            string strSQL = "Select * From _Top_SaleModeSet Order By Class_Code,branch_Code";
            Database.SqlDB dbo = new Database.SqlDB();
            flag = dbo.ExecQuerySql(strSQL, null, ref strMsg, base.bXmlFormat, base.bWithSchema);
            base.OutParameter = strMsg;
            return flag;
        }

        public bool Get(string salecode)
        {
            bool flag = false;
            string strMsg = "";
            string strSQL = "Select * From _Top_SaleModeSet Where saleCode=@salecode Order By Class_Code,branch_Code";
            SqlCeParameter[] cmdParms = new SqlCeParameter[] { new SqlCeParameter("@salecode", salecode) };
            Database.SqlDB dbo = new Database.SqlDB();
            flag = dbo.ExecQuerySql(strSQL, cmdParms, ref strMsg, base.bXmlFormat, base.bWithSchema);
            base.OutParameter = strMsg;
            return flag;
        }

        public bool Save(string strXmlSaleModeSet)
        {
            try
            {
                Database.SqlDB dbo = new Database.SqlDB();
                DataTable dt = XMLDataSetConverter.XMLToDataTable(strXmlSaleModeSet);
                // When the converter returns null, only the unfiltered delete is queued, so the
                // table ends up empty for every sale code.
                if (dt == null)
                {
                    string strSQL = "Delete from _Top_SaleModeSet";
                    dbo.AddSQL(strSQL, null);
                }
                else
                {
                    string strSQL = "Delete from _Top_SaleModeSet";
                    dbo.AddSQL(strSQL, null);
                    strSQL = "Insert Into _Top_SaleModeSet(Class_Code,saleCode,SalePriceBegin,SalePriceEnd,DiscountMemberType,DiscountScale,DiscountWeight) VALUES(@Class_Code,@salecode,@SalePriceBegin,@SalePriceEnd,@DiscountMemberType,@DiscountScale,@DiscountWeight)";
					int i = 0;
                    while (i < dt.Rows.Count)
                    {
                        // The row columns are read by the upper-case names CLASS_CODE, SALECODE
                        // and so on, so the XML must use those names. Class and member type go
                        // through str2int8, and scale and weight through str2double. Both price
                        // bounds stay as strings.
                        SqlCeParameter[] cmdParms = new SqlCeParameter[] { 
							new SqlCeParameter("@Class_Code", Utility.StringConvert.str2int8(dt.Rows[i]["CLASS_CODE"].ToString())), 
							new SqlCeParameter("@salecode", dt.Rows[i]["SALECODE"].ToString()), 
							new SqlCeParameter("@SalePriceBegin", dt.Rows[i]["SALEPRICEBEGIN"].ToString()), 
							new SqlCeParameter("@SalePriceEnd", dt.Rows[i]["SALEPRICEEND"].ToString()), 
							new SqlCeParameter("@DiscountMemberType", Utility.StringConvert.str2int8(dt.Rows[i]["DISCOUNTMEMBERTYPE"].ToString())), 
							new SqlCeParameter("@DiscountScale", Utility.StringConvert.str2double(dt.Rows[i]["DISCOUNTSCALE"].ToString())), 
							new SqlCeParameter("@DiscountWeight", Utility.StringConvert.str2double(dt.Rows[i]["DISCOUNTWEIGHT"].ToString())) };
                        // A row lacking any of these columns throws before ExecSQLTran, so the
                        // catch returns false and the existing rows stay as they were.
                        dbo.AddSQL(strSQL, cmdParms);
                        i++;
                    }
                }
                string msg = "";
                bool flag = dbo.ExecSQLTran(ref msg);
                // The message from ExecSQLTran reaches OutParameter only when it reports false.
                if (!flag)
                {
                    base.OutParameter = msg;
                }
                return flag;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
