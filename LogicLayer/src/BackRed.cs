/*
 * Reverses a sale bill in whole or for chosen wares. Red first refuses a bill number that already
 * has billsale rows. It then queues, on one SqlDB, a billsale insert per ware from
 * InsertSaleData2Local, updates to sys_bsinfo, billsale and waresinfo, and, when billsale2 has
 * matching rows, one SpUpdateStt call. GetRedParams builds each statement's parameters.
 * ExecSQLTran runs the whole queue as one transaction, and any error text ends up in OutParameter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlServerCe;
using Database;
using Utility;
namespace LogicLayer
{
    //红冲处理类
    public class BackRed : BussLogicBase
    {
        /// <summary>
        /// Queues one billsale insert built from the earliest matching receipt row, ordered by
        /// countdate. It only considers bill numbers starting with 'F'. Returns false and queues
        /// nothing when no row matches.
        /// </summary>
        private bool InsertSaleData2Local(ref SqlDB sqldb, string wares_code, string opcode, string billnum)
        {
            // Any query error text lands in strerr but is never read; the code only tests whether
            // the returned table is null or empty.
            string strerr = "";
            SqlCeParameter[] prms = new SqlCeParameter[]{
                    new SqlCeParameter("@wares_code",wares_code),
                    new SqlCeParameter("@opcode",opcode),
                    new SqlCeParameter("@billnum",billnum)
                };
            // Red passes its first counter value as the opcode argument, so that value is what
            // must match the opcode column here.
            string strsql = @"SELECT  zkl, jgbh, zksl, stdprice, spotid, wareshousebillnum,counters 
                                                 FROM waresreceiveitem 
                                                 WHERE wares_code =@wares_code and opcode=@opcode and wareshousebillnum=@billnum  and left(wareshousebillnum,1)='F'
                                                 order by countdate";
            DataTable dtsale = sqldb.ExecQuerySqlLocal(strsql, prms,ref strerr);
            if (dtsale == null || dtsale.Rows.Count == 0) return false;
            DataRow drsale = dtsale.Rows[0];
            // zkl, jgbh and zksl are only compared with 0 and 1 below; stdprice and spotid are
            // copied into the new billsale row.
            decimal zkl = StringConvert.str2int8(drsale["zkl"].ToString());
            decimal jgbh = StringConvert.str2int8(drsale["jgbh"].ToString());
            decimal zksl = StringConvert.str2int8(drsale["zksl"].ToString());
            double stdprice= StringConvert.str2double2(drsale["stdprice"].ToString());
            int fromspotid= StringConvert.str2int32(drsale["spotid"].ToString());
            string billnum1 = "";
            // Sets the red value: with zkl 0, zksl 0 gives 4 and any other zksl gives 5; with zkl
            // non-zero, jgbh 1 gives 4 and any other jgbh gives 1.
            if (zkl == 0)
            {
                if (zksl == 0)
                {
                    billnum1 = @"insert into billsale(wares_code,opcode,price,spotid,red) values(@wares_code,@opcode,@price,@prim,4)";
                }
                else
                {
                    billnum1 = @"insert into billsale(wares_code,opcode,price,spotid,red) values(@wares_code,@opcode,@price,@prim,5)";
                }
            }
            else
            {
                if (jgbh == 1)
                {
                    billnum1 = @"insert into billsale(wares_code,opcode,price,spotid,red) values(@wares_code,@opcode,@price,@prim,4)";
                }
                else
                {
                    billnum1 = @"insert into billsale(wares_code,opcode,price,spotid,red) values(@wares_code,@opcode,@price,@prim,1)";
                }
            }
            // @prim supplies the receipt row's spotid, which goes into the billsale spotid column.
            SqlCeParameter[] prms1 = new SqlCeParameter[]{
                    new SqlCeParameter("@opcode",opcode),
                    new SqlCeParameter("@wares_code",wares_code),
                    new SqlCeParameter("@price",stdprice),
                    new SqlCeParameter("@prim",fromspotid)
                };
            // Only queued on the caller's SqlDB, so the insert runs inside Red's transaction
            // together with the updates.
            sqldb.AddSQL(billnum1, prms1);
            return true;  
        }

        private SqlCeParameter[] GetRedParams(string billnum, string opcode, string shopcode, List<string> wares)
        {
            List<SqlCeParameter> prms = new List<SqlCeParameter>();
            prms.Add(new SqlCeParameter("@billnum", billnum ?? ""));
            prms.Add(new SqlCeParameter("@opcode", opcode ?? ""));
            prms.Add(new SqlCeParameter("@shopcode", shopcode ?? ""));
            prms.Add(new SqlCeParameter("@reddate", System.DateTime.Now.ToString("yyyyMMdd")));
            for (int i = 0; i < wares.Count; i++)
            {
                prms.Add(new SqlCeParameter("@wares" + i, wares[i] ?? ""));
            }
            return prms.ToArray();
        }

        /// <summary>
        /// wares_counters is split by GetSubItemValue_sx: item 0 holds '#'-separated ware codes,
        /// and item 1 holds counters, of which only the first is used. isall "true" reverses the
        /// whole bill. Refuses a bill number already present in billsale.
        /// </summary>
        public bool Red(string billnum,string wares_counters, string opcode, string shopcode,string isall)
        {
            try
            {
                SqlDB sqldb = new SqlDB();

                // The duplicate check runs outside the transaction, before anything is queued.
                string strsql = @"select * from billsale where billnum=@billnum";
                SqlCeParameter[] prmsExist = new SqlCeParameter[]{
                    new SqlCeParameter("@billnum",billnum ?? "")
                };
                if (CommonTool.IsExistRecord(strsql, prmsExist))
                {
                    OutParameter = string.Format("指定的单号{0}，在本地已存在记录", billnum);
                    Log.Error("BackRed.Red", OutParameter);
                    return false;
                }
                string strinserts = "";
                string wares_code= Utility.StringDealer.GetSubItemValue_sx(wares_counters, 0);
                string counterlist = Utility.StringDealer.GetSubItemValue_sx(wares_counters, 1);

                // Split always returns at least one item, so counter is always set: "3#5" gives
                // "3", and "" gives "". A null counterlist throws, and the catch returns false.
                string[] counters = counterlist.Split('#');
                string counter = "";
                if (counters.Length > 0)
                {
                    counter = counters[0];
                }
                List<string> waresList = new List<string>();
                if (!string.IsNullOrEmpty(wares_code))
                {
                    // For example, "A1#B2" produces ",@wares0,@wares1" and waresList [A1, B2]. An
                    // empty item such as the one in "A1##B2" still gets its own placeholder.
                    string[] wares = wares_code.Split('#');
                    foreach (string wares_codeitem in wares)
                    {
                        // Each ware gets its own placeholder, so codes go in as parameters rather
                        // than as text in the SQL.
                        strinserts += string.Format(",@wares{0}", waresList.Count);
                        waresList.Add(wares_codeitem);
                        string wcode = wares_codeitem;
                        // The return value is ignored, so a ware with no matching receipt row
                        // still takes part in the updates below.
                        InsertSaleData2Local(ref sqldb, wcode, counter, billnum);
                    }
                    if (!string.IsNullOrEmpty(strinserts))
                    {
                        // Drops the leading comma, leaving "@wares0,@wares1". The Format call that
                        // follows leaves the text unchanged.
                        strinserts = strinserts.Substring(1);
                        strinserts = string.Format("{0}", strinserts);
                    }
                }
                // With an empty wares_code and a whole-bill reversal the condition covers the whole
                // bill. strcondition and strcondition2 hold the same text.
                string strcondition = (string.IsNullOrEmpty(strinserts) && isall.Equals("true")) ? @"billnum=@billnum" : string.Format(@"billnum=@billnum and wares_code in ({0})", strinserts);
                string strcondition2 = strcondition;

                // Marks as state 1 the sys_bsinfo rows of tbtype 3 whose tbnum appears as counter
                // in the matching billsale2 rows. When wares are given, this update and the
                // billsale update stay limited to those wares even if isall is "true".
                string strupdate = string.Format(@"update sys_bsinfo set opcode=@opcode,state=1 where tbtype={1} and tbnum in(select counter from billsale2 where {0})", strcondition2, 3);
                sqldb.AddSQL(strupdate, GetRedParams(billnum, opcode, shopcode, waresList));

                strupdate = string.Format(@"update billsale set red=1 where {0}", strcondition);
                sqldb.AddSQL(strupdate, GetRedParams(billnum, opcode, shopcode, waresList));

                string strgycode = "";
                // The comparison is case-sensitive, so only exactly "true" counts as a whole-bill
                // reversal. A null isall throws, and the catch returns false.
                if (isall.Equals("true"))
                {
                    // The whole-bill branch sets only red and leaves reddate, redopcode and
                    // redshopcode alone. The extra parameters it receives are never used by this
                    // statement.
                    strgycode = string.Format(@"update waresinfo set red={0} where billnum=@billnum and red=0", 2);
                }
                else
                {
                    strgycode = string.Format(@"update waresinfo set red={0},reddate=@reddate,redopcode=@opcode,redshopcode=@shopcode where billnum=@billnum and wares_code in ({1}) and red=0",
                   2, strinserts);
                }
                sqldb.AddSQL(strgycode, GetRedParams(billnum, opcode, shopcode, waresList));
                if (isall.Equals("true"))
                {
                    strsql = @"select * from billsale2 where billnum=@billnum order by idpos";
                }
                else
                {
                    strsql = string.Format(@"select * from billsale2 where {0} order by idpos", strcondition);
                }
                string err = "";
                // A separate SqlDB, so this read does not take part in the queued transaction.
                SqlDB sqldbLocal = new SqlDB();
                // Read outside the transaction, so it does not see the updates queued above.
                // Only the first row, ordered by idpos, is passed to SpUpdateStt.
                DataTable dt = sqldbLocal.ExecQuerySqlLocal(strsql, GetRedParams(billnum, opcode, shopcode, waresList), ref err);
                // With no matching billsale2 rows, no SpUpdateStt call is queued and the other
                // statements still run.
                if (dt != null && dt.Rows.Count > 0)
                {
                    // The values are passed as stored in the first row, with no conversion.
                    strupdate = @"exec SpUpdateStt @billnum,@saleamount,@amount,@jf,@counter,@stdprice,@counters,@idpos";
                    SqlCeParameter[] prmsStt = new SqlCeParameter[]{
                        new SqlCeParameter("@billnum",billnum ?? ""),
                        new SqlCeParameter("@saleamount",dt.Rows[0]["saleamount"]),
                        new SqlCeParameter("@amount",dt.Rows[0]["amount"]),
                        new SqlCeParameter("@jf",dt.Rows[0]["jf"]),
                        new SqlCeParameter("@counter",dt.Rows[0]["counter"]),
                        new SqlCeParameter("@stdprice",dt.Rows[0]["stdprice"]),
                        new SqlCeParameter("@counters",dt.Rows[0]["counters"]),
                        new SqlCeParameter("@idpos",dt.Rows[0]["idpos"])
                    };
                    sqldb.AddSQL(strupdate, prmsStt);
                }

                string strerr = "";
                // All queued inserts and updates commit or fail together.
                bool ret = sqldb.ExecSQLTran(ref strerr);
                // strerr holds the transaction's error text, which the caller reads through
                // OutParameter.
                if (!ret)
                {
                    OutParameter = strerr;
                }
                return ret;
            }
            catch (Exception e)
            {
                // Holds the exception message followed by its stack trace, so the caller sees
                // where the failure happened.
                OutParameter = e.Message + e.StackTrace;
                return false;
            }
        }
    }
}
