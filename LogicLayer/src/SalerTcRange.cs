/*
 * Saves and reads per-shop commission ranges through SqlDB. EditRange turns an XML payload into a
 * DataTable. It queues one statement keyed by shop code and range type, then one statement per row
 * carrying productid and Percent, and runs them all with a single ExecSQLTran call. The two
 * GetRange overloads build their query text with string.Format, inserting the shop code and, in
 * the second overload, the range type, then run it through ExecQuerySql using the inherited
 * bXmlFormat and bWithSchema flags. Error text from each call is written to OutParameter.
 */
using System;
using System.Data;
using Utility;
using Database;
using System.Data.SqlServerCe;


namespace LogicLayer
{
    /// <summary>
    /// 提成范围
    /// </summary>
    public class SalerTcRange : BussLogicBase
    {
        #region 命令方法

        /// <summary>
        /// 修改提成范围
        /// </summary>
        /// <param name="shopcode">门店编码</param>
        /// <param name="rangetype">范围类型</param>
        /// <param name="xmlDatas">范围数据</param>
        /// <returns>是否成功</returns>
        public bool EditRange(string shopcode, int rangetype, string xmlDatas)
        {
            try
            {
                // When the converter yields null, the method returns true with nothing queued or
                // executed.
                DataTable dt = XMLDataSetConverter.XMLToDataTable(xmlDatas);
                if (dt == null) return true;

                SqlDB sqlDB = new SqlDB();

                // This statement is queued before any row statement, so it runs first inside the
                // same transaction; it takes only shopcode and rangetype.
                string sql = Belrinor.UrlModel.DbConstant.E4EOQIVSC85XQPL7FQ;
                SqlCeParameter[] parameterDel = { new SqlCeParameter("@shopcode", shopcode)
                                                ,new SqlCeParameter("@rangetype", rangetype)
                                                };
                sqlDB.AddSQL(sql, parameterDel);

                string productID;
                double dPercent;
                string sqlInsert = Belrinor.UrlModel.DbConstant.E4EOQIVSC85XQPL7FUVFA5  ;
                // The productid and Percent column checks sit inside the loop, so if either column
                // is missing the loop still runs but queues nothing, and only the first statement
                // executes.
                for (int i = 0; i < dt.Rows.Count; i++)
                {                 
 
                        if (dt.Columns.Contains("productid"))
                        {
                            productID = dt.Rows[i]["productid"].ToString();
                            if (dt.Columns.Contains("Percent"))
                            {
                                dPercent = StringConvert.str2double(dt.Rows[i]["Percent"].ToString());
                                // rangetype is narrowed to byte without a checked context, so it
                                // wraps: 256 becomes 0 and 300 becomes 44.
                                SqlCeParameter[] parameterIst = { new SqlCeParameter("@rangetype", (byte)rangetype)
                                                            ,new SqlCeParameter("@productid", productID)
                                                            ,new SqlCeParameter("@Percent", dPercent)
                                                            ,new SqlCeParameter("@shopcode", shopcode)
                                                            };
                                sqlDB.AddSQL(sqlInsert, parameterIst);
                            }

                        }

                }
                string ErrInfo = "";
                // Every queued statement runs in one transaction; on failure the error text is
                // written to OutParameter and false is returned.
                bool bRet = sqlDB.ExecSQLTran(ref ErrInfo);
                if (!bRet)
                    this.OutParameter = ErrInfo;


                return bRet;

            }
            catch (Exception e)
            {
                // Any exception, including one from the XML conversion, returns false without
                // setting OutParameter.
                return false;
            }
        }
        #endregion

        #region 查询

        /// <summary>
        /// 查询提成范围
        /// </summary>
        /// <param name="shopcode">门店编码</param>
        /// <returns>是否成功</returns>
        public bool GetRange(string shopcode)
        {
            bool ret = false;
            string errInfo = "";

            // The shop code is placed straight into the query text with each single quote doubled,
            // so a'b becomes a''b; a null shop code stays null, which string.Format renders as
            // empty text.
            string strQuery = string.Format(Belrinor.UrlModel.DbConstant.E4EOQIVSC85XQPL7V2EC74138rm5PR, shopcode == null ? null : shopcode.Replace("'", "''"));

            SqlDB sqlDB = new SqlDB();
            ret = sqlDB.ExecQuerySql(strQuery, null, ref errInfo, this.bXmlFormat, this.bWithSchema);
            // OutParameter is overwritten on every call, success or failure, with whatever
            // ExecQuerySql left in errInfo.
            this.OutParameter = errInfo;
            return ret;
        }
        #endregion

        #region 按范围类型查询

        /// <summary>
        /// 按范围类型查询提成范围
        /// </summary>
        /// <param name="shopcode">门店编码</param>
        /// <param name="rangetype">范围类型</param>
        /// <returns>是否成功</returns>
        public bool GetRange(string shopcode, int rangetype)
        {
            bool ret = false;
            string errInfo = "";

            // Uses the same quote doubling as the other overload; rangetype becomes the second
            // format argument as plain integer text.
            string strQuery = string.Format(Belrinor.UrlModel.DbConstant.E4EOQIVSC85XQPL7V2EC744N, shopcode == null ? null : shopcode.Replace("'", "''"), rangetype);

            SqlDB sqlDB = new SqlDB();
            ret = sqlDB.ExecQuerySql(strQuery, null, ref errInfo, this.bXmlFormat, this.bWithSchema);
            this.OutParameter = errInfo;
            return ret;
        }
        #endregion
    }
}
