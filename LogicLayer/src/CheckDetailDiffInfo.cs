/*
 * Records stock-check differences. UpdateTempInfo writes one counted amount and weight for a ware
 * code and counter code with a single statement. WinAndLostInfo reads rows from an XML table and
 * works out each row's real amount, real weight and state. It queues several statements per row
 * plus one closing statement on a single SqlDB, then runs the batch through ExecSQLTran. Text
 * values formatted into SQL go through EscapeSqlText, and the rest are bound as parameters. Both
 * methods catch exceptions, put the message in OutParameter and return false instead of throwing.
 */
namespace LogicLayer
{
    using Database;
    using System;
    using System.Data;
    using System.Data.SqlServerCe;
    using System.Runtime.CompilerServices;
    using Utility;

    public class CheckDetailDiffInfo : BussLogicBase
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool UpdateTempInfo(string warecode, string realamount, string realweight, string countercode)
        {
            bool flag = false;
            try
            {
                string outParameter = "";
                string sql = StringPool.Get(147044);
                // realamount and realweight are converted from text with StringConvert before
                // binding, as an int and a double.
                SqlCeParameter[] parameters = new SqlCeParameter[] { new SqlCeParameter(StringPool.Get(88248), warecode), new SqlCeParameter(StringPool.Get(88270), countercode), new SqlCeParameter(StringPool.Get(147322), StringConvert.str2int32(realamount)), new SqlCeParameter(StringPool.Get(147348), StringConvert.str2double(realweight)) };
                // Success requires at least one affected row. When no row matches, the method
                // returns false and leaves OutParameter unchanged.
                if (new SqlDB().ExecNonQuerySql(sql, parameters, ref outParameter) >= 1)
                {
                    base.OutParameter = outParameter;
                    flag = true;
                }
            }
            catch (Exception exception)
            {
                base.OutParameter = exception.Message;
                return false;
            }
            return flag;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool WinAndLostInfo(string strxmlWinLostWareInfo, string opcode, string billnum)
        {
            bool flag = false;
            try
            {
                // The timestamp is taken once before the loop, so every row and the closing
                // statement carry the same value.
                string now = DateTime.Now.ToString(StringPool.Get(147374));
                DataTable table = XMLDataSetConverter.XMLToDataTable(strxmlWinLostWareInfo);
                // A null or empty table stops the method here, before any statement is queued.
                if ((table == null) || (table.Rows.Count == 0))
                {
                    base.OutParameter = StringPool.Get(147416);
                    return false;
                }
                SqlDB sqldb = new SqlDB();
                foreach (DataRow row in table.Rows)
                {
                    int typeValue = StringConvert.str2int8(row[StringPool.Get(89374)].ToString());
                    int subTypeValue = StringConvert.str2int8(row[StringPool.Get(89352)].ToString());
                    int modeValue = StringConvert.str2int8(row[StringPool.Get(89324)].ToString());
                    int amount = StringConvert.str2int32(row[StringPool.Get(94346)].ToString());
                    // The difference is read as a double and cast to int, which truncates toward
                    // zero, so 2.7 adds 2.
                    int diffAmount = (int) StringConvert.str2double2(row[StringPool.Get(147438)].ToString());
                    int realAmount = amount + diffAmount;
                    double weight = StringConvert.str2double2(row[StringPool.Get(94362)].ToString());
                    double diffWeight = StringConvert.str2double2(row[StringPool.Get(147462)].ToString());
                    double realWeight = weight + diffWeight;
                    int state = 0;
                    string stateText = StringPool.Get(147486);
                    string updateSql = "";
                    // state becomes 1 only when both real values are non-zero and at least one has
                    // grown. For example, amount 5 with difference +2 gives 7 > 5, so state is 1
                    // if the real weight is non-zero. A real value of zero always gives state 0.
                    if ((realAmount == 0) || (realWeight == 0.0))
                    {
                        state = 0;
                        stateText = StringPool.Get(147486);
                    }
                    else if ((realAmount > amount) || (realWeight > weight))
                    {
                        state = 1;
                        stateText = StringPool.Get(147494);
                    }
                    else
                    {
                        state = 0;
                        stateText = StringPool.Get(147486);
                    }
                    // Mode 0 chooses its update by type, one statement for 1 and another for
                    // anything else. Any other mode uses statement 148200.
                    if (modeValue == 0)
                    {
                        if (typeValue == 1)
                        {
                            updateSql = StringPool.Get(147502);
                        }
                        else
                        {
                            updateSql = StringPool.Get(147868);
                        }
                    }
                    else if (subTypeValue == 2)
                    {
                        updateSql = StringPool.Get(148200);
                    }
                    else
                    {
                        updateSql = StringPool.Get(148200);
                    }
                    SqlCeParameter[] parameters = new SqlCeParameter[] { new SqlCeParameter(StringPool.Get(147322), realAmount), new SqlCeParameter(StringPool.Get(147348), realWeight), new SqlCeParameter(StringPool.Get(88248), row[StringPool.Get(107706)]), new SqlCeParameter(StringPool.Get(88270), row[StringPool.Get(123380)]) };
                    // AddSQL only queues the statement; nothing runs until ExecSQLTran after the
                    // loop.
                    sqldb.AddSQL(updateSql, parameters);
                    string sql = StringPool.Get(148526);
                    SqlCeParameter[] parameterArray2 = new SqlCeParameter[] { new SqlCeParameter(StringPool.Get(88248), row[StringPool.Get(107706)]), new SqlCeParameter(StringPool.Get(88270), row[StringPool.Get(123380)]) };
                    sqldb.AddSQL(sql, parameterArray2);
                    // These statements are built as formatted text, so each bill, operator and row
                    // value is quote-escaped first. stateText comes from the pool and state is an
                    // int.
                    sql = string.Format(StringPool.Get(148710), new object[] { EscapeSqlText(billnum), now, EscapeSqlText(row[StringPool.Get(107706)]), EscapeSqlText(row[StringPool.Get(123380)]), stateText, state });
                    sqldb.AddSQL(sql, null);
                    sql = string.Format(StringPool.Get(149920), EscapeSqlText(opcode), now, EscapeSqlText(row[StringPool.Get(107706)]), EscapeSqlText(row[StringPool.Get(123380)]));
                    sqldb.AddSQL(sql, null);
                }
                // Queued after the loop, so it follows the statements of every row.
                string finishSql = string.Format(StringPool.Get(150570), EscapeSqlText(billnum), EscapeSqlText(opcode));
                sqldb.AddSQL(finishSql, null);
                string outParameter = "";
                // OutParameter is written here only when the batch fails.
                flag = sqldb.ExecSQLTran(ref outParameter);
                if (!flag)
                {
                    base.OutParameter = outParameter;
                }
            }
            catch (Exception exception)
            {
                // Any exception thrown while reading rows or queuing statements ends here, before
                // the batch is run.
                base.OutParameter = exception.Message;
                flag = false;
            }
            return flag;
        }

        private static string EscapeSqlText(object value)
        {
            // Doubling single quotes keeps the value inside a quoted SQL literal, so a'b becomes
            // a''b. Convert.ToString turns null into an empty string.
            return Convert.ToString(value).Replace("'", "''");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public CheckDetailDiffInfo()
        {
            RemotingChecker.FlagChecker();
        }
    }
}
