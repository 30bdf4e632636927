/*
 * Reads and writes goods stock data for shops. The query methods build SQL text with
 * SqlCeParameter values, run it through a new Database.SqlDB, and return the success flag, while
 * the result text goes back through the inherited OutParameter. The four Save methods take two
 * inputs: a delimited header string (shop code, input date, operator, bill number) and an XML
 * table of goods rows. For each row they queue one detail insert and at least one stock statement
 * on a single SqlDB, then run the whole queue with one ExecSQLTran call. The in-bill and out-bill
 * savers also open a second SqlDB that counts existing cgoodskc rows, so they can choose between
 * inserting and updating a stock row. On success a Save method puts the bill number in
 * OutParameter, and on failure it puts the error text there or leaves it untouched.
 */
using System;
using Utility;

namespace LogicLayer
{
    /// <summary>
    /// bXmlFormat, bWithSchema and OutParameter are not declared in this class, so they come from
    /// BussLogicBase. The query methods pass the first two unchanged to every ExecQuerySql call.
    /// </summary>
    public class CGoodsIn : BussLogicBase
    {
        /// <summary>
        /// Runs the stored procedure P_GetKCCheck with the goods code and an integer amount. What
        /// the check decides is up to that procedure, and its result reaches the caller as text in
        /// OutParameter.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool CheckcGoodsKc(string cgoodscode, int amount)
        {
            var IsOk = false;
            var ReturnInfo = "";
            var strSql = @"exec P_GetKCCheck @cgoodscode=@cgoodscode,@amount=@amount";
            var paramsSql = new System.Data.SqlServerCe.SqlCeParameter[]
                                {
                                    new System.Data.SqlServerCe.SqlCeParameter("@cgoodscode", cgoodscode),
                                    new System.Data.SqlServerCe.SqlCeParameter("@amount",amount)
                                };

            var sqldb = new Database.SqlDB();

            // ExecQuerySql fills ReturnInfo by reference. Its bool is passed straight back as this
            // method's result, so the caller reads OutParameter whether the call succeeded or not.
            IsOk = sqldb.ExecQuerySql(strSql, paramsSql, ref ReturnInfo, bXmlFormat, bWithSchema);

            OutParameter = ReturnInfo;
            return IsOk;
        }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool GetcGoodsKc(string shopcode, string cgoodscode , string isFilter)
        {
            var IsOk = false;
            var ReturnInfo = "";
            // Exists records whether a WHERE has already been written, so each later condition
            // knows whether to open with where or with and.
            var Exists = false;
            // x counts the slots filled so far, and any slot that is never filled stays null.
            var paramsSql =  new System.Data.SqlServerCe.SqlCeParameter[ 3] ;
            var x = 0;
            var strSql = @"select cgoodscode,shopcode,amount from cgoodskc";
            #region 1019
            // An empty code means all goods. A null cgoodscode or shopcode throws on Length, so
            // callers pass empty strings to skip a filter.
            if (cgoodscode.Length > 0)
            {
                Exists = true;
                strSql += " where cgoodscode=@cgoodscode";
                paramsSql[x++] = new System.Data.SqlServerCe.SqlCeParameter("@cgoodscode", cgoodscode);
            }

            if (shopcode.Length > 0) //如果指定了仓库
            {

                if (Exists)
                    strSql += " and shopcode=@shopcode";

                else
                {
                    Exists = true;
                    strSql += " where shopcode=@shopcode";
                }
                paramsSql[x++] = new System.Data.SqlServerCe.SqlCeParameter("@shopcode", shopcode);
            }
            // Only the exact string 是 turns on the stock filter; any other value, null included,
            // also lists zero and negative amounts. Example: cgoodscode A1, an empty shopcode and
            // 是 produce ...where cgoodscode=@cgoodscode and amount>0 order by cgoodscode, with x
            // ending at 1.
            if (isFilter == "是") //是否过滤掉库存为零的货品
            {
                if (Exists)
                    strSql += " and amount>0";
                else
                {
                    Exists = true;
                    strSql += " where amount>0";
                }
            }
            #endregion
            // The ordering is appended last, after every optional clause, so the where/and chain
            // above must stay ahead of it.
            strSql += " order by cgoodscode";
            var sqldb = new Database.SqlDB();

            IsOk = sqldb.ExecQuerySql(strSql, paramsSql, ref ReturnInfo, bXmlFormat, bWithSchema);

            OutParameter = ReturnInfo;
            return IsOk;
        }

