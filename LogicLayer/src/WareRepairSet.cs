/*
 * Reads and replaces the rows of a repair-setting table. Both Get overloads run a query from
 * DB_WareRepairSet and return the XML result through OutParameter, shaped by the inherited
 * bXmlFormat and bWithSchema flags. Save turns an XML table into one delete followed by one insert
 * per row, queues them on a single SqlDB and runs them with ExecSQLTran; on failure the error text
 * is left in OutParameter.
 */
using System;
using System.Data.SqlServerCe;
using System.Data;
using Database;
using Utility;


namespace LogicLayer
{
	/// <summary>
	/// 报废参数设置 业务逻辑层
	/// </summary>
	public class WareRepairSet : BussLogicBase
	{
        /// <summary>
        /// 业务逻辑实现
        /// </summary>
        /// <returns></returns>
        public bool Get()
        {
            bool result = false;
            string strOutXml = "";
            string strSql = DB_WareRepairSet.Sql_Get;
            SqlDB db = new SqlDB();
            result = db.ExecQuerySql(strSql, null, ref strOutXml, this.bXmlFormat, this.bWithSchema);

            OutParameter = strOutXml;
            return result;
        }
        /// <summary>
        /// 业务逻辑实现
        /// </summary>
        /// <returns></returns>
        public bool Get(string id)
        {
            bool result = false;
            string strOutXml = "";
            // The id filter is appended straight onto Sql_Get, so that query must end where a
            // WHERE clause may follow. The id value itself is bound as @id rather than spliced
            // into the text.
            string strSql = DB_WareRepairSet.Sql_Get+" where id = @id" ;

            SqlCeParameter[] pars = new SqlCeParameter[]{
				new SqlCeParameter("@id", id),
			};
            
            SqlDB db = new SqlDB();
            result = db.ExecQuerySql(strSql, pars, ref strOutXml, this.bXmlFormat, this.bWithSchema);

            OutParameter = strOutXml;
            return result;
        }

        /// <summary>
        /// 业务逻辑实现:保存
        /// </summary>
        /// <param name="strXmlRepairSetInfo">参数列表XML格式</param>
        /// <returns></returns>
        public bool Save(string strXmlRepairSetInfo)
        {
            try
            {
                DataTable dtRepairSetInfo = XMLDataSetConverter.XMLToDataTable(strXmlRepairSetInfo);
                // A null table means the XML could not be converted, so the caller gets the input
                // echoed back with a format message.
                if (dtRepairSetInfo == null)
                {
                    OutParameter = strXmlRepairSetInfo + "格式不正确";
                    return false;
                }

                SqlDB db = new SqlDB();


                // This delete is queued ahead of the inserts so that the saved rows replace the
                // whole table. With an XML table of zero rows, only the delete is queued and the
                // table ends up empty.
                string strSql = "delete from wWareRepaireSet";
                db.AddSQL(strSql);



                strSql = "insert wWareRepaireSet(id,Wtypename,exprieflag)values(@id,@Wtypename,@exprieflag)";

                for (int i = 0; i < dtRepairSetInfo.Rows.Count; i++)
                {
                    // The id and exprieflag text is converted through the StringConvert helpers
                    // before binding, while Wtypename is bound as plain text.
                    SqlCeParameter[] pars = new SqlCeParameter[]{
                        new SqlCeParameter("@id",               Utility.StringConvert.str2int16(dtRepairSetInfo.Rows[i]["id"].ToString())),
                        new SqlCeParameter("@Wtypename",            dtRepairSetInfo.Rows[i]["Wtypename"].ToString()),
                        new SqlCeParameter("@exprieflag",       Utility.StringConvert.str2int8(dtRepairSetInfo.Rows[i]["exprieflag"].ToString()))
                    };

                    db.AddSQL(strSql, pars);
                }



                string err = "";
                bool yn = db.ExecSQLTran(ref err);
                if (!yn)
                {
                    OutParameter = err;
                }
                return yn;
            }
            catch (Exception) {
                // Any exception, such as a row lacking an id, Wtypename or exprieflag column,
                // returns false and leaves OutParameter as it was.
                return false;
            }
        }
	}
}
