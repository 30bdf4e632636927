/*
 * Reads and changes per-shop gift stock held in a SQL Server Compact database. The query methods
 * build parameterized SELECTs over gift_fullinfo (current stock per gift and shop) and gift_inout
 * (one row per stock movement) and pass them to Database.SqlDB.ExecQuerySql. Each query method
 * puts the result text, shaped by the inherited bXmlFormat and bWithSchema flags, into
 * OutParameter and returns a success flag. The save methods share one pattern: split otherParam
 * into shop code, date, memo and bill id, turn the XML item list into a DataTable, and queue a
 * movement row plus stock statements for each item on one SqlDB with AddSQL. ExecSQLTran then runs
 * the whole queue, after which OutParameter holds either the bill id or the error text, so callers
 * must check the bool before reading it.
 */
using System;
using System.Linq;
using System.Data;
using Utility;
using System.Data.SqlServerCe;

namespace LogicLayer
{
    /// <summary>
    /// 礼品入库业务逻辑类
    /// </summary>
    public class GiftIn : BussLogicBase
    {
        #region 礼品库存相关

        /// <summary>
        /// 查库存
        /// </summary>
        public bool CheckGiftKC(string giftcode, int amount)
        {
            bool returnflag = false;

            string outparam = "";
            // Only rows whose stored Amount is strictly below the requested amount come back. For
            // example, stock 3 with amount 5 returns one row, while stock 5 with amount 5 returns
            // none. A non-empty result in OutParameter therefore means there is too little stock,
            // and the caller has to inspect those rows rather than rely on the returned bool
            // alone.
            string strSql = "select GiftCode,Amount from gift_fullinfo where Amount<@Amount and GiftCode=@GiftCode";
            SqlCeParameter[] parameters = new SqlCeParameter[]{  
                    new SqlCeParameter("@GiftCode", giftcode),
                    new SqlCeParameter("@Amount",amount)  
                };
            Database.SqlDB sqldb = new Database.SqlDB();
            returnflag = sqldb.ExecQuerySql(strSql, parameters, ref outparam, this.bXmlFormat, this.bWithSchema);
            this.OutParameter = outparam;
            return returnflag;
        }

        /// <summary>
        /// （结算用）取礼品库存
        /// </summary>
        /// <param name="shopcode">商家ID</param>
        /// <param name="giftcode">礼品编码</param>
        /// <param name="isFilter">是否过滤掉零库存和已删除礼品</param>
        /// <returns>true商品成功，false商品失败</returns>
        public bool GetGiftKC(string shopcode, string giftcode, string isFilter)
        {
            string outparam = "";
            bool returnflag = false;
            // index tracks the next free slot, so parameters are stored in the same order as the
            // clauses they belong to are added.
            SqlCeParameter[] parameters = new SqlCeParameter[3];
            int index = 0;
            // The WHERE keyword is written first, and needand records whether a condition already
            // follows it, so that each later condition gets an AND prefix. For example, giftcode
            // "G1", shopcode "S1" and isFilter "1" produce "GiftCode=@GiftCode AND
            // ShopCode=@ShopCode AND (Amount>0 and IsDeleted=0)".
            string strSql = "SELECT * FROM gift_fullinfo WHERE ";
            bool needand = false;

            if (giftcode.Length > 0)
            {
                needand = true;
                strSql += "GiftCode=@GiftCode ";
                parameters[index++] = new SqlCeParameter("@GiftCode", giftcode);
            }
            if (shopcode.Length > 0)
            {
                if (needand)
                {
                    strSql += "AND ShopCode=@ShopCode ";
                }
                else
                {
                    needand = true;
                    strSql += "ShopCode=@ShopCode ";
                }
                parameters[index++] = new SqlCeParameter("@ShopCode", shopcode);
            }

            // The filter is on only when isFilter is exactly the string "1". Any other value,
            // including null, keeps zero-stock and deleted gifts in the result.
            if (isFilter == "1")
            {
                if (needand)
                {
                    strSql += "AND (Amount>0 and IsDeleted=0) ";
                }
                else
                {
                    needand = true;
                    strSql += "(Amount>0 and IsDeleted=0) ";
                }
            }

            Database.SqlDB sqldb = new Database.SqlDB();
            returnflag = sqldb.ExecQuerySql(strSql, parameters, ref outparam, this.bXmlFormat, this.bWithSchema);
            this.OutParameter = outparam;
            return returnflag;
        }
        #endregion

