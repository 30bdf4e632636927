/*
 * Builds goods-detail insert statements for stock-in bills and runs filtered goods and sales
 * queries against SQL Server Compact. UpdateBillPriceStatus turns one reference goods row into an
 * inline insert statement, which it hands to the caller's SqlDB without running it.
 * ProductTask_BUpdateDB builds the same insert for imported stock-in. The two query methods split
 * a single parameter string into positional fields and add one condition for each non-empty field,
 * using SqlCe parameters for most values. Each query method runs its query on a new SqlDB and
 * stores the result text in OutParameter.
 */
#define TRACE
using System;
using System.Data;
using Utility;
using Database;
using System.Data.SqlServerCe;

namespace LogicLayer {
    public partial class WareInInfo:BussLogicBase {
        private bool AddWareInInfo_NoStorePricing(ref SqlDB sqlDb, string[] billInfo, DataRow row){
            return true;
        }

        /// <summary>
        /// 添加入库商品明细的插入语句
        /// </summary>
        /// <param name="sqlDb">数据库句柄</param>
        /// <param name="billNo">入库单号</param>
        /// <param name="userId">用户ID</param>
        /// <param name="row">参照商品</param>
        /// <param name="memo">备注</param>
        /// <returns>true执行成功，false执行失败</returns>
        private bool UpdateBillPriceStatus(ref SqlDB sqlDb, string billNo, string userId, DataRow row, string memo){
            // Picks one of two scalings for the amount values: 0 keeps the row's offerAmount and
            // OutPutTheory as they are, and any other value multiplies them by SaleAmount.
            int m_isendprice = 0;
            double m_zc_amount = 0;
            double m_amount = 0;
            // The row must have SaleAmount, IsEndPrice, offerAmount and OutPutTheory columns,
            // because each is read by name and a DataRow indexer throws ArgumentException for a
            // missing column.
            double saleAmount = Utility.StringConvert.str2double(row["SaleAmount"].ToString());
            m_isendprice = Utility.StringConvert.str2int8(row["IsEndPrice"].ToString());
            // When fbJBJbZwOG is 0 or 1, it replaces the row's IsEndPrice value; any other value
            // leaves the row's own flag in effect.
            if (fbJBJbZwOG == 0)
            {
                m_isendprice = 0;
            }
            else if (fbJBJbZwOG == 1)
            {
                m_isendprice = 1;
            }

            // Worked example: with SaleAmount 3, offerAmount 2 and OutPutTheory 5, flag 0 gives
            // m_zc_amount 2 and m_amount 5, while flag 1 gives 6 and 15.
            switch (m_isendprice)
            {
                case 0:
                    m_zc_amount = 1 * Utility.StringConvert.str2double(row["offerAmount"].ToString());
                    m_amount = 1 * Utility.StringConvert.str2double(row["OutPutTheory"].ToString());
                    break;
                default:
                    m_zc_amount = saleAmount * Utility.StringConvert.str2double(row["offerAmount"].ToString());
                    m_amount = saleAmount * Utility.StringConvert.str2double(row["OutPutTheory"].ToString());
                    break;
            }

            // Uses OutPutTheory when the column exists and holds a positive number, and SaleAmount
            // otherwise. For example, OutPutTheory 0 with SaleAmount 4 gives 4.
            double tempamt = 0.000;
            // This check covers only tempamt; the switch above has already read OutPutTheory
            // directly.
            if (row.Table.Columns.Contains("OutPutTheory"))
            {
                if (Utility.StringConvert.str2double(row["OutPutTheory"].ToString()) > 0)
                    tempamt = Utility.StringConvert.str2double(row["OutPutTheory"].ToString());
                else
                    tempamt = Utility.StringConvert.str2double(row["SaleAmount"].ToString());
            }
            else
                tempamt = Utility.StringConvert.str2double(row["SaleAmount"].ToString());
            // Placeholders map as follows: {0} bill number to GoodsUID, {13} memo to ReMark, and
            // {8} to both SaleAmount and SaleAmountFact. The other columns are fixed literals, and
            // VerifyDate takes the server's getdate(). Text values are inlined, so each one must
            // pass through EscapeSqlText first.
            string sql = string.Format("insert into goodslist(GoodsUID,GoodsCode,Name,PurStyle,ReMark,TypeFlag,BClassID,MClassID,SClassID,SaleAmount,XTBarCode," +
                                                          "KTBarCode,SaleAmountFact,Amount,AmountFact,ASum,Diff,VerifyDate,VerifyMan)" +
                                 "Values ('{0}',N'{1}',N'{2}',{3},'{13}',{4},{5},{6},{7},{8},0,0,{8},0,0,0,0,getdate(),0) ",
                                 EscapeSqlText(billNo), EscapeSqlText(row["GoodsCode"]), EscapeSqlText(row["Name"]), Utility.StringConvert.str2int16(row["PurStyle"].ToString()),
                                 Utility.StringConvert.str2int16(row["BClassID"].ToString()), Utility.StringConvert.str2int16(row["MClassID"].ToString()),
                                 Utility.StringConvert.str2int16(row["SClassID"].ToString()),
                                 saleAmount, Utility.StringConvert.str2double(row["SaleAmount"].ToString()),
                                 m_zc_amount, m_amount, EscapeSqlText(userId), tempamt, EscapeSqlText(memo), m_isendprice);
            // The statement has no parameters, so null is passed. The method returns true whatever
            // AddSQL does, so any failure has to surface through sqlDb.
            sqlDb.AddSQL(sql, null);
            return true;
        }

