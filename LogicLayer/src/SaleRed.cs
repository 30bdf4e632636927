/*
 * Reverses a recorded sale. Red takes a bill number and an XML list of items, and refuses the bill
 * if it already has reversal rows. It then adds statements to one SqlDB: negated copies of the
 * bill's saledata rows, changes to the member detail and money tables, stock and batch updates,
 * and two stored-procedure calls. RedPayMoney, RedOldGoldLeftWeight, RedModifyWareKC and
 * RedVipScore read the original rows that Red loaded, and add their statements to that same SqlDB
 * instead of running them. Red's final ExecSQLTran call runs the collected statements. When
 * RedModifyWareKC returns false, Red stops before that call.
 */
using System;
using System.Data;
using System.Linq;
using Utility;
using Database;
using Utility;
using System.Data.SqlServerCe;
using RemoteClassAgent;
using System.Data;
using System.Runtime.CompilerServices;
namespace LogicLayer
{
    /// <summary>
    /// 销售红冲业务类
    /// </summary>
    public class SaleRed : BussLogicBase
    {
        /// <summary>
        /// Returns true only when the collected statements run. Every failure path sets
        /// OutParameter, except an unparsable waresinfo. isall is compared with "Y" exactly, and
        /// any other value takes the partial-reversal branch.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Red(string billnum, string opcode, string shopcode, string waresinfo, string isall)
        {
            try
            {
                string retmsg = "";
                // Each row of the parsed table is one item to reverse and must have a pluno
                // column. A null result returns false without a message.
                DataTable ware_dt = XMLDataSetConverter.XMLToDataTable(waresinfo);
                if (ware_dt == null)
                {
                    return false;
                }
                SqlDB sqlhelper = new SqlDB();
                // Single quotes are doubled so these values can sit inside SQL string literals. A
                // null becomes an empty string.
                string billnumSql = (billnum ?? "").Replace("'", "''");
                string opcodeSql = (opcode ?? "").Replace("'", "''");
                //累计积分退单不能多次
                string _sql = string.Format("select * from saledata where billnumid = '{0}' and redflag = 1", billnumSql);
                // Any redflag=1 row for this bill means it was already reversed, so a second
                // reversal, which would cut member points twice, is refused.
                if (CommonTool.IsExistRecord(_sql, null))
                {
                    OutParameter = string.Format(@"单据号：{0} 已红冲过，不能重复操作.", new object[] { billnum });
                    Log.Error("Srv100011", OutParameter);
                    return false;
                }
             
               
                // Builds an IN list from the item rows. Plunos A and B give ",'A','B'", then
                // "'A','B'" after the leading comma is cut, then "('A','B')". _sql2, the
                // SaleVipDetail insert and the waresbatch update all use it.
                string waresclass= "";
                foreach (DataRow row in ware_dt.Rows)
                {
                    waresclass += string.Format(",'{0}'", row["pluno"].ToString().Replace("'", "''"));
                }
                if (!string.IsNullOrEmpty(waresclass))
                {                    
                    if (waresclass.Length > 1)
                    waresclass = waresclass.Substring(1);
                    waresclass = string.Format("({0})", waresclass);

                }
               
                // _sql2 is never run by itself. It sums only the listed items' original rows and
                // is used as the subquery inside _sql3.
                string _sql2 = string.Format(@"select sum(retailmoney ) as RetailTotal,sum(outcount) as OutCountTotal,sum(cashamt) as CashAmtTotal, sum(cardamt) as cardamt FROM [saledata] where billnumid='{0}' and redflag=0 and pluno in {1}", billnumSql, waresclass);
                // Copies every original row of the bill, not only the listed items. Quantity and
                // money columns are negated, opdate is set to now, opcode is replaced by the
                // operator, and redflag is the constant 1 passed as {2}. Once this runs, the check
                // above rejects later attempts.
                string _sql_red = string.Format(@"insert into saledata(billnum,billnumid,opdate,opcode,pluno,waresclass,waresname,waresspec,generalname,medicinecode,
                        chemicalcode,vpm,otccode,outcount,producername,cost,changemoney,retailmoney,memberid,memberType,cashamt,cardamt,
                        alipayamt,wxamt,insamt,memberamt,wholesalemoney,batchno,medalid,siproperty,shopcode,redflag) select 
                        billnum,billnumid,getdate(),'{0}',pluno,waresclass,waresname,waresspec,generalname,medicinecode,
                        chemicalcode,vpm,otccode,-outcount,producername,cost,-changemoney,-retailmoney,memberid,memberType,0-cashamt,0-cardamt,
                        0-alipayamt,0-wxamt,0-insamt,0-memberamt,0-wholesalemoney,batchno,medalid,siproperty,shopcode,{2} 
                        from saledata where billnumid='{1}' and redflag=0", opcodeSql, billnumSql, 1);
            
                sqlhelper.AddSQL(_sql_red, null);
                // Full reversal removes the member detail and money rows for every bill number
                // under this billnumid. The redflag=0 subquery matches only the original rows,
                // because the copies carry redflag 1.
                if (isall.Equals("Y"))
                {
                    _sql = string.Format(@"delete  from dbo.SaleVipDetail where billnum in (select billnum from dbo.saledata where billnumid = '{0}' and redflag = 0)", billnumSql);
                    sqlhelper.AddSQL(_sql, null);
                    _sql = string.Format(@"delete from dbo.SaleVipMoney where billnum in (select billnum from dbo.saledata where billnumid = '{0}' and redflag = 0)", billnumSql);
                    sqlhelper.AddSQL(_sql, null);

                }
                else
                {
                    // Partial reversal records, for each listed item, the unpaid part from
                    // billdoc_saleWM rows with status 2. For example, retail_money 500 and
                    // cashAccount 320 give BillMoney 180. Rows where cash covers the retail price
                    // are left out.
                    _sql = string.Format(@"insert into dbo.SaleVipDetail ( BillNum, WaresClass,BillMoney,addtime) 
                                            select ref_saleBillnum,waresclass,retail_money-cashAccount,getdate()  from dbo.billdoc_saleWM 
                                            where ref_saleBillnum='{0}' and status = 2 and pluno in {1} and retail_money > cashAccount", billnumSql, waresclass
                                                            );
                    sqlhelper.AddSQL(_sql, null);
                    // SUM over no matching rows returns one row of nulls. isnull turns these into
                    // zeros, so numbers, not empty text, are formatted into the SaleVipMoney
                    // insert.
                    string _sql3 = string.Format(@"select isnull(RetailTotal,0) as RetailTotal,isnull(OutCountTotal,0) as OutCountTotal,
                                isnull(CashAmtTotal,0) as CashAmtTotal,isnull(cardamt,0) as cardamt from ({0}) t", _sql2);
                    // A separate SqlDB runs this query at once, so the totals come from the data
                    // as it is before any collected statement runs.
                    SqlDB querydb = new SqlDB();
                    string querymsg = "";
                    DataTable tempdt_de = querydb.ExecQuerySqlLocal(_sql3, null, ref querymsg);
                    if (tempdt_de != null && tempdt_de.Rows.Count > 0)
                    {

                        _sql = string.Format(@"insert into dbo.SaleVipMoney(BillNum,RetailTotal,OutCountTotal,
                            CashAmtTotal, cardamt) values ('{0}',{1},{2},{3},{4})",
                            billnumSql, tempdt_de.Rows[0]["RetailTotal"], tempdt_de.Rows[0]["OutCountTotal"], tempdt_de.Rows[0]["CashAmtTotal"], tempdt_de.Rows[0]["cardamt"]
                             );
                        sqlhelper.AddSQL(_sql, null);
                    }
                }

              
                 
                // Loads the bill's original rows. Every helper below filters this table, so
                // without rows nothing can be reversed.
                _sql = string.Format(@"select * from saledata where billnumid = '{0}' and redflag=0 ", billnumSql);
                DataTable dt = sqlhelper.ExecQuerySqlLocal(_sql, null, ref retmsg);
                if (dt == null || dt.Rows.Count == 0)
                {
                     OutParameter = "查找原单失败，单据号：" + billnum;
                    Log.Error("Srv100031", OutParameter);
                    return false;
                }
                //金额红冲                
               
                RedPayMoney(ref sqlhelper, dt, billnum);

                // For each listed item, the old-gold fields are cleared, the stock is restored,
                // and the batch status is reset.
                for (int i = 0; i < ware_dt.Rows.Count; i++)
                {
                    // This update has no redflag filter and is added after the negated insert. If
                    // the statements run in the order added, it also covers the new reversal rows
                    // for this item.
                    this.RedOldGoldLeftWeight(ref sqlhelper, dt, ware_dt.Rows[i], billnum);

                    // Returning here skips ExecSQLTran, so nothing added to sqlhelper runs. The
                    // exact reason is written to the log, and the caller gets only a generic
                    // message.
                    if (!RedModifyWareKC(ref sqlhelper, dt, ware_dt.Rows[i], billnum))
                    {
                        OutParameter = "修改库存出错!";
                        return false;
                    }

                    //回写退货批号
                    if (dt.Columns.Contains("batchno"))
                    {
                        // The batch number comes from the first original row with this pluno,
                        // whatever batch the item row names.
                        DataRow[] batchRows = dt.Select("pluno = '" + EscapeFilterValue(ware_dt.Rows[i]["pluno"].ToString()) + "'");
                        string batchno = batchRows.Length > 0 ? batchRows[0]["batchno"].ToString() : "";
                        if (!string.IsNullOrEmpty(batchno))
                        {
                            // Resets waresbatch status for this batch number across every listed
                            // pluno, not only the current one.
                            _sql = string.Format(@"update waresbatch set status = 0 where batchno = '{0}' and pluno in {1}", batchno.Replace("'", "''"), waresclass);
                            sqlhelper.AddSQL(_sql, null);

                            // Batch numbers beginning with "RK" also get outCount cleared in
                            // wareKcbatch.
                            if(batchno.Substring(0,2)=="RK")
                            {
                                _sql = string.Format(@"update wareKcbatch set outCount = 0 where batchno = '{0}'", batchno.Replace("'", "''"));
                                sqlhelper.AddSQL(_sql, null);
                            }
                        }
                    }
                }
               
                RedVipScore(ref sqlhelper, ware_dt,dt, billnum);


                // Both procedure calls are added last, after all the other statements.
                _sql = string.Format(@"exec VipDz '{0}'", billnumSql);
                sqlhelper.AddSQL(_sql, null);
                //发送消息
                _sql = string.Format(@"exec sendRedMsg '{0}'", billnumSql);
                sqlhelper.AddSQL(_sql, null);


                // Runs every statement added to sqlhelper, in the order they were added.
                bool resultFlug = sqlhelper.ExecSQLTran(ref retmsg);//执行事件

                if (!resultFlug)
                {
                    // The log receives the base class's OutMsg, while the caller gets the database
                    // message through OutParameter.
                    Log.Error("Sb400131", OutMsg);
                    OutParameter = retmsg;
                }
                return resultFlug;
            }
            catch (Exception ex)
            {
                // Exceptions from anywhere above end here, including parsing, queries and filter
                // evaluation, and the exception message goes to OutParameter.
                Log.Error("Sb401101", OutMsg);
                OutParameter = ex.Message;
            }
            return false;
        }
        /// <summary>
        /// 红冲单据上的金价补入旧金重量
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RedOldGoldLeftWeight(ref SqlDB db, DataTable SaleData_dt, DataRow row, string billnum)
        {
            // Clears OldGoldLeftWeight and OldGoldTotal on every saledata row of the bill with
            // this pluno. The update is only added to db here and runs later in Red.
            string StringPluNo = row["pluno"].ToString();
            string sql = string.Format(@"update saledata set OldGoldLeftWeight = 0,OldGoldTotal = 0 where billnumid  = '{1}' and pluno = '{0}'", StringPluNo.Replace("'", "''"), (billnum ?? "").Replace("'", "''"));
            db.AddSQL(sql,null);

        }
        /// <summary>
        /// 修改库存
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool RedModifyWareKC(ref SqlDB db, DataTable SaleData_dt, DataRow row, string billnum)
        {
            //商品编码
            string pluno = row["pluno"].ToString();
            //批号
            string batchno = "";
            string _sql = "";
            // This is a DataTable.Select filter, not SQL. When the item list carries batchno, the
            // original row must match it, with a null batchno compared as an empty string. For
            // example, an item with an empty batchno matches an original row whose batchno is
            // NULL.
            if (row.Table.Columns.Contains("batchno"))
            {
                batchno = row["batchno"].ToString();
                _sql = string.Format(@"billnumid='{2}' and pluno='{0}' 
                            and  ISNULL(batchno,'')='{1}' and   redflag=0", EscapeFilterValue(pluno), EscapeFilterValue(batchno), EscapeFilterValue(billnum));
            }
            else
            {
                _sql = string.Format(@"billnumid='{1}' and pluno='{0}' and   redflag=0", EscapeFilterValue(pluno), EscapeFilterValue(billnum));
            }
            //从DataSet中取原单数据
            DataRow[] _SDR = SaleData_dt.Select(_sql);
            // No matching original line means this item was not on the bill, so Red aborts.
            if (_SDR.Length == 0)
            {
                Log.Error("Srv100031", "红冲[修改库存]在原单中未找到数据Str:" + _sql);
                return false;
            }
            DataRow row_SD = _SDR[0];

            // outcount is parsed as a double and truncated, so "2.9" becomes 2. A zero quantity is
            // treated as an error.
            int OutCount = (int)StringConvert.str2double2(row_SD["outcount"].ToString());        //出库数量,盘点类型增加时为数量负数数量未含0
            if (OutCount == 0)
            {
                Log.Error("Srv100031", "红冲[修改库存]在原单OutCount==0：" + OutCount);
                return false;
            }
            //商品重量
            double GoldWeight = StringConvert.str2double2(row_SD["GoldWeight"].ToString());
            //当前市场价
            double MarGoldPrice = StringConvert.str2double2(row_SD["MarGoldPrice"].ToString());
            //单件标志
            int SingleFlag = StringConvert.str2int8(row_SD["singleflag"].ToString());
            //计价方式
            int ChargesType = StringConvert.str2int8(row_SD["ChargesType"].ToString());
            //销售类型
            int SaleKindClass = StringConvert.str2int8(row_SD["SaleKindClass"].ToString());
            //商品类别
            int WaresClass = StringConvert.str2int8(row_SD["waresclass"].ToString());

            // WaresClass 2 adds the sold quantity to outcount on every kcMain row of the pluno,
            // whatever the batch, and skips all later rules.
            if (WaresClass == 2)
            {
                string _sqlkc = @"update kcMain set outcount = outCount + @OutCount where  pluno = @pluno";
                SqlCeParameter[] _sqlParmkc = new SqlCeParameter[]{
                                                                new SqlCeParameter("@OutCount", OutCount), 
                                                                new SqlCeParameter("@pluno", pluno) 
                                     };
                db.AddSQL(_sqlkc, _sqlParmkc);
                return true;


            }
            //---------------库存扣减处理-----------------------------//
            if (SaleKindClass == 0 || SaleKindClass == 1 || (SaleKindClass == 4 || SaleKindClass == 5) && (WaresClass == 0 || WaresClass == 1))
            {
                // Reached when SaleKindClass is 0 or 1 with any WaresClass, or 4 or 5 with
                // WaresClass 0 or 1, because && binds tighter than ||. Items with SingleFlag 0 and
                // ChargesType 1 restore the count and add GoldWeight plus MarGoldPrice to Gweight.
                if (SingleFlag == 0 && ChargesType == 1)
                {
                    string StrSQL = @"update KCMain set Outcount=Outcount+@OutCount, Gweight=Gweight+@Gweight where pluno=@pluno and batchno=@batchno";
                    SqlCeParameter[] myParameters = new SqlCeParameter[]{
                                                                new SqlCeParameter("@pluno", pluno),
                                                                new SqlCeParameter("@batchno", batchno),
                                                                new SqlCeParameter("@Gweight", GoldWeight + MarGoldPrice),
                                                                new SqlCeParameter("@OutCount", OutCount) 
                                    };
                    db.AddSQL(StrSQL, myParameters);
                }
                else if (ChargesType == 2)
                {
                    // Charge type 2 restores the count and clears Unpaid for the same pluno and
                    // batch.
                    string StrSQL = "update kcMain set outcount=outcount+@OutCount,Unpaid=0 where pluno = @pluno and batchno = @batchno";
                    SqlCeParameter[] myParameters = new SqlCeParameter[]{
                                                                new SqlCeParameter("@pluno", pluno),
                                                                new SqlCeParameter("@batchno", batchno),
                                                                new SqlCeParameter("@OutCount", OutCount) 
                                    };
                    db.AddSQL(StrSQL, myParameters);
                }

                // Charge type 3 adds the sale's values back to Outcount and Gweight.
                if (ChargesType == 3)
                {
                    string StrSQL = @"update kcMain set Outcount=Outcount+@Outcount, Gweight=Gweight+@Gweight where  pluno=@pluno and batchno=@batchno";
                    SqlCeParameter[] myParameters = new SqlCeParameter[]{
                                                                new SqlCeParameter("@Outcount", OutCount), 
                                                                new SqlCeParameter("@Gweight", GoldWeight + MarGoldPrice),
                                                                new SqlCeParameter("@pluno", pluno),
                                                                new SqlCeParameter("@batchno", batchno) 
                                    };
                    db.AddSQL(StrSQL, myParameters);
                }
                else if (SingleFlag != 0 && ChargesType == 1)
                {
                    // The charge-type-3 test starts a new if, so single items with charge type 1
                    // only get saleflag reset, to 0 for SaleKindClass 4 and to 1 otherwise. Charge
                    // types other than 1, 2 and 3 add nothing, yet the method still returns true.
                    byte status = 1;
                    if (SaleKindClass == 4)
                    {
                        status = 0;
                    }
                    else
                    {
                        status = 1;
                    }
                    string _strSql = @"update kcMain set saleflag = @status where pluno=@pluno and batchno = @batchno";
                    SqlCeParameter[] _sqlParms = new SqlCeParameter[]{
                                                                new SqlCeParameter("@pluno", pluno),
                                                                new SqlCeParameter("@batchno", batchno), 
                                                                new SqlCeParameter("@status", status) 
                                    };
                    db.AddSQL(_strSql, _sqlParms);
                }
            }
            else
            {
                // Covers SaleKindClass 2 and 3 with any WaresClass except 2, and 4 with WaresClass
                // outside 0–2. Each adds exactly one to Outcount on every batch of the pluno,
                // whatever OutCount was. Any other combination, such as 5 with WaresClass 3, is
                // logged and fails.
                string StrSQL = "";
                if (SaleKindClass == 4)
                {
                    StrSQL = "update KCMain set Outcount=Outcount+1 where pluno=@pluno";
                }
                else if (SaleKindClass == 2)
                {
                    StrSQL = "update KCMain set Outcount=Outcount+1 where pluno=@pluno";
                }
                else if (SaleKindClass == 3)
                {
                    StrSQL = "update KCMain set Outcount=Outcount+1 where pluno=@pluno";
                }
                else
                {
                    Log.Error("Srv100053", "销售类型不正确(SaleKindClass=" + SaleKindClass + ")，应与开单SQL一致");
                    return false;
                }
                SqlCeParameter[] myParameters = new SqlCeParameter[]{
                                                                new SqlCeParameter("@pluno", pluno),
                                                                new SqlCeParameter("@batchno", batchno),
                                                                new SqlCeParameter("@billnum", billnum) 
                                    };
                db.AddSQL(StrSQL, myParameters);

            }
            // True means the statements were added, not that they ran.
            return true;
        }


        /// <summary>
        /// 累计积分红冲
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RedVipScore(ref SqlDB db, DataTable dt, DataTable SaleData_dt, string billnum)
        {
            // In Red, SaleData_dt already holds only this bill's redflag=0 rows, so this selection
            // keeps all of them.
            DataRow []rowD = SaleData_dt.Select("billnumid = '" + EscapeFilterValue(billnum) + "' and redflag=0");
            if (rowD.Length == 0)
                return;
            // 开单商品编码
            string pluNo = "";
            //交易类型
            string waresclass = "";
            //累计方式
            int jjzk = 0;

            //返回积分
            int ReScore = 0;

            //消费数量
            int OutCount = 0;

            double ReAmount = 0;

            //返券数量
            int Coupons = 0;
            string _sql = "";
            foreach (DataRow miDr in rowD)
            { 
                pluNo = miDr["pluno"].ToString();
                // waresclass is not reset for each row. After the loop it holds the last value
                // read, and that value decides which member table is updated.
                if (miDr.Table.Columns.Contains("waresclass"))
                    waresclass = miDr["waresclass"].ToString();

                if (string.IsNullOrEmpty(waresclass))
                    _sql = string.Format(@"pluno = '{0}'", EscapeFilterValue(pluNo));
                else
                    _sql = string.Format(@"pluno = '{0}' and waresclass = '{1}'", EscapeFilterValue(pluNo), EscapeFilterValue(waresclass));
                // Only lines whose item appears in the returned list count, and matching includes
                // waresclass when the original row has one.
                DataRow[] LeiJi_dt = dt.Select(_sql);
                if (LeiJi_dt.Length == 0)
                    continue;
                // ReScore sums quantities, not points. Lines with outcount 2 and 1 give 3.
                OutCount = (int)StringConvert.str2double2(miDr["OutCount"].ToString());
                ReScore += OutCount;
               
                ReAmount += StringConvert.str2double2(miDr["ReAmount"].ToString());
                Coupons += (int)StringConvert.str2double2(miDr["Coupons"].ToString());

                // Absolute retail money is truncated per line, so 150.7 and -30 add 150 + 30 = 180
                // to jjzk. Zero-quantity lines add nothing.
                if (OutCount != 0)
                    jjzk += (int)Math.Abs(StringConvert.str2double2(miDr["retailmoney"].ToString()));

            }
            DataRow[] paydt = SaleData_dt.Select("billnumid='" + EscapeFilterValue(billnum) + "' and redflag=0");
            if (paydt.Length == 0)
                return;

            // The first original row supplies the member id, the sale date and GetScore for the
            // whole bill.
            DataRow row_Pay = paydt[0];

            
            // Any exception in this block is discarded, and Red carries on without the member
            // updates.
            try
            {
                string memberIdD = row_Pay["memberId"].ToString();
                string scoreTimeD = row_Pay["opdate"].ToString();
                double GetScore = StringConvert.str2double2(row_Pay["GetScore"].ToString());

                // With no waresclass, only vipMain.TotalScore is reduced, by the quantity total.
                // Otherwise the vipLeiJi totals are reduced.
                if (string.IsNullOrEmpty(waresclass))
                {
                    string _sql2 = @"update vipMain set  TotalScore =TotalScore - @ReScore where memberId = @memberId";
                    SqlCeParameter[] _sqlParms = new SqlCeParameter[]{
                                                            new SqlCeParameter("@memberId", memberIdD),
                                                            new SqlCeParameter("@ReScore", ReScore)
                                };
                    db.AddSQL(_sql2, _sqlParms);
                }
                else
                {
                    // TotalScore drops by the first row's GetScore rather than by a per-item sum,
                    // TotalAmt drops by jjzk, and scoretime is set to the original sale date.
                    string _sql2 = @"update vipLeiJi set ReAmount = ReAmount - @ReAmount, ReScore = ReScore - @ReScore,                                            
                                             TotalAmt = TotalAmt - @TotalAmt,Coupons = Coupons - @Coupons,                                            
                                             TotalScore = TotalScore - @TotalScore,scoretime = @scoretime where memberId = @memberId";
                    SqlCeParameter[] _sqlParms = new SqlCeParameter[]{
                                                                new SqlCeParameter("@memberId", memberIdD), 
                                                                new SqlCeParameter("@ReScore", ReScore),                                                                
                                                                new SqlCeParameter("@ReAmount", ReAmount), 
                                                                new SqlCeParameter("@Coupons", Coupons), 
                                                                new SqlCeParameter("@TotalScore", GetScore), 
                                                                new SqlCeParameter("@scoretime", StringConvert.Str2Date(scoreTimeD)), 
                                                                new SqlCeParameter("@TotalAmt", jjzk) 
                                    };
                    db.AddSQL(_sql2, _sqlParms);
                }

                // Both branches then stamp savedata.paydeposit with the current time for this bill
                // number.
                _sql = @"update savedata set paydeposit = getdate() where billnum = @billnum";
                db.AddSQL(_sql, new SqlCeParameter[] { new SqlCeParameter("@billnum", billnum) });

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 金额红冲
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool RedPayMoney(ref SqlDB db, DataTable SaleData_dt, string billnum)
        {
            // Exceptions put their message in OutParameter and return false. Red does not check
            // this result.
            try
            {
                //原单次数
                DataRow[] _SDR = SaleData_dt.Select("billnumid='" + EscapeFilterValue(billnum) + "' and redflag=0");
                //找不到原单数据
                if (_SDR.Length == 0)
                {
                    return false;
                }
                // Only the first original row is read, so its salesperson and its ChangeMoney
                // stand for the whole bill.
                DataRow row_Pay = _SDR[0];

                //营业员
                string SaleMan = "";
                //找零金额
                double _ChangeMoney = 0;
                // Missing columns leave SaleMan empty and the amount at zero.
                if (SaleData_dt.Columns.Contains("saleMan"))
                    SaleMan = row_Pay["saleMan"].ToString();                
                if (SaleData_dt.Columns.Contains("ChangeMoney"))
                    _ChangeMoney = StringConvert.str2double2(row_Pay["ChangeMoney"].ToString());
               

                // Each reversal lowers the salesperson's sale count by one and subtracts the first
                // line's ChangeMoney from salemoney. A ticket without a salesperson column or value
                // skips this.
                if (SaleMan.Length > 0)
                {
                    string _sqlSaleMan = @"update saleman set saletimes=saletimes-1,salemoney=salemoney-@salemoney where saleman=@saleman";
                    SqlCeParameter[] mysalemanParameters = new SqlCeParameter[]{
                                                                new SqlCeParameter("@salemoney", _ChangeMoney),
                                                                new SqlCeParameter("@saleman", SaleMan)
                                    };
                    db.AddSQL(_sqlSaleMan, mysalemanParameters);
                }

                
                return true;
            }
            catch (Exception ex)
            {
                OutParameter = ex.Message;
            }
            return false;
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted literal of a DataTable.Select
        /// filter. For example, a'b becomes a''b, and null becomes an empty string.
        /// </summary>
        private static string EscapeFilterValue(string value)
        {
            return (value ?? "").Replace("'", "''");
        }

    }
}
