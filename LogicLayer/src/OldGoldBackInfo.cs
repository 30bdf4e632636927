/*
 * Holds the stock list queries and the write operations of old-gold handling: merge bills (Merge),
 * recall and stock-in (Save, SaveTC, OldTiQu) and reversals that add negated copies of bill rows
 * (Red, OldBackRed, OldBack4Red). A write method parses the caller's parameter text, turns the XML
 * rows into a DataTable, queues its statements on one SqlDB with AddSQL and runs them with a
 * single ExecSQLTran call. Helpers such as SyncKucunInfo, SyncOldInfo, AddReverseStock and GetWare
 * take that SqlDB by ref. OutParameter returns query output, the new bill number after a
 * successful write, or error text.
 */
using System;
using System.Collections.Generic;
using System.Data;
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
        /// 构造函数
        /// </summary>
        public OldGoldBackInfo()
        {

        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="bXmlFormat">返回结果是否是XML格式</param>
        /// <param name="bWithSchema">返回结果DataTable格式是否需要带架构</param>
        public OldGoldBackInfo(string bXmlFormat, string bWithSchema)
            : base(bXmlFormat, bWithSchema)
        {
        }

        /// <summary>
        /// 拼入SQL语句的文本值转义
        /// </summary>
        private static string SqlText(string value)
        {
            // Makes a value fit inside a single-quoted SQL literal: null becomes empty text and
            // each single quote is doubled, so a'b is spliced as 'a''b'. Nothing else is altered,
            // so it only applies to text placed between quotes; numbers spliced elsewhere in this
            // class do not pass through it.
            return (value ?? "").Replace("'", "''");
        }

        /// <summary>
        /// 旧金库存收回-列表
        /// </summary>
        public bool Get(string warecode, string countercode, string outcountercode)
        {
            // Lists principal rows with non-zero totalprincipal for one ware, in one counter or,
            // when outcountercode is given, in either of two counters.
            bool result = false;
            string strOutParameter = "";
            SqlDB db = new SqlDB();
            // A null or empty outcountercode picks the two-parameter statement. In both statements
            // the counter, gold, stone, style and class lookups are left joins, so missing names
            // come back null, while rows without a matching bas_ware or tc_dept row are dropped by
            // the inner joins.
            if (string.IsNullOrEmpty(outcountercode))
            {
                string sql = @"select bp.warecode,bp.counter,c1.name as countername,bp.goldcode,bg.name as goldname,bp.goldweight,
                              bp.stonecode,bs.name as stonename,bp.stoneweight,bp.stylecode,be.name as stylename,
                              bp.classcode,bc.name as classname,bp.principalmark,bp.principalnum,bp.principalweight,
                              bp.principalgoldweight,bp.principalpurity,bp.assistmark,bp.assistnum,bp.assistgoldweight,
                              bp.basecost,bp.cost,bp.averprice,bp.totalprincipal,bp.totalprice,bp.saleprice,bp.shopcode ,d.deptname,b.name as warename,b.labelweight
                              from bck_principal bp
                              left join bck_counter c1 on bp.counter=c1.code
                              left join bas_gold_base bg on bp.goldcode=bg.code
                              left join bas_stone bs on bp.stonecode=bs.code
                              left join bas_bep_base be on bp.stylecode=be.code
                              left join bas_class bc on bp.classcode=bc.code
                              inner join bas_ware b on bp.warecode=b.code
                              inner join tc_dept d on bp.shopcode=d.deptcode 
                              where bp.totalprincipal <> 0 and bp.warecode=@warecode and bp.counter=@countercode";
                SqlCeParameter[] paras = { 
                                         new SqlCeParameter("@warecode",warecode),
                                     new SqlCeParameter("@countercode",countercode)
                                     };
                result = db.ExecQuerySql(sql, paras, ref strOutParameter, bXmlFormat,bWithSchema);
            }
            else
            {
                string sql = @"select bp.warecode,bp.counter,c1.name as countername,bp.goldcode,bg.name as goldname,bp.goldweight,
                               bp.stonecode,bs.name as stonename,bp.stoneweight,bp.stylecode,be.name as stylename,b.labelweight,
                               bp.classcode,bc.name as classname,bp.principalmark,bp.principalnum,bp.principalweight, bp.basecost,
                               bp.principalgoldweight,bp.principalpurity,bp.assistmark,bp.assistnum,bp.assistgoldweight,
                               bp.basecost,bp.cost,bp.averprice,bp.totalprincipal,bp.totalprice,bp.saleprice,bp.shopcode ,d.deptname,b.name as warename
                               from bck_principal bp
                               left join bck_counter c1 on bp.counter=c1.code
                               left join bas_gold_base bg on bp.goldcode=bg.code
                               left join bas_stone bs on bp.stonecode=bs.code
                               left join bas_bep_base be on bp.stylecode=be.code
                               left join bas_class bc on bp.classcode=bc.code
                               inner join bas_ware b on bp.warecode=b.code
                               inner join tc_dept d on bp.shopcode=d.deptcode 
                               where bp.totalprincipal <> 0 and bp.warecode=@warecode and (bp.counter=@countercode or bp.counter=@outcountercode)";
                // The third parameter is bound only in this branch because only this statement
                // refers to @outcountercode.
                SqlCeParameter[] paras = { 
                                     new SqlCeParameter("@warecode",warecode),
                                     new SqlCeParameter("@countercode",countercode),
                                         new SqlCeParameter("@outcountercode",outcountercode)};
                result = db.ExecQuerySql(sql, paras, ref strOutParameter, bXmlFormat, bWithSchema);
            }
            // Both branches end here, so OutParameter carries the output of whichever statement
            // ran.
            OutParameter = strOutParameter;
            return result;
        }

        /// <summary>
        /// 取旧金回收明细信息
        /// </summary>
        /// <param name="warecode">商品编码</param>
        /// <param name="countercode">柜组编码</param>
        /// <returns></returns>
        public bool GetOldDetail(string warecode, string countercode)
        {

            bool result = false;
            string strOutParameter = "";
            // Reads bck_realstock rows with non-zero totalprincipal for one ware and counter;
            // SyncOldInfo makes a server call named GetOldDetail with the same two values joined
            // by '#'.
            string sql = @"select * from bck_realstock where totalprincipal <> 0 
                                        and warecode=@warecode and counter=@countercode ";

            SqlCeParameter[] paras = {  new SqlCeParameter("@warecode",warecode),
                                     new SqlCeParameter("@countercode",countercode)
                                     };
            SqlDB db = new SqlDB();


            result = db.ExecQuerySql(sql, paras, ref strOutParameter, bXmlFormat, bWithSchema);
            OutParameter = strOutParameter;
            return result;
        }

        /// <summary>
        /// 旧金库存收回-列表
        /// 查询指定柜组的金店旧金
        /// 做调拨用
        /// </summary>
        public bool GetByCounter(string outcountercode)
        {
            // Lists principal rows with non-zero totalprincipal and totalprice, across all
            // counters or for the one given.
            string strOutParameter = "";

            SqlDB db = new SqlDB();

            bool result = false;
            string sql = "";
            // Unlike Get, every lookup here is an inner join, so a row lacking any of its counter,
            // gold, stone, style, class or ware entries is left out of the list.
            if (string.IsNullOrEmpty(outcountercode))
            {
                sql = @"select bp.warecode,b.name as warename,bp.counter,c.name as countername,bp.goldcode,bg.name as goldname,bp.goldweight,
                             bp.stonecode,bs.name as stonename,bp.stoneweight,bp.stylecode,be.name as stylename,b.labelweight,
                             bp.classcode,bc.name as classname,bp.principalmark,bp.principalnum,bp.principalweight, bp.basecost,
                              bp.totalprincipal,bp.baseaverprice,
                              bp.principalgoldweight,bp.principalpurity,
                              bp.assistgoldweight,bp.averprice,bp.totalprice,bp.assistgoldweight 
                              from bck_principal bp
                              inner join bck_counter c on bp.counter=c.code
                              inner join bas_gold_base bg on bp.goldcode=bg.code
                              inner join bas_stone bs on bp.stonecode=bs.code
                              inner join bas_bep_base be on bp.stylecode=be.code
                              inner join bas_class bc on bp.classcode=bc.code
                              inner join bas_ware b on bp.warecode=b.code
                             where  totalprincipal <> 0  and totalprice<>0 ";
                // null is passed as the parameter array because this statement has no
                // placeholders.
                result = db.ExecQuerySql(sql, null, ref strOutParameter, bXmlFormat, bWithSchema);

            }
            else
            {
                sql = @"select bp.warecode,b.name as warename,bp.counter,c.name as countername,bp.goldcode,bg.name as goldname,bp.goldweight,
                        bp.stonecode,bs.name as stonename,bp.stoneweight,bp.stylecode,be.name as stylename,b.labelweight,
                        bp.classcode,bc.name as classname,bp.principalmark,bp.principalnum,bp.principalweight, bp.basecost,
                         bp.totalprincipal,bp.baseaverprice,bp.principalgoldweight,
                            bp.principalpurity,bp.assistgoldweight,bp.averprice,bp.totalprice,bp.assistgoldweight 
                        from bck_principal bp
                        inner join bck_counter c on bp.counter=c.code
                        inner join bas_gold_base bg on bp.goldcode=bg.code
                        inner join bas_stone bs on bp.stonecode=bs.code
                        inner join bas_bep_base be on bp.stylecode=be.code
                        inner join bas_class bc on bp.classcode=bc.code
                        inner join bas_ware b on bp.warecode=b.code                                                  
                        where totalprincipal <> 0 and totalprice<>0 and bp.counter=@outcountercode";
                SqlCeParameter[] paras = { 
                                         
                                     new SqlCeParameter("@outcountercode",outcountercode)};
                result = db.ExecQuerySql(sql, paras, ref strOutParameter, bXmlFormat, bWithSchema);
            }
            OutParameter = strOutParameter;
            return result;
        }

        /// <summary>
        /// 单据信息
        /// </summary>
        /// <returns></returns>
        public bool GetBillInfo(string range)
        {
            // Lists bills of type 3 from bck_movebill with the receiving shop's department name,
            // newest makedate first.
            bool result = false;
            string strOutParameter = "";
            string sql = "";
            // Only the text "0" selects every type 3 bill; any other value, null included, adds
            // moveoutmoney IS NULL and so lists only bills that have no value in that column.
            if (range == "0")
            {
                sql = @"SELECT inconuter, movenum, billnum, 
                                  makedate, moveinshop CODE, movenum1,deptname AS countername,
			                      movein1 
		                        FROM bck_movebill mb 
		                        LEFT JOIN tc_dept d ON mb.moveinshop=d.deptcode 
		                        WHERE mb.type=3 ORDER BY mb.makedate DESC";
            }
            else
            {
                sql = @"SELECT inconuter,movenum, billnum, 
                               makedate, moveinshop CODE, movenum1,deptname AS countername,
			                   movein1 FROM bck_movebill mb 
                               LEFT JOIN tc_dept d ON mb.moveinshop=d.deptcode 
		                       WHERE mb.type=3 AND moveoutmoney IS NULL  ORDER BY mb.makedate DESC";
            }

            SqlDB db = new SqlDB();


            // Neither statement has placeholders, so null is passed for the parameters.
            result = db.ExecQuerySql(sql, null, ref strOutParameter, bXmlFormat, bWithSchema);

            OutParameter = strOutParameter;
            return result;
        }

        /// <summary>
        /// 单据明细信息
        /// </summary>
        /// <returns></returns>
        public bool GetBillDetail(string billnum)
        {
            bool result = false;
            string strOutParameter = "";
            // Returns every column of the bill header rows whose billnum equals the bound bill
            // number.
            string sql = @"select * from bck_movebill where billnum=@billnum";
            SqlCeParameter[] paras = { 
                                         new SqlCeParameter("@billnum",billnum)};
            SqlDB db = new SqlDB();


            result = db.ExecQuerySql(sql, paras, ref strOutParameter, bXmlFormat, bWithSchema);

            OutParameter = strOutParameter;
            return result;
        }

        /// <summary>
        /// 查询零售商品信息
        /// </summary>
        /// <param name="warecode">商品编码</param>
        /// <param name="shopcode">当前柜组代码/店铺代码</param>
        /// <returns></returns>
        public bool Get(string shopcode, string warecode, bool isIncludeLeftWeight)
        {
            // Groups the retail stock of one ware from the view v_getkcwarddr by class, gold,
            // style and stone codes, counter and principal weight, joining SA_STOCK rows of the
            // same ware to get a weighted shop cost and a piece count.
            bool result = false;
            string strOutParameter = "";
            string strShopWhere = "";
            // The shop filter text is inserted into each inner subquery through {0}; it is only
            // built when shopcode is given, matching the parameter array built at the end.
            if (!string.IsNullOrEmpty(shopcode))
            {
                strShopWhere = @" and bp.shopcode=@shopcode ";
            }
            string sql = ""; 
            // With isIncludeLeftWeight the result is a UNION of groups from rows with non-zero
            // totalprincipal, carrying the remaining price and weight, and groups from rows with
            // totalprincipal 0, whose remaining values are 0 and out codes null; UNION also drops
            // duplicate rows. Without it only rows with non-zero totalprincipal and totalprice are
            // grouped.
            if (isIncludeLeftWeight)
            {
                // Inner subquery: shopcost is the tablenum-weighted average of SA_STOCK shopcost
                // and _tablenum the summed tablenum; cost 100 on 2 pieces and 130 on 1 give 330 /
                // 3 = 110 and _tablenum 3. Outer: leftprice is summed price minus out_tablenum
                // times totalprice over _tablenum, and leftprincipalweight is the largest
                // totalprincipal minus summed out_tablenum. Example: price 300, 3 pieces, 1 out
                // gives leftprice 300 - 100 = 200.
                sql += string.Format(@"select 'false' as checked, 'false' as isedit, classcode,goldcode,stylecode,stonecode,principalweight as outprincipalweight, 
                                                MAX(warecode) as warecode,counter AS incounter,MAX(warecode) as outwarecode, MAX(counter) AS outcounter,
                                                sum(isnull(totalprice,0)) price,MAX(totalprincipal) principalweight, MAX(totalprincipal) as outtotalprincipal,
                                                MAX(baseaverprice) baseaverprice,
                                                MAX(assistgoldweight) assistgoldweight,
                                                MAX(principalgoldweight) principalgoldweight,
                                                sum(isnull(totalprice,0))-sum(isnull(out_tablenum,0)*isnull(totalprice,0)/isnull(_tablenum,1)) as leftprice,
                                                MAX(totalprincipal)-SUM(isnull(out_tablenum,0)) as leftprincipalweight,
                                                MAX(_tablenum) as _tablenum,
                                                null as out_tablenum,null as outassistgoldweight,null as outprincipalgoldweight,null as outprice
                                                FROM
                                                (select bp.*,sum(isnull(bs.shopcost,0)*isnull(bs.tablenum,0))/sum(isnull(bs.tablenum,0)) as shopcost,
                                                sum(isnull(bs.tablenum,0)) _tablenum from v_getkcwarddr bp
                                                left join SA_STOCK bs
                                                on bp.warecode=bs.warecode
                                                {0}
                                                where bp.warecode=@warecode
                                                group by bp.warecode
                                                ,counter,principalmark,principalnum,
                      principalweight,bp.principalgoldweight,bp.principalpurity,assistmark,assistnum,assistgoldweight,bp.basecost,bp.cost,baseaverprice,
                      averprice,totalprincipal,totalprice,bp.saleprice,markettotalprice,bp.shopcode,bp.state,madedate,operdate,
                      operid,shopcost,returncost,totalassistgoldweight,tablenum) W
                           where W.totalprincipal <>0  
                            group by classcode,goldcode,stylecode,stonecode, counter,W.principalweight
                            union
                            select 'false' as checked, 'false' as isedit, classcode,goldcode,stylecode,stonecode,principalweight as outprincipalweight, 
                                                MAX(warecode) as warecode,counter AS incounter,null as outwarecode, null AS outcounter,
                                                sum(isnull(totalprice,0)) price,MAX(totalprincipal) principalweight, MAX(totalprincipal) as outtotalprincipal,
                                                MAX(baseaverprice) baseaverprice,
                                                MAX(assistgoldweight) assistgoldweight,
                                                MAX(principalgoldweight) principalgoldweight,
                                                0 as leftprice,0 as leftprincipalweight,0 as _tablenum,
                                                null as out_tablenum,null as outassistgoldweight,null as outprincipalgoldweight,null as outprice
                                                FROM
                                                (select bp.*,sum(isnull(bs.shopcost,0)*isnull(bs.tablenum,0))/sum(isnull(bs.tablenum,0)) as shopcost,
                                                sum(isnull(bs.tablenum,0)) _tablenum from v_getkcwarddr bp
                                                left join SA_STOCK bs
                                                on bp.warecode=bs.warecode
                                                {0}
                                                where bp.warecode=@warecode
                                                group by bp.warecode
                                                ,counter,principalmark,principalnum,
                      principalweight,bp.principalgoldweight,bp.principalpurity,assistmark,assistnum,assistgoldweight,bp.basecost,bp.cost,baseaverprice,
                      averprice,totalprincipal,totalprice,bp.saleprice,markettotalprice,bp.shopcode,bp.state,madedate,operdate,
                      operid,shopcost,returncost,totalassistgoldweight,tablenum) W
                           where W.totalprincipal=0", strShopWhere);
            }
            else
            {
                // Same grouping as the first half of the UNION above, with the extra totalprice<>0
                // row filter and no zero-weight half.
                sql += string.Format(@"select 'false' as checked, 'false' as isedit, classcode,goldcode,stylecode,stonecode,principalweight as outprincipalweight, 
                                                MAX(warecode) as warecode,counter AS incounter,MAX(warecode) as outwarecode, MAX(counter) AS outcounter,
                                                sum(isnull(totalprice,0)) price,MAX(totalprincipal) principalweight, MAX(totalprincipal) as outtotalprincipal,
                                                MAX(baseaverprice) baseaverprice,
                                                MAX(assistgoldweight) assistgoldweight,
                                                MAX(principalgoldweight) principalgoldweight,
                                                sum(isnull(totalprice,0))-sum(isnull(out_tablenum,0)*isnull(totalprice,0)/isnull(_tablenum,1)) as leftprice,
                                                MAX(totalprincipal)-SUM(isnull(out_tablenum,0)) as leftprincipalweight,
                                                MAX(_tablenum) as _tablenum,
                                                null as out_tablenum,null as outassistgoldweight,null as outprincipalgoldweight,null as outprice
                                                FROM
                                                (select bp.*,sum(isnull(bs.shopcost,0)*isnull(bs.tablenum,0))/sum(isnull(bs.tablenum,0)) as shopcost,
                                                sum(isnull(bs.tablenum,0)) _tablenum from v_getkcwarddr bp
                                                left join SA_STOCK bs
                                                on bp.warecode=bs.warecode
                                                {0}
                                                where bp.warecode=@warecode
                                                group by bp.warecode
                                                ,counter,principalmark,principalnum,
                      principalweight,bp.principalgoldweight,bp.principalpurity,assistmark,assistnum,assistgoldweight,bp.basecost,bp.cost,baseaverprice,
                      averprice,totalprincipal,totalprice,bp.saleprice,markettotalprice,bp.shopcode,bp.state,madedate,operdate,
                      operid,shopcost,returncost,totalassistgoldweight,tablenum) W
                           where W.totalprincipal <>0  and totalprice<>0
                            group by classcode,goldcode,stylecode,stonecode, counter,W.principalweight", strShopWhere);
            }
            // @shopcode is bound exactly when the shop filter text was inserted, so placeholders
            // and parameters stay matched.
            SqlCeParameter[] paras = string.IsNullOrEmpty(shopcode)
                ? new SqlCeParameter[] { new SqlCeParameter("@warecode", warecode) }
                : new SqlCeParameter[] { new SqlCeParameter("@warecode", warecode), new SqlCeParameter("@shopcode", shopcode) };
            SqlDB db = new SqlDB();
            result = db.ExecQuerySql(sql, paras, ref strOutParameter, bXmlFormat, bWithSchema);
            OutParameter = strOutParameter;
            return result;
        }


        /// <summary>
        /// 查询零售商品信息
        /// </summary>
        /// <param name="strQueryInfo">商品编码、柜组编码、成色编码</param>
        /// <param name="shopcode">当前柜组代码/店铺代码</param>
        /// <returns></returns>
        public bool GetByCounter(string strQueryInfo, bool isIncludeLeftWeight, string shopcode)
        {
            bool bResult = false;
            string strOutPara = "";
            // The query text must split into at least ware code, counter and gold code; a failed
            // parse or fewer than three parts returns false with the input echoed in OutParameter.
            string[] strInfo = Utility.StringDealer.ParseStringParam_sx(strQueryInfo);
            if (strInfo == null || strInfo.Length < 3)
            {
                OutParameter = "输入参数错误：" + strQueryInfo;
                return false;
            }
            string warecode = strInfo[0];
            string counter = strInfo[1];
            string goldcode = strInfo[2];

            // bFirst records whether a WHERE has been written: the first filter opens with "
            // where", later ones continue with " and". Example: empty ware code, counter C1 and
            // gold code G give " where bp.counter=@countercode and bp.goldcode=@goldcode".
            bool bFirst = false;

            // Room for the four possible filter values; iIndex is the next free slot, and slots of
            // skipped filters stay null in the array passed to ExecQuerySql.
            SqlCeParameter[] paras = new SqlCeParameter[4];
            int iIndex = 0;
            string strSql = @"select 'false' as checked, 'false' as isedit, bp.warecode,b.name as warename,bp.counter as incounter, MAX(bp.warecode) as outwarecode, MAX(bp.counter) AS outcounter,c.name as countername,bp.goldcode,bg.name as goldname,bp.goldweight,
                                bp.stonecode,bs.name as stonename,bp.stoneweight,bp.stylecode,be.name as stylename,
                                bp.classcode,bc.name as classname,bp.principalmark,bp.principalnum,bp.principalweight, bp.basecost,
                                bp.totalprincipal,bp.baseaverprice,
                                bp.principalgoldweight as outprincipalgoldweight,bp.principalpurity,SUM(isnull(bp.assistgoldweight,0)) as outassistgoldweight,bp.averprice,
                                sum(isnull(totalprice,0)) price,sum(isnull(totalprice,0)) as leftprice 
                                from bck_principal bp
                                inner join bck_counter c on bp.counter=c.code
                                inner join bas_gold_base bg on bp.goldcode=bg.code
                                inner join bas_stone bs on bp.stonecode=bs.code
                                inner join bas_bep_base be on bp.stylecode=be.code
                                inner join bas_class bc on bp.classcode=bc.code
                                inner join bas_ware b on bp.warecode=b.code";

            // An empty part means no filter on that column.
            if (warecode.Length > 0)
            {
                if (bFirst)
                {
                    strSql += " and bp.warecode=@warecode";
                }
                else
                {
                    bFirst = true;
                    strSql += " where bp.warecode=@warecode";
                }
                paras[iIndex++] = new SqlCeParameter("@warecode", warecode);
            }

            if (counter.Length > 0)
            {
                if (bFirst)
                {
                    strSql += " and bp.counter=@countercode";
                }
                else
                {
                    bFirst = true;
                    strSql += " where bp.counter=@countercode";
                }
                paras[iIndex++] = new SqlCeParameter("@countercode", counter);
            }

            // The shop filter uses the method's shopcode argument, not a part of strQueryInfo.
            if (shopcode.Length > 0)
            {
                if (bFirst)
                {
                    strSql += " and bp.shopcode=@showroomcode";
                }
                else
                {
                    bFirst = true;
                    strSql += " where bp.shopcode=@showroomcode";
                }
                paras[iIndex++] = new SqlCeParameter("@showroomcode", shopcode);
            }

            if (goldcode.Length > 0)
            {
                if (bFirst)
                {
                    strSql += " and bp.goldcode=@goldcode";
                }
                else
                {
                    bFirst = true;
                    strSql += " where bp.goldcode=@goldcode";
                }
                paras[iIndex++] = new SqlCeParameter("@goldcode", goldcode);
            }

            // isIncludeLeftWeight restricts the list to rows with totalprincipal 0; otherwise rows
            // with non-zero totalprincipal and totalprice are kept. Either way a condition is
            // added, so a WHERE clause always precedes the GROUP BY.
            if (isIncludeLeftWeight)
            {
                if (bFirst)
                {
                    strSql += " and bp.totalprincipal=0";
                }
                else
                {
                    bFirst = true;
                    strSql += " where bp.totalprincipal=0";
                }
            }

            else if (bFirst)
            {
                strSql += " and bp.totalprincipal <> 0 and totalprice<>0";
            }
            else
            {
                bFirst = true;
                strSql += " where bp.totalprincipal <> 0 and totalprice<>0";
            }
            // Each selected column that is not aggregated appears here, as the GROUP BY requires;
            // price, leftprice and outassistgoldweight are sums over the rows of a group, and the
            // out codes are their largest values.
            strSql += @" group by bp.warecode,b.name,bp.counter,c.name,bp.goldcode,bg.name,bp.goldweight,bp.stonecode,bs.name,bp.stoneweight,bp.stylecode,be.name,
                                bp.classcode,bc.name,bp.principalmark,bp.principalnum,bp.principalweight,bp.basecost,bp.totalprincipal,bp.baseaverprice,
                                bp.principalgoldweight,bp.principalpurity,bp.averprice";
            SqlDB db = new SqlDB();

            bResult = db.ExecQuerySql(strSql, paras, ref strOutPara, bXmlFormat, bWithSchema);

            OutParameter = strOutPara;
            return bResult;
        }

        /// <summary>
        /// 收回
        /// </summary>
        /// <param name="strQueryInfo"></param>
        /// <returns></returns>
        public bool GetBack(string strQueryInfo)
        {
            //拆分查询条件
            string[] strInfo = Utility.StringDealer.ParseStringParam_sx(strQueryInfo);
            // Needs at least five parts: in-counter, gold code, bound flag, begin date and end
            // date. With eight or more parts, parts 5 to 7 add class, style and shop filters; with
            // six or seven those extra parts are ignored.
            if (strInfo == null || strInfo.Length < 5)
            {
                OutParameter = "输入参数错误：" + strQueryInfo;
                return false;
            }
            string shopcode = "";
            string countercode = "";
            string goldcode = "";
            string boundflag = "";
            string beginTime = "";
            string endTime = "";
            string classcode = "";
            string stylecode = "";
            countercode = strInfo[0];
            goldcode = strInfo[1];
            boundflag = strInfo[2];
            beginTime = strInfo[3];
            endTime = strInfo[4];
            if (strInfo.Length >= 8)
            {
                classcode = strInfo[5];
                stylecode = strInfo[6];
                shopcode = strInfo[7];
            }

            // Eight slots hold the up to seven values that can be bound; unused slots stay null.
            SqlCeParameter[] paras = new SqlCeParameter[8];
            int iIndex = 0;
            // Only bills of type 3 are read; each non-empty part below adds one AND filter on the
            // bill header.
            string strSql = @"SELECT bm.billnum,bm.inconuter as countercode,incounter.name as countername,bm.makedate,bm.outwarrant as warecode,bm.fineness,bm.labelweight,bm.principalweight,bm.keepgoldweight,bm.warecost,bm.stonecost,bm.stonefees,bm.totalwarecost,bm.makedate,bm.warename,bm.outcounter as outcounter,bm.outcounter as outcountername,
	                                            bm.incounter as incounter,incounter.name as incountername,bm.outwarrant as outwarrant,bm.keepgoldweight as outkeepgoldweight,bm.fineness as outfineness,bm.labelweight as outlabelweight,bm.principalweight as outprincipalweight,bm.totalwarecost as outtotalwarecost,bm.warename as outwarename,bm.makedate as outmakedate,bm.warecost as outwarecost,bm.stonecost as outstonecost,bm.stonefees as outstonefees,bm.totalwarecost as outtotalwarecost
	                                            FROM bck_movebill bm 
	                                            INNER JOIN bck_counter incounter ON bm.inconuter=incounter.code 
	                                            INNER JOIN bck_counter outcounter ON bm.outcounter=outcounter.code 
	                                            WHERE type=3";
            if (countercode.Length > 0)
            {
                strSql += " and bm.inconuter=@countercode";
                paras[iIndex++] = new SqlCeParameter("@countercode", countercode);
            }
            if (goldcode.Length > 0)
            {
                strSql += " and bm.goldcode=@goldcode";
                paras[iIndex++] = new SqlCeParameter("@goldcode", goldcode);
            }
            // The date range is applied only when the bound flag part is "1" and at least one date
            // is given; both bounds are then bound, an empty one as empty text.
            if (boundflag == "1")
            {
                if (beginTime.Length > 0 || endTime.Length > 0)
                {
                    strSql += " and (makedate>=@bdate AND makedate<=@edate)";
                    paras[iIndex++] = new SqlCeParameter("@bdate", beginTime);
                    paras[iIndex++] = new SqlCeParameter("@edate", endTime);
                }
            }
            if (classcode.Length > 0)
            {
                strSql += " and bm.classcode=@classcode";
                paras[iIndex++] = new SqlCeParameter("@classcode", classcode);
            }
            if (stylecode.Length > 0)
            {
                strSql += " and bm.stylecode=@stylecode";
                paras[iIndex++] = new SqlCeParameter("@stylecode", stylecode);
            }
            if (shopcode.Length > 0)
            {
                strSql += " and bm.inshop=@showroomcode";
                paras[iIndex++] = new SqlCeParameter("@showroomcode", shopcode);
            }

            SqlDB db = new SqlDB();
            string strOutParameter = "";
            bool result = db.ExecQuerySql(strSql, paras, ref strOutParameter, bXmlFormat, bWithSchema);

            OutParameter = strOutParameter;
            return result;

        }

        /// <summary>
        /// 汇总信息
        /// </summary>
        /// <param name="grouptype">0-按金店 1-按金厂</param>
        /// <returns></returns>
        public bool GetOldSummaryKc(string grouptype, string shopcode)
        {
            // Sums weights, losses, costs and prices of principal rows per shop or per gold code,
            // optionally for one shop.
            bool result = false;
            string strOutParameter = "";
            string shopwhere = "";
            SqlCeParameter[] paras = null;
            // paras stays null without a shop code, because the statement then has no placeholder.
            if (!string.IsNullOrEmpty(shopcode))
            {
                shopwhere = "and c.shopcode=@shopcode ";
                paras = new SqlCeParameter[] { new SqlCeParameter("@shopcode", shopcode) };
            }
            string groupsql = "";
            string columns = "";
            // "0" groups by the counter's shop, "1" and any other value by gold code; grouptype
            // must not be null, since Equals is called on it.
            if (grouptype.Equals("0"))
            {
                columns = "c.shopcode as showroomcode,c.name as showroomname,";
                groupsql = "group by c.shopcode,c.name order by c.shopcode";
            }
            else if (grouptype.Equals("1"))
            {
                columns = "bg.code as goldcode,bg.name as goldname,";
                groupsql = "group by bg.code,bg.name order by bg.code";
            }
            else
            {
                columns = "bg.code as goldcode,bg.name as goldname,";
                groupsql = "group by bg.code,bg.name order by bg.code";
            }
            // Comma joins with their join conditions in WHERE: shopwhere begins with "and" so it
            // extends those conditions, and groupsql supplies both the GROUP BY and the ORDER BY.
            string strsql = string.Format(@"SELECT {0}
                                            SUM(b.goldweight) goldweight ,
                                            SUM(b.principalweight) principalweight ,
                                            SUM(b.assistgoldweight) assistgoldweight,
                                            SUM(b.boundloss) boundloss,
                                            SUM(b.storageloss) storageloss,
                                            SUM(basecost) basecost,
                                            SUM(cost) cost,
                                            SUM( b.totalprincipal ) totalprincipal,
                                            SUM( b.totalprice ) totalprice,
                                            SUM(b.markettotalprice) AS markettotalprice
                                            FROM bck_counter c,bck_principal b,bas_gold_base bg
                                            WHERE c.code = b.counter AND b.goldcode=bg.code {1}
                                            {2}", columns, shopwhere, groupsql);
            SqlDB db = new SqlDB();
            result = db.ExecQuerySql(strsql, paras, ref strOutParameter, bXmlFormat, bWithSchema);
            OutParameter = strOutParameter;
            return result;
        }

        /// <summary>
        /// 查询指定金厂的回收明细
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public bool GetDetailInfo4Old(string condition)
        {
            bool result = false;
            string strOutParameter = "";
            string strWhere = "";
            //解析查询条件
            SqlCeParameter[] parms = ConditionHelper.GetParameters(condition, out strWhere);
            // Returns all principal rows with non-zero totalprincipal that also meet the parsed
            // condition, whose fragment is formatted in after that fixed filter.
            string strSql = string.Format(@"SELECT * FROM bck_principal bp 
                                           WHERE bp.totalprincipal<>0 {0}", strWhere);
            SqlDB db = new SqlDB();
            result = db.ExecQuerySql(strSql, parms, ref strOutParameter, bXmlFormat, bWithSchema);

            OutParameter = strOutParameter;
            return result;
        }


        /// <summary>
        /// 合并
        /// </summary>
        /// <param name="opcode">操作员代码</param>
        /// <param name="shopcode">柜组代码</param>
        /// <param name="countercode">入柜组code</param>
        /// <param name="billnum">单据编号</param>
        /// <param name="oldcode">出柜组code</param>
        /// <param name="strXmlOldGoldMergeInfo">旧金回收dataset的XML</param>
        /// <returns></returns>
        public bool Merge(string opcode, string shopcode, string countercode, string billnum, string oldcode, string strXmlOldGoldMergeInfo)
        {
            // Created before the try block so the finally block can close it on every path,
            // including the early returns.
            SqlDB db = new SqlDB();
            try
            {
                string outcounter = oldcode;
                // The XML must turn into a table with outprincipalnum, outtotalprincipal,
                // outtotalprice and outwarecode columns; a null table stops here with the XML
                // echoed in OutParameter.
                DataTable dtInfo = Utility.XMLDataSetConverter.XMLToDataTable(strXmlOldGoldMergeInfo);
                if (dtInfo == null)
                {
                    OutParameter = "XML格式错误：" + strXmlOldGoldMergeInfo;
                    return false;
                }
                string strErrInfo = "";
                // The connection must be open before queueing, because SyncKucunInfo reads from it
                // while the statements are being collected.
                if (!db.OpenDB(ref strErrInfo))
                {
                    OutParameter = strErrInfo;
                    return false;
                }

                int totalnum = 0;
                double totalprincipalweight = 0;
                double totalprice = 0;

                List<string> warecodelist = new List<string>();

                // Sums the rows and collects their ware codes. Example: rows with (1, 5.0, 1500)
                // and (2, 7.5, 2400) give totalnum 3, weight 12.5 and price 3900.
                for (int i = 0; i < dtInfo.Rows.Count; i++)
                {
                    totalnum += Utility.StringConvert.str2int32(dtInfo.Rows[i]["outprincipalnum"].ToString());
                    totalprincipalweight += Utility.StringConvert.str2double(dtInfo.Rows[i]["outtotalprincipal"].ToString());
                    totalprice += Utility.StringConvert.str2double(dtInfo.Rows[i]["outtotalprice"].ToString());

                    warecodelist.Add(dtInfo.Rows[i]["outwarecode"].ToString());
                }

                // Price per unit of weight: 3900 / 12.5 gives 312. This is double division, so a
                // total weight of 0 yields infinity or NaN instead of an exception.
                double averprice = totalprice / totalprincipalweight;

                // Header of the merge bill: OUTconuter receives oldcode through the parameter
                // named @warecode, inconuter and movein1 both receive countercode, and the totals
                // fill both the plain and the out columns.
                string sql = @"insert into bck_movebill(billnum,OUTconuter,inconuter,opcode,totalweight,outtotalprincipal,totalprice,movein1,outtotalprice,outAveprice,moveinshop,makedate) 
                                    values(@billnum,@warecode,@incounter,@opcode,@totalweight,@outtotalprincipal,@totalprice,@countercode,@outtotalprice,@outAveprice,@showroomcode,getdate())";
                SqlCeParameter[] paras = { 
                                             new SqlCeParameter("@billnum",billnum),                                           
                                             new SqlCeParameter("@warecode",outcounter),
                                             new SqlCeParameter("@incounter",countercode),
                                             new SqlCeParameter("@opcode",opcode), 
                                             new SqlCeParameter("@totalweight",totalprincipalweight), 
                                             new SqlCeParameter("@outtotalprincipal",totalprincipalweight),
                                             new SqlCeParameter("@totalprice",totalprice), 
                                             new SqlCeParameter("@countercode",countercode),
                                             new SqlCeParameter("@outtotalprice",totalprice), 
                                             new SqlCeParameter("@outAveprice",averprice),
                                             new SqlCeParameter("@showroomcode",shopcode)
                                     };
                // Queued only; SyncKucunInfo then queues the counter update before the bck_bill
                // and detail rows, and all of them run together at ExecSQLTran.
                db.AddSQL(sql, paras);

                //修改本柜组库存
                SyncKucunInfo(ref db, warecodelist, outcounter);
                
                //写入账单
                sql = @"insert into bck_bill(billnum,outcounter,incounter,uid,totalnum,totalweight,totalprice,totalcost,makedate) 
                                    values(@billnum,@outcounter,@incounter,@opcode,@totalnum,@totalweight,@totalprice,@totalcost,getdate())";
                // The bck_bill row repeats the summed price as totalcost.
                paras = new SqlCeParameter[]{ 
                                             new SqlCeParameter("@billnum",billnum),                                           
                                             new SqlCeParameter("@outcounter",outcounter),
                                             new SqlCeParameter("@incounter",countercode),
                                             new SqlCeParameter("@opcode",opcode),                                            
                                             new SqlCeParameter("@totalnum",totalnum),
                                             new SqlCeParameter("@totalweight",totalprincipalweight),                                            
                                             new SqlCeParameter("@totalprice",totalprice),
                                             new SqlCeParameter("@totalcost",totalprice)
                                     };
                db.AddSQL(sql, paras);

                // One insert per XML row copies principalnum and totalprincipal from every
                // bck_realstock row of that ware, whatever its counter; a ware listed twice is
                // copied twice.
                for (int i = 0; i < dtInfo.Rows.Count; i++)
                {
                    sql = @"insert into bck_billdetail(billnum,warecode,totalnum,totalweight) 
                                    select @billnum,warecode,principalnum,totalprincipal from bck_realstock where warecode=@warecode";
                    paras = new SqlCeParameter[]{ 
                                             new SqlCeParameter("@warecode",dtInfo.Rows[i]["outwarecode"].ToString()),
                                             new SqlCeParameter("@billnum",billnum)
                                     };
                    db.AddSQL(sql, paras);
                }
                // Closed once the reads are done, before ExecSQLTran; the finally block calls
                // CloseDB a second time.
                db.CloseDB();
                string strSqlError = "";
                bool result = db.ExecSQLTran(ref strSqlError);

                if (!result)
                {
                    OutParameter = strSqlError;
                }
                else
                {
                    // On success the caller gets the bill number back in OutParameter.
                    OutParameter = billnum;
                }

                return result;

            }
            catch (Exception ex)
            {
                // Any exception, including a missing column in the XML rows, ends here with
                // message and stack trace, and the method returns false below.
                OutParameter = ex.Message + ex.StackTrace;
            }
            finally
            {
                db.CloseDB();
            }
            return false;
        }

        /// <summary>
        /// 同步金店库存信息
        /// </summary>
        /// <param name="db">db对象</param>
        /// <param name="warecodelist">商品代码</param> 
        /// <param name="counterCode">柜组代码</param>
        private void SyncKucunInfo(ref SqlDB db, List<string> warecodelist, string counterCode)
        {
            // Nothing is queued for an empty list; returning here also keeps warecodelist[0] and
            // the later Substring from failing.
            if (warecodelist.Count == 0)
            {
                return;
            }
            string strErrInfo = "";
            //读取商品明细
            string sql = string.Format(@"select goldcode,stonecode,stylecode,classcode ,basecost,(principalpurity*2/100)*basecost as goldcost,(totalassistgoldweight/strholes)*stonecost AS stonecost,isnull(ckjg,0) AS stylecost,
                                         strholes as stonetablenum from v_vipgoldstock where warecode='{0}'", SqlText(warecodelist[0]));
            // SqlStr plus GetDataSet runs this read at once on the caller's open connection,
            // unlike the statements queued with AddSQL.
            db.SqlStr = sql;
            DataSet ds = db.GetDataSet(null, "tab", ref strErrInfo);
            // Without a result table the counter is left unchanged, and Merge still queues and
            // runs its bill rows.
            if (ds == null || ds.Tables.Count == 0)
            {
                return;
            }
            // Row 0 is read below, so the view is expected to return at least one row for this
            // ware.
            DataTable dtWare = ds.Tables["tab"];
            int goldcode = 0;
            int stonecode = 0;
            int stylecode = 0;
            int classcode = 0;
            // Codes default to 0 and the base cost to 10.0 when the result lacks the column.
            double basecost = 10.0;
            if (dtWare.Columns.Contains("goldcode"))
            {
                goldcode = Utility.StringConvert.str2int32(dtWare.Rows[0]["goldcode"].ToString());
            }
            else
            {
                goldcode = 0;
            }
            if (dtWare.Columns.Contains("stonecode"))
            {
                stonecode = Utility.StringConvert.str2int32(dtWare.Rows[0]["stonecode"].ToString());
            }
            if (dtWare.Columns.Contains("stylecode"))
            {
                stylecode = Utility.StringConvert.str2int32(dtWare.Rows[0]["stylecode"].ToString());
            }
            if (dtWare.Columns.Contains("classcode"))
            {
                classcode = Utility.StringConvert.str2int32(dtWare.Rows[0]["classcode"].ToString());
            }
            if (dtWare.Columns.Contains("basecost"))
            {
                basecost = Utility.StringConvert.str2double(dtWare.Rows[0]["basecost"].ToString());
            }

            //读取全部商品的汇总
            string warecodes = string.Empty;
            // Builds a quoted, escaped list with a leading comma that Substring(1) removes.
            // Example: A1 and B'2 give 'A1','B''2'.
            for (int i = 0; i < warecodelist.Count; i++)
            {
                warecodes = string.Concat(warecodes, ",'", SqlText(warecodelist[i]), "'");
            }
            sql = string.Format(@"select sum(goldweight) as goldweight,sum(stoneweight) as stoneweight,sum(goldcost) as goldcost,sum(stonecost) as stonecost,
                                  sum(isnull(ckjg,0)) as stylecost,sum(totalprice) as allprice,count(*) as principalnum from v_vipgoldstock where warecode in ({0})", warecodes.Substring(1));
            double goldweight = 0.0;
            double stoneweight = 0.0;
            double goldcost = 0.0;//成色
            double stonecost = 0.0;
            double stylecost = 0.0;//款式
            double allprice = 0.0;
            // principalnum keeps its start value 1 only when the totals query returns no table or
            // lacks the column; count(*) itself gives 0 when no view rows match.
            int principalnum = 1;
            db.SqlStr = sql;
            DataSet dsTotal = db.GetDataSet(null, "tab1", ref strErrInfo);
            if (dsTotal != null && dsTotal.Tables.Count > 0)
            {
                dtWare = dsTotal.Tables["tab1"];
                if (dtWare.Columns.Contains("goldweight"))
                {
                    // Totals are converted with str2double2, while the per-ware values above use
                    // str2double.
                    goldweight = Utility.StringConvert.str2double2(dtWare.Rows[0]["goldweight"].ToString());
                }
                if (dtWare.Columns.Contains("stoneweight"))
                {
                    stoneweight = Utility.StringConvert.str2double2(dtWare.Rows[0]["stoneweight"].ToString());
                }
                if (dtWare.Columns.Contains("goldcost"))
                {
                    goldcost = Utility.StringConvert.str2double2(dtWare.Rows[0]["goldcost"].ToString());
                }
                if (dtWare.Columns.Contains("stonecost"))
                {
                    stonecost = Utility.StringConvert.str2double2(dtWare.Rows[0]["stonecost"].ToString());
                }
                if (dtWare.Columns.Contains("stylecost"))
                {
                    stylecost = Utility.StringConvert.str2double2(dtWare.Rows[0]["stylecost"].ToString());
                }
                if (dtWare.Columns.Contains("allprice"))
                {
                    allprice = Utility.StringConvert.str2double2(dtWare.Rows[0]["allprice"].ToString());
                }
                if (dtWare.Columns.Contains("principalnum"))
                {
                    principalnum = Utility.StringConvert.str2int32(dtWare.Rows[0]["principalnum"].ToString());
                }
            }

            //修改柜组的总金额
            sql = @"UPDATE bck_counter SET totalgoldweight=totalgoldweight+@goldweight, totalstoneweight=totalstoneweight+@stoneweight, 
                        totalgoldcost=totalgoldcost+@goldcost, totalstonecost=totalstonecost+@stonecost, totalstylecost=totalstylecost+@stylecost, 
                        allprice=allprice+@allprice, principalnum=principalnum+@principalnum, basecost=@basecost,
                        goldcode=@goldcode, stonecode=@stonecode, stylecode=@stylecode, classcode=@classcode 
                        WHERE code=@warecode  ";
            // The sums are added to the counter's running totals, while basecost and the four
            // codes are overwritten; the row is picked by code equal to counterCode, bound under
            // the name @warecode.
            SqlCeParameter[] paras = { 
                                        new SqlCeParameter("@goldcode",goldcode), 
                                        new SqlCeParameter("@stonecode",stonecode),
                                        new SqlCeParameter("@stylecode",stylecode),
                                        new SqlCeParameter("@classcode",classcode),
                                        new SqlCeParameter("@basecost",basecost),
                                        new SqlCeParameter("@goldweight",goldweight),
                                        new SqlCeParameter("@stoneweight",stoneweight),
                                        new SqlCeParameter("@goldcost",goldcost),
                                        new SqlCeParameter("@stonecost",stonecost),
                                        new SqlCeParameter("@stylecost",stylecost),
                                        new SqlCeParameter("@allprice",allprice),
                                        new SqlCeParameter("@principalnum",principalnum),
                                        new SqlCeParameter("@warecode",counterCode)
                                     };
            // Queued on the caller's SqlDB, so it runs with Merge's other statements at
            // ExecSQLTran.
            db.AddSQL(sql, paras);
        }

        /// <summary>
        /// 红冲
        /// </summary>
        /// <param name="strXmlWareInfo">商品&柜组清单</param>
        /// <returns></returns>
        public bool Red(string billnum, string strXmlWareInfo, string opcode, string outShopCode, string inShopCode, string isall)
        {
            try
            {
                // A null table returns false without setting OutParameter.
                DataTable dt = Utility.XMLDataSetConverter.XMLToDataTable(strXmlWareInfo);

                if (dt == null)
                    return false;
                SqlDB db = new SqlDB();
                string wherewarecode = "";
                // Each outwarecode is escaped and quoted into a comma-led list. Example: rows W1
                // and W2 give ,'W1','W2', which becomes ('W1','W2').
                foreach (DataRow dr in dt.Rows)
                {
                    wherewarecode += string.Format(",'{0}'", SqlText(dr["outwarecode"].ToString()));
                }
                if (!string.IsNullOrEmpty(wherewarecode) && wherewarecode.Length > 1)
                {
                    string warecodes = wherewarecode.Substring(1);
                    wherewarecode = string.Format("({0})", warecodes);
                }
                string wherebill = string.Format(@"billnum='{0}' and warecode in {1}", SqlText(billnum), wherewarecode);

                // For each bill detail of the listed wares a bck_stock row of type 2 is queued
                // with number, weight and price negated, the current time, and opcode as operator,
                // so it offsets the detail's amounts.
                string sql = string.Format(@"insert into bck_stock(billnum,counter,type,warecode,outnumber,outweight,totalprice,makedate,operid)
                                             select billnum,counter,{2},warecode,-totalnum,-totalweight,-totalpricecost,getdate(),'{0}' from bck_billdetail where {1}", SqlText(opcode), wherebill, 2);
                db.AddSQL(sql, null);
                // The reversed detail rows are marked with state 2.
                sql = string.Format(@"update bck_billdetail set state=2 where billnum='{0}' and warecode in {1}", SqlText(billnum), wherewarecode);
                db.AddSQL(sql, null);

                //策略上原来的单据信息变成冲销单 
                if (isall.Equals("1"))
                {
                    // isall "1" flags the whole bill header with boundflag 2; any other value
                    // subtracts the reversed rows' sums from the header instead. isall must not be
                    // null; an exception would be caught below.
                    sql = string.Format(@"update bck_movebill set boundflag=2 where billnum='{0}'", SqlText(billnum));
                    db.AddSQL(sql, null);
                }
                else
                {
                    // The sums are read now, on a separate SqlDB, before any queued statement
                    // runs, and spliced as plain numbers into the header update. Example: sums 2
                    // and 15 turn into totalnum=totalnum-2 and totalprincipal=totalprincipal-15.
                    // No update is queued when the sum query returns no table or no row.
                    string sqlsum = string.Format(@"select sum(totalnum) as outprincipalnum,sum(principalweight) as outtotalprincipal,sum(totalweight) as outprincipalweight,sum(totalpricecost) as outtotalprice
                                                    from bck_billdetail where {0}", wherebill);
                    SqlDB querydb = new SqlDB();
                    string sqlerr = "";
                    DataTable dtSum = querydb.ExecQuerySqlLocal(sqlsum, null, ref sqlerr);
                    if (dtSum != null && dtSum.Rows.Count > 0)
                    {
                        sql = string.Format(@"update bck_movebill set totalnum=totalnum-{1},totalprincipal=totalprincipal-{2},totalweight=totalweight-{3},totalprice=totalprice-{4} where billnum='{0}'",
                            SqlText(billnum), dtSum.Rows[0]["outprincipalnum"], dtSum.Rows[0]["outtotalprincipal"], dtSum.Rows[0]["outprincipalweight"], dtSum.Rows[0]["outtotalprice"]);
                        db.AddSQL(sql, null);
                    }
                }

                // Each listed ware's principal row in the given counter and outShopCode has
                // totalprincipal and totalprice set to 0.
                foreach (DataRow dr in dt.Rows)
                {
                    string towarecode = dr["outwarecode"].ToString();
                    string tocounter = dr["counter"].ToString();
                    sql = @"update bck_principal set totalprincipal=0,totalprice=0 where warecode=@warecode and counter=@countercode and shopcode=@showroomcode";
                    SqlCeParameter[] paras = { 
                                        new SqlCeParameter("@countercode",tocounter), 
                                        new SqlCeParameter("@showroomcode",outShopCode),
                                        new SqlCeParameter("@warecode",towarecode)
                                     };
                    db.AddSQL(sql, paras);
                    // With unittype "1" the ware's principal rows of the local shop are also
                    // marked sync 0, in every counter.
                    if (SystemConfig.unittype == "1")
                    {
                        sql = @"update bck_principal set sync=0 where warecode=@warecode and shopcode=@showroomcode";
                        paras = new SqlCeParameter[] { 
                                        new SqlCeParameter("@warecode",towarecode), 
                                        new SqlCeParameter("@showroomcode",SystemConfig.shopcode)
                                     };
                        db.AddSQL(sql, paras);
                    }
                }

                string strSqlError = "";
                // Runs all queued statements; OutParameter is only set on failure, so on success
                // it keeps its previous value.
                bool result = db.ExecSQLTran(ref strSqlError);
                if (!result)
                {
                    OutParameter = strSqlError;
                }

                return result;

            }
            catch (Exception ex)
            {
                // Exceptions, such as a missing counter or outwarecode column, return false with
                // message and stack trace.
                OutParameter = ex.Message + ex.StackTrace;
                return false;
            }
        }

        /// <summary>
        /// 全额回收/收旧入库
        /// </summary>
        /// <param name="otherParam"></param>
        /// <param name="strXmlOldGoldBack"></param>
        /// <returns></returns>
        public bool Save(string otherParam, string strXmlOldGoldBack)
        {
            string billnum = "";
            string counterCode = "";
            string incounterCode = "";
            string makedate = "";
            string opCode = "";
            //拆分其他参数
            string[] strParams = Utility.StringDealer.ParseStringParam_sx(otherParam);
            // Needs at least five parts: out counter, in counter, make date, operator and bill
            // number.
            if (strParams == null || strParams.Length < 5)
            {
                OutParameter = "输入参数错误：" + otherParam;
                return false;
            }
            counterCode = strParams[0];
            incounterCode = strParams[1];
            makedate = strParams[2];
            opCode = strParams[3];
            // Str2Date parses the date text once; the same value is bound on the header and every
            // detail row.
            System.DateTime dtNow = Utility.StringConvert.Str2Date(makedate);
            billnum = strParams[4];
            DataTable dtInfo = Utility.XMLDataSetConverter.XMLToDataTable(strXmlOldGoldBack);
            if (dtInfo == null)
            {
                OutParameter = "XML格式错误：" + strXmlOldGoldBack;
                return false;
            }
            SqlDB db = new SqlDB();
            string strErrInfo = "";
            if (!db.OpenDB(ref strErrInfo))
            {
                OutParameter = strErrInfo;
                return false;
            }

            // The last XML row carries the totals: the header takes its number, weight and prices,
            // and the loop below stops before it. Example: three rows give detail rows from rows 0
            // and 1 and totals from row 2. The table is expected to hold at least one row.
            int rcount = dtInfo.Rows.Count;
            int totalnum = Utility.StringConvert.str2int32(dtInfo.Rows[rcount - 1]["outprincipalnum"].ToString());

            string bill_sql = @"insert into bck_movebill(billnum,OUTconuter,inconuter,opcode,makedate,totalnum,totalweight,totalprice,totalcost) 
                                    values(@billnum,@moveout,@movein,@opcode,@makedate,@totalnum,@totalweight,@totalprice,@totalcost)";
            // The out counter comes from the first row's OUTCOUNTER column, not from the
            // parameters; the counter part is only used for the GetWare lookups.
            SqlCeParameter[] param = { 
                                             new SqlCeParameter("@billnum",billnum),                                           
                                             new SqlCeParameter("@moveout",dtInfo.Rows[0]["OUTCOUNTER"].ToString()),
                                             new SqlCeParameter("@movein",incounterCode),
                                             new SqlCeParameter("@opcode",opCode),
                                             new SqlCeParameter("@makedate",dtNow),
                                             new SqlCeParameter("@totalnum",totalnum),
                                             new SqlCeParameter("@totalweight",Utility.StringConvert.str2double(dtInfo.Rows[rcount - 1]["outtotalprincipal"].ToString())),
                                             new SqlCeParameter("@totalprice",Utility.StringConvert.str2double(dtInfo.Rows[rcount - 1]["outtotalprice"].ToString())),
                                             new SqlCeParameter("@totalcost",Utility.StringConvert.str2double(dtInfo.Rows[rcount - 1]["totalprice"].ToString()))
                                     };
            db.AddSQL(bill_sql, param);

            short goldcode, stonecode, stylecode, classcode;
            bool bIsGoldBack = false;
            //构建库存明细
            for (int i = 0; i < dtInfo.Rows.Count - 1; i++)
            {
                // GetWare looks the ware up in v_oldgoldstock_Old for counterCode; when found, its
                // codes fill the detail row.
                bIsGoldBack = GetWare(ref db, dtInfo.Rows[i]["outwarecode"].ToString(), counterCode, out goldcode, out stonecode, out stylecode, out classcode);
                // Not found: unless unittype is "1" the save stops with false and the queued
                // statements never run; with unittype "1" SyncOldInfo queues a realstock update or
                // insert instead, and the row gets no detail, stock or sync statement.
                if (!bIsGoldBack)
                {
                    if (SystemConfig.unittype != "1")
                    {
                        return false;
                    }
                    if (!SyncOldInfo(ref db, dtInfo.Rows[i]["outwarecode"].ToString(), incounterCode))
                    {
                        OutParameter = "同步旧金信息失败";
                        return false;
                    }
                    continue;
                }

                int outnum = Utility.StringConvert.str2int32(dtInfo.Rows[i]["outprincipalnum"].ToString());
                string sqlmain = @"insert into bck_billdetail(billnum,warecode,incounter,goldcode,stonecode,stylecode,classcode,totalnum,totalweight,outweight,totalprice,totalcost,makedate) 
                            VALUES(@billnum,@warecode,@incounter,@goldcode,@stonecode,@stylecode,@classcode,@totalnum,@totalweight,@outweight,@totalprice,@totalcost,@makedate)";

                // totalweight and outweight both take outtotalprincipal; totalprice takes
                // outtotalprice and totalcost the row's totalprice.
                SqlCeParameter[] detailparam = { 
                                             new SqlCeParameter("@billnum",billnum),                                           
                                             new SqlCeParameter("@warecode",dtInfo.Rows[i]["outwarecode"].ToString()),
                                             new SqlCeParameter("@incounter",dtInfo.Rows[i]["outcounter"].ToString()),
                                             new SqlCeParameter("@goldcode",goldcode),
                                             new SqlCeParameter("@stonecode",stonecode),
                                             new SqlCeParameter("@stylecode",stylecode),
                                             new SqlCeParameter("@classcode",classcode),
                                             new SqlCeParameter("@totalnum",outnum),
                                             new SqlCeParameter("@totalweight",Utility.StringConvert.str2double(dtInfo.Rows[i]["outtotalprincipal"].ToString())),
                                             new SqlCeParameter("@outweight",Utility.StringConvert.str2double(dtInfo.Rows[i]["outtotalprincipal"].ToString())),
                                             new SqlCeParameter("@totalprice",Utility.StringConvert.str2double(dtInfo.Rows[i]["outtotalprice"].ToString())),
                                             new SqlCeParameter("@totalcost",Utility.StringConvert.str2double(dtInfo.Rows[i]["totalprice"].ToString())),
                                             new SqlCeParameter("@makedate",dtNow)
                                     };
                db.AddSQL(sqlmain, detailparam);


                // The receiving counter's shop is looked up for each row; it names the showroom of
                // the new stock row.
                CounterInfo counter = new CounterInfo();
                string shopcode = counter.GetShopByCounterLocal(incounterCode);
                // The stock row carries only counter, shop, ware and type 1.
                sqlmain = @"insert into bck_stock(counter,showroomcode,warecode,type)
                                            VALUES(@countercode,@showroomcode,@warecode,1)";
                SqlCeParameter[] stockparam = { 
                                             new SqlCeParameter("@countercode",incounterCode),
                                             new SqlCeParameter("@showroomcode",shopcode),
                                             new SqlCeParameter("@warecode",dtInfo.Rows[i]["outwarecode"].ToString())
                                     };
                db.AddSQL(sqlmain, stockparam);

                // With unittype "1" the ware's principal rows of the local shop are marked sync 0.
                if (SystemConfig.unittype == "1")
                {
                    sqlmain = @"update bck_principal set sync=0 where warecode=@warecode and shopcode=@showroomcode";
                    SqlCeParameter[] syncparam = { 
                                             new SqlCeParameter("@warecode",dtInfo.Rows[i]["outwarecode"].ToString()),
                                             new SqlCeParameter("@showroomcode",SystemConfig.shopcode)
                                     };
                    db.AddSQL(sqlmain, syncparam);
                }
            }
            string sqlError="";

            // Runs every queued statement, including those added by SyncOldInfo.
            bool result = db.ExecSQLTran(ref sqlError);
            if (!result)
            {
                OutParameter = sqlError;
            }
            else
            {
                // On success the caller gets the bill number back.
                OutParameter = billnum;
            }
            return result;
        }

        /// <summary>
        /// 同步旧金库存信息（本地没有时从服务器取）
        /// </summary>
        public bool SyncOldInfo(ref SqlDB db, string warecode, string incountercode)
        {
            // Copies one ware's realstock record for incountercode into the caller's queue: a
            // local row is refreshed by an update; a missing one is fetched from the server when
            // unittype is "1" and queued as an insert. Returns false when no row can be found or
            // fetched, or on any exception.
            string sqlerr = "";
            try
            {
                string sql = @"SELECT TOP 1 * FROM bck_realstock WHERE warecode=@warecode AND counter=@countercode";
                SqlCeParameter[] paras = { 
                                        new SqlCeParameter("@warecode",warecode), 
                                        new SqlCeParameter("@countercode",incountercode)
                                     };
                bool bExist = false;
                // The local read runs at once, not through the queue.
                DataTable dt = db.ExecQuerySqlLocal(sql, paras, ref sqlerr);
                if (dt == null || dt.Rows.Count == 0)
                {
                    bExist = false;
                    if (SystemConfig.unittype == "1")
                    {
                        // The setup runs only while the static bInit is false: the server name is
                        // resolved to an address, the port set, then InitServerProxy called; a
                        // failure at either step returns false.
                        if (!ServerRpcProxyerNoUI.bInit)
                        {
                            ServerRpcProxyerNoUI.strServerIP = Utility.NetInfo.DnsParseIp(SystemConfig.serverip);
                            if (string.IsNullOrEmpty(ServerRpcProxyerNoUI.strServerIP))
                            {
                                Console.WriteLine("服务器地址解析失败：{0}", SystemConfig.serverip);
                                OutParameter = "同步旧金信息失败";
                                return false;
                            }
                            ServerRpcProxyerNoUI.strPort = SystemConfig.serverport;
                            if (!ServerRpcProxyerNoUI.InitServerProxy())
                            {
                                Console.WriteLine("服务器代理初始化失败");
                                OutParameter = "同步旧金信息失败";
                                return false;
                            }
                        }
                        // The two values travel as ware#counter, for example W1#C2.
                        string rpcParam = string.Format("{0}#{1}", warecode, incountercode);
                        string rpcErr;
                        dt = ServerRpcProxyerNoUI.GetRPC("GetOldDetail", rpcParam, out rpcErr, null);
                        if (dt == null || dt.Rows.Count == 0)
                        {
                            OutParameter = "同步旧金信息失败";
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    bExist = true;
                }

                if (dt != null && dt.Rows.Count >= 1)
                {
                    // Defaults stand for columns the row lacks. goldprice, goldprice2,
                    // stonegoldprice and stylegoldprice are never read from the row, so the insert
                    // writes 0 for them; sync is written as 0 and operdate as the current time.
                    // DataTable column lookups ignore case, so names such as OUTBILLNUM match
                    // lower-case columns.
                    string incounter = "";
                    int goldcode = 0;
                    int stonecode = 0;
                    int stylecode = 0;
                    int classcode = 0;
                    double totalweight = 0;
                    double outtotalprincipal = 0;
                    int principalnum = 0;
                    int totalnum = 0;
                    double basecost = 0;
                    double goldweight = 0;
                    double stoneweight = 0;
                    double goldcost = 0;
                    double stylecost = 0;
                    double goldprice = 0;
                    double goldprice2 = 0;
                    double stonegoldprice = 0;
                    double stylegoldprice = 0;
                    double stonecost = 0;
                    double totalprice = 0;
                    int boundflag = 0;
                    double sett = 0;
                    double totalmargin = 0;
                    double outtotalprice = 0;
                    string billnum = "";
                    string opcode = "";
                    string showroomcode = "";
                    string shopcode = "";
                    int state = 0;
                    double allprice = 0;
                    int calcflag = 0;
                    string inconuter = "";
                    int sync = 0;
                    DateTime operdate = DateTime.Now;
                    DateTime makedate = operdate;
                    double outAveprice = 0;

                    // incounter is taken from the row's outcounter column and becomes the insert's
                    // incounter.
                    if (dt.Columns.Contains("outcounter"))
                    {
                        incounter = dt.Rows[0]["outcounter"].ToString();
                    }
                    if (dt.Columns.Contains("OUTBILLNUM"))
                    {
                        billnum = dt.Rows[0]["OUTBILLNUM"].ToString();
                    }
                    if (dt.Columns.Contains("MAKEDATE"))
                    {
                        makedate = Utility.StringConvert.Str2Date(dt.Rows[0]["MAKEDATE"].ToString());
                    }
                    if (dt.Columns.Contains("goldcode"))
                    {
                        goldcode = Utility.StringConvert.str2int32(dt.Rows[0]["goldcode"].ToString());
                    }
                    if (dt.Columns.Contains("stonecode"))
                    {
                        stonecode = Utility.StringConvert.str2int32(dt.Rows[0]["stonecode"].ToString());
                    }
                    if (dt.Columns.Contains("stylecode"))
                    {
                        stylecode = Utility.StringConvert.str2int32(dt.Rows[0]["stylecode"].ToString());
                    }
                    if (dt.Columns.Contains("classcode"))
                    {
                        classcode = Utility.StringConvert.str2int32(dt.Rows[0]["classcode"].ToString());
                    }
                    if (dt.Columns.Contains("boundflag"))
                    {
                        boundflag = Utility.StringConvert.str2int32(dt.Rows[0]["boundflag"].ToString());
                    }
                    if (dt.Columns.Contains("state"))
                    {
                        state = Utility.StringConvert.str2int32(dt.Rows[0]["state"].ToString());
                    }
                    // totalweight and outtotalprincipal both take the row's outtotalprincipal
                    // value; the second only when a principalweight column exists.
                    if (dt.Columns.Contains("outtotalprincipal"))
                    {
                        totalweight = Utility.StringConvert.str2double(dt.Rows[0]["outtotalprincipal"].ToString());
                    }
                    if (dt.Columns.Contains("principalweight"))
                    {
                        outtotalprincipal = Utility.StringConvert.str2double(dt.Rows[0]["outtotalprincipal"].ToString());
                    }
                    if (dt.Columns.Contains("calc_flag"))
                    {
                        calcflag = Utility.StringConvert.str2int32(dt.Rows[0]["calc_flag"].ToString());
                    }
                    if (dt.Columns.Contains("inconuter"))
                    {
                        inconuter = dt.Rows[0]["inconuter"].ToString();
                    }
                    if (dt.Columns.Contains("outprincipalnum"))
                    {
                        totalnum = Utility.StringConvert.str2int32(dt.Rows[0]["outprincipalnum"].ToString());
                    }
                    // principalnum likewise takes outprincipalnum, only when a principalnum column
                    // exists.
                    if (dt.Columns.Contains("principalnum"))
                    {
                        principalnum = Utility.StringConvert.str2int32(dt.Rows[0]["outprincipalnum"].ToString());
                    }
                    if (dt.Columns.Contains("goldcost"))
                    {
                        goldcost = Utility.StringConvert.str2double(dt.Rows[0]["goldcost"].ToString());
                    }
                    if (dt.Columns.Contains("outAveprice"))
                    {
                        outAveprice = Utility.StringConvert.str2double(dt.Rows[0]["outAveprice"].ToString());
                    }
                    if (dt.Columns.Contains("basecost"))
                    {
                        basecost = Utility.StringConvert.str2double(dt.Rows[0]["basecost"].ToString());
                    }
                    if (dt.Columns.Contains("stonecost"))
                    {
                        stonecost = Utility.StringConvert.str2double(dt.Rows[0]["stonecost"].ToString());
                    }
                    if (dt.Columns.Contains("OPCODE"))
                    {
                        opcode = dt.Rows[0]["OPCODE"].ToString();
                    }
                    if (dt.Columns.Contains("goldweight"))
                    {
                        goldweight = Utility.StringConvert.str2double(dt.Rows[0]["goldweight"].ToString());
                    }
                    if (dt.Columns.Contains("stoneweight"))
                    {
                        stoneweight = Utility.StringConvert.str2double(dt.Rows[0]["stoneweight"].ToString());
                    }
                    if (dt.Columns.Contains("stylecost"))
                    {
                        stylecost = Utility.StringConvert.str2double(dt.Rows[0]["stylecost"].ToString());
                    }
                    if (dt.Columns.Contains("totalprice"))
                    {
                        totalprice = Utility.StringConvert.str2double(dt.Rows[0]["totalprice"].ToString());
                    }
                    if (dt.Columns.Contains("sett"))
                    {
                        sett = Utility.StringConvert.str2double(dt.Rows[0]["sett"].ToString());
                    }
                    if (dt.Columns.Contains("totalmargin"))
                    {
                        totalmargin = Utility.StringConvert.str2double(dt.Rows[0]["totalmargin"].ToString());
                    }
                    if (dt.Columns.Contains("outtotalprice"))
                    {
                        outtotalprice = Utility.StringConvert.str2double(dt.Rows[0]["outtotalprice"].ToString());
                    }
                    if (dt.Columns.Contains("allprice"))
                    {
                        allprice = Utility.StringConvert.str2double(dt.Rows[0]["allprice"].ToString());
                    }
                    // showroomcode is the local shop of incountercode, not a value from the row;
                    // shopcode does come from the row.
                    CounterInfo counter = new CounterInfo();
                    showroomcode = counter.GetShopByCounterLocal(incountercode);
                    if (dt.Columns.Contains("SHOPCODE"))
                    {
                        shopcode = dt.Rows[0]["SHOPCODE"].ToString();
                    }

                    // An existing row gets its totals and shop fields rewritten; codes, bill
                    // number and dates stay, and the method returns true right after queueing.
                    if (bExist)
                    {
                        sql = @"update bck_realstock set totalnum=@totalnum,totalweight=@totalweight,boundflag=@boundflag,goldweight=@goldweight,stoneweight=@stoneweight,
                                goldcost=@goldcost,stylecost=@stylecost,stonecost=@stonecost,totalprice=@totalprice,sett=@sett,totalmargin=@totalmargin,outtotalprice=@outtotalprice,
                                shopcode=@shopcode,outtotalprincipal=@outtotalprincipal,principalnum=@principalnum,allprice=@allprice,showroomcode=@showroomcode,opcode=@opcode
                                where warecode=@warecode and counter=@countercode";
                        paras = new SqlCeParameter[] { 
                                        new SqlCeParameter("@totalnum",totalnum), 
                                        new SqlCeParameter("@totalweight",totalweight),
                                        new SqlCeParameter("@boundflag",boundflag),
                                        new SqlCeParameter("@goldweight",goldweight),
                                        new SqlCeParameter("@stoneweight",stoneweight),
                                        new SqlCeParameter("@goldcost",goldcost),
                                        new SqlCeParameter("@stylecost",stylecost),
                                        new SqlCeParameter("@stonecost",stonecost),
                                        new SqlCeParameter("@totalprice",totalprice),
                                        new SqlCeParameter("@sett",sett),
                                        new SqlCeParameter("@totalmargin",totalmargin),
                                        new SqlCeParameter("@outtotalprice",outtotalprice),
                                        new SqlCeParameter("@shopcode",shopcode),
                                        new SqlCeParameter("@outtotalprincipal",outtotalprincipal),
                                        new SqlCeParameter("@principalnum",principalnum),
                                        new SqlCeParameter("@allprice",allprice),
                                        new SqlCeParameter("@showroomcode",showroomcode),
                                        new SqlCeParameter("@opcode",opcode),
                                        new SqlCeParameter("@warecode",warecode),
                                        new SqlCeParameter("@countercode",incountercode)
                                     };
                        db.AddSQL(sql, paras);
                        return true;
                    }

                    // A new row gets every field, with counter set to incountercode and incounter
                    // to the row's out counter.
                    sql = @"insert into bck_realstock(warecode,incounter,counter,totalnum,totalweight,principalnum,outtotalprincipal,showroomcode,operdate,boundflag,goldweight,stoneweight,
                            goldcost,stylecost,stonecost,totalprice,sett,totalmargin,outtotalprice,shopcode,allprice,opcode,goldcode,stonecode,stylecode,classcode,outAveprice,basecost,
                            goldprice,goldprice2,stonegoldprice,stylegoldprice,billnum,state,makedate,calc_flag,inconuter,sync)
                            values(@warecode,@incounter,@countercode,@totalnum,@totalweight,@principalnum,@outtotalprincipal,@showroomcode,@operdate,@boundflag,@goldweight,@stoneweight,
                            @goldcost,@stylecost,@stonecost,@totalprice,@sett,@totalmargin,@outtotalprice,@shopcode,@allprice,@opcode,@goldcode,@stonecode,@stylecode,@classcode,@outAveprice,@basecost,
                            @goldprice,@goldprice2,@stonegoldprice,@stylegoldprice,@billnum,@state,@makedate,@calc_flag,@inconuter,@sync)";
                    paras = new SqlCeParameter[] { 
                                        new SqlCeParameter("@warecode",warecode), 
                                        new SqlCeParameter("@incounter",incounter),
                                        new SqlCeParameter("@countercode",incountercode),
                                        new SqlCeParameter("@totalnum",totalnum),
                                        new SqlCeParameter("@totalweight",totalweight),
                                        new SqlCeParameter("@principalnum",principalnum),
                                        new SqlCeParameter("@outtotalprincipal",outtotalprincipal),
                                        new SqlCeParameter("@showroomcode",showroomcode),
                                        new SqlCeParameter("@operdate",operdate),
                                        new SqlCeParameter("@boundflag",boundflag),
                                        new SqlCeParameter("@goldweight",goldweight),
                                        new SqlCeParameter("@stoneweight",stoneweight),
                                        new SqlCeParameter("@goldcost",goldcost),
                                        new SqlCeParameter("@stylecost",stylecost),
                                        new SqlCeParameter("@stonecost",stonecost),
                                        new SqlCeParameter("@totalprice",totalprice),
                                        new SqlCeParameter("@sett",sett),
                                        new SqlCeParameter("@totalmargin",totalmargin),
                                        new SqlCeParameter("@outtotalprice",outtotalprice),
                                        new SqlCeParameter("@shopcode",shopcode),
                                        new SqlCeParameter("@allprice",allprice),
                                        new SqlCeParameter("@opcode",opcode),
                                        new SqlCeParameter("@goldcode",goldcode),
                                        new SqlCeParameter("@stonecode",stonecode),
                                        new SqlCeParameter("@stylecode",stylecode),
                                        new SqlCeParameter("@classcode",classcode),
                                        new SqlCeParameter("@outAveprice",outAveprice),
                                        new SqlCeParameter("@basecost",basecost),
                                        new SqlCeParameter("@goldprice",goldprice),
                                        new SqlCeParameter("@goldprice2",goldprice2),
                                        new SqlCeParameter("@stonegoldprice",stonegoldprice),
                                        new SqlCeParameter("@stylegoldprice",stylegoldprice),
                                        new SqlCeParameter("@billnum",billnum),
                                        new SqlCeParameter("@state",state),
                                        new SqlCeParameter("@makedate",makedate),
                                        new SqlCeParameter("@calc_flag",calcflag),
                                        new SqlCeParameter("@inconuter",inconuter),
                                        new SqlCeParameter("@sync",sync)
                                     };
                    db.AddSQL(sql, paras);
                }
            }
            catch (Exception)
            {
                return false;
            }
            // Reached after the update or insert was queued.
            return true;
        }

        /// <summary>
        /// 取商品的成色、石类、款式、类别代码
        /// </summary>
        public static bool GetWare(ref SqlDB db, string warecode, string outcountercode, out short goldcode, out short stonecode, out short stylecode, out short classcode)
        {
            // Codes start at -1, which is what callers see when no row is found.
            string sql="";
            goldcode = -1;
            stonecode = -1;
            stylecode = -1;
            classcode = -1;
            // An empty out counter means the first row for that ware in any counter.
            if (string.IsNullOrEmpty(outcountercode))
            {
                sql = @"SELECT TOP 1 * FROM v_oldgoldstock_Old WHERE warecode=@warecode";
            }
            else
            {
                sql = @"SELECT TOP 1 * FROM v_oldgoldstock_Old WHERE warecode=@warecode AND counter=@countercode";

            }
            // Both parameters are built each time; the ware-only statement simply has no
            // @countercode placeholder.
            SqlCeParameter[] paras = new SqlCeParameter[2];
            paras[0] = new SqlCeParameter("@warecode", warecode);
            paras[1] = new SqlCeParameter("@countercode", outcountercode);

            string strErrInfo = "";
            // Runs at once through ExecQuerySqlLocalLong on the given SqlDB; it does not add to
            // that SqlDB's queue.
            DataTable dt = db.ExecQuerySqlLocalLong(sql, paras, ref strErrInfo);
            if (dt != null && dt.Rows.Count >= 1)
            {
                // str2int16 converts the codes to short to match the out parameters.
                goldcode = Utility.StringConvert.str2int16(dt.Rows[0]["goldcode"].ToString());
                stonecode = Utility.StringConvert.str2int16(dt.Rows[0]["stonecode"].ToString());
                stylecode = Utility.StringConvert.str2int16(dt.Rows[0]["stylecode"].ToString());
                classcode = Utility.StringConvert.str2int16(dt.Rows[0]["classcode"].ToString());
                return true;
            }
            return false;
        }

        /// <summary>
        /// 全额回收/收旧入库亲显屏
        /// </summary>
        /// <param name="otherParam"></param>
        /// <param name="strXmlOldGoldBack"></param>
        /// <returns></returns>
        public bool SaveTC(string otherParam, string strXmlOldGoldBack)
        {
            string billnum = "";
            string counterCode = "";
            string incounterCode = "";
            string makedate = "";
            string opCode = "";
            string shopCode = "";
            //拆分其他参数
            string[] strParams = Utility.StringDealer.ParseStringParam_sx(otherParam);
            // Needs at least six parts: out counter, in counter, make date, operator, shop code
            // and bill number.
            if (strParams == null || strParams.Length < 6)
            {
                OutParameter = "输入参数错误：" + otherParam;
                return false;
            }
            counterCode = strParams[0];
            incounterCode = strParams[1];
            makedate = strParams[2];
            opCode = strParams[3];
            shopCode = strParams[4];
            if (strParams[4].Contains("#"))
            {
                strParams[4] = strParams[4].Replace('#', ',');
            }
            System.DateTime dtNow = Utility.StringConvert.Str2Date(makedate);
            billnum = strParams[5];
            DataTable dtInfo = Utility.XMLDataSetConverter.XMLToDataTable(strXmlOldGoldBack);
            if (dtInfo == null)
            {
                OutParameter = "XML格式错误：" + strXmlOldGoldBack;
                return false;
            }
            SqlDB db = new SqlDB();
            string strErrInfo = "";
            if (!db.OpenDB(ref strErrInfo))
            {
                OutParameter = strErrInfo;
                return false;
            }

            // As in Save, the last row carries the totals and the loop stops before it; the header
            // goes to bck_move, with sett and totalprice both from totalpricecost and
            // totalprincipal from totalweight.
            int rcount = dtInfo.Rows.Count;

            string bill_sql = @"insert into bck_move(billnum,inconuter,OUTconuter,makedate,opcode,shopcode,totalnum,totalprincipal,totalCGFee,totalcost,sett,totalprice,totalweight) 
                                    values(@billnum,@inconuter,@countercode,@makedate,@opcode,@shopcode,@totalnum,@totalprincipal,@totalCGFee,@totalcost,@sett,@totalprice,@totalweight)";

            SqlCeParameter[] param = new SqlCeParameter[13];
            param[0] = new SqlCeParameter("@billnum", billnum);
            param[1] = new SqlCeParameter("@inconuter", incounterCode);
            param[2] = new SqlCeParameter("@countercode", counterCode);
            param[3] = new SqlCeParameter("@makedate", dtNow);
            param[4] = new SqlCeParameter("@opcode", opCode);
            param[5] = new SqlCeParameter("@shopcode", shopCode);
            param[6] = new SqlCeParameter("@totalnum", Utility.StringConvert.str2double(dtInfo.Rows[rcount - 1]["outprincipalnum"].ToString()));
            param[7] = new SqlCeParameter("@totalprincipal", Utility.StringConvert.str2double(dtInfo.Rows[rcount - 1]["totalweight"].ToString()));
            param[8] = new SqlCeParameter("@totalCGFee", Utility.StringConvert.str2double2(dtInfo.Rows[rcount - 1]["totalCGFee"].ToString()));
            param[9] = new SqlCeParameter("@totalcost", Utility.StringConvert.str2double(dtInfo.Rows[rcount - 1]["totalprice"].ToString()));
            param[10] = new SqlCeParameter("@sett", Utility.StringConvert.str2double(dtInfo.Rows[rcount - 1]["totalpricecost"].ToString()));
            param[11] = new SqlCeParameter("@totalprice", Utility.StringConvert.str2double(dtInfo.Rows[rcount - 1]["totalpricecost"].ToString()));
            param[12] = new SqlCeParameter("@totalweight", Utility.StringConvert.str2double(dtInfo.Rows[rcount - 1]["outtotalprincipal"].ToString()));
            db.AddSQL(bill_sql, param);

            short goldcode, stonecode, stylecode, classcode;
            //构建库存明细
            for (int i = 0; i < dtInfo.Rows.Count - 1; i++)
            {
                // Whatever GetWare returns, the row is written; with an empty counter any counter
                // matches, and a ware not found gets codes of -1.
                GetWare(ref db, dtInfo.Rows[i]["outwarecode"].ToString(), "", out goldcode, out stonecode, out stylecode, out classcode);
                string bill_sql1 = @"insert into bck_movedetail(boundid,warecode,incounter,goldcode,stonecode,stylecode,classcode,makedate,totalnum,totalweight,totalprice,totalprincipal,sett,totalcost,totalCGFee) 
            VALUES(@billnum,@warecode,@incounter,@goldcode,@stonecode,@stylecode,@classcode,@makedate,@totalnum,@totalweight,@totalprice,@totalprincipal,@sett,@totalcost,@totalCGFee)";

                // totalweight takes outtotalprincipal, totalprincipal takes totalweight,
                // totalprice and sett take totalpricecost, and totalcost takes totalprice.
                SqlCeParameter[] detailparam = { 
                    new SqlCeParameter("@billnum",billnum),
                                             new SqlCeParameter("@warecode",dtInfo.Rows[i]["outwarecode"].ToString()),
                                             new SqlCeParameter("@incounter",dtInfo.Rows[i]["outcounter"].ToString()),
                                             new SqlCeParameter("@goldcode",goldcode),
                                             new SqlCeParameter("@stonecode",stonecode),
                                             new SqlCeParameter("@stylecode",stylecode),
                                             new SqlCeParameter("@classcode",classcode),
                                             new SqlCeParameter("@makedate",dtNow),
                                             new SqlCeParameter("@totalnum",Utility.StringConvert.str2int32(dtInfo.Rows[i]["outprincipalnum"].ToString())),
                                             new SqlCeParameter("@totalweight",Utility.StringConvert.str2double(dtInfo.Rows[i]["outtotalprincipal"].ToString())),
                                             new SqlCeParameter("@totalprice",Utility.StringConvert.str2double(dtInfo.Rows[i]["totalpricecost"].ToString())),
                                             new SqlCeParameter("@totalprincipal",Utility.StringConvert.str2double(dtInfo.Rows[i]["totalweight"].ToString())),
                                             new SqlCeParameter("@sett",Utility.StringConvert.str2double(dtInfo.Rows[i]["totalpricecost"].ToString())),
                                             new SqlCeParameter("@totalcost",Utility.StringConvert.str2double(dtInfo.Rows[i]["totalprice"].ToString())),
                                             new SqlCeParameter("@totalCGFee",Utility.StringConvert.str2double2(dtInfo.Rows[i]["totalCGFee"].ToString()))
                                     };
                db.AddSQL(bill_sql1, detailparam);

                // Zeroes totalprincipal and totalprice of the ware's realstock rows in every
                // counter.
                string sqlmain = @"update bck_realstock set totalprincipal=0,totalprice=0 where warecode=@warecode";
                SqlCeParameter[] stockparam = { 
                                             new SqlCeParameter("@warecode",dtInfo.Rows[i]["outwarecode"].ToString())
                                     };
                db.AddSQL(sqlmain, stockparam);
            }
            // Closed after the GetWare reads and before ExecSQLTran runs the queue.
            db.CloseDB();
            string sqlError = "";

            bool result = db.ExecSQLTran(ref sqlError);
            if (!result)
            {
                OutParameter = sqlError;
            }
            else
            {
                OutParameter = billnum;
            }
            return result;
        }

        /// <summary>
        /// 金商帐后全额回收/旧金提取/旧金入库
        /// </summary>
        /// <param name="otherParam"></param>
        /// <param name="strXmlOldGoldBack"></param>
        /// <returns></returns>
        public bool OldTiQu(string otherParam, string strXmlOldGoldBack)
        {
            string billnum = "";
            string counterCode = "";
            string incounterCode = "";
            string makedate = "";
            string opCode = "";
            string shopCode = "";
            // otherParam is XML read by Xml2Map; appending "" turns a missing key into empty text.
            // The keys read are OUTCOUNTER, MAKEDATE, OPCODE, SHOPCODE and OUTBILLNUM.
            Xml2Map xml = new Xml2Map();
            xml.FromXml(otherParam);
            counterCode = xml.GetValue("OUTCOUNTER") + "";
            makedate = xml.GetValue("MAKEDATE") + "";
            opCode = xml.GetValue("OPCODE") + "";
            shopCode = xml.GetValue("SHOPCODE") + "";
            billnum = xml.GetValue("OUTBILLNUM") + "";
            System.DateTime dtNow = Utility.StringConvert.Str2Date(makedate);
            DataTable dtInfo = Utility.XMLDataSetConverter.XMLToDataTable(strXmlOldGoldBack);
            if (dtInfo == null)
            {
                OutParameter = "XML格式错误：" + strXmlOldGoldBack;
                return false;
            }
            SqlDB db = new SqlDB();
            int rcount = dtInfo.Rows.Count;
            double totalnum = 0;
            double totalprincipal = 0;
            double totalcost = 0;
            double totalCGFee = 0;
            // Unlike Save, every row is a detail row and the totals are summed here. Example: rows
            // (1, 5.0, 1500) and (2, 7.5, 2400) give 3, 12.5 and 3900; 3900 fills totalcost, sett
            // and totalprice, and 12.5 both totalprincipal and totalweight.
            for (int i = 0; i < rcount; i++)
            {
                totalnum += Utility.StringConvert.str2double(dtInfo.Rows[i]["outprincipalnum"].ToString());
                totalprincipal += Utility.StringConvert.str2double(dtInfo.Rows[i]["outtotalprincipal"].ToString());
                totalcost += Utility.StringConvert.str2double(dtInfo.Rows[i]["totalprice"].ToString());
            }

            string bill_sql = @"insert into bck_move(billnum,inconuter,OUTconuter,makedate,opcode,shopcode,totalnum,totalprincipal,totalCGFee,totalcost,sett,totalprice,totalweight) 
                                    values(@billnum,@inconuter,@countercode,@makedate,@opcode,@shopcode,@totalnum,@totalprincipal,@totalCGFee,@totalcost,@sett,@totalprice,@totalweight)";
            SqlCeParameter[] param = { 
                                             new SqlCeParameter("@billnum",billnum),                                           
                                             new SqlCeParameter("@inconuter",incounterCode),
                                             new SqlCeParameter("@countercode",counterCode),
                                             new SqlCeParameter("@makedate",dtNow),
                                             new SqlCeParameter("@opcode",opCode),
                                             new SqlCeParameter("@shopcode",shopCode),
                                             new SqlCeParameter("@totalnum",totalnum),
                                             new SqlCeParameter("@totalprincipal",totalprincipal),
                                             new SqlCeParameter("@totalCGFee",totalCGFee),
                                             new SqlCeParameter("@totalcost",totalcost),
                                             new SqlCeParameter("@sett",totalcost),
                                             new SqlCeParameter("@totalprice",totalcost),
                                             new SqlCeParameter("@totalweight",totalprincipal)
                                     };
            db.AddSQL(bill_sql, param);
            for (int i = 0; i < dtInfo.Rows.Count; i++)
            {
                // Codes come from the XML row itself, not from a GetWare lookup.
                short goldcode = Utility.StringConvert.str2int16(dtInfo.Rows[i]["goldcode"].ToString());
                short stonecode = Utility.StringConvert.str2int16(dtInfo.Rows[i]["stonecode"].ToString());
                short stylecode = Utility.StringConvert.str2int16(dtInfo.Rows[i]["stylecode"].ToString());
                short classcode = Utility.StringConvert.str2int16(dtInfo.Rows[i]["classcode"].ToString());
                double principalweight = Utility.StringConvert.str2double(dtInfo.Rows[i]["outtotalprincipal"].ToString());
                double totalprice = Utility.StringConvert.str2double(dtInfo.Rows[i]["totalprice"].ToString());
                string bill_sql1 = @"insert into bck_movedetail(boundid,warecode,incounter,goldcode,stonecode,stylecode,classcode,makedate,totalnum,totalweight,totalprice,totalprincipal,sett,totalcost,totalCGFee,opcode,counter,outbasecost) 
                VALUES(@billnum,@warecode,@incounter,@goldcode,@stonecode,@stylecode,@classcode,@makedate,@totalnum,@totalweight,@totalprice,@totalprincipal,@sett,@totalcost,@totalCGFee,@opcode,@countercode,@outbasecost)";
                // The row's weight fills totalweight and totalprincipal; its price fills
                // totalprice, sett, totalcost and outbasecost.
                SqlCeParameter[] detailparam = { 
                    new SqlCeParameter("@billnum",billnum),
                        new SqlCeParameter("@warecode",dtInfo.Rows[i]["outwarecode"].ToString()),
                        new SqlCeParameter("@incounter",dtInfo.Rows[i]["outcounter"].ToString()),
                        new SqlCeParameter("@goldcode",goldcode),
                        new SqlCeParameter("@stonecode",stonecode),
                        new SqlCeParameter("@stylecode",stylecode),
                        new SqlCeParameter("@classcode",classcode),
                        new SqlCeParameter("@makedate",dtNow),
                        new SqlCeParameter("@totalnum",Utility.StringConvert.str2int32(dtInfo.Rows[i]["outprincipalnum"].ToString())),
                        new SqlCeParameter("@totalweight",principalweight),
                        new SqlCeParameter("@totalprice",totalprice),
                        new SqlCeParameter("@totalprincipal",principalweight),
                        new SqlCeParameter("@sett",totalprice),
                        new SqlCeParameter("@totalcost",totalprice),
                        new SqlCeParameter("@totalCGFee",totalCGFee),
                        new SqlCeParameter("@opcode",opCode),
                        new SqlCeParameter("@countercode",counterCode),
                        new SqlCeParameter("@outbasecost",totalprice)
                                     };
                db.AddSQL(bill_sql1, detailparam);

                // Zeroes principal weight, price and piece count for the ware at the out counter.
                string sql = @"update bck_realstock set totalprincipal=0,totalprice=0,principalnum=0 where warecode=@warecode and counter=@countercode";
                SqlCeParameter[] stockparam = { 
                                             new SqlCeParameter("@warecode",dtInfo.Rows[i]["outwarecode"].ToString()),
                                             new SqlCeParameter("@countercode",counterCode)
                                     };
                db.AddSQL(sql, stockparam);
            }
            string sqlError = "";
            bool result = db.ExecSQLTran(ref sqlError);
            if (!result)
            {
                OutParameter = sqlError;
            }
            else
            {
                OutParameter = billnum;
            }
            return result;
        }

        private bool AddReverseStock(ref SqlDB db, string warecode, string countercode, string billno)
        {

            // Queues a SELECT on bck_r_p for the ware and counter on the caller's SqlDB and always
            // returns true; no rows are read here.
            string sql = @"select * from bck_r_p where warecode=@warecode and counter=@countercode";
            SqlCeParameter[] paras = { new SqlCeParameter("@warecode", warecode),
                                        new SqlCeParameter("@countercode", countercode)
                                        };
            db.AddSQL(sql, paras);

            return true;
        }

        /// <summary>
        /// 金商帐后旧金红冲
        /// </summary>
        public bool OldBackRed(string billnum, string wares_counters, string opcode, string shopcode, string isall)
        {
            try
            {
                SqlDB db = new SqlDB();
                string wherewarecode = "";
                // wares_counters holds two sub-items, '#'-joined ware codes and '#'-joined
                // counters; only the first counter is used. Example: A#B and C1#C2 give wares A
                // and B with counter C1.
                string warecodes = Utility.StringDealer.GetSubItemValue_sx(wares_counters, 0);
                string counters = Utility.StringDealer.GetSubItemValue_sx(wares_counters, 1);
                string[] counterlist = counters.Split('#');
                //柜组
                string counter = "";
                // Split always returns at least one element, so counter is set whenever counters
                // is not null, possibly to empty text.
                if (counterlist.Length > 0)
                    counter = counterlist[0];

                string sql = "";
                //商品
                if (!string.IsNullOrEmpty(warecodes))
                {
                    // Each code is escaped into the IN list, and a bck_r_p lookup is queued for it
                    // with the first counter.
                    string[] warecodelist = warecodes.Split('#');
                    foreach (string code in warecodelist)
                    {
                        wherewarecode += string.Format(",'{0}'", SqlText(code));
                        AddReverseStock(ref db, code, counter, billnum);
                    }
                    if (!string.IsNullOrEmpty(wherewarecode))
                    {
                        wherewarecode = wherewarecode.Substring(1);
                        wherewarecode = string.Format("({0})", wherewarecode);
                    }
                }
                // Move details are matched by boundid and stock rows by billnum, both limited to
                // the listed wares.
                string wheredetail = string.Format(@"boundid='{0}' and warecode in {1}", SqlText(billnum), wherewarecode);
                string wherestock = string.Format(@"billnum='{0}' and warecode in {1}", SqlText(billnum), wherewarecode);
                // Type 3 stock rows negate the numbers, weights and costs of the bill's stock
                // rows; averprice, calc_flag and the codes are copied unchanged, and operid is
                // opcode.
                sql = string.Format(@"insert into bck_stock(billnum,counter,type,warecode,outnumber,outweight,realsettle,makedate,operid,calc_flag,inweight,insertnumber,principalnum,principalweight,averprice,inprice,outprice,principalgoldweight,totalassistgoldweight,goldcode,stonecode,stylecode,classcode,outassistgoldweight,outbasecost) 
                            select billnum,counter,{2},warecode,-outnumber,-outweight,-realsettle,getdate(),'{0}',calc_flag,-inweight,-insertnumber,-principalnum,-principalweight,averprice,-inprice,-outprice,-principalgoldweight,-totalassistgoldweight,goldcode,stonecode,stylecode,classcode,-outassistgoldweight,-outbasecost from bck_stock where {1}", SqlText(opcode), wherestock, 3);
                db.AddSQL(sql, null);
                // Move details of the listed wares are copied with negated amounts under the same
                // bill number.
                sql = string.Format(@"insert into bck_movedetail(boundid,warecode,totalnum,totalweight,totalcost,pricecost,outnum,outweight,outaverprice,outtotalprice,outgoldweight,outPrincipalGoldWeight,outPrincipalweight,outProductcost,outstonecost,outstonefees,outAssistGoldWeight,
                                    outgoldcost,intotalweight,inprincipalweight,intotalprice,ingoldweight,inPrincipalGoldWeight,inPrincipalweight,inProductcost,instonecost,instonefees,inAssistGoldWeight,ingoldcost,goldcode,stonecode,stylecode,classcode,inweight,
                                    inprice)
                                             select boundid,warecode,-totalnum,-totalweight,-totalcost,-pricecost,-outnum,-outweight,-outaverprice,-outtotalprice,-outgoldweight,-outPrincipalGoldWeight,-outPrincipalweight,-outProductcost,-outstonecost,-outstonefees,-outAssistGoldWeight,
                                    -outgoldcost,-intotalweight,-inprincipalweight,-intotalprice,-ingoldweight,-inPrincipalGoldWeight,-inPrincipalweight,-inProductcost,-instonecost,-instonefees,-inAssistGoldWeight,-ingoldcost,goldcode,stonecode,stylecode,classcode,-inweight,
                                    -inprice from bck_movedetail where {0}", wheredetail);
                db.AddSQL(sql, null);
                // isall "1" flags the bck_move header with boundflag 2; any other value queues a
                // negated copy of the whole header with the current time, the given shop and
                // operator, and boundflag 2.
                if (isall.Equals("1"))
                {
                    sql = string.Format(@"update bck_move set boundflag='{1}' where billnum='{0}'", SqlText(billnum), 2);
                }
                else
                {
                    sql = string.Format(@"insert into bck_move(billnum,OUTconuter,inconuter,shopcode,opcode,makedate,movestyle,totalnum,totalprincipal,totalweight,totalcost,totalprice,sett,boundflag,basecost) 
                                    select billnum,OUTconuter,inconuter,'{2}','{1}','{0}',movestyle,-totalnum,-totalprincipal,-totalweight,-totalcost,-totalprice,-totalprice,{4},-basecost from bck_move where billnum='{3}'",
                        DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), SqlText(opcode), SqlText(shopcode), SqlText(billnum), 2, wherewarecode);
                }
                db.AddSQL(sql, null);
                //策略上原来的单据信息变成冲销单 
                if (isall.Equals("1"))
                {
                    // The full reversal also flags every detail of the bill, not only the listed
                    // wares.
                    sql = string.Format(@"update bck_movedetail set boundflag=2 where boundid='{0}'", SqlText(billnum));
                    db.AddSQL(sql, null);
                }
                else
                {
                    // Partial reversal: the sums are read now on a separate SqlDB, before
                    // ExecSQLTran, so they cover the original detail rows of the listed wares and
                    // not the negated copies queued above; they are spliced as plain numbers into
                    // the header update.
                    string sqlsum = string.Format(@"select sum(outnum) as outprincipalnum,sum(outPrincipalweight) as outtotalprincipal,sum(outweight) as outprincipalweight,sum(outtotalprice) as outtotalprice,
                                                    sum(totalweight) as totalweight,sum(outAssistGoldWeight) as outassistgoldweight,sum(outProductcost) as outbasecost from bck_movedetail where {0}", wheredetail);
                    SqlDB querydb = new SqlDB();
                    string sqlerr = "";
                    DataTable dtSum = querydb.ExecQuerySqlLocal(sqlsum, null, ref sqlerr);
                    if (dtSum != null && dtSum.Rows.Count > 0)
                    {
                        // Example: sums 2 and 15 give totalnum=totalnum-2 and
                        // totalprincipal=totalprincipal-15, and so on for all seven subtracted
                        // columns. No update is queued when the sum query returns no row.
                        sql = string.Format(@"update bck_move set totalnum=totalnum-{1},totalprincipal=totalprincipal-{2},totalweight=totalweight-{3},totalprice=totalprice-{4},
                                              totalcost=totalcost-{5},totalassistweight=totalassistweight-{6},basecost=basecost-{7} where billnum='{0}'",
                            SqlText(billnum), dtSum.Rows[0]["outprincipalnum"], dtSum.Rows[0]["outtotalprincipal"], dtSum.Rows[0]["outprincipalweight"], dtSum.Rows[0]["outtotalprice"],
                            dtSum.Rows[0]["totalweight"], dtSum.Rows[0]["outassistgoldweight"], dtSum.Rows[0]["outbasecost"]);
                        db.AddSQL(sql, null);
                    }
                }
                string strSqlError = "";
                // OutParameter is only set on failure, so on success it keeps its previous value.
                bool result = db.ExecSQLTran(ref strSqlError);
                if (!result)
                {
                    OutParameter = strSqlError;
                }

                return result;

            }
            catch (Exception ex)
            {
                OutParameter = ex.Message + ex.StackTrace;
                return false;
            }
        }

        /// <summary>
        /// 金商帐后旧金红冲（不写冲销单头）
        /// </summary>
        public bool OldBack4Red(string billnum, string wares_counters, string opcode, string shopcode, string isall)
        {
            // Same stock and move-detail negation as OldBackRed, but the bck_move header is
            // neither flagged nor copied: isall "1" only flags every detail of the bill, and any
            // other value reduces the header totals by the listed wares' sums.
            try
            {
                SqlDB db = new SqlDB();
                string wherewarecode = "";
                string warecodes = Utility.StringDealer.GetSubItemValue_sx(wares_counters, 0);
                string counters = Utility.StringDealer.GetSubItemValue_sx(wares_counters, 1);
                string[] counterlist = counters.Split('#');
                //柜组
                string counter = "";
                if (counterlist.Length > 0)
                    counter = counterlist[0];

                string sql = "";
                //商品
                if (!string.IsNullOrEmpty(warecodes))
                {
                    string[] warecodelist = warecodes.Split('#');
                    foreach (string code in warecodelist)
                    {
                        wherewarecode += string.Format(",'{0}'", SqlText(code));
                        AddReverseStock(ref db, code, counter, billnum);
                    }
                    if (!string.IsNullOrEmpty(wherewarecode))
                    {
                        wherewarecode = wherewarecode.Substring(1);
                        wherewarecode = string.Format("({0})", wherewarecode);
                    }
                }
                string wheredetail = string.Format(@"boundid='{0}' and warecode in {1}", SqlText(billnum), wherewarecode);
                string wherestock = string.Format(@"billnum='{0}' and warecode in {1}", SqlText(billnum), wherewarecode);
                sql = string.Format(@"insert into bck_stock(billnum,counter,type,warecode,outnumber,outweight,realsettle,makedate,operid,calc_flag,inweight,insertnumber,principalnum,principalweight,averprice,inprice,outprice,principalgoldweight,totalassistgoldweight,goldcode,stonecode,stylecode,classcode,outassistgoldweight,outbasecost) 
                            select billnum,counter,{2},warecode,-outnumber,-outweight,-realsettle,getdate(),'{0}',calc_flag,-inweight,-insertnumber,-principalnum,-principalweight,averprice,-inprice,-outprice,-principalgoldweight,-totalassistgoldweight,goldcode,stonecode,stylecode,classcode,-outassistgoldweight,-outbasecost from bck_stock where {1}", SqlText(opcode), wherestock, 3);
                db.AddSQL(sql, null);
                sql = string.Format(@"insert into bck_movedetail(boundid,warecode,totalnum,totalweight,totalcost,pricecost,outnum,outweight,outaverprice,outtotalprice,outgoldweight,outPrincipalGoldWeight,outPrincipalweight,outProductcost,outstonecost,outstonefees,outAssistGoldWeight,
                                    outgoldcost,intotalweight,inprincipalweight,intotalprice,ingoldweight,inPrincipalGoldWeight,inPrincipalweight,inProductcost,instonecost,instonefees,inAssistGoldWeight,ingoldcost,goldcode,stonecode,stylecode,classcode,inweight,
                                    inprice)
                                             select boundid,warecode,-totalnum,-totalweight,-totalcost,-pricecost,-outnum,-outweight,-outaverprice,-outtotalprice,-outgoldweight,-outPrincipalGoldWeight,-outPrincipalweight,-outProductcost,-outstonecost,-outstonefees,-outAssistGoldWeight,
                                    -outgoldcost,-intotalweight,-inprincipalweight,-intotalprice,-ingoldweight,-inPrincipalGoldWeight,-inPrincipalweight,-inProductcost,-instonecost,-instonefees,-inAssistGoldWeight,-ingoldcost,goldcode,stonecode,stylecode,classcode,-inweight,
                                    -inprice from bck_movedetail where {0}", wheredetail);
                db.AddSQL(sql, null);
                if (isall.Equals("1"))
                {
                    // The full case flags every detail of the bill with boundflag 2, not only the
                    // listed wares.
                    sql = string.Format(@"update bck_movedetail set boundflag=2 where boundid='{0}'", SqlText(billnum));
                    db.AddSQL(sql, null);
                }
                else
                {
                    // The sums are read now on a separate SqlDB, before the queued negated copies
                    // run, so they cover only the original detail rows of the listed wares.
                    string sqlsum = string.Format(@"select sum(outnum) as outprincipalnum,sum(outPrincipalweight) as outtotalprincipal,sum(outweight) as outprincipalweight,sum(outtotalprice) as outtotalprice,
                                                    sum(totalweight) as totalweight,sum(outAssistGoldWeight) as outassistgoldweight,sum(outProductcost) as outbasecost from bck_movedetail where {0}", wheredetail);
                    SqlDB querydb = new SqlDB();
                    string sqlerr = "";
                    DataTable dtSum = querydb.ExecQuerySqlLocal(sqlsum, null, ref sqlerr);
                    if (dtSum != null && dtSum.Rows.Count > 0)
                    {
                        sql = string.Format(@"update bck_move set totalnum=totalnum-{1},totalprincipal=totalprincipal-{2},totalweight=totalweight-{3},totalprice=totalprice-{4},
                                              totalcost=totalcost-{5},totalassistweight=totalassistweight-{6},basecost=basecost-{7} where billnum='{0}'",
                            SqlText(billnum), dtSum.Rows[0]["outprincipalnum"], dtSum.Rows[0]["outtotalprincipal"], dtSum.Rows[0]["outprincipalweight"], dtSum.Rows[0]["outtotalprice"],
                            dtSum.Rows[0]["totalweight"], dtSum.Rows[0]["outassistgoldweight"], dtSum.Rows[0]["outbasecost"]);
                        db.AddSQL(sql, null);
                    }
                }
                string strSqlError = "";
                bool result = db.ExecSQLTran(ref strSqlError);
                if (!result)
                {
                    OutParameter = strSqlError;
                }

                return result;

            }
            catch (Exception ex)
            {
                // Exceptions, such as a null isall or wares_counters, return false with message
                // and stack trace.
                OutParameter = ex.Message + ex.StackTrace;
                return false;
            }
        }
    }
}