        /// <summary>
        /// 得到报警库存货品
        /// </summary>
        /// <param name="shopcode"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool GetAlarmcGoods(string shopcode)
        {
            var IsOk = false;
            var ReturnInfo = "";

            // Selects stock rows whose amount is below a positive cgoodsalarmcount, joined to
            // cgoods for name, size, color, unit and buymanageset. costprice_allow takes
            // promoprice when it is above zero, otherwise costprice when that is above zero,
            // otherwise 0. Example: promoprice 0 and costprice 12.5 give 12.5.
            string strSql = string.Format(@"	select 
                                                kc.*,
                                                (case when isnull(cpr.promoprice,0) > 0 then cpr.promoprice else (case when isnull(cpr.costprice,0) > 0 then cpr.costprice else 0 end) end) costprice_allow
                                                from (select cgoodskc.cgoodscode,cgoodskc.shopcode,cgoods.cgoodsname,cgoods.cgoodssize,cgoods.color,cgoods.cunit,cgoods.cgoodsalarmcount,
                                                cgoodskc.amount,cgoods.buymanageset from cgoodskc left join cgoods on cgoodskc.cgoodscode=cgoods.cgoodscode
                                                where cgoodsalarmcount>0 and amount<cgoodsalarmcount");
            string strWhere = "";
            System.Data.SqlServerCe.SqlCeParameter[] paramsSql = null;
            // With a null or empty shopcode no shop clause is added and paramsSql stays null, so
            // alarm rows from every shop are selected.
            if (!string.IsNullOrEmpty(shopcode))
            {
                strWhere = @" and cgoodskc.shopcode=@shopcode";
                paramsSql = new System.Data.SqlServerCe.SqlCeParameter[]
                                {
                                    new System.Data.SqlServerCe.SqlCeParameter("@shopcode", shopcode)
                                };
            }
            strSql = strSql + strWhere;

            var sqldb = new Database.SqlDB();
            IsOk = sqldb.ExecQuerySql(strSql, paramsSql, ref ReturnInfo, bXmlFormat, bWithSchema);
            OutParameter = ReturnInfo;
            return IsOk;
        }

        /// <summary>
        /// 获得进货单(拿货单)
        /// </summary>
        /// <param name="shopcode"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool Get(string shopcode)
        {
            var IsOk = false;
            var ReturnInfo = "";

            // Lists the bills of one shop whose comeFrom is 1 or 3, newest inputdate first. The
            // supplyid column is returned under the name supplyname.
            var strSql = @"select billno,supplyid as supplyname,shopcode,checkstate,totalamount,inputdate,operationman,checkman,tempbillno from cGoodsinbill where shopcode =@shopcode and (comeFrom='1' or comefrom = '3')  order by inputdate desc";
            var paramsSql = new System.Data.SqlServerCe.SqlCeParameter[]
                                {
                                    new System.Data.SqlServerCe.SqlCeParameter("@shopcode", shopcode)
                                };

            var sqldb = new Database.SqlDB();

            IsOk = sqldb.ExecQuerySql(strSql, paramsSql, ref ReturnInfo, bXmlFormat, bWithSchema);

            OutParameter = ReturnInfo;
            return IsOk;
        }
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool GetcGoodsInfo(string cgoodscode, string shopcode)
        {
            var IsOk = false;
            var ReturnInfo = "";

            // Reads the cgoods master row for one code, including its costprice, buydate,
            // productedate and amount columns.
            var strSql = @"select cgoodsname,cgoodssize,cgoodscode,cunit,costprice,colorhex,buydate,cgoodsnumber,productedate,amount from cgoods where cgoodscode=@cgoodscode";
            var paramsSql = new System.Data.SqlServerCe.SqlCeParameter[]
                                {
                                    new System.Data.SqlServerCe.SqlCeParameter("@cgoodscode", cgoodscode),
                                    new System.Data.SqlServerCe.SqlCeParameter("@shopcode", shopcode)
                                };

            var sqldb = new Database.SqlDB();

            IsOk = sqldb.ExecQuerySql(strSql, paramsSql, ref ReturnInfo, bXmlFormat, bWithSchema);

            OutParameter = ReturnInfo;
            return IsOk;
        }

        /// <summary>
        /// 查询指定货品在指定店铺里的信息
        /// </summary>
        /// <param name="cgoodscode"></param>
        /// <param name="shopcode"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool Get(string cgoodscode, string shopcode)
        {
            var IsOk = false;
            var ReturnInfo = "";

            string strSql;
            if (!Utility.ValidationRegex.VadidateLetter(cgoodscode))
            {
                strSql = @"select cgoodscode,shopcode,amount from cgoodskc where cgoodscode=@cgoodscode and shopcode= @shopcode";
            }
            else
            {
                strSql = @"select cgoodscode,shopcode,amount from cgoodskc where cgoodscode=@cgoodscode and shopcode= @shopcode";

            }
            // Both codes are bound as parameters, so the cgoodskc row is matched on the exact code
            // and shop pair.
            var paramsSql = new System.Data.SqlServerCe.SqlCeParameter[]
                                {
                                    new System.Data.SqlServerCe.SqlCeParameter("@cgoodscode", cgoodscode),
                                    new System.Data.SqlServerCe.SqlCeParameter("@shopcode", shopcode)
                                };

            var sqldb = new Database.SqlDB();
            IsOk = sqldb.ExecQuerySql(strSql, paramsSql, ref ReturnInfo, bXmlFormat, bWithSchema);

            OutParameter = ReturnInfo;
            return IsOk;
        }
		
        #region 进货单管理

        /// <summary>
        /// 保存进货单
        /// </summary>
        /// <param name="otherParam"></param>
        /// <param name="strXmlcgoodsInfos"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool SavecGoodsInBill(string otherParam, string strXmlcgoodsInfos)
        {
            try
            {

                string billno = "";
                string ArgIn = "";
                string operationMan = "";
                string inputDate = "";
                // otherParam must parse into at least four fields, in this order: shop code, input
                // date, operator name and bill number. Extra fields are ignored, and fewer fields
                // end the call with an error message in OutParameter.
                string[] strSplt = StringDealer.ParseStringParam_sx(otherParam);
                if (strSplt == null || strSplt.Length < 4)
                {
                    OutParameter = "存储进货清单出错。参数不合法：" + otherParam;
                    return false;
                }
                ArgIn =strSplt[0];
                inputDate = strSplt[1];
                operationMan = strSplt[2];                
                // The parsed input date is bound to the detail row's inputdate column, while the
                // raw text itself goes to sysdate.
                DateTime systime = StringConvert.Str2Date(inputDate);
                billno = strSplt[3];
                // Every XML row must supply cgoodscode, amount, gyshl and selsoft, because the
                // loop reads them by name. A missing column makes the DataTable indexer throw
                // ArgumentException, which the SystemException handler turns into a plain false.
                var dt = XMLDataSetConverter.XMLToDataTable(strXmlcgoodsInfos);
                if (dt == null)
                {
                    OutParameter = "存储进货清单出错。数据集不合法：" + strXmlcgoodsInfos;
                    return false;
                }
                // The detail and stock statements are handed to sqlDM with AddSQL, and the
                // collected batch is run by the single ExecSQLTran call after the loop.
                var sqlDM = new Database.SqlDB();
                string strErr = "";
                var db = new Database.SqlDB();
                // db is a separate connection kept open for the whole loop. Its SqlStr holds the
                // count query, and CountNum reruns that query with each row's code and shop
                // parameters.
                string strsql = @"select count(*) from cgoodskc where cgoodscode=@cgoodscode and shopcode=@shopcode"; 
                db.SqlStr = strsql;              
                // If the connection cannot open, the method returns false without touching
                // OutParameter, so the caller still sees whatever text it held before.
                if (!db.OpenDB(ref strErr))
                {

                    return false;
                }
                for (var i = 0; i < dt.Rows.Count; i++)
                {
                    // This loop binds the integer parsed from gyshl both as the cost price and as
                    // the stock quantity change. The detail's realgoodamount comes from the amount
                    // column as a double.
                    var cgoodscode = StringConvert.str2int32(dt.Rows[i]["gyshl"].ToString());                    
                    string sSql1 = @"insert into cgoodsinbillanddetail ( [billno],  [cgoodscode], [realgoodamount], [shopcode], [cgoodscostprice], [goodsOrder],[inputdate],[sysdate],[operationMan],[supplyID])
                    values(@billno,@cgoodscode,@realgoodamount,@shopcode,@cgoodscostprice,@goodsOrder,@inputDate,@systime,@operationMan,@supplyID)";
                    // goodsOrder numbers the rows from 1 in XML order, so the third row gets 3.
                    // supplyID takes the row's selsoft text.
                    var paramsql = new System.Data.SqlServerCe.SqlCeParameter[]
                                   {
                                       new System.Data.SqlServerCe.SqlCeParameter("@billno", billno),
                                       new System.Data.SqlServerCe.SqlCeParameter("@cgoodscode", dt.Rows[i]["cgoodscode"].ToString()),
                                       new System.Data.SqlServerCe.SqlCeParameter("@realgoodamount", StringConvert.str2double(dt.Rows[i]["amount"].ToString())),
                                       new System.Data.SqlServerCe.SqlCeParameter("@shopcode", ArgIn),
                                       new System.Data.SqlServerCe.SqlCeParameter("@cgoodscostprice", cgoodscode),
                                       new System.Data.SqlServerCe.SqlCeParameter("@goodsOrder", i + 1),
									   new System.Data.SqlServerCe.SqlCeParameter("@inputDate", systime),
                                       new System.Data.SqlServerCe.SqlCeParameter("@systime", inputDate),
                                       new System.Data.SqlServerCe.SqlCeParameter("@operationMan", operationMan),
                                       new System.Data.SqlServerCe.SqlCeParameter("@supplyID", dt.Rows[i]["selsoft"].ToString())
                                   };
                    sqlDM.AddSQL(sSql1, paramsql);
                    string amountstr;
                    var paramsql11 = new System.Data.SqlServerCe.SqlCeParameter[]
                                     {
                                         new System.Data.SqlServerCe.SqlCeParameter("@cgoodscode", dt.Rows[i]["cgoodscode"].ToString()),
                                         new System.Data.SqlServerCe.SqlCeParameter("@shopcode", ArgIn)
                                     };
                    // The count reads the table before any queued statement has run. So if a code
                    // has no stock row in this shop and appears in two XML rows, each row queues
                    // an insert, not an insert followed by an update.
                    long count = db.CountNum(paramsql11, ref strErr);
                    // A count of zero or less queues an insert that starts the stock row at the
                    // gyshl value; otherwise the value is added to the existing row. Example:
                    // gyshl 5 on an existing amount of 12 leaves 17.
                    if (count <= 0)
                    {
                        amountstr = @"insert into cgoodskc (cgoodscode,[amount],[shopcode]) values (@cgoodscode,@amount1,@shopcode)";
                    }
                    else
                        amountstr = @"update cgoodskc set amount=amount+@amount where cgoodscode=@cgoodscode and shopcode=@shopcode";
                    // One array serves either stock statement. The insert text uses @amount1 and
                    // the update text uses @amount, so both carry the same value.
                    var paramsql1 = new System.Data.SqlServerCe.SqlCeParameter[]
                                    {
                                        new System.Data.SqlServerCe.SqlCeParameter("@cgoodscode", dt.Rows[i]["cgoodscode"].ToString()),
                                        new System.Data.SqlServerCe.SqlCeParameter("@shopcode", ArgIn),
                                        new System.Data.SqlServerCe.SqlCeParameter("@amount",  cgoodscode),
                                        new System.Data.SqlServerCe.SqlCeParameter("@amount1",  cgoodscode)
                                    };
                    sqlDM.AddSQL(amountstr, paramsql1);
                }
                // The counting connection is closed once every row has been queued, before the
                // batch executes.
                db.CloseDB();
                var errinfo = "";
                // On success the caller gets the bill number from otherParam back in OutParameter;
                // on failure it gets the batch's error text.
                var IsOk = sqlDM.ExecSQLTran(ref errinfo);
                if (!IsOk)
                {
                    OutParameter = errinfo;
                }
                else
                {
                    OutParameter = billno;
                }
                return IsOk;
            }

            catch (SystemException)
            {
                // Only exceptions derived from SystemException are caught here, such as a missing
                // XML column. They end the call with false and leave OutParameter as it was.
                return false;
            }
        }

        #endregion

        #region 出库单管理

        /// <summary>
        /// 保存出库单（重算加权平均成本）
        /// </summary>
        /// <param name="otherParam"></param>
        /// <param name="strXmlcgoodsInfos"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool SavecGoodsOutBill(string otherParam, string strXmlcgoodsInfos)
        {
            try
            {
                string billno = "";
                string ArgIn = "";
                string operationMan = "";
                string inputDate = "";
                string[] strSplt = StringDealer.ParseStringParam_sx(otherParam);
                if (strSplt == null || strSplt.Length < 4)
                {
                    OutParameter = "存储出货单出错。参数不合法：" + otherParam;
                    return false;
                }
                ArgIn =strSplt[0];
                inputDate = strSplt[1];
                operationMan = strSplt[2];
                // This method uses the current clock: today's date formatted as yyyy-MM-dd is
                // bound to inputdate, and the raw input date text from otherParam goes to sysdate.
                DateTime systime = DateTime.Now;
                billno = strSplt[3];
                var dt = XMLDataSetConverter.XMLToDataTable(strXmlcgoodsInfos);
                if (dt == null)
                {
                    OutParameter = "存储出货单出错。数据集不合法：" + strXmlcgoodsInfos;
                    return false;
                }
                var sqlDM = new Database.SqlDB();
                string strErr = "";
                var db = new Database.SqlDB();
                string strsql = @"select count(*) from cgoodskc where cgoodscode=@cgoodscode and shopcode=@shopcode";
                db.SqlStr = strsql;
                if (!db.OpenDB(ref strErr))
                {
                    return false;
                }
                for (var i = 0; i < dt.Rows.Count; i++)
                {
                    // As in the in-bill, the integer from gyshl is both the quantity taken out of
                    // stock and the bound cost price. recmanname comes from the row's sjspr
                    // column.
                    var cgoodscode = StringConvert.str2int32(dt.Rows[i]["gyshl"].ToString());
                    string sSql1 = @"insert into cgoodsoutbillanddetail ( [billno],  [cgoodscode], [realgoodamount], [shopcode], [cgoodscostprice], [goodsOrder],[inputdate],[sysdate],[operationMan],[recmanname])
                     values(@billno,@cgoodscode,@realgoodamount,@shopcode,@cgoodscostprice,@goodsOrder,@inputDate,@systime,@operationMan,@recmanname)";
                    var paramsql = new System.Data.SqlServerCe.SqlCeParameter[]
                                   {
                                       new System.Data.SqlServerCe.SqlCeParameter("@billno",  billno),
                                       new System.Data.SqlServerCe.SqlCeParameter("@cgoodscode", dt.Rows[i]["cgoodscode"].ToString()),
                                       new System.Data.SqlServerCe.SqlCeParameter("@realgoodamount", StringConvert.str2double(dt.Rows[i]["amount"].ToString())),
                                       new System.Data.SqlServerCe.SqlCeParameter("@shopcode", ArgIn),
                                       new System.Data.SqlServerCe.SqlCeParameter("@systime", inputDate),
                                       new System.Data.SqlServerCe.SqlCeParameter("@cgoodscostprice",cgoodscode),
                                       new System.Data.SqlServerCe.SqlCeParameter("@goodsOrder", i + 1),
                                       new System.Data.SqlServerCe.SqlCeParameter("@inputDate", systime.ToString("yyyy-MM-dd")),
                                       new System.Data.SqlServerCe.SqlCeParameter("@operationMan", operationMan),
                                       new System.Data.SqlServerCe.SqlCeParameter("@recmanname", dt.Rows[i]["sjspr"].ToString())
                                   };
                    sqlDM.AddSQL(sSql1, paramsql);
                    //减少相应库存
                    string amountstr;
                    var paramsql11 = new System.Data.SqlServerCe.SqlCeParameter[]
                                     {
                                         new System.Data.SqlServerCe.SqlCeParameter("@cgoodscode", dt.Rows[i]["cgoodscode"].ToString()),
                                         new System.Data.SqlServerCe.SqlCeParameter("@shopcode", ArgIn)
                                     };
                    // This is the same pre-batch count as in the in-bill, so repeated rows for a
                    // code that has no stock row in this shop each queue an insert.
                    long count = db.CountNum(paramsql11, ref strErr);
                    // With no stock row, an insert starts the row at minus the quantity, so taking
                    // out 5 of an unstocked code records -5. Otherwise 5 is subtracted from the
                    // existing amount.
                    if (count <= 0)
                    {
                        amountstr = @"insert into cgoodskc (cgoodscode,[amount],[shopcode]) values(@cgoodscode,-@amount1,@shopcode)"; 
                    }
                    else
                        amountstr = @"update cgoodskc set amount=amount-@amount where cgoodscode=@cgoodscode and shopcode=@shopcode";
                        // The else above covers only one statement, so this text is built and
                        // queued for every row, whichever branch ran. It sets buyaverageallow to
                        // the sum of amount times cgoods.costprice over all shops' cgoodskc rows
                        // for the code, divided by the total amount and rounded to one decimal. A
                        // zero total divides by 1 instead, and a null result becomes 0. Example:
                        // 40 units in all at costprice 3 give 120 / 40 = 3.0.
                        string amountstr2 = @"update cGoods set  buyaverageallow = isnull(
ROUND(((SELECT ISNULL(SUM(amount * costprice) ,0)  from cgoodskc, cgoods WHERE cgoodskc.cgoodscode = cgoods.cgoodscode AND cgoods.cgoodscode
=@cgoodscode) / (case (SELECT ISNULL(SUM(amount), 0) from cgoodskc, cgoods WHERE cgoodskc.cgoodscode = cgoods.cgoodscode AND cgoods.cgoodscode
=@cgoodscode) when 0 then 1 else (SELECT ISNULL(SUM(amount), 0) from cgoodskc, cgoods WHERE cgoodskc.cgoodscode = cgoods.cgoodscode AND cgoods.cgoodscode
=@cgoodscode) end)),1),0) where cgoodscode = @cgoodscode";
                    var paramsql1 = new System.Data.SqlServerCe.SqlCeParameter[]
                                    {
                                        new System.Data.SqlServerCe.SqlCeParameter("@cgoodscode", dt.Rows[i]["cgoodscode"].ToString()),
                                        new System.Data.SqlServerCe.SqlCeParameter("@shopcode", ArgIn),
                                        new System.Data.SqlServerCe.SqlCeParameter("@amount", cgoodscode),
                                        new System.Data.SqlServerCe.SqlCeParameter("@amount1", cgoodscode)
                                    };
                    // The stock statement is queued before the average statement for the same row,
                    // so the average follows it in the batch.
                    sqlDM.AddSQL(amountstr, paramsql1);
                    var paramsql2 = new System.Data.SqlServerCe.SqlCeParameter[]
                                    {
                                        new System.Data.SqlServerCe.SqlCeParameter("@cgoodscode", dt.Rows[i]["cgoodscode"].ToString()),
                                        new System.Data.SqlServerCe.SqlCeParameter("@shopcode", ArgIn),
                                        new System.Data.SqlServerCe.SqlCeParameter("@amount", cgoodscode),
                                        new System.Data.SqlServerCe.SqlCeParameter("@amount1", cgoodscode)
                                    };
                                // paramsql2 repeats the stock parameter set, but the average text
                                // references only @cgoodscode.
                                sqlDM.AddSQL(amountstr2, paramsql2);
                }
                db.CloseDB();
                var errinfo = "";
                var IsOk = sqlDM.ExecSQLTran(ref errinfo);
                if (!IsOk)
                {
                    OutParameter = errinfo;
                }
                else
                {
                    OutParameter = billno;
                }
                return IsOk;
            }
            catch (SystemException)
            {
                // Exceptions that do not derive from SystemException are not caught here and reach
                // the caller.
                return false;
            }
        }

        #endregion

        #region 采购退货管理

        /// <summary>
        /// 保存采购退货单
        /// </summary>
        /// <param name="otherParam"></param>
        /// <param name="strXmlcgoodsInfos"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool SavecgoodsBackBill(string otherParam, string strXmlcgoodsInfos)
        {
            try
            {

                string billno = "";
                string ArgIn = "";
                string operationMan = "";
                string inputDate = "";
                string[] strSplt = StringDealer.ParseStringParam_sx(otherParam);
                if (strSplt == null || strSplt.Length < 4)
                {
                    OutParameter = "存储出货单出错。参数不合法：" + otherParam;
                    return false;
                }
                ArgIn =strSplt[0];
                inputDate = strSplt[1];
                operationMan = strSplt[2];
                // The input date is parsed and bound to inputdate. This method never counts stock
                // rows, so it opens no second connection.
                DateTime  systime = StringConvert.Str2Date(inputDate);
                billno = strSplt[3];
                var dt = XMLDataSetConverter.XMLToDataTable(strXmlcgoodsInfos);
                if (dt == null)
                {
                    OutParameter = "存储出货单出错。数据集不合法：" + strXmlcgoodsInfos;
                    return false;
                }
                var sqlDM = new Database.SqlDB();

                // Each row queues a detail insert and then a stock decrease by its gyshl value,
                // read here as a double rather than an integer. realgoodamount uses the same
                // value, and workstation comes from the row's workstation column.
                for (var i = 0; i < dt.Rows.Count; i++)
                {
                    string sSql1 = @"insert into cgoodsbackbillanddetail ( [billno],  [cgoodscode], [realgoodamount],[inputdate],
                    [shopcode],[sysdate],[workstation],[operationman], [memo]) values(@billno,@cgoodscode,@realgoodamount,@inputDate,
                    @shopcode,@systime,@workstation,@operationman,@memo)";
                    var paramsql = new System.Data.SqlServerCe.SqlCeParameter[]
                                   {
                                       new System.Data.SqlServerCe.SqlCeParameter("@billno", billno),
                                       new System.Data.SqlServerCe.SqlCeParameter("@cgoodscode", dt.Rows[i]["cgoodscode"].ToString()),
                                       new System.Data.SqlServerCe.SqlCeParameter("@inputDate", systime),
                                       new System.Data.SqlServerCe.SqlCeParameter("@realgoodamount", StringConvert.str2double(dt.Rows[i]["gyshl"].ToString())),
                                       new System.Data.SqlServerCe.SqlCeParameter("@operationman",  operationMan),
                                       new System.Data.SqlServerCe.SqlCeParameter("@shopcode", ArgIn),
                                       new System.Data.SqlServerCe.SqlCeParameter("@workstation", dt.Rows[i]["workstation"].ToString())
                                   };
                    sqlDM.AddSQL(sSql1, paramsql);
                    //处理相应库存
                    string strUpdateSql = @"update cgoodskc set amount= amount - @amount1  where cgoodscode=@cgoodscode and shopcode=@shopcode";
                    // The update only matches an existing stock row for this code and shop; with
                    // no such row it changes nothing, whereas the out-bill would create a negative
                    // row. Example: gyshl 2.5 on an amount of 10 leaves 7.5.
                    var paramsql1 = new System.Data.SqlServerCe.SqlCeParameter[]
                                    {
                                        new System.Data.SqlServerCe.SqlCeParameter("@cgoodscode", dt.Rows[i]["cgoodscode"].ToString()),
                                        new System.Data.SqlServerCe.SqlCeParameter("@shopcode", ArgIn),
                                        new System.Data.SqlServerCe.SqlCeParameter("@amount1", StringConvert.str2double(dt.Rows[i]["gyshl"].ToString()))
                                    };
                    sqlDM.AddSQL(strUpdateSql, paramsql1);
                }
                var errinfo = "";
                var IsOk = sqlDM.ExecSQLTran(ref errinfo);
                if (!IsOk)
                {
                    OutParameter = errinfo;
                }
                else
                {
                    OutParameter = billno;
                }
                return IsOk;
            }
            catch (Exception)
            {
                // This handler catches every Exception, not only SystemException, and returns
                // false with OutParameter unchanged.
                return false;
            }
        }