        /// <summary>
        /// 导入入库时写入库商品明细，与UpdateBillPriceStatus相同
        /// </summary>
        private bool ProductTask_BUpdateDB(ref SqlDB sqlDb, string billNo, string userId, DataRow row, string memo)
        {
            // Imported stock-in writes exactly the same goodslist row as UpdateBillPriceStatus, so
            // any change to that insert reaches both paths.
            return UpdateBillPriceStatus(ref sqlDb, billNo, userId, row, memo);
        }

        /// <summary>
        /// Doubles each single quote so that the value stays one SQL string literal when placed
        /// inside '...'. For example, it's becomes it''s. A null value returns null, and
        /// string.Format renders that as an empty string.
        /// </summary>
        private static string EscapeSqlText(object value)
        {
            return value == null ? null : value.ToString().Replace("'", "''");
        }

        /// <summary>
        /// GetSaleWareInfo
        /// </summary>
        /// <param name="strQueryVar">供应商、品名、类型、日期、备注、尾数、开始数量、截止数量、销售开始金额、销售截止金额、库存位置、拼音简写</param>
        /// <returns></returns>
        public bool GetSaleWareInfo(string strQueryVar)
        {
            // strResult collects the query output that ExecQuerySql writes, and it is copied into
            // OutParameter at the end.
            string strResult ;
            bool isHasWhere = false;

            strResult = "";
            isHasWhere = false;

            // Splits the query string into positional fields: supplier, name, type, date, remark,
            // level, quantity from/to, amount from/to, location and short code.
            string[] strParam = Utility.StringDealer.ParseStringParam_sx(strQueryVar);
            // Returning false here guarantees that indexes 0 to 11 exist for all the checks below.
            if (strParam == null || strParam.Length < 12)
                return false;

            string strFields = "N.GoodsUID,N.BillUID,N.GoodsCode,N.Name,N.Brand,N.TagName,N.Size,N.PurStyle,N.PurUnit,N.BRFlag,N.BShopCode,N.CostingMethod,N.BatchInput,N.TemCode01,N.TemScale01,N.TemCode02,N.TemScale02,N.HisOutMoney,N.Inventory,N.SEFlag,N.PackageAmount,N.ReferPrice,N.ReMark,N.SugPrice,N.InGoodsPrice,N.BatchPrice,N.SignMan,N.SignDate,N.InGoodsDate,N.InGoodsTime,N.ContactClient,N.IsArriveDate,N.PayStyle "
+ ",N.HisOutAmount,N.IsEndPrice,N.ClassType,N.PMClassID,N.PMNumber,N.BClassID,N.MClassID,N.SClassID,N.BChange,N.IsUseBarcode,N.UsePOS,N.UsePC,N.IsUseBatch,N.Taxrate,N.MinDisct,N.StoreCode,N.StoreName,N.MaxInventory,N.MinInventory,N.BatchUid,N.FID,N.OutPutRule,N.ProduceNumber,N.IsBatchCode,N.IsNormalCode,N.Level,N.CountAmount,N.QSAmount,N.Length,N.Width,N.Height,N.ReferPrice02,N.MaxPrice,N.SalesExchange,N.IsSnapshot,N.IndexUID,N.RetailPrice,N.WholesalePrice,N.UsedFlag,N.NormalFlag,N.KPAllowedFlag,N.KPMaxDiscRate,N.KPMinDiscountRate,N.KP01,N.KP02,N.KP03,N.KP04,N.KP05,N.KP06,N.ForeignLanguageName,N.ForeignLanguageTag,N.Operator,N.OperatorGID";
            string strTableArea01 =" from Goods as N ";
            
            bool result = false;
            string strSql = "";

            // There are at most 11 parameters: six single filters, two quantity bounds, two amount
            // bounds and the short code. An array the length of strParam (at least 12) therefore
            // always fits. Slots after iTemp stay null.
            System.Data.SqlServerCe.SqlCeParameter[] parms = new System.Data.SqlServerCe.SqlCeParameter[strParam.Length];
            int iTemp = 0;
            strSql = " select " + strFields + strTableArea01;
            

            //供应商
            if (strParam[0].Length > 0)
            {
                // Each filter follows the same pattern: the first active condition opens with
                // where, and later ones join with and, tracked by isHasWhere.
                if (isHasWhere)
                    strSql += " and N.BShopCode=@BShopCode ";
                else
                {
                    isHasWhere = true;
                    strSql += " where N.BShopCode=@BShopCode ";
                }
                parms[iTemp++] = new SqlCeParameter("@BShopCode", strParam[0]);
            }

            //品名
            if (strParam[1].Length > 0)
            {
                if (isHasWhere)
                    strSql += " and N.Name like @Name ";
                else
                {
                    isHasWhere = true;
                    strSql += " where N.Name like @Name ";
                }
                // The name value goes into LIKE as given, so any % or _ wildcards must already be
                // in the caller's text.
                parms[iTemp++] = new SqlCeParameter("@Name", strParam[1]);
            }


            //类型
            if (strParam[2].Length > 0)
            {
                if (isHasWhere)
                    strSql += " and N.PurStyle=@PurStyle ";
                else
                {
                    isHasWhere = true;
                    strSql += " where N.PurStyle=@PurStyle ";
                }
                parms[iTemp++] = new SqlCeParameter("@PurStyle", strParam[2]);
            }

            //日期
            if (strParam[3].Length > 0)
            {
                if (isHasWhere)
                    strSql += " and (N.SignDate=@SignDate) ";
                else
                {
                    isHasWhere = true;
                    strSql += " where (N.SignDate=@SignDate) ";
                }
                parms[iTemp++] = new SqlCeParameter("@SignDate", strParam[3]);
            }

            //备注
            if (strParam[4].Length > 0)
            {
                if (isHasWhere)
                {
                    strSql += " and N.ReMark=@ReMark ";
                }
                else
                {
                    isHasWhere = true;
                    strSql += " where N.ReMark=@ReMark ";
                }
                parms[iTemp++] = new SqlCeParameter("@ReMark", strParam[4]);
            }


            //尾数
            if (strParam[5].Length>0)
            {
                if (isHasWhere)
                    strSql += " and N.Level=@Level ";
                else
                {
                    isHasWhere = true;
                    strSql += " where N.Level=@Level ";
                }
                parms[iTemp++] = new SqlCeParameter("@Level", strParam[5]);
            }

            //开始数量
            if (Utility.StringConvert.str2double(strParam[6])>0 || Utility.StringConvert.str2double(strParam[7])>0)
            {
                // The quantity range is active if either bound is positive. It filters on
                // N.Inventory.
                if (isHasWhere)
                {
                    strSql += " and N.Inventory between @beginnum and @endnum ";
                }
                else
                {
                    isHasWhere = true;
                    strSql += " where N.Inventory between @beginnum and @endnum ";
                }

                parms[iTemp++] = new SqlCeParameter("@beginnum", Utility.StringConvert.str2double(strParam[6]));
                // A missing or non-positive upper bound becomes double.MaxValue. For example, from
                // 10 and to 0 becomes between 10 and MaxValue, an open-ended range.
                parms[iTemp++] = new SqlCeParameter("@endnum", Utility.StringConvert.str2double(strParam[7]) > 0 ? Utility.StringConvert.str2double(strParam[7]) : double.MaxValue);
            }

            //销售开始金额
            if (Utility.StringConvert.str2double(strParam[8]) > 0 || Utility.StringConvert.str2double(strParam[9]) > 0)
            {
                // The amount range compares the product ReferPrice*InGoodsPrice and uses the same
                // open-ended upper bound rule as quantity.
                if (isHasWhere)
                {
                    strSql += " and (N.ReferPrice*N.InGoodsPrice) between @beginmoney and @endmoney ";
                }
                else
                {
                    isHasWhere = true;
                    strSql += " where (N.ReferPrice*N.InGoodsPrice) between @beginmoney and @endmoney ";
                }

                parms[iTemp++] = new SqlCeParameter("@beginmoney", Utility.StringConvert.str2double(strParam[8]));
                parms[iTemp++] = new SqlCeParameter("@endmoney", Utility.StringConvert.str2double(strParam[9]) > 0 ? Utility.StringConvert.str2double(strParam[9]) : double.MaxValue);
            }


            //库存位置
            if (strParam[10].Length > 0)
            {
                string strNum = strParam[10];
                string strNum01 = string.Empty;
                string strNum02 = string.Empty;
                // ExtraNum splits the location text into strNum01 and strNum02. A negative result
                // makes the shop-code check below try its own split instead.
                int result1 = Utility.StringDealer.ExtraNum(strNum, ref strNum01, ref strNum02);

                //判断是不是商店码，有一部分单号是有店码的
                if (result1 < 0 && strNum.Length >= SystemConfignamespace.SystemConfig.shopcode.Length
                    && strNum.Substring(0, SystemConfignamespace.SystemConfig.shopcode.Length) == SystemConfignamespace.SystemConfig.shopcode)
                {
                    strNum02 = SystemConfignamespace.SystemConfig.shopcode;
                    strNum01 = strNum.Substring(SystemConfignamespace.SystemConfig.shopcode.Length);
                }

                if (isHasWhere)
                {
                    // This condition is built inline rather than as a parameter, so both pieces
                    // are escaped. Charindex is 1-based, so =3 requires strNum02 followed by
                    // strNum01 to start at the third character of OutPutRule, ignoring case. For
                    // example, the search text AB123 matches XXAB123.
                    strSql += string.Format(" and charindex(upper('{1}{2}'),Upper(N.OutPutRule))=3 ", EscapeSqlText(strNum), EscapeSqlText(strNum02), EscapeSqlText(strNum01));
                }
                else
                {
                    isHasWhere = true;
                    strSql += string.Format(" where charindex(upper('{1}{2}'),Upper(N.OutPutRule))=3 ", EscapeSqlText(strNum), EscapeSqlText(strNum02), EscapeSqlText(strNum01));
                }
            }

            //拼音简写
            if (strParam[11].Length > 0)
            {
                if (isHasWhere)
                    strSql += " and N.TemCode01=@TemCode01 ";
                else
                {
                    isHasWhere = true;
                    strSql += " where N.TemCode01=@TemCode01 ";
                }

                parms[iTemp++] = new SqlCeParameter("@TemCode01", strParam[11]);
            }

            // Both branches append the same ordering, so results are sorted by GoodsCode whether
            // or not any filter applied.
            if (isHasWhere)
                strSql += " order by N.GoodsCode ";
            else
                strSql += " order by N.GoodsCode ";

            SqlDB sqldb = new SqlDB();
            // bXmlFormat and bWithSchema set the output form. The result string is published
            // through OutParameter, and the bool is returned to the caller.
            result = sqldb.ExecQuerySql(strSql, parms, ref strResult, bXmlFormat, bWithSchema);
            OutParameter = strResult;
            return result;
        }