        #region 礼品基本信息获取相关
        /// <summary>
        /// 查询低于安全库存的礼品列表
        /// </summary>
        /// <param name="shopcode"></param>
        /// <returns></returns>
        public bool GetAlarmGift(string shopcode)
        {
            bool returnflag = false;
            string outparam = "";
            string strSqlWhere = "";
            SqlCeParameter[] parameters = null;

            // Selects gifts whose stock has reached or fallen under their SmallAmount threshold,
            // so Amount 2 with SmallAmount 2 is listed. string.Format has no arguments here and
            // returns the text as written.
            string strSql = string.Format("select gift_fullinfo.*,gift_fullinfo.SmallAmount,gift_fullinfo.Amount from gift_fullinfo where (Amount<=SmallAmount )");

            // With a null or empty shop code, no shop clause is added and parameters stays null,
            // so low-stock gifts of every shop are listed.
            if (!string.IsNullOrEmpty(shopcode))
            {
                strSqlWhere = " AND ShopCode=@ShopCode";
                parameters = new SqlCeParameter[] {
                    new SqlCeParameter("@ShopCode", shopcode)
                };
            }

            strSql = strSql + strSqlWhere;
            Database.SqlDB sqldb = new Database.SqlDB();
            returnflag = sqldb.ExecQuerySql(strSql, parameters, ref outparam, this.bXmlFormat, this.bWithSchema);
            this.OutParameter = outparam;
            return returnflag;
        }

        /// <summary>
        /// 查询--礼品基本资料
        /// </summary>
        /// <param name="shopcode"></param>
        /// <returns></returns>
        public bool Get(string shopcode)
        {
            bool returnflag = false;
            string outparam = "";

            // Returns every gift row of one shop, with no filter on stock level or deletion.
            string strSql = "SELECT * FROM gift_fullinfo WHERE ShopCode=@ShopCode";
            SqlCeParameter[] parameters = new SqlCeParameter[] {
                new SqlCeParameter("@ShopCode",shopcode)
            };

            Database.SqlDB sqldb = new Database.SqlDB();
            returnflag = sqldb.ExecQuerySql(strSql, parameters, ref outparam, this.bXmlFormat, this.bWithSchema);
            this.OutParameter = outparam;
            return returnflag;
        }

        /// <summary>
        /// 查询--礼品基本资料--礼品查询
        /// </summary>
        /// <param name="giftcode"></param>
        /// <returns></returns>
        public bool GetGiftInfo(string giftcode, string shopcode)
        {
            bool returnflag = false;
            string outparam = "";
            string strSql;
            // Null codes become empty strings so both parameters carry a value whichever statement
            // is chosen below.
            SqlCeParameter[] parameters = new SqlCeParameter[] {
                new SqlCeParameter("@GiftCode", giftcode ?? ""),
                new SqlCeParameter("@ShopCode", shopcode ?? "")
            };
            // The result of VadidateLetter picks the column. When it returns true, the same
            // @GiftCode value is matched against PetName instead of GiftCode, so one input can
            // look a gift up by either column.
            if (!ValidationRegex.VadidateLetter(giftcode))
                strSql = "SELECT * FROM gift_fullinfo WHERE GiftCode=@GiftCode AND ShopCode=@ShopCode";
            else
                strSql = "SELECT * FROM gift_fullinfo WHERE PetName=@GiftCode AND ShopCode=@ShopCode";
            Database.SqlDB sqldb = new Database.SqlDB();
            returnflag = sqldb.ExecQuerySql(strSql, parameters, ref outparam, this.bXmlFormat, this.bWithSchema);
            this.OutParameter = outparam;
            return returnflag;
        }
        /// <summary>
        /// 查询--礼品基本资料--编辑入库
        /// </summary>
        /// <param name="giftcode"></param>
        /// <returns></returns>
        public bool Get(string giftcode, string shopcode)
        {
            bool returnflag = false;
            string outparam = "";
            string strSql;
            SqlCeParameter[] parameters = new SqlCeParameter[] {
                new SqlCeParameter("@GiftCode", giftcode ?? ""),
                new SqlCeParameter("@ShopCode", shopcode ?? "")
            };
            // Uses the same column choice and statements as GetGiftInfo, so a change to the lookup
            // rules needs to be made in both methods.
            if (!ValidationRegex.VadidateLetter(giftcode))
                strSql = "SELECT * FROM gift_fullinfo WHERE GiftCode=@GiftCode AND ShopCode=@ShopCode";
            else
                strSql = "SELECT * FROM gift_fullinfo WHERE PetName=@GiftCode AND ShopCode=@ShopCode";
            Database.SqlDB sqldb = new Database.SqlDB();
            returnflag = sqldb.ExecQuerySql(strSql, parameters, ref outparam, this.bXmlFormat, this.bWithSchema);
            this.OutParameter = outparam;
            return returnflag;
        }
        #endregion

