/*
 * Handles stock-count records and the temporary data around a count. It saves record rows from XML
 * into SaleCheckRecordSet, clears the temporary count tables, prepares stock snapshots before a
 * new count, and runs reports over SaleCheckDataShow and SaleCheckRangeSet. Methods that write
 * queue their statements on one SqlDB and commit them in a single ExecSQLTran call, so a failing
 * statement keeps the whole batch from applying. Report methods take their filter from
 * ConditionHelper.GetParameters, which returns both parameters and clause text appended to fixed
 * SQL. Results and error text go back through the inherited OutParameter, and the bool return
 * reports success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Database;
using Utility;
using System.Data.SqlServerCe;
using System.Data;

namespace LogicLayer
{
    /// <summary>
    /// 盘点历史
    /// </summary>
    public class CheckRecordInfo : BussLogicBase
    {
        public CheckRecordInfo() { }
        /// <summary>
        /// Passes both output-format strings on to BussLogicBase; the parameterless constructor
        /// leaves them to the base's own defaults.
        /// </summary>
        public CheckRecordInfo(string bXmlFormat, string bWithSchema) : base (bXmlFormat,bWithSchema)
        { 

        }

        /// <summary>
        /// 保存盘点选区数据
        /// </summary>
        /// <param name="xmlDatas">盘点区域</param>
        /// <returns></returns>
        public bool SaveRangeRecordDatas(string xmlDatas)
        {
            // A null table counts as success and touches no table.
            DataTable dataTable = XMLDataSetConverter.XMLToDataTable(xmlDatas);
            if (dataTable == null)
            {
                return true;//如果数据为空，则认为成功
            }

            try
            {
                var sqlDB = new SqlDB();

                #region 插入新盘点记录
                string strSql = "";
                // Each row becomes one INSERT with nothing deleted first, so saving the same XML
                // twice stores the rows twice.
                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    List<SqlCeParameter> list = new List<SqlCeParameter>();

                    string strField = "";
                    string strValue = "";
                    DataRow row = dataTable.Rows[i];
                    for (int j = 0; j < dataTable.Columns.Count; j++)
                    {
                        DataColumn column = dataTable.Columns[j];
                        string strFieldValue = row[j].ToString();

                        if (!string.IsNullOrEmpty(strFieldValue))
                        {
                            string parName = "@p" + j;
                            strField = strField + "," + QuoteIdentifier(column.ColumnName);
                            strValue = strValue + "," + parName;
                            // These four columns are sent as integers and every other non-empty
                            // value as text; the names are matched case-sensitively.
                            if ( column.ColumnName.Equals("ID") || column.ColumnName.Equals("BillID") || column.ColumnName.Equals("Serial") || column.ColumnName.Equals("CheckTmpID") )
                            {
                                list.Add(new SqlCeParameter(parName, StringConvert.str2int32(strFieldValue)));
                            }
                            else
                            {
                                list.Add(new SqlCeParameter(parName, strFieldValue));
                            }
                        }
                    }

                    // A row with no non-empty cell returns false before ExecSQLTran, so no row
                    // from this call is stored.
                    if (string.IsNullOrEmpty(strField) || string.IsNullOrEmpty(strValue))
                        return false;

                    // This drops the leading comma, as CheckRangeSet.SaveRangeDatas does.
                    strField = strField.Substring(1);
                    strValue = strValue.Substring(1);

                    strSql = string.Format(@"INSERT INTO [SaleCheckRecordSet]( {0} ) VALUES ( {1} )", strField, strValue);
                    SqlCeParameter[] pars = list.ToArray();
                    sqlDB.AddSQL(strSql, pars);
                }
                #endregion

                string sErrMsg = "";
                // All inserts share one transaction, so a failing row keeps every row of the call
                // from being stored.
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
            return "[" + name.Replace("]", "]]") + "]";
        }

        /// <summary>
        /// 获取盘点记录的柜台列表
        /// </summary>
        /// <returns></returns>
        public bool GetCheckDetailShopcodeList()
        { 
            // An empty filter makes the overload below list every shop code.
            return GetCheckDetailShopcodeList("");
        }

        /// <summary>
        /// 获取盘点记录的柜台列表
        /// </summary>
        /// <returns></returns>
        public bool GetCheckDetailShopcodeList(string strQueryShop)
        {
            bool ret = false;
            string outS = "";
            string strSql = @"SELECT DISTINCT(ShopCode)  FROM [SaleCheckRecordSet]";
            SqlCeParameter[] pars = null;
            // With a null or empty shop code there is no WHERE clause and no parameter, so every
            // distinct shop code in the records is returned.
            if (!string.IsNullOrEmpty(strQueryShop))
            {
                strSql = strSql + " WHERE (ShopCode = @ShopCode) ";
                pars = new SqlCeParameter[1];
                pars[0] = new SqlCeParameter("@ShopCode", strQueryShop);
            }

            SqlDB sqlDB = new SqlDB();
            ret = sqlDB.ExecQuerySql(strSql, pars, ref outS, bXmlFormat, bWithSchema);
            OutParameter = outS;
            return ret;
        }

        /// <summary>
        /// 根据柜台编码获取盘点数据
        /// </summary>
        /// <param name="shopcode">柜台编码</param>
        /// <returns>盘点历史记录</returns>
        public bool GetCheckDetailSet(string shopcode)
        {
            bool ret = false;
            string outS = "";
            string strSql = @"SELECT *  FROM [SaleCheckRecordSet] ";
            SqlCeParameter[] pars = null;

            // A null or empty shop code returns all record rows.
            if (!string.IsNullOrEmpty(shopcode))
            {
                strSql = strSql + @" WHERE (ShopCode = @ShopCode)";
                pars = new SqlCeParameter[1] { new SqlCeParameter("@ShopCode", shopcode) };
            }
            SqlDB sqlDB = new SqlDB();
            ret = sqlDB.ExecQuerySql(strSql, pars, ref outS, bXmlFormat, bWithSchema);
            OutParameter = outS;
            return ret;
        }

        /// <summary>
        /// 清除所有盘点缓存数据
        /// </summary>
        /// <returns></returns>
        public bool ClearAll() 
        {
            try
            {
                // Both deletes go into one transaction, so either both tables are emptied or
                // neither is; SaleCheckRecordSet is not touched.
                SqlDB sqlDB = new SqlDB();

                #region 清除盘点临时表
                string strSql = string.Format(@"DELETE FROM [CheckTemp] ");
                sqlDB.AddSQL(strSql, null);
                #endregion

                #region 清除盘点选区设置
                strSql = string.Format(@"DELETE FROM [SaleCheckRangeSet] ");
                sqlDB.AddSQL(strSql, null);
                #endregion

                string sErrMsg = "";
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
        /// PDA请求开始新盘点前，服务器相应的清除临时数据
        /// </summary>
        /// <param name="date">盘点日期</param>
        /// <param name="shopcode">柜台编码</param>
        /// <param name="type">针对区域类型清除不同的旧数据，下标为CheckRangeType枚举类型。0:销售，1:库存，2:其他</param>
        /// <returns></returns>
        public bool CheckReady(string date, string shopcode, string type)
        {
            try
            {
                // With an empty shop code the WHERE text is empty, so the CheckTemp and
                // CheckOldStockTmp deletes clear the whole table; GetShopCodeParameters then
                // returns null, so no unused parameter is sent.
                string strshop = string.IsNullOrEmpty(shopcode) ? "" : string.Format (" WHERE (ShopCode = @ShopCode) ", shopcode);
                string strshop2 = string.IsNullOrEmpty(shopcode) ? "" : string.Format(" WHERE (@ShopCode = ShopCode) ", shopcode);
                string strSql = string.Format(@"DELETE FROM [CheckTemp]{0}", strshop);               
                SqlDB sqlDB = new SqlDB();
                sqlDB.AddSQL(strSql, GetShopCodeParameters(shopcode));

                // This delete always filters on both shop and date, even when shopcode is empty,
                // so only the snapshot for that shop and day is replaced.
                strSql = string.Format(@"DELETE FROM [CheckOldStock] WHERE (ShopCode = @ShopCode) AND (CheckDate = @CheckDate)");
                SqlCeParameter[] pars1 = new SqlCeParameter[] { new SqlCeParameter("@ShopCode", shopcode), new SqlCeParameter("@CheckDate", date) };
                sqlDB.AddSQL(strSql, pars1);

                // CheckOldStockTmp is cleared before one of the copies below refills it, so the
                // later insert into CheckOldStock reads only this call's rows.
                strSql = string.Format(@"DELETE FROM [CheckOldStockTmp]{0}", strshop);
                sqlDB.AddSQL(strSql, GetShopCodeParameters(shopcode));
                
                // Shared head of both copy statements; either a WHERE filter or strshop is
                // appended to it.
                string strCheckOldStockTmp = string.Format(@" INSERT INTO [CheckOldStockTmp]
                                       (ShopCode
                                       ,Stock
                                       ,Cost) SELECT ShopCode,Stock,Cost FROM [vi_Inv] VI ");
                // Keeps an inventory row only when its GoldCode and shop have CheckRangeSet
                // entries differing from the current sale total or stock. For example, a range
                // Sales of 5 against a sale total of 3 gives ABS(2) = 2, which is not 0, so the
                // row is kept, while a range Sales of 0 adds nothing. With no matching
                // CheckRangeSet row, SUM is NULL, NULL <> 0 is not true, and the row is left out.
                string strCheckOldStockTmpSetting = @" WHERE((
SELECT SUM(ABS(CASE WHEN A2.Sales = 0 THEN 0 ELSE A2.Sales - B2.TtlSales END)) AS Sales  FROM [CheckRangeSet] A2 LEFT OUTER JOIN ( SELECT GoldCode, SaleTotal AS TtlSales FROM [vi_SaleDetail] ) B2 
ON A2.GoldCode = B2.GoldCode WHERE A2.GoldCode = VI.GoldCode AND A2.ShopCode = VI.ShopCode
) <>0 OR (
SELECT SUM(ABS(CASE WHEN A2.Stocks = 0 THEN 0 ELSE A2.Stocks - B2.Stocks END)) AS Sales  FROM [CheckRangeSet] A2 LEFT OUTER JOIN ( SELECT GoldCode, Stock AS Stocks FROM [vi_Inv] ) B2 
ON A2.GoldCode = B2.GoldCode WHERE A2.GoldCode = VI.GoldCode AND A2.ShopCode = VI.ShopCode
) <>0) ";
                // The filter above already opens a WHERE, so the shop filter is joined with AND
                // and names VI.ShopCode.
                string strCheckOldStockTmp1 = strCheckOldStockTmp + strCheckOldStockTmpSetting + (string.IsNullOrEmpty(shopcode) ? "" : " AND (VI.ShopCode = @ShopCode) ");
                // Unfiltered copy: all of vi_Inv, or one shop's rows through strshop.
                string strCheckOldStockTmp2 = strCheckOldStockTmp + strshop; 

                // "2" and "3" take the full copy and "1" the filtered copy; for any other type no
                // copy statement text is built. A null type throws, which the catch below turns
                // into false.
                if (type.Equals("2") || type.Equals("3"))                
                    strSql = strCheckOldStockTmp2;
                else if (type.Equals("1") || type.Equals("3"))
                    strSql = strCheckOldStockTmp1;
                else
                    strSql = "";
                sqlDB.AddSQL(strSql, GetShopCodeParameters(shopcode));


                // Runs after the temp table is refilled and after the old snapshot for this shop
                // and date is deleted, so CheckOldStock ends with exactly this copy stamped with
                // @CheckDate.
                strSql = string.Format(@" INSERT INTO [CheckOldStock]
                           (ShopCode
                           ,Stock
                           ,Cost
                           , CheckDate) SELECT ShopCode,Stock,Cost,@CheckDate 
                             FROM [CheckOldStockTmp] 
                             WHERE (ShopCode = @ShopCode) ");
                pars1 = new SqlCeParameter[] { new SqlCeParameter("@ShopCode", shopcode), new SqlCeParameter("@CheckDate", date) };
                sqlDB.AddSQL(strSql, pars1);

                string sErrMsg = "";
                // All deletes and inserts of the preparation run in one transaction, so a failure
                // leaves the earlier snapshot tables as they were.
                bool ret = sqlDB.ExecSQLTran(ref sErrMsg);
                if (!ret)
                    OutParameter = sErrMsg;

                return ret;
            }
            catch (Exception ee)
            {
                // Any exception, including a null type, ends in false and leaves OutParameter
                // unchanged.
                return false;
            }
        }

        /// <summary>
        /// 柜台编码查询参数，柜台编码为空时不需要参数
        /// </summary>
        /// <param name="shopcode">柜台编码</param>
        /// <returns></returns>
        private static SqlCeParameter[] GetShopCodeParameters(string shopcode)
        {
            // Returns null rather than an empty array, so statements without an @ShopCode
            // placeholder get no parameters.
            if (string.IsNullOrEmpty(shopcode))
                return null;
            return new SqlCeParameter[] { new SqlCeParameter("@ShopCode", shopcode) };
        }

        /// <summary>
        /// 获取柜台仓库库存信息
        /// </summary>
        /// <param name="conditions">查询条件：如：柜台编码、商品状态</param>
        /// <returns>库存信息</returns>
        public bool GetWareCheckData(string conditions)
        {
            bool ret = false;
            string outS = "";
            string strParam;
            // strParam receives the clause text that matches the returned parameters; it is
            // appended as given after the table name.
            SqlCeParameter[] pars = ConditionHelper.GetParameters(conditions, out strParam);

            string strSql = @"SELECT * FROM [SaleCheckDataShow] ";
            strSql += strParam;
            SqlDB sqlDB = new SqlDB();
            ret = sqlDB.ExecQuerySql(strSql, pars, ref outS, bXmlFormat, bWithSchema);
            OutParameter = outS; 
            return ret;
        }

        /// <summary>
        /// 获取盘点汇总的库存信息
        /// </summary>
        /// <param name="conditions">查询条件：如：柜台编码、商品状态</param>
        /// <returns>汇总库存账和实盘信息</returns>
        public bool GetCheckDatas(string conditions)
        {
            bool ret = false;
            string outS = "";
            string strParam;
            SqlCeParameter[] pars = ConditionHelper.GetParameters(conditions, out strParam);

            string strSql = @"SELECT GoldCode AS 柜台商品编码
                          ,商品名称
                          ,计量单位
                          ,商品状态
                          ,销售规格
                          ,结算价
                          ,零售价
                          ,库存数量
                          ,盘点数量
                          ,盘盈亏数量	  
                          ,销售数量
                          ,最近入库日期
                          ,条码
                          ,ShopCode AS 柜台编码
                          ,CheckDate AS 盘点日期";
            if (!string.IsNullOrEmpty(strParam))
            {
                strParam = strParam.Replace("ShopCode", "T.ShopCode");
            }
            strSql = strSql + strParam + ") a GROUP BY [柜台商品编码],[商品名称],[计量单位],[商品状态],[销售规格]	,[结算价],[零售价],[库存数量],	[盘点数量],	[盘盈亏数量],[销售数量],[最近入库日期],	[条码], [柜台编码] ,[盘点日期]";

            SqlDB sqlDB = new SqlDB();
            ret = sqlDB.ExecQuerySql(strSql, pars, ref outS, bXmlFormat, bWithSchema);
            OutParameter = outS; 
            return ret;
        }

        /// <summary>
        /// 根据条件获取已盘点的数据
        /// </summary>
        /// <param name="conditon"></param>
        /// <returns></returns>
        public bool GetCheckDataByCondition(string conditon) 
        {
            bool ret = false;
            string outS = "";
            string strParam;
            SqlCeParameter[] pars = ConditionHelper.GetParameters(conditon, out strParam);

            // Source columns are renamed to fixed Chinese display names, so callers read results
            // by those aliases; the table alias T is what the condition rewrite below refers to.
            string strSql = @"SELECT GoldCode AS 柜台商品编码
									,Pdt_Name AS 商品名称
									,Pdt_Unit AS 计量单位
									,Pdt_State AS 商品状态
									,Pdt_Spec AS 销售规格
									,Pdt_Style AS 款式
									,SalesPrice AS 结算价
									,RetailPrice AS 零售价
									,InWareDate AS 最近入库日期
									,Stock AS 库存数量
									,CheckNum AS 盘点数量
									,DiffNum AS 盘盈亏数量
                                    ,Sales AS 销售数量
									,BarCode AS 条码
									,Memo
									,ShopCode AS 柜台编码
									,CheckDate AS 盘点日期
								FROM [SaleCheckDataShow] T
								";
            if (!string.IsNullOrEmpty(strParam))
            {
                // As above, ShopCode in the condition text is prefixed with T., except in the parameter placeholder.
                strParam = strParam.Replace("ShopCode", "T.ShopCode").Replace("@T.ShopCode", "@ShopCode");
            }
            // The condition text is appended straight after the alias T, so it has to begin with
            // its own WHERE.
            strSql = strSql + strParam;
            SqlDB sqlDB = new SqlDB();
            ret = sqlDB.ExecQuerySql(strSql, pars, ref outS, bXmlFormat, bWithSchema);
            OutParameter = outS; 
            return ret;
        }

        /// <summary>
        /// 根据条件获取未盘点数据
        /// </summary>
        /// <param name="conditon"></param>
        /// <returns></returns>
        public bool GetUnCheckDataByCondition(string conditon)
        {
            bool ret = false;
            string outS = "";
            string strParam;
            SqlCeParameter[] pars = ConditionHelper.GetParameters(conditon, out strParam);

            // The outer query has no filter; it returns every row whose GoldCode is not among the
            // GoldCodes matching the condition. For example, if the condition matches GoldCode G1
            // for shop A, G1 rows of every shop are left out.
            string strSql = @"SELECT GoldCode AS 柜台商品编码
									,Pdt_Name AS 商品名称
									,Pdt_Unit AS 计量单位
									,Pdt_State AS 商品状态
									,Pdt_Spec AS 销售规格
									,SalesPrice AS 结算价
									,RetailPrice AS 零售价
									,InWareDate AS 最近入库日期
									,Stock AS 库存数量
									,CheckNum AS 盘点数量
									,DiffNum AS 盘盈亏数量
                                    ,Sales AS 销售数量
									,BarCode AS 条码
									,Memo
									,ShopCode AS 柜台编码
									,CheckDate AS 盘点日期
								FROM [SaleCheckDataShow] WHERE GoldCode NOT IN ( SELECT GoldCode FROM [SaleCheckDataShow] T";
            if (!string.IsNullOrEmpty(strParam))
            {
                strParam = strParam.Replace("ShopCode", "T.ShopCode").Replace("@T.ShopCode", "@ShopCode");
            }
            // The closing parenthesis ends the NOT IN subquery, so the condition is applied only
            // inside it.
            strSql = strSql + strParam + ") ";
            SqlDB sqlDB = new SqlDB();
            ret = sqlDB.ExecQuerySql(strSql, pars, ref outS, bXmlFormat, bWithSchema);
            OutParameter = outS; 
            return ret;
        }

        /// <summary>
        /// 销售盘点调取盘点选区数据
        /// </summary>
        /// <param name="shopcode">柜台编码</param>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <returns></returns>
        public bool GetRangeRecordData(string shopcode, string startTime, string endTime)
        {
            string outS = "";
            // A null or empty shop code adds no WHERE clause, so ranges of every shop are summed.
            string strParam = string.IsNullOrEmpty(shopcode)?"":" WHERE (ShopCode = @ShopCode) ";
            SqlCeParameter pars = null;
            if (!string.IsNullOrEmpty(shopcode))
            {
                pars = new SqlCeParameter("@ShopCode", shopcode);
            }

            // Rows are grouped per RangeName and Flag. Amount uses the row's Amount when IsStock
            // is 2 and otherwise Sales; Cost uses Cost when IsStock is 1 and otherwise Cost times
            // Stocks, e.g. Cost 10 and Stocks 4 give 40; Weight uses Weight when IsStock is 2 and
            // otherwise Weight times Sales. A null in the chosen column falls back to the computed
            // value.
            string strSql = @"SELECT RangeName
                              ,SUM(ISNULL(CASE WHEN IsStock = 2 THEN Amount ELSE NULL END, ISNULL(Sales,0) )) AS Amount
                              ,SUM(ISNULL(CASE WHEN IsStock = 1 THEN Cost ELSE NULL END,ISNULL(Cost,0) * ISNULL(Stocks,0) )) AS Cost
                              ,SUM(ISNULL(CASE WHEN IsStock = 2 THEN Weight ELSE NULL END, ISNULL(Weight,0) * ISNULL(Sales,0) )) AS Weight
                              ,SUM(ISNULL(Stocks,0)) AS Stocks
                              ,SUM(ISNULL(Sales,0)) AS Sales
                              ,Flag
                              FROM [SaleCheckRangeSet]
                              ";
            strSql += strParam;
            strSql += " GROUP BY RangeName,Flag";

            // There is no try block here, so a null or unparsable time string throws to the caller
            // before any query runs.
            DateTime dtStart = DateTime.Parse(startTime);
            DateTime dtEnd = DateTime.Parse(endTime);
            // Both times are sent as "yyyy-MM-dd HH:mm:ss" text built from the parsed values.
            SqlCeParameter[] ss = new SqlCeParameter[] { new SqlCeParameter("@StartTime", dtStart.ToString("yyyy-MM-dd HH:mm:ss")), new SqlCeParameter("@EndTime",dtEnd.ToString("yyyy-MM-dd HH:mm:ss"))   ,pars };

            SqlDB sqlDB = new SqlDB();
           bool  ret = sqlDB.ExecQuerySql(strSql, ss, ref outS, bXmlFormat, bWithSchema);
            OutParameter = outS;
            return ret;
        }

        /// <summary>
        /// 销售盘点调取盘点区域中商品明细
        /// </summary>
        /// <param name="shopcode">柜台编码</param>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <returns></returns>
        public bool GetDetailRecordData(string shopcode, string startTime, string endTime)
        {
            string outS = "";
            string strParam = "";
            SqlCeParameter pars = null;
            if (!string.IsNullOrEmpty(shopcode))
            {
                strParam = " WHERE (ShopCode = @ShopCode) ";
                pars = new SqlCeParameter("@ShopCode", shopcode);
            }

            // Unlike GetRangeRecordData, Amount, Cost and Weight are plain sums per RangeName and
            // Flag with nulls counted as 0, without any IsStock rule.
            string strSql = @"SELECT RangeName
                              ,SUM(ISNULL(Amount,0)) AS Amount
                              ,SUM(ISNULL(Cost,0)) AS Cost
                              ,SUM(ISNULL(Weight,0)) AS Weight
                              ,ISNULL(SUM(ISNULL(Stocks,0)),0) AS Stocks
                              ,ISNULL(SUM(ISNULL(Sales,0)),0) AS Sales
                              ,Flag
                              FROM [SaleCheckRangeSet]
                              ";
            strSql += strParam;
            strSql += " GROUP BY RangeName,Flag";

            // A null or unparsable time string throws to the caller here, since the method has no
            // try block.
            DateTime dtStart = DateTime.Parse(startTime);
            DateTime dtEnd = DateTime.Parse(endTime);
            SqlCeParameter[] ss = new SqlCeParameter[] { new SqlCeParameter("@StartTime", dtStart.ToString("yyyy-MM-dd HH:mm:ss")), new SqlCeParameter("@EndTime", dtEnd.ToString("yyyy-MM-dd HH:mm:ss")), pars };

            SqlDB sqlDB = new SqlDB();
            bool ret = sqlDB.ExecQuerySql(strSql, ss, ref outS, bXmlFormat, bWithSchema);
            OutParameter = outS;
            return ret;
        }

     


    }
}