        /// <summary>
        /// GetSaleWareInfoByBigClass
        /// </summary>
        /// <param name="strQueryVar">供应商、品名、类型、日期、备注、尾数、开始数量、截止数量、销售开始金额、销售截止金额、库存位置、拼音简写、查询方式</param>
        /// <param name="bIncludeAll">是否查询全部数据</param>
        /// <returns></returns>
        public bool GetSaleWareInfoByBigClass(string strQueryVar, bool bIncludeAll = false)
        {
            string strResult;
            bool isHasWhere = false;

            strResult = "";
            isHasWhere = false;

            string[] strParam = Utility.StringDealer.ParseStringParam_sx(strQueryVar);
            // Needs 13 fields. Index 12 is read both as the query type text and, further down, as
            // a numeric class type.
            if (strParam == null || strParam.Length < 13)
                return false;

            bool result = false;
            string strSql;

            SqlDB sqldb = new SqlDB();
            string strQueryType = strParam[12];

            // The monthly mode reads GoodsTradeView and returns at once, without applying any of
            // the filter fields.
            if (strQueryType.Equals("按月"))
            {
                result = false;
                strSql = "select GoodsUID as IOSKUNumber,TradePrice as SalePrice,BarCode as B_BarCode,Quantity as SaleQuantity,TotalSales as SaleMoney,TradeDate as SaleDate,TradeMonth as SaleMonth from GoodsTradeView";
                System.Data.SqlServerCe.SqlCeParameter[] parmsMonth =
                                    new System.Data.SqlServerCe.SqlCeParameter[] {
                                                            new System.Data.SqlServerCe.SqlCeParameter("@TemCode01",strParam[11])
                                                           };
                result = sqldb.ExecQuerySql(strSql, parmsMonth, ref strResult, bXmlFormat, bWithSchema);
                OutParameter = strResult;
                return result;
            }

            // The yearly mode reads YearTradeView with no parameters and also returns before any
            // filtering.
            if (strQueryType.Equals("按年"))
            {
                strSql = "select GoodsUID as IOSKUNumber,TradePrice as SalePrice,BarCode as B_BarCode,Quantity as SaleQuantity,TotalSales as SaleMoney,TradeDate as SaleDate,TradeYear as SaleMonth from YearTradeView";
                System.Data.SqlServerCe.SqlCeParameter[] parmsYear = null;
                result = sqldb.ExecQuerySql(strSql, parmsYear, ref strResult, bXmlFormat, bWithSchema);
                OutParameter = strResult;
                return result;
            }

            strSql = "select N.GoodsUID as IOSKUNumber,N.TradePrice as SalePrice,N.BarCode as B_BarCode,N.Quantity as SaleQuantity,N.TotalSales as SaleMoney," +
                "N.TradeDate as SaleDate,N.TradeYear as SaleMonth,N.Name,N.Brand,N.TagName,N.Size,N.ReMark" +
                        " from GoodsBigClassView_Purview as N ";

            // There are at most 13 parameters: six single filters, up to two quantity bounds, up
            // to two amount bounds, store code, short code and class type. At least 13 slots exist
            // here.
            System.Data.SqlServerCe.SqlCeParameter[] parms = new System.Data.SqlServerCe.SqlCeParameter[strParam.Length];
            int iTemp = 0;
            // The same field that selects the mode is parsed as a number here. Text that is
            // neither mode is converted by str2double and truncated to int, and the result becomes
            // @ClassTypes.
            int iClassType = (int)Utility.StringConvert.str2double(strParam[12]);

            //供应商
            if (strParam[0].Length > 0)
            {
                if (isHasWhere)
                    strSql += " and N.BShopCode=@BShopCode ";
                else
                {
                    isHasWhere = true;
                    strSql += " where N.BShopCode=@BShopCode ";
                }
                parms[iTemp++] = new SqlCeParameter("@BShopCode", strParam[0]);
            }

            //品名
            if (strParam[1].Length > 0)
            {
                if (isHasWhere)
                    strSql += " and N.Name like @Name ";
                else
                {
                    isHasWhere = true;
                    strSql += " where N.Name like @Name ";
                }
                parms[iTemp++] = new SqlCeParameter("@Name", strParam[1]);
            }

            //类型
            if (strParam[2].Length > 0)
            {
                if (isHasWhere)
                    strSql += " and N.PurStyle=@PurStyle ";
                else
                {
                    isHasWhere = true;
                    strSql += " where N.PurStyle=@PurStyle ";
                }
                parms[iTemp++] = new SqlCeParameter("@PurStyle", strParam[2]);
            }

            //日期
            if (strParam[3].Length > 0)
            {
                if (isHasWhere)
                    strSql += " and (N.SignDate=@SignDate) ";
                else
                {
                    isHasWhere = true;
                    strSql += " where (N.SignDate=@SignDate) ";
                }
                parms[iTemp++] = new SqlCeParameter("@SignDate", strParam[3]);
            }

            //备注
            if (strParam[4].Length > 0)
            {
                if (isHasWhere)
                {
                    strSql += " and N.ReMark=@ReMark ";
                }
                else
                {
                    isHasWhere = true;
                    strSql += " where N.ReMark=@ReMark ";
                }
                parms[iTemp++] = new SqlCeParameter("@ReMark", strParam[4]);
            }

            //尾数
            if (strParam[5].Length > 0)
            {
                if (isHasWhere)
                    strSql += " and N.Level=@Level ";
                else
                {
                    isHasWhere = true;
                    strSql += " where N.Level=@Level ";
                }
                parms[iTemp++] = new SqlCeParameter("@Level", strParam[5]);
            }

            double dStart = Utility.StringConvert.str2double(strParam[6]);
            double dEnd = Utility.StringConvert.str2double(strParam[7]);

            //开始数量
            if (dStart > 0 || dEnd > 0)
            {
                if (isHasWhere)
                    strSql += " and ";
                else
                {
                    isHasWhere = true;
                    strSql += " where ";
                }

                // Unlike GetSaleWareInfo, a single positive bound gives a one-sided test. For
                // example, from 5 and to 0 gives Quantity>=5, and from 0 and to 8 gives
                // Quantity<=8. This branch filters on N.Quantity.
                if (dStart > 0 && dEnd > 0)
                {
                    strSql += " N.Quantity between @beginnum and @endnum ";
                    parms[iTemp++] = new SqlCeParameter("@beginnum", dStart);
                    parms[iTemp++] = new SqlCeParameter("@endnum", dEnd);
                }
                else if (dStart > 0)
                {
                    strSql += " N.Quantity>=@beginnum ";
                    parms[iTemp++] = new SqlCeParameter("@beginnum", dStart);
                }
                else if (dEnd > 0)
                {
                    strSql += " N.Quantity<=@endnum ";
                    parms[iTemp++] = new SqlCeParameter("@endnum", dEnd);
                }
            }

            // The amounts are narrowed to float before they are bound, so large values lose
            // precision. For example, 16777217 becomes 16777216.
            float fStart = (float)Utility.StringConvert.str2double(strParam[8]);
            float fEnd = (float)Utility.StringConvert.str2double(strParam[9]);

            //销售开始金额
            if (fStart > 0 || fEnd > 0)
            {
                if (isHasWhere)
                    strSql += " and ";
                else
                {
                    isHasWhere = true;
                    strSql += " where ";
                }

                // This uses the same one-sided rules as quantity, applied to N.TotalSales.
                if (fStart > 0f && fEnd > 0f)
                {
                    strSql += " N.TotalSales between @beginmoney and @endmoney ";
                    parms[iTemp++] = new SqlCeParameter("@beginmoney", fStart);
                    parms[iTemp++] = new SqlCeParameter("@endmoney", fEnd);
                }
                else if (fStart > 0f)
                {
                    strSql += " N.TotalSales>=@beginmoney ";
                    parms[iTemp++] = new SqlCeParameter("@beginmoney", fStart);
                }
                else if (fEnd > 0f)
                {
                    strSql += " N.TotalSales<=@endmoney ";
                    parms[iTemp++] = new SqlCeParameter("@endmoney", fEnd);
                }
            }

            //库存位置
            if (strParam[10].Length > 0)
            {
                if (isHasWhere)
                {
                    // The store code is bound as a parameter. It must appear, ignoring case,
                    // starting at the third character of N.StoreCode.
                    strSql += " and charindex(upper(@StoreCode),Upper(N.StoreCode))=3 ";
                }
                else
                {
                    isHasWhere = true;
                    strSql += " where charindex(upper(@StoreCode),Upper(N.StoreCode))=3 ";
                }
                parms[iTemp++] = new SqlCeParameter("@StoreCode", strParam[10]);
            }

            //拼音简写
            if (strParam[11].Length > 0)
            {
                if (isHasWhere)
                    strSql += " and N.TemCode01=@TemCode01 ";
                else
                {
                    isHasWhere = true;
                    strSql += " where N.TemCode01=@TemCode01 ";
                }

                parms[iTemp++] = new SqlCeParameter("@TemCode01", strParam[11]);
            }

            //商品类型
            if (isHasWhere)
            {
                if (iClassType == 0)
                    strSql += " and N.ClassType=@ClassTypes ";
                else
                    strSql += " and N.ClassType=@ClassTypes ";
            }
            else
            {
                isHasWhere = true;
                if (iClassType == 0)
                    strSql += " where N.ClassType=@ClassTypes ";
                else
                    strSql += " where N.ClassType=@ClassTypes ";
            }
            parms[iTemp++] = new SqlCeParameter("@ClassTypes", iClassType);

            // Every branch appends the same ordering, so bIncludeAll does not change the SQL that
            // is built.
            if (bIncludeAll == false)
            {
                if (isHasWhere)
                    strSql += " order by N.GoodsCode ";
                else
                    strSql += " order by N.GoodsCode ";
            }
            else if (isHasWhere)
                strSql += " order by N.GoodsCode ";
            else
                strSql += " order by N.GoodsCode ";

            // The query runs on the SqlDB created before the mode checks, and the result is
            // exposed through OutParameter in the same way as in the monthly and yearly modes.
            result = sqldb.ExecQuerySql(strSql, parms, ref strResult, bXmlFormat, bWithSchema);
            OutParameter = strResult;
            return result;
        }
    }
}