        #region 礼品入库出库相关
        /// <summary>
        /// 礼品入库保存
        /// </summary>
        /// <param name="otherParam"></param>
        /// <param name="strXmlGiftInfos"></param>
        /// <returns></returns>
        public bool SaveGiftInBill(string otherParam, string strXmlGiftInfos)
        {
            try
            {
                string id = "";
                string memo = "";
                string shopcode = "";
                string strdate = "";
                DateTime operdate;
                // Fields of otherParam are used by position: 0 is the shop code, 1 the date text,
                // 2 the memo (stored as OperType) and 3 the bill id. With fewer than four fields,
                // the call stops and OutParameter echoes the input.
                string[] retstrarr = Utility.StringDealer.ParseStringParam_sx(otherParam);
                if (retstrarr == null || retstrarr.Length < 4)
                {
                    this.OutParameter = "传入的数据体-" + otherParam;
                    return false;
                }
                shopcode = retstrarr[0];
                strdate = retstrarr[1];
                memo = retstrarr[2];
                // The date text is converted with Str2Date and stored as the movement's OperDate.
                operdate = StringConvert.Str2Date(strdate);
                id = retstrarr[3];


                //检查参数
                DataTable _dtgift = Utility.XMLDataSetConverter.XMLToDataTable(strXmlGiftInfos);
                // A null table means the XML could not be converted, and the raw XML is echoed in
                // OutParameter.
                if (_dtgift == null)
                {
                    this.OutParameter = "不能将字符串转换为数据集XML-" + strXmlGiftInfos;
                    return false;
                }

                // Two SqlDB objects play different roles. sqldb only collects write statements to
                // run together at the end. bdsql keeps a connection open on the base query "select
                // * from gift_fullinfo" so that CountNum can check for an existing stock row for
                // each item.
                Database.SqlDB sqldb = new Database.SqlDB();
                string strError = "";
                Database.SqlDB bdsql = new Database.SqlDB();
                bdsql.SqlStr = "select * from gift_fullinfo";
                // When the connection fails, the method returns false without touching
                // OutParameter, so it still holds whatever an earlier call left there.
                if (!bdsql.OpenDB(ref strError))
                {
                    return false;
                }
                for (int i = 0; i < _dtgift.Rows.Count; i++)
                {
                    // Each item gets one movement row with ActionType '入库', which GetSynthesis
                    // adds into InNum.
                    string str = "INSERT INTO gift_inout(InOutBillID,GiftCode,Amount,ShopCode,ActionType,OperDate,OperType,Operator,Memo) "
                            + "VALUES (@InOutBillID,@GiftCode,@Amount,@ShopCode,'入库',@OperDate,@OperType,@Operator,@Memo)";
                    // The movement Amount comes from the item's InPrice column, parsed as a
                    // double. The shop code, bill id and date are the same for every item of the
                    // bill.
                    SqlCeParameter[] param = new SqlCeParameter[]{
                                                        new SqlCeParameter("@InOutBillID",id), 
                                                        new SqlCeParameter("@GiftCode",_dtgift.Rows[i]["GiftCode"].ToString()), 
                                                        new SqlCeParameter("@Memo",StringConvert.str2double(_dtgift.Rows[i]["Memo"].ToString())), 
                                                        new SqlCeParameter("@ShopCode",shopcode),
                                                        new SqlCeParameter("@Amount",StringConvert.str2double(_dtgift.Rows[i]["InPrice"].ToString())), 
                                                        new SqlCeParameter("@OperDate",operdate),
                                                        new SqlCeParameter("@OperType",memo),
                                                        new SqlCeParameter("@Operator",_dtgift.Rows[i]["Operator"].ToString())
                                                          };
                    sqldb.AddSQL(str, param);

                    //修改礼品库存
                    SqlCeParameter[] paramgift = new SqlCeParameter[] {
                                                        new SqlCeParameter("@GiftCode",_dtgift.Rows[i]["GiftCode"].ToString()),
                                                        new SqlCeParameter("@ShopCode",shopcode)
                                                    };                    
                    // CountNum reads the table as it stands before the queued batch runs, so
                    // statements queued earlier in this loop are not reflected in the count.
                    long lngcount = bdsql.CountNum(paramgift, ref strError);
                    string strsqlgift;
                    // With no stock row for this gift and shop, one is inserted with the incoming
                    // amount. Otherwise the existing row is raised by that amount, so stock 10
                    // with InPrice 4 becomes 14.
                    if (lngcount <= 0)
                    {
                        strsqlgift = "INSERT INTO gift_fullinfo (Amount,GiftCode,ShopCode) values (@Amount,@GiftCode,@ShopCode)";
                    }
                    else
                    {
                        strsqlgift = "UPDATE gift_fullinfo SET Amount=(select Amount from gift_fullinfo where GiftCode=@GiftCode AND ShopCode=@ShopCode)+@Amount WHERE GiftCode=@GiftCode AND ShopCode=@ShopCode";
                    }
                    SqlCeParameter[] paramgift2 = new SqlCeParameter[]{
                                                        new SqlCeParameter("@GiftCode",_dtgift.Rows[i]["GiftCode"].ToString()),
                                                        new SqlCeParameter("@ShopCode",shopcode),
                                                        new SqlCeParameter("@Amount",StringConvert.str2double(_dtgift.Rows[i]["InPrice"].ToString()))
                                                    };
                    sqldb.AddSQL(strsqlgift, paramgift2);
                }
                // The lookup connection is closed before the queue runs, so it is no longer open
                // while ExecSQLTran executes.
                bdsql.CloseDB();
                string leix = "";
                // ExecSQLTran runs every statement queued with AddSQL. On failure, leix receives
                // the error text that is then passed back in OutParameter.
                bool flag = sqldb.ExecSQLTran(ref leix);
                if (!flag)
                {
                    this.OutParameter = leix;
                }
                else
                {
                    this.OutParameter = id;
                }

                return flag;
            }
            catch (SystemException)
            {
                // Only SystemException is caught, and it turns into false with OutParameter left
                // unchanged from its previous value.
                return false;
            }
        }

