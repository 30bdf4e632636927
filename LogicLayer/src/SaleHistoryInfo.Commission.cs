/*
 * Queues accounting, commission and counter updates for a sale bill onto a shared SqlDB batch, and
 * offers a few lookups and updates that run on their own. The private methods that take SqlDB by
 * ref either read through it at once or add statements with AddSQL, and those added statements are
 * not run here but wait for whoever executes the batch. They read instance state of the partial
 * class, chiefly saleDetailTable, billHead, billNumber, billShopCode, saleDate and counterCode,
 * which must be filled before they are called. UpdateCustomInfo, GetAllTelphone and
 * GetNameByopcode each create their own SqlDB and run immediately. UPDateCompanyFK calls
 * GetNameByopcode to fetch the operator name it stamps on every account entry it builds.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using Utility;
using SystemDicts;
using SystemConfignamespace;
using Database;

namespace LogicLayer
{
    public partial class SaleHistoryInfo : BussLogicBase
    {
        /// <summary>
        /// Does nothing unless fgt9kcnlH5(544) returns true and the advanced edition is on.
        /// Otherwise it runs a read through sqlDB straight away and, for each returned row, queues
        /// one parameterized statement keyed by that row's id and billShopCode. The read happens
        /// now, but the statements it queues run only when the caller executes the batch.
        /// </summary>
        private void SalesCommision_Declaration(ref SqlDB sqlDB)
        {
            if (rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fgt9kcnlH5(544) && SystemConfig.AdvancedEdition())
            {
                string sql;
                // iZqVs6d5yw only picks which of two query texts is run; both results are read the
                // same way below, through the same id column.
                if (iZqVs6d5yw)
                {
                    sql = rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(358388);
                }
                else
                {
                    sql = rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(358544);
                }
                string errMsg = "";
                // A null result and an empty table both queue nothing, and errMsg is dropped
                // either way, so the caller cannot tell a failed read from one that returned no
                // rows.
                DataTable dataTable = sqlDB.ExecQuerySqlLocalLong(sql, null, ref errMsg);
                if (dataTable != null)
                {
                    for (int i = 0; i < dataTable.Rows.Count; i++)
                    {
                        string commitid = dataTable.Rows[i][rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(358734)].ToString();
                        // The same statement text is added once per row, each time with a fresh
                        // parameter pair, so two rows with equal ids queue the same statement
                        // twice.
                        sql = rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(358758);
                        SqlCeParameter[] pars = new SqlCeParameter[2]
                        {
                    new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(126400), commitid),
                    new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(13502), billShopCode)
                        };
                        sqlDB.AddSQL(sql, pars);
                    }
                }
            }
        }

        /// <summary>
        /// Splits customInfo with ParseStringParam_sx, needs at least three fields, and writes the
        /// first three against salebillnum in a batch of its own. Fields past the third are
        /// ignored, so input that parses to four fields writes fields 0 to 2 and drops the fourth.
        /// It returns false with a message in OutParameter when parsing gives null, when fewer than
        /// three fields come back, when ExecSQLTran fails, or on any exception.
        /// </summary>
        public bool UpdateCustomInfo(string salebillnum, string customInfo)
        {
            try
            {
                string[] array = StringDealer.ParseStringParam_sx(customInfo);
                if (array == null)
                {
                    base.OutParameter = rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(358998);
                    return false;
                }
                // A non-null array with 0, 1 or 2 entries ends here; the raw customInfo is
                // appended to the message so the rejected input can be seen.
                if (array.Length < 3)
                {
                    base.OutParameter = rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(358998) + customInfo;
                    return false;
                }
                string sql = rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(359046);
                SqlCeParameter[] pars = new SqlCeParameter[4]
                {
                    new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(359288), array[0]),
                    new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(359308), array[1]),
                    new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(359330), array[2]),
                    new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(21632), salebillnum)
                };
                // A new SqlDB is used, so this update is executed right here and is not part of
                // any batch the other methods are filling.
                SqlDB sqlDB = new SqlDB();
                sqlDB.AddSQL(sql, pars);
                string retStr = "";
                // The result rests on ExecSQLTran alone; this method does not check how many rows
                // were changed.
                if (sqlDB.ExecSQLTran(ref retStr))
                {
                    return true;
                }
                base.OutParameter = retStr;
                return false;
            }
            catch (Exception ex)
            {
                base.OutParameter = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Runs one fixed query with no parameters through a new SqlDB and puts the serialized
        /// result in OutParameter, shaped by bXmlFormat and bWithSchema. OutParameter gets retInfo
        /// whether the call succeeds or not, and the return value is ExecQuerySql's own.
        /// </summary>
        public bool GetAllTelphone()
        {
            bool ret = false;
            string retInfo = "";
            string sql = string.Format(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(359350));
            SqlDB sqlDB = new SqlDB();
            ret = sqlDB.ExecQuerySql(sql, null, ref retInfo, bXmlFormat, bWithSchema);
            base.OutParameter = retInfo;
            return ret;
        }

        /// <summary>
        /// Looks up one value for opcode and returns it from the first row. When the query gives
        /// null or no rows it returns string.Empty, so a caller cannot tell a missing code from a
        /// stored empty value; any rows after the first are ignored and errMsg is dropped.
        /// </summary>
        public string GetNameByopcode(string opcode)
        {
            string sql = rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(359640);
            SqlCeParameter[] pars = new SqlCeParameter[1]
            {
                new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(22084), opcode)
            };
            SqlDB sqlDB = new SqlDB();
            string errMsg = "";
            DataTable dataTable = sqlDB.ExecQuerySqlLocal(sql, pars, ref errMsg);
            if (dataTable != null && dataTable.Rows.Count >= 1)
            {
                return dataTable.Rows[0][rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(213058)].ToString();
            }
            return string.Empty;
        }

        /// <summary>
        /// Does nothing unless fgt9kcnlH5(548) returns true. Otherwise it totals the
        /// saleDetailTable rows by bill type, queues a cost entry, a revenue entry and a
        /// purchaseExpense entry for the bill, then possibly a receivable entry and the rows of
        /// sGTV8O3CsB, all against sqlDB. Nothing here executes the batch.
        /// </summary>
        private void UPDateCompanyFK(ref SqlDB sqlDB)
        {
            if (rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fgt9kcnlH5(548))
            {
                string dmode = "";
                string dcode = "";
                string dname = "";
                double addMoney = 0.0;
                double demoney = 0.0;
                double revenueTotal = 0.0;
                double costTotal = 0.0;
                double purchaseExpense = 0.0;
                if (replaceOldRows)
                {
                    // Added to the batch ahead of every entry this method adds below it, when
                    // replaceOldRows is set.
                    string sql = string.Format(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(359746), billNumber);
                    sqlDB.AddSQL(sql, null);
                }
                for (int i = 0; i < saleDetailTable.Rows.Count; i++)
                {
                    byte billType = StringConvert.str2int8(saleDetailTable.Rows[i][rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(353776)].ToString());
                    string modecode = saleDetailTable.Rows[i][rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(359850)].ToString();
                    double rowCost = StringConvert.str2double2(saleDetailTable.Rows[i][rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(359870)].ToString());
                    double rowRevenue = StringConvert.str2double2(saleDetailTable.Rows[i][rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(353908)].ToString());
                    // Types 2 and 3 count only toward purchaseExpense, and their sign is flipped.
                    // They never add to costTotal or revenueTotal. For example, type-2 rows of
                    // 5 and 3 give purchaseExpense = -8, which is later posted as 8.
                    if (billType == 2 || billType == 3)
                    {
                        purchaseExpense -= rowCost;
                        continue;
                    }
                    // Type-4 rows are subtracted unless their mode code matches the excluded one.
                    // For example, a type-1 row of 10/15 and a flipped type-4 row of 4/6 give
                    // costTotal = 6 and revenueTotal = 9.
                    if (billType == 4 && modecode != rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(42278))
                    {
                        rowCost = 0.0 - rowCost;
                        rowRevenue = 0.0 - rowRevenue;
                    }
                    // The totals are sums of possibly flipped values, so either can end negative
                    // when type-4 rows outweigh the rest: a type-1 cost of 3 and a flipped type-4
                    // cost of 5 give costTotal = -2, and the cost entry then carries -2.
                    costTotal += rowCost;
                    revenueTotal += rowRevenue;
                    // Every type-4 row queues one extra statement built from its own accode,
                    // including rows whose mode code matched the excluded one and were added
                    // unflipped. The constants 14 and 15 are formatted into that text, in the row
                    // order of saleDetailTable.
                    if (billType == 4)
                    {
                        string accode = saleDetailTable.Rows[i][rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(21652)].ToString();
                        string s = string.Format(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(359890), accode, 14, 15);
                        sqlDB.AddSQL(s, null);
                    }
                }
                string sql2 = rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(357484);
                // The operator code is read from billHead here and its name looked up once; name
                // is reused by the cost, revenue, purchaseExpense and receivable entries, while
                // the revenue and purchaseExpense parameters read the operator code from billHead
                // again with the same key.
                string opcode = string.Concat(billHead.GetValue(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(353598)));
                // GetNameByopcode queries through its own SqlDB, so this lookup runs immediately,
                // outside the batch being built.
                string name = GetNameByopcode(opcode);
                dmode = AccountItem.销售成本;
                // dmode, dcode and dname are reassigned for each entry; each parameter array takes
                // their values when it is built, so a later reassignment does not change an array
                // already queued.
                dcode = rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(360070);
                dname = rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(360082);
                demoney = 0.0;
                // The cost entry is always queued, even when costTotal is zero. The revenue and
                // outflow entries below are skipped when their amount is zero.
                addMoney = costTotal;
                // The cost entry carries costTotal as addMoney and zero as demoney; the revenue
                // entry below swaps these, with revenueTotal as demoney and zero as addMoney.
                SqlCeParameter[] pars = new SqlCeParameter[17]
                {
            new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(21632), billNumber),
            new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(21670), Account_bill_type.销售单),
            new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(21712), rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(360070)),
            new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(3670), dmode),
            new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(6362), dcode),
            new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(6532), dname),
            new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(21848), saleDate),
            new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(21806), rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(360070)),
            new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(21894), opcode),
            new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(21940), name),
            new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(13502), billShopCode),
            new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(22030), ""),
            new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(22084), counterCode),
            new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(22222), addMoney),
            new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(22242), demoney),
            new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(23380), billNumber),
            new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(23398), SystemDicts.Enum_BillType.销售退货单_含税1)
                };
                sqlDB.AddSQL(sql2, pars);
                // Same statement text as sql2, so the revenue entry differs from the cost entry
                // only in the values it passes.
                string sql3 = rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(357484);
                dmode = AccountItem.销售收入;
                dcode = rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(360102);
                dname = rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(360102);
                demoney = revenueTotal;
                addMoney = 0.0;
                // A type-1 row with revenue 15 fully offset by a flipped type-4 row with revenue
                // 15 gives revenueTotal = 0, so no revenue entry is queued while the cost entry
                // still is.
                if (demoney != 0.0)
                {
                    SqlCeParameter[] pars2 = new SqlCeParameter[17]
                    {
                new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(21632), billNumber),
                new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(21670), Account_bill_type.销售单),
                new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(21712), rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(360102)),
                new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(3670), dmode),
                new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(6362), dcode),
                new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(6532), dname),
                new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(21848), saleDate),
                new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(21806), rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(360114)),
                new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(21894), string.Concat(billHead.GetValue(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(353598)))),
                new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(21940), name),
                new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(13502), billShopCode),
                new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(22030), ""),
                new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(22084), counterCode),
                new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(22222), addMoney),
                new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(22242), demoney),
                new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(23380), billNumber),
                new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(23398), SystemDicts.Enum_BillType.销售退货单_含税1)
                    };
                    sqlDB.AddSQL(sql3, pars2);
                }
                // purchaseExpense is zero or negative after the loop, so Math.Abs turns it into a
                // positive amount.
                if (purchaseExpense != 0.0)
                {
                    // This entry uses a different statement text from the two above, with
                    // AccountItem.进货类支出 as its item and cardCode passed in the slot the other
                    // entries fill with dname.
                    string sql4 = rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(25264);
                    SqlCeParameter[] pars3 = new SqlCeParameter[17]
                    {
                new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(21632), billNumber),
                new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(21670), Account_bill_type.销售单),
                new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(21712), rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(360130)),
                new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(3670), AccountItem.进货类支出),
                new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(6362), rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(360148)),
                new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(6532), cardCode),
                new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(21848), saleDate),
                new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(21894), string.Concat(billHead.GetValue(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(353598)))),
                new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(21940), name),
                new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(13502), billShopCode),
                new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(22030), ""),
                new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(22084), counterCode),
                new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(22222), Math.Abs(purchaseExpense)),
                new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(22242), 0.0),
                new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(23380), billNumber),
                new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(23398), SystemDicts.Enum_BillType.销售退货单_含税1),
                new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(21806), rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(360164))
                    };
                    sqlDB.AddSQL(sql4, pars3);
                }
                // string.Concat turns a null billHead value into an empty string, so a missing
                // factory code fails the IsNullOrEmpty test below instead of throwing.
                string factoryCode = string.Concat(billHead.GetValue(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(360186)));
                string receivableAmount = string.Concat(billHead.GetValue(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(360206)));
                // A receivable entry is added only when factoryCode is non-empty and
                // receivableAmount parses above 1E-06. Zero, negative or unparsable amounts add
                // nothing.
                if (!string.IsNullOrEmpty(factoryCode) && StringConvert.str2double(receivableAmount) > 1E-06)
                {
                    string text2 = string.Concat(billHead.GetValue(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(360224)));
                    // num3 is 15 and becomes billtype, while billnotype further down is 14; these
                    // are the same two constants formatted into the type-4 statements in the loop.
                    int num3 = 15;
                    // now is taken once for occurtime, but createtime reads DateTime.Now again
                    // with a different format, so the two stamps can differ slightly.
                    DateTime now = DateTime.Now;
                    Account_money_info account_money_info = new Account_money_info();
                    account_money_info.billnum = billNumber;
                    account_money_info.billtype = num3.ToString();
                    account_money_info.billcomment = rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(360244);
                    account_money_info.itemcode = AccountItem.应收款合计;
                    account_money_info.itemname = rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(360244);
                    account_money_info.demoney = rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(2608);
                    // receivableAmount is stored as the original string, not as the parsed number
                    // tested above.
                    account_money_info.addmoney = receivableAmount;
                    account_money_info.comments = string.Format(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(360256), text2, receivableAmount);
                    account_money_info.occurtime = now.ToString(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(187058));
                    account_money_info.handscode = opcode;
                    account_money_info.handsname = name;
                    // shopcode comes from SystemConfig.shopcode rather than billShopCode as in the
                    // entries above, and opcode is the logged-in user while handscode is the
                    // bill's operator.
                    account_money_info.shopcode = SystemConfig.shopcode;
                    account_money_info.factorycode = factoryCode;
                    account_money_info.opcode = LoginUser.UserCode;
                    account_money_info.redflag = rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(2608);
                    account_money_info.remark = rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(360286);
                    account_money_info.createtime = DateTime.Now.ToString(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(147374));
                    account_money_info.billno = billNumber;
                    account_money_info.billnotype = 14;
                    // The filled object is serialized by CommonUtil.GetParams and passed with the
                    // same sqlDB to AddSingleMoney.
                    string parXml = CommonUtil.GetParams(account_money_info);
                    AccountMoneyInfo accountMoneyInfo = new AccountMoneyInfo();
                    accountMoneyInfo.AddSingleMoney(ref sqlDB, parXml);
                }
                // The table is changed in place, so after this block the instance's sGTV8O3CsB
                // keeps the stamped values.
                if (sGTV8O3CsB != null && sGTV8O3CsB.Rows.Count != 0)
                {
                    // The columns are added when missing so that the assignments below do not
                    // throw. Every row is then stamped with the same bill number, type 14 and
                    // billShopCode before it is handed over.
                    if (!sGTV8O3CsB.Columns.Contains(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(24758)))
                    {
                        sGTV8O3CsB.Columns.Add(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(24758));
                    }
                    if (!sGTV8O3CsB.Columns.Contains(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(24774)))
                    {
                        sGTV8O3CsB.Columns.Add(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(24774));
                    }
                    for (int j = 0; j < sGTV8O3CsB.Rows.Count; j++)
                    {
                        sGTV8O3CsB.Rows[j][rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(24758)] = billNumber;
                        // This column is not added above like the other two, so the table must
                        // already have it or the assignment throws.
                        sGTV8O3CsB.Rows[j][rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(21652)] = billNumber;
                        sGTV8O3CsB.Rows[j][rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(24774)] = 14;
                        sGTV8O3CsB.Rows[j][rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(22010)] = billShopCode;
                    }
                    AccountMoneyInfo accountMoneyInfo2 = new AccountMoneyInfo();
                    // The stamped table and the same sqlDB are passed to AddDatas4Sql.
                    accountMoneyInfo2.AddDatas4Sql(ref sqlDB, sGTV8O3CsB);
                }
            }
        }

        /// <summary>
        /// Returns true even when nothing is queued, which happens when receiveZone is empty. It
        /// returns false only if an exception occurs, with the message in OutParameter.
        /// </summary>
        private bool UpdateCounterWare(ref SqlDB sqlDB)
        {
            try
            {
                // A null receiveZone throws here and is caught below, so the method then returns
                // false with the exception message.
                if (receiveZone.Length > 0)
                {
                    // Queues one statement that takes arrears and receiveZone as its two
                    // parameters.
                    string sql = rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(360314);
                    SqlCeParameter[] pars = new SqlCeParameter[2]
                    {
                new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(360512), arrears),
                new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(324618), receiveZone)
                    };
                    sqlDB.AddSQL(sql, pars);
                }
                return true;
            }
            catch (Exception ex)
            {
                base.OutParameter = ex.Message;
            }
            return false;
        }

        /// <summary>
        /// Returns the amount from the first payModeTable row that matches a filter built from
        /// shopcode, or 0 when payModeTable is null or no row matches. Later matches are ignored:
        /// if two rows match with amounts 30 and 50, the first one Select returns decides the
        /// result.
        /// </summary>
        private double GetApplyMoney(string shopcode)
        {
            if (payModeTable == null)
            {
                return 0.0;
            }
            DataRow[] array = payModeTable.Select(string.Format(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(360540), shopcode));
            if (array.Length == 0)
            {
                return 0.0;
            }
            return StringConvert.str2double2(array[0][rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(352590)].ToString());
        }

        /// <summary>
        /// Exits at once when fgt9kcnlH5(552) returns true. Otherwise it walks saleDetailTable and,
        /// for each row whose mode code is neither 2 nor 4 and whose bill type is 4, gets settings
        /// from StaticRebateRepay and, when that succeeds, passes them with the row's fields and
        /// receiveMoney to RebateRepay. After the loop it may queue one closing statement keyed by
        /// MEZVm3vPiZ.
        /// </summary>
        private void PurchaseCommision_Declaration(ref SqlDB sqlDB)
        {
            if (rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fgt9kcnlH5(552))
            {
                return;
            }
            string opcode = "";
            bool hasReturnRow = false;
            // The null test sits in the loop condition, so a null saleDetailTable simply skips the
            // loop and leaves hasReturnRow false.
            for (int i = 0; saleDetailTable != null && i < saleDetailTable.Rows.Count; i++)
            {
                int modeCode = StringConvert.str2int8(saleDetailTable.Rows[i][rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(359850)].ToString());
                if (modeCode != 2 && modeCode != 4)
                {
                    byte billType = StringConvert.str2int8(saleDetailTable.Rows[i][rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(353776)].ToString());
                    if (billType == 4)
                    {
                        // hasReturnRow is set before StaticRebateRepay is tried. So the closing
                        // statement is still queued when every row fails that check and is skipped.
                        hasReturnRow = true;
                        string accode = saleDetailTable.Rows[i][rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(21652)].ToString();
                        string shopcode = saleDetailTable.Rows[i][rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(107706)].ToString();
                        string telphone = saleDetailTable.Rows[i][rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(180412)].ToString();
                        string flag2 = saleDetailTable.Rows[i][rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(308246)].ToString();
                        // The value is parsed as a double and cast to int, which truncates toward
                        // zero, so 2.9 becomes 2 and -1.5 becomes -1.
                        int cntsetinorderflag = (int)StringConvert.str2double2(saleDetailTable.Rows[i][rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(94346)].ToString());
                        int afterhour = 0;
                        double delaytime = 0.0;
                        double maxdelaytime = 0.0;
                        double ejfd = 0.0;
                        int payednum = 0;
                        // When StaticRebateRepay returns false the row is skipped and RebateRepay
                        // is not called for it; the out values it set are not used.
                        if (!StaticRebateRepay(ref sqlDB, accode, shopcode, flag2, out opcode, out afterhour, out delaytime, out maxdelaytime, out ejfd, out payednum))
                        {
                            continue;
                        }
                        RebateRepay(ref sqlDB, accode, shopcode, telphone, flag2, opcode, afterhour, delaytime, maxdelaytime, ejfd, payednum, cntsetinorderflag, receiveMoney);
                    }
                }
            }
            // The closing statement is queued at most once per call, not once per row, and only
            // when MEZVm3vPiZ is non-empty; with no qualifying type-4 row nothing is queued after
            // the loop.
            if (hasReturnRow && !string.IsNullOrEmpty(MEZVm3vPiZ))
            {
                string sql = rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(360564);
                SqlCeParameter[] pars = new SqlCeParameter[1]
                {
                new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(360738), MEZVm3vPiZ)
                };
                sqlDB.AddSQL(sql, pars);
            }
        }
    }
}
