/*
 * Keeps stock-count ranges in the SaleCheckRangeSet table of a SQL Server CE database. Saving
 * turns XML into a DataTable, then queues a delete of the named range plus one parameterized
 * INSERT per row on a single SqlDB, and commits them together through ExecSQLTran. Each read
 * method builds one parameterized query and hands it to ExecQuerySql with the inherited bXmlFormat
 * and bWithSchema settings. Query results or error text go back through the inherited
 * OutParameter, and the bool return only reports success.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using System.Collections.Generic;
using System.Linq;
using Database;
using Utility;

namespace LogicLayer
{
    /// <summary>
    /// 盘点选区
    /// </summary>
    public class CheckRangeSet : BussLogicBase
    {
        /// <summary>
        /// 保存盘点选区数据
        /// </summary>
        /// <param name="rangename">盘点选区名称</param>
        /// <param name="xmlDatas">盘点区域</param>
        /// <returns></returns>
        public bool SaveRangeDatas(string rangename, string xmlDatas)
        {
            // A null table means there is nothing to save, so the method reports success without
            // opening the database.
            DataTable dataTable = XMLDataSetConverter.XMLToDataTable(xmlDatas);
            if (dataTable == null)
            {
                return true;//如果数据为空，则认为成功
            }

            try
            {
                var sqlDB = new SqlDB();

                #region 删除旧盘点选区数据
                // The delete matches RangeName only, so rows of that range name are removed for
                // every shop before the new rows go in.
                string strSql = string.Format(@"DELETE FROM [SaleCheckRangeSet] WHERE [RangeName] = @RangeName");
                SqlCeParameter[] pars = new SqlCeParameter[1] { new SqlCeParameter("@RangeName", rangename) };
                sqlDB.AddSQL(strSql, pars);
                #endregion

                #region 插入新盘点选区
                // Each DataTable row becomes one INSERT whose column list holds only that row's
                // non-empty values, so rows in the same batch may insert different column sets.
                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    List<SqlCeParameter> list = new List<SqlCeParameter>();

                    string strField = "";
                    string strValue = "";
                    DataRow row = dataTable.Rows[i];
                    for (int j = 0; j < dataTable.Columns.Count; j++)
                    {
                        DataColumn column = dataTable.Columns[j];
                        // DBNull.ToString() gives an empty string, so null cells are skipped like
                        // empty ones and the table's own default or NULL applies.
                        string strFieldValue = row[j].ToString();
                        
                        if (!string.IsNullOrEmpty(strFieldValue))
                        {
                            // Parameter names come from the column index, not from a running
                            // count, so skipped columns leave gaps, e.g. columns ID, RangeName,
                            // ShopCode with values "5", "", "S1" give [ID],[ShopCode] and @p0,@p2.
                            string parName = "@p" + j;
                            strField = strField + "," + QuoteIdentifier(column.ColumnName);
                            strValue = strValue + "," + parName;
                            // The name test is case-sensitive; only a column named exactly ID is
                            // sent as an integer, and every other value is sent as text.
                            if (column.ColumnName.Equals("ID"))
                            {
                                list.Add(new SqlCeParameter(parName, StringConvert.str2int32(strFieldValue)));
                            }
                            else
                            {
                                list.Add(new SqlCeParameter(parName, strFieldValue));
                            }
                        }
                    }

                    // A row with no non-empty cell returns false before ExecSQLTran runs, so none
                    // of the queued statements run, including the delete.
                    if (string.IsNullOrEmpty(strField) || string.IsNullOrEmpty(strValue))
                        return false;

                    // Both lists start with a comma, e.g. ",[ID],[ShopCode]", and dropping the
                    // first character gives "[ID],[ShopCode]".
                    strField = strField.Substring(1);
                    strValue = strValue.Substring(1);

                    strSql = string.Format(@"INSERT INTO [SaleCheckRangeSet]( {0} ) VALUES ( {1} )", strField, strValue);
                    SqlCeParameter[] fieldpars = list.ToArray();
                    sqlDB.AddSQL(strSql, fieldpars);
                }
                #endregion

                string sErrMsg = "";
                // The delete and all inserts run in one transaction, so a failed insert leaves the
                // old range rows in place; on failure the error text is passed out through
                // OutParameter.
                bool ret = sqlDB.ExecSQLTran(ref sErrMsg);
                if (!ret)
                    OutParameter = sErrMsg;

                return ret;
            }
            catch (Exception ee)
            {
                // Any exception ends in false and leaves OutParameter unchanged.
                return false;
            }
        }

        /// <summary>
        /// 将列名转为带方括号的标识符
        /// </summary>
        /// <param name="name">列名</param>
        /// <returns></returns>
        private static string QuoteIdentifier(string name)
        {
            // Wraps the name in square brackets and doubles any closing bracket inside it, e.g.
            // a]b becomes [a]]b].
            return "[" + name.Replace("]", "]]") + "]";
        }

        /// <summary>
        /// 删除盘点选区数据
        /// </summary>
        /// <param name="rangename">盘点选区名称</param>
        /// <param name="shopcode">柜台编码</param>
        /// <returns>删除个数 ，0表示不成功</returns>
        public bool DelRangeData(string rangename, string shopcode)
        {
            string sErrMsg = "";
            string strSql = @"DELETE FROM [SaleCheckRangeSet] WHERE (RangeName=@RangeName) AND (ShopCode = @ShopCode)";
            SqlCeParameter[] pars = new SqlCeParameter[2] { new SqlCeParameter("@RangeName", rangename), new SqlCeParameter("@ShopCode", shopcode) };
            SqlDB sqlDB = new SqlDB();
            // Success means at least one row was deleted, so deleting a range that does not exist
            // returns false.
            if (sqlDB.ExecNonQuerySql(strSql, pars, ref sErrMsg) > 0)
                return true;

            OutParameter = sErrMsg;
            return false;
         }

        /// <summary>
        /// 获取盘点选区数据
        /// </summary>
        /// <param name="rangename">盘点选区名称</param>
        /// <param name="shopcode">柜台编码</param>
        /// <returns>盘点选区记录</returns>
        public bool GetRangeData(string rangename, string shopcode)
        {
            bool ret = false;
            string outS = "";
            string strSql = @"SELECT *  FROM [SaleCheckRangeSet] WHERE (RangeName=@RangeName) AND (ShopCode = @ShopCode)";
            SqlCeParameter[] pars = new SqlCeParameter[2] { new SqlCeParameter("@RangeName", rangename), new SqlCeParameter("@ShopCode", shopcode) };

            SqlDB sqlDB = new SqlDB();
            // Returns every column of the range rows for one range name and shop, formatted by the
            // inherited bXmlFormat and bWithSchema settings.
            ret = sqlDB.ExecQuerySql(strSql, pars, ref outS, bXmlFormat, bWithSchema);
            OutParameter = outS;
            return ret;
        }
       
        /// <summary>
        /// 获取柜台的盘点选区名称列表
        /// </summary>
        /// <param name="shopcode"></param>
        /// <returns></returns>
        public bool GetRangeName(string shopcode)
        {
            bool ret = false;
            string outS = "";
            // DISTINCT gives each range name of the shop once, however many rows the range holds.
            string strSql = @"SELECT DISTINCT(RangeName)  FROM [SaleCheckRangeSet] WHERE (ShopCode = @ShopCode)";
            SqlCeParameter[] pars = new SqlCeParameter[1] { new SqlCeParameter("@ShopCode", shopcode) };

            SqlDB sqlDB = new SqlDB();
            ret = sqlDB.ExecQuerySql(strSql, pars, ref outS, bXmlFormat, bWithSchema);
            OutParameter = outS;
            return ret;
        }

        /// <summary>
        /// 获取柜台的盘点选区数量
        /// </summary>
        /// <param name="shopcode"></param>
        /// <param name="type">选区种类，sales:按销售，stock:按库存，none:未选择的差异</param>
        /// <returns></returns>
        public bool GetRangeNums(string shopcode,string type)
        {
            bool ret = false;
            string outS = "";
            string strSql = @"SELECT DISTINCT(RangeName)  FROM [SaleCheckRangeSet] WHERE (ShopCode = @ShopCode)";
            strSql = string.Format(strSql);

            // ISNULL counts a null Stocks or Sales as 0, so these subqueries list only ranges that
            // hold a nonzero value.
            string strStock = string.Format(@"SELECT RangeName FROM [SaleCheckRangeSet] T WHERE IsNull(T.Stocks,0)<>0 And (T.ShopCode = @ShopCode)");
            string strSales = string.Format(@"SELECT RangeName FROM [SaleCheckRangeSet] T WHERE IsNull(T.Sales,0)<>0 And (T.ShopCode = @ShopCode)");

            string conn;
            // The type string is compared case-sensitively. A null type throws before any query is
            // run. "none" and any other type take every range of the shop.
            if (type.Equals("stock")) conn = strSales+" UNION "+strStock;
            else if (type.Equals("none")) conn = strSql;
            else if (type.Equals("sales")) conn = strSales;
            else conn = strSql;


            // The chosen name query becomes a derived table, and the outer query returns the full
            // rows of those ranges; @ShopCode appears in both levels and is filled by the single
            // parameter.
            strSql = string.Format(@"SELECT * from [SaleCheckRangeSet] WHERE RangeName in(SELECT RangeName  FROM ( {0} ) temp ) AND (ShopCode = @ShopCode)",conn);
            SqlCeParameter[] pars = new SqlCeParameter[1] { new SqlCeParameter("@ShopCode", shopcode) };

            SqlDB sqlDB = new SqlDB();
            ret = sqlDB.ExecQuerySql(strSql, pars, ref outS, bXmlFormat, bWithSchema);
            OutParameter = outS;
            return ret;
        }

        
    }
}