        /// <summary>
        /// 礼品出库保存
        /// </summary>
        /// <param name="otherParam"></param>
        /// <param name="strXmlGiftInfos"></param>
        /// <returns></returns>
        public bool SaveGiftOutBill(string otherParam, string strXmlGiftInfos)
        {
            try
            {
                string id = "";
                string memo = "";
                string shopcode = "";
                string strdate = "";
                DateTime operdate;
                string[] retstrarr = Utility.StringDealer.ParseStringParam_sx(otherParam);
                if (retstrarr == null || retstrarr.Length < 4)
                {
                    this.OutParameter = "传入的数据体-" + otherParam;
                    return false;
                }
                shopcode = retstrarr[0];
                strdate = retstrarr[1];
                memo = retstrarr[2];
                // OperDate is taken from the clock at save time. The date field from otherParam
                // goes into the Checkin column instead.
                operdate = System.DateTime.Now;
                id = retstrarr[3];


                //检查参数
                DataTable _dtgift = Utility.XMLDataSetConverter.XMLToDataTable(strXmlGiftInfos);
                if (_dtgift == null)
                {
                    this.OutParameter = "不能将字符串转换为数据集XML-" + strXmlGiftInfos;
                    return false;
                }

                Database.SqlDB sqldb = new Database.SqlDB();
                string strError = "";
                Database.SqlDB bdsql = new Database.SqlDB();
                bdsql.SqlStr = "select * from gift_fullinfo";
                if (!bdsql.OpenDB(ref strError))
                {
                    return false;
                }
                for (int i = 0; i < _dtgift.Rows.Count - 1; i++)
                {
                    // Outbound rows carry ActionType '出库', which GetSynthesis adds into OutNum.
                    string str = "INSERT INTO gift_inout (InOutBillID,GiftCode,Amount,ShopCode,ActionType,Checkin,OperDate,OperType,Operator,Memo) "
                       + "VALUES (@InOutBillID,@GiftCode,@Amount,@ShopCode,'出库',@Checkin,@OperDate,@OperType,@Operator,@Memo)";
                    SqlCeParameter[] param = new SqlCeParameter[]{
                                                        new SqlCeParameter("@InOutBillID",id), 
                                                        new SqlCeParameter("@GiftCode",_dtgift.Rows[i]["GiftCode"].ToString()), 
                                                        new SqlCeParameter("@Memo",StringConvert.str2double(_dtgift.Rows[i]["Memo"].ToString())), 
                                                        new SqlCeParameter("@ShopCode",shopcode),
                                                        new SqlCeParameter("@Checkin",strdate),
                                                        new SqlCeParameter("@Amount",StringConvert.str2double(_dtgift.Rows[i]["InPrice"].ToString())), 
                                                        new SqlCeParameter("@OperDate",operdate.ToString("s")),
                                                        new SqlCeParameter("@OperType",memo),
                                                        new SqlCeParameter("@Operator",_dtgift.Rows[i]["Operator"].ToString())
                                                          };
                    sqldb.AddSQL(str, param);

                    //修改礼品库存
                    SqlCeParameter[] paramgift = new SqlCeParameter[] {
                                                        new SqlCeParameter("@GiftCode",_dtgift.Rows[i]["GiftCode"].ToString()),
                                                        new SqlCeParameter("@ShopCode",strdate)
                                                    };
                    long lngcount = bdsql.CountNum(paramgift, ref strError);
                    string strsqlgift;
                    if (lngcount <= 0)
                    {
                        strsqlgift = "INSERT INTO gift_fullinfo (Amount,GiftCode,ShopCode) values (@Amount,@GiftCode,@ShopCode)";
                    }
                    else
                    {
                        strsqlgift = "UPDATE gift_fullinfo SET Amount=(select Amount from gift_fullinfo where GiftCode=@GiftCode AND ShopCode=@ShopCode)-@Amount WHERE GiftCode=@GiftCode AND ShopCode=@ShopCode";
                    }
                    SqlCeParameter[] paramgift2 = new SqlCeParameter[]{
                                                        new SqlCeParameter("@GiftCode",_dtgift.Rows[i]["GiftCode"].ToString()),
                                                        new SqlCeParameter("@ShopCode",strdate),
                                                        new SqlCeParameter("@Amount",StringConvert.str2double(_dtgift.Rows[i]["InPrice"].ToString()))
                                                    };
                    sqldb.AddSQL(strsqlgift, paramgift2);

                    // Reduces the stock row of the shop from otherParam by the item's InPrice
                    // amount, so stock 10 with an outgoing 3 leaves 7.
                    string sql = "update gift_fullinfo set Amount=Amount-@Amount Where GiftCode=@GiftCode AND ShopCode=@ShopCode ";
                    SqlCeParameter[] paramgift3 = new SqlCeParameter[]{
                                                        new SqlCeParameter("@GiftCode",_dtgift.Rows[i]["GiftCode"].ToString()),
                                                        new SqlCeParameter("@ShopCode",shopcode),
                                                        new SqlCeParameter("@Amount",StringConvert.str2double(_dtgift.Rows[i]["InPrice"].ToString()))
                                                    };
                    sqldb.AddSQL(sql, paramgift3);
                }

                // The lookup connection is closed before the queued statements run.
                bdsql.CloseDB();
                string leix = "";
                // Success puts the bill id in OutParameter, and failure puts the error text from
                // ExecSQLTran there instead.
                bool flag = sqldb.ExecSQLTran(ref leix);
                if (!flag)
                {
                    this.OutParameter = leix;
                }
                else
                {
                    this.OutParameter = id;
                }

                return flag;
            }
            catch (SystemException)
            {
                // SystemException is turned into false, and OutParameter keeps its previous value.
                return false;
            }
        }

