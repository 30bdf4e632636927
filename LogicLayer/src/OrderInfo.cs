/*
 * Order handling for a SQL Server CE store. It turns a delimited header string plus an XML table
 * of order lines into rows in T_orderWare and one row in T_orderMain. It keeps per-shop, per-ware
 * counters in T_ywtjb in step: OrderStockChanged adds to them when lines are created, and
 * StockChanged subtracts the same amounts when an order is cancelled, aborted or partly cancelled.
 * Each write method builds its own Database.SqlDB, queues every statement with AddSQL, and only
 * then runs the whole batch with one ExecSQLTran call. The query methods pass a WHERE fragment or
 * a full SELECT to ExecQuerySql; every method reports error text through OutParameter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlServerCe;
using System.Linq;
using System.Runtime.CompilerServices;
using Utility;

namespace LogicLayer
{
    /// <summary>
    /// Each public method returns true or false, and callers read the error text, or a validation
    /// message, from OutParameter afterwards.
    /// </summary>
    public class OrderInfo : BussLogicBase
    {
        /// <summary>
        /// Queues one increment on the T_ywtjb row matching shopguid and warecode, choosing the
        /// column from the order types; nothing runs until the caller executes sqlDB. StockChanged
        /// is its mirror: for the same arguments it picks the same column and subtracts the same
        /// amount, so a cancel undoes exactly what was added here. If no T_ywtjb row matches the
        /// pair, the update touches no rows.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void OrderStockChanged(ref Database.SqlDB sqlDB, string shopguid, string warecode,
            int OldOrderType, int NewOrderType, int nNum, double fPrice, int OldPriceType)
        {
            // The branches are tried in order, so a line that is old type 0 and new type 1 takes
            // this branch even if another rule would also fit. Example: OldOrderType 0,
            // NewOrderType 1, OldPriceType 1, fPrice 12.5 gives MoneySum4 + 12.5.
            if (OldOrderType == 0 && NewOrderType == 1)
            {
                // With price type 1 the money total grows by the unit price. Any other price type
                // falls through to the count branch below.
                if (OldPriceType == 1)
                {
                    string strSqlMoney = "update T_ywtjb set MoneySum4 = MoneySum4 + @MoneySum where ShopGUID=@ShopGUID and WareCode=@WareCode";
                    SqlCeParameter[] parmMoney = new SqlCeParameter[]
                    { 
                        new SqlCeParameter("ShopGUID",shopguid), 
                        new SqlCeParameter("WareCode",warecode),
                        new SqlCeParameter("MoneySum",fPrice)
                    };
                    sqlDB.AddSQL(strSqlMoney, parmMoney);
                    return;
                }
                // The count branch adds one per order line whatever the quantity, so a line of 5
                // items still gives Num4 + 1.
                string strSqlCredit = "update T_ywtjb set Num4 = Num4 + 1 where ShopGUID=@ShopGUID and WareCode=@WareCode";
                SqlCeParameter[] parmCredit = new SqlCeParameter[]
                { 
                    new SqlCeParameter("ShopGUID",shopguid), 
                    new SqlCeParameter("WareCode",warecode) 
                };
                sqlDB.AddSQL(strSqlCredit, parmCredit);
                return;
            }
            // Checked only after the 0→1 case, so NewOrderType 2 counts here only when that first
            // case did not match. Unlike the other counters, Num3 grows by the line quantity nNum.
            if (NewOrderType == 2)
            {
                //如果是赠送
                string strSqlGift = "update T_ywtjb set Num3 = Num3 + @Num where ShopGUID=@ShopGUID and WareCode=@WareCode";
                SqlCeParameter[] parmGift = new SqlCeParameter[]
                { 
                    new SqlCeParameter("ShopGUID",shopguid), 
                    new SqlCeParameter("WareCode",warecode),
                    new SqlCeParameter("Num",nNum) 
                };
                sqlDB.AddSQL(strSqlGift, parmGift);
                return;
            }
            // Every remaining combination of types lands here and adds one to Num5 per line.
            string strSqlOther = "update T_ywtjb set Num5 = Num5 + 1 where ShopGUID=@ShopGUID and WareCode=@WareCode";
            SqlCeParameter[] parmOther = new SqlCeParameter[]
            { 
                new SqlCeParameter("ShopGUID",shopguid), 
                new SqlCeParameter("WareCode",warecode) 
            };
            sqlDB.AddSQL(strSqlOther, parmOther);
        }
        /// <summary>
        /// Saves a new order. It parses the header fields, turns the XML into a DataTable, then
        /// queues one T_orderWare insert and one T_ywtjb update per row, queues the T_orderMain
        /// insert, and runs the whole batch at the end. Because nothing runs before ExecSQLTran, an
        /// exception while building the batch leaves the database untouched and its message goes to
        /// OutParameter.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Add(string strOderInfo, string strXmlOrderWareInfo)
        {
            try
            {
                //处理头
                string[] oderInfo = StringDealer.ParseStringParam_sx(strOderInfo);
                // Rejects a null parse or a header with fewer than 7 fields, putting the raw input
                // and a message in OutParameter.
                if (oderInfo == null || oderInfo.Length < 7)
                {
                    this.OutParameter = strOderInfo + "传入客户端参数异常";
                    return false;
                }
                //处理体
                DataTable tableOrderWareInfo = XMLDataSetConverter.XMLToDataTable(strXmlOrderWareInfo);
                if (tableOrderWareInfo == null)
                {
                    this.OutParameter = strXmlOrderWareInfo + "传入客户端参数异常";
                    return false;
                }
                //销售订单主题
                string clientGUID = oderInfo[6];
                //订单状态
                byte orderState = StringConvert.str2int8(oderInfo[7]);
                //营业员
                string ysy = oderInfo[8];
                //初始化定义
                string wareCode;//货品编号
                string shopguid;//网店GUID
                int nNum = 1;//销售数量
                double fPrice = 0f;//单价
                int OldOrderType = 0;//原单据的类型
                int NewOrderType = 0;//现有单据的类型
                int OldPriceType = 0;//原单据的价格类型

                //处理主体数据
                Database.SqlDB sqlDB = new Database.SqlDB();
                // Each row is read by its Chinese column names, so the XML must carry those
                // columns. A missing column throws, and the catch below reports the message.
                for (int i = 0; i < tableOrderWareInfo.Rows.Count; i++)
                {
                    shopguid = tableOrderWareInfo.Rows[i]["网店GUID"].ToString();
                    wareCode = tableOrderWareInfo.Rows[i]["货号"].ToString();
                    // The quantity is parsed as a double and then cast to int, which truncates
                    // toward zero: "2.7" becomes 2.
                    nNum = (int)StringConvert.str2double(tableOrderWareInfo.Rows[i]["数量"].ToString());
                    fPrice = StringConvert.str2double(tableOrderWareInfo.Rows[i]["单价"].ToString());
                    OldOrderType = StringConvert.str2int8(tableOrderWareInfo.Rows[i]["原单大类型"].ToString());
                    NewOrderType = StringConvert.str2int8(tableOrderWareInfo.Rows[i]["大类型"].ToString());
                    OldPriceType = StringConvert.str2int8(tableOrderWareInfo.Rows[i]["原单价格类型"].ToString());

                    // Columns take their values by position in the VALUES list, so each column
                    // gets whatever its matching parameter holds. For example, wareName receives
                    // header field 0 through @code, and serialNum receives the row's 货号 through
                    // @WareCode.
                    string strSql = "insert into T_orderWare(orderCode,WareCode,barcodeCode,clientGuid,shopGUID,wareName,shopPrice,epPrice,price,"
                        + "bigType,isReturn,UserCode,serialNum,flag,PFBUY_ENABLE,OldState,OldIsReturn,ReturnNum) "
                        + "values(@orderCode,@ShopGUID,@barcodeCode,@clientGuid,@shopGUID,@code,@shopPrice,@epPrice,@price,"
                        + "@bigType,@isReturn,@UserCode,@WareCode,@flag,@MoneySum,@OldState,@OldIsReturn,@ReturnNum)";
                    // UserCode is i + 1, so order lines are numbered from 1 in table order; the
                    // third row gets 3. The header's field 4 is parsed as a double for shopPrice,
                    // while field 5 is passed as a raw string.
                    SqlCeParameter[] parms = new SqlCeParameter[]
                    { 
                        new SqlCeParameter("orderCode",clientGUID),
                        new SqlCeParameter("ShopGUID",tableOrderWareInfo.Rows[i]["网店GUID"].ToString()),
                        new SqlCeParameter("barcodeCode",tableOrderWareInfo.Rows[i]["条码"].ToString()),
                        new SqlCeParameter("shopGUID",oderInfo[1]),
                        new SqlCeParameter("clientGuid",oderInfo[2]),
                        new SqlCeParameter("shopPrice",StringConvert.str2double(oderInfo[4])),
                        new SqlCeParameter("code",oderInfo[0]),
                        new SqlCeParameter("epPrice",oderInfo[5]),
                        new SqlCeParameter("price",StringConvert.str2double(tableOrderWareInfo.Rows[i]["单价"].ToString())),
                        new SqlCeParameter("bigType",StringConvert.str2double(tableOrderWareInfo.Rows[i]["小计"].ToString())),
                        new SqlCeParameter("isReturn",oderInfo[3]),
                        new SqlCeParameter("UserCode",i+1),
                        new SqlCeParameter("WareCode",tableOrderWareInfo.Rows[i]["货号"].ToString()),
                        new SqlCeParameter("flag",nNum),
                        new SqlCeParameter("MoneySum",fPrice),
                        new SqlCeParameter("OldState",OldOrderType),
                        new SqlCeParameter("OldIsReturn",NewOrderType),
                        new SqlCeParameter("ReturnNum",OldPriceType)
                    };

                    // The insert is queued before the counter update for the same row, so the
                    // batch interleaves insert and update for each line.
                    sqlDB.AddSQL(strSql, parms);

                    // sqlDB is passed by ref, and OrderStockChanged only appends to its queue, so
                    // all statements stay in the one batch run below.
                    OrderStockChanged(ref sqlDB, shopguid, wareCode, OldOrderType, NewOrderType, nNum, fPrice, OldPriceType);
                }

                // T_orderMain is queued after every line, so it is the last statement in the
                // batch.
                string strOrder_Main_sql = "insert into T_orderMain(code,shopGUID, clientGuid, shopName, shopPrice,state,checkDate) "
                    + "values(@code,@shopGUID,@clientGuid,@shopName,@shopPrice,@state,@checkDate)";
                // The same parsed header value goes to both shopPrice and state. Example: header
                // field 4 "300" writes 300 into both columns. The row's shopGUID takes header
                // field 6, clientGuid the byte from field 7, and shopName field 8.
                double init = StringConvert.str2double(oderInfo[4]);
                double init2 = init;
                SqlCeParameter[] parm_main = new SqlCeParameter[]
                { 
                        new SqlCeParameter("code",oderInfo[0]),
                        new SqlCeParameter("shopGUID",clientGUID),
                        new SqlCeParameter("clientGuid",orderState),
                        new SqlCeParameter("shopName",ysy),
                        new SqlCeParameter("shopPrice",init),
                        new SqlCeParameter("state",init2),
                        new SqlCeParameter("checkDate",DateTime.Now)
                };
                sqlDB.AddSQL(strOrder_Main_sql, parm_main);

                // Error is filled by ExecSQLTran only when execution fails, and it is copied to
                // OutParameter only in that case, so a success leaves OutParameter as it was.
                string Error = "";
                // This one call executes everything queued above in queue order.
                bool bResult = sqlDB.ExecSQLTran(ref Error);
                if (!bResult)
                {
                    this.OutParameter = Error;
                }
                return bResult;

            }
            catch (Exception e)
            {
                // Any exception, including one from ExecSQLTran, is turned into a false return
                // with its message in OutParameter.
                this.OutParameter = e.Message;
                return false;
            }
        }
        /// <summary>
        /// Saves an order the way Add does, with the same header handling and T_orderMain row, but
        /// each line also carries carton, classification and pricing columns. It queues no T_ywtjb
        /// updates, so creating an order this way leaves the counters unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool NewOrder(string strOderInfo, string strXmlOrderWareInfo)
        {
            try
            {
                //处理头
                string[] oderInfo = StringDealer.ParseStringParam_sx(strOderInfo);
                if (oderInfo == null || oderInfo.Length < 7)
                {
                    this.OutParameter = strOderInfo + "传入客户端参数异常";
                    return false;
                }
                //处理体
                DataTable tableOrderWareInfo = XMLDataSetConverter.XMLToDataTable(strXmlOrderWareInfo);
                if (tableOrderWareInfo == null)
                {
                    this.OutParameter = strXmlOrderWareInfo + "传入客户端参数异常";
                    return false;
                }
                //销售订单主题
                string clientGUID = oderInfo[6];
                //订单状态
                byte orderState = StringConvert.str2int8(oderInfo[7]);
                //营业员
                string ysy = oderInfo[8];
                //初始化定义
                int nNum = 1;//销售数量
                double fPrice = 0f;//单价

                //处理主体数据
                Database.SqlDB sqlDB = new Database.SqlDB();
                // Every numeric column goes through a StringConvert helper matched to its target
                // type: double for the carton and price values, int32 for the class codes, and
                // int8 for the byte-sized ones.
                for (int i = 0; i < tableOrderWareInfo.Rows.Count; i++)
                {
                    //获取相关数据
                    tableOrderWareInfo.Rows[i]["网店GUID"].ToString();
                    // Truncated toward zero as in Add, so a quantity of "3.9" is stored as 3.
                    nNum = (int)StringConvert.str2double(tableOrderWareInfo.Rows[i]["数量"].ToString());
                    fPrice = StringConvert.str2double(tableOrderWareInfo.Rows[i]["单价"].ToString());
                    // The carton-equivalent quantity stays a double. The units per carton (箱装量) is
                    // parsed to int.
                    double Ctn_Num = StringConvert.str2double(tableOrderWareInfo.Rows[i]["箱等效数量"].ToString());
                    double Box_Num = StringConvert.str2double(tableOrderWareInfo.Rows[i]["箱数"].ToString());
                    int Ctn_Unit = StringConvert.str2int32(tableOrderWareInfo.Rows[i]["箱装量"].ToString());
                    int Big_Type = StringConvert.str2int32(tableOrderWareInfo.Rows[i]["大类"].ToString());
                    int Block = StringConvert.str2int32(tableOrderWareInfo.Rows[i]["区域"].ToString());
                    int Ware_Class = StringConvert.str2int32(tableOrderWareInfo.Rows[i]["品种"].ToString());
                    byte Ware_Sex = StringConvert.str2int8(tableOrderWareInfo.Rows[i]["性别"].ToString());
                    byte Ware_sise = StringConvert.str2int8(tableOrderWareInfo.Rows[i]["尺码"].ToString());
                    byte Ware_class_0 = StringConvert.str2int8(tableOrderWareInfo.Rows[i]["类别"].ToString());
                    byte Ware_Colour = StringConvert.str2int8(tableOrderWareInfo.Rows[i]["colour"].ToString());
                    byte Block2 = StringConvert.str2int8(tableOrderWareInfo.Rows[i]["区域_小类"].ToString());
                    double Ys_Price = StringConvert.str2double(tableOrderWareInfo.Rows[i]["印刷价"].ToString());
                    double Pm_Price = StringConvert.str2double(tableOrderWareInfo.Rows[i]["配码价"].ToString());
                    byte new_Field_in = StringConvert.str2int8(tableOrderWareInfo.Rows[i]["温度"].ToString());
                    // Thirty columns are paired with thirty values by position, so adding or
                    // removing a column means editing the column list, the VALUES list and the
                    // parameter array together.
                    string strSql = "insert into T_orderWare(orderCode,WareCode,barcodeCode,clientGuid,shopGUID,wareName,shopPrice,epPrice,price,"
                        + "bigType,isReturn,UserCode,flag,PFBUY_ENABLE,Ctn_Unit,CtnNum,Box_Num,ext_Field1,ext_Field2,"
                        + "big_Type,block,ware_Class,ware_sex,ware_size,ware_class_0,ware_Colour,block2,ys_price,pm_price,new_Field_in) "
                        + "values(@orderCode,@ShopGUID,@barcodeCode,@clientGuid,@shopGUID,@code,@shopPrice,@epPrice,@price,"
                        + "@bigType,@isReturn,@UserCode,@flag,@MoneySum,@Ctn_Unit,@CtnNum,@Box_Num,@ext_Field1,@ext_Field2,"
                        + "@big_Type,@block,@ware_Class,@ware_sex,@ware_size,@ware_class_0,@ware_Colour,@block2,@ys_price,@pm_price,@new_Field_in)";
                    SqlCeParameter[] parms = new SqlCeParameter[]
                    { 
                        new SqlCeParameter("orderCode",clientGUID),
                        new SqlCeParameter("ShopGUID",tableOrderWareInfo.Rows[i]["网店GUID"].ToString()),
                        new SqlCeParameter("barcodeCode",tableOrderWareInfo.Rows[i]["条码"].ToString()),
                        new SqlCeParameter("shopGUID",oderInfo[1]),
                        new SqlCeParameter("clientGuid",oderInfo[2]),
                        new SqlCeParameter("shopPrice",StringConvert.str2double(oderInfo[4])),
                        new SqlCeParameter("code",oderInfo[0]),
                        new SqlCeParameter("epPrice",oderInfo[5]),
                        new SqlCeParameter("price",StringConvert.str2double(tableOrderWareInfo.Rows[i]["单价"].ToString())),
                        new SqlCeParameter("bigType",StringConvert.str2double(tableOrderWareInfo.Rows[i]["小计"].ToString())),
                        new SqlCeParameter("isReturn",oderInfo[3]),
                        new SqlCeParameter("UserCode",i+1),
                        new SqlCeParameter("flag",nNum),
                        new SqlCeParameter("MoneySum",fPrice),
                        new SqlCeParameter("Ctn_Unit",Ctn_Unit),
                        new SqlCeParameter("CtnNum",Ctn_Num),
                        new SqlCeParameter("Box_Num",Box_Num),
                        new SqlCeParameter("ext_Field1",tableOrderWareInfo.Rows[i]["扩展字段1"].ToString()),
                        new SqlCeParameter("ext_Field2",tableOrderWareInfo.Rows[i]["扩展字段2"].ToString()),
                        new SqlCeParameter("big_Type",Big_Type),
                        new SqlCeParameter("block",Block),
                        new SqlCeParameter("ware_Class",Ware_Class),
                        new SqlCeParameter("ware_sex",Ware_Sex),
                        new SqlCeParameter("ware_size",Ware_sise),
                        new SqlCeParameter("ware_class_0",Ware_class_0),
                        new SqlCeParameter("ware_Colour",Ware_Colour),
                        new SqlCeParameter("block2",Block2),
                        new SqlCeParameter("ys_price",Ys_Price),
                        new SqlCeParameter("pm_price",Pm_Price),
                        new SqlCeParameter("new_Field_in",new_Field_in)
                    };

                    // Only the insert is queued per row. Compare Add, which also queues a counter
                    // update here.
                    sqlDB.AddSQL(strSql, parms);
                }

                // Built exactly as in Add: shopPrice and state both take the parsed header field
                // 4, and checkDate takes the local time when the batch is built.
                string strOrder_Main_sql = "insert into T_orderMain(code,shopGUID, clientGuid, shopName, shopPrice,state,checkDate) "
                    + "values(@code,@shopGUID,@clientGuid,@shopName,@shopPrice,@state,@checkDate)";
                double init = StringConvert.str2double(oderInfo[4]);
                double init2 = init;
                SqlCeParameter[] parm_main = new SqlCeParameter[]
                { 
                        new SqlCeParameter("code",oderInfo[0]),
                        new SqlCeParameter("shopGUID",clientGUID),
                        new SqlCeParameter("clientGuid",orderState),
                        new SqlCeParameter("shopName",ysy),
                        new SqlCeParameter("shopPrice",init),
                        new SqlCeParameter("state",init2),
                        new SqlCeParameter("checkDate",DateTime.Now)
                    };

                sqlDB.AddSQL(strOrder_Main_sql, parm_main);

                string Error = "";
                // Runs every line insert and then the header insert in one call. On failure the
                // error text goes to OutParameter.
                bool bResult = sqlDB.ExecSQLTran(ref Error);
                if (!bResult)
                {
                    this.OutParameter = Error;
                }
                return bResult;

            }
            catch (Exception e)
            {
                this.OutParameter = e.Message;
                return false;
            }
        }

        /// <summary>
        /// Same lookup without a Checker filter; the empty string skips the extra condition.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetByName(string khname)
        {
            return this.GetByName(khname, "");
        }
        /// <summary>
        /// Queries orders in state 0 whose shopGUID is in the comma-separated list khname, each
        /// value bound as its own parameter. With a non-empty strQueryShop, results are also
        /// limited to Checker equal to that value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetByName(string khname, string strQueryShop)
        {
            bool bParamCheckOut = false;//传入参数检验
            string Error = "";
            List<SqlCeParameter> listParms = new List<SqlCeParameter>();
            // BuildInList appends its parameters to listParms as it builds the placeholder text.
            // Example: "A,B" gives "shopGUID in ( @shopGUID_0,@shopGUID_1)".
            string condition = "where state =0 and shopGUID in ( " + BuildInList(khname, "shopGUID", listParms) + ")";
            // Checker is added only for a non-empty strQueryShop; null and "" both skip it.
            if (!string.IsNullOrEmpty(strQueryShop))
            {
                condition += " and Checker=@code";
            }
            listParms.Add(new SqlCeParameter("code", strQueryShop));
            SqlCeParameter[] parms = listParms.ToArray();

            Database.SqlDB oDB = new Database.SqlDB();
            // Only a WHERE fragment is passed, so ExecQuerySql supplies the table being queried.
            // The bXmlFormat and bWithSchema flags decide how it formats the result.
            bParamCheckOut = oDB.ExecQuerySql(condition, parms, ref Error, bXmlFormat, bWithSchema);
            this.OutParameter = Error;
            return bParamCheckOut;
        }
        private static string BuildInList(string list, string prefix, List<SqlCeParameter> parms)
        {
            // A null list is treated as empty, which splits into one empty item, so the result
            // always holds at least one placeholder. Empty items between commas likewise become
            // empty-string parameters.
            string[] items = (list ?? "").Split(',');
            List<string> names = new List<string>();
            for (int i = 0; i < items.Length; i++)
            {
                string item = items[i].Trim();
                // A lone "'" is shorter than 2 characters and is kept as is. Quotes are stripped
                // only when they appear at both ends.
                if (item.Length >= 2 && item.StartsWith("'") && item.EndsWith("'"))
                {
                    item = item.Substring(1, item.Length - 2).Replace("''", "'");
                }
                // Names come from the item's position, so the same value listed twice still gets
                // two distinct parameters.
                string name = prefix + "_" + i;
                names.Add("@" + name);
                parms.Add(new SqlCeParameter(name, item));
            }
            // The returned text holds only the placeholders. The caller must put it inside its own
            // parentheses.
            return string.Join(",", names);
        }
        /// <summary>
        /// Lists state-2 orders without a Checker filter.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool NotGetOrder()
        {
            return this.NotGetOrder("");
        }
        /// <summary>
        /// Queries orders in state 2, optionally limited to one Checker. When no filter is given,
        /// the parameter array stays null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool NotGetOrder(string strQueryShop)
        {
            bool bParamCheckOut = false;//传入参数检验
            string Error = "";
            // The trailing space lets the optional "and Checker=…" clause be appended directly
            // without running the words together.
            string condition = "where state =2 ";
            SqlCeParameter[] parms = null;
            if (!string.IsNullOrEmpty(strQueryShop))
            {
                condition += "and Checker=@QueryShop";
                // The parameter exists only when the clause that names it is added, so the SQL and
                // the parameter array always match.
                parms = new SqlCeParameter[] { new SqlCeParameter("QueryShop", strQueryShop) };
            }
            Database.SqlDB oDB = new Database.SqlDB();
            bParamCheckOut = oDB.ExecQuerySql(condition, parms, ref Error, bXmlFormat, bWithSchema);
            this.OutParameter = Error;
            return bParamCheckOut;
        }
        /// <summary>
        /// Queries every order in state 0 with no further filter, so no parameters are needed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Get()
        {
            bool bParamCheckOut = false;//传入参数检验

            string Error = "";
            // The bare WHERE fragment is completed by ExecQuerySql, as in the other list queries.
            string condition = "where state =0";
            Database.SqlDB oDB = new Database.SqlDB();
            bParamCheckOut = oDB.ExecQuerySql(condition, null, ref Error, bXmlFormat, bWithSchema);
            this.OutParameter = Error;
            return bParamCheckOut;
        }

        /// <summary>
        /// Runs a full joined query of T_orderMain with shop, area and ly names, filtered by a
        /// caller condition and by confirmDate between startTime and endTime. BETWEEN includes both
        /// ends of the range.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetCustomOrderInfo(string condition, string startTime, string endTime)
        {
            bool bParamCheckOut = false;//传入参数检验

            string Error = "";
            // Format argument {1} is never used in the template, so T_yhDetail is written
            // literally. {0}, {2}, {3} and {4} insert T_orderMain, T_shop, T_ly and T_area. The
            // inner joins drop orders with no matching T_yhDetail, T_shop or T_client2 row; area
            // and ly may be null.
            string strSql = string.Format("select {0}.*,{2}.shopName,{3}.lyName,{4}.area from {0}" +
                                            " inner join T_yhDetail on T_yhDetail.shopGUID = {0}.shopGUID" +
                                            " inner join T_shop on T_shop.code = {0}.shopGUID" +
                                            " inner join T_client2 on T_client2.code = T_shop.client" +
                                            " left join  T_area on T_area.code = T_shop.code" +
                                            " left join T_ly on T_ly.id = T_shop.ly", "T_orderMain", "T_yhDetail", "T_shop", "T_ly", "T_area");
            string sql = "";
            // ConditionHelper returns the parameters and, through sql, the matching clause text.
            // An empty clause means the date range must open the WHERE itself.
            SqlCeParameter[] parms = ConditionHelper.GetParameters(condition, out sql);
            // When the helper returns a clause, it is expected to start with its own WHERE, so the
            // date range is joined with "and". Otherwise the date range begins the WHERE.
            if (string.IsNullOrEmpty(sql))
            {
                sql = " where T_orderMain.confirmDate between @StartTime and @EndTime";
            }
            else
            {
                sql += " and T_orderMain.confirmDate between @StartTime and @EndTime";
            }
            List<SqlCeParameter> listParms = new List<SqlCeParameter>();
            if (parms != null)
            {
                listParms.AddRange(parms);
            }
            // A null time is bound as DBNull. BETWEEN with a null bound matches no rows, so both
            // times are needed for any results.
            listParms.Add(new SqlCeParameter("StartTime", (object)startTime ?? DBNull.Value));
            listParms.Add(new SqlCeParameter("EndTime", (object)endTime ?? DBNull.Value));
            strSql += sql;
            Database.SqlDB oDB = new Database.SqlDB();
            bParamCheckOut = oDB.ExecQuerySql(strSql, listParms.ToArray(), ref Error, bXmlFormat, bWithSchema);
            this.OutParameter = Error;
            return bParamCheckOut;

        }

        /// <summary>
        /// Reads every T_orderWare line of orderCode right away through sqlDB and queues a
        /// StockChanged reversal for each, alongside whatever the caller has already queued. It
        /// returns false, with a message in OutParameter, when the query fails or finds no lines,
        /// so an order with no lines cannot be cancelled through it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool UnStockChanged(ref Database.SqlDB sqlDB, string orderCode)
        {
            string strSql = "select * from T_orderWare where orderCode = @orderCode";
            SqlCeParameter[] parm = new SqlCeParameter[]
            { 
                new SqlCeParameter("orderCode",orderCode) 
            };

            string strError = "";
            // This read runs immediately, unlike the AddSQL updates, which wait for the caller's
            // ExecSQLTran.
            DataTable oDT = sqlDB.ExecQuerySqlLocal(strSql, parm, ref strError);
            // A null table, meaning the query failed, and an empty one are treated alike.
            if (oDT == null || oDT.Rows.Count == 0)
            {
                OutParameter = "传入参数异常，请检查数据的正确性！！！";
                return false;
            }
            string shopguid;//网店GUID
            string warecode;//货品编号
            int OldOrderType = 0;//原单据的类型
            int NewOrderType = 0;//现有单据的类型
            int nNum = 1;//销售数量
            double fPrice = 0f;//单价
            int OldPriceType = 0;//原单据的价格类型

            // Each line's values are read back from the same Chinese-named columns Add wrote, so
            // the reversal uses the type and price values stored for that line.
            foreach (DataRow dr in oDT.Rows)
            {
                shopguid = dr["网店GUID"].ToString();
                warecode = dr["货号"].ToString();
                nNum = (int)StringConvert.str2double(dr["数量"].ToString());
                // The reversal amount is taken from 单价, the same unit price Add passed when it
                // added the amount.
                fPrice = StringConvert.str2double(dr["单价"].ToString());
                OldOrderType = StringConvert.str2int8(dr["原单大类型"].ToString());
                OldPriceType = StringConvert.str2int8(dr["原单价格类型"].ToString());
                NewOrderType = StringConvert.str2int8(dr["大类型"].ToString());

                // Passes the stored types unchanged, so StockChanged picks the same T_ywtjb column
                // OrderStockChanged picked when the line was added.
                StockChanged(ref sqlDB, shopguid, warecode, OldOrderType, NewOrderType, nNum, fPrice, OldPriceType);
            }
            return true;
        }

        /// <summary>
        /// Queues one decrement on T_ywtjb for the given shop and ware, using the same branch rules
        /// as OrderStockChanged: MoneySum4 minus fPrice, Num4 minus 1, Num3 minus nNum, or Num5
        /// minus 1. The caller decides fPrice, so the amount taken off MoneySum4 depends on which
        /// column the caller read.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void StockChanged(ref Database.SqlDB sqlDB, string shopguid, string warecode,
            int OldOrderType, int NewOrderType, int nNum, double fPrice, int OldPriceType)
        {
            string strSql3;
            SqlCeParameter[] parm3;
            string strSql;
            SqlCeParameter[] parm;

            // Same test order as OrderStockChanged, so NewOrderType 2 counts as a gift only when
            // the old-0/new-1 case did not match.
            if (OldOrderType == 0 && NewOrderType == 1)
            {
                if (OldPriceType == 1)
                {
                    strSql3 =
                        "update T_ywtjb set MoneySum4 = MoneySum4 - @MoneySum where ShopGUID=@ShopGUID and WareCode=@WareCode";
                    parm3 = new SqlCeParameter[]
                    { 
                        new SqlCeParameter("ShopGUID",shopguid), 
                        new SqlCeParameter("WareCode",warecode),
                        new SqlCeParameter("MoneySum",fPrice )
                    };
                    sqlDB.AddSQL(strSql3, parm3);
                }
                else //取消赊销的主题业务
                {
                    // Subtracts one per line, matching the one added per line at creation. The
                    // MoneySum parameter in this array is not used by this statement.
                    strSql = "update T_ywtjb set Num4 = Num4 - 1 where ShopGUID=@ShopGUID and WareCode=@WareCode";
                    parm = new SqlCeParameter[]
                    { 
                        new SqlCeParameter("ShopGUID",shopguid), 
                        new SqlCeParameter("WareCode",warecode),
                        new SqlCeParameter("MoneySum",fPrice )
                    };
                    sqlDB.AddSQL(strSql, parm);
                }
            }
            else if (NewOrderType == 2)
            {
                //如果是赠送
                string strSql4 = "update T_ywtjb set Num3 = Num3 - @Num where ShopGUID=@ShopGUID and WareCode=@WareCode";
                SqlCeParameter[] parm4 = new SqlCeParameter[]
                { 
                    new SqlCeParameter("ShopGUID",shopguid), 
                    new SqlCeParameter("WareCode",warecode),
                    new SqlCeParameter("Num",nNum) 
                };
                sqlDB.AddSQL(strSql4, parm4);
            }
            else
            {
                // The fallback branch takes back the one Num5 count added per line at creation.
                string strSql2 = "update T_ywtjb set Num5 = Num5 - 1 where ShopGUID=@ShopGUID and WareCode=@WareCode";
                SqlCeParameter[] parm2 = new SqlCeParameter[]
                { 
                    new SqlCeParameter("ShopGUID",shopguid), 
                    new SqlCeParameter("WareCode",warecode) 
                };
                sqlDB.AddSQL(strSql2, parm2);
            }
        }

        /// <summary>
        /// Cancels a whole order. It expects at least two fields, the shop GUID and the order code,
        /// queues the T_orderMain state update, then queues the counter reversal for every line,
        /// and runs them together.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CancelOrder(string orderinfo)
        {
            try
            {
                string Error = "";
                string[] orderinfoTemp = StringDealer.ParseStringParam_sx(orderinfo);
                // Fewer than two fields, or a null parse, rejects the call before any statement is
                // queued.
                if (orderinfoTemp == null || orderinfoTemp.Length < 2)
                {
                    this.OutParameter = orderinfo + "传入客户端参数异常";
                    return false;
                }
                string shopguid = orderinfoTemp[0];
                string orderCode = orderinfoTemp[1];

                Database.SqlDB sqlDB = new Database.SqlDB();
                // The update is matched by both shopGUID and code.
                string strSql = "update T_orderMain set state = @state where shopGUID=@shopGUID and code = @orderCode";
                SqlCeParameter[] parms = new SqlCeParameter[]
                { 
                    new SqlCeParameter("shopGUID",shopguid),
                    new SqlCeParameter("orderCode",orderCode) 
                };
                // Queued first, so in the batch the state change comes before the counter
                // reversals.
                sqlDB.AddSQL(strSql, parms);
                //恢复库存量
                if (!UnStockChanged(ref sqlDB, orderCode))
                {
                    // Returns before ExecSQLTran, so the queued state update never runs when no
                    // order lines are found, and OutParameter holds UnStockChanged's message.
                    return false;
                }

                // The state update and all reversals run in this one call.
                bool bResult = sqlDB.ExecSQLTran(ref Error);
                if (!bResult)
                {
                    this.OutParameter = Error;
                }
                return bResult;

            }
            catch (SystemException)
            {
                // Only SystemException is caught, and OutParameter is left untouched, so the
                // caller sees false without an error text.
                return false;
            }
        }
        /// <summary>
        /// Aborts an order with the same steps as CancelOrder: parse shop GUID and order code,
        /// queue the state update, queue the per-line counter reversals, then execute. The only
        /// difference is that sqlDB is created before the header is validated.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AbortOrder(string orderinfo)
        {
            try
            {
                string Error = "";
                Database.SqlDB sqlDB = new Database.SqlDB();
                string[] orderinfoTemp = StringDealer.ParseStringParam_sx(orderinfo);
                if (orderinfoTemp == null || orderinfoTemp.Length < 2)
                {
                    this.OutParameter = orderinfo + "传入客户端参数异常";
                    return false;
                }
                string shopguid = orderinfoTemp[0];
                string orderCode = orderinfoTemp[1];
                string updatesql = "update T_orderMain set state = @state where shopGUID=@shopGUID and code = @orderCode";
                SqlCeParameter[] parms = new SqlCeParameter[]
               { 
                    new SqlCeParameter("shopGUID",shopguid),
                    new SqlCeParameter("orderCode",orderCode) 
                };
                sqlDB.AddSQL(updatesql, parms);

                //更新备货数
                if (!UnStockChanged(ref sqlDB, orderCode))
                {
                    // When no lines are found, the queued update is dropped with sqlDB and nothing
                    // is executed.
                    return false;
                }

                bool bResult = sqlDB.ExecSQLTran(ref Error);
                if (!bResult)
                {
                    this.OutParameter = Error;
                }
                return bResult;

            }
            catch (SystemException)
            {
                return false;
            }

        }

        /// <summary>
        /// Cancels part of an order. For each row of the XML table, it queues a statement and, if
        /// the matching T_orderWare line exists, queues a StockChanged reversal for it. It then
        /// queues a T_orderMain state update limited to rows whose FinishNum equals the third
        /// header field, and runs the batch. The connection opened for the per-row reads is closed
        /// before the batch and again in finally.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool PartCancelOrder(string orderinfo, string strXmlCancelWareInfo)
        {
            // Created outside the try so that finally can close it on every path, including the
            // early returns.
            Database.SqlDB sqldb = new Database.SqlDB();
            try
            {
                //处理头
                string Error = "";
                string[] orderinfoTemp = StringDealer.ParseStringParam_sx(orderinfo);
                // Needs three fields: shop GUID, order code and the FinishNum used in the final
                // update.
                if (orderinfoTemp == null || orderinfoTemp.Length < 3)
                {
                    this.OutParameter = orderinfo + "传入客户端参数异常";
                    return false;
                }
                string shopguid = orderinfoTemp[0];
                string orderCode = orderinfoTemp[1];
                // FinishNum is parsed as a double and later bound as @shopPrice to match the
                // FinishNum column.
                double FinishNum = StringConvert.str2double(orderinfoTemp[2]);
                //处理体
                DataTable tableCancelWareInfos = XMLDataSetConverter.XMLToDataTable(strXmlCancelWareInfo);
                if (tableCancelWareInfos == null)
                {
                    this.OutParameter = strXmlCancelWareInfo + "传入客户端参数异常";
                    return false;
                }
                //更新主表的订单数为0
                string strSql = "update orderMain.FinishNumsum = finishNum where orderCode=@orderCode";
                //事物型的SqlDB
                if (!sqldb.OpenDB(ref Error))
                {
                    // OpenDB must succeed before the loop, which reads through
                    // ExecQuerySqlLocalLong on this same object. On failure nothing is queued or
                    // run.
                    this.OutParameter = Error;
                    return false;
                }
                // Each row names a shop GUID and ware code. That shop GUID is used for the line
                // lookup and the counter update, while the header's shopguid is kept for
                // T_orderMain.
                for (int i = 0; i < tableCancelWareInfos.Rows.Count; i++)
                {
                    string shopguid1 = tableCancelWareInfos.Rows[i]["网店GUID"].ToString();
                    string warecode = tableCancelWareInfos.Rows[i]["货号"].ToString();

                    SqlCeParameter[] parms = new SqlCeParameter[]
                    { 
                        new SqlCeParameter("shopGUID",shopguid),
                        new SqlCeParameter("orderCode",orderCode),
                        new SqlCeParameter("ShopGUID",shopguid1),
                        new SqlCeParameter("WareCode",warecode)
                    };
                    // The same statement text is queued once per row with that row's parameters.
                    sqldb.AddSQL(strSql, parms);
                    //获取基本数据，方便恢复库存量
                    string querysql = "select * from T_orderWare where orderCode=@orderCode and ShopGUID=@ShopGUID and WareCode=@WareCode";
                    SqlCeParameter[] parms_query = new SqlCeParameter[]
                    { 
                        new SqlCeParameter("orderCode",orderCode),
                        new SqlCeParameter("ShopGUID",shopguid1),
                        new SqlCeParameter("WareCode",warecode)
                    };
                    // Runs right away on the connection opened above, while the updates remain
                    // queued.
                    DataTable oDt_temp = sqldb.ExecQuerySqlLocalLong(querysql, parms_query, ref Error);
                    // A row with no matching line queues no reversal. When several lines match,
                    // only the first one is reversed.
                    if (oDt_temp != null && oDt_temp.Rows.Count > 0)
                    {
                        int OldOrderType = StringConvert.str2int8(oDt_temp.Rows[0]["原单大类型"].ToString());
                        int OldPriceType = StringConvert.str2int8(oDt_temp.Rows[0]["原单价格类型"].ToString());
                        int nNum = StringConvert.str2int32(oDt_temp.Rows[0]["数量"].ToString());
                        // fPrice here is the line subtotal (小计), while UnStockChanged uses the
                        // unit price (单价). For an OldPriceType 1 line, MoneySum4 therefore drops
                        // by the subtotal in this path.
                        double fPrice = StringConvert.str2double(oDt_temp.Rows[0]["小计"].ToString());
                        int NewOrderType = StringConvert.str2int8(oDt_temp.Rows[0]["大类型"].ToString());

                        // Queued into the same sqldb as the per-row statements, so all of them run
                        // in the single ExecSQLTran call below.
                        StockChanged(ref sqldb, shopguid1, warecode, OldOrderType, NewOrderType, nNum, fPrice, OldPriceType);

                    }
                }
                // Closes the read connection before the batch is executed. finally calls CloseDB
                // again on every path.
                sqldb.CloseDB();
                // The state change applies only while the stored FinishNum equals the header's
                // FinishNum. If they differ, no row is updated, yet the counter reversals still
                // run.
                string updatesql = "update T_orderMain set state = @state where shopGUID=@shopGUID and code = @orderCode and FinishNum = @shopPrice ";
                SqlCeParameter[] parms_update = new SqlCeParameter[]
               { 
                    new SqlCeParameter("shopGUID",shopguid),
                    new SqlCeParameter("orderCode",orderCode),
                    new SqlCeParameter("shopPrice",FinishNum)
               };
                sqldb.AddSQL(updatesql, parms_update);

                // Executes the per-row statements, the reversals and this update in queue order.
                bool bResult = sqldb.ExecSQLTran(ref Error);
                if (!bResult)
                {
                    this.OutParameter = Error;
                }
                return bResult;

            }
            catch (SystemException)
            {
                return false;
            }
            finally
            {
                // Runs after every return and after the SystemException catch, so the connection
                // is closed even on the validation exits.
                sqldb.CloseDB();
            }

        }
        /// <summary>
        /// Runs a joined T_orderMain query with the shop name added and the caller's condition
        /// appended. Only orders with matching T_yhDetail and T_shop rows are returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetOrderInfo(string condition)
        {
            bool bParamCheckOut = false;//传入参数检验
            string Error = "";
            string strSql = string.Format("select {0}.*,{2}.shopName from {0}" +
                                            " inner join T_yhDetail on T_yhDetail.shopGUID = {0}.shopGUID" +
                                            " inner join T_shop on T_shop.code = {0}.shopGUID" +
                                            " left join T_ly on T_ly.id = T_shop.ly", "T_orderMain", "T_yhDetail", "T_shop", "T_ly");
            string sql = "";
            // The helper turns condition into parameters plus clause text. The text must carry its
            // own WHERE, since it is appended straight after the joins.
            SqlCeParameter[] parms = ConditionHelper.GetParameters(condition, out sql);
            // An empty clause leaves the query unfiltered, returning every joined order.
            strSql += sql;
            Database.SqlDB oDB = new Database.SqlDB();
            bParamCheckOut = oDB.ExecQuerySql(strSql, parms, ref Error, bXmlFormat, bWithSchema);
            this.OutParameter = Error;
            return bParamCheckOut;

        }
    }
}
