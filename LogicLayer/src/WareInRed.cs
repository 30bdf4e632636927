/*
 * Reverses (red-flushes) stock-in bills and cancels such reversals. Each public method reads its
 * input, queues write statements on one SqlDB with AddSQL, and commits them together through
 * ExecSQLTran. Outcomes come back as a bool, with any message placed in OutParameter. Red4Old and
 * Red both refuse a bill that already has rows in tbRedinLivecard, so a bill is reversed at most
 * once. Red hands each row to AddRedRowSql. AddRedRowSql either queues one tbMinPremiu update
 * itself or passes Grouptype 1 rows to AddGroupRedSql. CancelRed adds the totals that were
 * recorded in tbRedin back to stock.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlServerCe;
using System.Data.SqlClient;
using Database;
using Utility;

namespace LogicLayer
{
    /// <summary>
    /// Every string placed in SQL text passes through SqlText first, so a quote inside a code or
    /// name ends up doubled inside the literal.
    /// </summary>
    public class WareInRed : BussLogicBase
    {
        //物料新增方式，不管什么时候红冲肯定要用物料最新的信息去进行退库，
        //所以不能用仓库货位表的信息去新增物料
        //完整红冲一张单据
        public bool Red4Old(string billnum,string strRedWareInfo,string opcode,string shopcode)
        {
            // Red4Old reverses a bill row by row from the live tbLivecard data rather than from
            // the quantities sent in. The only input value it uses is RedamountNum, which it
            // subtracts from tbDeclare stock.
            string err = "";
            try
            {
                // A null or empty table ends the call with a message before anything is queued.
                DataTable dt=XMLDataSetConverter.XMLToDataTable(strRedWareInfo);
                if (dt == null || dt.Rows.Count == 0)
                {
                    this.SetOutValue("没有需要红冲的数据！");
                    return false;
                }

                //数量为空时将数量置为0以兼容老的pda的代码
                if (!dt.Columns.Contains("RedamountNum"))
                {
                    // Older handheld clients omit this column. Adding it lets later reads of
                    // RedamountNum find an empty value instead of throwing on a missing column.
                    dt.Columns.Add("RedamountNum");
                }
                // Quote doubling turns O'K into O''K, so the value stays inside its SQL literal.
                billnum = SqlText(billnum);
                opcode = SqlText(opcode);
                SqlDB LinkDB = new SqlDB();
                // LinkDB only collects writes, which apply at commit. SelectLinkDB runs reads at
                // once, so those reads see the database before any queued change.
                SqlDB SelectLinkDB = new SqlDB();
                string strExistRedLivecard = string.Format("select Billnum from tbRedinLivecard where Billnum='{0}'", billnum);
                // Any existing tbRedinLivecard row with this Billnum stops the call, and nothing
                // is written.
                if (CommonTool.IsExistRecord(strExistRedLivecard))
                {
                    this.OutParameter = string.Format("红冲单号{0}已存在!", billnum);
                    Log.Error("WareInRed", this.OutParameter);
                    return false;
                }

                double redAmount = 0;
                string strSQL;
                foreach (DataRow row in dt.Rows)
                {
                    //红冲数据
                    string strWarecode = SqlText(row["Warecode"].ToString());
                    string strCellcode = SqlText(row["Cellcode"].ToString());

                    // The red copy takes its amounts from tbLivecard and stores RedamountNum as
                    // LocationAmount-WareAmount. For example, 10 and 4 store 6. If no live row
                    // matches bill, material and cell, the insert-select copies nothing.
                    strSQL = string.Format("insert into tbRedInlivecard(Opcode,Billnum,Warecode,Cellcode,LocationAmount,WareAmount,RedamountNum,Servertime,RowState)" +
                        "SELECT '{1}','{2}',Warecode,Cellcode,LocationAmount,WareAmount,(LocationAmount-WareAmount)" +
                       " ,getdate(),{0} from tbLivecard where billnum='{2}' and Warecode='{3}' and Cellcode='{4}'",
                                  0, opcode, billnum, strWarecode, strCellcode);
                    LinkDB.AddSQL(strSQL);

                    //记录在案
                    strSQL = string.Format("insert into tbRedinLivecardTrack(Auditid,Opcode,Billnum,Warecode,Cellcode,LocationAmount,WareAmount,RedamountNum,Servertime)" +
                    "SELECT '0','{1}','{0}',Warecode,Cellcode,LocationAmount,WareAmount,(LocationAmount-WareAmount)" +
                                             " ,getdate() from tbLivecard where billnum='{0}' and Warecode='{2}' and Cellcode='{3}'", billnum,
                                                    opcode, strWarecode, strCellcode);
                    // The track copy has to be queued before the delete below, because inside the
                    // transaction it reads the tbLivecard row that the delete removes.
                    LinkDB.AddSQL(strSQL);

                    //计算出物料红冲的最新数值，将物料的当前状态也放入参数中作更新用
                    strSQL = string.Format("select Warename,CurrAmount,CurrValuation from tbDeclare where Warecode='{0}'",strWarecode);

                    // This snapshot is read before the queued stock decrement runs, so
                    // tbRedinWaresInfo keeps CurrAmount as it stood before this reversal. A
                    // material without a tbDeclare row gets no snapshot.
                    DataTable dtWareInfo = SelectLinkDB.ExecQuerySqlLocal(strSQL, null, ref err);
                    if (dtWareInfo != null && dtWareInfo.Rows.Count > 0)
                    {
                        strSQL = string.Format("insert into tbRedinWaresInfo(Billnum,Warecode,Warename,CurrAmount,CurrValuation,Servertime) values('{0}','{1}','{2}','{3}','{4}',getdate())",
                            billnum, strWarecode, SqlText(dtWareInfo.Rows[0]["Warename"].ToString()), dtWareInfo.Rows[0]["CurrAmount"],
                                                  dtWareInfo.Rows[0]["CurrValuation"]);
                        LinkDB.AddSQL(strSQL);
                    }

                    // Queued after both insert-selects, which read this row first.
                    strSQL = string.Format("delete from tbLivecard where billnum='{0}' and Warecode='{1}' and Cellcode='{2}'", billnum,
                    strWarecode, strCellcode);
                    LinkDB.AddSQL(strSQL);

                    string strSqlFormat = string.Format("select * from tbMinPremiu where billnum='{0}' and WareCode='{1}' and cellcode='{2}'",
                        billnum, strWarecode, strCellcode);
                    // Only the first matching tbMinPremiu row is copied to tbRedMinPremiu, while
                    // the delete that follows removes every matching row.
                    DataTable tempPremuiDT = SelectLinkDB.ExecQuerySqlLocal(strSqlFormat, null, ref err);
                    if (tempPremuiDT != null && tempPremuiDT.Rows.Count > 0)
                    {
                        strSQL = string.Format("insert into  tbRedMinPremiu(Opcode,Billnum,Warecode,Cellcode,Amount,Servertime) values('{0}','{1}','{2}','{3}','{4}','{5}')",
                            SqlText(tempPremuiDT.Rows[0]["Opcode"].ToString()), SqlText(tempPremuiDT.Rows[0]["Billnum"].ToString()),
                            SqlText(tempPremuiDT.Rows[0]["Warecode"].ToString()),SqlText(tempPremuiDT.Rows[0]["Cellcode"].ToString()),tempPremuiDT.Rows[0]["Amount"],
                            tempPremuiDT.Rows[0]["Servertime"]);
                        LinkDB.AddSQL(strSQL);
                    }

                    strSQL = string.Format("delete from  tbMinPremiu where billnum='{0}' and warecode='{1}' and cellcode='{2}'", billnum,
                                                       strWarecode, strCellcode);
                    LinkDB.AddSQL(strSQL);
                    // The stock update subtracts this quantity only where CurrAmount is at least
                    // that large. With CurrAmount 3 and a quantity of 5, the row matches nothing
                    // and stays at 3.
                    double rowRedAmount = StringConvert.str2double(row["RedamountNum"].ToString());
                    redAmount += rowRedAmount;
                    //添加物料当前库存的统计，
                    strSQL = string.Format("update tbDeclare set CurrAmount=CurrAmount-{0},ChangeTime=GETDATE() where CurrAmount>={0} and Warecode='{1}'", rowRedAmount, strWarecode);
                    LinkDB.AddSQL(strSQL);
                }

                // After the loop, this also clears billtype 0 rows of the bill for cells that were
                // not in the input.
                strSQL = string.Format("delete from tbMinPremiu where billnum='{0}' and billtype='{1}'", billnum, 0);
                LinkDB.AddSQL(strSQL);

                // Drops tbDeclare rows for materials of this bill whose stock has fallen to 0.01
                // or less and whose billnum no longer appears in those materials' live cards. Its
                // subqueries read the tbRedinLivecard rows queued earlier in the same transaction,
                // so it must come last.
                strSQL = string.Format("delete from tbDeclare where CurrAmount<=0.01 and Warecode in (select Warecode from tbRedinLivecard where Billnum='{0}') and billnum not in (select billnum from tbLivecard where WareCode in (select Warecode from tbRedinLivecard where Billnum='{1}'))", billnum,billnum);
                LinkDB.AddSQL(strSQL);

                // All queued statements apply together. On failure the transaction's error text
                // becomes OutParameter.
                if (LinkDB.ExecSQLTran(ref err))
                {
                    return true;
                }
                else
                {
                    this.OutParameter = err;
                    return false;
                }
            }
            catch (Exception ee)
            {
                // Parse and query exceptions are reported as their message, with false returned.
                this.OutParameter = ee.Message;
                return false;
            }
        }

        /// <summary>
        /// 创建一张红冲单
        /// </summary>
        /// <param name="billnum">原单据单号</param>
        /// <param name="strRedWareInfo">红冲库存数据</param>
        /// <param name="opcode">操作员代码</param>
        /// <param name="shopcode">门店代码</param>
        public bool Red(string billnum,string strRedWareInfo,string opcode,string shopcode)
        {
            // Red records one tbRedin header per reversal and decides between a full and a partial
            // reversal by comparing row counts.
            string err = "";
            try
            {
                DataTable dt = XMLDataSetConverter.XMLToDataTable(strRedWareInfo);
                if (dt==null || dt.Rows.Count == 0)
                {
                    this.SetOutValue("没有需要红冲的数据！");
                    return false;
                }

                //数量为空时将数量置为0以兼容老的pda的代码
                if (!dt.Columns.Contains("RedamountNum"))
                {
                    dt.Columns.Add("RedamountNum");
                }

                billnum = SqlText(billnum);
                opcode = SqlText(opcode);
                SqlDB LinkDB = new SqlDB();
                string strSQL = string.Format("select Billnum from tbRedinLivecard where Billnum='{0}'", billnum);
                // The same once-per-bill check as Red4Old, made before anything is queued.
                if (CommonTool.IsExistRecord(strSQL))
                {
                    this.OutParameter = string.Format("红冲单号{0}已存在!", billnum);
                    Log.Error("WareInRed", this.OutParameter);
                    return false;
                }

                bool bAllRed = true;
                //完全红冲之前需要先做一次检验，不然可能中间会出现红冲数据的未对应问题
                strSQL = string.Format("select count(1) from tbLivecard where billnum='{0}'", billnum);
                // Counts the bill's live rows so the input can be checked against them. A query
                // that returns nothing ends the call with a query error.
                DataTable toCheckDT = LinkDB.ExecQuerySqlLocal(strSQL, null, ref err);
                if (toCheckDT == null || toCheckDT.Rows.Count == 0)
                {
                    this.OutParameter = "查询出错";
                    return false;
                }

                // Only the counts are compared, not which rows were sent. Five live rows and five
                // input rows give a full reversal, while five and three give a partial one.
                int allCount = StringConvert.str2int32(toCheckDT.Rows[0][0].ToString());
                if (allCount != dt.Rows.Count)
                {
                    bAllRed = false;
                }

                double amountnum = 0;
                double irednum = 0;
                double invaluation = 0;
                double outvaluation = 0;
                string warecodes = "";
                foreach (DataRow row in dt.Rows)
                {
                    // Totals go to the header as follows: LocationAmount to AmountNum, WareAmount
                    // to Irednum, RedamountNum to Invaluation, and Valuation to Outvaluation.
                    warecodes += "#" + SqlText(row["Warecode"].ToString());
                    amountnum +=StringConvert.str2double(row["LocationAmount"].ToString());
                    irednum+=StringConvert.str2double(row["WareAmount"].ToString());
                    invaluation+=StringConvert.str2double(row["RedamountNum"].ToString());
                    outvaluation+=StringConvert.str2double(row["Valuation"].ToString());
                }

                if (!string.IsNullOrEmpty(warecodes))
                {
                    // Removes the leading '#', so "#A#B" becomes "A#B".
                    warecodes = warecodes.Substring(1);
                }

                string cellcodes ="";
                string conditions="";

                if (!string.IsNullOrEmpty(warecodes))
                {
                    string[] warecode = warecodes.Split('#');
                    foreach (string str in warecode)
                    {
                        // Each code becomes " or Warecode='X'". Substring(4) then cuts the leading
                        // " or ", leaving "Warecode='A' or Warecode='B'" in cellcodes for the
                        // partial delete.
                        conditions += string.Format(" or Warecode='{0}'", str);
                    }
                    if (!string.IsNullOrEmpty(conditions) && conditions.Length > 1)
                    {
                        cellcodes = conditions.Substring(4);
                        conditions = string.Format(" and ({0})", cellcodes);
                    }
                }

                string strExistRedLivecard = string.Format("select Billnum from tbRedinLivecard where Billnum='{0}'{1}", billnum,conditions);

                //写入红冲信息
                strSQL = string.Format("insert into tbRedin(Opcode,Billnum,AmountNum,Irednum,Outvaluation,Servertime,Invaluation) values('{0}','{1}','{2}','{3}','{4}',getdate(),'{5}')",
                                        opcode, billnum, amountnum, irednum,outvaluation,invaluation);
                // The header is queued before the row statements, because AddRedRowSql joins
                // tbMinPremiu to tbRedin and needs this row to exist within the transaction.
                LinkDB.AddSQL(strSQL);
                if (bAllRed)
                {
                    // A full reversal sets status 3 whatever the bill's status was.
                    strSQL = string.Format("update tbOpBill set Status=3 where Billnum='{0}'", billnum);
                }
                else
                {
                    // A partial reversal sets status 2 only from null, 0 or 2, so a bill already
                    // at 1 or 3 keeps its status.
                    strSQL = string.Format("update tbOpBill set Status=2 where Billnum='{0}' and (Status is null or status=0 or status=2)",billnum);
                }
                LinkDB.AddSQL(strSQL);
                foreach (DataRow row in dt.Rows)
                {
                    // A false return leaves the method before ExecSQLTran, so nothing queued is
                    // written. AddGroupRedSql has already set OutParameter by then.
                    if (!AddRedRowSql(ref LinkDB, row, billnum))
                    {
                        return false;
                    }
                }

                //全部红冲的情况下，删除整张单据的livecard；非全部红冲的话，只删除红冲的物料
                if (bAllRed)
                {
                    strSQL = string.Format("delete from tbLivecard where billnum='{0}'",billnum);
                    LinkDB.AddSQL(strSQL);
                }
                else
                {
                    // The partial delete removes every live row of the listed materials in any
                    // cell, using the or-chain built above.
                    strSQL = string.Format("delete from tbLivecard where billnum='{0}' and ({1})",billnum,cellcodes);
                    LinkDB.AddSQL(strSQL);
                }

                //全部红冲的情况下才需要删除物料最小练溢出，物料的采购数量都退库的无所谓，物料库存表的数据都会被删除
                if (bAllRed)
                {
                    strSQL = string.Format("delete from tbMinPremiu where billnum='{0}'", billnum);
                    LinkDB.AddSQL(strSQL);
                }
                else
                {
                    // The billtype 0 rows of the bill lose the summed RedamountNum. For example,
                    // input quantities 2 and 3 subtract 5 from Amount.
                    strSQL = string.Format("update tbMinPremiu set Amount=Amount-{0} where billnum='{1}' and billtype='{2}'", invaluation, billnum, 0);
                    LinkDB.AddSQL(strSQL);
                }

                // The header, status change, row statements and deletes all commit together or not
                // at all.
                if (LinkDB.ExecSQLTran(ref err))
                    return true;
                else
                {
                    this.OutParameter = err;
                    return false;
                }
            }
            catch (Exception ee)
            {
                this.OutParameter = ee.Message;
                return false;
            }
        }

        public bool GetBillsByDate(string time, string strQueryShop)
        {
            bool bResult = false;
            string strErr = "";
            // Lists only reversals with Auditid 0, which CancelRed changes to 1. The shop filter
            // is added only when a shop code is given.
            string sql = "select Billnum,Grouptype from vw_tbRedin where Auditid=0 ";
            if (!string.IsNullOrEmpty(strQueryShop))
            {
                sql += " and shopcode=@shopcode";
            }

            SqlCeParameter[] ss = new SqlCeParameter[2];
            ss[0] = new SqlCeParameter("@time",time);
            ss[1] = new SqlCeParameter("@shopcode", strQueryShop);

            SqlDB ce = new SqlDB();
            // The output format follows the bXmlFormat and bWithSchema flags of the base class.
            bResult = ce.ExecQuerySql(sql, ss, ref strErr,bXmlFormat,bWithSchema);
            this.OutParameter = strErr;
            return bResult;
        }


        //取消红冲
        public bool CancelRed(string billnum)
        {
            // CancelRed undoes a reversal by marking records and adding the recorded totals back,
            // all in one transaction.
            string err = "";
            try
            {
                billnum = SqlText(billnum);
                SqlDB linkdb = new SqlDB();
                // Only bills below status 3 return to status 1, so a fully reversed bill keeps
                // status 3.
                string sql = string.Format("update tbOpBill set Status=1 where Billnum='{0}' and status<3", billnum);
                linkdb.AddSQL(sql);
                // Auditid 1 removes the reversal from the GetBillsByDate list.
                sql = string.Format("update tbRedin set Auditid=1 where Billnum='{0}'", billnum);
                linkdb.AddSQL(sql);
                sql = string.Format("update tbDownloadInfo set Auditid=1 where Parameter='{0}' and DataType=0", billnum);
                linkdb.AddSQL(sql);

                //回冲物料到物料库存表tbDeclare
                string sqlQuery = string.Format("select sum(Irednum) as sumIredNum,sum(Invaluation) as sumInvaluation,sum(AmountNum)as sumAmountNum,sum(Outvaluation) as sumOutvaluation from tbRedin where Billnum='{0}'", billnum);
                // The sums cover every tbRedin row of this bill.
                SqlDB selectDB = new SqlDB();
                // When the sums query returns no row, tbMinPremiu gets 0 added.
                string valuestr = "0";
                DataTable dt = selectDB.ExecQuerySqlLocal(sqlQuery, null, ref err);
                if (dt != null && dt.Rows.Count > 0)
                {
                    // Each material listed in tbRedinLivecard for the bill gets the whole
                    // sumIredNum added. With two materials and a sum of 8, each gains 8.
                    sql = string.Format("update tbDeclare set CurrAmount=CurrAmount+{0} where Warecode in (Select Warecode from tbRedinLivecard where Billnum='{1}')", StringConvert.str2double2(dt.Rows[0]["sumIredNum"].ToString()), billnum);
                    linkdb.AddSQL(sql);
                    valuestr = dt.Rows[0]["sumOutvaluation"].ToString();
                }
                // Restores the billtype 0 rows by the summed Outvaluation.
                sql = string.Format("update tbMinPremiu set Amount=Amount+{0} where billnum='{1}' and Billtype='{2}'", StringConvert.str2double2(valuestr), billnum, 0);
                linkdb.AddSQL(sql);
                if (linkdb.ExecSQLTran(ref err))
                {
                    return true;
                }
                {
                    this.OutParameter = err;
                    return false;
                }
            }
            catch (Exception ee)
            {
                this.OutParameter = ee.Message;
                return false;
            }
        }

        private bool AddRedRowSql(ref SqlDB linkDB, DataRow row, string billnum)
        {
            // Grouptype "1" rows go to AddGroupRedSql. All other rows queue one update and always
            // return true.
            string grouptype = row["Grouptype"].ToString();
            if (grouptype == "1")
            {
                return AddGroupRedSql(ref linkDB, row);
            }

            string sql = "";
            string warecode = SqlText(row["Warecode"].ToString());
            string cellcode = SqlText(row["Cellcode"].ToString());
            // Adds the header's Irednum to the matching tbMinPremiu rows. The join finds the
            // tbRedin row only because Red queues the header insert first.
            sql = string.Format("update tbMinPremiu set Amount=Amount+Irednum from tbMinPremiu,tbRedin where tbMinPremiu.billnum=tbRedin.Billnum and tbRedin.Billnum='{2}' and tbMinPremiu.warecode='{0}' and cellcode='{1}'", warecode, cellcode, billnum);
            linkDB.AddSQL(sql);
            return true;
        }
        /// <summary>
        /// AddGroupRedSql picks a parameterised statement from QantityMark and queues it with one
        /// shared parameter set. It returns false with a message when it cannot.
        /// </summary>
        private bool AddGroupRedSql(ref SqlDB linkDB, DataRow row)
        {
            string sql = "";
            string warecode = row["Warecode"].ToString();
            string locationAmount = row["LocationAmount"].ToString();
            string wareAmount = row["WareAmount"].ToString();
            double redAmount = 0;
            // A table without RedamountNum gives 0 for @validamount.
            if (row.Table.Columns.Contains("RedamountNum"))
            {
                redAmount = StringConvert.str2double2(row["RedamountNum"].ToString());
            }
            double valuation = StringConvert.str2double2(row["Valuation"].ToString());
            string quantityMark = row["QantityMark"].ToString();
            string cellcode = row["Cellcode"].ToString();
            string warecode1 = row["Warecode1"].ToString();
            if (quantityMark == "1")
            {
                // Mark "1" adds both amounts to WarehouseGoodInfo and overwrites
                // LocationValuation.
                sql = "update WarehouseGoodInfo set WareAmount=WareAmount+@WareAmount,LocationAmount=LocationAmount+@LocationAmount,LocationValuation=@LocationValuation where Warecode=@Warecode and CellCode=@CellCode";
            }
            else if (quantityMark == "-1")
            {
                // Mark "-1" refuses a zero WareAmount before the stored procedure is chosen.
                if (StringConvert.str2double(wareAmount) == 0)
                {
                    OutParameter = "请将物料信息下载到WinCe端！";
                    return false;
                }
                sql = "substractAmount4Des @warecode,@WareAmount,@RedAmount,@validamount,@warecode1,@CellCode,@optype,@ProductionQty,@LocationAmount";
            }
            else if (quantityMark == "2")
            {
                // Mark "2" uses the same zero check, with a different procedure.
                if (StringConvert.str2double(wareAmount) == 0)
                {
                    OutParameter = "请将物料信息下载到WinCe端！";
                    return false;
                }
                sql = "substractAmount @WareAmount,@RedAmount,@validamount,@warecode1,@CellCode,@optype,@ProductionQty";
            }
            else
            {
                // Any other mark, empty included, fails the whole reversal.
                OutParameter = string.Format("非法的出入库类型为[{0}]", quantityMark);
                return false;
            }
            // @WareAmount takes LocationAmount truncated to an int (12.7 gives 12), while
            // @LocationAmount keeps 12.7. @RedAmount takes WareAmount.
            SqlCeParameter[] parameters = new SqlCeParameter[] { new SqlCeParameter("@WareAmount", (int)StringConvert.str2double(locationAmount)), new SqlCeParameter("@RedAmount", StringConvert.str2double(wareAmount)), new SqlCeParameter("@validamount", redAmount), new SqlCeParameter("@warecode", warecode), new SqlCeParameter("@warecode1", warecode1), new SqlCeParameter("@CellCode", cellcode), new SqlCeParameter("@LocationValuation", valuation), new SqlCeParameter("@LocationAmount", StringConvert.str2double(locationAmount)) };
            linkDB.AddSQL(sql, parameters);
            return true;
        }

        /// <summary>
        /// Null passes through unchanged, and each single quote is doubled, so ab'c becomes ab''c.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