        /// <summary>
        /// 礼品退货保存
        /// </summary>
        /// <param name="otherParam"></param>
        /// <param name="strXmlGiftInfos"></param>
        /// <returns></returns>
        public bool SaveGiftBackBill(string otherParam, string strXmlGiftInfos)
        {
            try
            {
                string id = "";
                string memo = "";
                string shopcode = "";
                string strdate = "";
                DateTime operdate;
                string[] retstrarr = Utility.StringDealer.ParseStringParam_sx(otherParam);
                if (retstrarr == null || retstrarr.Length < 4)
                {
                    this.OutParameter = "传入的数据体-" + otherParam;
                    return false;
                }
                shopcode = retstrarr[0];
                strdate = retstrarr[1];
                memo = retstrarr[2];
                // The date field of otherParam is parsed with Str2Date and used as OperDate.
                operdate = StringConvert.Str2Date(strdate);
                id = retstrarr[3];


                //检查参数
                DataTable _dtgift = Utility.XMLDataSetConverter.XMLToDataTable(strXmlGiftInfos);
                if (_dtgift == null)
                {
                    this.OutParameter = "不能将字符串转换为数据集XML-" + strXmlGiftInfos;
                    return false;
                }

                // No existence check is made here. The stock UPDATE changes only a matching gift
                // and shop row, and has no effect when none exists.
                Database.SqlDB sqldb = new Database.SqlDB();
                for (int i = 0; i < _dtgift.Rows.Count; i++)
                {
                    // Return rows use ActionType '退货', which GetSynthesis counts in neither InNum
                    // nor OutNum. The memo from otherParam fills both Memo and OperType.
                    string str = "INSERT INTO gift_inout (InOutBillID,GiftCode,Amount,ShopCode,ActionType,OperType,OperDate,Memo,Operator) VALUES (@InOutBillID,@GiftCode,@Amount,@ShopCode,'退货',@OperType,@OperDate,@Memo,@Operator)";
                    SqlCeParameter[] param = new SqlCeParameter[]{
                                                        new SqlCeParameter("@InOutBillID",id), 
                                                        new SqlCeParameter("@GiftCode",_dtgift.Rows[i]["GiftCode"].ToString()), 
                                                        new SqlCeParameter("@Amount",StringConvert.str2double(_dtgift.Rows[i]["InPrice"].ToString())), 
                                                        new SqlCeParameter("@ShopCode",shopcode),
                                                        new SqlCeParameter("@Memo",memo),
                                                        new SqlCeParameter("@OperDate",operdate),
                                                        new SqlCeParameter("@OperType",memo),
                                                        new SqlCeParameter("@Operator",_dtgift.Rows[i]["Operator"].ToString())
                                                          };
                    sqldb.AddSQL(str, param);

                    //修改礼品库存
                    SqlCeParameter[] paramgift = new SqlCeParameter[]{
                                                        new SqlCeParameter("@GiftCode",_dtgift.Rows[i]["GiftCode"].ToString()),
                                                        new SqlCeParameter("@Amount",StringConvert.str2double(_dtgift.Rows[i]["InPrice"].ToString())),
                                                        new SqlCeParameter("@ShopCode", shopcode)                                                        
                                                    };

                    // Lowers the stock by the returned amount, so stock 8 with a return of 2
                    // leaves 6.
                    string sql = "update gift_fullinfo set Amount=Amount-@Amount Where GiftCode=@GiftCode AND ShopCode=@ShopCode ";
                    sqldb.AddSQL(sql, paramgift);
                }

                string leix = "";
                // All queued movement rows and stock updates run together in one ExecSQLTran call.
                bool flag = sqldb.ExecSQLTran(ref leix);
                if (!flag)
                {
                    this.OutParameter = leix;
                }
                else
                {
                    this.OutParameter = id;
                }

                return flag;
            }
            catch (Exception)
            {
                // Any exception ends the call with false and leaves OutParameter unchanged.
                return false;
            }

        }

