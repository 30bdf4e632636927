/*
 * Builds read-only reports over bill and stock-movement tables and returns each result string
 * through OutParameter, with the success flag from SqlDB.ExecQuerySql as the return value. Each
 * public query method passes the caller's otherCondition through ConditionHelper.GetParameters. It
 * places the returned parameters after its own fixed date or counter parameters and inserts the
 * returned condition text into one large formatted SQL string. Codes that the methods splice into
 * quoted SQL literals go through EscapeSql first. The four-argument GetCounterOutInInfo overload
 * calls the five-argument one with an empty shop code, so only the counter filter or no filter
 * applies.
 */
using System;
using System.Linq;
using Database;
using Utility;
using System.Data.SqlServerCe;

namespace LogicLayer
{ 
    /// <summary>
    /// Every method passes the inherited bXmlFormat and bWithSchema flags unchanged to ExecQuerySql
    /// and overwrites the inherited OutParameter with whatever text the query call returned.
    /// </summary>
    public class WareOutAndIn:BussLogicBase
    {
        /// <summary>
        /// 获取往来查询信息
        /// </summary>
        /// <param name="countercode"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <param name="otherCondition"></param>
        /// <returns></returns>
        public bool GetCrossTabInfo(string countercode, string startTime, string endTime, string otherCondition)
        {
            bool bResult = false;
            string str_Result = "";
            string strDataCondition = "";
            // GetParameters yields the condition SQL text through strDataCondition and the
            // matching SqlCeParameter objects as the return value; the code below treats a null
            // array as no parameters.
            SqlCeParameter[] sp_ConditionParameter = ConditionHelper.GetParameters(otherCondition, out  strDataCondition);
            if (!string.IsNullOrEmpty(strDataCondition))
            {
                // Swaps each ConditionHelper.AndString occurrence in the condition for
                // CrossTableInfoAndString before the text is embedded; an empty condition is left
                // as is.
                strDataCondition = strDataCondition.Replace(ConditionHelper.AndString, ConditionHelper.CrossTableInfoAndString);
            }
            // The condition follows the "and" below, without the WHERE GetParameters puts in
            // front; with no condition, 1=1 keeps the WHERE valid.
            strDataCondition = String.IsNullOrEmpty(strDataCondition) ? " 1=1 " : strDataCondition.Substring(ConditionHelper.WhereString.Length);
            // The array holds three fixed parameters followed by the caller's ones; e.g. two
            // condition parameters give a length of 5, with them at indices 3 and 4.
            int length = sp_ConditionParameter == null ? 0 : sp_ConditionParameter.Length;
            SqlCeParameter[] sp = new SqlCeParameter[length + 3];
            sp[0] = new SqlCeParameter("@countercode", countercode);
            // DateTime.Parse throws FormatException on text it cannot read and
            // ArgumentNullException on null; neither is caught here, so the exception reaches the
            // caller.
            sp[1] = new SqlCeParameter("@startTime", DateTime.Parse(startTime));
            sp[2] = new SqlCeParameter("@endTime", DateTime.Parse(endTime));            
            // j starts at the last fixed slot and is incremented before each store, so condition
            // parameters fill from index 3 in their original order.
            int j = 2;
            if (sp_ConditionParameter != null)
            {
                foreach (SqlCeParameter k in sp_ConditionParameter)
                {
                    j++;
                    sp[j] = k;
                }
            }

            // The inner query keeps the given counter's rows. strDataCondition goes in as {0}
            // straight after "and", so the row filter is the counter, then date range, state,
            // bill type and the caller's condition.
            string str_QuerySQL = string.Format(@" select a.* from (select s_billlog.wareid, s_ware.warename, s_counter.countername, s_billkind.remark, s_billlog.outbillnum, s_billlog.outbilltype, s_billlog.outchecktime,s_billlog.billstate,s_shop.shopcode,s_shop.shopname,case blargess when 1 then amount end as 赠送数量,case blargess when 1 then money end as 赠送金额,case when blargess is null then amount end as 销售数量,case when blargess is null then money end as 销售金额,case when blargess is null then cost end as 成本 from s_billlog INNER JOIN s_counter ON s_counter.countercode = s_billlog.countercode INNER JOIN s_ware ON s_ware.warecode = s_billlog.warecode INNER JOIN s_billkind ON s_billkind.billtype = s_billlog.outbilltype LEFT OUTER JOIN s_shop ON s_shop.shopcode = s_counter.shopcode WHERE s_billlog.countercode = @countercode) as a left join (select distinct(wareCode),skucode,color,model from s_waresku) as c on  a.wareid=c.warecode where outchecktime between @startTime and @endTime and billstate <>'10' and (outbilltype ='34' or outbilltype='17' or outbilltype='06' or outbilltype='35' or outbilltype='37' or outbilltype='08') and {0} order by outchecktime  ", strDataCondition);
            Database.SqlDB sqldb = new SqlDB();
            // The result text comes back through str_Result and is copied into OutParameter
            // whether or not bResult is true.
            bResult = sqldb.ExecQuerySql(str_QuerySQL, sp, ref str_Result, this.bXmlFormat, this.bWithSchema);
            this.OutParameter = str_Result;
            return bResult;
        }