        #endregion

        #region 报损单管理

        /// <summary>
        /// 保存报损单单
        /// </summary>
        /// <param name="otherParam"></param>
        /// <param name="strXmlcgoodsInfos"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool SavecgoodsLostBill(string otherParam, string strXmlcgoodsInfos)
        {
            try
            {
                string billno = "";
                string ArgIn = "";
                string operationMan = "";
                string inputDate = "";
                string[] strSplt = StringDealer.ParseStringParam_sx(otherParam);
                if (strSplt == null || strSplt.Length < 4)
                {
                    OutParameter = "存储出货单出错。参数不合法：" + otherParam;
                    return false;
                }
                ArgIn = strSplt[0];
                inputDate = strSplt[1];
                operationMan = strSplt[2];
                // As in the out-bill, today's date formatted as yyyy-MM-dd fills inputdate, and
                // the raw input date text fills sysdate.
                DateTime systime = DateTime.Now;
                billno =strSplt[3];
                var dt = XMLDataSetConverter.XMLToDataTable(strXmlcgoodsInfos);
                if (dt == null)
                {
                    OutParameter = "存储出货单出错。数据集不合法：" + strXmlcgoodsInfos;
                    return false;
                }
                var sqlDM = new Database.SqlDB();

                // Rows need cgoodscode, gyshl and memo columns. Each row queues a lost-bill detail
                // insert and then a stock decrease by its gyshl value.
                for (var i = 0; i < dt.Rows.Count; i++)
                {
                    string sSql1 = @"insert into cgoodslostbillanddetail ( [billno],  [cgoodscode],[sysdate],[inputdate],[realgoodamount],  [shopcode],[operationman],[memo]) 
                    values(@billno,@cgoodscode,@systime,@inputDate,@realgoodamount,@shopcode,@operationman,@memo)";
                    var paramsql = new System.Data.SqlServerCe.SqlCeParameter[]
                                   {
                                       new System.Data.SqlServerCe.SqlCeParameter("@billno", billno),
                                       new System.Data.SqlServerCe.SqlCeParameter("@systime", inputDate),
                                       new System.Data.SqlServerCe.SqlCeParameter("@cgoodscode", dt.Rows[i]["cgoodscode"].ToString()),
                                       new System.Data.SqlServerCe.SqlCeParameter("@inputDate", systime.ToString("yyyy-MM-dd")),
                                       new System.Data.SqlServerCe.SqlCeParameter("@realgoodamount", StringConvert.str2double(dt.Rows[i]["gyshl"].ToString())),
                                       new System.Data.SqlServerCe.SqlCeParameter("@operationman",  operationMan),
                                       new System.Data.SqlServerCe.SqlCeParameter("@shopcode", ArgIn),
                                       new System.Data.SqlServerCe.SqlCeParameter("@memo", dt.Rows[i]["memo"].ToString())
                                   };
                    sqlDM.AddSQL(sSql1, paramsql);
                    //处理相应库存
                    string strUpdateSql = @"update cgoodskc set amount= amount - @amount1 where cgoodscode=@cgoodscode and shopcode=@shopcode";
                    // As with purchase returns, the decrease only applies where a stock row for
                    // this code and shop already exists.
                    var paramsql1 = new System.Data.SqlServerCe.SqlCeParameter[]
                                    {
                                        new System.Data.SqlServerCe.SqlCeParameter("@cgoodscode", dt.Rows[i]["cgoodscode"].ToString()),
                                        new System.Data.SqlServerCe.SqlCeParameter("@shopcode", ArgIn),
                                        new System.Data.SqlServerCe.SqlCeParameter("@amount1", StringConvert.str2double(dt.Rows[i]["gyshl"].ToString()))
                                    };
                    sqlDM.AddSQL(strUpdateSql, paramsql1);
                }
                var errinfo = "";
                var IsOk = sqlDM.ExecSQLTran(ref errinfo);
                if (!IsOk)
                {
                    OutParameter = errinfo;
                }
                else
                {
                    OutParameter = billno;
                }
                return IsOk;
            }
            catch (Exception)
            {
                return false;
            }
        }