        /// <summary>
        /// 礼品报损保存
        /// </summary>
        /// <param name="otherParam"></param>
        /// <param name="strXmlGiftInfos"></param>
        /// <returns></returns>
        public bool SaveGiftLostBill(string otherParam, string strXmlGiftInfos)
        {
            try
            {
                string id = "";
                string memo = "";
                string shopcode = "";
                string strdate = "";
                DateTime operdate;
                string[] retstrarr = Utility.StringDealer.ParseStringParam_sx(otherParam);
                if (retstrarr == null || retstrarr.Length < 4)
                {
                    this.OutParameter = "传入的数据体-" + otherParam;
                    return false;
                }
                shopcode = retstrarr[0];
                strdate = retstrarr[1];
                memo = retstrarr[2];
                // OperDate is the save time, and the date field of otherParam goes into the Memo
                // column of each movement row.
                operdate = System.DateTime.Now;
                id = retstrarr[3];


                //检查参数
                DataTable _dtgift = Utility.XMLDataSetConverter.XMLToDataTable(strXmlGiftInfos);
                if (_dtgift == null)
                {
                    this.OutParameter = "不能将字符串转换为数据集XML-" + strXmlGiftInfos;
                    return false;
                }

                Database.SqlDB sqldb = new Database.SqlDB();
                for (int i = 0; i < _dtgift.Rows.Count - 1; i++)
                {
                    // Loss rows are written with ActionType '出库', the same label as outbound rows,
                    // so GetSynthesis includes losses in OutNum.
                    string str = "INSERT INTO gift_inout (InOutBillID,GiftCode,Amount,ShopCode,ActionType,OperDate,OperType,Operator,Memo) "
                            + "VALUES (@InOutBillID,@GiftCode,@Amount,@ShopCode,'出库',@OperDate,@OperType,@Operator,@Memo)";
                    SqlCeParameter[] param = new SqlCeParameter[]{
                                                        new SqlCeParameter("@InOutBillID",id), 
                                                        new SqlCeParameter("@Memo",strdate),
                                                        new SqlCeParameter("@GiftCode",_dtgift.Rows[i]["GiftCode"].ToString()), 
                                                        new SqlCeParameter("@Amount",StringConvert.str2double(_dtgift.Rows[i]["InPrice"].ToString())), 
                                                        new SqlCeParameter("@ShopCode",shopcode),
                                                        new SqlCeParameter("@OperDate",operdate.ToString("s")),
                                                        new SqlCeParameter("@OperType",memo),
                                                        new SqlCeParameter("@Operator",_dtgift.Rows[i]["Operator"].ToString())
                                                          };
                    sqldb.AddSQL(str, param);

                    //修改礼品库存
                    SqlCeParameter[] paramgift = new SqlCeParameter[]{
                                                        new SqlCeParameter("@GiftCode",_dtgift.Rows[i]["GiftCode"].ToString()),
                                                        new SqlCeParameter("@Amount",StringConvert.str2double(_dtgift.Rows[i]["InPrice"].ToString())),
                                                        new SqlCeParameter("@ShopCode", shopcode)                                                        
                                                    };
                    // Reduces the shop's stock by the lost amount, so stock 6 with a loss of 1
                    // leaves 5.
                    string sql = "update gift_fullinfo set Amount=Amount-@Amount Where GiftCode=@GiftCode AND ShopCode=@ShopCode ";
                    sqldb.AddSQL(sql, paramgift);
                }

                string leix = "";
                // ExecSQLTran runs the queued rows, and the outcome decides whether OutParameter
                // gets the bill id or the error text.
                bool flag = sqldb.ExecSQLTran(ref leix);
                if (!flag)
                {
                    this.OutParameter = leix;
                }
                else
                {
                    this.OutParameter = id;
                }
                return flag;
            }
            catch (Exception)
            {
                // Any exception ends the call with false and leaves OutParameter unchanged.
                return false;
            }

        }
        #endregion