        ///<summary>获取工租扣点流水信息</summary>
        ///<param name="countercode">考核部门档案 工租流水传空</param>
        ///<param name="startTime">开始时间</param>
        ///<param name="endTime">结束时间</param>
        ///<param name="otherCondition">其他条件</param>
        ///<returns>0失败</returns>
        public bool GetCounterOutInInfo(string countercode, string startTime, string endTime, string otherCondition)
        {
            // Passes an empty shopcode, so the five-argument overload filters only by countercode,
            // or not at all when countercode is empty too.
            return GetCounterOutInInfo("", countercode, startTime, endTime, otherCondition);
        }

        ///<summary>获取经营扣点流水信息</summary>
        ///<param name="countercode">考核部门档案 工租流水传空</param>
        ///<param name="startTime">开始时间</param>
        ///<param name="endTime">结束时间</param>
        ///<param name="otherCondition">其他条件</param>
        ///<returns>0失败</returns>
        public bool GetCounterOutInInfo(string shopcode, string countercode, string startTime, string endTime, string otherCondition)
        {
            bool bResult = false;
            string str_Result = "";
            string strDataCondition = "";
            // Same condition handling as GetCrossTabInfo, except that the text is not trimmed
            // before it is placed in the {0} slots.
            SqlCeParameter[] sp_ConditionParameter = ConditionHelper.GetParameters(otherCondition, out  strDataCondition);
            if (!string.IsNullOrEmpty(strDataCondition))
            {
                strDataCondition = strDataCondition.Replace(ConditionHelper.AndString, ConditionHelper.CrossTableInfoAndString);
            }

            // One fragment per placeholder {1} to {4}; all stay empty when both codes are empty,
            // leaving those branches filtered only by time and bill type.
            string sCondition_Left_IF = "";
            string sCondition_Right_IF = "";
            string sCondition_Left_BILLCOUNTERINOUT = "";
            string sCondition_Right_BILLCOUNTERINOUT = "";
            // countercode takes priority: when it is non-empty the shopcode argument is ignored.
            // Each Left/Right pair gets identical text, and the pairs differ only in the table
            // alias, IF or BILLCOUNTERINOUT.
            if (!string.IsNullOrEmpty(countercode))
			{
				sCondition_Left_IF += string.Format(" and IF.countercode='{0}'", EscapeSql(countercode));
				sCondition_Right_IF += string.Format(" and IF.countercode='{0}'", EscapeSql(countercode));
				sCondition_Left_BILLCOUNTERINOUT += string.Format(" and BILLCOUNTERINOUT.countercode='{0}'", EscapeSql(countercode));
				sCondition_Right_BILLCOUNTERINOUT += string.Format(" and BILLCOUNTERINOUT.countercode='{0}'", EscapeSql(countercode));				
			}
			else if (!string.IsNullOrEmpty(shopcode))
			{                
				// Shop matching follows the row's in-counter when it has one, otherwise its
				// out-counter; e.g. a row with incountercode '' whose out-counter belongs to shop
				// S passes when shopcode is S.
				sCondition_Left_IF += string.Format(" and IIF(IF.incountercode='' OR IF.incountercode IS NULL,OUTCOUNTER.shopcode='{0}',INCOUNTER.shopcode='{0}')", EscapeSql(shopcode));
				sCondition_Right_IF += string.Format(" and IIF(IF.incountercode='' OR IF.incountercode IS NULL,OUTCOUNTER.shopcode='{0}',INCOUNTER.shopcode='{0}')", EscapeSql(shopcode));
				sCondition_Left_BILLCOUNTERINOUT += string.Format(" and IIF(BILLCOUNTERINOUT.incountercode='' OR BILLCOUNTERINOUT.incountercode IS NULL,OUTCOUNTER.shopcode='{0}',INCOUNTER.shopcode='{0}')", EscapeSql(shopcode));
				sCondition_Right_BILLCOUNTERINOUT += string.Format(" and IIF(BILLCOUNTERINOUT.incountercode='' OR BILLCOUNTERINOUT.incountercode IS NULL,OUTCOUNTER.shopcode='{0}',INCOUNTER.shopcode='{0}')", EscapeSql(shopcode));
			}
			int length = sp_ConditionParameter == null ? 0 : sp_ConditionParameter.Length;
            // Only two fixed parameters here, so j starts at 1 and the caller's parameters fill
            // from index 2.
            SqlCeParameter[] sp = new SqlCeParameter[length + 2];
            sp[0] = new SqlCeParameter("@startTime", DateTime.Parse(startTime));
            sp[1] = new SqlCeParameter("@endTime", DateTime.Parse(endTime));            
            int j = 1;
            if (sp_ConditionParameter != null)
            {
                foreach (SqlCeParameter k in sp_ConditionParameter)
                {
                    j++;
                    sp[j] = k;
                }
            }
            // Placeholder map: {0} is the caller's condition, in the first and last branch; the
            // receipt branches take {1} (sCondition_Left_IF), the return branches {2}
            // (sCondition_Right_IF), and the two counter-journal branches {3} and {4}
            // (sCondition_Left/Right_BILLCOUNTERINOUT). The first
            // branch filters inbill types 28–31 and 7A–7C by intime, and the second takes the
            // other types by outtime, so each receipt is counted once. Branches five and six pick
            // 5K rows by billtime and 5L-related rows by inchecktime. For 5K rows the quantity and
            // money columns are the empty string, but cost is still negated. IsSHift is '是'
            // whenever 入部门编码 (the in-counter code) is non-blank after TRIM.
            string str_QuerySQL = string.Format("SELECT bj.*,Case When TRIM(isnull(bj.入部门编码,''))<>'' THEN '是' ELSE '' END IsSHift,COM.COMMODITYNAME FROM (select SHOP.SHOPNAME, IF.id, IF.wareid, WARE.warename, '入部门'=IIF(IF.incountercode='' OR IF.incountercode IS NULL,OUTCOUNTER.countername,INCOUNTER.countername), IF.inbilltype 单据类型, BILLKIND.remark, IF.inbillnum 单据号码, IF.incountercode 入部门编码, IF.intime 业务时间, '送入数量' = 0 - IF.inamount, '送入金额' = 0 - IF.inmoney, IF.incost 成本, '单据类别'='收货' FROM S_INFOIN IF INNER JOIN S_SHOP SHOP ON SHOP.shopcode = IF.shopcode LEFT JOIN S_COUNTER INCOUNTER ON INCOUNTER.countercode = IF.incountercode INNER JOIN S_WARE WARE ON WARE.warecode = IF.wareid INNER JOIN S_BILLKIND BILLKIND ON BILLKIND.billtype = IF.inbilltype LEFT JOIN S_COUNTER OUTCOUNTER ON OUTCOUNTER.countercode = IF.outcountercode WHERE IF.intime BETWEEN @startTime AND @endTime  /*条件*/  {0} {1} AND IF.inbilltype IN ('28','29','30','31','7A','7B','7C') UNION ALL SELECT SHOP.SHOPNAME, IF.id, IF.wareid, WARE.warename, '入部门'=IIF(IF.incountercode='' OR IF.incountercode IS NULL,OUTCOUNTER.countername,INCOUNTER.countername), IF.inbilltype 单据类型, BILLKIND.remark, IF.inbillnum 单据号码, IF.incountercode 入部门编码, IF.intime 业务时间, '送入数量' =0- IF.inamount, '送入金额' = 0-IF.inmoney, IF.incost 成本, '单据类别'='收货' FROM S_INFOIN IF INNER JOIN S_SHOP SHOP ON SHOP.shopcode = IF.shopcode LEFT JOIN S_COUNTER INCOUNTER ON INCOUNTER.countercode = IF.incountercode INNER JOIN S_WARE WARE ON WARE.warecode = IF.wareid INNER JOIN S_BILLKIND BILLKIND ON BILLKIND.billtype = IF.inbilltype LEFT JOIN S_COUNTER OUTCOUNTER ON OUTCOUNTER.countercode = IF.outcountercode WHERE IF.outtime BETWEEN @startTime AND @endTime  /*条件*/ {1}  AND IF.inbilltype NOT IN ('28','29','30','31','7A','7B','7C') UNION ALL SELECT SHOP.SHOPNAME, IF.id, IF.wareid, WARE.warename, '入部门'=IIF(IF.incountercode='' OR IF.incountercode IS NULL,OUTCOUNTER.countername,INCOUNTER.countername), IF.inbilltype 单据类型, BILLKIND.remark, IF.inbillnum 单据号码, IF.incountercode 入部门编码, IF.intime 业务时间, '送入数量' = IF.outamount, '送入金额' = IF.outmoney, IF.incost 成本, '单据类别'='退货' FROM S_INFOIN IF INNER JOIN S_SHOP SHOP ON SHOP.shopcode = IF.shopcode LEFT JOIN S_COUNTER INCOUNTER ON INCOUNTER.countercode = IF.incountercode INNER JOIN S_WARE WARE ON WARE.warecode = IF.wareid INNER JOIN S_BILLKIND BILLKIND ON BILLKIND.billtype = IF.inbilltype LEFT JOIN S_COUNTER OUTCOUNTER ON OUTCOUNTER.countercode = IF.outcountercode WHERE IF.outtime BETWEEN @startTime AND @endTime /*条件*/ {2} UNION ALL SELECT SHOP.SHOPNAME, IF.id, IF.wareid, WARE.warename, '入部门'=IIF(IF.incountercode='' OR IF.incountercode IS NULL,OUTCOUNTER.countername,INCOUNTER.countername), IF.inbilltype 单据类型, BILLKIND.remark, IF.inbillnum 单据号码, IF.incountercode 入部门编码, IF.intime 业务时间, '送入数量' = IF.outamount, '送入金额' = IF.outmoney, IF.outcost 成本, '单据类别'='退货' FROM S_INFOIN IF INNER JOIN S_SHOP SHOP ON SHOP.shopcode = IF.shopcode LEFT JOIN S_COUNTER INCOUNTER ON INCOUNTER.countercode = IF.incountercode INNER JOIN S_WARE WARE ON WARE.warecode = IF.wareid INNER JOIN S_BILLKIND BILLKIND ON BILLKIND.billtype = IF.inbilltype LEFT JOIN S_COUNTER OUTCOUNTER ON OUTCOUNTER.countercode = IF.outcountercode WHERE IF.outtime BETWEEN @startTime AND @endTime  /*条件*/ {2} UNION ALL SELECT SHOP.SHOPNAME, BILLCOUNTERINOUT.SerialId AS id, BILLCOUNTERINOUT.warecode 货号, WARE.warename 货名, '入部门'=IIF(BILLCOUNTERINOUT.INCOUNTERCODE='' OR BILLCOUNTERINOUT.INCOUNTERCODE IS NULL,OUTCOUNTER.countername,INCOUNTER.countername), '单据类型'='99', BILLKIND.remark, CASE  WHEN BILLCOUNTERINOUT.billtype = '5K' THEN BILLCOUNTERINOUT.outbillnum WHEN BILLCOUNTERINOUT.billtype = '5L' THEN BILLCOUNTERINOUT.inbillnum END '单据号码', CASE  WHEN BILLCOUNTERINOUT.billtype = '5K' THEN BILLCOUNTERINOUT.INCOUNTERCODE WHEN BILLCOUNTERINOUT.billtype = '5L' THEN BILLCOUNTERINOUT.outcountercode END '入部门编码', CASE  WHEN BILLCOUNTERINOUT.billtype = '5K' THEN BILLCOUNTERINOUT.billtime WHEN BILLCOUNTERINOUT.billtype = '5L' THEN BILLCOUNTERINOUT.inchecktime END '业务时间', CASE  WHEN BILLCOUNTERINOUT.billtype = '5K' THEN '' WHEN BILLCOUNTERINOUT.billtype = '5L' THEN 0 - BILLCOUNTERINOUT.outamount END '送入数量', CASE  WHEN BILLCOUNTERINOUT.billtype = '5K' THEN '' WHEN BILLCOUNTERINOUT.billtype = '5L' THEN 0 - BILLCOUNTERINOUT.outmoney END '送入金额', '成本'=CASE  WHEN BILLCOUNTERINOUT.billtype = '5K' THEN 0 - BILLCOUNTERINOUT.outcost WHEN BILLCOUNTERINOUT.billtype = '5L' THEN 0 - BILLCOUNTERINOUT.outcost END, CASE  WHEN BILLCOUNTERINOUT.billtype = '5K' THEN '扣项' WHEN BILLCOUNTERINOUT.billtype = '5L' THEN '负扣项' END '单据类别' FROM S_BILLCOUNTERINOUT BILLCOUNTERINOUT INNER JOIN S_SHOP SHOP ON SHOP.shopcode = BILLCOUNTERINOUT.shopcode INNER JOIN S_WARE WARE ON WARE.warecode = BILLCOUNTERINOUT.warecode LEFT JOIN S_COUNTER INCOUNTER ON INCOUNTER.countercode = BILLCOUNTERINOUT.incountercode INNER JOIN S_BILLKIND BILLKIND ON BILLKIND.billtype = BILLCOUNTERINOUT.billtype LEFT JOIN S_COUNTER OUTCOUNTER ON OUTCOUNTER.countercode = BILLCOUNTERINOUT.outcountercode WHERE BILLCOUNTERINOUT.billtype IN ('5K','5L') AND BILLCOUNTERINOUT.billtime BETWEEN @startTime AND @endTime   /*条件*/ {3}  UNION ALL SELECT SHOP.SHOPNAME, BILLCOUNTERINOUT.SerialId AS id, BILLCOUNTERINOUT.warecode 货号, WARE.warename 货名, '入部门'=IIF(BILLCOUNTERINOUT.INCOUNTERCODE='' OR BILLCOUNTERINOUT.INCOUNTERCODE IS NULL,OUTCOUNTER.countername,INCOUNTER.countername), '单据类型'='99', BILLKIND.remark, CASE  WHEN BILLCOUNTERINOUT.billtype = '5K' THEN BILLCOUNTERINOUT.outbillnum WHEN BILLCOUNTERINOUT.billtype = '5L' THEN BILLCOUNTERINOUT.inbillnum END '单据号码', CASE  WHEN BILLCOUNTERINOUT.billtype = '5K' THEN BILLCOUNTERINOUT.INCOUNTERCODE WHEN BILLCOUNTERINOUT.billtype = '5L' THEN BILLCOUNTERINOUT.outcountercode END '入部门编码', CASE  WHEN BILLCOUNTERINOUT.billtype = '5K' THEN BILLCOUNTERINOUT.billtime WHEN BILLCOUNTERINOUT.billtype = '5L' THEN BILLCOUNTERINOUT.inchecktime END '业务时间', CASE  WHEN BILLCOUNTERINOUT.billtype = '5K' THEN '' WHEN BILLCOUNTERINOUT.billtype = '5L' THEN 0 - BILLCOUNTERINOUT.outamount END '送入数量', CASE  WHEN BILLCOUNTERINOUT.billtype = '5K' THEN '' WHEN BILLCOUNTERINOUT.billtype = '5L' THEN 0 - BILLCOUNTERINOUT.outmoney END '送入金额', '成本'=CASE  WHEN BILLCOUNTERINOUT.billtype = '5K' THEN 0 - BILLCOUNTERINOUT.outcost WHEN BILLCOUNTERINOUT.billtype = '5L' THEN 0 - BILLCOUNTERINOUT.outcost END, CASE  WHEN BILLCOUNTERINOUT.billtype = '5K' THEN '扣项' WHEN BILLCOUNTERINOUT.billtype = '5L' THEN '负扣项' END '单据类别' FROM S_BILLCOUNTERINOUT BILLCOUNTERINOUT INNER JOIN S_SHOP SHOP ON SHOP.shopcode = BILLCOUNTERINOUT.shopcode INNER JOIN S_WARE WARE ON WARE.warecode = BILLCOUNTERINOUT.warecode LEFT JOIN S_COUNTER INCOUNTER ON INCOUNTER.countercode = BILLCOUNTERINOUT.incountercode INNER JOIN S_BILLKIND BILLKIND ON BILLKIND.billtype = BILLCOUNTERINOUT.billtype LEFT JOIN S_COUNTER OUTCOUNTER ON OUTCOUNTER.countercode = BILLCOUNTERINOUT.outcountercode WHERE  BILLCOUNTERINOUT.billtype IN ('5K','5L') AND BILLCOUNTERINOUT.inchecktime BETWEEN @startTime AND @endTime /*条件*/ {0} {4} ) AS bj LEFT JOIN(SELECT DISTINCT(wareCode),skucode,color,model from s_waresku) AS sku ON bj.wareid = sku.warecode LEFT JOIN(SELECT warecode,skucode,commoditycode FROM s_waresku) as WARESKU on bj.wareid=WARESKU.warecode and sku.skucode=WARESKU.skucode LEFT JOIN (SELECT COMMODITYNAME,COMMODITYCODE FROM S_COMMODITY) as COM on COM.COMMODITYCODE=WARESKU.COMMODITYCODE order by bj.业务时间", strDataCondition, sCondition_Left_IF, sCondition_Right_IF, sCondition_Left_BILLCOUNTERINOUT, sCondition_Right_BILLCOUNTERINOUT);
            Database.SqlDB sqldb = new SqlDB();
            bResult = sqldb.ExecQuerySql(str_QuerySQL, sp, ref str_Result, this.bXmlFormat, this.bWithSchema);
            this.OutParameter = str_Result;
            return bResult;
        }


