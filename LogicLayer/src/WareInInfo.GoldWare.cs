/*
 * Looks up and adjusts ware stock records in a local SQL Server Compact database for the
 * WareInInfo logic object. Each public method builds its own SqlDB, runs parameterised SQL, writes
 * the query result text or an error message to OutParameter and returns a success flag; the
 * inherited bXmlFormat and bWithSchema settings are passed through to shape query output.
 * QueryGoldWare matches a ware code under two spellings. WareSplit queues inserts, deletes and
 * updates and submits them together through ExecSQLTran. The last four methods read ware code
 * lists and stock-in bill data. Callers must read OutParameter after a call, because the return
 * value only signals success or failure.
 */
using System.Runtime.CompilerServices;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlServerCe;
using Utility;
using Database;
using RemoteClassAgent;
using System.Data;
using Win32API;
using SystemConfignamespace;
namespace LogicLayer
{
    public partial class WareInInfo : BussLogicBase
    {
        /// <summary>
        /// 金镶玉查询
        /// </summary>
        /// <param name="shopcode">门店代号</param>
        /// <param name="warecode">商品代号</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool QueryGoldWare(string shopcode, string warecode)
        {
            string strReturn = "";
            
            
                /*说明： 适用商品编码自动填补功能，为了查出金镶玉*/
                
                bool b = false;
                
                strReturn = "";
                /*查询该商品的金子*/
             
                string tmpWareName = string.Empty;
                string tmpAnotherWareCode = string.Empty;
                // ExtraNum splits warecode into the two ref strings, which are later joined in
                // name-then-code order to form the alternate spelling; a negative return is the
                // only case handled by the fallback below.
                int WareLength = StringDealer.ExtraNum(warecode, ref tmpWareName, ref tmpAnotherWareCode);
                // The length check comes before Substring so that a warecode shorter than the
                // configured shop code skips the fallback instead of throwing.
                if (WareLength < 0 && warecode.Length >= SystemConfig.shopcode.Length
                    && warecode.Substring(0, SystemConfig.shopcode.Length) == SystemConfig.shopcode)
                {
                    // Fallback moves the shop code prefix to the end: with shopcode "A1" and
                    // warecode "A1123", tmpWareName becomes "123" and the alternate code built
                    // below becomes "123A1".
                    tmpAnotherWareCode = SystemConfig.shopcode;
                    tmpWareName = warecode.Substring(SystemConfig.shopcode.Length);
                }
                // The trailing space matters because the optional shopcode clause is appended
                // directly to this string.
                string strWhere = "first_flag = 1 and (warecode = @warecode or warecode = @anotherwarecode) ";
                List<SqlCeParameter> parms = new List<SqlCeParameter>();
                parms.Add(new SqlCeParameter("@warecode", warecode));
                // The alternate spelling is always name followed by code; when both parts are
                // empty this parameter is an empty string and only the exact warecode can match.
                parms.Add(new SqlCeParameter("@anotherwarecode", tmpWareName + tmpAnotherWareCode));
                // A null or empty shopcode leaves the filter off, so rows from every shop are
                // returned.
                if (!string.IsNullOrEmpty(shopcode))
                {
                    strWhere=strWhere + "and shopcode=@shopcode ";
                    parms.Add(new SqlCeParameter("@shopcode", shopcode));
                }

                string sql = string.Format("select * from gold_exchange where {0};", strWhere);

                SqlDB sqldb = new SqlDB();
                // The query result text comes back through strReturn and is copied to OutParameter
                // even when the query fails, so an error text reaches the caller in the same
                // place.
                b = sqldb.ExecQuerySql(sql, parms.ToArray(), ref strReturn, this.bXmlFormat, this.bWithSchema);
                OutParameter = strReturn;
            
            return b;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool WareSplit(string WareCodeInfo, string WareWeightInfo, string otherInfo)
        {
            // Statements are queued on this one connection object with AddSQL and only run at
            // ExecSQLTran near the end; the reads done before that see the table state from before
            // any queued change.
            SqlDB conn = new SqlDB();
            string strReturn = "";
            try
            {
                // WareCodeInfo must parse into at least two items: the old code first, then the
                // new code. Extra items are ignored.
                string[] tmpWareCodeInfo = StringDealer.ParseStringParam_sx(WareCodeInfo);
                if (tmpWareCodeInfo == null || tmpWareCodeInfo.Length < 2)
                {
                    this.OutParameter = "格式错误，数据为：" + WareCodeInfo;
                    return false;
                }
                string oldWareCode = tmpWareCodeInfo[0];
                string newWareCode = tmpWareCodeInfo[1];

                // WareWeightInfo follows the same two-item layout, holding the old weight and then
                // the new weight.
                string[] tmpWareWeightInfo = StringDealer.ParseStringParam_sx(WareWeightInfo);
                if (tmpWareWeightInfo == null || tmpWareWeightInfo.Length < 2)
                {
                    this.OutParameter = "格式错误，数据为：" + WareWeightInfo;
                    return false;
                }
                double oldWareWeight = StringConvert.str2double(tmpWareWeightInfo[0]);
                double newWareWeight = StringConvert.str2double(tmpWareWeightInfo[1]);

                string[] tmpOtherInfo = StringDealer.ParseStringParam_sx(otherInfo);
                // otherInfo needs at least three items: the piece count and the operation type
                // come first, and storage counts are read only when exactly five items are
                // present.
                if (tmpOtherInfo == null || tmpOtherInfo.Length < 3)
                {
                    this.OutParameter = "格式错误，数据为：" + otherInfo;
                    return false;
                }

                double WareAmount = StringConvert.str2double(tmpOtherInfo[0]);/*分拆件数*/
                string opertype = tmpOtherInfo[1];/*是否为入库拆改*/

                // Both totals are the piece count times the weight, e.g. 3 pieces with an old
                // weight of 2.5 give 7.5, which is written as db_price of the first opr_ware row.
                double OldWareTotalPrice = WareAmount * oldWareWeight;
                double NewWareTotalPrice = WareAmount * newWareWeight;
                // Storage counts default to 1 whenever otherInfo does not have exactly five items,
                // so a four-item string still uses 1 for both.
                int OldWareStorage = 1;
                int NewWareStorage = 1;

                if (tmpOtherInfo.Length == 5)
                {
                    OldWareStorage = StringConvert.str2int32(tmpOtherInfo[3]);
                    NewWareStorage = StringConvert.str2int32(tmpOtherInfo[4]);
                }

                // This opr_ware row for the old code is queued on every path; the same-code branch
                // below can remove it again and queue a fresh copy.
                string sql = "insert into opr_ware(ware_ku,rq,att2,att3,yap,opr_flag,comm,db_price) values (@num,getdate(),@att2,@att3,0,1,'WareSplit',@CostPrice)";
                SqlCeParameter[] parm ={ new SqlCeParameter("@num",OldWareStorage),
                                           new SqlCeParameter("@att3",oldWareWeight),
                                           new SqlCeParameter("@att2",oldWareCode),
                                           new SqlCeParameter("@CostPrice",OldWareTotalPrice)                                           
                                      };
                // Queuing the insert does not run it, so IsExistRecord below cannot see this row
                // yet.
                conn.AddSQL(sql, parm);


                /*相同的商品*/
                if (oldWareCode == newWareCode)
                {
                    // Same-code split: the rows for this code are replaced, an opr_ware_auto row
                    // with zero counts is added, and a second opr_ware row carries the new weight
                    // and totals.
                    string sql2 = "select * from opr_ware where att2=@att2";


                    // IsExistRecord checks the table as it is before the batch runs, so the delete
                    // is queued only when the code already had opr_ware rows.
                    if (CommonTool.IsExistRecord(sql2, new SqlCeParameter[] { new SqlCeParameter("@att2", oldWareCode) }))
                    {
                        // In the batch this delete runs after the insert queued above and removes
                        // it together with any older rows for the code.
                        sql2 = "delete from opr_ware where att2=@att2";
                        conn.AddSQL(sql2, new SqlCeParameter[] { new SqlCeParameter("@att2", oldWareCode) });
                        // The parameters are cloned because an ADO.NET parameter already held by
                        // one command's collection cannot be added to another; the clone
                        // re-inserts the row the delete just removed.
                        conn.AddSQL(sql, Array.ConvertAll(parm, p => (SqlCeParameter)((ICloneable)p).Clone()));
                    }
                    // The opr_ware_auto row is queued whether or not old rows existed, with count,
                    // stored amount and last weight all zero.
                    string sql1 = "insert into opr_ware_auto (ware_code,num,storage_amount,last_weight) values (@att2,0,0,0)";
                    SqlCeParameter[] parm1 ={ new SqlCeParameter("@att2",oldWareCode)
                                            };
                    conn.AddSQL(sql1, parm1);

                    // The new total goes into amount, att4 and db_price alike, and the operation
                    // type from otherInfo is stored as the comment text.
                    string sql4 = "insert into opr_ware(rq,amount,att4,att2,att3,yap,opr_flag,comm,db_price) values (getdate(),@amount,@att4,@att2,@att3,0,1,@comm,@db_price)";
                    SqlCeParameter[] parm4 ={
                                           new SqlCeParameter("@att2",newWareCode),
                                           new SqlCeParameter("@att3",newWareWeight),
                                           new SqlCeParameter("@att4",NewWareTotalPrice),
                                           new SqlCeParameter("@amount",NewWareTotalPrice),
                                           new SqlCeParameter("@db_price",NewWareTotalPrice),
                                           new SqlCeParameter("@comm",opertype)
                                           };
                    conn.AddSQL(sql4, parm4);
                }
                else /*不同的商品*/
                {
                    // Different-code split: the new code gets an opr_ware_auto row holding its
                    // storage count and weight, and a new ware_store record is copied from the old
                    // code's record.
                    string sql4 = "insert into opr_ware_auto (ware_code,num,storage_amount,last_weight) values (@att2,@num,@att3,0)";
                    SqlCeParameter[] parm4 ={ new SqlCeParameter("@num",NewWareStorage),
                                             new SqlCeParameter("@att2",newWareCode),
                                             new SqlCeParameter("@att3",newWareWeight)
                                      };
                    conn.AddSQL(sql4, parm4);

                    // The old code's ware_store row is the source for the copied descriptive
                    // fields and the per-weight prices.
                    string sql1 = "select * from ware_store where warecode = @att2";
                    SqlCeParameter[] parm1 ={ new SqlCeParameter("@att2",oldWareCode)
                                         };
                    // The connection is opened here only for the GetDataSet read; an open failure
                    // returns its message before anything queued has been run.
                    if (!conn.OpenDB(ref strReturn))
                    {
                        this.OutParameter = strReturn;
                        return false;
                    }
                    conn.SqlStr = sql1;
                    string tableName = "ware_store";
                    // GetDataSet returns null on failure and leaves the reason in strReturn, which
                    // the else branch below copies to OutParameter.
                    DataSet ds = conn.GetDataSet(parm1, tableName, ref strReturn);
                    if (ds != null)
                    {
                        // If the named table is missing from the result the method returns false
                        // without setting OutParameter.
                        DataTable temp_TB = ds.Tables[tableName];
                        if (temp_TB == null)
                        {
                            return false;
                        }
                        // Only the first matching row is used; the values below are all taken from
                        // it.
                        DataRow row = temp_TB.Rows[0];
                        // actual_comprice and plan_comprice act as per-weight prices: with 40 per
                        // unit of weight and a new weight of 2, the new record's actual cost
                        // becomes 80.
                        double oldwaretemppricesum = StringConvert.str2double(row["actual_comprice"].ToString());
                        double oldwarecostpricesum = StringConvert.str2double(row["plan_comprice"].ToString());
                        /*本次拆改所需每份的成本价格*/
                        double oldWareCostPrice_now = oldwaretemppricesum * newWareWeight;
                        // The planned cost goes into both costprice and plancost, while the actual
                        // cost fills actcost and actualcost.
                        double oldWareCostPrice_pos = oldwarecostpricesum * newWareWeight;
                        /*额外损耗所占比例*/
                        double _wareratio = newWareWeight / (newWareWeight + oldWareWeight);
                        // Forty-four columns are copied or derived for the new code; the operator
                        // column stores the logged-in user's code.
                        string sql2 = "insert into ware_store(warecode,warename,kind,material,spec,unit,series,color,supplier,shopcode,barcode,size,style,quality,"
                            + "goldweight,stoneweight,stonenum,stonekind,certno,certkind,grade,laborcost,place,brand,remark,salecost,picture,"
                            + "plan_comprice,actual_comprice,flag,planprice,actcost,costprice,plancost,actualcost,unitprice,hicost,totalcost,totalprice,saleprice,addcost,weight,totalweight,operator) "
                            + "values (@att2,@warename,@kind,@material,@spec,@unit,@series,@color,@supplier,@shopcode,@barcode,@size,@style,@quality,"
                            + "@goldweight,@stoneweight,@stonenum,@stonekind,@certno,@certkind,@grade,@laborcost,@place,@brand,@remark,@salecost,@picture,"
                            + "@plan_comprice,@actual_comprice,@flag,@planprice,@actcost,@CostPrice,@plancost,@actualcost,@unitprice,@hicost,@totalcost,@totalprice,@saleprice,@addcost,@weight,@totalweight,@comm)";
                        // hicost and addcost are shared by weight: with a new weight of 2 and an
                        // old weight of 6 the new record takes 0.25 of each, and totalcost and
                        // totalprice are the new weight times unitprice and saleprice.
                        SqlCeParameter[] parm2 = { 
                                                        new SqlCeParameter("@att2",newWareCode),
                                                        new SqlCeParameter("@warename",row["warename"].ToString()),
                                                        new SqlCeParameter("@kind",row["kind"].ToString()),
                                                        new SqlCeParameter("@material",row["material"].ToString()),
                                                        new SqlCeParameter("@spec",row["spec"].ToString()),
                                                        new SqlCeParameter("@unit",row["unit"].ToString()),
                                                        new SqlCeParameter("@series",row["series"].ToString()),
                                                        new SqlCeParameter("@color",row["color"].ToString()),
                                                        new SqlCeParameter("@supplier",row["supplier"].ToString()),
                                                        new SqlCeParameter("@shopcode",row["shopcode"].ToString()),
                                                        new SqlCeParameter("@barcode",row["barcode"].ToString()),
                                                        new SqlCeParameter("@size",row["size"].ToString()),
                                                        new SqlCeParameter("@style",row["style"].ToString()),
                                                        new SqlCeParameter("@quality",row["quality"].ToString()),
                                                        new SqlCeParameter("@goldweight",row["goldweight"].ToString()),
                                                        new SqlCeParameter("@stoneweight",row["stoneweight"].ToString()),
                                                        new SqlCeParameter("@stonenum",row["stonenum"].ToString()),
                                                        new SqlCeParameter("@stonekind",row["stonekind"].ToString()),
                                                        new SqlCeParameter("@certno",row["certno"].ToString()),
                                                        new SqlCeParameter("@certkind",row["certkind"].ToString()),
                                                        new SqlCeParameter("@grade",row["grade"].ToString()),
                                                        new SqlCeParameter("@laborcost",StringConvert.str2double(row["laborcost"].ToString())),
                                                        new SqlCeParameter("@place",row["place"].ToString()),
                                                        new SqlCeParameter("@brand",row["brand"].ToString()),
                                                        new SqlCeParameter("@remark",row["remark"].ToString()),
                                                        new SqlCeParameter("@salecost",StringConvert.str2double(row["salecost"].ToString())),
                                                        new SqlCeParameter("@picture",row["picture"].ToString()),
                                                        new SqlCeParameter("@plan_comprice",oldwarecostpricesum),
                                                        new SqlCeParameter("@actual_comprice",oldwaretemppricesum),
                                                        new SqlCeParameter("@flag",StringConvert.str2int8(row["flag"].ToString())),
                                                        new SqlCeParameter("@planprice",StringConvert.str2double(row["planprice"].ToString())),
                                                        new SqlCeParameter("@actcost",oldWareCostPrice_now),
                                                        new SqlCeParameter("@CostPrice",oldWareCostPrice_pos),
                                                        new SqlCeParameter("@plancost",oldWareCostPrice_pos),
                                                        new SqlCeParameter("@actualcost",oldWareCostPrice_now),
                                                        new SqlCeParameter("@unitprice",StringConvert.str2double(row["unitprice"].ToString())),
                                                        new SqlCeParameter("@hicost",_wareratio * StringConvert.str2double(row["hicost"].ToString())),
                                                        new SqlCeParameter("@totalcost",newWareWeight * StringConvert.str2double(row["unitprice"].ToString())),
                                                        new SqlCeParameter("@totalprice",newWareWeight * StringConvert.str2double(row["saleprice"].ToString())),
                                                        new SqlCeParameter("@saleprice",StringConvert.str2double(row["saleprice"].ToString())),
                                                        new SqlCeParameter("@addcost",_wareratio * StringConvert.str2double(row["addcost"].ToString())),
                                                        new SqlCeParameter("@weight",newWareWeight),
                                                        new SqlCeParameter("@totalweight",newWareWeight),
                                                        new SqlCeParameter("@comm",LoginUser.UserCode)
                                                  }; 
                        // The copy for the new code is queued before the old record is rescaled,
                        // and both use values read from the same source row.
                        conn.AddSQL(sql2, parm2);

                        /*摆放商品库存加工成本计算*/
                        oldWareCostPrice_now = oldwaretemppricesum * oldWareWeight;
                        // The costs are now computed from the old weight for the record that keeps
                        // the old code; in the example above 40 times 6 gives 240.
                        oldWareCostPrice_pos = oldwarecostpricesum * oldWareWeight;
                        // This share and the new code's share always add up to 1, e.g. 0.75 and
                        // 0.25, so hicost and addcost are split between the two records without
                        // loss.
                        _wareratio = oldWareWeight / (newWareWeight + oldWareWeight);

                        /*摆放商品库存*/
                        string sql3 = "update ware_store set ware_ku=@num,actcost=@actcost,costprice=@CostPrice,plancost=@plancost,actualcost=@actualcost,hicost=@hicost,totalcost=@totalcost,totalprice=@totalprice,addcost=@addcost,weight=@weight,totalweight=@totalweight where warecode=@att2";
                        // The old record keeps its code but gets the old-weight figures and
                        // OldWareStorage as its stock count, and the update matches every row with
                        // that warecode.
                        SqlCeParameter[] parm3 ={ 
                                              new SqlCeParameter("@num",OldWareStorage),
                                              new SqlCeParameter("@att2",oldWareCode),
                                              new SqlCeParameter("@actcost",oldWareCostPrice_now),
                                              new SqlCeParameter("@CostPrice",oldWareCostPrice_pos),
                                              new SqlCeParameter("@plancost",oldWareCostPrice_pos),
                                              new SqlCeParameter("@actualcost",oldWareCostPrice_now),
                                              new SqlCeParameter("@hicost",_wareratio*StringConvert.str2double(row["hicost"].ToString())),
                                              new SqlCeParameter("@totalcost",oldWareWeight*StringConvert.str2double(row["unitprice"].ToString())),
                                              new SqlCeParameter("@totalprice",oldWareWeight*StringConvert.str2double(row["saleprice"].ToString())),
                                              new SqlCeParameter("@addcost",_wareratio*StringConvert.str2double(row["addcost"].ToString())),
                                              new SqlCeParameter("@weight",oldWareWeight),
                                              new SqlCeParameter("@totalweight",oldWareWeight)
                                             };
                        // The update is queued last, so in the batch it runs after the new record
                        // is inserted.
                        conn.AddSQL(sql3, parm3);
                    }
                    else
                    {
                        // A failed read returns here with the read error, and none of the queued
                        // statements are run.
                        this.OutParameter = strReturn;
                        return false;
                    }
                    // The read connection is closed before the batch runs; the finally block
                    // closes it again on every exit path.
                    conn.CloseDB();
                }

                string strError = "";
                // All queued statements are submitted together here; on failure their error text
                // becomes OutParameter, and on success OutParameter is left as it was.
                bool bResult = conn.ExecSQLTran(ref strError);
                if (!bResult) this.OutParameter = strError;
                return bResult;
            }
            catch (Exception err)
            {
                // Any exception thrown while parsing, reading or running the batch is reported
                // only through its message text.
                this.OutParameter = err.Message;
                return false;
            }
            finally
            {
                conn.CloseDB();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetMutiCodeWareList(string warecode)
        {
            string strReturn = "";
            
            
                bool bRult = false;
                strReturn = "";
                // Without a filter every row of the warecode table is returned.
                string str_sql = @"SELECT * FROM warecode";
                SqlDB sqldb = new SqlDB();

                // A null or empty warecode selects the unfiltered query, which passes no
                // parameters.
                if (string.IsNullOrEmpty(warecode))
                {
                    bRult = sqldb.ExecQuerySql(str_sql, null, ref strReturn, this.bXmlFormat, this.bWithSchema);            
                }
                else
                {
                    // The value is bound as given with no wildcards added, so the caller supplies
                    // any % or _; without wildcards LIKE matches exactly.
                    str_sql = str_sql + " where warecode LIKE @warecode";
                    SqlCeParameter pWareCode = new SqlCeParameter("@warecode",warecode);
                    SqlCeParameter[] p = new SqlCeParameter[1] { pWareCode };
                    bRult = sqldb.ExecQuerySql(str_sql, p, ref strReturn, this.bXmlFormat, this.bWithSchema);            
                }
                

                
                // OutParameter holds either the result text or the error text, depending on the
                // returned flag.
                this.OutParameter = strReturn;
                return bRult;
            
        }

        /// <summary>
        /// for 联销存加权平均成本变动提示：获取需要补提示的入库单据。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetRkBill4CostPriceUpdate(string date)
        {
            
            
                bool bRult = false;
                string strReturn = "";
                // Selects stock-in bill headers with zero totalsum and defaultflag 1 made after
                // the given date that have at least one line with an outbound bill number, and
                // none of whose lines points to a ware_store record at the factory shop with a
                // nonzero cost price; results are ordered by lsh.
                string str_sql = @"SELECT * FROM stockin_bill_header h WHERE totalsum = 0.0 AND defaultflag=1 "
                    + @" AND makedate > @makedate "
                    + @" AND EXISTS (SELECT * FROM stockin_bill_line l WHERE h.inbillnum = l.inbilnum AND l.outbillnum IS NOT NULL) "
                    + @" AND NOT EXISTS (SELECT * FROM stockin_bill_line l2,ware_store ws WHERE h.inbillnum = l2.inbilnum AND l2.warecode = ws.warecode "
                    + @"           AND ws.costprice <> 0 "
                    + @"           AND ws.shopcode = (SELECT factorycode FROM setting_tab) "
                    + @"           GROUP BY l2.warecode)"
                    + @"ORDER BY h.lsh";

                // The date is bound as the caller's string, so the database converts it for the
                // makedate comparison.
                SqlCeParameter pDate = new SqlCeParameter("@makedate", date);
                SqlCeParameter[] p = new SqlCeParameter[1] { pDate };
                SqlDB sqldb = new SqlDB();

                bRult = sqldb.ExecQuerySql(str_sql, p, ref strReturn, this.bXmlFormat, this.bWithSchema);



                this.OutParameter = strReturn;
                return bRult;
            
        }

        /// <summary>
        /// for 联销存加权平均成本变动提示：由入库单据号查询调出门店（工厂）。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetFactorycodeByRKBill(string inbillnum)
        {
            
            
                bool bRult = false;
                string strReturn = "";
                // Returns the factorycode column of the header that matches the bill number; a
                // number with no header gives an empty result, not a failure.
                string str_sql = @"SELECT factorycode FROM stockin_bill_header WHERE inbillnum=@inbillnum";
                SqlDB sqldb = new SqlDB();
                SqlCeParameter pInbillnum = new SqlCeParameter("@inbillnum", inbillnum);
                SqlCeParameter[] p = new SqlCeParameter[1] { pInbillnum};

                bRult = sqldb.ExecQuerySql(str_sql, p, ref strReturn, this.bXmlFormat, this.bWithSchema);



                this.OutParameter = strReturn;
                return bRult;
            
        }

        /// <summary>
        /// for 联销存加权平均成本变动提示：由入库单据号查询出库单号。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetBillWareDetail(string billnum)
        {
            
            
                bool bRult = false;
                string strReturn = "";
                // Returns one outbillnum per line of the given stock-in bill, including lines
                // where it is null.
                string str_sql = @"SELECT outbillnum FROM stockin_bill_line WHERE inbilnum=@inbillnum";
                SqlDB sqldb = new SqlDB();
                // The parameter is named @inbillnum to match the SQL text, although the value
                // comes from the billnum argument.
                SqlCeParameter pInbillnum = new SqlCeParameter("@inbillnum",billnum);
                SqlCeParameter[] p = new SqlCeParameter[1] { pInbillnum};

                bRult = sqldb.ExecQuerySql(str_sql, p, ref strReturn, this.bXmlFormat, this.bWithSchema);



                this.OutParameter = strReturn;
                return bRult;
            
        }
    }
}
