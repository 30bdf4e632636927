/*
 * Reads and writes the buss_money ledger of lending and repayment entries, and keeps partner
 * balances in buss_partners in step with it. Query methods build SQL text with optional shop,
 * date, customer or account filters plus a SqlCeParameter array. They run it through a fresh SqlDB
 * and leave the result string in the inherited OutParameter, formatted per bXmlFormat and
 * bWithSchema. Most write methods queue statements with AddSQL and commit them together with
 * ExecSQLTran, so an entry and its balance change go in one call. The overloads taking ref SqlDB
 * only queue work and leave the commit to the caller.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Database;
using System.Data.SqlServerCe;
using SystemConfignamespace;
using Utility;

namespace LogicLayer
{
    /// <summary>
    /// 账款流水业务类
    /// </summary>
    public class AccountMoneyInfo : BussLogicBase
    {
        #region Select
        /// <summary>
        /// 获取明细信息
        /// </summary>
        /// <returns></returns>
        public bool GetFactortDetaills(string time,string shopcode)
        {
            // Builds a WHERE fragment for lending and repayment entries, optionally narrowed to
            // one shop. It hands that fragment, not a full statement, to ExecQuerySql together
            // with the date pattern parameter; SqlDB decides how the fragment is combined with a
            // statement.
            bool ret = false;
            string strOutParam = "";
            string shopParams = "";
            string condition = "";
            SqlCeParameter shopPara = null;

            // An empty or null shop code leaves both the clause and its parameter unset, so
            // entries from all shops are returned.
            if (!String.IsNullOrEmpty(shopcode))
            {
                shopParams = "AND a.shopcode=@ShopCode ";
                shopPara = new SqlCeParameter("@ShopCode", shopcode);
            }
            // The two type codes come from casting the AccountFactortStatus members to int and
            // then to text, so they are compared as quoted strings. The shop clause, if any, is
            // appended after the closing parenthesis with its own leading AND, so it applies to
            // both types.
            condition = String.Format(@"WHERE ( a.accounttype='{0}' OR a.accounttype='{1}') {2}", ((int)AccountFactortStatus.Lending).ToString(), ((int)AccountFactortStatus.Repayments).ToString(),shopParams);
            // The array always has two slots; with no shop code the second slot holds null.
            // DateCondition gets a trailing % so time acts as a prefix, e.g. "2014-05" becomes
            // "2014-05%".
            SqlCeParameter[] paras = new SqlCeParameter[2] { 
                new SqlCeParameter("DateCondition", time+"%"),
                shopPara
            };
            SqlDB db = new SqlDB();
            ret = db.ExecQuerySql(condition, paras
                , ref strOutParam
                , bXmlFormat, bWithSchema);
            // OutParameter is overwritten whether the query succeeded or not, so callers should
            // check the returned flag before reading it.
            OutParameter = strOutParam;
            return ret;
        }

        /// <summary>
        /// 获取年度融利
        /// </summary>
        /// <returns></returns>
        public bool GetYearFee(string shopcode,string year)
        {
            // Sums repayments (money_key) and lending (money_value) over one yearly window and
            // returns a single row with both totals; a shop code narrows it to that shop.
            bool ret = false;
            string strOutParam = "";
            // The year text is converted with str2int16, and the window ends at the start of the
            // following year. For example, "2014" gives iYear 2014 and iNextYear 2015. The two
            // numbers are formatted straight into the SQL text rather than passed as parameters.
            int iYear = StringConvert.str2int16(year);

            int iNextYear = iYear + 1;

            // Unlike the other report methods, no shop code here means no parameter array at all
            // (null), not an array holding a null slot.
            string sShopCondition = String.IsNullOrEmpty(shopcode) ? "" : " AND bm.shopcode=@ShopCode";
            SqlCeParameter[] paras = String.IsNullOrEmpty(shopcode) ? null : new SqlCeParameter[1] { 
                new SqlCeParameter("@ShopCode", shopcode)
            };

            // For year "2014" the window runs from '2014-01-01 18:00:00' to '2015-01-01 18:00:00',
            // both ends included. ISNULL around SUM makes an empty window return 0 instead of
            // NULL.
            string strsql = string.Format(@"SELECT ISNULL(SUM(ac.repayments_money),0) AS repayments_money,ISNULL(SUM(ac.lending_money),0) AS lending_money From
            (SELECT bm.billnum,ISNULL(bm.money_key,0.0) as repayments_money,ISNULL(bm.money_value,0.0) as lending_money
            FROM buss_money bm
            WHERE bm.addtime BETWEEN '{0}-01-01 18:00:00' AND '{1}-01-01 18:00:00'{2}
            ) ac", iYear, iNextYear, sShopCondition);//条件已经固定

            SqlDB db = new SqlDB();
            // ExecQuerySql runs the full statement built above. The inner ISNULL turns null
            // amounts into 0.0 before summing, so one null row does not affect the totals.
            ret = db.ExecQuerySql(strsql
                , paras
                , ref strOutParam
                , bXmlFormat, bWithSchema);
            OutParameter = strOutParam;
            return ret;
        }

        /// <summary>
        /// 获取账单
        /// </summary>
        /// <returns></returns>
        public bool GetBillsByDate(string time)
        {
            // Passes a WHERE fragment restricted to a fixed set of 17 account type codes.
            // DateCondition takes time exactly as given, with no % appended as GetFactortDetaills
            // does.
            bool ret = false;
            string strOutParam = "";
            // This code list is repeated word for word in the two-argument overload below. A code
            // added or removed in one place must be changed in the other to keep both views alike.
            string condition = string.Format(@"WHERE (a.accounttype='101' OR a.accounttype='102' OR a.accounttype='103' OR a.accounttype='108' OR a.accounttype='203'
                OR a.accounttype='220' OR a.accounttype='221' OR a.accounttype='240' OR a.accounttype='269' OR a.accounttype='270' OR a.accounttype='286'
                OR a.accounttype='303' OR a.accounttype='304' OR a.accounttype='306' OR a.accounttype='401' OR a.accounttype='404' OR a.accounttype='599')");
            SqlCeParameter[] paras = new SqlCeParameter[1] { 
                new SqlCeParameter("DateCondition", time)
            };
            SqlDB db = new SqlDB();
            ret = db.ExecQuerySql(condition, paras
                , ref strOutParam
                , bXmlFormat, bWithSchema);
            OutParameter = strOutParam;
            return ret;
        }

        /// <summary>
        /// 获取账单(列表查询门市)
        /// </summary>
        /// <returns></returns>
        public bool GetBillsByDate(string time, string strQueryShop)
        {
            // Same fragment as the one-argument overload, with an optional filter on one shop.
            bool ret = false;
            string strOutParam = "";
            string condition = string.Format(@"WHERE (a.accounttype='101' OR a.accounttype='102' OR a.accounttype='103' OR a.accounttype='108' OR a.accounttype='203'
                OR a.accounttype='220' OR a.accounttype='221' OR a.accounttype='240' OR a.accounttype='269' OR a.accounttype='270' OR a.accounttype='286'
                OR a.accounttype='303' OR a.accounttype='304' OR a.accounttype='306' OR a.accounttype='401' OR a.accounttype='404' OR a.accounttype='599')");
            // The shop clause is appended after the closing parenthesis of the type list, so it
            // applies to all 17 codes together rather than only to the last OR branch.
            if (!string.IsNullOrEmpty(strQueryShop))
            {
                condition += @" AND a.shopcode = @QueryShop";
            }
            // Both parameters are always supplied, including QueryShop when it is empty and the
            // clause above was not added.
            SqlCeParameter[] paras = new SqlCeParameter[2] { 
                new SqlCeParameter("DateCondition", time),
                new SqlCeParameter("QueryShop", strQueryShop)
            };
            SqlDB db = new SqlDB();
            ret = db.ExecQuerySql(condition, paras
                , ref strOutParam
                , bXmlFormat, bWithSchema);
            OutParameter = strOutParam;
            return ret;
        }

        /// <summary>
        /// 获取明细(账务单明细)
        /// </summary>
        /// <returns></returns>
        public bool GetDetailInfo(string itemcode, string condition)
        {
            // Lists undeleted ledger entries with columns renamed for display (trantype, itemcode,
            // itemname, repayment, lending) plus a traninfo text column. Results are filtered by
            // the caller's condition and optionally by one customer code.
            bool ret = false;
            string strOutParam = "";
            string Wherecondition = "";

            // ConditionHelper.GetParameters splits the caller's condition into a WHERE fragment
            // (written to Wherecondition) and a parameter array. paras may come back null, which
            // the merge below allows for.
            SqlCeParameter[] paras = ConditionHelper.GetParameters(condition, out Wherecondition);

            //根据查询条件进行处理
            if (!string.IsNullOrEmpty(Wherecondition))
            {
                // String.Replace is ordinal and case sensitive. Every lowercase "and" is
                // upper-cased, including one inside a longer word, while mixed-case spellings stay
                // as they are.
                Wherecondition = Wherecondition.Replace("and", "AND");
            }
            // The account type restriction is attached only when the caller gave a condition; with
            // an empty condition, entries of every type are returned. The appended text starts
            // with AND, so it must follow another condition.
            if (string.IsNullOrEmpty(Wherecondition))
            {
                Wherecondition = @"";
            }
            else
            {
                Wherecondition += @"AND (bm.accounttype = '101' OR bm.accounttype = '102' OR bm.accounttype='103' OR bm.accounttype='108' OR bm.accounttype='203'
                OR bm.accounttype='204' OR bm.accounttype = '209' OR bm.accounttype='210' OR bm.accounttype='220' OR bm.accounttype='221' OR bm.accounttype='240'
                OR bm.accounttype='241' OR bm.accounttype='269' OR bm.accounttype='270' OR bm.accounttype='286' OR bm.accounttype='303' OR bm.accounttype='304' OR bm.accounttype='306') ";
            }
            // The customer filter and its parameter are built in step. When itemcode is empty
            // neither is added, so the statement never references @ItemCode without a value.
            string sCustomerCondition = string.IsNullOrEmpty(itemcode) ? "" : "AND bm.customcode=@ItemCode";
            if (!string.IsNullOrEmpty(itemcode))
            {
                // A list is used because paras may be null or may already hold the condition's
                // parameters. Existing ones keep their order, and @ItemCode is added last.
                List<SqlCeParameter> paraList = new List<SqlCeParameter>();
                if (paras != null)
                {
                    paraList.AddRange(paras);
                }
                paraList.Add(new SqlCeParameter("@ItemCode", itemcode));
                paras = paraList.ToArray();
            }

            //获取结果
            string sql = String.Format(@"SELECT bm.rowid,bm.billnum,bm.accounttype as trantype,bm.customcode as itemcode,bm.customname as itemname,bm.money_key as repayment,bm.money_value as lending,bm.remark,bm.addtime,bm.addname,bm.shopcode,
                '{{""billnum"":""' + bm.billnum + '"",""hashnum"":""' + bm.money_hash + '""}}' as traninfo
                FROM buss_money bm
                WHERE  bm.isdelete<>'1'  
                {0}
                {1}", sCustomerCondition, Wherecondition);

            // In the statement above, the doubled braces are String.Format escapes and the doubled
            // quotes are verbatim-string escapes. So for billnum B1 and money_hash H9, traninfo is
            // built in SQL as {"billnum":"B1","hashnum":"H9"}. The customer filter comes before
            // the caller's fragment, and both begin with AND after the isdelete test.
            SqlDB db = new SqlDB();
            ret = db.ExecQuerySql(sql
               , paras
               , ref strOutParam
               , bXmlFormat, bWithSchema);
            OutParameter = strOutParam;
            return ret;
        }

        /// <summary>
        /// 获取明细(账号明细)
        /// </summary>
        /// <returns></returns>
        public bool GetAccountDetailInfo(string accountno, string condition)
        {
            // Works like GetDetailInfo but filters by accountno instead of customer code and
            // applies no account type list at all. It also returns account_code and account_name
            // as accountno and accountname.
            bool ret = false;
            string strOutParam = "";
            string Wherecondition = "";
            SqlCeParameter[] paras = ConditionHelper.GetParameters(condition, out Wherecondition);

            //根据查询条件进行处理
            if (!String.IsNullOrEmpty(Wherecondition))
            {
                // Same upper-casing as in GetDetailInfo; only the lowercase spelling is affected.
                Wherecondition = Wherecondition.Replace("and", "AND");
            }

            string sAccountCondition = string.IsNullOrEmpty(accountno) ? "" : "AND bm.accountno=@AccountNo";
            // As in GetDetailInfo, @AccountNo is merged after any parameters from the condition,
            // and only when the filter text was also added.
            if (!string.IsNullOrEmpty(accountno))
            {
                List<SqlCeParameter> paraList = new List<SqlCeParameter>();
                if (paras != null)
                {
                    paraList.AddRange(paras);
                }
                paraList.Add(new SqlCeParameter("@AccountNo", accountno));
                paras = paraList.ToArray();
            }

            //获取结果
            string sql = String.Format(@"SELECT bm.rowid,bm.billnum,bm.accounttype as trantype,bm.customcode as itemcode,bm.customname as itemname,bm.money_key as repayment,bm.money_value as lending,bm.remark,bm.addtime,bm.addname,bm.shopcode,
                '{{""billnum"":""' + bm.billnum + '"",""hashnum"":""' + bm.money_hash + '""}}' as traninfo,
                account_code as accountno,account_name as accountname
                FROM buss_money bm
                WHERE  bm.isdelete<>'1'  
                {0}
                {1}", sAccountCondition, Wherecondition);

            SqlDB db = new SqlDB();
            ret = db.ExecQuerySql(sql
               , paras
               , ref strOutParam
               , bXmlFormat, bWithSchema);
            OutParameter = strOutParam;
            return ret;
        }

        /// <summary>
        /// 获取营业额报表（合计）
        /// </summary>
        public bool GetOperationSummery(string shopcode, string startTime, string endTime)
        {
            // Computes one operating_income figure from four aggregate subqueries without GROUP
            // BY. Each yields exactly one row even when empty, and the comma-separated FROM list
            // cross-joins them, so the result always has one row.
            bool ret = false;
            // Two forms of the shop filter are needed because of where they sit. sShop follows
            // other conditions in the buss_restaurant subquery (leading AND), while sShopCondition
            // comes straight after WHERE in the buss_money subquery (trailing AND). With a shop
            // code the latter reads WHERE shopcode=@ShopCode AND addtime BETWEEN ...; without one
            // it reads WHERE addtime BETWEEN ....
            string sShop = string.IsNullOrEmpty(shopcode) ? "" : " AND shopcode=@ShopCode";
            string sShopCondition = string.IsNullOrEmpty(shopcode) ? "" : "shopcode=@ShopCode AND";

            string strOutParam = "";
            SqlCeParameter para = null;
            // operating_income = (sd.amount + td.damount) - (sd.damount + tcj.tablecheck +
            // cr.carry_money), each term defaulting to 0 when its subquery found nothing.
            // sd.damount scales each sale by (100-stax)/100, so samount 200 with stax 10 gives
            // 180. With amount 1000, td.damount 50, sd.damount 900, tablecheck 100 and carry_money
            // 20, the result is 1050 - 1020 = 30. Only tcj and cr use the time range and shop
            // filter; sd and td are limited by their text patterns alone.
            string condition = string.Format(@"SELECT ((ISNULL(sd.amount,0)+ISNULL(td.damount,0))-(ISNULL(sd.damount,0)+ISNULL(tcj.tablecheck,0)+ISNULL(cr.carry_money,0))) AS operating_income
                                FROM
                                (
	                                SELECT SUM(samount) AS amount,SUM(samount*(100-stax)/100) AS damount
	                                FROM show_salesdetail2
	                                WHERE sales_tran_info not like '%(%当班%'
                                ) sd,
                                (
	                                SELECT SUM(tax_may) AS tax_money,SUM((discount_money-ISNULL(tax_may,0))*tax_money/730) AS damount
	                                FROM show_enterdetail
	                                WHERE enter_tran_info like '%(月底汇总)' OR enter_tran_info like '(%月底汇总)%'
                                ) td,
                                (
	                                SELECT SUM(tablecheck) AS tablecheck
	                                FROM buss_restaurant
	                                WHERE order_status='1' AND retail_type<>'3' AND addtime BETWEEN @StartTimePara AND @EndTimePara {0}
                                ) tcj,
                                (
	                                SELECT SUM(money_key) AS carry_money
	                                from buss_money
	                                WHERE {1} addtime BETWEEN @StartTimePara AND @EndTimePara AND accounttype='103'
                                ) cr", sShop, sShopCondition);//条件已经固定
            // The shop parameter exists only when a shop code was given; otherwise the third array
            // slot is null.
            if (!string.IsNullOrEmpty(shopcode))
            {
                para = new SqlCeParameter("@ShopCode", shopcode);
            }
            // startTime and endTime are passed as the strings received, and BETWEEN includes both
            // ends.
            SqlCeParameter[] paras = new SqlCeParameter[3] { 
                 new SqlCeParameter("@StartTimePara", startTime),
                 new SqlCeParameter("@EndTimePara", endTime),
                 para
            };
            SqlDB db = new SqlDB();
            ret = db.ExecQuerySql(condition, paras
                , ref strOutParam
                , bXmlFormat, bWithSchema);
            OutParameter = strOutParam;
            return ret;
        }

        /// <summary>
        /// 获取营业额报表（合计）真实营业额
        /// </summary>
        public bool GetOperationSummery4realPure(string shopcode)
        {
            // Same four-part query as GetOperationSummery, but for the current day. sd.damount is
            // computed as samount*100/103 (206 gives 200) instead of the stax-based rate. The
            // first term uses sd.damount instead of sd.amount, and the whole difference is
            // multiplied by 1.03.
            bool ret = false;

            string sShop = string.IsNullOrEmpty(shopcode) ? "" : " AND shopcode=@ShopCode";
            string sShopCondition = string.IsNullOrEmpty(shopcode) ? "" : "shopcode=@ShopCode AND";

            string strOutParam = "";
            SqlCeParameter para = null;
            string condition = string.Format(@"SELECT ((ISNULL(sd.damount,0)+ISNULL(td.damount,0))-(ISNULL(sd.damount,0)+ISNULL(tcj.tablecheck,0)+ISNULL(cr.carry_money,0)))*1.03 AS operating_income
                                FROM
                                (
	                                SELECT SUM(samount) AS amount,SUM(samount*100/103) AS damount
	                                FROM show_salesdetail2
	                                WHERE sales_tran_info not like '%(%当班%'
                                ) sd,
                                (
	                                SELECT SUM(tax_may) AS tax_money,SUM((discount_money-ISNULL(tax_may,0))*tax_money/730) AS damount
	                                FROM show_enterdetail
	                                WHERE enter_tran_info like '%(月底汇总)' OR enter_tran_info like '(%月底汇总)%'
                                ) td,
                                (
	                                SELECT SUM(tablecheck) AS tablecheck
	                                FROM buss_restaurant
	                                WHERE order_status='1' AND retail_type<>'3' AND addtime BETWEEN @StartTimePara AND @EndTimePara {0}
                                ) tcj,
                                (
	                                SELECT SUM(money_key) AS carry_money
	                                from buss_money
	                                WHERE {1} addtime BETWEEN @StartTimePara AND @EndTimePara AND accounttype='103'
                                ) cr", sShop, sShopCondition);//条件已经固定
            // The real-time summary covers today up to now.
            if (!string.IsNullOrEmpty(shopcode))
            {
                para = new SqlCeParameter("@ShopCode", shopcode);
            }
            // DateTime.Today is midnight at the start of the local date and DateTime.Now is the
            // current moment. They go in as DateTime values, not as strings like in the other
            // report methods.
            SqlCeParameter[] paras = new SqlCeParameter[3] { 
                 new SqlCeParameter("@StartTimePara", DateTime.Today),
                 new SqlCeParameter("@EndTimePara", DateTime.Now),
                 para
            };
            SqlDB db = new SqlDB();
            ret = db.ExecQuerySql(condition, paras
                , ref strOutParam
                , bXmlFormat, bWithSchema);
            OutParameter = strOutParam;
            return ret;
        }

        /// <summary>
        /// 获取账款信息报表
        /// </summary>
        public bool GetMoneySummery(string shopcode, string startTime, string endTime)
        {
            // Returns one row with the total money_key and money_value over the time range,
            // covering a fixed set of ledger account types plus closed restaurant orders.
            bool ret = false;
            string sShop = string.IsNullOrEmpty(shopcode) ? "" : " AND bm.shopcode=@ShopCode";
            string strOutParam = "";
            SqlCeParameter para = null;
            // UNION ALL keeps duplicate rows, so two entries with equal amounts in different
            // branches are both summed; plain UNION would collapse them. Every branch aliases its
            // table as bm because the shared {0} text uses bm.shopcode. The restaurant branch maps
            // tablecheck to money_key and tablecheck minus retmoney to money_value, so 120 and 20
            // give 120 and 100. The outer ISNULL turns an empty set into 0.
            string condition = string.Format(@"SELECT ISNULL(SUM(ISNULL(a.money_key,0.0)),0) as money_key,ISNULL(SUM(ISNULL(a.money_value,0.0)),0) as money_value from 
                                (   
	                                SELECT money_key, money_value
	                                FROM buss_money bm 
	                                WHERE accounttype='101' AND addtime BETWEEN @StartTimePara AND @EndTimePara{0} 
	                                UNION all 
	                                SELECT money_key, money_value
	                                FROM buss_money bm 
	                                WHERE accounttype='102' AND addtime BETWEEN @StartTimePara AND @EndTimePara{0} 
	                                UNION all 
	                                SELECT money_key, money_value
	                                FROM buss_money bm 
	                                WHERE accounttype='103' AND addtime BETWEEN @StartTimePara AND @EndTimePara{0} 
	                                UNION all 
	                                SELECT tablecheck as money_key, (tablecheck-retmoney) as money_value
	                                FROM buss_restaurant bm
	                                WHERE order_status='1' AND retail_type<>'3' AND addtime BETWEEN @StartTimePara AND @EndTimePara {0} 
	                                UNION all 
	                                SELECT money_key, money_value
	                                FROM buss_money bm where accounttype='108' AND addtime BETWEEN @StartTimePara AND @EndTimePara{0} 
	                                UNION all 
	                                SELECT money_key, money_value
	                                FROM buss_money bm where accounttype='204' AND addtime BETWEEN @StartTimePara AND @EndTimePara{0} 
	                                UNION all 
	                                SELECT money_key, money_value
	                                FROM buss_money bm where accounttype='209' AND addtime BETWEEN @StartTimePara AND @EndTimePara{0} 
	                                UNION all 
	                                SELECT money_key, money_value
	                                FROM buss_money bm where accounttype='210' AND addtime BETWEEN @StartTimePara AND @EndTimePara{0}
	                                UNION all 
	                                SELECT money_key, money_value
	                                FROM buss_money bm where accounttype='220' AND addtime BETWEEN @StartTimePara AND @EndTimePara{0} 
	                                UNION all 
	                                SELECT money_key, money_value
	                                FROM buss_money bm where accounttype='221' AND addtime BETWEEN @StartTimePara AND @EndTimePara{0} 
	                                UNION all 
	                                SELECT money_key, money_value
	                                FROM buss_money bm where accounttype='203' AND addtime BETWEEN @StartTimePara AND @EndTimePara{0} 
	                                UNION all 
	                                SELECT money_key, money_value
	                                FROM buss_money bm where accounttype='240' AND addtime BETWEEN @StartTimePara AND @EndTimePara{0} 
	                                UNION all 
	                                SELECT money_key, money_value
	                                FROM buss_money bm where accounttype='241' AND addtime BETWEEN @StartTimePara AND @EndTimePara{0} 
	                                UNION all 
	                                SELECT money_key, money_value
	                                FROM buss_money bm where accounttype='599' AND addtime BETWEEN @StartTimePara AND @EndTimePara{0} 
	                                UNION all 
	                                SELECT money_key, money_value
	                                FROM buss_money bm where accounttype='269' AND addtime BETWEEN @StartTimePara AND @EndTimePara{0} 
	                                UNION all 
	                                SELECT money_key, money_value
	                                FROM buss_money bm where accounttype='270' AND addtime BETWEEN @StartTimePara AND @EndTimePara{0} 
	                                UNION all 
	                                SELECT money_key, money_value
	                                FROM buss_money bm where accounttype='304' AND addtime BETWEEN @StartTimePara AND @EndTimePara{0} 
	                                UNION all 
	                                SELECT money_key, money_value
	                                FROM buss_money bm where accounttype='303' AND addtime BETWEEN @StartTimePara AND @EndTimePara{0} 
	                                UNION all 
	                                SELECT money_key, money_value
	                                FROM buss_money bm where accounttype='306' AND addtime BETWEEN @StartTimePara AND @EndTimePara{0} 
	                                UNION all  
	                                SELECT money_key, money_value
	                                FROM buss_money bm where accounttype='401' AND addtime BETWEEN @StartTimePara AND @EndTimePara{0} 
	                                UNION all 
	                                SELECT money_key, money_value
	                                FROM buss_money bm where accounttype='404' AND addtime BETWEEN @StartTimePara AND @EndTimePara{0} 
	                                UNION all
	                                SELECT money_key, money_value
	                                FROM buss_money bm where accounttype='286' AND addtime BETWEEN @StartTimePara AND @EndTimePara{0}
                                ) as a;", sShop);//条件已经固定
            // As in the other reports, the third parameter slot is null when no shop code is
            // given.
            if (!string.IsNullOrEmpty(shopcode))
            {
                para = new SqlCeParameter("@ShopCode", shopcode);
            }
            SqlCeParameter[] paras = new SqlCeParameter[3] { 
                 new SqlCeParameter("@StartTimePara", startTime),
                 new SqlCeParameter("@EndTimePara", endTime),
                 para
            };
            SqlDB db = new SqlDB();
            ret = db.ExecQuerySql(condition, paras
                , ref strOutParam
                , bXmlFormat, bWithSchema);
            OutParameter = strOutParam;
            return ret;
        }
        #endregion

        #region 账款流水记账

        /// <summary>
        /// 写入账款流水
        /// </summary>
        /// <param name="infos"></param>
        /// <returns></returns>
        public bool AddSingleMoney(string infos)
        {
            // Inserts one ledger entry read from an XML map. When a customer code is present, it
            // also adds money_value minus money_key to that partner's balance, committing both
            // statements in one ExecSQLTran call.
            try
            {
                Xml2Map rm = new Xml2Map();
                rm.FromXml(infos);
                string strOutMsg = "";
                // string.Concat of a single object returns an empty string for null, so a missing
                // key in the XML becomes "" rather than null, here and in the parameters below.
                // The customcode value is used as the partnerid whose balance changes.
                string strShopCode = string.Concat(rm.GetValue("customcode"));
                // The amounts are converted once and reused for both the insert and the balance
                // delta.
                double value = StringConvert.str2double2(string.Concat(rm.GetValue("money_value")));
                double key = StringConvert.str2double2(string.Concat(rm.GetValue("money_key")));

                SqlDB db = new SqlDB();
                string sqlmoney = @"INSERT INTO buss_money (rowid
                                               ,billnum
                                               ,account_code
                                               ,account_name
                                               ,accountno
                                               ,accounttype
                                               ,customcode
                                               ,customname
                                               ,money_key
                                               ,money_hash
                                               ,money_value
                                               ,remark
                                               ,addtime
                                               ,addname
                                               ,shopcode
                                               ,isaccount
                                               ,sync_mark
                                               ,rowstatus)
                                       VALUES
                                               (@rowidPara
                                               ,@billnumPara
                                               ,@account_codePara
                                               ,@account_namePara
                                               ,@accountnoPara
                                               ,@accounttypePara
                                               ,@customcodePara
                                               ,@customnamePara
                                               ,@money_keyPara
                                               ,@money_hashPara
                                               ,@money_valuePara
                                               ,@remarkPara
                                               ,@addtimePara
                                               ,@addnamePara
                                               ,@shopcodePara
                                               ,@isaccountPara
                                               ,@sync_markPara
                                               ,@rowstatusPara
                                )";
                // The parameter array does not follow the column order of the INSERT; each value
                // is matched to its placeholder by name. Amounts go in as doubles, and every other
                // field as the text read from the XML.
                SqlCeParameter[] paramoney = new SqlCeParameter[18] { 
                            new SqlCeParameter("@rowidPara", string.Concat(rm.GetValue("rowid"))),
                            new SqlCeParameter("@billnumPara", string.Concat(rm.GetValue("billnum"))),
                            new SqlCeParameter("@account_codePara", string.Concat(rm.GetValue("account_code"))),
                            new SqlCeParameter("@account_namePara", string.Concat(rm.GetValue("account_name"))),
                            new SqlCeParameter("@accountnoPara", string.Concat(rm.GetValue("accountno"))),
                            new SqlCeParameter("@accounttypePara", string.Concat(rm.GetValue("accounttype"))),
                            new SqlCeParameter("@addtimePara",string.Concat(rm.GetValue("addtime"))),
                            new SqlCeParameter("@customnamePara", string.Concat(rm.GetValue("customname"))),
                            new SqlCeParameter("@money_hashPara", string.Concat(rm.GetValue("money_hash"))),
                            new SqlCeParameter("@customcodePara", string.Concat(rm.GetValue("customcode"))),
                            new SqlCeParameter("@shopcodePara",string.Concat(rm.GetValue("shopcode"))),
                            new SqlCeParameter("@sync_markPara", string.Concat(rm.GetValue("sync_mark"))),
                            new SqlCeParameter("@addnamePara",string.Concat(rm.GetValue("addname"))),
                            new SqlCeParameter("@remarkPara",string.Concat(rm.GetValue("remark"))),
                            new SqlCeParameter("@isaccountPara", string.Concat(rm.GetValue("isaccount"))),
                            new SqlCeParameter("@rowstatusPara", string.Concat(rm.GetValue("rowstatus"))),
                            new SqlCeParameter("@money_keyPara", key),
                            new SqlCeParameter("@money_valuePara", value)};
                db.AddSQL(sqlmoney, paramoney);

                //更新a002为会员的账
                if (!string.IsNullOrEmpty(strShopCode))
                {
                    string strsql = "UPDATE buss_partners SET balance=balance+@Money WHERE partnerid=@Shopcode";
                    SqlCeParameter[] paras = new SqlCeParameter[] { 
                                new SqlCeParameter("Shopcode", strShopCode),
                                new SqlCeParameter("Money", value-key)
                                };
                    db.AddSQL(strsql, paras);
                }

                // Nothing is sent before this call. A failure leaves its message in OutParameter,
                // and an exception anywhere above is reported through ex.Message instead.
                bool isSync = db.ExecSQLTran(ref strOutMsg);
                if (!isSync)
                {
                    OutParameter = strOutMsg;
                }
                return isSync;
            }
            catch (Exception ex)
            {
                OutParameter = ex.Message;
                return false;
            }
        }


        /// <summary>
        /// 插入账款流水(方法内不能自动提交)
        /// </summary>
        /// <param name="infos"></param>
        /// <returns></returns>
        public bool AddSingleMoney(ref SqlDB db, string infos)
        {
            // Queues the same entry insert and balance update as the XML overload, but reads from
            // a delimited parameter string and also fills source_shopcode and essential. It does
            // not commit: the caller owns db and must call ExecSQLTran.
            try
            {
                // At least 20 fields are required. Positions: 0 rowid, 1 billnum, 2 account_code,
                // 3 account_name, 4 accountno, 5 accounttype, 6 addtime, 7 customname, 8
                // money_hash, 9 customcode, 10 shopcode, 11 sync_mark, 12 addname, 13 remark, 14
                // isaccount, 15 rowstatus, 16 money_key, 17 money_value, 18 source_shopcode, 19
                // essential (converted with str2int8).
                string[] paraStrs = StringDealer.ParseStringParam_sx(infos);
                if (paraStrs == null || paraStrs.Length < 20)
                {
                    OutParameter = "信息有误";
                    return false;
                }
                string strShopCode = paraStrs[9];
                double value = StringConvert.str2double2(paraStrs[17]);
                double key = StringConvert.str2double2(paraStrs[16]);
                // An entry with both amounts zero is skipped but still reported as success, so
                // nothing is queued for it.
                if (value == 0 && key == 0)
                {
                    return true;
                }
                string sqlmoney = @"INSERT INTO buss_money (rowid
                                               ,billnum
                                               ,account_code
                                               ,account_name
                                               ,accountno
                                               ,accounttype
                                               ,customcode
                                               ,customname
                                               ,money_key
                                               ,money_hash
                                               ,money_value
                                               ,remark
                                               ,addtime
                                               ,addname
                                               ,shopcode
                                               ,isaccount
                                               ,sync_mark
                                               ,rowstatus
                                               ,source_shopcode
                                               ,essential)
                                       VALUES
                                               (@rowidPara
                                               ,@billnumPara
                                               ,@account_codePara
                                               ,@account_namePara
                                               ,@accountnoPara
                                               ,@accounttypePara
                                               ,@customcodePara
                                               ,@customnamePara
                                               ,@money_keyPara
                                               ,@money_hashPara
                                               ,@money_valuePara
                                               ,@remarkPara
                                               ,@addtimePara
                                               ,@addnamePara
                                               ,@shopcodePara
                                               ,@isaccountPara
                                               ,@sync_markPara
                                               ,@rowstatusPara
                                               ,@source_shopcodePara
                                               ,@essentialPara
                                )";
                SqlCeParameter[] paramoney = new SqlCeParameter[20] { 
                            new SqlCeParameter("@rowidPara", paraStrs[0]),
                            new SqlCeParameter("@billnumPara", paraStrs[1]),
                            new SqlCeParameter("@account_codePara", paraStrs[2]),
                            new SqlCeParameter("@account_namePara", paraStrs[3]),
                            new SqlCeParameter("@accountnoPara", paraStrs[4]),
                            new SqlCeParameter("@accounttypePara", paraStrs[5]),
                            new SqlCeParameter("@addtimePara", paraStrs[6]),
                            new SqlCeParameter("@customnamePara", paraStrs[7]),
                            new SqlCeParameter("@money_hashPara", paraStrs[8]),
                            new SqlCeParameter("@customcodePara", paraStrs[9]),
                            new SqlCeParameter("@shopcodePara", paraStrs[10]),
                            new SqlCeParameter("@sync_markPara", paraStrs[11]),
                            new SqlCeParameter("@addnamePara", paraStrs[12]),
                            new SqlCeParameter("@remarkPara", paraStrs[13]),
                            new SqlCeParameter("@isaccountPara", paraStrs[14]),
                            new SqlCeParameter("@rowstatusPara", paraStrs[15]),
                            new SqlCeParameter("@money_keyPara", StringConvert.str2double2(paraStrs[16])),
                            new SqlCeParameter("@money_valuePara", StringConvert.str2double2(paraStrs[17])),
                            new SqlCeParameter("@source_shopcodePara", paraStrs[18]),
                            new SqlCeParameter("@essentialPara", StringConvert.str2int8(paraStrs[19]))
                                    };
                // Only queued on the caller's db; it runs when the caller commits.
                db.AddSQL(sqlmoney, paramoney);

                //更新a002为会员的账
                if (!string.IsNullOrEmpty(strShopCode))
                {
                    string strsql = "UPDATE buss_partners SET balance=balance+@Money WHERE partnerid=@Shopcode";
                    SqlCeParameter[] paras = new SqlCeParameter[] { 
                                new SqlCeParameter("Shopcode", strShopCode),
                                new SqlCeParameter("Money", value-key)
                                };
                    db.AddSQL(strsql, paras);
                }

                // True here means the statements were queued, not that they were written.
                return true;
            }
            catch (Exception ex)
            {
                OutParameter = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Queues one buss_money insert per DataTable row on the caller's db, plus a buss_partners
        /// update for rows with a customer code and a non-zero net amount. It commits nothing
        /// itself. Columns absent from the table fall back to defaults instead of failing.
        /// </summary>
        public void AddDatas4Sql(ref SqlDB db, System.Data.DataTable dt)
        {
            // A null or empty table queues nothing.
            if (dt==null || dt.Rows.Count<1)
            {
                return;
            }


            string sqlmoney = @"INSERT INTO buss_money (rowid
                                               ,billnum
                                               ,account_code
                                               ,account_name
                                               ,accountno
                                               ,accounttype
                                               ,customcode
                                               ,customname
                                               ,money_key
                                               ,money_hash
                                               ,money_value
                                               ,remark
                                               ,addtime
                                               ,addname
                                               ,shopcode
                                               ,isaccount
                                               ,sync_mark
                                               ,rowstatus
                                               ,source_shopcode
                                               ,essential)
                                       VALUES
                                               (@rowidPara
                                               ,@billnumPara
                                               ,@account_codePara
                                               ,@account_namePara
                                               ,@accountnoPara
                                               ,@accounttypePara
                                               ,@customcodePara
                                               ,@customnamePara
                                               ,@money_keyPara
                                               ,@money_hashPara
                                               ,@money_valuePara
                                               ,@remarkPara
                                               ,@addtimePara
                                               ,@addnamePara
                                               ,@shopcodePara
                                               ,@isaccountPara
                                               ,@sync_markPara
                                               ,@rowstatusPara
                                               ,@source_shopcodePara
                                               ,@essentialPara
                                )";

            for (int index=0;index<dt.Rows.Count;index++)
            {
                // Defaults when a column is missing: text fields "", shopcode
                // SystemConfig.shopcode, amounts 0, isaccount 0, and addtime the current time.
                // trantype is read only for the partner update's lasttran and is not stored in
                // buss_money.
                string billNum = dt.Columns.Contains("billnum")?dt.Rows[index]["billnum"].ToString():"";
                string customCode = dt.Columns.Contains("customcode")?dt.Rows[index]["customcode"].ToString():"";
                string tranType = dt.Columns.Contains("trantype")?dt.Rows[index]["trantype"].ToString():"";
                string shopCode = dt.Columns.Contains("shopcode") ? dt.Rows[index]["shopcode"].ToString() : SystemConfig.shopcode;
                double lendingMoney = dt.Columns.Contains("money_value") ? StringConvert.str2double2(dt.Rows[index]["money_value"].ToString()) : 0;
                double repaymentMoney = dt.Columns.Contains("money_key") ? StringConvert.str2double2(dt.Rows[index]["money_key"].ToString()) : 0;
                //isaccount
                int iIsAccount = dt.Columns.Contains("isaccount") ? StringConvert.str2int8(dt.Rows[index]["isaccount"].ToString()) : 0;
                DateTime statusTime = dt.Columns.Contains("addtime") ? StringConvert.Str2DateTime(dt.Rows[index]["addtime"].ToString()) : DateTime.Now;
                //rowstatus
                DateTime rowStausTime=DateTime.Now;
                // rowstatus is always stamped with the current time, whatever the table holds.
                // rowid defaults to "" and also serves as the fallback for source_shopcode.
                string rowId = dt.Columns.Contains("rowid") ? dt.Rows[index]["rowid"].ToString() : "";
                //source_shopcode
                string sourceShopcode = dt.Columns.Contains("source_shopcode") ? dt.Rows[index]["source_shopcode"].ToString() : rowId;
                // essential falls back to the row's billnum and is then converted with str2int32
                // for the insert.
                string essential = dt.Columns.Contains("essential") ? dt.Rows[index]["essential"].ToString() : billNum;


                SqlCeParameter[] paramoney = new SqlCeParameter[] { 
                            new SqlCeParameter("@rowidPara", rowId),
                            new SqlCeParameter("@billnumPara", billNum),
                            new SqlCeParameter("@account_codePara", dt.Columns.Contains("account_code")?dt.Rows[index]["account_code"].ToString():""),
                            new SqlCeParameter("@account_namePara", dt.Columns.Contains("account_name")?dt.Rows[index]["account_name"].ToString():""),
                            new SqlCeParameter("@accountnoPara", dt.Columns.Contains("accountno")?dt.Rows[index]["accountno"].ToString():""),
                            new SqlCeParameter("@accounttypePara", dt.Columns.Contains("accounttype")?dt.Rows[index]["accounttype"].ToString():""),
                            new SqlCeParameter("@addtimePara", statusTime),
                            new SqlCeParameter("@customnamePara", dt.Columns.Contains("customname")?dt.Rows[index]["customname"].ToString():""),
                            new SqlCeParameter("@money_hashPara", dt.Columns.Contains("money_hash")?dt.Rows[index]["money_hash"].ToString():""),
                            new SqlCeParameter("@customcodePara", customCode),
                            new SqlCeParameter("@shopcodePara",shopCode),
                            new SqlCeParameter("@sync_markPara",dt.Columns.Contains("sync_mark")?dt.Rows[index]["sync_mark"].ToString():""),
                            new SqlCeParameter("@addnamePara", dt.Columns.Contains("addname")?dt.Rows[index]["addname"].ToString():""),
                            new SqlCeParameter("@remarkPara", dt.Columns.Contains("remark")?dt.Rows[index]["remark"].ToString():""),
                            new SqlCeParameter("@isaccountPara", iIsAccount),
                            new SqlCeParameter("@rowstatusPara",rowStausTime),
                            new SqlCeParameter("@money_keyPara", repaymentMoney),
                            new SqlCeParameter("@money_valuePara", lendingMoney),
                            new SqlCeParameter("@source_shopcodePara", sourceShopcode),
                            new SqlCeParameter("@essentialPara",StringConvert.str2int32(essential))
                                    };
                db.AddSQL(sqlmoney, paramoney);
               //统计余额变化情况
                if (!string.IsNullOrEmpty(customCode))
                {
                    // The partner's balance changes by lending minus repayment, so money_value 300
                    // and money_key 100 give +200. A zero net skips the update entirely.
                    double moneyValue = lendingMoney - repaymentMoney;
                    if (moneyValue != 0)
                    {
                        // With value fixed at 0, num equals moneyValue, e.g.
                        // 250.5*(10000-0)/10000.0 = 250.5, before ToMoney4Yuan formats it with
                        // "0.00".
                        double value = 0;
                        double num = moneyValue*(10000-value)/10000.0;
                        
                        // Besides incrementing balance and num, the update records the net amount
                        // as lastmoney and the row's rowid (passed as @billNum) as lasttraninfo.
                        // It also stores the row's addtime as lastmodifytime and the trantype
                        // column as lasttran, matching on partnerid = customcode.
                        string sql = @"UPDATE buss_partners SET balance = balance+@MoneyValuePara ,num=num+@numBack,lastmoney=@MoneyValuePara,lasttraninfo=@billNum,lastmodifytime=@addtimePara,lasttran=@TranNamePara WHERE partnerid=@CustomCodePara";

                        SqlCeParameter[] paraMoney = new SqlCeParameter[] { 
                            new SqlCeParameter("@shopcodePara", shopCode),
                            new SqlCeParameter("@billNum", rowId),
                            new SqlCeParameter("@CustomCodePara", customCode),
                            new SqlCeParameter("@TranNamePara", tranType),
                            new SqlCeParameter("@MoneyValuePara",moneyValue),
                            new SqlCeParameter("@numBack",SystemConfig.ToMoney4Yuan(num,"0.00")),
                            new SqlCeParameter("@addtimePara",statusTime)
                        };

                        db.AddSQL(sql, paraMoney);
                    }
                }
            }
        }
        /// <summary>
        /// 批量写入账款流水,用于保证数据一致
        /// </summary>
        /// <param name="strXml"></param>
        /// <returns></returns>
        public bool AddDatas(string strXml)
        {
            // Turns the XML into a DataTable, queues every row through AddDatas4Sql, and commits
            // all inserts and balance updates in one ExecSQLTran call.
            try
            {
                System.Data.DataTable dt = Utility.XMLDataSetConverter.XMLToDataTable(strXml);
                if (dt == null)
                {
                    // The raw XML is appended to the error message so the caller can see the
                    // rejected input.
                    OutParameter = "信息有误:" + strXml;
                    return false;
                }

                SqlDB db = new SqlDB();
                AddDatas4Sql(ref db, dt);

                string strOutMsg = "";

                bool isSync = db.ExecSQLTran(ref strOutMsg);
                if (!isSync)
                {
                    OutParameter = strOutMsg;
                }
                return isSync;
            }
            catch (Exception)
            {
                // An exception returns false without touching OutParameter, so any earlier message
                // in it stays.
                return false;
            }
        }

        /// <summary>
        /// 批量业务单写入账款流水
        /// </summary>
        /// <param name="strXml"></param>
        /// <returns></returns>
        public bool AddBussMoney(string strXml)
        {
            // Inserts every DataTable row into buss_money with the same column defaults as
            // AddDatas4Sql. It queues no buss_partners update, so partner balances are left
            // unchanged.
            try
            {
                System.Data.DataTable dt = Utility.XMLDataSetConverter.XMLToDataTable(strXml);
                if (dt == null)
                {
                    OutParameter = "信息有误:" + strXml;
                    return false;
                }

                SqlDB db = new SqlDB();

                string sqlmoney = @"INSERT INTO buss_money (rowid
                                               ,billnum
                                               ,account_code
                                               ,account_name
                                               ,accountno
                                               ,accounttype
                                               ,customcode
                                               ,customname
                                               ,money_key
                                               ,money_hash
                                               ,money_value
                                               ,remark
                                               ,addtime
                                               ,addname
                                               ,shopcode
                                               ,isaccount
                                               ,sync_mark
                                               ,rowstatus
                                               ,source_shopcode
                                               ,essential)
                                       VALUES
                                               (@rowidPara
                                               ,@billnumPara
                                               ,@account_codePara
                                               ,@account_namePara
                                               ,@accountnoPara
                                               ,@accounttypePara
                                               ,@customcodePara
                                               ,@customnamePara
                                               ,@money_keyPara
                                               ,@money_hashPara
                                               ,@money_valuePara
                                               ,@remarkPara
                                               ,@addtimePara
                                               ,@addnamePara
                                               ,@shopcodePara
                                               ,@isaccountPara
                                               ,@sync_markPara
                                               ,@rowstatusPara
                                               ,@source_shopcodePara
                                               ,@essentialPara
                                )";
                // With zero rows, nothing is queued before ExecSQLTran is called.
                for (int index = 0; index < dt.Rows.Count; index++)
                {
                    string billNum = dt.Columns.Contains("billnum") ? dt.Rows[index]["billnum"].ToString() : "";
                    string customCode = dt.Columns.Contains("customcode") ? dt.Rows[index]["customcode"].ToString() : "";
                    string shopCode = dt.Columns.Contains("shopcode") ? dt.Rows[index]["shopcode"].ToString() : SystemConfig.shopcode;
                    double lendingMoney = dt.Columns.Contains("money_value") ? StringConvert.str2double2(dt.Rows[index]["money_value"].ToString()) : 0;
                    double repaymentMoney = dt.Columns.Contains("money_key") ? StringConvert.str2double2(dt.Rows[index]["money_key"].ToString()) : 0;
                    int iIsAccount = dt.Columns.Contains("isaccount") ? StringConvert.str2int8(dt.Rows[index]["isaccount"].ToString()) : 0;
                    DateTime statusTime = dt.Columns.Contains("addtime") ? StringConvert.Str2DateTime(dt.Rows[index]["addtime"].ToString()) : DateTime.Now;
                    DateTime rowStausTime = DateTime.Now;
                    string rowId = dt.Columns.Contains("rowid") ? dt.Rows[index]["rowid"].ToString() : "";
                    string sourceShopcode = dt.Columns.Contains("source_shopcode") ? dt.Rows[index]["source_shopcode"].ToString() : rowId;
                    string essential = dt.Columns.Contains("essential") ? dt.Rows[index]["essential"].ToString() : billNum;
                    SqlCeParameter[] paramoney = new SqlCeParameter[] { 
                            new SqlCeParameter("@rowidPara", rowId),
                            new SqlCeParameter("@billnumPara", billNum),
                            new SqlCeParameter("@account_codePara", dt.Columns.Contains("account_code")?dt.Rows[index]["account_code"].ToString():""),
                            new SqlCeParameter("@account_namePara", dt.Columns.Contains("account_name")?dt.Rows[index]["account_name"].ToString():""),
                            new SqlCeParameter("@accountnoPara", dt.Columns.Contains("accountno")?dt.Rows[index]["accountno"].ToString():""),
                            new SqlCeParameter("@accounttypePara", dt.Columns.Contains("accounttype")?dt.Rows[index]["accounttype"].ToString():""),
                            new SqlCeParameter("@addtimePara", statusTime),
                            new SqlCeParameter("@customnamePara", dt.Columns.Contains("customname")?dt.Rows[index]["customname"].ToString():""),
                            new SqlCeParameter("@money_hashPara", dt.Columns.Contains("money_hash")?dt.Rows[index]["money_hash"].ToString():""),
                            new SqlCeParameter("@customcodePara", customCode),
                            new SqlCeParameter("@shopcodePara",shopCode),
                            new SqlCeParameter("@sync_markPara",dt.Columns.Contains("sync_mark")?dt.Rows[index]["sync_mark"].ToString():""),
                            new SqlCeParameter("@addnamePara", dt.Columns.Contains("addname")?dt.Rows[index]["addname"].ToString():""),
                            new SqlCeParameter("@remarkPara", dt.Columns.Contains("remark")?dt.Rows[index]["remark"].ToString():""),
                            new SqlCeParameter("@isaccountPara", iIsAccount),
                            new SqlCeParameter("@rowstatusPara",rowStausTime),
                            new SqlCeParameter("@money_keyPara", repaymentMoney),
                            new SqlCeParameter("@money_valuePara", lendingMoney),
                            new SqlCeParameter("@source_shopcodePara", sourceShopcode),
                            new SqlCeParameter("@essentialPara", StringConvert.str2int32(essential))
                                    };
                    db.AddSQL(sqlmoney, paramoney);
                }

                string strOutMsg = "";

                // All inserts are committed by this single call; its message goes to OutParameter
                // on failure.
                bool isSync = db.ExecSQLTran(ref strOutMsg);
                if (!isSync)
                {
                    OutParameter = strOutMsg;
                }
                return isSync;
            }
            catch (Exception)
            {
                return false;
            }
        }

        #endregion

        #region 手工增加编码信息
        /// <summary>
        /// Inserts one buss_partners row from a delimited string. In the same ExecSQLTran call, it
        /// recomputes parentCode's balance from its buss_money entries.
        /// </summary>
        public bool AddData(string parentCode, string accountinfo)
        {
            try
            {
                // At least 23 fields are required. Positions 0-3 fill partnerid, partnername,
                // shortstr and fullname; 4-7 are converted with str2int16 for category1-3 and
                // citycode; 8-11 are optype, balance, num and money; 12 is essential as a double;
                // 13 retailable; 14 addid; 15 addname; 22 remark.
                string[] paraStrs = Utility.StringDealer.ParseStringParam_sx(accountinfo);
                if (paraStrs == null || paraStrs.Length < 23)
                {
                    OutParameter = "信息有误";
                    return false;
                }
                SqlDB db = new SqlDB();
                // addtime comes from GETDATE(), and isexchange, isdelete, sync_mark and rowstatus
                // are fixed at 0, 0, 1 and 0.
                string strAddInfoSQL = @"INSERT INTO buss_partners(partnerid,partnername,shortstr,fullname,category1,category2,category3,citycode,optype,balance,num,money,essential,retailable,
addid,addname,addtime,isexchange,isdelete,sync_mark,remark,rowstatus) VALUES(@rowidPara,@billnumPara,@shortstrPara,@fullnamePara,@category1Para,@category2Para,@category3Para,
@citycodePara,@optypePara,@balancePara,@numPara,@moneyPara,@essentialPara,@retailablePara,@ContactIDParam,@addnamePara,GETDATE(),0,0,1,@remarkPara,0)";

                SqlCeParameter[] paras = new SqlCeParameter[] { 
                                new SqlCeParameter("@rowidPara", paraStrs[0]),
                                new SqlCeParameter("@billnumPara", paraStrs[1]),
                                new SqlCeParameter("@shortstrPara", paraStrs[2]),
                                new SqlCeParameter("@fullnamePara", paraStrs[3]),
                                new SqlCeParameter("@category1Para", StringConvert.str2int16(paraStrs[4])),
                                new SqlCeParameter("@category2Para", StringConvert.str2int16(paraStrs[5])),
                                new SqlCeParameter("@category3Para", StringConvert.str2int16(paraStrs[6])),
                                new SqlCeParameter("@citycodePara", StringConvert.str2int16(paraStrs[7])),
                                new SqlCeParameter("@optypePara", paraStrs[8]),
                                new SqlCeParameter("@balancePara", paraStrs[9]),
                                new SqlCeParameter("@numPara", paraStrs[10]),
                                new SqlCeParameter("@moneyPara", paraStrs[11]),
                                new SqlCeParameter("@essentialPara", StringConvert.str2double2(paraStrs[12])),
                                new SqlCeParameter("@retailablePara", paraStrs[13]),
                                new SqlCeParameter("@ContactIDParam", paraStrs[14]),
                                new SqlCeParameter("@addnamePara", paraStrs[15]),
                                new SqlCeParameter("@ownshopPara", paraStrs[16]),
                                new SqlCeParameter("@withdrawPara", paraStrs[17]),
                                new SqlCeParameter("@ratePara", paraStrs[18]),
                                new SqlCeParameter("@taxMayPara", paraStrs[19]),
                                new SqlCeParameter("@taxMoneyPara", paraStrs[20]),
                                new SqlCeParameter("@taxElecPara", paraStrs[21]),
                                new SqlCeParameter("@remarkPara", paraStrs[22])
                    };

                // The insert is queued before the balance recompute, so both run in that order
                // within the single commit.
                db.AddSQL(strAddInfoSQL, paras);

                // The parent balance is rebuilt from scratch as the sum of money_value - money_key
                // over its entries. Deleted entries count as 0, and a parent with no entries gets
                // 0. For example, entries of (key 100, value 30) and (key 20, value 50) give -70 +
                // 30 = -40.
                string strUpdaeSQL = @"UPDATE buss_partners SET 
balance=ISNULL((SELECT sum((case when isdelete=1 then 0 else money_value-money_key end)) FROM dbo.buss_money WHERE customcode=@parentCode),0)
WHERE partnerid=@parentCode";

                paras = new SqlCeParameter[] { 
                                new SqlCeParameter("@parentCode", parentCode)
                                };
                db.AddSQL(strUpdaeSQL, paras);

                string strOutMsg = "";
                // On failure, the message from ExecSQLTran is left in OutParameter; an exception
                // returns false with OutParameter unchanged.
                bool isSync = db.ExecSQLTran(ref strOutMsg);
                if (!isSync)
                {
                    OutParameter = strOutMsg;
                }
                return isSync;
            }
            catch (Exception)
            {
                return false;
            }
        }
        #endregion

        #region 编码
        /// <summary>
        /// 判断编码是否存在
        /// </summary>
        /// <returns></returns>
        public bool ExistCode(string customCode, string itemcode)
        {
            // The boolean is what ExecQuerySql returns. Any matching rows, each a single 1, come
            // back in OutParameter, so presence has to be read from that result. Only rows whose
            // isdelete is '0' are considered.
            bool ret = false;
            string strOutParam = "";
            string strsql = @"SELECT 1 FROM buss_money 
WHERE isdelete = '0' AND customcode=@Customcode and partnerid=@PartnernameParam";
            SqlCeParameter[] paras = new SqlCeParameter[2] { 
              new SqlCeParameter("@Customcode", customCode),
              new SqlCeParameter("@PartnernameParam", itemcode)
            };
            SqlDB db = new SqlDB();
            ret = db.ExecQuerySql(strsql
                , paras
                , ref strOutParam
                , bXmlFormat, bWithSchema);
            OutParameter = strOutParam;
            return ret;
        }
        #endregion

        #region 删除
        /// <summary>
        /// 删除账款流水
        /// </summary>
        /// <returns>0:删除失败 1:删除成功</returns>
        public bool Delete(string billnum)
        {
            // Removes every buss_money row with the given billnum outright rather than setting
            // isdelete, and makes no change to partner balances. It returns true when at least one
            // row was deleted; a billnum with no rows gives false.
            bool ret = false;
            string strOutParam = "";
            //删除基本信息
            string strDelete = @"DELETE FROM dbo.buss_money WHERE billnum=@Billnum";
            SqlCeParameter[] paras = new SqlCeParameter[] { 
              new SqlCeParameter("@Billnum", billnum)
            };
            SqlDB db = new SqlDB();
            if (db.ExecNonQuerySql(strDelete
             , paras
             , ref strOutParam) >= 1)
            {
                ret = true;
            }
            else
            {
                OutParameter = strOutParam;
            }
            OutParameter = strOutParam;
            return ret;
        }
        #endregion

        #region 修改
        /// <summary>
        /// 修改账款流水
        /// </summary>
        /// <returns>0:失败 1:成功</returns>
        public bool Update(string itemCode, string customCode, string itemName, string remark)
        {
            // Changes a buss_partners row, not a ledger entry: partnername from itemName, shortstr
            // from customCode, and remark, with lastmodifytime set by GETDATE(). Rows with
            // isdelete other than '0' are not touched. True means at least one row changed.
            bool ret = false;
            string strOutParam = "";

            string strUpdate = @"UPDATE dbo.buss_partners
SET partnername=@partnernameParam,shortstr=@shortstrParam,lastmodifytime=GETDATE(),remark=@remarkPara
WHERE isdelete='0' AND partnerid=@partneridParam";
            SqlCeParameter[] paras = new SqlCeParameter[] { 
              new SqlCeParameter("@partneridParam", itemCode),
              new SqlCeParameter("@partnernameParam", itemName),
              new SqlCeParameter("@remarkPara", remark),
                new SqlCeParameter("@shortstrParam", customCode)
            };
            SqlDB db = new SqlDB();
            if (db.ExecNonQuerySql(strUpdate
                , paras
                , ref strOutParam) >= 1)
            {
                ret = true;
            }
            else
            {
                OutParameter = strOutParam;
            }
            OutParameter = strOutParam;
            return ret;
        }
        #endregion       

        /// <summary>
        /// 记录还款流水
        /// </summary>
        /// <returns></returns>
        public bool PayMoney(string strPayInfo)
        {
            // Inserts a single ledger entry from a delimited string with one ExecNonQuerySql call.
            // It sets no customcode and makes no buss_partners balance change. Success means at
            // least one row was inserted.
            bool ret = false;
            try
            {
                // At least 17 fields are required. Positions: 0 rowid, 1 billnum, 2 account_code,
                // 3 account_name, 4 accountno, 5 remark, 6 addtime (via Str2Date), 7 customname, 8
                // money_hash, 9 shopcode, 10 sync_mark, 11 addname, 12 money_key, 13 money_value,
                // 14 source_shopcode, 15 essential (str2int32), 16 accounttype.
                string[] paraStrs = Utility.StringDealer.ParseStringParam_sx(strPayInfo);
                if (paraStrs == null || paraStrs.Length < 17)
                {
                    OutParameter = "信息有误";
                    return false;
                }
                string strOutParam = "";
                string strSQL = @"INSERT INTO buss_money
                                ( rowid ,
                                  billnum ,
                                  account_code ,
                                  account_name ,
                                  accountno ,
                                  accounttype ,
                                  customname ,
                                  money_key ,
                                  money_hash ,
                                  money_value ,
                                  remark ,
                                  addtime ,
                                  addname ,
                                  shopcode ,
                                  sync_mark ,
                                  source_shopcode ,
                                  essential
                                )
                        VALUES  ( @RowidParam , -- rowid - char(8)
                                  @BilinumParam , -- billnum - char(36)
                                  @AccountCodeParam , -- account_code - varchar(50)
                                  @AccountNameParam , -- account_name - varchar(50)
                                  @AccounNoParam , -- accountno - varchar(50)
                                  @AccountTypeParam , -- accounttype - char(3)
                                  @CustomNameParam , -- customname - varchar(50)
                                  @MoneyKeyParam , -- money_key - money
                                  @MoneyHashParam , -- money_hash - varchar(256)
                                  @MoneyValueParam , -- money_value - money
                                  @RemarkParam , -- remark - varchar(256)
                                  @AddtimeParam , -- addtime - datetime
                                  @AddnameParam , -- addname - varchar(20)
                                  @ShopcodeParam , -- shopcode - char(4)
                                  @SyncMarkParam , -- sync_mark - tinyint
                                  @OwnShopParam ,
                                  @EssentialParam
                                )";

                SqlCeParameter[] paras = new SqlCeParameter[] { 
                    new SqlCeParameter("@RowidParam",paraStrs[0]),//rowid
                    new SqlCeParameter("@BilinumParam",paraStrs[1]),//billnum
                    new SqlCeParameter("@AccountCodeParam",paraStrs[2]),//account_code
                    new SqlCeParameter("@AccountNameParam",paraStrs[3]),//account_name
                    new SqlCeParameter("@AccounNoParam",paraStrs[4]),//accountno
                    new SqlCeParameter("@RemarkParam",paraStrs[5]),//remark
                    new SqlCeParameter("@AddtimeParam",StringConvert.Str2Date(paraStrs[6])),//addtime
                    new SqlCeParameter("@CustomNameParam",paraStrs[7]),//customname
                    new SqlCeParameter("@MoneyHashParam",paraStrs[8]),//money_hash
                    new SqlCeParameter("@ShopcodeParam",paraStrs[9]),//shopcode
                    new SqlCeParameter("@SyncMarkParam",paraStrs[10]),//sync_mark
                    new SqlCeParameter("@AddnameParam",paraStrs[11]),//addname
                    new SqlCeParameter("@MoneyKeyParam",StringConvert.str2double2(paraStrs[12])),//money_key
                    new SqlCeParameter("@MoneyValueParam",StringConvert.str2double2(paraStrs[13])),//money_value
                    new SqlCeParameter("@OwnShopParam",paraStrs[14]),//source_shopcode
                    new SqlCeParameter("@EssentialParam",StringConvert.str2int32(paraStrs[15])),//essential
                    new SqlCeParameter("@AccountTypeParam",paraStrs[16])//accounttype
                };

                SqlDB db = new SqlDB();
                if (db.ExecNonQuerySql(strSQL
                  , paras
                  , ref strOutParam) >= 1)
                {
                    ret = true;
                }
                else
                {
                    OutParameter = strOutParam;
                }
            }
            catch (Exception ex)
            {
                OutParameter = ex.Message;
                return false;
            }
            return ret;
        }

        /// <summary>
        /// 记录借款流水
        /// </summary>
        /// <returns></returns>
        public bool GetInMoney(string strInMoneyInfo)
        {
            // Takes the same 17-field layout as PayMoney with two differences. Any '#' in
            // account_code and remark becomes ','. Position 12 is stored as money_value and 13 as
            // money_key, the reverse of PayMoney. The single insert goes through AddSQL and
            // ExecSQLTran.
            try
            {
                string[] paraStrs = Utility.StringDealer.ParseStringParam_sx(strInMoneyInfo);
                if (paraStrs == null || paraStrs.Length < 17)
                {
                    OutParameter = "信息有误";
                    return false;
                }
                // Every '#' is replaced, so "A#B#C" becomes "A,B,C".
                if (paraStrs[2].Contains("#"))//2位
                {
                    paraStrs[2] = paraStrs[2].Replace('#', ',');
                }
                if (paraStrs[5].Contains("#"))//5位
                {
                    paraStrs[5] = paraStrs[5].Replace('#', ',');
                }
                double moneyvalue = StringConvert.str2double2(paraStrs[12]);
                double moneykey = StringConvert.str2double2(paraStrs[13]);

                string OtherMoney = "";
                string strSQL = @"INSERT INTO buss_money
                                ( rowid ,
                                  billnum ,
                                  account_code ,
                                  account_name ,
                                  accountno ,
                                  accounttype ,
                                  customname ,
                                  money_key ,
                                  money_hash ,
                                  money_value ,
                                  remark ,
                                  addtime ,
                                  addname ,
                                  shopcode ,
                                  sync_mark ,
                                  source_shopcode ,
                                  essential
                                )
                        VALUES  ( @RowidParam , -- rowid - char(8)
                                  @BilinumParam , -- billnum - char(36)
                                  @AccountCodeParam , -- account_code - varchar(50)
                                  @AccountNameParam , -- account_name - varchar(50)
                                  @AccounNoParam , -- accountno - varchar(50)
                                  @AccountTypeParam , -- accounttype - char(3)
                                  @CustomNameParam , -- customname - varchar(50)
                                  @MoneyKeyParam , -- money_key - money
                                  @MoneyHashParam , -- money_hash - varchar(256)
                                  @MoneyValueParam , -- money_value - money
                                  @RemarkParam , -- remark - varchar(256)
                                  @AddtimeParam , -- addtime - datetime
                                  @AddnameParam , -- addname - varchar(20)
                                  @ShopcodeParam , -- shopcode - char(4)
                                  @SyncMarkParam , -- sync_mark - tinyint
                                  @SourceShopParam ,
                                  @EssentialParam
                                )";

                SqlCeParameter[] paras = new SqlCeParameter[] { 
                                new SqlCeParameter("@RowidParam",paraStrs[0]),//rowid
                                new SqlCeParameter("@BilinumParam",paraStrs[1]),//billnum
                                new SqlCeParameter("@AccountCodeParam",paraStrs[2]),//account_code
                                new SqlCeParameter("@AccountNameParam",paraStrs[3]),//account_name
                                new SqlCeParameter("@AccounNoParam",paraStrs[4]),//accountno
                                new SqlCeParameter("@RemarkParam",paraStrs[5]),//remark
                                new SqlCeParameter("@AddtimeParam",StringConvert.Str2Date(paraStrs[6])),//addtime
                                new SqlCeParameter("@CustomNameParam",paraStrs[7]),//customname
                                new SqlCeParameter("@MoneyHashParam",paraStrs[8]),//money_hash
                                new SqlCeParameter("@ShopcodeParam",paraStrs[9]),//shopcode
                                new SqlCeParameter("@SyncMarkParam",paraStrs[10]),//sync_mark
                                new SqlCeParameter("@AddnameParam",paraStrs[11]),//addname
                                new SqlCeParameter("@MoneyValueParam",moneyvalue),//money_value
                                new SqlCeParameter("@MoneyKeyParam",moneykey),//money_key
                                new SqlCeParameter("@SourceShopParam",paraStrs[14]),//source_shop
                                new SqlCeParameter("@EssentialParam",StringConvert.str2int32(paraStrs[15])),//essential
                                new SqlCeParameter("@AccountTypeParam",paraStrs[16])//accounttype
                    };
                SqlDB db = new SqlDB();
                db.AddSQL(strSQL, paras);

                // On failure, the message from ExecSQLTran is copied into OutParameter before
                // returning false.
                if (!db.ExecSQLTran(ref OtherMoney))
                {
                    OutParameter = OtherMoney;
                    return false;
                }
            }
            catch (Exception ex)
            {
                OutParameter = ex.Message;
                return false;
            }
            return true;
        }


        /// <summary>
        /// 更新流水
        /// </summary>
        /// <param name="billnum"></param>
        /// <returns></returns>
        public bool UpdataAccount_money_info(string billnum, string demoney)
        {
            // Recalculates origmoney for all rows of a billnum from pick_detail. Then, for rows
            // whose money_key plus money_value is zero, it derives money_key from origmoney and
            // clears essential. Both statements commit together.
            string OtherMoney = "";
            SqlDB db = new SqlDB();

            //先将之前的小计金额设置为0
            string strsql = string.Format(@"UPDATE buss_money SET origmoney=0.0 WHERE billnum=@BilinnumPara;
UPDATE buss_money SET origmoney=ISNULL((SELECT SUM(items_money) FROM dbo.pick_detail WHERE pickid=@BilinnumPara),0.0) WHERE billnum=@BilinnumPara");
            // The statement above first zeroes origmoney, then sets it to the sum of items_money
            // over pick_detail rows whose pickid equals the billnum, or 0.0 when there are none.
            // For example, items of 200 and 300 give 500.
            SqlCeParameter[] paras = new SqlCeParameter[] { 
              new SqlCeParameter("@BilinnumPara", billnum)
            };
            db.AddSQL(strsql, paras);

            // SET expressions read the row's values from before the update, so money_key uses the
            // old essential: origmoney 500 and essential 50 give money_key 450 and essential 0.
            // Afterwards the row meets money_key+money_value=0 only if money_value equals
            // -money_key, so a second run normally leaves it alone.
            string strsql2 = string.Format(@"update buss_money set money_key=origmoney-essential,essential=0 where money_key+money_value=0 and billnum=@BilinnumPara");
            SqlCeParameter[] paras2 = new SqlCeParameter[] { 
              new SqlCeParameter("@BilinnumPara", billnum)
            };
            db.AddSQL(strsql2, paras2);

            // Both queued statements commit together; on failure the message is passed to
            // SetOutValue.
            if (!db.ExecSQLTran(ref OtherMoney))
            {
                SetOutValue(OtherMoney);
                return false;
            }
            return true;
        }
    }
}