        /// <summary>
        /// 送入送出明细表 输入搜索
        /// </summary>
        /// <param name="shopcode"></param>
        /// <param name="warecode">可为货号 可为货号片段</param>
        /// <returns></returns>
        public bool GetWareOutInInfo(string shopcode, string warecode)
        {
            bool bResult = false;
            string str_Result = "";
            string sWareid = string.Empty;
            string sSkucode = string.Empty;
            // ExtraNum fills sWareid and sSkucode through its ref arguments; its return value is
            // only tested for being negative.
            int itypeFlag = Utility.StringDealer.ExtraNum(warecode, ref sWareid,ref sSkucode);
            // When the flag is negative and warecode begins with SystemConfig.shopcode, that
            // prefix becomes sSkucode and the rest becomes sWareid; e.g. shopcode "AB" and
            // warecode "AB123" give sSkucode "AB" and sWareid "123". The length test keeps
            // Substring from throwing on shorter input.
            if (itypeFlag<0 && warecode.Length >= SystemConfignamespace.SystemConfig.shopcode.Length)
            {
                if (warecode.Substring(0, SystemConfignamespace.SystemConfig.shopcode.Length) ==SystemConfignamespace.SystemConfig.shopcode)
                {
                    sSkucode = SystemConfignamespace.SystemConfig.shopcode;
                    sWareid = warecode.Substring(SystemConfignamespace.SystemConfig.shopcode.Length);
                }
            }

            string strWhere = "";
            // The shop filter is added only for a non-empty shopcode and goes into the {3} slot of
            // the inner query.
            if (!string.IsNullOrEmpty(shopcode))
            {
                strWhere = string.Format(" and ires.shopcode='{0}'",EscapeSql(shopcode));
            }
            // Inner report over s_infores: waresku color and model (blank when missing), all
            // s_infores columns and the operator name from s_user matched on optid, kept to one
            // wareid/skucode pair, excluding rows whose wareid equals the raw warecode text,
            // ordered by intime.
            string strQueryWare = string.Format(@" select iwr.* from (select isnull(waresku.color,'') 颜色,isnull(waresku.model,'') 型号,ires.*,isnull(usr.username,'') user_name  from s_infores ires left join (select distinct(wareCode),skucode,color,model from s_waresku) as waresku on ires.wareid=waresku.wareCode and ires.skucode=waresku.skucode left join s_user usr on usr.usercode=ires.optid where ires.wareid='{0}' and ires.skucode='{1}' and ires.wareid<>'{2}'{3}) as iwr left join s_counter on iwr.outcountercode=s_counter.countercode order by intime ", EscapeSql(sSkucode), EscapeSql(sWareid), EscapeSql(warecode), strWhere);
            SqlCeParameter[] sp = new SqlCeParameter[] { new SqlCeParameter("@warecode", warecode) };

            // The main query is assembled from three pieces: this select list, the sku-kind CASE
            // and the FROM clause. flag5=1 on the row's counter gives 工租标 '是' and 单据类别 '租赁'; any
            // other value, including the null from an unmatched left-joined counter, gives '否' and
            // '经营'.
            string sQueryInfoOut = @"select SHOP.SHOPNAME ,wareid 货号,WARE.warename 货名,IIF(S_COUNTER.flag5=1,'是','否') as 工租标 ,BILLKIND.remark 单据名称,'送出' 单据类型,outbillnum 单据号码,outcountercode 部门编码,intime 业务时间,'送出数量'=outamount,'送出金额'=outmoney,outcost 成本,IIF(S_COUNTER.flag5=1,'租赁','经营') as 单据类别,s_infores.skucode,";
            // {0} receives the escaped warecode: rows whose wareid equals exactly the typed text
            // are '实物', and all others are '普通'.
            string sQuerySkuKind = "case when wareid<>'{0}' then '普通' when wareid='{0}' then '实物' end as sku类别";
            // Inner joins to S_SHOP, s_ware and s_billkind drop s_infores rows without a matching
            // shop, ware or out bill type; the counter and sku joins are LEFT, so those rows stay
            // with null columns.
            string sQueryInfoFrom = @",waresku.* from s_infores
INNER JOIN S_SHOP ON S_SHOP.shopcode = s_infores.shopcode 
left join s_counter on s_counter.countercode=s_infores.outcountercode 
inner join s_ware on s_ware.warecode= s_infores.wareid 
inner join s_billkind on s_billkind.billtype=s_infores.outbilltype 
left join (select distinct(warecode),skucode,color,model from s_waresku)waresku 
on s_infores.wareid=waresku.warecode and s_infores.skucode=waresku.skucode ";
            // The inner Format fills the sku-kind {0} before concatenation, so the warecode text
            // is already in place when the joined string reaches the outer Format.
            string sQuery = string.Format(sQueryInfoOut + string.Format(sQuerySkuKind, EscapeSql(warecode)) + sQueryInfoFrom, strQueryWare);
            Database.SqlDB sqldb = new SqlDB();
            bResult = sqldb.ExecQuerySql(sQuery, sp, ref str_Result, this.bXmlFormat, this.bWithSchema);
            this.OutParameter = str_Result;
            return bResult;
        }

        /// <summary>
        /// Doubles each single quote so the value stays inside one SQL string literal, e.g. O'Neil
        /// becomes O''Neil; null stays null, which string.Format writes as an empty string.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
