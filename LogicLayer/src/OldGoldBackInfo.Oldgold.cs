/*
 * Runs the read-only queries for old-gold recall, move details and stock views. Each public method
 * builds a SQL Server Compact statement, binds its values as SqlCeParameter objects, runs it on a
 * new SqlDB through ExecQuerySql (ExecQuerySql4BackupDb for the backup copy) and returns that
 * call's success flag. The text the query produces lands in OutParameter, which every method
 * overwrites, so a caller reads it before the next call on the same instance. Free-form conditions
 * are turned into a WHERE fragment plus parameters by ConditionHelper.GetParameters and appended
 * to the fixed statement.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Utility;
using Database;
using System.Data.SqlServerCe;
using SystemConfignamespace;
using RemoteClassAgent;

namespace LogicLayer
{
    public partial class OldGoldBackInfo : BussLogicBase
    {

        /// <summary>
        /// 查询商品汇总信息
        /// 回退汇总,注意，传入的参数condition中包含变量，不能直接将参数拼底条SQL语句中
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <returns></returns>
        public bool GetSummary(string condition)
        {
            // result stays false unless ExecQuerySql reports success. The statement pairs each
            // bck_principal row with move detail rows (subquery f, moves of type 3) on ware code,
            // counter, shop cost and receiving shop, so a principal row with no such move detail
            // is dropped by the inner join, as is one whose ware or shop has no bas_ware or
            // tc_dept row.
            bool result = false;
            // principalintegralweight is totalprincipal minus the ware's label weight, shown as
            // empty text when the difference reads 0 or 0.00 and given a leading 0 when its text
            // starts with a decimal point, so a difference written as .5 is shown as 0.5 and 12
            // minus 12 gives an empty value. The inner average gold price m is (sum of
            // totalpricecost minus sum of stonefees) divided by sum of pricecost, or 0 when
            // pricecost sums to 0.
            string strOutParameter = "";

            //查询回收汇总
            string sql = @"SELECT bp.warecode CODE,bp.counter,c1.name as countername,bp.goldcode,bg.name as goldname,bp.goldweight,bp.shopcost,
                                    bp.stonecode,bs.name as stonename,bp.stoneweight, b.labelweight as warelabelweight,
                                    bp.stylecode,be.name as stylename,bp.classcode,bc.name as classname,bp.principalmark,bp.totalassistgoldweight,
                                    bp.principalnum,bp.principalweight,bp.principalgoldweight,bp.principalpurity,bp.assistmark,bp.assistnum,bp.assistgoldweight,bp.basecost,bp.cost,
                                  case when charindex('.',(case when (bp.totalprincipal - b.labelweight)='0' then '' else (bp.totalprincipal - b.labelweight) end))=1 then '0'+(case when (bp.totalprincipal - b.labelweight)='0' 
		                             OR (bp.totalprincipal - b.labelweight)='0.00' then '' else (bp.totalprincipal - b.labelweight) end) 
                                     ELSE (case when (bp.totalprincipal - b.labelweight)='0' OR (bp.totalprincipal - b.labelweight)='0.00' then '' else (bp.totalprincipal - b.labelweight) end)  END  AS principalintegralweight,bp.stylecost as bstylecost,
                                    bp.averprice,bp.totalprincipal,bp.totalprice,bp.saleprice,bp.shopcode,bp.operid,bp.operdate,d.deptname as shopname,
                                    c1.name as countername,f.outcountername,f.outcountername,f.outwarename,f.outbillnum,f.outinnum,f.outgoldweight,
                                    f.outstoneweight,F.outprincipalgoldweight * F.outgoldprice AS outgoldcost,f.outstonecost,f.outassistgoldweight,f.outstylecost,
                                    f.outbasecost,f.outprincipalweight,f.outtotalprice,f.outwastage,f.outprincipalweight*10 as outprincipalpurity,f.warecode as outwarecode,
                                    f.innum,f.counter as outcounter,f.avgGoldPrice,f.goldcost as diffgoldcost,f.goldweight*f.goldprice as undo_goldcost,f.totalassistweight,bp.stonecost

                                    from bck_principal bp
                                    left join bck_counter c1 on bp.counter=c1.code
                                    left join bas_gold_base bg on bp.goldcode=bg.code
                                    left join bas_stone bs on bp.stonecode=bs.code
                                    left join bas_bep_base be on bp.stylecode=be.code
                                    left join bas_class bc on bp.classcode=bc.code
                                    inner join bas_ware b on bp.warecode=b.code
                                    inner join tc_dept d on bp.shopcode=d.deptcode
                                    inner join 
                                    (select sb.warecode,(case when ISNULL(SB.state,0)=1 then (case when  SUM(isnull(SB.goldcost,0)) <> 0 then SUM(isnull(SB.pricecost,0))* SUM(isnull(SB.shopcost,0)) / SUM(isnull(SB.goldcost,0)) else 0 end ) else 0 end) as goldcost,sb.counter,
                                      sb.madedate,ISNULL(sb.outwastage,0) as outwastage,ISNULL(sb.outindate,0) as outindate,sb.boundid as outbillnum,bm.moveouter,bm.moveinter,bm.moveinshop as outshopcode,bm.moveoutshop as inshopcode,sb.shopcost,
                                      bm.OUTconuter as outcounter,bm.inconuter as incounter,outc.name as outcountername,inc.name as incountername,ware.name as outwarename,
                                      sb.outprincipalgoldweight,sb.outnum as outprincipalnum ,sb.outgoldweight,sb.outstoneweight,sb.outprincipalweight,sb.outgoldprice,sb.outstonecost,sb.outstylecost,
                                      ISNULL(OUTBASECOST,0) as outbasecost,ISNULL(sb.outassistgoldweight,0) as outassistgoldweight,ISNULL(sb.outtotalprice,0) as outtotalprice,ISNULL(sb.outaverprice,0) as outaverprice,ISNULL(sb.outbasecost,0) as outgoldcost,ISNULL(outprincipalpurity,0) as outprincipalpurity, m.avgGoldPrice, sb.outnum as innum,sb.bnum,sb.outassistgoldcost,
                                      sb.stylecost ,
                                      ware.goldcost AS avgGoldPrice2,
                                      CASE WHEN ISNULL(SB.state,0)=1 THEN (ISNULL(sb.outgoldcost,0) + ISNULL(sb.outassistgoldcost,0)) - (sb.outgoldprice * (sb.outassistgoldweight+outprincipalgoldweight)) ELSE 0 END AS  diffgoldcost,
                                      ROUND(bm.totalassistweight/bm.totalnum,3) AS totalassistweight  
                                      from bck_movedetail sb
                                      INNER JOIN bck_move bm ON sb.boundid = bm.billnum
                                      inner join bck_counter outc on bm.OUTconuter=outc.code
                                      inner join bck_counter inc on bm.inconuter=inc.code
                                      inner join bas_ware ware on sb.warecode=ware.code 
                                      left join (select s.showroomcode, s.counter, s.warecode, 
                                    case when isnull(sum(s.pricecost),0) <> 0 then  ((sum(s.totalpricecost)-isnull(sum(s.stonefees),0))/ sum(s.pricecost)) else 0 end as avgGoldPrice 
                                     from bck_stock s where warecode={2} and counter={1} and showroomcode={0} 
                                       group by s.showroomcode, s.counter, s.warecode) m on(m.warecode = sb.warecode and m.counter = bm.OUTconuter and m.showroomcode = d.deptcode)
                                     where bm.moveouttype=3 {0}
                                    ) f on bp.warecode=f.warecode and bp.counter=f.counter and  bp.shopcost=f.shopcost and f.inshopcode=d.deptcode
                                   where 
                                   bp.goldweight <> 0 or principalweight <> 0 or assistgoldweight <> 0 or totalprincipal <> 0 ";

            //解析查询条件
            string strWhere = "";
            // GetParameters hands back the WHERE text through strWhere and the values that text
            // refers to as the returned parameter array, so the condition's values are bound
            // rather than spliced into the statement.
            SqlCeParameter[] parms = ConditionHelper.GetParameters(condition, out strWhere);
            // The fragment is appended directly after the fixed filter on non-zero weights and
            // totals; no separator is added here, unlike GetSynthesis, which swaps the fragment's
            // own WHERE for an AND.
            sql += strWhere;
            // A new SqlDB is made for each call; this method keeps no SqlDB between calls.
            SqlDB db = new SqlDB();


            // ExecQuerySql writes its output text into strOutParameter by ref and returns the
            // success flag, which becomes this method's result; the output shape follows the
            // bXmlFormat and bWithSchema settings passed to the constructor.
            result = db.ExecQuerySql(sql, parms, ref strOutParameter, bXmlFormat, bWithSchema);
            // Copied even when the query fails, so OutParameter always reflects this call and
            // never a previous one.
            OutParameter = strOutParameter;

            return result;

        }

        /// <summary>
        /// 查询商品汇总信息
        /// 回退明细
        /// </summary>
        /// <param name="billnum">单据编号</param>
        /// <returns></returns>
        public bool GetDetail(string billnum)
        {
            // Lists every ware of one move bill: bas_ware columns joined to the bck_movedetail
            // rows whose boundid equals the bill number, with many move-detail columns renamed
            // with an out prefix so the caller can tell them from the ware's own columns.
            bool result = false;
            string strOutParameter = "";

            // diffgoldcost is non-zero only when the ware state is 1: gold weight times goldprice
            // plus assist gold weight times goldprice2, minus principal gold weight times
            // outgoldprice plus out assist gold weight times outgoldprice2. Example: 10 g at 300
            // plus 2 g at 310 is 3620, 10 g at 280 plus 2 g at 290 is 3380, so diffgoldcost is
            // 240. A null or other state gives 0.
            string sql = @"select t.[warecode] as outwarecode,t.[counter] as outcounter,t.[showroomcode],t.[state],t.[manufactor],[madedate],[plate_code],[plate_num],[strholes],[castingcode],[castingnum],[othercost],[fitting_code],[re_gold_weight],[re_gold_num],[re_gold_cost],[re_stone_weight],[re_stone_num],[re_stone_cost],[goldlosscode],[goldlossnum],[rr_goldloss_num],[goldlossweight],[goldlossprice],[goldlosscost],[goldlosstitle],[goldlosscomment],[showroomlosscode],[showroomlossnum],[rr_showroomloss_num],[showroomlossweight],[showroomlossprice],[showroomlosscost],[showroomlosstitle],[showroomlosscomment],[gold_level],[gold_color],[sheet_body],[stone_grain],[fitting_king],[time_limit],[style_code],[birthstone],[otherparam],[hkgold_num],[hkcdgold_num],[hkcdgold_weight],[hkcdgold_price],[hkcdgold_cost],[hk_cost],[stylecost],[totalpricecost],[proc_code],[counter1],[goldloss_checkcode],[goldloss_check_num],[goldloss_check_weight],[goldloss_check_price],[goldloss_check_cost],[showroomloss_checkcode],[showroomloss_checknum],[showroomloss_checkweight],[showroomloss_checkprice],[showroomloss_checkcost],[op_shop],[op_counter],[op_oper],[op_date],[op_centre],[operid],[operdate],[ham_num],[ham_cost],[vipgold_num],[vipgold_weight],[vipstone_num],[vipstone_weight],[vipgold_base_cost],[vipgold_cost],[vipstone_cost],[vip_total_cost],[re_chase_id],[re_pur_time],[checkval],[sync],[othercost2],[othercost3],[vclinchpflgold],[vclinchpflnum],[vclinchpflstone],[res_weight],[bz_price],[store_code],[undo_counter],[undo_shop],[wt_code],[ymcostprice],[yfcostprice],[ysgoodscost],[de_set_num],[de_set_weight],[de_set_cost],[port_code],[gross_weight],[stone_cost],[f_cost],[de_labor_cost],[drf_code],[annex_num],[annex_cost],[synotsend],[annex_goldweight],[annex_stoneweight],[CN_id],[todolist],[protest],[phystate],[iscgsale],[bnum],[rnum],[showroomname],[istkfee],[ezn_comments],[de_bare_cost],[fittings_settime],[deptdest],[CN_flag],[fittings_comment],[fittings_cost],[foromcode],[foromclass],[worknump],[outfittingwastage],[shopcost],[totalpricecharge],[re_gold_cost2],[te_gold_cost],[cost] as outcost,[counter] as outcounter, [boundid] as outbillnum, me.goldweight as outgoldweight,[principalweight] as outprincipalweight,[outnum] as outprincipalnum,[outaverprice] as avgGoldPrice,[outtotalprice]  as outtotalprice,[pricecharge] as outpricecharge,[assistgoldweight] as outassistgoldweight,[selectedsaleprice] as outselectedsaleprice,[markflag] as outmarkflag,me.markcost as outmarkcost,[markscale] as outmarkscale,me.discount as outdiscount,[discountmoney] as outdiscountmoney,[boundflag] as outboundflag, [count] as outcount,[validdate] as outvaliddate,[validbegin] as outvalidbegin,[validend] as outvalidend,[boundid] as innum,me.boundloss as outboundloss,me.storageloss as outstorageloss,[operator] as outoperator,[status] as outstatus,[reserve] as outreserve,[mprice] AS outmprice,[mpango] as outmpango,[outtotalprincipal] AS outtotalprincipal,[outprincipalpurity]  AS outprincipalpurity,[outprincipalgoldweight] AS outprincipalgoldweight,[outgoldcost] AS outgoldcost,[special_order],[foraddcost],t.[metalweight],outcomment1,mprice as outmarkprice,metalweight as outmetalweight,t.metalpurity as outmetalpurity,t.goldcost as outunitcost,t.baseworkcost as outbaseworkcost,t.baseworkcost*t.vipconvert as outbaseworkcost2,CASE WHEN ISNULL(t.state,0)=1 THEN (isnull(me.goldweight,0)*t.goldprice) + (isnull(me.assistgoldweight,0)*t.goldprice2) - (isnull((isnull(me.principalgoldweight,0)*me.outgoldprice) + (isnull(me.outassistgoldweight,0)*me.outgoldprice2),0)) ELSE 0 END AS diffgoldcost
                            from bas_ware t
                            inner join bck_movedetail me on t.code=me.warecode
                                where boundid=@billnum";

            // The bill number is bound as @billnum, so it needs no quoting or escaping before
            // reaching the statement.
            SqlCeParameter[] paras = { new SqlCeParameter("@billnum", billnum) };

            SqlDB db = new SqlDB();
            result = db.ExecQuerySql(sql, paras, ref strOutParameter, bXmlFormat, bWithSchema);
            OutParameter = strOutParameter;
            return result;
        }

        /// <summary>
        /// 查询商品汇总信息
        /// 合并时查询使用
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <returns></returns>
        public bool GetSynthesis(string condition)
        {
            // Used when merging: like GetSummary it joins principal rows to move details, but only
            // on moves of type 1, and adds summary p of bck_stock rows per ware and counter; only
            // rows whose summed p.outnum is zero or more survive the final WHERE.
            bool result = false;
            // principalintegralweight here is totalprincipal itself, blank for 0 or 0.00 and with
            // a leading 0 added before a bare decimal point; outprincipalpurity is
            // outprincipalgoldweight divided by outtotalprincipal times 1000, or 0 when the total
            // is 0. Example: 7.5 / 10 * 1000 gives 750.
            string strOutParameter = "";

            //查询回收汇总
            string sql = @"SELECT bp.warecode CODE,bp.counter,c1.name as countername,bp.goldcode,bg.name as goldname,bp.goldweight,bp.shopcost,
                                    bp.stonecode,bs.name as stonename,bp.stoneweight,bp.stylecode,be.name as stylename,bp.classcode,bc.name as classname,bp.principalmark,
                                    bp.principalnum,bp.principalweight,bp.principalgoldweight,bp.principalpurity,bp.assistmark,bp.assistnum,bp.assistgoldweight,bp.basecost,bp.cost,bp.stylecost,bp.stonecost,
                                  case when charindex('.',(case when bp.totalprincipal='0' then '' else bp.totalprincipal end))=1 then '0'+(case when bp.totalprincipal='0' OR bp.totalprincipal='0.00' then '' else bp.totalprincipal end) 
                                     ELSE (case when bp.totalprincipal='0' OR bp.totalprincipal='0.00' then '' else bp.totalprincipal end)  END  AS principalintegralweight,
                                    bp.averprice,bp.totalprincipal,bp.assistgoldweight,bp.totalprice,bp.saleprice,bp.shopcode,bp.operid,bp.operdate,d.deptname as shopname,f.outcountername,f.outwarename,f.outbillnum,p.goldweight as incomingweight,p.totalbackgoldweight as incomingprinciw,p.outtotalassistweight as incomingassistw
                                    from bck_principal bp
                                    left join bck_counter c1 on bp.counter=c1.code
                                    left join bas_gold_base bg on bp.goldcode=bg.code
                                    left join bas_stone bs on bp.stonecode=bs.code
                                    left join bas_bep_base be on bp.stylecode=be.code
                                    left join bas_class bc on bp.classcode=bc.code
                                    inner join bas_ware b on bp.warecode=b.code
                                    inner join tc_dept d on bp.shopcode=d.deptcode
                                    inner join 
                                    (
                                    select sb.warecode,sb.counter,sb.madedate,sb.boundid as outbillnum,bm.moveouter,bm.moveinter,bm.moveinshop as outshopcode,bm.moveoutshop as inshopcode,sb.shopcost,
                                    bm.OUTconuter as outcounter,bm.inconuter as incounter,outc.name as outcountername,inc.name as incountername,ware.name as outwarename,
                                    sb.outprincipalgoldweight,sb.outprincipalweight,sb.outgoldprice,sb.stonepricecost as outstonecost,ISNULL(sb.outstylecost,0) as outstylecost,ISNULL(outaverprice,0) as outbasecost,ISNULL(sb.outassistgoldweight,0) as outassistgoldweight,ISNULL(sb.outtotalprice,0) as outtotalprice,ISNULL(sb.outaverprice,0) as outaverprice,ISNULL(sb.outgoldcost,0) as outgoldcost,ISNULL((case  when outtotalprincipal=0 then 0 else outprincipalgoldweight/outtotalprincipal*1000 end),0) as outprincipalpurity
                                    from bck_movedetail sb
                                    INNER JOIN bck_move bm ON sb.boundid = bm.billnum
                                    inner join bck_counter outc on bm.OUTconuter=outc.code
                                    inner join bck_counter inc on bm.inconuter=inc.code
                                    inner join bas_ware ware on sb.warecode=ware.code
                                    where bm.moveouttype=1 
                                    ) f on bp.warecode=f.warecode and bp.counter=f.counter and  bp.shopcost=f.shopcost and f.inshopcode=d.deptcode
                                    inner join (
                                                select bs.warecode,bs.counter as counter,sum(isnull(s.outnum,0)) as outnum,sum(isnull(outtotalassistweight,0)) as outtotalassistweight,outbasecost as totalbackgoldcost,sum(isnull(s.goldweight,0)) as goldweight,outgoldcost as totalbackgoldweight from bck_stock bs left join (
                                                select msd.showroomcode,msd.warecode,sum(msd.goldweight-sd.goldweight) as goldweight,sum(isnull(msd.insertnumber,0)) as outnum,msd.outtotalassistweight,
                                                msd.makedate,msd.outbasecost,sum(outgoldcost) as outgoldcost from bck_bill  b left join 
                                                (select bk_b.billnum from bck_inventory bk_b 
                                                inner join bck_indetailorder bk_i on bk_b.billnum=bk_i.orderbillnum 
                                                where bk_i.auditstate<>2)
                                                 m on 1=1 left join  
                                                (select s1.outtotalassistweight,s1.warecode,s1.showroomcode,s1.makedate,illnum,s1.operid,sum(ISNULL(s1.outnumber,0)) as insertnumber,sum(ISNULL(s1.insertnumber,0)) as outnumber,s1.counter,s1.inweight as goldweight,s1.outbasecost,s1.outgoldcost from bck_stock s1 where type=1) 
                                                msd on m.billnum=msd.illnum 
                                                left join 
                                                (select s1.warecode,s1.showroomcode,s1.makedate,illnum,s1.operid,sum(ISNULL(s1.insertnumber,0)) as insertnumber,sum(ISNULL(s1.outnumber,0)) as outnumber,s1.counter,s1.inweight as goldweight from bck_stock s1 where type=1) 
                                                sd on b.billnum=sd.illnum group by msd.warecode,msd.showroomcode,msd.makedate,msd.outbasecost,msd.outtotalassistweight,illnum,msd.operid,msd.counter,msd.outgoldcost
                                                ) s on bs.warecode=s.warecode and bs.counter=s.counter 
                                                group by bs.warecode,bs.counter,outtotalassistweight,outbasecost,outgoldcost
                                    ) p on p.warecode=bp.warecode and p.counter=bp.counter
                                   where p.outnum>=0 ";

            //解析查询条件
            string strWhere = "";
            // The parsed fragment cannot be appended as it is, because the fixed statement already
            // ends in its own WHERE clause.
            SqlCeParameter[] parms = ConditionHelper.GetParameters(condition, out strWhere);
            // The condition follows the WHERE above, joined by AND in place of its own WHERE.
            sql += string.IsNullOrEmpty(strWhere) ? "" : ConditionHelper.AndString + strWhere.Substring(ConditionHelper.WhereString.Length);
            SqlDB db = new SqlDB();

            result = db.ExecQuerySql(sql, parms, ref strOutParameter, bXmlFormat, bWithSchema);
            OutParameter = strOutParameter;

            return result;

        }

        /// <summary>
        /// 查询商品销售情况
        /// </summary>
        /// <param name="warecode">商品代码</param>
        /// <param name="shopcode">金店代码</param>
        /// <returns></returns>
        public bool GetOldInfoByCode(string warecode, string shopcode)
        {
            // Looks up the view v_oldgoldstock for a scanned code: the whole code is compared
            // against counter and its two split parts against cj and si, optionally narrowed to
            // one shop through ti.
            bool result = false;
            string strOutParameter = "";

            string sqlWhere = "";
            string incounterCode = string.Empty;
            string searchCode = string.Empty;
            // ExtraNum fills incounterCode and searchCode from the code by ref; a negative return
            // is treated as failure and triggers the shop-prefix fallback below.
            int ierr = Utility.StringDealer.ExtraNum(warecode, ref incounterCode, ref searchCode);
            // Fallback: when the code starts with the configured shop code, that prefix becomes
            // searchCode and the remainder incounterCode. Example: shop code 01 and code 01778
            // give 01 and 778. The length check keeps Substring from throwing on codes shorter
            // than the shop code; when the prefix does not match, whatever ExtraNum left stays in
            // place.
            if (ierr < 0 && warecode.Length >= SystemConfig.shopcode.Length)
            {
                if (warecode.Substring(0, SystemConfig.shopcode.Length) == SystemConfig.shopcode)
                {
                    searchCode = SystemConfig.shopcode;
                    incounterCode = warecode.Substring(SystemConfig.shopcode.Length);
                }
            }

            // A list is used because the parameter count is three or four, depending on whether a
            // shop code is given.
            List<SqlCeParameter> paras = new List<SqlCeParameter>();
            sqlWhere = @"where counter=@warecode and cj=@cj and si=@si";
            paras.Add(new SqlCeParameter("@warecode", warecode));
            // The ?? operator binds empty text if ExtraNum left a split part null, so the
            // parameter always has a value.
            paras.Add(new SqlCeParameter("@cj", searchCode ?? ""));
            paras.Add(new SqlCeParameter("@si", incounterCode ?? ""));
            // A null or empty shopcode leaves out both the ti filter and its parameter, so
            // placeholders and parameters stay matched.
            if (!string.IsNullOrEmpty(shopcode))
            {
                sqlWhere = sqlWhere + @" and ti=@ti";
                paras.Add(new SqlCeParameter("@ti", shopcode));
            }

            // Only the literal filter text is formatted into the statement; every value stays a
            // bound parameter.
            string strSql = string.Format(@"SELECT * FROM v_oldgoldstock {0}", sqlWhere);

            SqlDB db = new SqlDB();


            result = db.ExecQuerySql(strSql, paras.ToArray(), ref strOutParameter, bXmlFormat, bWithSchema);
            OutParameter = strOutParameter;
            return result;
        }

        /// <summary>
        /// 查询当前的收旧库存
        /// </summary>
        /// <param name="condition">条件参数</param>
        /// <returns></returns>
        public bool GetCurrentKcDetail(string condition)
        {
            // Lists current old-gold stock from moves of type 1 with a non-negative out number,
            // joined to principal rows by counter and ware, plus a per ware and counter average
            // gold price and a gold price difference.
            bool result = false;
            string strOutParameter = "";

            // The caller's condition names columns without an alias, but the outer query only
            // exposes f and bkr. The Contains checks merely skip the Regex work when a name cannot
            // occur; both they and Regex are case-sensitive here, so Warecode or Counter is left
            // as written.
            if (!string.IsNullOrEmpty(condition))
            {
                // Only the bare names are qualified, with the outer query's alias f.
                if (condition.Contains("warecode"))
                {
                    // Example: warecode=@w and sb.warecode=@x becomes f.warecode=@w and
                    // sb.warecode=@x. The look-behind skips a name after a dot or a word
                    // character, such as outwarecode, and \b skips longer names such as warecodes.
                    condition = Regex.Replace(condition, @"(?<![\w.])warecode\b", "f.warecode");
                }
                if (condition.Contains("counter"))
                {
                    // Example: counter=@c and outcounter=@o becomes f.counter=@c and
                    // outcounter=@o, for the same look-behind and word-boundary reasons as the
                    // ware code rewrite above.
                    condition = Regex.Replace(condition, @"(?<![\w.])counter\b", "f.counter");
                }
            }
            // diffgoldcost when f.previousstate is 1: gold price times outprincipalgoldweight,
            // plus outassistgoldweight times outgoldprice2, minus principalgoldweight times
            // ingoldprice2, minus outstylecost times ingoldprice2; otherwise 0. The gold price is
            // bkr.avgGoldPrice, or f.outgoldprice when no bck_stock rows matched; a matched
            // average of 0 stays 0. Example: 300 * 10 + 1 * 310 - 10 * 290 - 0 gives 410.
            string sql = @"select f.*, bkr.avgGoldPrice, 
                                        case when ISNULL(f.previousstate,0)=1 then ISNULL(bkr.avgGoldPrice, f.outgoldprice)
                                        *f.outprincipalgoldweight + f.outassistgoldweight * f.outgoldprice2 - (isnull(f.principalgoldweight,0)*isnull(f.ingoldprice2,0)) - (isnull(f.outstylecost,0)*isnull(f.ingoldprice2,0)) else 0 end as diffgoldcost from 
                                        (SELECT FA.*,c.goldcost AS gprice,ISNULL(sb.stonecost,0) as outstonecost
                                        FROM bck_principal bp
                                        inner join
                                        (select sb.warecode,sb.counter,sb.madedate,sb.boundid as outbillnum, bm.OUTconuter as outcounter,
                                        outc.name as outcountername,ware.goldcost,ware.name as outwarename,bm.goldcost as goldprice,
                                        sb.outprincipalgoldweight,sb.outnum as outprincipalnum ,sb.outgoldweight,sb.outstoneweight,sb.outprincipalweight,sb.outgoldprice,sb.outstylecost,
                                        ISNULL(OUTBASECOST,0) as outbasecost,sb.calc_flag_s,isnull(sb.outstylecost,0) as outstylecost,isnull(sb.stylecost,0) as stylecost, 
                                        sb.outstonegoldprice,sb.stonegoldprice,sb.stonePriceCost as outstonepricecost,sb.ingoldprice2,sb.outgoldprice2,
                                        ISNULL(sb.outassistgoldweight,0) as outassistgoldweight,ISNULL(sb.outtotalprice,0) as outtotalprice,ISNULL(sb.outaverprice,0) as outaverprice,ISNULL(sb.outgoldcost,0) as outgoldcost,ISNULL(outprincipalpurity,0) as outprincipalpurity from bck_movedetail sb
                                        inner join bck_move bm on sb.boundid=bm.billnum
                                        inner join bck_counter outc on bm.OUTconuter=outc.code
                                        inner join bck_counter inc on bm.inconuter=inc.code
                                        inner join bas_ware ware on sb.warecode=ware.code
                                        where bm.moveouttype=1 and sb.outnum>=0
                                        ) FA on bp.counter=FA.counter and bp.warecode=FA.warecode
                                        LEFT JOIN bas_ware c ON bp.warecode = c.code
                                        left join bck_stone sb on FA.bnum=sb.outboundid and FA.outcounter=sb.outcounter and sb.outnum  >0 where 1=1
                                    ) f left join  (select s.warecode, s.counter,
                                        case when isnull(sum(s.pricecost),0)<>0 then  ((sum(s.totalpricecost)-isnull(sum(s.stonefees),0))/ sum(s.pricecost)) else 0 end as avgGoldPrice 
                                        from bck_stock s group by s.warecode,s.counter) bkr on (bkr.warecode=f.warecode and bkr.counter = f.counter)";

            string whereSql = "";
            // Parsing runs on the rewritten condition, so the fragment and its parameters already
            // refer to f columns.
            SqlCeParameter[] parms = ConditionHelper.GetParameters(condition, out whereSql);
            // A condition containing sb.boundflag is appended exactly as parsed; any other
            // non-empty condition, and an empty one, goes through AdditionSql, which gets the
            // statement by ref, the fragment and " 1=1 " as default text.
            if (!string.IsNullOrEmpty(condition))
            {
                if (!condition.Contains("sb.boundflag"))
                {
                    ConditionHelper.AdditionSql(ref sql, whereSql, " 1=1 ");
                }
                else
                {
                    sql += whereSql;
                }
            }
            else
            {
                ConditionHelper.AdditionSql(ref sql, whereSql, " 1=1 ");
            }

            SqlDB db = new SqlDB();

            result = db.ExecQuerySql(sql, parms, ref strOutParameter, bXmlFormat, bWithSchema);
            OutParameter = strOutParameter;
            return result;
        }

        /// <summary>
        /// 旧金商品信息
        /// </summary>
        /// <returns></returns>
        public bool GetOldDetailInfo(string warecode)
        {

            bool result = false;
            string strOutParameter = "";
            string strSql = string.Format(@"SELECT * from v_oldgoldstock_detaillist where counter={0} and metalpurity={1} and metalweight={2} and metalprice={3} and madedate={4} and gold_shopcode={5}", 3, 1, 5, 2, 6, 4);
               
            SqlCeParameter[] paras = new SqlCeParameter[1];
            paras[0] = new SqlCeParameter("@warecode", warecode);

            SqlDB db = new SqlDB();


            // Runs on the main database with the instance's format settings;
            // GetOldDetailInfo4Backup sends the same statement text to the backup database
            // instead.
            result = db.ExecQuerySql(strSql, paras, ref strOutParameter, bXmlFormat, bWithSchema);

            OutParameter = strOutParameter;
            return result;
        }

        /// <summary>
        /// 获取备份数据库里的旧金信息,金料底库+常规款+镶嵌类)
        /// </summary>
        /// <returns></returns>
        public bool GetOldDetailInfo4Backup(string warecode)
        {

            bool result = false;
            string strOutParameter = "";
            string strSql = string.Format(@"SELECT * from v_oldgoldstock_detaillist where counter={0} and metalpurity={1} and metalweight={2} and metalprice={3} and madedate={4} and gold_shopcode={5}", 3, 1, 5, 2, 6, 4);

            SqlCeParameter[] paras = new SqlCeParameter[1];
            paras[0] = new SqlCeParameter("@warecode", warecode);

            SqlDB db = new SqlDB();
            // ExecQuerySql4BackupDb reads the backup database and gets the fixed values true and
            // false where the other queries pass bXmlFormat and bWithSchema, so this output's
            // format does not follow the constructor arguments.
            result = db.ExecQuerySql4BackupDb(strSql, paras, ref strOutParameter, true, false);

            OutParameter = strOutParameter;
            return result;
        }
    }
}