        #region 礼品入库出库明细相关
        /// <summary>
        /// 取库存明细
        /// </summary>
        /// <param name="shopcode"></param>
        /// <param name="date"></param>
        /// <param name="giftcode"></param>
        /// <returns></returns>
        public bool GetDetail(string shopcode, string date, string giftcode)
        {
            string outparam = "";
            bool returnflag = false;
            // The format placeholder receives either nothing or the fixed text
            // "gift_fullinfo.GiftCode=@GiftCode AND", so the gift code itself still goes in as a
            // parameter. Because the WHERE clause tests gift_fullinfo.shopcode, movements without
            // a matching gift row are dropped despite the left join.
            string strsql = string.Format(@"select  Gift_inout.*,gift_fullinfo.PetName,gift_fullinfo.Amount as AllAmount,gift_fullinfo.GiftCode as GiftCode1,gift_fullinfo.ShopCode,gift_fullinfo.SmallAmount
                    from Gift_inout left JOIN gift_fullinfo 
                    ON (gift_fullinfo.GiftCode=Gift_inout.GiftCode and gift_fullinfo.shopcode=Gift_inout.shopcode)
                    where  {0} gift_fullinfo.shopcode=@shopcode and Gift_inout.OperDate>=@Start",
                   string.IsNullOrEmpty(giftcode) ? "" : "gift_fullinfo.GiftCode=@GiftCode AND");
            SqlCeParameter[] param;
            // The array length follows the clause count: two parameters without a gift code, three
            // with one, with @GiftCode placed at index 2.
            if (string.IsNullOrEmpty(giftcode))
            {
                param = new SqlCeParameter[2];
            }
            else
            {
                param = new SqlCeParameter[3];
                param[2] = new SqlCeParameter("@GiftCode", giftcode);
            }
            param[0] = new SqlCeParameter("@shopcode", shopcode);
            // Movements from this moment onward are returned. DateTime.Parse throws on null or
            // unparsable text, and nothing here catches it.
            param[1] = new SqlCeParameter("@Start", DateTime.Parse(date));
            Database.SqlDB sqldb = new Database.SqlDB();
            returnflag = sqldb.ExecQuerySql(strsql, param, ref outparam, this.bXmlFormat, this.bWithSchema);
            this.OutParameter = outparam;
            return returnflag;
        }

