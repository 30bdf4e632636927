/*
 * Builds SQL text for sales reports and runs each query through ExecQuerySql on a new
 * Database.SqlDB, passing the instance's bXmlFormat and bWithSchema flags. Every public method
 * stores the ref output in OutParameter and returns ExecQuerySql's bool, so a caller checks the
 * result and reads OutParameter before the next call on the same instance overwrites it. Filters
 * arrive in three ways. Some methods splice their own arguments into the text after doubling
 * single quotes and pass no parameters. GetSaleBillPrintData binds its bill number as a
 * SqlCeParameter. The others take a condition string that ConditionHelper.GetParameters splits
 * into SqlCeParameter values and a clause fragment whose "{0}" token is then swapped for a money
 * column.
 */
using System;
using System.Linq;
using System.Data.SqlServerCe;

namespace LogicLayer
{
    public partial class SaleHistoryInfo : BussLogicBase
    {
        /// <summary>
        /// 获取销售报表
        /// </summary>
        /// <param name="type">0--按日  1--按月</param>
        /// <param name="shopcode">柜台代码</param>
        /// <param name="dateStr">日期</param>
        /// <param name="sellflag">卖出标记，W_--卖出,R_--退货标记，Q_--取消标记</param>
        /// <param name="classcode">大类代码</param>
        /// <param name="banci">班次</param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool GetSaleReport(string type, string shopcode, string dateStr, string sellflag, string classcode, int banci)
        {
            // Holds false only until ExecQuerySql runs; after that it carries that call's result
            // unchanged.
            bool ret = false;

            // Filled through the ref argument of ExecQuerySql and copied to OutParameter, which is
            // where callers read the report rows.
            string outParam = "";

            string sql = "";
            // Accumulates the WHERE body. Each later fragment starts with "and" and no leading
            // space, so it relies on the previous fragment ending in a space.
            string where = "";
            // Only the exact, case-sensitive string "0" selects a one-day window; "1" and any
            // other value fall to the monthly branch. A null type throws NullReferenceException
            // before any SQL is built.
            if (type.Equals("0"))
            {
                // DateTime.Parse throws FormatException on text it cannot read. The parsed value
                // only feeds the end bound, while the start bound is dateStr exactly as passed.
                DateTime startDate = DateTime.Parse(dateStr);
                // The range is half-open, start inclusive and end exclusive. The end is formatted
                // yyyy-MM-dd, so any time of day in dateStr is dropped from the end bound only.
                DateTime endDate = startDate.AddDays(1);
                where = string.Format("DateTime>='{0}' and DateTime<'{1}' ", dateStr, endDate.ToString("yyyy-MM-dd"));
            }
            else
            {
                DateTime startDate = DateTime.Parse(dateStr);
                // AddMonths clamps to the last valid day, so a start on day 31 followed by a
                // 30-day month ends on day 30 of that month, exclusive.
                string endDate = startDate.AddMonths(1).ToString("yyyy-MM-dd");
                where = string.Format("DateTime>='{0}' and DateTime<'{1}' ", dateStr, endDate);
            }

            // An empty or null shopcode means all counters. Otherwise single quotes are doubled so
            // the value stays inside its literal.
            if (!string.IsNullOrEmpty(shopcode))
            {
                where += string.Format("and ShopCode='{0}'", shopcode.Replace("'", "''"));
            }

            // "All" disables flag filtering entirely; a null sellflag throws here.
            if (!sellflag.Equals("All"))
            {
                // "W_" is not matched literally. It keeps every row whose flag does not start with
                // Q_ or R_ under LIKE, where '_' matches any one character. Any other flag value
                // must match the column exactly.
                if (sellflag.Equals("W_"))
                    where += " and sellflag NOT LIKE 'Q_%' and sellflag NOT LIKE 'R_%'";
                else
                    where += string.Format("and sellflag='{0}'", sellflag.Replace("'", "''"));
            }

            // An empty class code skips the filter. The trailing spaces keep the next fragment
            // separated.
            if (!string.IsNullOrEmpty(classcode))
                where += string.Format("and Class_Code='{0}'  ", classcode.Replace("'", "''"));

            // Shift 0 means every shift. Because banci is an int, it is formatted straight into
            // the text without quotes.
            if (banci != 0)
                where += string.Format("and Banci={0} ", banci);

            // Returns every column of shangping for the matched rows, with no ordering.
            sql = string.Format("select * from shangping where {0}  ", where);

            // A new SqlDB is created on each call; nothing is cached between calls.
            Database.SqlDB sqldb = new Database.SqlDB();

            // The parameter array is null because every value is already inlined into sql.
            ret = sqldb.ExecQuerySql(sql, null, ref outParam, this.bXmlFormat, this.bWithSchema);
            this.OutParameter = outParam;
            return ret;

        }

        /// <summary>
        /// 根据销售单号查询销售明细，不涉及称重数据，主要用在打印小票使用。
        /// </summary>
        /// <param name="salebillnum">销售单号</param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool LoadSaleBillData(string salebillnum)
        {
            Database.SqlDB sqldb = new Database.SqlDB();
            // Starts as null here, unlike the other methods, and takes whatever ExecQuerySql
            // assigns through ref.
            string outParam = null;

            // A null bill number becomes an empty string, so the query runs and matches bills with
            // an empty number instead of throwing. There is no ORDER BY, so line order is left to
            // the database.
            string sql = string.Format(@"select customcode,paymode,datetime,warecode,exStr,warename,bsloss,price,fprice,changeamount,quantity,salecount,salemoney,t.memid,t.jifenamt,autoid from shangping t where t.salebillnum='{0}'", (salebillnum ?? "").Replace("'", "''"));
           
            bool ret = sqldb.ExecQuerySql(sql, null, ref outParam, this.bXmlFormat, this.bWithSchema);

            this.OutParameter = outParam;

            return ret;
        }


