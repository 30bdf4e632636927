/*
 * Builds read-only SQL queries over inbound bill lines in WareInBillInfoSYSARIX and the price,
 * tax, delivery-way and ware tables joined to them, and runs each query through a new SqlDB.
 * Methods that take a condition string turn it into a SQL fragment plus parameters with
 * ConditionHelper.GetParameters, then rewrite or place that fragment to fit their own query text.
 * Every query method calls ExecQuerySql with the inherited bXmlFormat and bWithSchema flags,
 * copies the text left in its ref argument to OutParameter and returns ExecQuerySql's bool. No
 * other state is shared, so the methods can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlServerCe;
using Database;

namespace LogicLayer
{
    public class WareInBillInfo : BussLogicBase 
    {

        /// <summary>
        /// 入库单列表
        /// </summary>
        public bool GetSummary(string condition)
        {
            bool bRes = false;
            string strErr = "";
            // The select list has no FROM clause, so the condition text appended below must bring
            // the source aliased wibillinfo as well as its filters. The two CASE columns turn
            // state and checkstate into labels: 0 gives the first label and any other value gives
            // the second.
            string strSql = @"select 
(CASE WHEN wibillinfo.state = 0 THEN '未审核' ELSE '已审核' END) as state,
(CASE WHEN wibillinfo.checkstate = 0 THEN '未对账' ELSE '已对账' END) as checkstate,
wibillinfo.* ";
            string conditionStr = "";
            SqlCeParameter[] parameters = ConditionHelper.GetParameters(condition, out conditionStr);

            // Each Replace matches one exact phrase, spaces and case included. A fragment worded
            // even slightly differently passes through unchanged and keeps its plain comparison.
            if (!string.IsNullOrEmpty(conditionStr))
            {
                // Replaces equality with the bill's own shop by membership among the shops whose
                // parentgid is @shopgid, so the list covers child shops. The accuincludechirldshop
                // test stays in front.
                conditionStr = conditionStr.Replace(" and accuincludechirldshop=@shopgid AND wibillinfo.shopgid = @shopgid ",
                    " and accuincludechirldshop=@shopgid and wibillinfo.shopgid IN (SELECT shop.shopgid FROM [shopinfofxh] shop WHERE shop.parentgid = @shopgid)");

                // validdate is compared as yyyy-mm-dd text (CONVERT style 23), so a date string
                // with no time part matches lines from any time on that day.
                conditionStr = conditionStr.Replace(" and invaliddate = @invaliddate AND wibillinfo.validdate = @invaliddate ",
                    " and invaliddate = @invaliddate AND CONVERT(varchar(100), wibillinfo.validdate, 23) = @invaliddate ");

                // The same text form serves this LIKE match and the begin and end bounds below. In
                // each of them the fragment's invaliddate is swapped for the converted
                // wibillinfo.validdate, and the inclusive text bounds keep whole days.
                conditionStr = conditionStr.Replace(" and validdate like @validdate ",
                    " and CONVERT(varchar(100), wibillinfo.validdate, 23) LIKE @validdate ");

                conditionStr = conditionStr.Replace(" and invaliddate >= @invaliddatebegin ",
                    " and CONVERT(varchar(100), wibillinfo.validdate, 23) >= @invaliddatebegin ");
                conditionStr = conditionStr.Replace(" and invaliddate <= @invaliddateEnd ",
                    " and CONVERT(varchar(100), wibillinfo.validdate, 23) <= @invaliddateEnd ");

                conditionStr = conditionStr.Replace(" and accuratio = 0 ", "and accuratio = 0 ");
                // Swaps the unitinfofxh.unitinfogid test for accusupplyuid and adds the rule that
                // wibillinfo.accusupplyuid must be a unitinfofxh row with connectionuty = 2. The
                // accuratio comparison keeps its place at the end.
                conditionStr = conditionStr.Replace(" and unitinfofxh.unitinfogid = @accusupplyuid and accuseettype  = @accuseettype AND wibillinfo.accuratio = @accuratio ",
                    " and accusupplyuid = @accusupplyuid and accuseettype  = @accuseettype and wibillinfo.accusupplyuid IN (SELECT unitinfofxh.unitinfogid FROM [unitinfofxh] WHERE unitinfofxh.connectionuty = 2) AND wibillinfo.accuratio = @accuratio ");

            }

            strSql += conditionStr;

            SqlDB sqdb = new SqlDB();
            bRes = sqdb.ExecQuerySql(strSql, parameters, ref strErr, this.bXmlFormat, this.bWithSchema);

            this.OutParameter = strErr;

            return bRes;

        }

        /// <summary>
        /// 获取协议供货明细
        /// </summary>
        public bool GetDetail(string billnum)
        {
            bool result = false;
            string stroutputInfo = "";
            // The text has no placeholders, so the Format arguments do not enter it. ROW_NUMBER
            // restarts for each waregid and counts by addtime descending, so fir=1 keeps the
            // newest nonzero price per ware. Lines with State -1 or -3 are dropped in the supplier
            // join, and the bill filter in the last INNER JOIN's ON clause restricts rows as a
            // WHERE would. The -- in the text disables only the rest of its own line, because the
            // verbatim string keeps its line breaks.
            string strSql = string.Format(@"SELECT 
(case when wibillinfo.state = 0 then '未审核' else '已审核' end) as state,
* FROM WareInBillInfoSYSARIX wibillinfo 
INNER JOIN StoreInfoSYSARIX si ON wibillinfo.suppliergid = si.storegid 
AND wibillinfo.State NOT IN (-1,-3)
LEFT JOIN
(
    SELECT billinfofxh.waregid,fir=ROW_NUMBER()  over(partition  by waregid order by addtime desc),price FROM BillInfoSYSARIX billinfofxh
INNER JOIN billmainSYSARIX billmainfxh ON billinfofxh.verifyno=billmainfxh.verifyno
WHERE ISNULL(price,0)<>0 
)billinfo
ON wibillinfo.waregid=billinfo.waregid
AND fir=1
LEFT JOIN BillUpdatePriceSYSARIX biup
ON wibillinfo.verifyno=biup.verifyno AND wibillinfo.waregid=biup.waregid AND wibillinfo.billdtlgid=biup.billdtlgid AND biup.updateinputer=@userid
LEFT JOIN connectwaySYSARIX con ON --wibillinfo.accuratio = @accuratio AND 
wibillinfo.accuseettype=con.connectway
INNER JOIN waresSYSARIX wa ON wibillinfo.waregid=wa.waregid AND wa.waregid<>'' AND wibillinfo.BillNum = @BillNum",  3, 2);

            SqlCeParameter[] param = { 
                
                new SqlCeParameter("@BillNum", billnum)

             };
            SqlDB sqdb = new SqlDB();
            result = sqdb.ExecQuerySql(strSql, param, ref stroutputInfo, this.bXmlFormat, this.bWithSchema);

            this.OutParameter = stroutputInfo;
            return result;
        }

        /// <summary>
        /// 获取入库单指定机构的详细合计
        /// </summary>
        public bool GetBillSum(string billnum)
        {
            bool result = false;
            string stroutputInfo = "";
            string strSql = string.Format(@"select billVat.* from  BillTaxViewSYSARIX billVat
                                        INNER JOIN WareInBillInfoSYSARIX WIBILLINFO ON WIBILLINFO.verifyno = billVat.verifyno AND WIBILLINFO.waregid = billVat.waregid AND WIBILLINFO.billdtlgid = billVat.billdtlgid
                                        WHERE WIBILLINFO.BillNum = @BillNum");
            // The tax view is matched to the bill lines as GetBillSimpleDetail matches it, and
            // limited to the given bill.
            SqlCeParameter[] param = { new SqlCeParameter("@BillNum", billnum) };
            SqlDB sqdb = new SqlDB();
            result = sqdb.ExecQuerySql(strSql, param, ref stroutputInfo, this.bXmlFormat, this.bWithSchema);

            this.OutParameter = stroutputInfo;
            return result;
        }


        /// <summary>
        /// 获取供货协议汇总统计信息
        /// </summary>
        public bool GetSynthesis(string condition)
        {
            bool bRes = false;
            string strErr = "";
            // The quantity comes from biup when its billtypeid is 2: updateqtyint if nonzero,
            // otherwise qtyint, because the inner test needs billtypeid other than 2. It is qtyint
            // for '物流运输', the larger of qtyint and arrqtyint for '自提', and qty otherwise. Money
            // multiplies wi.qty, qtyint or that larger value by changeprice when nonzero, else by
            // BillSimpDetail.price. Wares with no nonzero BillInfo price drop out at the inner
            // join. Sums are then grouped per ware, unit, billtype, validdate and unitprice.
            string strSql = @"select wibillinfo.*,(
                                        CASE WHEN wibillinfo.state = 0 THEN '未审核' ELSE '已审核' END
                                        ) AS STATENAME from (
                                        SELECT sbservice.*,listorder.* FROM (

                                        SELECT billmatrixm.waregid,wares.waresname,wares.waresfactory,unit.unitsysname,billmatrixm.unitprice,billmatrixm.validdate,
                                        count(billmatrixm.billnum) BILLNUM,SUM(ISNULL(qty,0.000)) as STOCKQTY,SUM(money) AS SMONEY

                                        FROM (

                                        SELECT waregid,unitsysgid,unitprice,  
                                        sum( 
                                        case 
                                        when biup.billtypeid=2 then (CASE WHEN biup.updateqtyint!=0.000 THEN biup.updateqtyint ELSE (case when ((biup.billtypeid<>2 or biup.billtypeid is null) and connectname<>'物流运输' ) then qty else qtyint end) end)
                                        when connectname='物流运输' then qtyint 
                                        when connectname='自提' then (case when wi.qtyint>arrqtyint then wi.qtyint else arrqtyint end)
                                        else qty end 
                                        ) as qty,

                                        sum( 
                                        case 
                                        when biup.billtypeid=2 then wi.qty * CASE WHEN biup.changeprice<>0 THEN biup.changeprice ELSE (BillSimpDetail.price ) end
                                        when connectname='物流运输' then wi.qtyint * CASE WHEN biup.changeprice<>0 THEN biup.changeprice ELSE (BillSimpDetail.price ) end
                                        when connectname='自提' then (case when wi.qtyint>arrqtyint then wi.qtyint else arrqtyint end)*CASE WHEN biup.changeprice<>0 THEN biup.changeprice ELSE (BillSimpDetail.price ) end
                                        else wi.qty*CASE WHEN biup.changeprice<>0 THEN biup.changeprice ELSE (BillSimpDetail.price ) end 
                                        end
                                        ) as money,

                                        validdate,wi.billnum,

                                        (
                                        case 
                                        when biup.billtypeid=2 then '配送'
                                        when connectname='物流运输' then '送货'
                                        else '自提' 
                                        end
                                        )
                                        as billtype

                                        from 
                                        'SQL' wi
                                        inner join storeinfofxh si on wi.suppliergid=si.storegid 
                                        inner join (
                                        select billinfofxh.waregid,fir=ROW_NUMBER()  over(partition  by waregid order by addtime desc),price from BillInfoSysaRix billinfofxh
                                        inner join billmainSYSARIX billmainfxh on billinfofxh.verifyno=billmainfxh.verifyno
                                        where  ISNULL(price,0)<>0 
                                        )billinfo
                                        on wi.waregid=billinfo.waregid 
                                        and fir=1
                                        left join BillUpdatePriceSYSARIX biup
                                        on wi.verifyno=biup.verifyno and wi.waregid=biup.waregid and wi.billdtlgid=biup.billdtlgid  and biup.updateinputer=@userid

                                        left join connectwaySYSARIX con on
                                        wi.accuseettype=con.connectway

                                        left join BillSimpDetailSYSARIX BillSimpDetail on 
                                        wi.verifyno=BillSimpDetail.verifyno and wi.waregid=BillSimpDetail.waregid and wi.billdtlgid=BillSimpDetail.billdtlgid 

                                        inner join waresSYSARIX wa on wi.waregid=wa.waregid and wa.waregid<>''
                                        ) billmatrixm
                                        LEFT JOIN waresSYSARIX WARES ON WARES.waregid = billmatrixm.waregid
                                        LEFT JOIN unitsysSYSARIX UNIT ON UNIT.unitsysgid = billmatrixm.unitsysgid
                                        GROUP BY billmatrixm.waregid,wares.waresname,wares.waresfactory,unit.unitsysname,billtype,validdate,billmatrixm.unitprice
                                        )sbservice

                                        Left Outer Join
                                        (SELECT * FROM
                                        (SELECT 
                                        list_order.waresid,

                                        SUM(list_order.qty*list_order.price) AS LOMONEY,

                                     
                                       SUM(list_order.qty) AS LQTY,

                                        list_order.validdate AS LVD,

                                        COUNT(list_order.orderno) AS LORDERNO

                                        FROM list_order
                                        WHERE list_order.validdate>=@invaliddatebegin 
                                        AND list_order.validdate<=@invaliddateEnd 
                                        AND list_order.typeid IN(12,13) 
                                        AND list_order.status = 2
                                        GROUP BY list_order.waresid,list_order.validdate

                                        UNION

                                        select 
                                        list_order.waresid,SUM(list_order.qty*list_order.price) AS LOMONEY,
                                      
                                        SUM(list_order.qty) AS LQTY,
                                        list_order.validdate AS LVD,
                                     

                                        COUNT(list_order.orderno) AS LORDERNO
                                        FROM list_order
                                        WHERE list_order.validdate>=@invaliddatebegin 
                                        AND list_order.validdate<=@invaliddateEnd 
                                        AND list_order.typeid = 11 
                                        AND list_order.othermode=5 
                                        AND list_order.status = 2
                                        GROUP BY list_order.waresid,list_order.validdate)
                                        LIST_GG WHERE LIST_GG.waresid <> '')
                                        listorder on sbservice.waregid = listorder.waresid)wibillinfo ";
            string conditionStr = "";
            SqlCeParameter[] parameters = ConditionHelper.GetParameters(condition, out conditionStr);
            // The literal 'SQL' stands as a source table in the text above. It is replaced by a
            // subquery of lines whose state is not -1 and whose validdate lies within
            // @invaliddatebegin..@invaliddateEnd, followed by the condition fragment, which must
            // therefore begin with a conjunction. Only the condition's parameters are passed, so
            // they must include both bounds and @userid.
            strSql = strSql.Replace("'SQL'", "(SELECT wibillinfofxh.* FROM WareInBillInfoSYSARIX wibillinfofxh WHERE [state]<>-1 AND [validdate]>=@invaliddatebegin AND [validdate]<=@invaliddateEnd " + conditionStr + ")");
            SqlDB sqdb = new SqlDB();
            // Each summary row is left-joined to list_order totals per waresid and validdate,
            // taken from status 2 orders of typeid 12 or 13 and of typeid 11 with othermode 5.
            // UNION drops rows repeated across the two sets. The join uses the ware alone, so a
            // ware with totals on several dates repeats its row once per date.
            bRes = sqdb.ExecQuerySql(strSql, parameters, ref strErr, this.bXmlFormat, this.bWithSchema);

            this.OutParameter = strErr;

            return bRes;
        }

        /// <summary>
        /// 供货协议列表
        /// </summary>
        public bool GetBillNums(string condition)
        {
            
            bool bRes = false;
            string strErr = "";
            // BILLNUMSUM counts lines and SUMPRICE adds Qty times changeprice when nonzero, else
            // BillSimpDetail.price, for each bill number and supplier. Lines whose price resolves
            // to null add nothing, because SUM skips nulls. Price updates are matched only for the
            // login user.
            string strSql = @"SELECT billnum,count(WIBILLINFO.billnum) BILLNUMSUM,sum(WIBILLINFO.Qty*CASE WHEN biup.changeprice<>0 THEN biup.changeprice ELSE (BillSimpDetail.price ) end)  AS SUMPRICE,  WIBILLINFO.suppliergid FROM 
                                        WareInBillInfoSYSARIX WIBILLINFO
                                        LEFT JOIN BillUpdatePriceSYSARIX biup
                                        ON WIBILLINFO.verifyno=biup.verifyno AND WIBILLINFO.waregid=biup.waregid AND WIBILLINFO.billdtlgid=biup.billdtlgid  AND biup.updateinputer=@loginusercode
                                        left join BillSimpDetailSYSARIX BillSimpDetail ON 
                                        WIBILLINFO.verifyno=BillSimpDetail.verifyno and WIBILLINFO.waregid=BillSimpDetail.waregid and WIBILLINFO.billdtlgid=BillSimpDetail.billdtlgid ";
            string conditionStr = "";
            SqlCeParameter[] parameters = ConditionHelper.GetParameters(condition, out conditionStr);
            List<SqlCeParameter> paramList = new List<SqlCeParameter>();
            if (parameters != null)
            {
                paramList.AddRange(parameters);
            }
            // Concatenating with "" turns a null UserCode into an empty string instead of null.
            paramList.Add(new SqlCeParameter("@loginusercode", "" + Utility.LoginUser.UserCode));
            if (!string.IsNullOrEmpty(conditionStr))
            {
                // Prefixes columns with WIBILLINFO, because biup and BillSimpDetail also have
                // verifyno, waregid and billdtlgid. For example, ' where billnum=@b and
                // suppliergid=@s ' becomes ' WHERE WIBILLINFO.billnum=@b AND
                // WIBILLINFO.suppliergid=@s '. Only lower-case words are rewritten.
                conditionStr = conditionStr.Replace(" where ", " WHERE WIBILLINFO.");
                conditionStr = conditionStr.Replace(" and ", " AND WIBILLINFO.");
            }
            strSql += conditionStr;
            // GROUP BY is appended with no leading space, so a nonempty condition must end with
            // whitespace. The select text alone already ends with one.
            strSql += "GROUP BY WIBILLINFO.billnum,WIBILLINFO.suppliergid";
            SqlDB sqdb = new SqlDB();
            bRes = sqdb.ExecQuerySql(strSql, paramList.ToArray(), ref strErr, this.bXmlFormat, this.bWithSchema);

            this.OutParameter = strErr;

            return bRes;
        }

        /// <summary>
        /// 供货协议列表
        /// </summary>
        public bool GetBillSimpleDetail(string condition)
        {
            bool bRes = false;
            string strErr = "";
            // Quantity follows the same rules as GetSynthesis. SUMPRICE is that quantity times
            // BillSimpDetail.price plus TaxMoney, each null taken as 0, and changeprice is not
            // used. For example, a '自提' line with qtyint 5, arrqtyint 7, price 2.5 and TaxMoney
            // 1.2 gives qty 7 and SUMPRICE 7 × 2.5 + 1.2 = 18.7.
            string strSql = @"SELECT 
                (CASE WHEN WIBILLINFO.state=0 THEN '未审核' ELSE '已审核' END) AS STATENAME
                ,(case when biup.billtypeid=2 then (CASE WHEN biup.updateqtyint!=0.000 THEN biup.updateqtyint ELSE (case when ((biup.billtypeid<>2 or biup.billtypeid is null) and connectname<>'物流运输' ) then qty else qtyint end) end)
                when connectname='物流运输' then qtyint
                when connectname='自提' then (case when WIBILLINFO.qtyint>WIBILLINFO.arrqtyint then WIBILLINFO.qtyint else WIBILLINFO.arrqtyint end)
                else qty 
                end
                ) as qty,

                (((case when biup.billtypeid=2 then (CASE WHEN biup.updateqtyint!=0.000 THEN biup.updateqtyint ELSE (case when ((biup.billtypeid<>2 or biup.billtypeid is null) and connectname<>'物流运输' ) then qty else qtyint end) end)
                when connectname='物流运输' then qtyint 
                when connectname='自提' then (case when WIBILLINFO.qtyint>WIBILLINFO.arrqtyint then WIBILLINFO.qtyint else WIBILLINFO.arrqtyint end)
                else qty 
                end
                ) * isnull(BillSimpDetail.price ,0.000))+ISNULL(billVat.TaxMoney,0.000) ) as SUMPRICE,

                (case when biup.billtypeid=2 then '送货'
                when connectname='物流运输' then '配送'
                else '自提' end) as Connectname,

               WIBILLINFO.*,biup.updateqty,biup.updateqtyint,connectname FROM WareInBillInfoSYSARIX WIBILLINFO 
               LEFT JOIN BillUpdatePriceSYSARIX biup 
               ON WIBILLINFO.verifyno=biup.verifyno and WIBILLINFO.waregid = biup.waregid and WIBILLINFO.billdtlgid = biup.billdtlgid and biup.updateinputer=@userid 
               LEFT JOIN connectwaySYSARIX con 
               ON WIBILLINFO.accuseettype=con.connectway 
               LEFT JOIN BillSimpDetailSYSARIX BillSimpDetail 
               ON 
               WIBILLINFO.verifyno=BillSimpDetail.verifyno and WIBILLINFO.waregid=BillSimpDetail.waregid and WIBILLINFO.billdtlgid=BillSimpDetail.billdtlgid 
               LEFT JOIN BillTaxViewSYSARIX billVat ON WIBILLINFO.verifyno = billVat.verifyno AND WIBILLINFO.waregid = billVat.waregid AND WIBILLINFO.billdtlgid = billVat.billdtlgid ";
            string conditionStr = "";
            SqlCeParameter[] parameters = ConditionHelper.GetParameters(condition, out conditionStr);
            // The fragment is appended as it is, so it must begin with whitespace and supply the
            // @userid used in the biup join.
            strSql += conditionStr;
            SqlDB sqdb = new SqlDB();
            bRes = sqdb.ExecQuerySql(strSql, parameters, ref strErr, this.bXmlFormat, this.bWithSchema);

            this.OutParameter = strErr;

            return bRes;
        }

        /// <summary>
        /// 查询入库单在所收货人的名下购进的商品列表，包含BillDtlGid
        /// </summary>
        public bool GetBuyDetail(string startTime,string endTime)
        {
            bool result = false;
            string stroutputInfo = "";
            // Keeps lines with state 0 or 1 in the inclusive validdate window whose BillNum,
            // Ordergid, verifyno and billdtlgid match a row of the prefixed ZD_Busi_WareOutStw_s
            // table. The ware is taken from that row's SourceBillDtlCode. Each descriptive column
            // falls back to waresinfofxh when the waresSYSARIX value is null or empty.
            string strSql = @"select 
            (case when w.state=0 then '未审核' else '已审核' end) as state,
            ledgeruser,shopname,w.accuratio,w.billdtlgid,w.billnum,w.inputtime,w.linkman,w.ordergid,w.processstate,w.qty,
            w.qtyint,w.shipcompany,w.shipno,w.shopgid,si.shopname,w.state ,w.suppliergid ,w.validdate,w.verifyno,wares.waregid,(case when wares.waresname is null or wares.waresname='' then waresinfo.waresname else wares.waresname end) as waresname
            ,(case when wares.waresloc is null or wares.waresloc='' then waresinfo.waresloc else wares.waresloc end) as waresloc
            ,(case when wares.taxratio is null or wares.taxratio='' then waresinfo.taxratio else wares.taxratio end) as taxratio
            ,(case when wares.waresmodel is null or wares.waresmodel='' then waresinfo.waresmodel else wares.waresmodel end) as waresmodel,
            (case when wares.waresfactory is null or wares.waresfactory='' then waresinfo.waresfactory else wares.waresfactory end) as waresfactory from 
            (select * from 
            WareInBillInfoSYSARIX where  validdate>=@beginvaliddate and validdate<=@endvaliddate and state IN (0,1)) w
            INNER JOIN storeinfofxh si ON w.suppliergid=si.storegid AND w.Linkmangid = @userid
            INNER JOIN " + ServerTime.LocTablePrefix + @"ZD_Busi_WareOutStw_s waresout ON waresout.FormCode = w.BillNum AND waresout.SourceBillCode = w.Ordergid and  waresout.VerifyNo=w.verifyno and waresout.BillDtlGid=w.billdtlgid
            INNER JOIN waresSYSARIX wares ON waresout.SourceBillDtlCode = wares.waregid
            LEFT JOIN waresinfofxh waresinfo ON wares.waregid = waresinfo.waregid";

            // DateTime.Parse throws on unreadable or null text before any query runs. An end value
            // with no time part parses to midnight, so with <= only lines stamped exactly at that
            // midnight are kept from the last day.
            SqlCeParameter[] param = { 
                 new SqlCeParameter("@beginvaliddate", DateTime.Parse(startTime)),
                    new SqlCeParameter("@endvaliddate", DateTime.Parse(endTime))
             };
            SqlDB sqdb = new SqlDB();
            result = sqdb.ExecQuerySql(strSql, param, ref stroutputInfo, this.bXmlFormat, this.bWithSchema);
            this.OutParameter = stroutputInfo;
            return result;
        }

        /// <summary>
        /// 入库延时
        /// </summary>
        public bool GetDelayWares(string startTime, string endTime, string condition)
        {
            // waresnum counts the joined line rows for each bill and source bill code. isgoods is
            // 1 when a wareinbillprocessnowSYSARIX row for the bill has processstate 1 and state 0
            // or 1, and 0 otherwise. Lines must match the prefixed ZD_Busi_WareOutStw_s table on
            // four keys and have addtime no later than @endtime.
            bool result = false;
            string stroutputInfo = "";
            // bAllShop is false only for the exact text "2010-01-01". Any other startTime adds the
            // begin-time and shop filter and the @begintime parameter. In that case the fixed
            // @shopgid must come from the condition's parameters.
            bool bAllShop = !startTime.Equals("2010-01-01");
            // {0} takes the begin-time and shop filter now. The doubled braces survive this first Format as {0}
            // and receive the condition text at the second Format.
            string strSql = string.Format(@"SELECT b.billnum, COUNT(*) AS waresnum,waresout.SourceBillCode ordergid,
                                                MAX(CASE WHEN billUpState.processstate=1 THEN 1 ELSE 0 END ) AS isgoods
                                                FROM WareInBillInfoSYSARIX b
                                                INNER JOIN   " + ServerTime.LocTablePrefix+@"ZD_Busi_WareOutStw_s waresout ON waresout.FormCode = b.BillNum AND waresout.SourceBillCode = b.Ordergid and  waresout.VerifyNo=b.verifyno and waresout.BillDtlGid=b.billdtlgid
                                                LEFT OUTER JOIN(SELECT processstate,billnum FROM wareinbillprocessnowSYSARIX WHERE processstate=1 AND  state IN (0,1)) billUpState
                                                ON   b.billnum= billUpState.billnum
                                                WHERE b.state IN (0,1) AND addtime <= @endtime {0} {{0}} GROUP BY b.billnum,waresout.SourceBillCode",
(bAllShop ? " AND addtime >= @begintime AND b.shopgid = @shopgid" : ""));


            string strCondition = "";
            // Names @shopgid and @userid in the condition text become b.shopgid and b.inputer, and
            // columns get the b alias of WareInBillInfoSYSARIX. For example, ' and inputtime >= @t
            // ' becomes ' AND b.inputtime >= @t '.
            SqlCeParameter[] conditionParams = ConditionHelper.GetParameters(condition, out strCondition);
            if (!string.IsNullOrEmpty(strCondition))
            {
                strCondition = strCondition.Replace("@shopgid", "b.shopgid");
                strCondition = strCondition.Replace("@userid", "b.inputer");
                strCondition = strCondition.Replace(" and ", " AND b.");
                strCondition = strCondition.Replace(" where ", " where b.");

            }
            // The qualified condition lands after the fixed WHERE tests and before GROUP BY, so it
            // must begin with a conjunction.
            strSql = string.Format(strSql, strCondition, "");


            // The array holds the condition parameters plus @endtime, plus @begintime when
            // bAllShop is true. With 3 condition parameters and bAllShop it holds 5: @endtime at
            // 0, @begintime at 1 and the conditions at 2 to 4. Without bAllShop it holds 4 and the
            // conditions start at 1.
            int nLen = conditionParams != null ? conditionParams.Length : 0;
            SqlCeParameter[] realParams = new SqlCeParameter[nLen + (bAllShop ? 2 : 1)];
            realParams[0] = new SqlCeParameter("@endtime", DateTime.Parse(endTime));
            int nIndex = 0;
            if (bAllShop)
            {
                nIndex++;
                realParams[nIndex] = new SqlCeParameter("@begintime", DateTime.Parse(startTime));
            }
            if (conditionParams != null)
            {
                foreach (SqlCeParameter pm in conditionParams)
                {
                    nIndex++;
                    realParams[nIndex] = pm;
                }
            }
            SqlDB sqldb = new SqlDB();
            result = sqldb.ExecQuerySql(strSql, realParams, ref stroutputInfo, this.bXmlFormat, this.bWithSchema);
            this.OutParameter = stroutputInfo;

            return result;
        }
        /// <summary>
        /// 当天的验收单(门店当前登陆用户验收的单)
        /// </summary>
        public bool GetBillsByDate(string time)
        {
            // An empty shop leaves out the accuredirectshopgid filter in the overload below.
            return GetBillsByDate(time, "");

        }


        /// <summary>
        /// 查询今日验收信息，增加处理从总部运行扫描收货时，判断查询单据中accuredirectshopgid门店的需求
        /// </summary>
        public bool GetBillsByDate(string time, string strQueryShop)
        {
            // Lists bills verified on the day given by time with state 0 or 1 and processstate 1.
            // The outer filter also drops bills with no process record, because their joined
            // processstate is null. totalnum is qtyint when accurandomcheck is 0 or null, qty when
            // it is 1, and 0 for any other value.
            bool result = false;
            string stroutputInfo = "";
            System.Text.StringBuilder strSql = new System.Text.StringBuilder();
            // time is passed to AppendFormat but has no placeholder, so it does not enter the
            // text. The query bounds the day of time through @ctime1 and @ctime2, supplied below.
            strSql.AppendFormat(@"SELECT WIBP.*,
            (CASE WHEN WIBP.state = 1  AND WIBP.processstate = 0 AND WIBP.accuiap = 1 THEN '验收中' WHEN WIBP.state = 0 THEN '未审核' WHEN  WIBP.state = -2 THEN '已开单' WHEN  WIBP.state = -3 THEN '已打印'
            ELSE '已审核' END) as processstatename
            FROM 
            (
            SELECT
            wibillinfofxh.*,
            ISNULL(
            (CASE IsNull(wibillinfofxh.accurandomcheck, 0) WHEN 0 THEN wibillinfofxh.qtyint WHEN 1 THEN wibillinfofxh.qty END),0) as totalnum,
            (CASE WHEN wibillinfofxh.state = 0 THEN '未审核' ELSE '已审核' END) AS statename,
            storeinfofxh.storename,
            wareinbillprocessnowfxh.processstate
            FROM WareInBillInfoSYSARIX wibillinfofxh
            INNER JOIN storeinfofxh ON storeinfofxh.storegid = wibillinfofxh.suppliergid
            LEFT OUTER JOIN wareinbillprocessnowfxh ON wareinbillprocessnowfxh.verifyno = wibillinfofxh.verifyno
            WHERE wibillinfofxh.verifydate >= @ctime1
            AND wibillinfofxh.verifydate < @ctime2
            AND wibillinfofxh.state IN(0,1)
            ", time);
            if (!string.IsNullOrEmpty(strQueryShop))
            {
                strSql.AppendFormat(" AND wibillinfofxh.accuredirectshopgid=@accuredirectshopgid");
            }
            // The 1 is formatted into the text as a literal, so processstate= 1 is fixed rather
            // than a parameter. Sorting by verifydate descending puts the latest bills first.
            strSql.AppendFormat(@"
            ) WIBP
            WHERE processstate= {0} 
            ORDER BY verifydate DESC", 1);
            // The window runs from midnight of the date in time up to, but not including, the next
            // midnight. For example, 15:30 on some day gives @ctime1 at that day's 00:00 and
            // @ctime2 at the next day's 00:00.
            SqlCeParameter[] param = { 
                new SqlCeParameter("@ctime", time),
                new SqlCeParameter("@ctime1", DateTime.Parse(time).Date),
                new SqlCeParameter("@ctime2", DateTime.Parse(time).Date.AddDays(1)),
                new SqlCeParameter("@accuredirectshopgid", strQueryShop)};
            SqlDB sqdb = new SqlDB();
            result = sqdb.ExecQuerySql(strSql.ToString(), param, ref stroutputInfo, this.bXmlFormat, this.bWithSchema);
            this.OutParameter = stroutputInfo;
            return result;
        }
        /// <summary>
        /// 指定单据的条形码
        /// </summary>
        public bool GetRedableDetail(string billnum)
        {
            bool result = false;
            string stroutputInfo = "";
            // Returns the billno values of the bill itself and of every refbillnum that
            // MiGuaninBillInfoSYSARIX records for it as newbillnum. UNION removes repeats across
            // the two parts.
            string strSql = @"
            SELECT  billno
            FROM   ReadableMatrixSYSARIX
            WHERE ReadableMatrixSYSARIX.billnum in
            (SELECT migs.refbillnum FROM MiGuaninBillInfoSYSARIX migs
            WHERE migs.newbillnum=@billnum)
            UNION 
            SELECT  billno
            FROM ReadableMatrixSYSARIX
            WHERE ReadableMatrixSYSARIX.billnum=@billnum";
            // A null billnum is sent as an empty string rather than null.
            SqlCeParameter[] param = { new SqlCeParameter("@billnum", billnum ?? "") };
            SqlDB sqdb = new SqlDB();
            result = sqdb.ExecQuerySql(strSql, param, ref stroutputInfo, this.bXmlFormat, this.bWithSchema);
            this.OutParameter = stroutputInfo;

            return result;

        }
    }
}