        /// <summary>
        /// 取库存汇总
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <returns>取库存汇总</returns>
        public bool GetSynthesis(string condition)
        {
            bool returnflag = false;
            string outparam = "";
            // Sums movement amounts by label, giving InNum from '入库' rows and OutNum from '出库'
            // rows. For example, 入库 5, 入库 3 and 出库 2 give InNum 8 and OutNum 2. Because SUMs are
            // mixed with plain columns, the statement only runs if the appended condition text
            // supplies a GROUP BY over those columns.
            string strsql = @"select Gift_inout.GiftCode,gift_fullinfo.PetName, SUM( Case WHEN ActionType='入库' then Amount else 0 end) as InNum ,
SUM( Case WHEN ActionType='出库' then Amount  else 0 end) as OutNum ,gift_fullinfo.Amount,
gift_fullinfo.SmallAmount 
from  Gift_inout left join  gift_fullinfo on (gift_fullinfo.GiftCode=Gift_inout.GiftCode and gift_fullinfo.shopcode=Gift_inout.shopcode) where Gift_inout.GiftCode<>'' ";
            string strCondition = "";
            // ConditionHelper turns the condition string into SQL text plus matching parameters.
            // That text is appended straight after the GiftCode<>'' filter, so it has to begin
            // with its own connecting keyword.
            SqlCeParameter[] parameters = ConditionHelper.GetParameters(condition, out strCondition);
            strsql += strCondition;
            Database.SqlDB sqldb = new Database.SqlDB();
            returnflag = sqldb.ExecQuerySql(strsql, parameters, ref outparam, this.bXmlFormat, this.bWithSchema);
            // OutParameter receives the summary rows in the format set by bXmlFormat and
            // bWithSchema.
            this.OutParameter = outparam;

            return returnflag;
        }

        #endregion
    }
}