        /// <summary>
        /// 加载销售汇总
        /// </summary>
        /// <param name="condition">条件</parem>
        /// <returns></returns> 
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool GetSummary(string condition)
        {
            bool ret = false;

            string outParam = "";

            // The text deliberately stops inside the correlated sum subquery. The condition
            // fragment and the sellflag exclusions appended below become part of that subquery,
            // and its closing parenthesis comes with them.
            string sql = @"select t.*,(select m.bankname from payment m where m.paymode=t.paymode) as baknamesec,(select nvl(sum(p.zk),0)
   from shangping p where p.paymode=t.paymode and p.Sellflag='R_' ";

            string paramstr = "";

            // paramstr receives the clause fragment for the parameters returned here. Because it
            // lands inside the subquery, it restricts which p rows are summed, not which
            // CashGuestStat rows are listed.
            SqlCeParameter[] param = ConditionHelper.GetParameters(condition, out paramstr);

            // Both branches append the same SQL. The regular string "\\_" and the verbatim "\_"
            // each produce a backslash followed by an underscore. After the subquery closes, the
            // outer query reads CashGuestStat with the always-true (1=1) filter.
            if (string.IsNullOrEmpty(paramstr))
            {
                paramstr = " and NOT (p.sellflag LIKE 'Q\\_%')  and NOT (p.sellflag LIKE 'R\\_%') ) from CashGuestStat t where (1=1) ";
            }
            else
            { 
                paramstr += @" and NOT (p.sellflag LIKE 'Q\_%') and NOT (p.sellflag LIKE 'R\_%') ) from CashGuestStat t where (1=1) ";               
            }

            sql += paramstr;

            Database.SqlDB sqldb = new Database.SqlDB();

            // param comes from the condition, so its names must match the placeholders in the
            // fragment GetParameters produced.
            ret = sqldb.ExecQuerySql(sql, param, ref outParam, this.bXmlFormat, this.bWithSchema);

            this.OutParameter = outParam;

            return ret;
        }