        #endregion

		/// <summary>
        /// 获取出入库单据明细
        /// </summary>
        /// <param name="date"></param>
        /// <param name="cgoodscode"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool GetDetail(string shopcode, string date, string cgoodscode)
        {
            var IsOk = false;
            var ReturnInfo = "";

            //条件
            var strSql = string.Format(@"
SELECT c.amount,CONVERT(int,c.type) as '类型',CONVERT(char(200),c.billcode) as 单据号码,c.shopcode as 店号, c.cgoodscostprice as '单价', c.inputDate as '入库日期',c.cgoodscode,c.rmemo as 备注,c.stockcode as 出入库编号,c.memo as 说明,c.operationMan as 操作人,0 as approve,sysdate as 系统时间,c.origbillno as 原进货单号 FROM	(SELECT	a.realgoodamount as amount, '6' as type,case when isnull(a.holdstockcode,'')='' then b.billno else isnull(a.holdstockcode,'') end as billcode,	a.shopcode as shopcode, CONVERT(decimal(18,2),a.cgoodscostprice) as cgoodscostprice, a.inputDate as inputDate,	a.operationMan as operationMan, a.cgoodscode as cgoodscode, a.stockcode as stockcode,	a.memo as memo, a.sysdate as sysdate,a.rmemo,isnull(a.origbillno,'') as origbillno FROM cgoodslostbillanddetail a INNER JOIN cgoodslostbill b ON a.shopcode = @shopcode AND a.inputDate between convert(datetime,@date) and DATEADD(minute,1439,convert(datetime,@date)) AND a.billno = b.billno WHERE	(b.approverflag = 1)) C {0}",
                string.IsNullOrEmpty(cgoodscode) ? "" : " where c.cgoodscode = @cgoodscode");
            // The {0} slot gets a code filter only when cgoodscode is non-empty, and the array
            // length follows the same test, so the text and the parameters agree: two parameters
            // without a code, three with one.
            var paramCount = string.IsNullOrEmpty(cgoodscode) ? 2 : 3;
			var parameters = new System.Data.SqlServerCe.SqlCeParameter[paramCount];
			parameters[0] = new System.Data.SqlServerCe.SqlCeParameter("@shopcode",shopcode);
			// DateTime.Parse throws FormatException on unreadable text, and this method does not
			// catch it.
			parameters[1] = new System.Data.SqlServerCe.SqlCeParameter("@date",DateTime.Parse(date));
            if (paramCount == 3)
            {
                parameters[2] = new System.Data.SqlServerCe.SqlCeParameter("@cgoodscode",cgoodscode);
            }
            var sqldb = new Database.SqlDB();
            IsOk = sqldb.ExecQuerySql(strSql, parameters, ref ReturnInfo, bXmlFormat, bWithSchema);

            OutParameter = ReturnInfo;
            return IsOk;
        }

