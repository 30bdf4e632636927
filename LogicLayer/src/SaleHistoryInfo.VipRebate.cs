/*
 * Builds VIP card and point-change statements for a sale and adds them to a shared SqlDB through
 * AddSQL, reading card and rule data from the same connection. StaticRebateRepay runs one card
 * query and copies whichever output columns come back into its out values. RebateRepay and
 * ExcuteVipScoreChange each add fixed change statements only when their global switch is on.
 * ChangeVipIntegral is the main path: it checks the card, loads the shop's rules, scores every
 * sale detail line, adds per-line and summary records, queues an SMS notice and adds a
 * point-exchange record. Whenever the card or rule checks do not pass, it falls back to
 * ExcuteVipScoreChange.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.Data;
using System.Runtime.CompilerServices;
using Utility;
using Database;

namespace LogicLayer
{
    public partial class SaleHistoryInfo : BussLogicBase
    {
        /// <summary>
        /// 规范卡升级成会员卡
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        bool StaticRebateRepay(ref SqlDB sql_db, string card_no, string card_title, string nick_name, out string member_name, out int stardard_card_id, out double pnt_rate, out double cnsm_amt, out double amt_rate, out int pnt)
        {
            // Out values are set before the try, so a false return from any path leaves them at
            // zero or empty unless the failure came after some were already read.
            member_name = "";
            stardard_card_id = 0;
            pnt_rate = 0;
            cnsm_amt = 0;
            amt_rate = 0;
            pnt = 0;

            try
            {
                string str;
                string fld = "";
                //按照对应的卡类型插入数据
                str = DefineConst.PosInfo_NP_CardInfo_P;
                // The three values are bound by the parameter names held in DefineConst, and the
                // statement text comes from PosInfo_NP_CardInfo_P.
                SqlCeParameter[] Parameters = new SqlCeParameter[]{
                    new SqlCeParameter(DefineConst.FIELD_CARD_NO,card_no),
                    new SqlCeParameter(DefineConst.FIELD_CARD_TITLE,card_title),
                    new SqlCeParameter(DefineConst.FIELD_NICK_NAME,nick_name)
                };
                sql_db.SqlStr = str;
                // The returned table is looked up under Tbl_ReturnValue. fld is passed by
                // reference, but this method never reads it afterwards.
                var ds = sql_db.GetDataSet(Parameters, DefineConst.Tbl_ReturnValue, ref fld);
                if (ds.Tables.Count == 0)
                {
                    return false;
                }

                var TableVip = ds.Tables[DefineConst.Tbl_ReturnValue];
                // Looking up the table by name can give null when the result set carries another
                // name, so null and zero rows both return false.
                if (TableVip == null || TableVip.Rows.Count == 0)
                {
                    return false;
                }

                //获取输入的参数
                if (TableVip.Columns.Contains(DefineConst.OutParameter_StardardCardID))
                {
                    // Each column is read only if the result has it, and only from the first row,
                    // so a missing column leaves that out value at its default. The int cast
                    // truncates, so 12.9 becomes 12.
                    stardard_card_id = (int)StringConvert.str2double2(TableVip.Rows[0][DefineConst.OutParameter_StardardCardID].ToString());
                }

                if (TableVip.Columns.Contains(DefineConst.FIELD_POINT_RATE))
                {
                    pnt_rate = StringConvert.str2double2(TableVip.Rows[0][DefineConst.FIELD_POINT_RATE].ToString());
                }

                if (TableVip.Columns.Contains(DefineConst.VipInfo_Consume_Amount))
                {
                    cnsm_amt = StringConvert.str2double2(TableVip.Rows[0][DefineConst.VipInfo_Consume_Amount].ToString());
                }

                if (TableVip.Columns.Contains(DefineConst.FIELD_MEMBER_NAME))
                {
                    member_name = TableVip.Rows[0][DefineConst.FIELD_MEMBER_NAME].ToString();
                }

                if (TableVip.Columns.Contains(DefineConst.OutParameter_Consume_Amt))
                {
                    amt_rate = StringConvert.str2double2(TableVip.Rows[0][DefineConst.OutParameter_Consume_Amt].ToString());
                }

                if (TableVip.Columns.Contains(DefineConst.FIELD_POINT_AMOUNT))
                {
                    pnt = StringConvert.str2int32(TableVip.Rows[0][DefineConst.FIELD_POINT_AMOUNT].ToString());
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void RebateRepay(ref SqlDB sql_db, string card_no, string shift_id, string order_id, string member_name, string vip_card_no, int pnt, double have_pnt, double cnsm_amt, double amt_rate, int used_pnt, int cnsm_count, double pnt_rate)
        {
            // When Global.IntegralOn is false, nothing is added to sql_db.
            if (Global.IntegralOn)
            {
                try
                {
                    //写入消费变更记录
                    string str_sql;
                    SqlCeParameter[] p;
                    //更新基本的消费记录
                    str_sql = DefineConst.PosInfo_IU_VipChange;
                    // The consume amount parameter takes the receiveMoney field, not the cnsm_amt
                    // argument.
                    p = new SqlCeParameter[]{
                        new SqlCeParameter("",vip_card_no),
                        new SqlCeParameter("",pnt),
                        new SqlCeParameter(DefineConst.FIELD_HAVE_TERM,have_pnt),
                        new SqlCeParameter("",used_pnt),
                        new SqlCeParameter(DefineConst.FIELD_CONSUME_AMOUNT,receiveMoney),
                        new SqlCeParameter("",cnsm_count)
                        };
                    sql_db.AddSQL(str_sql, p);

                    //修改明细消费记录
                    string trans_no = string.Format("JEM{0}{1}", shift_id, order_id);
                    str_sql = DefineConst.PosInfo_Vip_TakeTypeChange_AU;
                    // The point and amount values are negated, so have_pnt 30 is written as -30
                    // and pnt 50 as -50, which reverses them in the change detail.
                    p = new SqlCeParameter[]{
                        new SqlCeParameter(DefineConst.FIELD_CARD_NO,billNumber),
                        new SqlCeParameter("",vip_card_no),
                        new SqlCeParameter("",billShopCode),
                        new SqlCeParameter("",0 - have_pnt),
                        new SqlCeParameter("",-pnt),
                        new SqlCeParameter("",0 - have_pnt),
                        new SqlCeParameter("",0 - cnsm_amt),
                        new SqlCeParameter(DefineConst.FIELD_published_OILNO,string.Concat(billHead.GetValue(DefineConst.OrderID))),
                        new SqlCeParameter("",trans_no),
                        new SqlCeParameter("",saleDate)
                    };
                    sql_db.AddSQL(str_sql, p);

                }
                catch (Exception)
                { }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void ExcuteVipScoreChange(ref SqlDB sql_db)
        {
            if (Global.IsIntegratedConsumption)
            {
                double have_term = StringConvert.str2double2(string.Concat(billHead.GetValue(DefineConst.HaveTerm)));
                // A negative received amount or a negative have_term, such as on a refund, means
                // no statement is added.
                if (receiveMoney < 0 || have_term < 0)
                {
                    return;
                }
                string str_sql = DefineConst.PosInfo_IU_VjfChange;
                SqlCeParameter[] p = new SqlCeParameter[]{
                    new SqlCeParameter("",MEZVm3vPiZ),
                    new SqlCeParameter(DefineConst.FIELD_HAVE_TERM,have_term),
                    new SqlCeParameter(DefineConst.FIELD_CONSUME_AMOUNT,receiveMoney),
                    new SqlCeParameter(DefineConst.FIELD_EVENT_ID,saleDate)
                };
                sql_db.AddSQL(str_sql, p);
            }
        }

        /// <summary>
        /// 按本次消费计算积分并写入积分记录
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        bool ChangeVipIntegral(ref SqlDB sql_db)
        {
            try
            {
                // With no card value, the sale has nothing to score, so the method returns true
                // without adding anything.
                if (string.IsNullOrEmpty(MEZVm3vPiZ))
                {
                    return true;
                }

                string fld = "";
                string str_sql = "";
                SqlCeParameter[] p = new SqlCeParameter[]{
                    new SqlCeParameter("",MEZVm3vPiZ)
                };
                sql_db.SqlStr = str_sql;
                DataTable vipTable = sql_db.GetDataTable(p, DefineConst.Tbl_ReturnValue, ref fld);
                // This is the first of several fallbacks: each check that fails adds the plain
                // score change and still reports success.
                if (vipTable == null || vipTable.Rows.Count == 0)
                {
                    ExcuteVipScoreChange(ref sql_db);
                    return true;
                }

                if (vipTable.Rows[0][""].ToString() == "")
                {
                    ExcuteVipScoreChange(ref sql_db);
                    return true;
                }

                //读取积分规则
                str_sql = string.Format("", billShopCode);
                sql_db.SqlStr = str_sql;
                // The rule rows come from a query formatted with billShopCode. Each detail line
                // later picks its own rule from these rows.
                DataTable ruleTable = sql_db.GetDataTable(null, "", ref fld);
                if (ruleTable.Rows.Count == 0)
                {
                    ExcuteVipScoreChange(ref sql_db);
                    return true;
                }

                if (ruleTable.Rows[0][""].ToString() == "")
                {
                    ExcuteVipScoreChange(ref sql_db);
                    return true;
                }

                //积分倍数
                int multiple = 1;
                if (ruleTable.Rows[0][""].ToString() == "")
                {
                    DateTime sale_date = saleDate;
                    string special_day = string.Concat(r03ViyCYtx.GetValue(""));
                    if (string.IsNullOrEmpty(special_day))
                    {
                        multiple = 1;
                    }
                    else
                    {
                        DateTime day = StringConvert.Str2Date(special_day);
                        if (sale_date.Month == day.Month && sale_date.Day == day.Day)
                        {
                            multiple = 2;
                        }
                    }
                }

                string rule_type = ruleTable.Rows[0][""].ToString();
                int total_pnt = 0;
                int pnt = 0;
                double total_amt = 0;
                double amt = 0;
                string desc = "";
                int total_qty = 0;
                int sign = 1;
                for (int i = 0; i < saleDetailTable.Rows.Count; i++)
                {
                    DataRow row = saleDetailTable.Rows[i];
                    int state = StringConvert.str2int8(row[""].ToString());
                    // Lines in state 2 or 4 are skipped. State 3 sets sign to -1, so that line
                    // subtracts its points and amount from the totals.
                    if (state == 2 || state == 4)
                    {
                        continue;
                    }

                    sign = state == 3 ? -1 : 1;

                    // A line is also skipped when this second column equals 4, after sign has
                    // already been set.
                    if (StringConvert.str2int8(row[""].ToString()) == 4)
                    {
                        continue;
                    }

                    string oil_no = row[""].ToString();
                    // A line with no matching rule adds nothing to the totals, to desc or to
                    // total_qty, and gets no per-line record.
                    DataRow[] rules = ruleTable.Select(string.Concat("", oil_no, ""));
                    if (rules.Length == 0)
                    {
                        continue;
                    }

                    byte kind = StringConvert.str2int8(row[""].ToString());
                    int qty = (int)StringConvert.str2double(row[""].ToString());
                    // Only kinds up to 3 count toward total_qty, and only total_qty decides
                    // whether the summary records are written.
                    if (kind <= 3)
                    {
                        total_qty += qty;
                    }

                    desc += string.Format("", row[""], row[""]);
                    double price = StringConvert.str2double(rules[0][""].ToString());
                    double sale_amt = StringConvert.str2double(row[""].ToString());
                    double discount = StringConvert.str2double(row[DefineConst.VipInfo_Consume_Amount].ToString());
                    // Points are amt / price truncated toward zero, and a price of 0 gives no
                    // points. For example, with sale_amt 250, discount 30 and price 10, the
                    // non-first rule type gives amt 220 and pnt 22. A state 3 line then gives -22
                    // and -220.
                    if (rule_type == "")
                    {
                        amt = sale_amt;
                        pnt = price != 0 ? (int)(amt / price) : 0;
                    }
                    else
                    {
                        amt = sale_amt - discount;
                        // The discount can exceed the sale amount, so amt is clamped at 0 and such
                        // a line earns no points.
                        if (amt < 0)
                        {
                            amt = 0;
                        }
                        pnt = (price != 0 && amt > 0) ? (int)(amt / price) : 0;
                    }

                    pnt = sign * pnt;
                    amt = sign * amt;
                    total_pnt += pnt;
                    total_amt += amt;

                    str_sql = "";
                    p = new SqlCeParameter[]{
                        new SqlCeParameter(DefineConst.FIELD_CARD_NO,billNumber),
                        new SqlCeParameter(DefineConst.FIELD_CARD_TITLE,row[""].ToString()),
                        new SqlCeParameter(DefineConst.FIELD_NICK_NAME,row[""].ToString()),
                        new SqlCeParameter("",amt),
                        new SqlCeParameter("",multiple * pnt)
                    };
                    // The per-line record already has the multiplier applied, while total_pnt
                    // keeps unmultiplied points and is multiplied only when the summary is built.
                    sql_db.AddSQL(str_sql, p);
                }

                // This fallback comes after the loop, so per-line statements added inside it stay
                // in sql_db.
                if (total_qty <= 0)
                {
                    ExcuteVipScoreChange(ref sql_db);
                    return true;
                }

                // earnedPoints keeps the multiplied total for this sale. For example, multiple 2
                // with total_pnt 40 gives 80.
                earnedPoints = multiple * total_pnt;
                double have_term = StringConvert.str2double2(string.Concat(billHead.GetValue(DefineConst.HaveTerm)));
                int used_pnt = StringConvert.str2int32(string.Concat(r03ViyCYtx.GetValue("")));

                //更新基本的消费记录
                str_sql = "";
                p = new SqlCeParameter[]{
                    new SqlCeParameter("",MEZVm3vPiZ),
                    new SqlCeParameter("",multiple * total_pnt),
                    new SqlCeParameter("",used_pnt),
                    new SqlCeParameter(DefineConst.FIELD_HAVE_TERM,have_term),
                    new SqlCeParameter(DefineConst.FIELD_CONSUME_AMOUNT,receiveMoney),
                    new SqlCeParameter(DefineConst.FIELD_EVENT_ID,saleDate),
                    new SqlCeParameter("",total_qty)
                };
                sql_db.AddSQL(str_sql, p);

                // Dropping the first character of desc assumes each formatted piece starts with a
                // one-character separator.
                if (desc.Length > 1)
                {
                    desc = desc.Substring(1);
                }

                //修改明细消费记录
                str_sql = DefineConst.PosInfo_Vip_TakeTypeChange_AU;
                p = new SqlCeParameter[]{
                    new SqlCeParameter(DefineConst.FIELD_CARD_NO,billNumber),
                    new SqlCeParameter("",MEZVm3vPiZ),
                    new SqlCeParameter("",billShopCode),
                    new SqlCeParameter("",total_amt),
                    new SqlCeParameter("",multiple * total_pnt),
                    new SqlCeParameter("",have_term),
                    new SqlCeParameter("",StringConvert.str2double(string.Concat(r03ViyCYtx.GetValue("")))),
                    new SqlCeParameter(DefineConst.FIELD_published_OILNO,counterCode),
                    new SqlCeParameter("",desc),
                    new SqlCeParameter("",saleDate)
                };
                sql_db.AddSQL(str_sql, p);

                //短信通知
                VipInfo vip = new VipInfo();
                int vip_level = 0;
                int vip_pnt = 0;
                if (vip.GetByCardNo(MEZVm3vPiZ))
                {
                    DataTable vipInfo = XMLDataSetConverter.XMLToDataTable(vip.OutParameter);
                    if (vipInfo != null && vipInfo.Rows.Count > 0)
                    {
                        vip_level = StringConvert.str2int8(vipInfo.Rows[0][""].ToString());
                        vip_pnt = StringConvert.str2int32(vipInfo.Rows[0][""].ToString());
                    }
                }

                Dictionary<string, string> sms = new Dictionary<string, string>();
                sms.Add("", billSaleCode);
                sms.Add("", vip_level == 1 ? "" : "");
                // The new balance is estimated locally. For example, vip_pnt 500, multiple 2,
                // total_pnt 40 and used_pnt 100 give 480.
                sms.Add("", (vip_pnt + multiple * total_pnt - used_pnt).ToString());
                sms.Add("", total_amt.ToString());
                sms.Add("", (multiple * total_pnt).ToString());
                sms.Add("", DateTime.Now.ToString(""));
                // The notice uses template 2, sends to B5eVb6Vgdf and is handed to QueueSmsNotice
                // under the shop code.
                SmsTask task = new SmsTask();
                task.ModelId = 2;
                task.TelPhone = B5eVb6Vgdf;
                task.SmsDict = sms;
                QueueSmsNotice(billShopCode, task);

                //积分兑换记录
                double exchange_amt = 0 - StringConvert.str2double2(string.Concat(r03ViyCYtx.GetValue("")));
                used_pnt = -(int)StringConvert.str2double2(string.Concat(r03ViyCYtx.GetValue("")));
                if (exchange_amt != 0)
                {
                    str_sql = DefineConst.PosInfo_Vip_TakeTypeChange_AU;
                    p = new SqlCeParameter[]{
                        new SqlCeParameter(DefineConst.FIELD_CARD_NO,billNumber),
                        new SqlCeParameter("",MEZVm3vPiZ),
                        new SqlCeParameter("",billShopCode),
                        new SqlCeParameter("",exchange_amt),
                        new SqlCeParameter("",used_pnt),
                        new SqlCeParameter("",exchange_amt),
                        new SqlCeParameter("",0d),
                        new SqlCeParameter(DefineConst.FIELD_published_OILNO,counterCode),
                        new SqlCeParameter("",desc),
                        new SqlCeParameter("",saleDate)
                    };
                    sql_db.AddSQL(str_sql, p);
                }

                return true;
            }
            catch (Exception ex)
            {
                OutParameter = ex.Message;
            }
            return false;
        }
    }
}