        /// <summary>
        /// 获取销售明细
        /// </summary>
        /// <param name="condition">条件</param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool GetSaleDetails(string bsType, string condition)
        {
            bool ret = false;

            string outParam = "";

            string sql1 = "";

            // dbversion goes through str2double. At 2.32 or higher, erp_flag and erp_flag_date are
            // inserted before valimoney in the select list; otherwise that slot is empty.
            if (Utility.StringConvert.str2double(SystemConfignamespace.SystemConfig.dbversion) >= 2.32)
            {
                sql1 = " erp_flag,erp_flag_date, ";
            }

            // Reads dbo.shangping_se as detail and fetches NoWeightPercent per row from vipcustom
            // by customer code. "where 1=1" lets each appended fragment begin with "and".
            string sql = string.Format(@"select statedate,statetime,campaignflag,statec,warecode,warename,salecount,weight,t.weightgrade, 
bsloss,nvl(fprice,0) fprice,{0} valimoney,Campaignrate,Shopcode,Salebillnum,t.izunit,raiserate,sellflag,ServerLocalId,ip,Servercode,adjustflag,Customcode,
Supplier_Code, Sypc_Code,scyear,scmouth,scday,yxyear,yxmonth,yxday,tuihuosl,PackageRate,fz,third,fifth,(select m.NoWeightPercent from vipcustom m where m.customcode=detail.Customcode) as NoWeightPercent
from dbo.shangping_se as detail  where 1=1 ", sql1);


            string paramstr = "";
            SqlCeParameter[] param = ConditionHelper.GetParameters(condition, out paramstr);
            // Replacement is skipped when the condition produced no fragment.
            if (!string.IsNullOrEmpty(paramstr))
            {
                // "{0}" in the fragment stands for the money column and becomes Salemoney here.
                paramstr = paramstr.Replace("{0}", "Salemoney");
            }

            //替换复杂条件
            if (!string.IsNullOrEmpty(bsType))
            {
                bsType = bsType.Replace("{0}", "paymode");
                paramstr += " and  "+ bsType + @" <> '6666' ";
            }

            // Filters are appended last, so they apply to the outer query and not to the vipcustom
            // subselect.
            sql += paramstr;

            Database.SqlDB sqldb = new Database.SqlDB();

            ret = sqldb.ExecQuerySql(sql, param, ref outParam, this.bXmlFormat, this.bWithSchema);

            this.OutParameter = outParam;

            return ret;
        }

        /// <summary>
        /// 获取销售明细
        /// </summary>
        /// <param name="condition">条件</param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool GetSaleDetails(string bsType, string waretype,string condition)
        {
            bool ret = false;

            string outParam = "";

            string sql1 = "";

            // Same version gate as the other overload, but this sql1 starts with a comma and is
            // placed after the fprice column.
            if (Utility.StringConvert.str2double(SystemConfignamespace.SystemConfig.dbversion) >= 2.32)
            {
                sql1 = ", erp_flag,erp_flag_date ";
            }

            // shishoumoney uses salemoney*bankrate when bankrate is positive. Otherwise it
            // multiplies Salemoney by payment.originalrate, looked up by newpaymode, then by
            // paymode, then defaulting to 1, and rounds to weightprecision digits. For example,
            // salemoney 100, bankrate 0, no newpaymode match and a paymode rate of 0.98 give 98.
            // Campaignrate falls back the same way to 999. BankRate is bankrate when above 1, else
            // OriginalRate, both rounded to 6 places. outexcepttax is divided by TuiHuoSl when
            // TuiHuoSl is positive.
            string sql = string.Format(@"select case when t.bankrate>0 then t.salemoney*t.bankrate 
                                  else round(Salemoney*isnull((select m.originalrate from payment m where m.newpaymode=t.paymode),isnull((select m.originalrate from payment m where m.paymode=t.paymode),1)),{2}) end as shishoumoney,
        t.statedate,t.statetime,t.campaignflag,{2},t.warecode,t.warename,t.salecount,t.weight,t.weightgrade, 
bsloss,nvl(fprice,0) fprice,{3}
iif(NoWeightPercent<=0,case when NoWeightPercent>=0 or NoWeightPercent<1 then 1 else case when NoWeightPercent<=100 then 0.95 else iif(NoWeightPercent-100>=9999,-9999,0.95+(NoWeightPercent-100)*0.001) end end,iif(NoWeightPercent-100>=9999,-9999,0.9789+(NoWeightPercent/100-1)*0.01)) as valimoney,
  case when t.Neighborhood>0 then t.Neighborhood else isnull((select m.originalrate from payment m where m.newpaymode=t.paymode),isnull((select m.originalrate from payment m where m.paymode=t.paymode),999)) end as Campaignrate,
t.Shopcode,t.Salebillnum,t.izunit,t.raiserate,t.sellflag,t.ServerLocalId,t.ip,t.Servercode,t.adjustflag,t.Customcode,
Supplier_Code, Sypc_Code,t.scyear,t.scmouth,t.scday,t.yxyear,t.yxmonth,t.yxday,t.tuihuosl,t.PackageRate,t.fz,t.third,t.fifth ,iif(t.bankrate>1,round(t.bankrate,6),round(t.OriginalRate,6)) as BankRate,iif(TuiHuoSl>0,outexcepttax/TuiHuoSl,outexcepttax) outexcepttax
from dbo.shangping_se as t,(select m.NoWeightPercent from vipcustom m where m.customcode=t.Customcode) q where 1=1 ", new object[] { 3, 2, SystemConfignamespace.SystemConfig.weightprecision, sql1 });

            string paramstr = "";
            // Same condition handling as the two-argument overload, except that the money token is
            // qualified with the alias t.
            SqlCeParameter[] param = ConditionHelper.GetParameters(condition, out paramstr);
            if (!string.IsNullOrEmpty(paramstr))
            {
                // The t. prefix is needed because this query also names columns from other
                // sources.
                paramstr = paramstr.Replace("{0}", "t.Salemoney");
            }

            //替换复杂条件
            if (!string.IsNullOrEmpty(bsType))
            {
                bsType = bsType.Replace("{0}", "paymode");
                paramstr += " and  " + bsType + @" <> '6666' ";
            }

            // waretype is compared against datetime with a strict greater-than, so a row stamped
            // exactly at that value is left out. Quotes are doubled first.
            if (!string.IsNullOrEmpty(waretype))
            {
                paramstr += string.Format(@" and datetime>'{0}' ", waretype.Replace("'", "''")); 
            }

            sql += paramstr;

            // Must come after every filter fragment, because ORDER BY has to end the statement. It
            // sorts ascending by t.datetime.
            sql += " order by t.datetime ";

            Database.SqlDB sqldb = new Database.SqlDB();

            ret = sqldb.ExecQuerySql(sql, param, ref outParam, this.bXmlFormat, this.bWithSchema);

            this.OutParameter = outParam;

            return ret;
        }


        /// <summary>
        /// Selects bill lines for printing, binding salebillnum as a SqlCeParameter instead of
        /// splicing it. Rows are ordered by autoid and then ClientInitTime.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool GetSaleBillPrintData(string salebillnum)
        {
            bool ret = false;
            string outParam = "";
            string sql = string.Format(@"select v2,v3,v7,v_name,   t.ywy_code,t.datetime, t.warecode,t.warename,t.salecount, 
t.salemoney,t.spec1,t.paymode,t.third,t.price,t.fprice from shangping_se as t, {0} where salebillnum=@salebillnum and memid={1} order by autoid,ClientInitTime", 3, 2, 6);

            // Because the bill number is bound as @salebillnum, it needs no quote doubling, unlike
            // the string-spliced methods.
            SqlCeParameter[] param = new SqlCeParameter[]{
                new SqlCeParameter("@salebillnum",salebillnum)
            };

            Database.SqlDB sqldb = new Database.SqlDB();

            // Passes the one-element parameter array so ExecQuerySql can bind @salebillnum.
            ret = sqldb.ExecQuerySql(sql, param, ref outParam, this.bXmlFormat, this.bWithSchema);

            this.OutParameter = outParam;

            return ret;
        }

        /// <summary>
        /// 获取销售汇总
        /// </summary>
        /// <param name="type">0--按日汇总   1--按月汇总</param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool GetSaleSummary(string sumType,string bsType,string condition)
        {
            bool ret = false;

            string outParam = "";

            string sql = "";
            string timeFormat = "";
            string timeFormat2 = "";
            string timeGroup = "";
            string timeworkstr = " ";


            // Maps sumType to the fallback label for rows whose sale_time is null: "1" gives '年',
            // "2" '月', "4" '周', and "3" leaves it empty. timeFormat is the only one of these
            // values that appears in the query text.
            switch (sumType)
            {
                case "1":
                    timeFormat = "'年'";
                    timeFormat2 = "Year";
                    timeworkstr = "年";
                    break;
                case "2":
                    timeFormat = "'月'";
                    timeFormat2 = "Month";
                    timeworkstr = "月";
                    break;
                case "4":
                    timeFormat = "'周'";
                    timeFormat2 = "Week";
                    timeworkstr = "周";
                    break;
                case "3":
                    timeFormat = "";
                    timeFormat2 = "Day";
                    break;
            }

            string where = "";
            //替换掉原来简化的销售金额
            SqlCeParameter[] param = ConditionHelper.GetParameters(condition, out where);
            if (!string.IsNullOrEmpty(where))
            {
                where = where.Replace("{0}", "Salemoney");
            }

            // An optional pay-mode exclusion, built the same way as in GetSaleDetails.
            if (!string.IsNullOrEmpty(bsType))
            {
                bsType = bsType.Replace("{0}", "paymode");
                where += " and  " + bsType + @" <> '6666' ";
            }

            string tempt = "";
            // At database version 2.32 or higher, RawIngredientRevenue is selected twice, under
            // the aliases '[1]' and '[6]'.
            if (Utility.StringConvert.str2double(SystemConfignamespace.SystemConfig.dbversion) >= 2.32)
            {
                tempt = ", RawIngredientRevenue AS '[1]', RawIngredientRevenue AS '[6]'";
            }

            // Each W, R or Q row counts with a plus or minus sign. For example, 10 W rows, 2 R
            // rows and 1 Q row give countt 7, salesnum 10 and backsnum 2; salecount and salemoney
            // net the same way. customerprice is 0 unless at least one W row exists, and
            // averageprice is 0 unless the net count is positive. The where fragment follows the
            // number_fields1 test directly, so it must start with "and".
            sql = string.Format(@"select isnull(sale_time,{0}) as sale_time,
                                  isnull(isnull(sum(case when sellflag like 'W%' then 1 else 0 end),0) - isnull(sum(case when sellflag like 'R%' then 1 else 0 end),0) - isnull(sum(case when sellflag like 'Q%' then 1 else 0 end),0),0) countt,
                                  isnull(sum(case when sellflag like 'W%' then salecount else 0 end) - sum(case when sellflag like 'R%' then salecount else 0 end) - sum(case when sellflag like 'Q%' then salecount else 0 end),0) salecount,
                                  isnull(sum(case when sellflag like 'W%' then 1 else 0 end),0) salesnum,
                                  isnull(sum(case when sellflag like 'R%' then 1 else 0 end),0) backsnum,
                                  isnull(sum(case when sellflag like 'W%' then Salemoney else 0 end) - sum(case when sellflag like 'R%' then Salemoney else 0 end) - sum(case when sellflag like 'Q%' then Salemoney else 0 end),0) salemoney,
                                  CASE WHEN SUM(CASE WHEN sellflag LIKE 'W%' THEN 1 ELSE 0 END) > 0 THEN SUM(CASE WHEN sellflag LIKE 'W%' THEN SaleMoney ELSE 0 END) - SUM(CASE WHEN sellflag LIKE 'R%' THEN SaleMoney ELSE 0 END) - SUM(CASE WHEN sellflag LIKE 'Q%' THEN SaleMoney ELSE 0 END) / SUM(CASE WHEN sellflag LIKE 'W%' THEN 1 ELSE 0 END) ELSE 0 END AS customerprice,
                                  CASE WHEN SUM(CASE WHEN sellflag LIKE 'W%' THEN SaleCount ELSE 0 END) - SUM(CASE WHEN sellflag LIKE 'R%' THEN SaleCount ELSE 0 END) - SUM(CASE WHEN sellflag LIKE 'Q%' THEN SaleCount ELSE 0 END) > 0  THEN SUM(CASE WHEN sellflag LIKE 'W%' THEN SaleMoney ELSE 0 END) - SUM(CASE WHEN sellflag LIKE 'R%' THEN SaleMoney ELSE 0 END) - SUM(CASE WHEN sellflag LIKE 'Q%' THEN SaleMoney ELSE 0 END) / (SUM(CASE WHEN sellflag LIKE 'W%' THEN SaleCount ELSE 0 END) - SUM(CASE WHEN sellflag LIKE 'R%' THEN SaleCount ELSE 0 END) - SUM(CASE WHEN sellflag LIKE 'Q%' THEN SaleCount ELSE 0 END))  ELSE 0 END AS averageprice
                                  {5} from shangping_se
                                        Left join payment p2 on p2.paymode =shangping_se.paymode
                                        where isnull(number_fields1,0)=0 {1} group by sale_time order by sale_time", new object[] { timeFormat, where, timeFormat2, timeGroup, timeworkstr, tempt });

            Database.SqlDB sqldb = new Database.SqlDB();
            // param is passed so that placeholders in the condition fragment bind.
            ret = sqldb.ExecQuerySql(sql, param, ref outParam, this.bXmlFormat, this.bWithSchema);
            this.OutParameter = outParam;
            return ret;
        }

        /// <summary>
        /// 获取老的销售汇总
        /// </summary>
        /// <param name="type">0--按日汇总   1--按月汇总</param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool GetOldSaleSummary(bool leftold, string shopcode, string startdate, string enddate)
        {
            bool ret = false;

            string outParam = "";

            string sql = "";

            // Null dates become empty strings, and single quotes are doubled because both dates
            // are spliced into the text.
            startdate = (startdate ?? "").Replace("'", "''");
            enddate = (enddate ?? "").Replace("'", "''");

            // Both bounds are exclusive, so rows stamped exactly at startdate or at enddate are
            // left out. This differs from GetSaleReport's inclusive start.
            string where = string.Format(@" q.DateTime>'{0}' and q.DateTime<'{1}' ", startdate, enddate);
            if (!string.IsNullOrEmpty(shopcode))
            {
                where += string.Format(@" and q.ShopCode='{0}' ", shopcode.Replace("'", "''"));
            }

            // Without leftold, rows are grouped by a label built from the year number, '年', the
            // month number and '月', with row count, salecount and salemoney per label.
            if (!leftold)
            {
                sql = string.Format(@"select convert(varchar,datepart(year, datetime)) + '年' + convert(varchar,datepart(month,datetime)) + '月' as sale_time,count(0) count,sum(salecount) salecount,sum(salemoney) salemoney 
                        from Areas.SalesManager.Datas.shangping_se as q where {0} group by convert(varchar,datepart(year, datetime)) + '年' + convert(varchar,datepart(month,datetime)) + '月' order by sale_time", where);
            }
            else
            {
                // With leftold, the same monthly aggregate is combined by UNION ALL with a second
                // aggregate filtered by a NOT EXISTS test and the same where. Because UNION ALL
                // does not merge rows, one month label can appear twice, and the whole set is
                // sorted by sale_time.
                sql = string.Format(@"select * from (select convert(varchar,datepart(year, datetime)) + '年' + convert(varchar,datepart(month,datetime)) + '月' as sale_time,count(0) count,sum(salecount) salecount,sum(salemoney) salemoney 
                        from Areas.SalesManager.Datas.shangping_se as q where {0} group by convert(varchar,datepart(year, datetime)) + '年' + convert(varchar,datepart(month,datetime)) + '月'
                        union all
                        select convert(varchar,datepart(year, datetime)) + '年' + convert(varchar,datepart(month,datetime)) + '月' as sale_time,count(0) count,sum(salecount) salecount,sum(salemoney) salemoney 
                        from Areas.SalesManager.Datas.shangping_se as q left join [shangping_se] on q.Shopcode=ShangpingOld.ShopCode and q.yingyeDate=ShangpingOld.yingyeDate
                        and q.timeno = ShangpingOld.timeno and q.Banci = ShangpingOld.Banci and q.Salemachineid=ShangpingOld.Salemachineid and q.Salebillnum=ShangpingOld.Salebillnum and q.Idstring=ShangpingOld.Idstring and q.Warecode=ShangpingOld.Warecode
                        and q.SellFlag=ShangpingOld.SellFlag and q.Statedate=ShangpingOld.Statedate and q.DateTime = ShangpingOld.DateTime
                        Where not exists( select * from [shangping_se] where q.Shopcode=ShangpingOld.ShopCode and q.yingyeDate=ShangpingOld.yingyeDate
                        and q.timeno = ShangpingOld.timeno and q.Banci = ShangpingOld.Banci and q.Salemachineid=ShangpingOld.Salemachineid and q.Salebillnum=ShangpingOld.Salebillnum and q.Idstring=ShangpingOld.Idstring and q.Warecode=ShangpingOld.Warecode
                        and q.SellFlag=ShangpingOld.SellFlag and q.Statedate=ShangpingOld.Statedate and q.DateTime = ShangpingOld.DateTime
                        ) and {0} group by convert(varchar,datepart(year, datetime)) + '年' + convert(varchar,datepart(month,datetime)) + '月') as t order by sale_time", where);
            }

            Database.SqlDB sqldb = new Database.SqlDB();
            // No parameters are passed, since every value is inlined.
            ret = sqldb.ExecQuerySql(sql, null, ref outParam, this.bXmlFormat, this.bWithSchema);
            this.OutParameter = outParam;
            return ret;
        }


        /// <summary>
        /// 查询客户的销售汇总
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool GetCustomerSaleSum(string condition)
        {
            bool ret = false;

            string outParam = "";

            string where = "";
            //替换掉原来简化的销售金额
            SqlCeParameter[] param = ConditionHelper.GetParameters(condition, out where);
            if (!string.IsNullOrEmpty(where))
            {
                where = where.Replace("{0}", "Salemoney");
            }

            // Only rows with a non-empty Customcode that match a vipcustom customer and have
            // number_fields1 of 0 or null count. countt is W rows minus R rows, with Q rows not
            // subtracted; for example, 5 W rows and 1 R row in a month give 4. Groups are per
            // customer per year and month, with a "year-month" label, and are sorted by customname
            // descending.
            string sql = string.Format(@"select vipcustom.customname,convert(varchar(10),datepart(year,datetime))+'-'+convert(varchar(5),datepart(month,datetime)) as ymonth,Customcode,sum(case when sellflag like 'W%' THEN 1 ELSE 0 END) - sum(case when sellflag like 'R%' then 1 else 0 end) as countt,sum(case when sellflag like 'W%' THEN SaleCount ELSE 0 END)-sum(case when sellflag like 'R%' then salecount else 0 end) as salecount,
                                       sum(case when sellflag like 'W%' THEN Salemoney ELSE 0 END) -sum(case when sellflag like 'R%' then salemoney else 0 end) as salemoney from shangping_se Inner Join vipcustom on shangping_se.Customcode=vipcustom.customcode where isnull(Customcode,'')<>'' and isnull(number_fields1,0)=0 and {0} group by customname,Customcode,convert(varchar(10),datepart(year,datetime)),convert(varchar(5),datepart(month,datetime))  and isnull(number_fields1,0)=0 order by customname desc ", where);
            Database.SqlDB sqldb = new Database.SqlDB();

            ret = sqldb.ExecQuerySql(sql, param, ref outParam, this.bXmlFormat, this.bWithSchema);

            this.OutParameter = outParam;

            return ret;
        }

        /// <summary>
        /// 查询客户销售
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool GetSaleDetailByCustom(string condition)
        {
            bool ret = false;

            string outParam = "";

            string where = "";
            //条件简化-替换掉原来简化的销售金额
            SqlCeParameter[] param = ConditionHelper.GetParameters(condition, out where);
            if (!string.IsNullOrEmpty(where))
            {
                where = where.Replace("{0}", "Salemoney");
            }

            // Returns line-level rows from shangping_se, left-joined to a per-paymode row count
            // over payment, with no ORDER BY.
            string sql = string.Format(@"select datetime,Warehousecode,Shopcode,Yingyedate,Timeno,Banci,Salemachineid,salebillnum,idstring,warecode,warename,quantity,salecount,price,fprice,bsloss,valimoney,salemoney,changeamount,campaignflag,s.paymode,Nbmoney,Clientwaredesc,Cost,UtilRate,weight,cash,cardmoney,moneymoney,couponmoney,sellflag,Customcode,v_name,Yhtype,Pcremark,Class_Code,pickcount,ported,adjustflag,statedate,statetime,third,fifth,parentwarecode,saler from shangping_se as s left join (select count(0) as machinecount,paymode 
    from payment group by paymode) as busstype on s.paymode=busstype.paymode where {0}", where);

            Database.SqlDB sqldb = new Database.SqlDB();

            ret = sqldb.ExecQuerySql(sql, param, ref outParam, this.bXmlFormat, this.bWithSchema);

            this.OutParameter = outParam;

            return ret;
        }

        /// <summary>
        /// 获取交接班汇总
        /// </summary>
        /// <param name="condition">条件</parem>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool GetChangeSummary(string condition)
        {
            bool ret = false;

            string outParam = "";

            string where = "";
            //条件简化-替换掉原来简化的销售金额
            SqlCeParameter[] param = ConditionHelper.GetParameters(condition, out where);
            if (!string.IsNullOrEmpty(where))
            {
                where = where.Replace("{0}", "Salemoney");
            }

            // Groups by a label made of year, month, day and shift, with a null banci shown as 0,
            // and by Salemachineid. For example, shift 2 on day 5 of month 3 gives "Y-3-5-2".
            // saleid is the largest Userid in each group. countt, salecount and salemoney are W
            // minus R. Labels sort descending as text.
            string sql = string.Format(@"select convert(varchar(10),datepart(year,datetime))+'-'+convert(varchar(5),datepart(month,datetime))+'-'+CONVERT(VARCHAR(3),datepart(day,datetime))+'-'+convert(varchar(3),isnull(banci,0)) as ymonth,Salemachineid,
max(Userid) as saleid, sum(case when sellflag like 'W%' THEN 1 ELSE 0 END)  - sum(case when sellflag like 'R%' then 1 else 0 end) as countt,sum(case when sellflag like 'W%' THEN SaleCount ELSE 0 END)-sum(case when sellflag like 'R%' then salecount else 0 end) as salecount,sum(case when sellflag like 'W%' THEN Salemoney ELSE 0 END) -sum(case when sellflag like 'R%' then salemoney else 0 end) as salemoney from shangping_se where {0} group by convert(varchar(10),datepart(year,datetime))+'-'+convert(varchar(5),datepart(month,datetime))+'-'+CONVERT(VARCHAR(3),datepart(day,datetime))+'-'+convert(varchar(3),isnull(banci,0)),Salemachineid order by ymonth desc ", where);

            Database.SqlDB sqldb = new Database.SqlDB();

            ret = sqldb.ExecQuerySql(sql, param, ref outParam, this.bXmlFormat, this.bWithSchema);

            this.OutParameter = outParam;

            return ret;
        }

        /// <summary>
        /// 获取销售退货汇总
        /// </summary>
        /// <param name="condition">条件</parem>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool GetBackSummary(string condition)
        {
            bool ret = false;

            string outParam = "";

            string where = "";
            // Same condition handling, with "{0}" turned into Salemoney.
            SqlCeParameter[] param = ConditionHelper.GetParameters(condition, out where);
            if (!string.IsNullOrEmpty(where))
            {
                where = where.Replace("{0}", "Salemoney");
            }

            // Keeps CashGuestStat rows whose flag matches 'R\_%' and counts them, summing
            // salecount and salemoney per paymode and bank name. The bank name comes from joining
            // paymentview to payment on paymode.
            string sql = string.Format(@"select count(*) count,sum(salecount) salecount,sum(salemoney) salemoney,CashGuestStat.paymode,payment.bankname 
                        from CashGuestStat inner join (select pv.*,bu.bankname from paymentview as pv,payment as bu where pv.paymode=bu.paymode) as payment 
                         on CashGuestStat.paymode=payment.paymode where sellflag like 'R\_%' and {0} group by CashGuestStat.paymode,payment.bankname", where);

            Database.SqlDB sqldb = new Database.SqlDB();

            ret = sqldb.ExecQuerySql(sql, param, ref outParam, this.bXmlFormat, this.bWithSchema);

            this.OutParameter = outParam;

            return ret;
        }

        /// <summary>
        ///  获取销售退货明细
        /// </summary>
        /// <param name="condition">条件</param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool GetBackDetail(string condition)
        {
            bool ret = false;

            string outParam = "";

            string where = "";
            // Same condition handling as GetBackSummary.
            SqlCeParameter[] param = ConditionHelper.GetParameters(condition, out where);
            if (!string.IsNullOrEmpty(where))
            {
                where = where.Replace("{0}", "Salemoney");
            }

            // Returns line-level return rows, with Salemoney repeated as Moneymoney and the bank
            // name as Paymode_Desc. Unlike GetBackSummary, it matches any flag starting with R,
            // skips rows with a nonzero number_fields1, and orders by DateTime.
            string sql = string.Format(@"select Shopcode,Warecode,Warename,Quantity,Salecount,Price,Fprice,Adjustflag,Bsloss,Valimoney,Salemoney,Salemoney as Moneymoney,Changeamount,Statedate,Statetime,Campaignflag,Salebillnum,Idstring,CashGuestStat.Paymode,Nbmoney,Clientwaredesc,Cost,UtilRate,Class_Code,Yhtype,weight,Cash,Cardmoney,Couponmoney,BankCharge,Sellflag,Customcode,Third,Fifth,Ported,Pickcount,V_Code,Userid,Saler,payment.BankName as Paymode_Desc,Fz from dbo.CashGuestStat inner join (select pv.*,bu.bankname from paymentview as pv,payment as bu where pv.paymode=bu.paymode) 
                         as payment on CashGuestStat.paymode=payment.paymode where  {0} and sellflag like 'R%' and isnull(number_fields1,0)=0 order by DateTime", where);

            Database.SqlDB sqldb = new Database.SqlDB();

            ret = sqldb.ExecQuerySql(sql, param, ref outParam, this.bXmlFormat, this.bWithSchema);

            this.OutParameter = outParam;

            return ret;
        }

        /// <summary>
        /// 查询代收付款
        /// </summary>
        /// <param name="shopcode">柜台</param>
        /// /// <param name="startTime">开始时间</param>
        /// /// <param name="endTime">结束时间</param>
        /// /// <param name="banci">班次</param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool GetPaymentSummary(string shopcode, string startTime, string endTime, int banci)
        {
            bool ret = false;

            string outParam = "";

            string sql = "";

            // Null times become empty strings, and quotes are doubled before both times are
            // spliced into the CASE expressions.
            startTime = (startTime ?? "").Replace("'", "''");
            endTime = (endTime ?? "").Replace("'", "''");

            // The time window does not filter rows; it only labels them. A row inside the
            // inclusive window with Type 0 and nonzero Cash is 'W_', and any other row is 'R_'.
            // Only rows where cash+cardmoney+couponmoney equals nbmoney are kept; for example,
            // 10+5+0 against 15 passes, while against 16 the row is excluded. Shop and shift
            // filters are added only when given.
            string content = string.Format(@"select (case when DateTime>='{0}' and DateTime<='{1}' and Type=0 and Cash<>0 then 'W_' else 'R_' end) as sellflag,(select bankname from payment where paymode=Areas.SalesManager.Datas.CashGuestStat.Paymode) as 代收类型,sum(cardmoney) as 实收金额,sum(nbmoney) as 应收金额 from Areas.SalesManager.Datas.CashGuestStat where (cash+cardmoney+couponmoney=nbmoney) {2}{3} group by (case when DateTime>='{0}' and DateTime<='{1}' and Type=0 and Cash<>0 then 'W_' else 'R_' end),Paymode",
                startTime, endTime,
                string.IsNullOrEmpty(shopcode) ? "" : string.Format(@"and Shopcode='{0}' ", shopcode.Replace("'", "''")),
                banci == 0 ? "" : string.Format(@"and banci={0} ", banci));

            // The aggregate is wrapped as the derived table t, and the outer select groups and
            // sorts it.
            sql = string.Format(@"select Ledger from ( 
{0}
)t
group by Ledger order by Ledger desc", content);

            Database.SqlDB sqldb = new Database.SqlDB();

            // No parameters are passed, since shop, shift and times are inlined.
            ret = sqldb.ExecQuerySql(sql, null, ref outParam, this.bXmlFormat, this.bWithSchema);

            this.OutParameter = outParam;

            return ret;
        }
        /// <summary>
        /// 查询代收付款【新】
        /// </summary>
        /// <param name="shopcode">柜台</param>
        /// /// <param name="startTime">开始时间</param>
        /// /// <param name="endTime">结束时间</param>
        /// /// <param name="banci">班次</param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool GetPaymentSummaryNew(string shopcode, string startTime, string endTime, int banci)
        {
            bool ret = false;

            string outParam = "";

            string sql = "";

            // Null times become empty strings, and single quotes are doubled.
            startTime = (startTime ?? "").Replace("'", "''");
            endTime = (endTime ?? "").Replace("'", "''");

            // Runs the same aggregate over CashGuestStat, CashGuestStat_B and CashGuestStat_S and
            // combines them with UNION ALL, each inside the inclusive datetime range. 'W_'
            // requires Type 4 and nonzero cash. 应收金额 is the summed cash+card+coupon minus nbmoney,
            // and 实收金额 is the reverse difference. The shop filter goes into each branch through
            // {2}.
            string paymentSql = string.Format(@"select 
                    case when Type=4 and cash!=0 then 'W_' else 'R_' end as sellflag,
                    paymode as '代收类型',
                    sum((Cash + CardMoney+Couponmoney))-nbmoney  as 应收金额,
                    nbmoney-(Cash + CardMoney+Couponmoney) as 实收金额 
                    from Areas.SalesManager.Datas.CashGuestStat where datetime>='{0}' and datetime<='{1}' {2} group by paymode,type
                    UNION all
                    select case when Type=4 and cash!=0 then 'W_' else 'R_' end as sellflag,
                    paymode as '代收类型',
                    sum((Cash + CardMoney+Couponmoney))-nbmoney  as 应收金额,
                    nbmoney-(Cash + CardMoney+Couponmoney) as 实收金额 
                    from Areas.SalesManager.Datas.CashGuestStat_B where datetime>='{0}' and datetime<='{1}' {2} group by paymode,type
                    UNION all
                    select case when Type=4 and cash!=0 then 'W_' else 'R_' end as sellflag,
                    paymode as '代收类型',
                    sum((Cash + CardMoney+Couponmoney))-nbmoney  as 应收金额,
                    nbmoney-(Cash + CardMoney+Couponmoney) as 实收金额 
                    from Areas.SalesManager.Datas.CashGuestStat_S where datetime>='{0}' and datetime<='{1}' {2} group by paymode,type", startTime, endTime
                    , !string.IsNullOrEmpty(shopcode) ? string.Format("and Shopcode='{0}' ", shopcode.Replace("'", "''")) : "");

            // Covers the same three tables, keeping only rows whose joined payment.type is 5. It
            // labels them '其他' and adds constant columns 5 and '999'. Here 实收金额 sums nbmoney and
            // 应收金额 sums cardmoney.
            string otherSql = string.Format(@"select case when sellflag like 'W%' then sellflag else 'R_' end as sellflag,dbo.payment.v_code,5 as type,imagepath,'999','其他' as 代收类型, sum(nbmoney) as 实收金额,sum(cardmoney) as 应收金额 from Areas.SalesManager.Datas.CashGuestStat left join dbo.payment on dbo.Areas.SalesManager.Datas.CashGuestStat.paymode=dbo.payment.paymode 
                                                                                                where datetime>='{0}' and datetime<='{1}' and payment.type=5 group by sellflag,dbo.Areas.SalesManager.Datas.CashGuestStat.paymode,isnull(dbo.payment.v_code,0),imagepath             
                                    UNION all
                                    select case when sellflag like 'W%' then sellflag else 'R_' end as sellflag,dbo.payment.v_code,5 as type,imagepath,'999','其他' as 代收类型, sum(nbmoney) as 实收金额,sum(cardmoney) as 应收金额 from Areas.SalesManager.Datas.CashGuestStat_B left join dbo.payment on dbo.Areas.SalesManager.Datas.CashGuestStat_B.paymode=dbo.payment.paymode 
                                                                                                where datetime>='{0}' and datetime<='{1}' and payment.type=5 group by sellflag,dbo.Areas.SalesManager.Datas.CashGuestStat_B.paymode,isnull(dbo.payment.v_code,0),imagepath             
                                    UNION all
                                    select case when sellflag like 'W%' then sellflag else 'R_' end as sellflag,dbo.payment.v_code,5 as type,imagepath,'999','其他' as 代收类型, sum(nbmoney) as 实收金额,sum(cardmoney) as 应收金额 from Areas.SalesManager.Datas.CashGuestStat_S left join dbo.payment on dbo.Areas.SalesManager.Datas.CashGuestStat_S.paymode=dbo.payment.paymode 
                                                                                                where datetime>='{0}' and datetime<='{1}' and payment.type=5 group by sellflag,dbo.Areas.SalesManager.Datas.CashGuestStat_S.paymode,isnull(dbo.payment.v_code,0),imagepath", startTime, endTime
                    , !string.IsNullOrEmpty(shopcode) ? string.Format("and Shopcode='{0}' ", shopcode.Replace("'", "''")) : "");

            // Glues the two parts into one statement: paymentSql, then a GROUP BY clause, then
            // UNION ALL, then otherSql. A single ORDER BY imagepath ends the whole union.
            sql = string.Format(@"{0}
                                    group by sellflag,newpaymode,paymode,imagepath
                                    UNION all
                                    {1}   order by imagepath", paymentSql, otherSql);
            Database.SqlDB sqldb = new Database.SqlDB();
            
            // The statement is run with a null parameter array, since every value is already
            // inlined.
            ret = sqldb.ExecQuerySql(sql, null, ref outParam, this.bXmlFormat, this.bWithSchema);
            this.OutParameter = outParam;
            return ret;
        }

    }
}
