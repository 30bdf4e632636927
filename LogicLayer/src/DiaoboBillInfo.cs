/*
 * Records a transfer of stock from one counter to another in the local SQL CE database, and
 * answers queries on saved transfers. Add parses a summary string and an XML table of items. For
 * each item it queues a summary insert, one detail insert and the stock changes for both counters,
 * then runs the whole queue with a single ExecSQLTran call at the end. GetWare, IsWeightExist,
 * InsertWareInfo and SyncWareInfo look up the out counter's or the server's record of an item and
 * queue more statements on the same SqlDB; the WareSource reader supplies defaults for absent
 * columns. The bill number reaches AddTransferDetail through the diaoboflowcode field, so Add sets
 * it before queuing any detail. The query methods put their result text in OutParameter and return
 * whether the query ran.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlServerCe;
using Database;
using Utility;
using RemoteClassAgent;
using SystemConfignamespace;
using System.IO;

namespace LogicLayer
{
    /// <summary>
    /// 调拨单信息
    /// </summary>
    public class DiaoboBillInfo : BussLogicBase
    {
        /// <summary>
        /// Bill number of the transfer being built by Add, read by AddTransferDetail for every
        /// detail row. It starts empty, and after a call it keeps the last bill number Add parsed,
        /// even if that call failed.
        /// </summary>
        string diaoboflowcode = "";

        /// <summary>
        /// 货品来源记录的读取
        /// </summary>
        private class WareSource
        {
            /// <summary>
            /// Source record of one item, from the local inventoryinfo table or from the server.
            /// Only its first row is ever read.
            /// </summary>
            private DataTable table;

            /// <summary>
            /// The table must not be null and must hold at least one row. Has dereferences the
            /// table, and every getter reads Rows[0] once the column exists. Both current callers
            /// check the row count before building one.
            /// </summary>
            public WareSource(DataTable dt)
            {
                table = dt;
            }

            /// <summary>
            /// Column presence alone decides whether a getter reads the row or returns its default.
            /// A column that exists but holds an empty or null value is still read and converted.
            /// </summary>
            public bool Has(string column)
            {
                return table.Columns.Contains(column);
            }

            /// <summary>
            /// A database null converts through ToString to an empty string, so a present but null
            /// column gives "" here, the same as a missing one.
            /// </summary>
            public string GetString(string column)
            {
                return Has(column) ? table.Rows[0][column].ToString() : "";
            }

            /// <summary>
            /// A missing column gives 0. A present column's text goes through
            /// StringConvert.str2double, so anything it cannot read is left to that helper.
            /// </summary>
            public double GetDouble(string column)
            {
                return Has(column) ? StringConvert.str2double(table.Rows[0][column].ToString()) : 0d;
            }

            /// <summary>
            /// The caller's default applies only when the column is absent. For example,
            /// GetInt("amount", 1) gives 1 when there is no amount column, but a present amount
            /// column holding "" goes to str2int32 instead.
            /// </summary>
            public int GetInt(string column, int defaultValue)
            {
                return Has(column) ? StringConvert.str2int32(table.Rows[0][column].ToString()) : defaultValue;
            }

            /// <summary>
            /// A missing column gives 0. A present value is narrowed through str2int8 and returned
            /// as a byte.
            /// </summary>
            public byte GetByte(string column)
            {
                byte value = 0;
                if (Has(column))
                {
                    value = StringConvert.str2int8(table.Rows[0][column].ToString());
                }
                return value;
            }

            /// <summary>
            /// A present but null column returns an empty string, not the current time. Only an
            /// absent column gets the timestamp.
            /// </summary>
            public string GetDateString(string column)
            {
                // A missing date column yields the current time, formatted so that Str2DateTime
                // can parse it.
                return Has(column) ? table.Rows[0][column].ToString() : DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            }
        }

        /// <summary>
        /// 网络根据单号检索柜台;失败则本地
        /// </summary>
        /// <param name="strbillnum"></param>
        /// <returns></returns>
        public bool GetShopcodeByBillnum(string strbillnum)
        {
            // This returns every detail row of the bill through OutParameter. A failure to query
            // gives false, and only a thrown exception is logged to the console.
            try
            {
                // Starts empty so that a failed query still leaves a defined value for
                // OutParameter.
                string strOut = "";
                // The bill number is bound as a parameter, not spliced into the SQL text, so
                // quotes in it cannot change the statement.
                string strSql = "select * from counter_transfer_detail where billnum=@billnum ";
                SqlCeParameter[] Parameters = new SqlCeParameter[] {                                            
                    new SqlCeParameter("@billnum", strbillnum)
                };

                // A fresh SqlDB is used for this single read, separate from any batch Add may be
                // building.
                SqlDB sqldb = new SqlDB();
                bool bReturn = sqldb.ExecQuerySql(strSql, Parameters, ref strOut, bXmlFormat, bWithSchema);
                // OutParameter is set from strOut whether or not the query succeeded, so a failed
                // call hands back whatever ExecQuerySql left in strOut.
                OutParameter = strOut;
                return bReturn;
            }
            catch (Exception ex)
            {
                Console.WriteLine("根据单号检索调拨单数据失败：" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 网络根据单号检索此调拨单guid;
        /// </summary>
        /// <param name="strbillnum"></param>
        /// <returns></returns>
        public bool GetGuidByBillnum(string strbillnum)
        {
            // An exception anywhere below is written to the console and reported as false.
            // OutParameter keeps whatever value it had before.
            try
            {

                // An empty bill number is rejected with a message before any query runs.
                if (string.IsNullOrEmpty(strbillnum))
                {
                    OutParameter = "调拨单的单号不能为空";
                    return false;
                }

                string strOut = "";
                // DISTINCT collapses the bill's detail rows into one row per distinct guid value.
                string strSql = "select distinct guid from counter_transfer_detail where billnum=@billnum ";
                SqlCeParameter[] Parameters = new SqlCeParameter[] {                                            
                    new SqlCeParameter("@billnum", strbillnum)
                };

                SqlDB sqldb = new SqlDB();
                // bXmlFormat and bWithSchema are passed straight through with strOut, whose text
                // becomes OutParameter.
                bool bReturn = sqldb.ExecQuerySql(strSql, Parameters, ref strOut, bXmlFormat, bWithSchema);
                OutParameter = strOut;
                return bReturn;
            }
            catch (Exception ex)
            {
                Console.WriteLine("根据单号检索调拨单数据失败：" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 新增调拨单:保存汇总和明细 并在调出调入柜台之间转移货品
        /// </summary>
        /// <param name="strdbSumInfo">调出柜台;调入柜台;重量;数量;售价;成本;日期;备注;审核人;单号[;guid]</param>
        /// <param name="strXmldbInfo">货品明细</param>
        /// <returns></returns>
        public bool Add(string strdbSumInfo, string strXmldbInfo)
        {
            // Created outside the try block so that the finally block can close it on every return
            // path, including the early ones before OpenDB.
            SqlDB db = new SqlDB();
            try
            {
                // The summary string must hold at least ten fields: out counter, in counter,
                // weight, amount, sale price, cost, date, remark, auditor and bill number. An
                // eleventh field, if present, is the guid.
                string[] suminfo = StringDealer.ParseStringParam_sx(strdbSumInfo);
                // A null result and a short array are rejected the same way, and the raw input is
                // echoed in the message.
                if (suminfo == null || suminfo.Length < 10)
                {
                    OutParameter = "调拨单 输入信息有问题" + strdbSumInfo;
                    return false;
                }

                string outcountercode = suminfo[0];
                string incountercode = suminfo[1];
                // The totals come from the summary string as given. They are not recomputed from
                // the item rows, so the summary row can disagree with the sum of the details.
                double totalweight = StringConvert.str2double(suminfo[2]);
                int totalamount = StringConvert.str2int32(suminfo[3]);
                double totalprice = StringConvert.str2double(suminfo[4]);
                double totalcost = StringConvert.str2double(suminfo[5]);
                // The date parsed here is used for the summary row and for every detail row of
                // this bill.
                DateTime createdate = StringConvert.Str2Date(suminfo[6]);
                string remark = "";
                // The remark is decoded only when it reads as Base64. Any other text is stored as
                // given.
                if (Base64Code.IsBase64(suminfo[7]))
                {
                    remark = Base64Code.Base64Decode(suminfo[7]);
                }
                else
                {
                    remark = suminfo[7];
                }
                // The auditor is stored as the out-counter auditor of the summary row.
                string auditor = suminfo[8];
                // This is kept in a field rather than a local because AddTransferDetail reads it
                // to fill billnum. It must be set before any detail row is queued.
                diaoboflowcode = suminfo[9];

                // Every row must provide the columns warecode, amount, weight, nmintype,
                // nstoneweighttype, nbarcodetype, warename, goldprice, costprice and saleprice. A
                // missing column makes the DataRow indexer throw, and the catch below reports its
                // message.
                DataTable dtWares = XMLDataSetConverter.XMLToDataTable(strXmldbInfo);
                if (dtWares == null || dtWares.Rows.Count == 0)
                {
                    OutParameter = "调拨单 货品明细有问题" + strXmldbInfo;
                    return false;
                }

                string guid = "";
                // Indexes 0 to 9 are always present after the length check, so only the optional
                // eleventh field needs its own check.
                if (suminfo.Length >= 11)
                {
                    guid = suminfo[10];
                }
                // A missing or empty guid gets a fresh one, so every bill row carries a guid.
                if (string.IsNullOrEmpty(guid))
                {
                    guid = Guid.NewGuid().ToString();
                }

                string strError = "";
                // The lookups made inside the loop use this same SqlDB, so it is opened before any
                // of them run. A failure returns the open error before anything is queued.
                if (!db.OpenDB(ref strError))
                {
                    OutParameter = strError;
                    return false;
                }

                //调拨汇总
                string strSumSql = @"insert into counter_transfer (billnum,outcountercode,incountercode,outcounterdate,amount,weight,cost,price,outcounterauditor,remark,guid)
                    values (@billnum,@outcountercode,@incountercode,@createdate,@amount,@weight,@cost,@price,@auditor,@remark,@guid)";
                // The guid is stored only on the summary row. The detail rows link to the bill
                // through billnum.
                SqlCeParameter[] paramsSum = new SqlCeParameter[] {
                                                new SqlCeParameter("@billnum",diaoboflowcode),
                                                new SqlCeParameter("@outcountercode",outcountercode),
                                                new SqlCeParameter("@incountercode",incountercode),
                                                new SqlCeParameter("@createdate",createdate),
                                                new SqlCeParameter("@amount",totalamount),
                                                new SqlCeParameter("@weight",totalweight),
                                                new SqlCeParameter("@cost",totalcost),
                                                new SqlCeParameter("@price",totalprice),
                                                new SqlCeParameter("@auditor",auditor),
                                                new SqlCeParameter("@remark",remark),
                                                new SqlCeParameter("@guid",guid)
                                                };

                // AddSQL only queues the statement. Every queued insert and update is run together
                // by ExecSQLTran after the loop. The lookups made inside the loop (GetWare,
                // IsWeightExist, InsertWareInfo) read the database as it was before this bill.
                db.AddSQL(strSumSql, paramsSum);

                // Each row queues its statements in a fixed order: the detail insert, then the
                // in-counter change, the out-counter change, and the flow re-flagging.
                for (int index = 0; index < dtWares.Rows.Count; index++)
                {
                    DataRow row = dtWares.Rows[index];
                    // The item code keys every lookup and update for this row, for both counters.
                    string warecode = row["warecode"].ToString();

                    short goldcode, stonecode, stylecode, classcode;
                    // GetWare succeeds only when the out counter holds the item locally. Its class
                    // codes are then copied into the detail row.
                    bool bb = GetWare(ref db, warecode, incountercode, outcountercode, out goldcode, out stonecode, out stylecode, out classcode);
                    if (!bb)
                    {
                        // In unit type 3, an item the out counter lacks locally is fetched from
                        // the central server. Only its detail row is recorded, and the
                        // stock-moving steps below are skipped for it. In any other unit type a
                        // missing item fails the whole bill without setting OutParameter. Nothing
                        // queued so far has run, so no partial bill is written.
                        if (SystemConfig.unittype == "3")
                        {
                            // Here the in counter is synced from the server, since the counter
                            // code passed in is incountercode. Codes that the server does not
                            // return stay -1 in the detail row.
                            if (SyncWareInfo(ref db, warecode, incountercode, out goldcode, out stonecode, out stylecode, out classcode))
                            {
                                AddTransferDetail(ref db, row, warecode, goldcode, stonecode, stylecode, classcode, createdate);
                                continue;
                            }
                            OutParameter = "远程rpc服务异常";
                            return false;
                        }
                        // This path returns without setting OutParameter, so the caller sees
                        // whatever an earlier call left there.
                        return false;
                    }

                    // These values are parsed again inside AddTransferDetail from the same row, so
                    // the detail row and the stock changes agree.
                    int amount = StringConvert.str2int32(row["amount"].ToString());
                    double weight = StringConvert.str2double(row["weight"].ToString());
                    // nmintype picks which stock columns move below. Any value other than 1, 2 or
                    // 3 queues no stock change for the item, though its detail row and flow
                    // re-flagging are still queued.
                    int nmintype = StringConvert.str2int8(row["nmintype"].ToString());
                    int nstoneweighttype = StringConvert.str2int8(row["nstoneweighttype"].ToString());
                    // nbarcodetype is parsed with str2int32 while the two type fields use
                    // str2int8. Only its equality with 1 matters below.
                    int nbarcodetype = StringConvert.str2int32(row["nbarcodetype"].ToString());

                    // The detail row is queued before the stock statements, so in the batch it
                    // runs ahead of them.
                    AddTransferDetail(ref db, row, warecode, goldcode, stonecode, stylecode, classcode, createdate);

                    // This checks for a weighinfo row at the in counter, not an inventoryinfo row.
                    // A query exception also counts as "not there" and leads to InsertWareInfo.
                    bool bInExist = IsWeightExist(ref db, incountercode, warecode);

                    //更新柜台货品信息
                    if (nmintype == 2)
                    {
                        // For nmintype 2 only amount moves. For example, amount 3 adds 3 at the in
                        // counter when its weighinfo row exists, and subtracts 3 at the out
                        // counter in either case.
                        if (bInExist)
                        {
                            string strInSql = @"update inventoryinfo set amount=amount+@amount where inventoryflwcode=@warecode and countercode=@countercode";
                            SqlCeParameter[] paramsIn = new SqlCeParameter[]{
                                                new SqlCeParameter("@amount",amount),
                                                new SqlCeParameter("@countercode",incountercode),
                                                new SqlCeParameter("@warecode",warecode)
                                                };

                            db.AddSQL(strInSql, paramsIn);
                        }
                        else
                        {
                            // InsertWareInfo's return value is not checked. If the out counter has
                            // no source row, the out-counter decrement below is still queued.
                            InsertWareInfo(ref db, incountercode, outcountercode, warecode, amount, weight);
                        }

                        // The out counter is decreased by the same amount in both cases. Nothing
                        // here keeps it from going below zero.
                        string strOutSql = @"update inventoryinfo set amount=amount-@amount where inventoryflwcode=@warecode and countercode=@countercode";
                        SqlCeParameter[] paramsOut = new SqlCeParameter[]{
                                                new SqlCeParameter("@amount",amount),
                                                new SqlCeParameter("@countercode",outcountercode),
                                                new SqlCeParameter("@warecode",warecode)
                                                };

                        db.AddSQL(strOutSql, paramsOut);
                    }
                    else if (nmintype == 3)
                    {
                        // nmintype 3 moves amount and weight together. For example, amount 2 and
                        // weight 7.5 add 2 and 7.5 at the in counter and subtract them at the out
                        // counter.
                        if (bInExist)
                        {
                            string strInSql = @"update inventoryinfo set amount=amount+@amount,weight=weight+@weight where inventoryflwcode=@warecode and countercode=@countercode";
                            SqlCeParameter[] paramsIn = new SqlCeParameter[]{
                                                new SqlCeParameter("@amount",amount),
                                                new SqlCeParameter("@weight",weight),
                                                new SqlCeParameter("@countercode",incountercode),
                                                new SqlCeParameter("@warecode",warecode)
                                                };

                            db.AddSQL(strInSql, paramsIn);
                        }
                        else
                        {
                            InsertWareInfo(ref db, incountercode, outcountercode, warecode, amount, weight);
                        }

                        // This subtraction matches the in-counter addition above, so the totals
                        // over both counters stay the same when both rows exist.
                        string strOutSql = @"update inventoryinfo set amount=amount-@amount,weight=weight-@weight where inventoryflwcode=@warecode and countercode=@countercode";
                        SqlCeParameter[] paramsOut = new SqlCeParameter[]{
                                                new SqlCeParameter("@amount",amount),
                                                new SqlCeParameter("@weight",weight),
                                                new SqlCeParameter("@countercode",outcountercode),
                                                new SqlCeParameter("@warecode",warecode)
                                                };

                        db.AddSQL(strOutSql, paramsOut);
                    }
                    else if (nmintype == 1)
                    {
                        // Type 1 items with nstoneweighttype 0 and nbarcodetype 1 are handled like
                        // type 3, adding and subtracting weight and amount. Every other type 1
                        // combination is moved as a whole row.
                        if (nstoneweighttype == 0 && nbarcodetype == 1)
                        {
                            if (bInExist)
                            {
                                // The SET order differs from the type 3 statement, but the
                                // parameters bind by name, so the effect is the same.
                                string strInSql = @"update inventoryinfo set weight=weight+@weight,amount=amount+@amount where inventoryflwcode=@warecode and countercode=@countercode";
                                SqlCeParameter[] paramsIn = new SqlCeParameter[]{
                                                new SqlCeParameter("@weight",weight),
                                                new SqlCeParameter("@countercode",incountercode),
                                                new SqlCeParameter("@warecode",warecode),
                                                new SqlCeParameter("@amount",amount)
                                                };

                                db.AddSQL(strInSql, paramsIn);
                            }
                            else
                            {
                                InsertWareInfo(ref db, incountercode, outcountercode, warecode, amount, weight);
                            }

                            // Queued even when InsertWareInfo created the in-counter row, so the
                            // out counter is reduced either way.
                            string strOutSql = @"update inventoryinfo set weight=weight-@weight,amount=amount-@amount where inventoryflwcode=@warecode and countercode=@countercode";
                            SqlCeParameter[] paramsOut = new SqlCeParameter[]{
                                                new SqlCeParameter("@weight",weight),
                                                new SqlCeParameter("@countercode",outcountercode),
                                                new SqlCeParameter("@warecode",warecode),
                                                new SqlCeParameter("@amount",amount)
                                                };

                            db.AddSQL(strOutSql, paramsOut);
                        }
                        else
                        {
                            // Re-homing changes the counter and shop codes of the existing row
                            // instead of adding and subtracting. The shop is looked up from the in
                            // counter.
                            CounterInfo counterinfo = new CounterInfo();
                            // The shop is looked up once per moved row. The out counter's row
                            // takes the shop of the counter it moves to.
                            string strShopCode = counterinfo.GetShopByCounterLocal(incountercode);

                            //单件货品直接转到调入柜台
                            string strMoveSql = @"update inventoryinfo set countercode=@tocountercode,shopcode=@inshopcode where inventoryflwcode=@warecode and countercode=@fromcountercode";
                            // The WHERE clause matches the out counter's row only. If the out
                            // counter has no row for the item, the update changes nothing and no
                            // error arises here.
                            SqlCeParameter[] paramsMove = new SqlCeParameter[]{
                                                new SqlCeParameter("@tocountercode",incountercode),
                                                new SqlCeParameter("@warecode",warecode),
                                                new SqlCeParameter("@inshopcode",strShopCode),
                                                new SqlCeParameter("@fromcountercode",outcountercode)
                                                };

                            db.AddSQL(strMoveSql, paramsMove);
                        }
                    }

                    // The out counter's flow rows for this item (billto 1) are flagged for upload
                    // again.
                    string strUpdateCounterflowSql = "";
                    // Queued for every item that reaches this point, whatever its nmintype, so the
                    // out counter's flow rows are marked for upload again.
                    strUpdateCounterflowSql = @"update counterflow set uploadflag=0 where billto = 1 
                and counterwareflwcode=@warecode and countercode=@countercode";

                    SqlCeParameter[] paramsF = new SqlCeParameter[]{                            
                                                new SqlCeParameter("@countercode",outcountercode),							
                                                new SqlCeParameter("@warecode",warecode)
                                                };

                    // The weighinfo check and the InsertWareInfo lookup above read the database
                    // before this batch runs, so two rows with the same item code in one bill both
                    // see the state before the bill.
                    db.AddSQL(strUpdateCounterflowSql, paramsF);

                    // Unit type 3 also re-flags the shop-level flow rows (billto 4), which are
                    // keyed by the configured shop code rather than a counter.
                    if (SystemConfig.unittype == "3")
                    {
                        string strUpdateCounterflowSql2 = @"update counterflow set uploadflag=0 where billto = 4 
                            and counterwareflwcode=@warecode and countercode=@shopcode";

                        SqlCeParameter[] paramsF2 = new SqlCeParameter[]{                            
                                                new SqlCeParameter("@shopcode",SystemConfig.shopcode),							
                                                new SqlCeParameter("@warecode",warecode)
                                                };

                        // Queued after the billto 1 update for the same item, in loop order.
                        db.AddSQL(strUpdateCounterflowSql2, paramsF2);
                    }
                }

                // The connection is closed before ExecSQLTran runs the queued batch. The finally
                // block closes it again whichever path returns.
                db.CloseDB();
                // Collects the batch error text. It becomes OutParameter only when the batch
                // fails.
                string strTranError = "";
                // Every statement queued above runs here. Until this call none of them has touched
                // the database.
                bool bReturn = db.ExecSQLTran(ref strTranError);
                if (!bReturn)
                {
                    // The failure text goes to the caller in place of the bill number.
                    OutParameter = strTranError;
                }
                else
                {
                    // On success the caller gets back the bill number.
                    OutParameter = diaoboflowcode;
                }
                return bReturn;
            }
            catch (Exception ex)
            {
                // An exception before ExecSQLTran leaves the queued statements unrun, so nothing
                // from this bill is written on that path.
                OutParameter = ex.Message;
                return false;
            }
            finally
            {
                // Runs on every exit, including the early returns inside the try block, and after
                // the explicit close before ExecSQLTran.
                db.CloseDB();
            }
        }

        /// <summary>
        /// 记录调拨明细
        /// </summary>
        private void AddTransferDetail(ref SqlDB db, DataRow row, string warecode, short goldcode, short stonecode, short stylecode, short classcode, DateTime createdate)
        {
            // Re-parses the row so the detail carries the same converted values that Add used for
            // the stock changes.
            int amount = StringConvert.str2int32(row["amount"].ToString());
            double weight = StringConvert.str2double(row["weight"].ToString());
            int nmintype = StringConvert.str2int8(row["nmintype"].ToString());
            int nstoneweighttype = StringConvert.str2int8(row["nstoneweighttype"].ToString());
            int nbarcodetype = StringConvert.str2int32(row["nbarcodetype"].ToString());

            // The detail row stores the per-item quantities and prices, and the measuring and
            // barcode types used to pick the stock path.
            string strDetailSql = @"insert into counter_transfer_detail (billnum,inventoryflwcode,warename,goldcode,stonecode,stylecode,classcode,amount,weight,
                goldprice,cost,price,createdate,nmintype,nstoneweighttype,nbarcodetype)
                values (@billnum,@warecode,@warename,@goldcode,@stonecode,@stylecode,@classcode,@amount,@weight,
                @goldprice,@cost,@price,@createdate,@nmintype,@nstoneweighttype,@nbarcodetype)";
            // The row's costprice and saleprice columns fill the detail's cost and price columns.
            // The bill number comes from the diaoboflowcode field, not from a parameter.
            SqlCeParameter[] paramsemp = new SqlCeParameter[]{
                                                new SqlCeParameter("@billnum",diaoboflowcode),
                                                new SqlCeParameter("@warecode",warecode),
                                                new SqlCeParameter("@warename",row["warename"].ToString()),
                                                new SqlCeParameter("@goldcode",goldcode),
                                                new SqlCeParameter("@stonecode",stonecode),
                                                new SqlCeParameter("@stylecode",stylecode),
                                                new SqlCeParameter("@classcode",classcode),
                                                new SqlCeParameter("@amount",amount),
                                                new SqlCeParameter("@weight",weight),
                                                new SqlCeParameter("@goldprice",StringConvert.str2double(row["goldprice"].ToString())),
                                                new SqlCeParameter("@cost",StringConvert.str2double(row["costprice"].ToString())),
                                                new SqlCeParameter("@price",StringConvert.str2double(row["saleprice"].ToString())),
                                                new SqlCeParameter("@createdate",createdate),
                                                new SqlCeParameter("@nmintype",nmintype),
                                                new SqlCeParameter("@nstoneweighttype",nstoneweighttype),
                                                new SqlCeParameter("@nbarcodetype",nbarcodetype)
                                                };

            // Only queued. The insert runs with the rest of the batch in ExecSQLTran.
            db.AddSQL(strDetailSql, paramsemp);
        }

        /// <summary>
        /// 检查counterFlow的计量方式 是否要来更新weighinfo表
        /// </summary>
        /// <param name="db"></param>
        /// <param name="countercode"></param>
        /// <param name="warecode"></param>
        /// <returns></returns>
        private bool IsWeightExist(ref SqlDB db, string countercode, string warecode)
        {
            // Receives the error text from CountNum. It is not read afterwards.
            string strOut = "";
            try
            {
                // This checks weighinfo rather than inventoryinfo, so an in-counter inventory row
                // without a weighinfo row still takes the insert path in Add.
                string strSql = "select * from weighinfo where countercode=@countercode and inventoryflwcode=@inventoryflwcode";
                // CountNum takes no statement argument, so the query is set on db.SqlStr first.
                // This replaces whatever SqlStr held on the shared SqlDB.
                db.SqlStr = strSql;
                SqlCeParameter[] Parameters = new SqlCeParameter[]{
                                                new SqlCeParameter("@inventoryflwcode",warecode),
                                                new SqlCeParameter("@countercode",countercode)
                                              };

                // Any count above zero counts as present. A failed count that returns 0 or less
                // counts as absent, the same as an exception.
                if (db.CountNum(Parameters, ref strOut) > 0)
                {
                    return true;
                }

                return false;
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 把调出柜台的货品信息复制到调入柜台 调入柜台已有则更新
        /// </summary>
        /// <param name="db"></param>
        /// <param name="incountercode"></param>
        /// <param name="outcountercode"></param>
        /// <param name="warecode"></param>
        /// <param name="newamount"></param>
        /// <param name="newweight"></param>
        /// <returns></returns>
        public bool InsertWareInfo(ref SqlDB db, string incountercode, string outcountercode, string warecode, int newamount, double newweight)
        {
            // Receives error text from both lookups. It is not examined, so a failed lookup looks
            // like an empty result.
            string strErrorInfo = "";
            try
            {
                // Reads the out counter's row for the item. It is the source of everything copied
                // to the in counter.
                string getwarecount = @" select * from inventoryinfo where inventoryflwcode=@warecode and countercode=@countercode";
                SqlCeParameter[] paramsgw = new SqlCeParameter[] {                            
                                                new SqlCeParameter("@warecode",warecode),                                                
                                                new SqlCeParameter("@countercode",outcountercode)                                                
                                                };

                DataTable dt = db.ExecQuerySqlLocalLong(getwarecount, paramsgw, ref strErrorInfo);

                // With no source row nothing is queued and false is returned. Add does not check
                // this result.
                if (dt == null || dt.Rows.Count == 0)
                {
                    return false;
                }

                WareSource src = new WareSource(dt);
                // These codes come from the local source row with 0 as the default. They are
                // passed on as int, whereas GetWare and SyncWareInfo use short.
                int goldcode = src.GetInt("goldcode", 0);
                int stonecode = src.GetInt("stonecode", 0);
                int stylecode = src.GetInt("stylecode", 0);
                int classcode = src.GetInt("classcode", 0);

                // Queues a picture download if the source names a picture that is missing locally,
                // before any inventory statement is queued.
                DownloadPictureIfMissing(src, warecode);

                CounterInfo counterinfo = new CounterInfo();
                // The new row takes the shop of the in counter, not the out counter's shop.
                string shopcode = counterinfo.GetShopByCounterLocal(incountercode);

                // A record without an nmintype column is treated as type 1.
                int nmintype = src.Has("nmintype") ? src.GetByte("nmintype") : 1;
                // Read once and used both as the zero-weight test and, for nmintype 2, as the
                // weight written to the new row.
                double sourceweight = src.GetDouble("weight");
                double sourcesaleprice = src.GetDouble("saleprice");

                // These stay 0 for any nmintype other than 1, 2 or 3. Only the sale price then
                // falls back to the source value.
                double costprice = 0;
                double saleprice = 0;
                double totalcost = 0;
                double totalsaleprice = 0;

                //按计量方式计算调入的成本和售价
                if (nmintype == 2)
                {
                    // The caller's weight is replaced by the source row's whole weight. Unit
                    // prices are multiplied by the moved amount: costprice 100 and amount 3 give
                    // totalcost 300.
                    newweight = sourceweight;
                    costprice = src.GetDouble("costprice");
                    saleprice = sourcesaleprice;
                    totalcost = costprice * newamount;
                    totalsaleprice = sourcesaleprice * newamount;
                }
                else if (nmintype == 3 || nmintype == 1)
                {
                    // Price is weight times the gold unit price, and the total equals it. For
                    // example, weight 2.5 and goldcostprice 400 give costprice 1000 and totalcost
                    // 1000. A source weight of 0 leaves every figure at 0.
                    if (sourceweight != 0)
                    {
                        costprice = newweight * src.GetDouble("goldcostprice");
                        saleprice = newweight * src.GetDouble("goldsaleprice");
                        totalcost = costprice;
                        totalsaleprice = saleprice;
                    }
                    else
                    {
                        costprice = 0;
                        saleprice = 0;
                    }
                }

                //调入柜台已有此货品则更新
                string strExistSql = @"select inventoryflwcode from inventoryinfo where inventoryflwcode=@warecode and countercode=@countercode";
                // Checks the in counter this time, using the same SqlDB as the source lookup.
                SqlCeParameter[] paramsExist = new SqlCeParameter[] {
                                                new SqlCeParameter("@warecode",warecode),
                                                new SqlCeParameter("@countercode",incountercode)
                                                };

                // A null result counts as not existing, so a failed lookup leads to the insert
                // path.
                DataTable dtExist = db.ExecQuerySqlLocalLong(strExistSql, paramsExist, ref strErrorInfo);
                // When the in counter already has the item, the source row's own values are
                // written over it. The figures computed above are not used on this path.
                if (dtExist != null && dtExist.Rows.Count >= 1)
                {
                    // The update copies the source row's amount, weight and prices in full,
                    // replacing the in counter's values rather than adding to them.
                    AddWareUpdateSql(ref db, src, warecode, incountercode, shopcode);
                    return true;
                }

                // A sale price left at 0 (zero source weight, or a zero gold sale price) falls
                // back to the source row's sale price.
                if (saleprice == 0)
                {
                    // This applies only to the insert path. Cost figures have no such fallback and
                    // can stay 0.
                    saleprice = sourcesaleprice;
                }

                // The create statement inserts only the key, quantity and price columns, and
                // AddWareInsertSql then fills the rest with an update on the same key. Both are
                // queued in this order and must stay that way, or the update finds no row.
                AddWareCreateSql(ref db, warecode, incountercode, newamount, newweight,
                    StringConvert.Str2DateTime(src.GetDateString("storagetime")), costprice, totalcost, saleprice, totalsaleprice);
                // The codes passed here are the out counter's values read above, not recomputed.
                AddWareInsertSql(ref db, src, warecode, incountercode, shopcode, goldcode, stonecode, stylecode, classcode);
            }
            catch (Exception)
            {
                // Returns false on any exception. Statements queued before the throw stay in the
                // batch and run with it.
                return false;
            }
            // Reached only on the insert path. The update path has already returned true.
            return true;
        }

        /// <summary>
        /// 检索调出柜台的货品分类码
        /// </summary>
        /// <param name="db"></param>
        /// <param name="warecode"></param>
        /// <param name="incountercode"></param>
        /// <param name="outcountercode"></param>
        /// <param name="goldcode"></param>
        /// <param name="stonecode"></param>
        /// <param name="stylecode"></param>
        /// <param name="classcode"></param>
        /// <returns></returns>
        public bool GetWare(ref SqlDB db, string warecode, string incountercode, string outcountercode, out short goldcode, out short stonecode, out short stylecode, out short classcode)
        {
            // -1 marks codes that were not found. Add copies these into the detail row only after
            // a successful lookup or a server sync.
            goldcode = -1;
            stonecode = -1;
            stylecode = -1;
            classcode = -1;
            string strErrorInfo = "";

            // Only the out counter's row is consulted. The item's class codes come from that row.
            string strCountSql = @"select * from inventoryinfo where inventoryflwcode=@warecode and countercode=@countercode";

            SqlCeParameter[] param = new SqlCeParameter[] {                                         
                new SqlCeParameter("@warecode",warecode),
                new SqlCeParameter("@countercode",outcountercode)
                };

            // The error text is ignored, so a failed query and a missing row both return false.
            DataTable dt = db.ExecQuerySqlLocalLong(strCountSql, param, ref strErrorInfo);
            if (dt != null && dt.Rows.Count >= 1)
            {
                // The four columns are read without a presence check. If one is missing the
                // indexer throws, and Add's catch reports the message.
                goldcode = StringConvert.str2int16(dt.Rows[0]["goldcode"].ToString());
                stonecode = StringConvert.str2int16(dt.Rows[0]["stonecode"].ToString());
                stylecode = StringConvert.str2int16(dt.Rows[0]["stylecode"].ToString());
                classcode = StringConvert.str2int16(dt.Rows[0]["classcode"].ToString());

                return true;
            }

            // Add then falls back to SyncWareInfo in unit type 3, and fails the bill otherwise.
            return false;
        }

        /// <summary>
        /// Fetches the item's record for the given counter from the central server and queues
        /// either an update of the local row or a create-and-fill pair for it. It returns false
        /// when the server cannot be reached or any step throws, and true otherwise, including when
        /// the server has no record.
        /// </summary>
        public bool SyncWareInfo(ref SqlDB db, string warecode, string countercode, out short goldcode, out short stonecode, out short stylecode, out short classcode)
        {
            // These defaults stay in place for every code the server does not supply.
            goldcode = -1;
            stonecode = -1;
            stylecode = -1;
            classcode = -1;
            string strErrorInfo = "";

            // This records whether the counter already holds the item. It decides between
            // overwriting the row and creating a new one once the server data arrives.
            bool bIsExist = false;
            try
            {
                // Local check of the target counter, run before any network call.
                string strCountSql = @"select * from inventoryinfo where inventoryflwcode=@warecode and countercode=@countercode";

                SqlCeParameter[] param = new SqlCeParameter[] {                                         
                new SqlCeParameter("@warecode",warecode),
                new SqlCeParameter("@countercode",countercode)                
                };

                DataTable dt = db.ExecQuerySqlLocalLong(strCountSql, param, ref strErrorInfo);
                if (dt == null || dt.Rows.Count == 0)
                {
                    bIsExist = false;
                }
                else
                {
                    bIsExist = true;
                }

                //服务器远程同步数据;
                if (!ServerRpcProxyerNoUI.bInit)
                {

                    //动态获得服务器地址
                    ServerRpcProxyerNoUI.strServerIP = NetInfo.DnsParseIp(SystemConfig.serverip);
                    if (string.IsNullOrEmpty(ServerRpcProxyerNoUI.strServerIP))
                    {
                        Console.WriteLine("服务器DNS域名【{0}】动态解析不出来", SystemConfig.serverip);
                        OutParameter = "远程rpc服务异常";
                        return false;
                    }

                    // The port is set only after the address resolves, so a failed lookup leaves
                    // the previous port in place.
                    ServerRpcProxyerNoUI.strPort = SystemConfig.serverport;

                    //同步远程服务器数据
                    if (!ServerRpcProxyerNoUI.InitServerProxy())
                    {
                        Console.WriteLine("远程服务器货品表数据获取失败 请检查网络问题");
                        OutParameter = "远程rpc服务异常";
                        return false;
                    }
                }

                // The condition is sent to the server as text, so single quotes in the codes are
                // doubled. A null code becomes an empty string.
                string strCondition = string.Format(@"inventoryflwcode='{0}' and countercode='{1}'",
                    (warecode ?? "").Replace("'", "''"), (countercode ?? "").Replace("'", "''"));
                // The server's error text is discarded. A null result and an empty table are
                // treated alike just below.
                dt = ServerRpcProxyerNoUI.GetRPC("Win7InventoryXMLData", strCondition, out strErrorInfo);
                // If the server has no record, this still returns true with all codes at -1. The
                // bill is then saved with a detail row but no inventory change.
                if (dt == null || dt.Rows.Count == 0)
                {
                    //放弃查询来避免开单不显示;
                    return true;
                }

                // Only the first returned row is used. Codes stay -1 for any column the server
                // omits.
                WareSource src = new WareSource(dt);

                // Each code is converted to short only when its column is present, so a partial
                // server record still yields the codes it has.
                if (src.Has("goldcode"))
                {
                    goldcode = StringConvert.str2int16(src.GetString("goldcode"));
                }

                if (src.Has("stonecode"))
                {
                    stonecode = StringConvert.str2int16(src.GetString("stonecode"));
                }

                if (src.Has("stylecode"))
                {
                    stylecode = StringConvert.str2int16(src.GetString("stylecode"));
                }

                if (src.Has("classcode"))
                {
                    classcode = StringConvert.str2int16(src.GetString("classcode"));
                }

                // Picture download uses the server's path, under the same unit type and
                // missing-file conditions as for local sources.
                DownloadPictureIfMissing(src, warecode);

                CounterInfo counterinfo = new CounterInfo();
                // The shop is taken from the local counter table, not from the server record.
                string shopcode = counterinfo.GetShopByCounterLocal(countercode);

                if (bIsExist)
                {
                    // The existing local row is overwritten with the server's quantities and
                    // prices. Names and codes are left as they were.
                    AddWareUpdateSql(ref db, src, warecode, countercode, shopcode);
                }
                else
                {
                    // A new row takes its amount from the server, or 1 if absent. Its totals are
                    // copied as given, not recomputed.
                    AddWareCreateSql(ref db, warecode, countercode, src.GetInt("amount", 1), src.GetDouble("weight"),
                        StringConvert.Str2DateTime(src.GetDateString("storagetime")), src.GetDouble("costprice"),
                        src.GetDouble("totalcost"), src.GetDouble("saleprice"), src.GetDouble("totalsaleprice"));
                    // Runs after the create statement on the same key, with the codes parsed
                    // above, -1 where the server omitted them.
                    AddWareInsertSql(ref db, src, warecode, countercode, shopcode, goldcode, stonecode, stylecode, classcode);
                }

            }
            catch (Exception)
            {
                // An exception is reported only as false. Add turns that into the remote-service
                // error text.
                return false;
            }

            return true;
        }

        /// <summary>
        /// 本地没有的货品图片登记下载
        /// </summary>
        private void DownloadPictureIfMissing(WareSource src, string warecode)
        {
            // Sources without a picturepath column never queue a download.
            if (src.Has("picturepath"))
            {
                string picturePath = src.GetString("picturepath");
                // File.Exists checks the path as stored. A relative path is resolved against the
                // process's working directory.
                if (SystemConfig.unittype == "3" && !string.IsNullOrEmpty(picturePath) && !File.Exists(picturePath))
                {
                    DownFileCmd dc = new DownFileCmd();
                    // Registers the download through DownFileCmd; the download itself is not run
                    // here.
                    dc.WriteFileInfo(1, warecode, picturePath);
                }
            }
        }

        /// <summary>
        /// 按来源记录更新柜台货品
        /// </summary>
        private void AddWareUpdateSql(ref SqlDB db, WareSource src, string warecode, string countercode, string shopcode)
        {
            // Overwrites the quantity, price and flag columns and the shop code of an existing
            // row, keyed by item and counter. Codes, names and barcodes are not touched.
            string updatesql = @"update inventoryinfo set amount=@amount,weight=@weight,costprice=@costprice,totalcost=@totalcost,saleprice=@saleprice,
                totalsaleprice=@totalsaleprice,certificationcost=@certificationcost,discountrate=@discountrate,stonenum=@stonenum,
                exactremainweight=@exactremainweight,showprice=@showprice,showweight=@showweight,storageprice=@storageprice,goldprice=@goldprice,
                recordsellcost=@recordsellcost,goldcost=@goldcost,auditor=@auditor,shopcode=@shopcode,remark=@remark,retailprice=@retailprice,
                originalprice=@originalprice,wholesaleprice=@wholesaleprice,discount=@discount,goldsaleprice=@goldsaleprice,goldcostprice=@goldcostprice,
                borrowoutprice=@borrowoutprice,maintainprice=@maintainprice,retailexchangecost=@retailexchangecost,retailadditional=@retailadditional,
                additional=@additional,otherprofit=@otherprofit,retailotherprofit=@retailotherprofit,albumprofit=@albumprofit,goldprocost=@goldprocost,
                exchangecost=@exchangecost,isprint=@isprint,isdisplay=@isdisplay,islock=@islock
                where inventoryflwcode=@warecode and countercode=@countercode";

            // Missing source columns write defaults: amount 1, the other numbers 0, the texts "".
            // Discount is cast from double to int, which truncates toward zero, so 8.9 becomes 8.
            SqlCeParameter[] paramsemp = new SqlCeParameter[] {
                                                new SqlCeParameter("@warecode",warecode),
                                                new SqlCeParameter("@countercode",countercode),
                                                new SqlCeParameter("@amount",src.GetInt("amount", 1)),
                                                new SqlCeParameter("@weight",src.GetDouble("weight")),
                                                new SqlCeParameter("@costprice",src.GetDouble("costprice")),
                                                new SqlCeParameter("@totalcost",src.GetDouble("totalcost")),
                                                new SqlCeParameter("@saleprice",src.GetDouble("saleprice")),
                                                new SqlCeParameter("@totalsaleprice",src.GetDouble("totalsaleprice")),
                                                new SqlCeParameter("@certificationcost",src.GetDouble("certificationcost")),
                                                new SqlCeParameter("@discountrate",src.GetDouble("discountrate")),
                                                new SqlCeParameter("@stonenum",src.GetDouble("stonenum")),
                                                new SqlCeParameter("@exactremainweight",src.GetDouble("exactremainweight")),
                                                new SqlCeParameter("@showprice",src.GetDouble("showprice")),
                                                new SqlCeParameter("@showweight",src.GetDouble("showweight")),
                                                new SqlCeParameter("@storageprice",src.GetDouble("storageprice")),
                                                new SqlCeParameter("@goldprice",src.GetDouble("goldprice")),
                                                new SqlCeParameter("@recordsellcost",src.GetDouble("recordsellcost")),
                                                new SqlCeParameter("@goldcost",src.GetDouble("goldcost")),
                                                new SqlCeParameter("@auditor",src.GetString("auditor")),
                                                new SqlCeParameter("@shopcode",shopcode),
                                                new SqlCeParameter("@remark",src.GetString("remark")),
                                                new SqlCeParameter("@retailprice",src.GetDouble("retailprice")),
                                                new SqlCeParameter("@originalprice",src.GetDouble("originalprice")),
                                                new SqlCeParameter("@wholesaleprice",src.GetDouble("wholesaleprice")),
                                                new SqlCeParameter("@discount",(int)src.GetDouble("discount")),
                                                new SqlCeParameter("@goldsaleprice",src.GetDouble("goldsaleprice")),
                                                new SqlCeParameter("@goldcostprice",src.GetDouble("goldcostprice")),
                                                new SqlCeParameter("@borrowoutprice",src.GetDouble("borrowoutprice")),
                                                new SqlCeParameter("@maintainprice",src.GetDouble("maintainprice")),
                                                new SqlCeParameter("@retailexchangecost",src.GetDouble("retailexchangecost")),
                                                new SqlCeParameter("@retailadditional",src.GetDouble("retailadditional")),
                                                new SqlCeParameter("@additional",src.GetDouble("additional")),
                                                new SqlCeParameter("@otherprofit",src.GetDouble("otherprofit")),
                                                new SqlCeParameter("@retailotherprofit",src.GetDouble("retailotherprofit")),
                                                new SqlCeParameter("@albumprofit",src.GetDouble("albumprofit")),
                                                new SqlCeParameter("@goldprocost",src.GetDouble("goldprocost")),
                                                new SqlCeParameter("@exchangecost",src.GetDouble("exchangecost")),
                                                new SqlCeParameter("@isprint",src.GetByte("isprint")),
                                                new SqlCeParameter("@isdisplay",src.GetByte("isdisplay")),
                                                new SqlCeParameter("@islock",src.GetByte("islock"))
                                                };

            // Queued on the caller's SqlDB and run only in Add's batch.
            db.AddSQL(updatesql, paramsemp);
        }

        /// <summary>
        /// 新建柜台货品的数量和价格
        /// </summary>
        private void AddWareCreateSql(ref SqlDB db, string warecode, string countercode, int amount, double weight, DateTime storagetime,
            double costprice, double totalcost, double saleprice, double totalsaleprice)
        {
            // Creates the row with only its key, quantities, storage time and price totals.
            // AddWareInsertSql fills the other columns by a later update.
            string createsql = @"insert into inventoryinfo (inventoryflwcode,countercode,amount,weight,storagetime,costprice,totalcost,saleprice,totalsaleprice)
                values (@warecode,@countercode,@amount,@weight,@storagetime,@costprice,@totalcost,@saleprice,@totalsaleprice)";

            // The values come from the caller, so InsertWareInfo's computed prices and
            // SyncWareInfo's server values both pass through here unchanged.
            SqlCeParameter[] paramscreated = new SqlCeParameter[] {
                                                new SqlCeParameter("@warecode",warecode),
                                                new SqlCeParameter("@countercode",countercode),
                                                new SqlCeParameter("@amount",amount),
                                                new SqlCeParameter("@weight",weight),
                                                new SqlCeParameter("@storagetime",storagetime),
                                                new SqlCeParameter("@costprice",costprice),
                                                new SqlCeParameter("@totalcost",totalcost),
                                                new SqlCeParameter("@saleprice",saleprice),
                                                new SqlCeParameter("@totalsaleprice",totalsaleprice)
                                                };

            // Must come before the matching AddWareInsertSql in the queue, because that update
            // needs this row to exist.
            db.AddSQL(createsql, paramscreated);
        }

        /// <summary>
        /// 按来源记录补全新建柜台货品的其余信息
        /// </summary>
        private void AddWareInsertSql(ref SqlDB db, WareSource src, string warecode, string countercode, string shopcode,
            object goldcode, object stonecode, object stylecode, object classcode)
        {
            // sortflag is always written as 0 for a new row, whatever the source holds.
            byte nSortFlag = 0;
            // stoneweightflag is always written as 0, whatever the source holds.
            int nStoneWeightFlag = 0;
            // A missing nmintype column defaults to 1, matching InsertWareInfo.
            int nmintype = src.Has("nmintype") ? src.GetByte("nmintype") : 1;
            // A missing nstoneweighttype or nbarcodetype column gives 0, unlike nmintype, which
            // defaults to 1.
            int nstoneweighttype = src.GetByte("nstoneweighttype");
            int nbarcodetype = src.GetByte("nbarcodetype");

            // Fills every descriptive column of the row just created, by an update on the same
            // item and counter key. It also rewrites several price columns that the create
            // statement left unset.
            string updatesql = @"update inventoryinfo set warename=@warename,goldcode=@goldcode,stonecode=@stonecode,stylecode=@stylecode,classcode=@classcode,
                certificationcode=@certificationcode,certificationabbr=@certificationabbr,certificationtype=@certificationtype,goldbarcode=@goldbarcode,
                summarybarcode=@summarybarcode,sizetype=@sizetype,modelnumber=@modelnumber,certificationno=@certificationno,picturepath=@picturepath,
                certificationcost=@certificationcost,discountrate=@discountrate,pricenote=@pricenote,stonenum=@stonenum,exactremainweight=@exactremainweight,
                stonenote=@stonenote,showtype=@showtype,showprice=@showprice,showweight=@showweight,storageprice=@storageprice,goldprice=@goldprice,
                recordsellcost=@recordsellcost,labeled=@labeled,goldcost=@goldcost,laber=@laber,summarylabel=@summarylabel,certformatid=@certformatid,
                sortflag=@sortflag,nmintype=@nmintype,nstoneweighttype=@nstoneweighttype,auditor=@auditor,shopcode=@shopcode,remark=@remark,
                barcode7=@barcode7,stonecost=@stonecost,inventoryflag=@inventoryflag,goldwidth=@goldwidth,styleprocost=@styleprocost,isquote=@isquote,
                customorder=@customorder,stonebinding=@stonebinding,isalbum=@isalbum,exceedday=@exceedday,stoneweightflag=@stoneweightflag,
                prosellargrowth=@prosellargrowth,styleprogrowth=@styleprogrowth,gendate=@gendate,oldarrivedate=@oldarrivedate,stoneprogrowth=@stoneprogrowth,
                isgift=@isgift,isorder=@isorder,barcode=@barcode,retailcode=@retailcode,retailprice=@retailprice,originalprice=@originalprice,
                wholesaleprice=@wholesaleprice,discount=@discount,nbarcodetype=@nbarcodetype,goldsaleprice=@goldsaleprice,goldcostprice=@goldcostprice,
                billnum=@billnum,createsequence=@createsequence,createdate=@createdate,sourceflag=@sourceflag,supplier=@supplier,borrowoutprice=@borrowoutprice,
                maintainprice=@maintainprice,retailexchangecost=@retailexchangecost,retailadditional=@retailadditional,retailprofit=@retailprofit,
                additional=@additional,otherprofit=@otherprofit,retailotherprofit=@retailotherprofit,albumprofit=@albumprofit,goldprocost=@goldprocost,
                exchangecost=@exchangecost,isprint=@isprint,isdisplay=@isdisplay,islock=@islock
                where inventoryflwcode=@warecode and countercode=@countercode";

            // The four codes are typed object, so the int values from InsertWareInfo and the short
            // values from SyncWareInfo are both bound as given. The billnum and createsequence
            // written here come from the source record, not from the current transfer.
            SqlCeParameter[] paramcount2 = new SqlCeParameter[]{
                    new SqlCeParameter("@warecode",warecode),
                    new SqlCeParameter("@countercode",countercode),
                    new SqlCeParameter("@warename",src.GetString("warename")),
                    new SqlCeParameter("@goldcode",goldcode),
                    new SqlCeParameter("@stonecode",stonecode),
                    new SqlCeParameter("@stylecode",stylecode),
                    new SqlCeParameter("@classcode",classcode),
                    new SqlCeParameter("@certificationcode",src.GetInt("certificationcode", 0)),
                    new SqlCeParameter("@certificationabbr",src.GetString("certificationabbr")),
                    new SqlCeParameter("@certificationtype",src.GetString("certificationtype")),
                    new SqlCeParameter("@goldbarcode",src.GetString("goldbarcode")),
                    new SqlCeParameter("@summarybarcode",src.GetString("summarybarcode")),
                    new SqlCeParameter("@sizetype",src.GetString("sizetype")),
                    new SqlCeParameter("@modelnumber",src.GetString("modelnumber")),
                    new SqlCeParameter("@certificationno",src.GetString("certificationno")),
                    new SqlCeParameter("@picturepath",src.GetString("picturepath")),
                    new SqlCeParameter("@certificationcost",src.GetDouble("certificationcost")),
                    new SqlCeParameter("@discountrate",src.GetDouble("discountrate")),
                    new SqlCeParameter("@pricenote",src.GetString("pricenote")),
                    new SqlCeParameter("@stonenum",src.GetDouble("stonenum")),
                    new SqlCeParameter("@exactremainweight",src.GetDouble("exactremainweight")),
                    new SqlCeParameter("@stonenote",src.GetString("stonenote")),
                    new SqlCeParameter("@showtype",src.GetInt("showtype", 0)),
                    new SqlCeParameter("@showprice",src.GetDouble("showprice")),
                    new SqlCeParameter("@showweight",src.GetDouble("showweight")),
                    new SqlCeParameter("@storageprice",src.GetDouble("storageprice")),
                    new SqlCeParameter("@goldprice",src.GetDouble("goldprice")),
                    new SqlCeParameter("@recordsellcost",src.GetDouble("recordsellcost")),
                    new SqlCeParameter("@labeled",src.GetByte("labeled")),
                    new SqlCeParameter("@goldcost",src.GetDouble("goldcost")),
                    new SqlCeParameter("@laber",src.GetString("laber")),
                    new SqlCeParameter("@summarylabel",src.GetString("summarylabel")),
                    new SqlCeParameter("@certformatid",src.GetString("certformatid")),
                    new SqlCeParameter("@sortflag",nSortFlag),
                    new SqlCeParameter("@nmintype",nmintype),
                    new SqlCeParameter("@nstoneweighttype",nstoneweighttype),
                    new SqlCeParameter("@auditor",src.GetString("auditor")),
                    new SqlCeParameter("@shopcode",shopcode),
                    new SqlCeParameter("@remark",src.GetString("remark")),
                    new SqlCeParameter("@barcode7",src.GetString("barcode7")),
                    new SqlCeParameter("@stonecost",src.GetDouble("stonecost")),
                    new SqlCeParameter("@inventoryflag",src.GetInt("inventoryflag", 0)),
                    new SqlCeParameter("@goldwidth",src.GetString("goldwidth")),
                    new SqlCeParameter("@styleprocost",src.GetDouble("styleprocost")),
                    new SqlCeParameter("@isquote",src.GetInt("isquote", 0)),
                    new SqlCeParameter("@customorder",src.GetInt("customorder", 0)),
                    new SqlCeParameter("@stonebinding",src.GetInt("stonebinding", 0)),
                    new SqlCeParameter("@isalbum",src.GetInt("isalbum", 0)),
                    new SqlCeParameter("@exceedday",src.GetInt("exceedday", 0)),
                    new SqlCeParameter("@stoneweightflag",nStoneWeightFlag),
                    new SqlCeParameter("@prosellargrowth",src.GetInt("prosellargrowth", 0)),
                    new SqlCeParameter("@styleprogrowth",src.GetInt("styleprogrowth", 0)),
                    new SqlCeParameter("@gendate",src.GetString("gendate")),
                    new SqlCeParameter("@oldarrivedate",src.GetString("oldarrivedate")),
                    new SqlCeParameter("@stoneprogrowth",src.GetInt("stoneprogrowth", 0)),
                    new SqlCeParameter("@isgift",src.GetByte("isgift")),
                    new SqlCeParameter("@isorder",src.GetByte("isorder")),
                    new SqlCeParameter("@barcode",src.GetString("barcode")),
                    new SqlCeParameter("@retailcode",src.GetInt("retailcode", 0)),
                    new SqlCeParameter("@retailprice",src.GetDouble("retailprice")),
                    new SqlCeParameter("@originalprice",src.GetDouble("originalprice")),
                    new SqlCeParameter("@wholesaleprice",src.GetDouble("wholesaleprice")),
                    new SqlCeParameter("@discount",(int)src.GetDouble("discount")),
                    new SqlCeParameter("@nbarcodetype",nbarcodetype),
                    new SqlCeParameter("@goldsaleprice",src.GetDouble("goldsaleprice")),
                    new SqlCeParameter("@goldcostprice",src.GetDouble("goldcostprice")),
                    new SqlCeParameter("@billnum",src.GetString("billnum")),
                    new SqlCeParameter("@createsequence",src.GetString("createsequence")),
                    new SqlCeParameter("@createdate",StringConvert.Str2DateTime(src.GetDateString("createdate"))),
                    new SqlCeParameter("@sourceflag",src.GetByte("sourceflag")),
                    new SqlCeParameter("@supplier",src.GetString("supplier")),
                    new SqlCeParameter("@borrowoutprice",src.GetDouble("borrowoutprice")),
                    new SqlCeParameter("@maintainprice",src.GetDouble("maintainprice")),
                    new SqlCeParameter("@retailexchangecost",src.GetDouble("retailexchangecost")),
                    new SqlCeParameter("@retailadditional",src.GetDouble("retailadditional")),
                    new SqlCeParameter("@retailprofit",src.GetDouble("retailprofit")),
                    new SqlCeParameter("@additional",src.GetDouble("additional")),
                    new SqlCeParameter("@otherprofit",src.GetDouble("otherprofit")),
                    new SqlCeParameter("@retailotherprofit",src.GetDouble("retailotherprofit")),
                    new SqlCeParameter("@albumprofit",src.GetDouble("albumprofit")),
                    new SqlCeParameter("@goldprocost",src.GetDouble("goldprocost")),
                    new SqlCeParameter("@exchangecost",src.GetDouble("exchangecost")),
                    new SqlCeParameter("@isprint",src.GetByte("isprint")),
                    new SqlCeParameter("@isdisplay",src.GetByte("isdisplay")),
                    new SqlCeParameter("@islock",src.GetByte("islock"))
                };

            // Queued after the create statement. It updates nothing if that insert did not run
            // first.
            db.AddSQL(updatesql, paramcount2);
        }

        /// <summary>
        /// 根据开始时间 检索当前的调拨流水
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public bool GetSummary(string condition)
        {
            // Stays empty unless ExecQuerySql fills it, and is handed back as OutParameter either
            // way.
            string strOut = "";

            // The statement ends in WHERE, so something must always follow it: either the caller's
            // condition or " 1=1 ".
            string strSql = @"select certificationtype,billnum,diaoboflowcode,outcountercode,outcounterauditor,outcounterdate,incountercode,incounterauditor,incounterdate,
        outcountercauditor,outcountercheckerdate,incountercauditor,incountercheckerdate,chiefauditor,chiefdate,state from counter_transfer where ";
            string strCondition = "";
            // ConditionHelper turns the caller's condition into SQL text plus parameters.
            SqlCeParameter[] sqlceparam = ConditionHelper.GetParameters(condition, out strCondition);
            // A trailing space keeps the condition apart from the ORDER BY that follows.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strCondition += " ";
            }
            else
            {
                // With no condition, " 1=1 " keeps the trailing WHERE valid.
                strCondition = " 1=1 ";
            }

            // Newest bills by out-counter date come first.
            strCondition += @" order by outcounterdate desc";
            strSql += strCondition;

            SqlDB sqldb = new SqlDB();
            // The parameters from ConditionHelper bind to the placeholders in its condition text.
            bool bReturn = sqldb.ExecQuerySql(strSql, sqlceparam, ref strOut, bXmlFormat, bWithSchema);

            OutParameter = strOut;

            return bReturn;
        }

        /// <summary>
        /// 根据业务流水查询详细信息
        /// </summary>
        /// <param name="billinfo"></param>
        /// <returns></returns>
        public bool GetDetail(string billinfo)
        {
            // Receives the query result, or stays empty when the input is rejected.
            string strOut = "";

            // The same parser as in Add splits the input into flow code, counter code and
            // direction.
            string[] querybuss = StringDealer.ParseStringParam_sx(billinfo);
            // This expects at least three fields: flow code, counter code, and the in/out flag.
            if (querybuss == null || querybuss.Length < 3)
            {
                OutParameter = "调拨查询 输入信息有问题" + billinfo;
                return false;
            }

            // This local has the same name as the class field and hides it inside this method. The
            // field set by Add is neither read nor changed here.
            string diaoboflowcode = querybuss[0];
            string strCounterCode = querybuss[1];
            // Only "1" selects the in-counter query. Any other value, including "", selects the
            // out-counter query.
            string arriveinout = querybuss[2];

            string strSql = "";

            //in
            if (arriveinout == "1")
            {
                // Joins the flow rows to the transfer by flow code and restricts both to the given
                // in counter. The two numbers are formatted into the text as constants, while the
                // codes stay parameters.
                strSql = string.Format(@" select a.*,b.incountercode as countercode, 
	            a.amount as transferamount,a.weighvalue as transferweighvalue,b.incounterauditor as counterauditor,
	            b.incounterdate as counterdate,b.incountercauditor as countercauditor	                            
                    from counterflow as a, counter_transfer as b where a.countercode=b.incountercode and 
                    b.diaoboflowcode=a.createsequence and a.createsequence=@diaoboflowcode and recordtype = {0} and billto={1} and b.incountercode=@countercode;", 3, 6);
            }
            else
            {
                // The mirror of the in query against the out counter, differing only in the
                // out-counter columns and its second constant.
                strSql = string.Format(@" select a.*,b.outcountercode as countercode,
	            a.amount as transferamount,a.weighvalue as transferweighvalue,b.outcounterauditor as counterauditor,
	            b.outcounterdate as counterdate,b.outcountercauditor as countercauditor	                            
                    from counterflow as a, counter_transfer as b where a.countercode=b.outcountercode and 
                    b.diaoboflowcode=a.createsequence and a.createsequence=@diaoboflowcode and recordtype = {0} and billto={1} and b.outcountercode=@countercode;", 3, 1);
            }

            // Both statements use these two placeholders, so one parameter array serves either
            // branch.
            SqlCeParameter[] Parameters = new SqlCeParameter[] {                                            
                    new SqlCeParameter("@diaoboflowcode", diaoboflowcode),
                    new SqlCeParameter("@countercode", strCounterCode) 
                };

            SqlDB sqldb = new SqlDB();

            // The result of whichever branch ran becomes OutParameter.
            bool bReturn = sqldb.ExecQuerySql(strSql, Parameters, ref strOut, bXmlFormat, bWithSchema);

            OutParameter = strOut;

            return bReturn;
        }

        /// <summary>
        /// 具体到化简统计表
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public bool GetSynthesis(string condition)
        {
            // Filled by ExecQuerySql and handed back whether or not it succeeds.
            string strOut = "";

            // Returns every column of the matching bills, unlike GetSummary's fixed column list.
            string strSql = @"select * from counter_transfer where ";
            string strCondition = "";
            // Shares GetSummary's condition handling, including the " 1=1 " fallback.
            SqlCeParameter[] sqlceparam = ConditionHelper.GetParameters(condition, out strCondition);
            if (!string.IsNullOrEmpty(strCondition))
            {
                strCondition += " ";
            }
            else
            {
                // With no condition, " 1=1 " keeps the trailing WHERE valid.
                strCondition = " 1=1 ";
            }

            // Sorted by chiefauditor descending, not by a date.
            strCondition += @" order by chiefauditor desc";
            strSql += strCondition;

            // Uses its own SqlDB, independent of any batch being built by Add.
            SqlDB sqldb = new SqlDB();
            bool bReturn = sqldb.ExecQuerySql(strSql, sqlceparam, ref strOut, bXmlFormat, bWithSchema);

            OutParameter = strOut;

            return bReturn;
        }

        /// <summary>
        /// 根据日期过滤单据信息
        /// </summary>
        /// <param name="time">时间条件</param>
        /// <returns></returns>
        public bool GetBillsByDate(string time)
        {
            // An empty shop code means no shop filter, so bills of every shop after the time are
            // returned.
            return GetBillsByDate(time, "");
        }

        /// <summary>
        /// Returns the transfer bills after a given time, optionally limited to one out shop.
        /// </summary>
        public bool GetBillsByDate(string time, string strQueryShop)
        {
            string strOut = "";

            // This keeps only bills whose chief date is strictly after the given time.
            string strSql = string.Format(@" select * from counter_transfer where chiefdate>@time ");
            // The shop filter is added only for a non-empty shop. @outshopcode is passed either
            // way.
            if (!string.IsNullOrEmpty(strQueryShop))
            {
                // Appended only when a shop is given. An empty shop code therefore matches every
                // shop, not only rows with an empty code.
                strSql += @" and outshopcode=@outshopcode";
            }

            // The time is bound as a string, and the comparison with chiefdate is left to the
            // database.
            SqlCeParameter[] Parameters = new SqlCeParameter[] { 
                    new SqlCeParameter("@time", time),
                    new SqlCeParameter("@outshopcode", strQueryShop)
                };

            SqlDB sqldb = new SqlDB();
            // A new SqlDB runs this read on its own, and its result text becomes OutParameter.
            bool bReturn = sqldb.ExecQuerySql(strSql, Parameters, ref strOut, bXmlFormat, bWithSchema);

            OutParameter = strOut;

            return bReturn;
        }
    }
}
