/*
 * Builds sales report queries over POS_SHOPSELL, joined with POSSHOPHRL or POS_SYS__F01, and runs
 * each through a new Database.SqlDB. The result text goes in OutParameter, in the form set by the
 * inherited bXmlFormat and bWithSchema flags. Filter text and its parameters come from
 * ConditionHelper.GetParameters. Each method must lay out its SqlCeParameter array in the same
 * order as the ? placeholders appear in the final SQL, because they are matched by position. Some
 * values, such as shop codes, classify prefixes, years and pivot labels, are written into the SQL
 * text instead, with quotes or brackets doubled first.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using Database;
using Utility;

namespace LogicLayer
{
    public class Analysis : BussLogicBase
    {
        /// <summary>
        /// 取得分时进出存报表
        /// </summary>
        /// <param name="startTime">起始时间</param>
        /// <param name="endTime">终止时间</param>
        /// <param name="condition">POS_SHOPSELL的的查询条件</param>
        /// <returns></returns>
        public bool GetTimeJxcReport(string startTime, string endTime, string condition)
        {
            bool ret = false;

            string strOutput = "";
            SqlDB sqlDB = new SqlDB();

            //组合查询POS_SHOPSELL的已经的参数
            string strSellCondition = "";
            SqlCeParameter[] paramSell = ConditionHelper.GetParameters(condition, out strSellCondition);
            // The subquery always ends in 'and {0}', so an empty filter becomes " 1=1" and a
            // non-empty one gets ' and 1=1' appended to stay valid.
            if (string.IsNullOrEmpty(strSellCondition))
            {
                strSellCondition = " 1=1";
            }
            else
            {
                strSellCondition += " and 1=1";
            }
            // The right join keeps every POS_SYS__F01 row whose C2 lies in the time range, with
            // NULL sales columns where nothing matches. The first time parameter is turned into
            // seconds from the query's fixed base time plus 7 and compared with C1. The last eight
            // characters of C2 are matched to lastupdatetime.
            string strSql = string.Format(@"select * from 
                            (select * from pos_shopsell where saleflag>=0 and {0})  as pos_shopsell1
                            right join POS_SYS__F01 
                                on POS_SYS__F01.C1=convert(bigint,datediff(second, '1970-01-01 00:00:00', ?))+8-1   and right(POS_SYS__F01.C2,8	)=pos_shopsell1.lastupdatetime collate Chinese_PRC_CI_AS
                            where POS_SYS__F01.C2 between ? and ?
                            order by POS_SYS__F01.C2", strSellCondition);

            //执行SQL查询所需要的Sql参数

            int parCond = (null != paramSell) ? (paramSell.Length + 3) : 3;
            // parCond is the filter parameter count plus 3; with 2 filter parameters the array is
            // laid out as f0, f1, par1, par2, par3.
            SqlCeParameter[] Sqlparam = new SqlCeParameter[parCond];
            // par1 feeds the datediff in the join and par2/par3 bound C2, so startTime is passed
            // twice.
            Sqlparam[parCond - 3] = new SqlCeParameter("par1", startTime);
            Sqlparam[parCond - 2] = new SqlCeParameter("par2", startTime);

            Sqlparam[parCond - 1] = new SqlCeParameter("par3", endTime);
            // This starts at -1 because it is incremented before use, so the condition
            // parameters fill the first slots, ahead of the three time parameters.
            int indexParam = -1;
            if (null != paramSell)
            {
                for (int i = 0; i < paramSell.Length; i++)
                {
                    indexParam++;
                    Sqlparam[indexParam] = paramSell[i];
                }
            }
            // The filter sits in the subquery before the join's ?, so this array order matches the
            // placeholders.
            ret = sqlDB.ExecQuerySql(strSql, Sqlparam, ref strOutput, bXmlFormat, this.bWithSchema);
            OutParameter = strOutput;
            return ret;
        }

        /// <summary>
        /// 取得分时柜组进出存报表
        /// </summary>
        /// <param name="startTime">起始时间</param>
        /// <param name="endTime">终止时间</param>
        /// <param name="condition">POS_SHOPSELL的的查询条件</param>
        /// <returns></returns>
        public bool GetStylenoJxcReport(string startTime, string endTime, string condition)
        {
            bool ret = false;

            string strOutput = "";
            SqlDB sqlDB = new SqlDB();

            //组合查询POS_SHOPSELL的已经的参数
            string strSellCondition = "";
            SqlCeParameter[] paramSell = ConditionHelper.GetParameters(condition, out strSellCondition);
            // The filter text is written after 'POS_SHOPSELL.', so its first column takes that
            // prefix. If the text contains 'a.', the sale flag test is qualified with the table
            // name; otherwise it is left bare.
            if (strSellCondition.Contains("a."))
            {
                strSellCondition+=" and POS_SHOPSELL.SALEFLAG>=0";
            }
            else
            {
                strSellCondition += " and SALEFLAG>=0";
            }
            
            // Derived table b lists each distinct posshophrl style number cut before its first
            // '.', so 'AB12.3' gives 'AB12' and 'AB12' stays whole. The left join keeps every sale
            // row whether or not it matches.
            string strSql = string.Format(@"select * from POS_SHOPSELL 
                left join 
                (select distinct substring(styleno,1,
	                (case when charindex('.',styleno)<=0 then len(styleno)
	                 else charindex('.',styleno)-1
	                end)  )   as prestyleno  from posshophrl ) 
	             as b  on  POS_SHOPSELL.styleno=prestyleno
                where POS_SHOPSELL.lastupdatetime between ? and ? and POS_SHOPSELL.{0}  order by POS_SHOPSELL.styleno", strSellCondition);            

            // Two time slots plus one slot per filter parameter.
            int Sqlparamcount = (null != paramSell) ? (paramSell.Length + 2) : 2;
            SqlCeParameter[] Sqlparam = new SqlCeParameter[Sqlparamcount];
            // The time placeholders come before the filter in the where clause, so the times take
            // slots 0 and 1 and the filter parameters follow from slot 2.
            Sqlparam[0] = new SqlCeParameter("par1", startTime);

            Sqlparam[1] = new SqlCeParameter("par2", endTime);
            int indexParam = 1;
            if (null != paramSell)
            {
                for (int i = 0; i < paramSell.Length; i++)
                {
                    indexParam++;
                    Sqlparam[indexParam] = paramSell[i];
                }
            }
            ret = sqlDB.ExecQuerySql(strSql, Sqlparam, ref strOutput, bXmlFormat, this.bWithSchema);
            OutParameter = strOutput;
            return ret;
        }

        /// <summary>
        /// 取得分时品牌进出存报表
        /// </summary>
        /// <param name="startTime">起始时间</param>
        /// <param name="endTime">终止时间</param>
        /// <param name="condition">POS_SHOPSELL的的查询条件</param>
        /// <returns></returns>
        public bool GetStyleJxcReport(string startTime, string endTime, string condition)
        {
            bool ret = false;

            string strOutput = "";
            SqlDB sqlDB = new SqlDB();

            //组合查询POS_SHOPSELL的已经的参数
            string strSellCondition = "";
            string strSellCondition2 = "";
            SqlCeParameter[] paramSell = ConditionHelper.GetParameters(condition, out strSellCondition);
            // When no condition is given, only the sale flag filter applies, in both branches.
            if (string.IsNullOrEmpty(strSellCondition))
            {
                strSellCondition = " SALEFLAG>=0";
                strSellCondition2 = " SALEFLAG>=0";
            }
            else
            {
                // ' 1=1 and ' is removed from the first branch's filter and becomes a single space
                // in the second; both then get the sale flag test.
                strSellCondition = strSellCondition.Replace(" 1=1 and ", "");
                strSellCondition2 = strSellCondition.Replace(" 1=1 and ", " ");
                strSellCondition += " and SALEFLAG>=0";
                strSellCondition2 += " and SALEFLAG>=0";
            }
            
            // The first branch takes filtered rows outside the time range and the second takes all
            // filtered rows with no time test. Union merges them, drops duplicate rows and sorts
            // by style number.
            string strSql = string.Format(@"select * from POS_SHOPSELL where {0} and   not lastupdatetime between ? and ?
                union 
                select * from POS_SHOPSELL where {1}  
                order by styleno", strSellCondition, strSellCondition2);

            // The array holds the condition parameters, the 2 time parameters, and then the
            // condition parameters again for the second branch.
            int Sqlparamcount = (null != paramSell) ? (paramSell.Length * 2 + 2) : 2;
            SqlCeParameter[] Sqlparam = new SqlCeParameter[Sqlparamcount];
            int timeIndex = (null != paramSell) ? paramSell.Length : 0;
            Sqlparam[timeIndex] = new SqlCeParameter("par1", startTime);
            Sqlparam[timeIndex + 1] = new SqlCeParameter("par2", endTime);
            int indexParam = -1;
            if (null != paramSell)
            {
                for (int i = 0; i < paramSell.Length; i++)
                {
                    indexParam++;
                    Sqlparam[indexParam] = paramSell[i];
                    // The second copy of each filter parameter is a clone, so the array never
                    // holds the same parameter object twice. With 2 filter parameters there are 6
                    // slots: filter in 0-1, times in 2-3, clones in 4-5.
                    Sqlparam[indexParam + paramSell.Length + 2] = (SqlCeParameter)((ICloneable)paramSell[i]).Clone();
                }
            }
            ret = sqlDB.ExecQuerySql(strSql, Sqlparam, ref strOutput, bXmlFormat, this.bWithSchema);
            OutParameter = strOutput;
            return ret;
        }

        /// <summary>
        /// GetShopCounterMaoliSummary
        /// 柜台大类汇总表
        /// </summary>
        /// <param name="classify"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public bool GetShopCounterMaoliSummary(string classify, string startTime, string endTime, string groupby)
        {
            string strGroup = "";
            string strOrder = "";
            string strJoin = "";
            string strCondition = "";

            bool ret = false;
            string strOutput = "";
            string sql = "";
            
            // A ? for classify is added only when classify is given, and par3 is added below under
            // the same test, so the counts match.
            strCondition = @" and SHOPSELL.SALEFLAG>=0 "
                + (string.IsNullOrEmpty(classify) ? "" : @" and POSSHOPHRL.CLASSIFYNO=?");

            // groupby "2" groups by classification with a left join and sorted output. Any other
            // value groups by FILLER14 with a right join, which keeps POSSHOPHRL rows without
            // sales, and adds no order.
            if (groupby == "2")
            {
                strGroup = "CLASSIFYNO,CLASSIFYNAME,";
                strOrder = @" order by CLASSIFYNO";
                strJoin = " left";

            }
            else
            {
                strGroup = "FILLER14,";

                strJoin = " right";
            }
            // Each group string ends in a comma, so it can sit before the sums in select and
            // before '()' in group by. rrevenue is quantity times price, and RNPREVENUE takes
            // AGIO, HUIFEE and JIFENDIKOUAMT off the price before multiplying.
            sql = string.Format(
                @" select {0} 
                        sum(QTY)   as  QTY
                        ,sum(QTY*price)   as  rrevenue
                        ,SUM(QTY*(PRICE-AGIO-HUIFEE - JIFENDIKOUAMT))  AS RNPREVENUE
                       from POS_SHOPSELL   SHOPSELL
                       {1} join POSSHOPHRL on SHOPSELL.STYLENO= POSSHOPHRL.STYLENO collate Chinese_PRC_CI_AS
                       where SELLDATE between ? and ? 
                       {2}
                       group by {0} () {3}"
                       , strGroup, strJoin, strCondition, strOrder);

            SqlDB sqlDB = new SqlDB();
            List<SqlCeParameter> paramList = new List<SqlCeParameter>
            { 
                new SqlCeParameter("par1",  startTime)
                , new SqlCeParameter("par2",  endTime)
            };
            // Added after the two dates because the classify ? follows the date range in the SQL.
            if (!string.IsNullOrEmpty(classify))
            {
                paramList.Add(new SqlCeParameter("par3", classify));
            }
            SqlCeParameter[] param = paramList.ToArray();
            ret = sqlDB.ExecQuerySql(sql, param, ref strOutput, bXmlFormat, this.bWithSchema);
            OutParameter = strOutput;
            return ret;
        }


        /// <summary>
        /// GetBrandSummary
        /// 品牌大类汇总表
        /// </summary>
        /// <param name="shopcode"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public bool GetBrandSummary(string shopcode, string startTime, string endTime)
        {
            bool ret = false;
            string strOutput = "select 0 as a ";
            // A null or empty shopcode is sent as an empty string, so the shop filter then
            // compares SHOPCODE with ''.
            string strShopCode = string.IsNullOrEmpty(shopcode) ? "" : string.Format(@"{0}", shopcode);
            // Only POSSHOPHRL rows with FILLER4=0 count, and the query has no group by, so it
            // returns one row of totals.
            string strCondition = " and POSSHOPHRL.FILLER4=0"
                + @" and (POSSHOPHRL.SHOPCODE=? )";
            string sql = string.Format(@" select 
                        sum(QTY)   as  QTY
                        ,sum(QTY*price)   as  rrevenue
                        ,SUM(QTY*(PRICE-AGIO-HUIFEE - JIFENDIKOUAMT))  AS RNPREVENUE
                       from POS_SHOPSELL SHOPSELL
                       right join POSSHOPHRL on SHOPSELL.STYLENO=POSSHOPHRL.STYLENO collate Chinese_PRC_CI_AS
                       where SELLDATE between ? and ? 
                        and SALEFLAG>=0
                        {0}", strCondition);

            SqlDB sqlDB = new SqlDB();
            // The order follows the SQL: the two date bounds first, then the shop code.
            SqlCeParameter[] param = new SqlCeParameter[]
            { 
                new SqlCeParameter("par1",  startTime)
                , new SqlCeParameter("par2",  endTime)
                , new SqlCeParameter("par3",  strShopCode)
            };

            ret = sqlDB.ExecQuerySql(sql, param, ref strOutput, bXmlFormat, this.bWithSchema);
            OutParameter = strOutput;
            return ret;
        }

        /// <summary>
        /// GetSaleCompare
        /// 销售对比表
        /// </summary>
        /// <param name="shopcode"></param>
        /// <param name="groupType"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <param name="lasttartTime"></param>
        /// <param name="lastendTime"></param>
        /// <returns></returns>
        public bool GetSaleCompare(string shopcode, string groupType, string startTime, string endTime, string lasttartTime, string lastendTime)
        {
            string strGroup = "";
            string strOrder = "";
            string strJoin = "";
            string strJoin2 = "";
            string strCondition = "";

            bool ret = false;

            string strOutput = "";
            string sql = "";
            // The sale flag test opens the where clause, and the shop filter placed at {6} follows
            // it with 'and'.
            string sqlCondition = string.Format(@" where SALEFLAG>=0 ");
            // "1" groups by FILLER14 and FILLER15, sorted by the last two and then the first six
            // characters of FILLER15. "2" groups by classification. Any other value groups by
            // FILLER14 with a right join and no order.
            switch (groupType)
            {
                case "1":
                    {
                        strGroup = "FILLER14,FILLER15,";
                        strOrder = " order by right(FILLER15,2),left(FILLER15,6)";
                        strJoin = " left join ";
                        break;
                    }
                case "2":
                    {
                        strGroup = "CLASSIFYNO,CLASSIFYNAME,";
                        strOrder = " order by CLASSIFYNO";
                        strJoin = " left join ";
                        break;
                    }
                default:
                    {
                        strGroup = "FILLER14,";
                        strJoin = " right join ";
                        break;
                    }
            }
            // The shop code is written into the SQL text with each ' doubled; a null or empty
            // shopcode gives SHOPCODE=''.
            strCondition = " and POSSHOPHRL.FILLER4=0"
                + string.Format(@" and (POSSHOPHRL.SHOPCODE='{0}' )", string.IsNullOrEmpty(shopcode) ? "" : string.Format("{0}", shopcode.Replace("'", "''")))
                ;
            strJoin2 = strJoin;
            // The inner query tags each row's SELLDATE with this period's start or last period's
            // start, or NULL if the row falls in neither range. Pivot then turns those two tag
            // values into the LY and TY columns. Pivot column names must be literal, so both
            // starts are also written as bracketed names with ']' doubled, and they must equal the
            // parameter values exactly. Totals of zero become NULL.
            sql = string.Format(
    @"select {0} 
                        (case when sum(LYQTY)=0 then null else sum(LYQTY) end)   as  LYQTY
                        ,(case when sum(LYrrevenue)=0 then null else sum(LYrrevenue) end)   as  LYrrevenue
                        ,(case when SUM(LYNPREVENUE)=0 then null else SUM(LYNPREVENUE) end) AS LYNPREVENUE
                        ,(case when sum(TYQTY)=0 then null else sum(TYQTY) end)   as  TYQTY
                        ,(case when sum(TYrrevenue)=0 then null else sum(TYrrevenue) end)   as  TYrrevenue
                        ,(case when SUM(TYNPREVENUE)=0 then null else SUM(TYNPREVENUE) end) AS TYNPREVENUE
                        from 
                        (
                        select {0} 
                        sum(QTY) QTY
                        ,sum(QTY*price)   as  rrevenue
                        ,SUM(QTY*(PRICE-AGIO-HUIFEE - JIFENDIKOUAMT))  AS RNPREVENUE
                        ,(case when SELLDATE between ? and ? then ? when SELLDATE between ? and ? then ? end) as SELLDATE
                        from POS_SHOPSELL SHOPSELL
                        {1} POSSHOPHRL on SHOPSELL.STYLENO=POSSHOPHRL.STYLENO collate Chinese_PRC_CI_AS
                        {2}
                        {6}
                        group by {0} SELLDATE
                        ) TZ

                        pivot
                        (
                        sum(qty) as  QTY
                        ,sum(rrevenue) as rrevenue
                        ,SUM(RNPREVENUE) AS RNPREVENUE

                        FOR        SELLDATE
                        IN 
                        ([{3}] as ""LY"",[{4}] as ""TY""
                        )
                        )tz                       

                        group by 
                        {0} ()
 {5}", strGroup, strJoin2, sqlCondition, (lasttartTime ?? "").Replace("]", "]]"), (startTime ?? "").Replace("]", "]]"), strOrder, strCondition);

            SqlDB sqlDB = new SqlDB();
            // Six parameters are passed in this fixed order. Placeholder positions in the SQL
            // must match it if the query is edited.
            SqlCeParameter[] param = new SqlCeParameter[]
            { 
                new SqlCeParameter("par1",  startTime)
                , new SqlCeParameter("par2",  endTime)
                , new SqlCeParameter("par3",  startTime)
                , new SqlCeParameter("par4",  lasttartTime)
                , new SqlCeParameter("par5",  lastendTime)
                , new SqlCeParameter("par6",  lasttartTime)
            };
            ret = sqlDB.ExecQuerySql(sql, param, ref strOutput, bXmlFormat, this.bWithSchema);
            OutParameter = strOutput;
            return ret;
        }

        /// <summary>
        /// GetSaleAnalysis
        /// 销售分析表
        /// </summary>
        /// <param name="groupType"></param>
        /// <param name="condition"></param>
        /// <param name="startValue"></param>
        /// <param name="splitvalue"></param>
        /// <param name="splitnum"></param>
        /// <returns></returns>
        public bool GetSaleAnalysis(string groupType, string condition, string startValue, string splitvalue, string splitnum)
        {
            bool ret = false;
            string strOutput = "";

            string strSellCondition = "";
            // Only a non-empty filter is changed, with its ' 1=1 and ' replaced by the FILLER4
            // test.
            SqlCeParameter[] paramSell = ConditionHelper.GetParameters(condition, out strSellCondition);
            if (!string.IsNullOrEmpty(strSellCondition))
            {
                strSellCondition = strSellCondition.Replace(" 1=1 and ", " POSSHOPHRL.FILLER4=0 and ");
            }
            string strGroup = "";
            if (groupType.Equals("0"))
            {
                // Totals per style, colour and stock, with all POSSHOPHRL rows kept by the right
                // join. The filter text is placed right after 'having min(POSSHOPHRL.STYLENO)='
                // and completes that comparison.
                strGroup = string.Format(@" select 
                    POSSHOPHRL.STYLENO
                    , POSSHOPHRL.KCQTY
                    , POSSHOPHRL.STYLENAME
                    , POSSHOPHRL.COLORNAME
                    , POSSHOPHRL.EAN13
                    ,SHOPSELL.STYLENO as 销售款号
                    , sum(SHOPSELL.QTY)   as  销售数量
                    , sum(SHOPSELL.QTY*SHOPSELL.price)   as  零售金额
                    , SUM(SHOPSELL.QTY*(SHOPSELL.PRICE-SHOPSELL.AGIO-SHOPSELL.HUIFEE - SHOPSELL.JIFENDIKOUAMT))  AS 营业额
                    from POS_SHOPSELL SHOPSELL
                    right join POSSHOPHRL on SHOPSELL.STYLENO=POSSHOPHRL.STYLENO collate Chinese_PRC_CI_AS
                    where SALEFLAG>=0 and POSSHOPHRL.FILLER4=0
                    group by POSSHOPHRL.STYLENO,POSSHOPHRL.COLORNAME,POSSHOPHRL.KCQTY
                    ,POSSHOPHRL.STYLENAME,SHOPSELL.STYLENO,POSSHOPHRL.EAN13,SHOPSELL.CHENGBEN
                    having min(POSSHOPHRL.STYLENO)={0}",
                    strSellCondition);
            }
            if (groupType.Equals("1"))
            {
                // Types "1" and "2" build the same classification totals and differ only in join
                // type: left here, keeping sale rows, and right below, keeping POSSHOPHRL rows.
                strGroup = string.Format(@" select 
                    POSSHOPHRL.CLASSIFYNO
                    ,POSSHOPHRL.CLASSIFYNAME
                    , sum(SHOPSELL.QTY)   as  销售数量
                    , sum(SHOPSELL.QTY*SHOPSELL.price)   as  零售金额
                    , SUM(SHOPSELL.QTY*(SHOPSELL.PRICE-SHOPSELL.AGIO-SHOPSELL.HUIFEE - SHOPSELL.JIFENDIKOUAMT))  AS 营业额
                    from POS_SHOPSELL SHOPSELL
                    left join POSSHOPHRL on SHOPSELL.STYLENO=POSSHOPHRL.STYLENO collate Chinese_PRC_CI_AS
                    where SALEFLAG>=0 and POSSHOPHRL.FILLER4=0
                    group by POSSHOPHRL.CLASSIFYNO,POSSHOPHRL.CLASSIFYNAME
                    having min(POSSHOPHRL.CLASSIFYNO)={0}",
                    strSellCondition);
            }
            if (groupType.Equals("2"))
            {
                strGroup = string.Format(@" select 
                    POSSHOPHRL.CLASSIFYNO
                    ,POSSHOPHRL.CLASSIFYNAME
                    , sum(SHOPSELL.QTY)   as  销售数量
                    , sum(SHOPSELL.QTY*SHOPSELL.price)   as  零售金额
                    , SUM(SHOPSELL.QTY*(SHOPSELL.PRICE-SHOPSELL.AGIO-SHOPSELL.HUIFEE - SHOPSELL.JIFENDIKOUAMT))  AS 营业额
                    from POS_SHOPSELL SHOPSELL
                    right join POSSHOPHRL on SHOPSELL.STYLENO=POSSHOPHRL.STYLENO collate Chinese_PRC_CI_AS
                    where SALEFLAG>=0 and POSSHOPHRL.FILLER4=0
                    group by POSSHOPHRL.CLASSIFYNO,POSSHOPHRL.CLASSIFYNAME
                    having min(POSSHOPHRL.CLASSIFYNO)={0}",
                    strSellCondition);
            }
            // Types other than "1" and "2" wrap the base query in value bands over one column. For
            // "0" rows with no sales quantity are also dropped.
            if (!groupType.Equals("1") && !groupType.Equals("2"))
            {
                string strBase = strGroup;
                // Band start, step and count are converted from text here.
                double startAmount = Utility.StringConvert.str2double2(startValue);
                double everyAmount = Utility.StringConvert.str2double2(splitvalue);
                int countAmount = Utility.StringConvert.str2int32(splitnum);
                // The band column is 销售数量 for "0" and 营业额 for other types that reach this point.
                string strFillterType = groupType.Equals("0") ? "销售数量" : (groupType.Equals("1") ? "额" : "营业额");
                string strfill2 = "";
                if (groupType == "0")
                {
                    strfill2 = " and 销售数量 is not null";
                }
                // A start of 0 is written as a literal 0 because the "#.##" format renders zero as
                // empty text.
                if (startAmount.Equals(0))
                {
                    strGroup = string.Format(@"select distinct * from
                            ({0}) tt
                            where {1}<=0 {2}"
                        , strBase, strFillterType, strfill2);
                }
                else
                {
                    strGroup = string.Format(@"select distinct * from
                            ({0}) tt where {1}<={2} {3}"
                    , strBase, strFillterType, startAmount.ToString("#.##"), strfill2);
                }

                // Each pass adds a band from the running lower bound up to, but not including,
                // that bound plus the step, and a last branch takes everything above the final
                // bound. With start 100, step 50 and count 2 the bands are <=100, 100 to under
                // 150, 150 to under 200, and >200.
                double mismatch = startAmount;
                for (int i = 1; i <= countAmount; i++)
                {
                    double cAmount = mismatch + everyAmount;
                    if (!string.IsNullOrEmpty(strGroup))
                    {
                        strGroup += " union \r\n";
                    }

                    // Bounds pass through "#.##", so 2.5 stays "2.5" and 3.456 becomes "3.46".
                    strGroup += string.Format(@"select distinct * from
                            ({0}) tt where
                            {1} >='{2}' and {1}<'{3}' {4}", strBase, strFillterType, mismatch.ToString("#.##"), cAmount.ToString("#.##"), strfill2);


                    mismatch = cAmount;
                }
                if (!string.IsNullOrEmpty(strGroup))
                {
                    strGroup += " union \r\n";
                }
                strGroup += string.Format(@"select distinct * from
                            ({0}) tt where
                            {1} >'{2}' {3}", strBase, strFillterType, mismatch.ToString("#.##"), strfill2);
                // strBase appears once in every branch, so its parameters are repeated per branch.
                if (null != paramSell)
                {
                    // There is one branch per band plus the first and last branches, and Max makes
                    // a negative count add no bands. A count of 2 gives 4 branches, so 3 filter
                    // parameters become 12: the first set original, the rest clones.
                    int branchCount = Math.Max(countAmount, 0) + 2;
                    List<SqlCeParameter> repeated = new List<SqlCeParameter>();
                    for (int b = 0; b < branchCount; b++)
                    {
                        foreach (SqlCeParameter p in paramSell)
                        {
                            repeated.Add(b == 0 ? p : (SqlCeParameter)((ICloneable)p).Clone());
                        }
                    }
                    paramSell = repeated.ToArray();
                }
            }
            SqlDB sqlDB = new SqlDB();
            // Types "1" and "2" pass the filter parameters as returned, since the filter appears
            // only once in their SQL.
            ret = sqlDB.ExecQuerySql(strGroup, paramSell, ref strOutput, bXmlFormat, this.bWithSchema);
            OutParameter = strOutput;
            return ret;
        }

        /// <summary>
        /// GetShopMonthAnalysis
        /// 月销售分析
        /// </summary>
        /// <param name="classify"></param>
        /// <param name="year"></param>
        /// <param name="groupType"></param>
        /// <returns></returns>
        public bool GetShopMonthAnalysis(string classify, string year, string groupType)
        {
            string strGroup = "";
            string strOrder = "";
            string strJoin = "";
            string strCondition = "";

            bool ret = false;

            string strOutput = "";
            string sql = "";

            // "1" groups and sorts by FILLER14 and FILLER15, "2" by classification, and any other
            // value by FILLER14 with a right join and no order.
            switch (groupType)
            {
                case "1":
                    {
                        strGroup = "FILLER14,FILLER15,";
                        strOrder = " order by FILLER14,FILLER15";
                        strJoin = " left join ";
                        break;
                    }
                case "2":
                    {
                        strGroup = "CLASSIFYNO,CLASSIFYNAME,";
                        strOrder = " order by classifyno";
                        strJoin = " left join ";
                        break;
                    }
                default:
                    {
                        strGroup = "FILLER14,";
                        strJoin = " right join ";
                        break;
                    }
            }
            // The year is parsed to an integer and turned back into text, and the following year
            // is taken too; both name the pivot columns and bound the date range.
            int nextyear = Utility.StringConvert.str2int32(year) + 1;
            string strYear = (nextyear - 1).ToString();

            // The classify prefix is matched with like, with each ' doubled because it is written
            // into the SQL text.
            strCondition = @" and SHOPSELL.SALEFLAG>=0 "
                            + (string.IsNullOrEmpty(classify) ? "" : string.Format(@" and POSSHOPHRL.CLASSIFYNO like '{0}%'", classify.Replace("'", "''")));

            // The date range compares strings from '{year}0101' to '{next}9999', which covers both
            // whole years. SELLDATE is cut by style 112 into varchar(6), year and month, so the
            // monthly pivot columns are filled; the yearly 合计 columns match no such value. Zero
            // sums become NULL.
            sql = string.Format(
@" select {0} 
                        (case when sum({2}年1月)=0 then null else sum({2}年1月) end)as 每月集中{2}年1月
                        ,(case when sum({2}年2月)=0 then null else sum({2}年2月) end)as 每月集中{2}年2月
                   ,(case when sum({2}年3月)=0 then null else sum({2}年3月) end)as 每月集中{2}年3月
                   ,(case when sum({2}年4月)=0 then null else sum({2}年4月) end)as 每月集中{2}年4月
                   ,(case when sum({2}年5月)=0 then null else sum({2}年5月) end)as 每月集中{2}年5月
                   ,(case when sum({2}年6月)=0 then null else sum({2}年6月) end)as 每月集中{2}年6月
                   ,(case when sum({2}年7月)=0 then null else sum({2}年7月) end)as 每月集中{2}年7月
                   ,(case when sum({2}年8月)=0 then null else sum({2}年8月) end)as 每月集中{2}年8月
                   ,(case when sum({2}年9月)=0 then null else sum({2}年9月) end)as 每月集中{2}年9月
                   ,(case when sum({2}年10月)=0 then null else sum({2}年10月) end)as 每月集中{2}年10月
                   ,(case when sum({2}年11月)=0 then null else sum({2}年11月) end)as 每月集中{2}年11月
                   ,(case when sum({2}年12月)=0 then null else sum({2}年12月) end)as 每月集中{2}年12月
                   ,(case when sum({2}年合计)=0 then null else sum({2}年合计) end)as 每月集中{2}年合计
                   ,(case when sum({3}年1月)=0 then null else sum({3}年1月) end)as 每月集中{3}年1月
                   ,(case when sum({3}年2月)=0 then null else sum({3}年2月) end)as 每月集中{3}年2月
                   ,(case when sum({3}年3月)=0 then null else sum({3}年3月) end)as 每月集中{3}年3月
                   ,(case when sum({3}年4月)=0 then null else sum({3}年4月) end)as 每月集中{3}年4月
                   ,(case when sum({3}年5月)=0 then null else sum({3}年5月) end)as 每月集中{3}年5月
                   ,(case when sum({3}年6月)=0 then null else sum({3}年6月) end)as 每月集中{3}年6月
                   ,(case when sum({3}年7月)=0 then null else sum({3}年7月) end)as 每月集中{3}年7月
                   ,(case when sum({3}年8月)=0 then null else sum({3}年8月) end)as 每月集中{3}年8月
                   ,(case when sum({3}年9月)=0 then null else sum({3}年9月) end)as 每月集中{3}年9月
                   ,(case when sum({3}年10月)=0 then null else sum({3}年10月) end)as 每月集中{3}年10月
                   ,(case when sum({3}年11月)=0 then null else sum({3}年11月) end)as 每月集中{3}年11月
                   ,(case when sum({3}年12月)=0 then null else sum({3}年12月) end)as 每月集中{3}年12月
                   ,(case when sum({3}年合计)=0 then null else sum({3}年合计) end)as 每月集中{3}年合计
                        from 
                        (
                        select {0} 
                        sum(QTY)   as  QTY
                       ,sum(QTY*price)   as  rrevenue
                       ,SUM(QTY*(PRICE-AGIO-HUIFEE - JIFENDIKOUAMT))  AS RNPREVENUE
                       ,sum(QTY) as QTY1
                       ,convert(varchar(6),SELLDATE,112) as selldate
                       from POS_SHOPSELL SHOPSELL
                       {1} posshophrl on SHOPSELL.STYLENO=POSSHOPHRL.STYLENO collate Chinese_PRC_CI_AS
                       where SELLDATE between '{2}0101' and '{3}9999' 
                       {4}
                       group by {0} left(SELLDATE,6)
                        ) TZ

                        pivot
                        (
                        sum(rrevenue) as  营收
                        ,sum(qty) as  销量
                        ,SUM(RNPREVENUE) AS 营业额
                        ,sum(qty1) as 销售数量
                        FOR        selldate
                        IN
                        ([{2}01]    as  '{2}年1月'
                        ,[{2}02]    as  '{2}年2月'
                        ,[{2}03]    as  '{2}年3月'
                        ,[{2}04]    as  '{2}年4月'
                        ,[{2}05]    as  '{2}年5月'
                        ,[{2}06]    as  '{2}年6月'
                        ,[{2}07]    as  '{2}年7月'
                        ,[{2}08]    as  '{2}年8月'
                        ,[{2}09]    as  '{2}年9月'
                        ,[{2}10]    as  '{2}年10月'
                        ,[{2}11]    as  '{2}年11月'
                        ,[{2}12]    as  '{2}年12月'
                        ,[{2}]    as  '{2}年合计'
                        ,[{3}01]    as  '{3}年1月'
                        ,[{3}02]    as  '{3}年2月'
                        ,[{3}03]    as  '{3}年3月'
                        ,[{3}04]    as  '{3}年4月'
                        ,[{3}05]    as  '{3}年5月'
                        ,[{3}06]    as  '{3}年6月'
                        ,[{3}07]    as  '{3}年7月'
                        ,[{3}08]    as  '{3}年8月'
                        ,[{3}09]    as  '{3}年9月'
                        ,[{3}10]    as  '{3}年10月'
                        ,[{3}11]    as  '{3}年11月'
                        ,[{3}12]    as  '{3}年12月'
                        ,[{3}]    as  '{3}年合计'

                        )
                        )tz                       

                        group by 
                        {0} ()
                        {5}", strGroup, strJoin, strYear, (nextyear.ToString()), strCondition, strOrder);
            SqlDB sqlDB = new SqlDB();

            // No parameters are passed, because year, classify and grouping are all written into
            // the SQL text.
            ret = sqlDB.ExecQuerySql(sql, null, ref strOutput, bXmlFormat, this.bWithSchema);
            OutParameter = strOutput;
            return ret;

        }
    }
}