        /// <summary>
        /// 获取综合进销存明细
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool GetSynthesis(string condition)
        {
            var IsOk = false;
            var ReturnInfo = "";

            // Joins each row from ufn_get_goods_stockdetail with sales figures from prjinvdata,
            // computed per goods code: the summed amount and the average price, with null counted
            // as 0. Sales count only from shops that share the shopkind of @shopcode and have
            // shoptype 1 or 4, only for codes with stock detail in the date range, and only when
            // dated within it. The LEFT JOIN keeps codes with no such sales, returning null
            // prjsales and prjcostprice for them.
            var strSql = @"SELECT t.*
,prjinvdata.prjsales,prjinvdata.prjcostprice
 FROM dbo.ufn_get_goods_stockdetail() t
 LEFT JOIN(
SELECT cgoodscode,sum(amount) prjsales,avg(isnull(price, 0)) prjcostprice from prjinvdata
WHERE shopcode IN (select shopcode from shop where shopkind = (select top 1 shopkind from shop where shopcode = @shopcode) and shoptype in ('1','4'))
AND cgoodscode IN (SELECT DISTINCT cgoodscode FROM ufn_get_goods_stockdetail()t1 WHERE t1.time between @fromDate and @toDate)
AND date Between @fromDate and @toDate GROUP BY cgoodscode
) prjinvdata ON t.cgoodscode = prjinvdata.cgoodscode WHERE t.shopcode = @shopcode " ;
            // GetParameters turns condition into the parameter array and a SQL fragment appended
            // after the shop filter. The text above needs @shopcode, @fromDate and @toDate, so all
            // three must come out of condition.
            var paramsql = ConditionHelper.GetParameters(condition, out string paramString);
            strSql += paramString;
            
            var sqldb = new Database.SqlDB();
            IsOk = sqldb.ExecQuerySql(strSql, paramsql, ref ReturnInfo, bXmlFormat, bWithSchema);

            OutParameter = ReturnInfo;
            return IsOk;
        }
    }
}
