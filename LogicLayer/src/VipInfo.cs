/*
 * Member (vip) data operations over a local database, run through the SqlDB helper with
 * SqlCeParameter parameters. Lookups and reports put their result text in the inherited
 * OutParameter, formatted by the inherited bXmlFormat and bWithSchema flags, and return the
 * success flag of the query call. Multi-table changes such as a card swap, merge, top-up or score
 * exchange are queued with AddSQL and run together in one ExecSQLTran call. Input arrives as
 * positional strings parsed by StringDealer.ParseStringParam_sx, as ';' and '#' lists, or as XML
 * turned into DataTables, and the field positions each method reads are the contract with its
 * callers. Update calls VipIsExist and Add, and each shorter overload forwards to a longer one
 * with an empty shop filter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlServerCe;
using Database;
using SystemConfignamespace;
using Utility;
using RemoteClassAgent;

namespace LogicLayer
{
    /// <summary>
    /// Declares no fields of its own and builds a fresh SqlDB in every method, so nothing is
    /// carried between calls except the inherited OutParameter, which holds only the text written
    /// by the latest call and must be read before the next one.
    /// </summary>
    public class VipInfo : BussLogicBase
    {
        /// <summary>
        /// 把一个会员的信息给另一个会员
        /// 如会员换卡
        /// </summary>
        /// <param name="isDel"></param>
        /// <param name="oldNo"></param>
        /// <param name="newNo"></param>
        /// <param name="opcode"></param>
        /// <returns></returns>
        public bool LostAndNew(string isDel, string oldNo, string newNo, string opcode, string shopcode)
        {
            // Moves a member's history from card oldNo to card newNo. The old card's VipInfo row
            // is marked, and its SaleInfo, vipScoreInfo and vipcharge rows are re-pointed to
            // newNo, all in one ExecSQLTran call. A thrown exception returns false without
            // touching OutParameter; a failed batch returns false with the helper's message in
            // OutParameter.
            try
            {
                SqlDB sqldb = new SqlDB();
                // The parameter named @newNo is bound to oldNo here and in every later statement,
                // so each WHERE clause in this method matches the old card.
                string strSql = string.Format(@"update vipInfo set state = 2 where vipcardid = @newNo", newNo);
                SqlCeParameter[] par =
                    {
                        new SqlCeParameter("@newNo", oldNo)
                    };
                sqldb.AddSQL(strSql, par);
                // Both branches set state 3 on the old card, which replaces the state 2 queued
                // just above once the batch runs in order, and both write a remark ending with the
                // new card number. Only a value other than "1" also stamps opdate with the server
                // time.
                if (isDel.Equals("1"))
                {
                    strSql = @"update vipInfo set state=3,remark = '该卡已换卡绑定到会员'+@newCardNo where vipcardid = @newNo";
                    par = new SqlCeParameter[] { new SqlCeParameter("@newNo", oldNo), new SqlCeParameter("@newCardNo", newNo) };
                }
                else
                {
                    strSql = @"update vipInfo set state=3,remark = '该卡已换卡绑定到会员'+@newCardNo,opdate = getdate()
                        where vipcardid = @newNo";
                    par = new SqlCeParameter[] { 
                        new SqlCeParameter("@newNo", oldNo) , new SqlCeParameter("@newCardNo", newNo),
                                        new SqlCeParameter("@shopcode",shopcode),
                                        new SqlCeParameter("@opcode",opcode)};
                }
                sqldb.AddSQL(strSql, par);
                // Sale bills move to the new card and their number is rebuilt as a prefix letter
                // plus the last 11 characters: a first letter found in 'ABCDEFGZ' is kept, any
                // other becomes 'C'. Example: 'X12345678901' becomes 'C12345678901' and
                // 'A12345678901' is unchanged. For a number of 11 characters or fewer, right()
                // returns the whole number, so the prefix is put in front of all of it.
                strSql = @"update SaleInfo set vipcardid = @newCardNo,billnum = (case when charindex(substring(billnum,1,1),'ABCDEFGZ')=0 
                   then 'C' else substring(billnum,1,1) end)+right(billnum,11) where vipcardid = @newNo";
                par = new SqlCeParameter[] { new SqlCeParameter("@newNo", oldNo), new SqlCeParameter("@newCardNo", newNo) };
                sqldb.AddSQL(strSql, par);

                // Score records carry no number to rebuild, so only the card id changes.
                strSql = @"update vipScoreInfo set vipcardid = @newCardNo where vipcardid = @newNo";
                par = new SqlCeParameter[] { new SqlCeParameter("@newNo", oldNo), new SqlCeParameter("@newCardNo", newNo) };
                sqldb.AddSQL(strSql, par);

                // vipcharge serial numbers get the same rebuild, written with the test reversed: a
                // positive charindex keeps the first letter and zero gives 'C'. Both tables end up
                // under one prefix rule.
                strSql = @"update vipcharge set vipcardid = @newCardNo,serialid = (case when charindex(substring(serialid,1,1),'ABCDEFGZ')>0
                    then substring(serialid,1,1) else 'C' end)+right(serialid,11) where vipcardid = @newNo";
                par = new SqlCeParameter[] { new SqlCeParameter("@newNo", oldNo), new SqlCeParameter("@newCardNo", newNo) };
                sqldb.AddSQL(strSql, par);
                string strOut = "";
                // All five queued statements run only here; nothing reaches the database before
                // this call.
                bool bRet = sqldb.ExecSQLTran(ref strOut);
                if (!bRet)
                {
                    OutParameter = strOut;
                }
                return bRet;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        public bool GetBirthdayNum(string days)
        {
            // Counts state-0 members whose birthday, taken by month and day with the year ignored,
            // falls after today and no later than today plus days. days goes through str2int32
            // before being formatted into the SQL, so the statement gets a plain number; {0} and
            // {1} both receive that same value.
            bool bSuccess = false;
            string strOut = "";
            // Three OR branches cover the rest of this month, the month of the end date when it
            // differs from the current month, and any whole months in between. Example: today is
            // the 28th of a 31-day month and days is 7. Branch one counts days 29–31, branch two
            // days 1–4 of the next month, and branch three counts nothing. If today is the 10th,
            // the end is the 17th of the same month, so branch one counts 11–17 and branch two is
            // off.
            string strSql = string.Format(@"select count(*) as birthnum from VipInfo where state = 0 
                and ((month(birthday) = month(getdate())
                and day(birthday)>day(getdate()) and (day(birthday)<=day(getdate()+{0}) or month(getdate()+{0}) <> month(getdate())))
                or (month(birthday) = month(getdate()+{1}) and month(getdate()+{1}) <> month(getdate()) and day(birthday)<=day(getdate()+{1}))
                or (month(birthday) > month(getdate()) and month(birthday) < month(getdate()+{1})))", StringConvert.str2int32(days), StringConvert.str2int32(days));
            SqlDB sqldb = new SqlDB();
            bSuccess = sqldb.ExecQuerySql(strSql, null, ref strOut, bXmlFormat, bWithSchema);
            OutParameter = strOut;
            return bSuccess;
        }

        public bool GetMarrydayNum(string days)
        {
            // Runs the same window count as GetBirthdayNum on the marrayday column and names the
            // result marrynum. A change to the window rules in one method needs the same change in
            // the other.
            bool bSuccess = false;
            string strOut = "";
            string strSql = string.Format(@"select count(*) as marrynum from VipInfo where state = 0 
                and ((month(marrayday) = month(getdate())
                and day(marrayday)>day(getdate()) and (day(marrayday)<=day(getdate()+{0}) or month(getdate()+{0}) <> month(getdate())))
                or (month(marrayday) = month(getdate()+{1}) and month(getdate()+{1}) <> month(getdate()) and day(marrayday)<=day(getdate()+{1}))
                or (month(marrayday) > month(getdate()) and month(marrayday) < month(getdate()+{1})))", StringConvert.str2int32(days), StringConvert.str2int32(days));
            SqlDB sqldb = new SqlDB();
            bSuccess = sqldb.ExecQuerySql(strSql, null, ref strOut, bXmlFormat, bWithSchema);
            OutParameter = strOut;
            return bSuccess;
        }

        public bool GetTopBuyVip(string top)
        {
            // Lists the N members with the largest stored totalmoney, each labelled
            // 'TypeName:vipname(vipcardid)'. The inner join drops members whose cardtype has no
            // CardType row. N is converted by str2int32 before it is formatted into TOP.
            bool bSuccess = false;
            string strOut = "";
            string strSql = string.Format(@"select top {0} 
                (CardType.TypeName+':'+vipinfo.vipname+'('+vipinfo.vipcardid+')') as vipname,
                totalmoney as saletotal from vipInfo inner join CardType 
                on VipInfo.cardtype = CardType.CardType order by totalmoney desc", StringConvert.str2int32(top));
            SqlDB sqldb = new SqlDB();
            bSuccess = sqldb.ExecQuerySql(strSql, null, ref strOut, bXmlFormat, bWithSchema);
            OutParameter = strOut;
            return bSuccess;
        }

        public bool GetAllTelphone()
        {
            // Returns every member's Telephone value with no filter, de-duplication or ordering,
            // so empty values and repeats come through as stored.
            bool bSuccess = false;
            string strOut = "";
            string strSql = string.Format(@"select Telephone from VIPInfo");
            SqlDB sqldb = new SqlDB();
            bSuccess = sqldb.ExecQuerySql(strSql, null, ref strOut, bXmlFormat, bWithSchema);
            OutParameter = strOut;
            return bSuccess;
        }

        /// <summary>
        /// 获取会员消费排行榜
        /// </summary>
        /// <param name="top">top n个记录</param>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">截止时间</param>
        /// <param name="order">排序方式 ZERO-表示金额，非0-表示次数</param>
        /// <returns></returns>
        public bool GetSaleInfo(string top, string startTime, string endTime, string order)
        {
            // Sums saleinfo per card over completed bills (billstate 1 or 4) saved between
            // startTime and endTime inclusive, skipping sales with no card ('' or 'none'). It then
            // joins the member and card-type rows and keeps the top N. An order of "0" sorts by
            // money and any other value by bill count; order is compared with Equals, so a null
            // order throws NullReferenceException, which is not caught.
            bool bSuccess = false;
            string strOut = "";
            string strSql = string.Format(@"select top {0} CardType.TypeName,vp.vipname,vp.vipcardid,c.saletotal,c.salecount from
(select vipcardid,case when sum(totalmoney)=0 then 0 else sum(totalmoney) end as saletotal,
case when count(vipcardid)=0 then 0 else count(vipcardid) end as salecount
from saleinfo where vipcardid not in('','none') and billstate in(1,4)
and savedate between @startTime and @endTime group by vipcardid) as c inner join vipinfo vp on vp.vipcardid = c.vipcardid 
inner join cardtype on cardtype.cardtype = vp.cardtype order by {1}", StringConvert.str2int32(top), order.Equals("0") ? "c.saletotal desc" : "c.salecount desc");
            SqlDB sqldb = new SqlDB();
            SqlCeParameter[] par = new SqlCeParameter[] { new SqlCeParameter("@startTime", startTime), new SqlCeParameter("@endTime", endTime) };
            bSuccess = sqldb.ExecQuerySql(strSql, par, ref strOut, bXmlFormat, bWithSchema);
            OutParameter = strOut;
            return bSuccess;
        }

        public bool VipCanDelete(string cardid)
        {
            // Returns money, charge, score, state and remark for one card and decides nothing
            // itself; the caller judges from these values whether the card may be deleted.
            bool bSuccess = false;
            string strOut = "";
            string strSql = string.Format(@"SELECT money,charge,score,state,remark FROM vipinfo WHERE vipcardid = @cardid");
            SqlDB sqldb = new SqlDB();
            SqlCeParameter[] par = new SqlCeParameter[] { new SqlCeParameter("@cardid", cardid) };
            bSuccess = sqldb.ExecQuerySql(strSql, par, ref strOut, bXmlFormat, bWithSchema);
            OutParameter = strOut;
            return bSuccess;
        }

        public bool VipOutDate(string cardid)
        {
            // A row comes back only when the remark contains the text '会员过期' and the stored
            // birthday is later than today (the day difference from birthday to now is negative).
            // Otherwise the result holds no rows.
            bool bSuccess = false;
            string strOut = "";
            string strSql = string.Format(@"SELECT remark FROM vipinfo WHERE vipcardid = @cardid
                and charindex('会员过期',remark)>0 and datediff(day,birthday,getdate())<0");
            SqlDB sqldb = new SqlDB();
            SqlCeParameter[] par = new SqlCeParameter[] { new SqlCeParameter("@cardid", cardid) };
            bSuccess = sqldb.ExecQuerySql(strSql, par, ref strOut, bXmlFormat, bWithSchema);
            OutParameter = strOut;
            return bSuccess;
        }
        public bool VipIsExist(string cardid)
        {
            // Unlike the other lookups, this one reads a DataTable through ExecQuerySqlLocal and
            // turns it into a yes/no. A row gives true with '卡号可用'; a null or empty table gives
            // false with '该卡号无会员使用', so a failed query reads the same as an unknown card. Update
            // relies on the false result to decide to call Add.
            bool bSuccess = false;
            string strOut = "";
            string strSql = string.Format(@"SELECT vipcardid FROM vipinfo WHERE vipcardid = @cardid");
            SqlDB sqldb = new SqlDB();
            SqlCeParameter[] par = new SqlCeParameter[] { new SqlCeParameter("@cardid", cardid) };
            DataTable dt = sqldb.ExecQuerySqlLocal(strSql, par, ref strOut);
            if (dt == null || dt.Rows.Count == 0)
            {
                OutParameter = "该卡号无会员使用";
                bSuccess = false;
            }
            else
            {
                OutParameter = "卡号可用";
                bSuccess = true;
            }
            return bSuccess;
        }

        /// <summary>
        /// 会员消费明细
        /// </summary>
        /// <param name="vipno">会员卡号</param>
        /// <returns></returns>
        public bool GetSaleDetailInfo(string vipno)
        {
            // Merges two histories for one card. Completed POS bills from saleinfo are tagged
            // servclass 'pos'. Every vipcharge record is added with serialid and realcost standing
            // in for billnum and totalmoney and with getmoney and giveback set to the fixed text
            // '0.0000'. UNION ALL keeps every row, and the whole set is sorted newest first by
            // savedate.
            bool bSuccess = false;
            string strOut = "";
            string strSql = string.Format(@"select * from (select billnum,totalmoney,vipcardid,getmoney,giveback,savedate
                ,salestate,'pos' servclass from saleinfo where vipcardid = @vipno and billstate in(1,4)
                union all select serialid as billnum,realcost as totalmoney,vipcardid,'0.0000' as getmoney,'0.0000' as giveback
                ,savedate,salestate,servclass from vipcharge where vipcardid = @vipno)y order by savedate desc ");
            SqlDB sqldb = new SqlDB();
            SqlCeParameter[] par = new SqlCeParameter[] { new SqlCeParameter("@vipno", vipno) };
            bSuccess = sqldb.ExecQuerySql(strSql, par, ref strOut, bXmlFormat, bWithSchema);
            OutParameter = strOut;
            return bSuccess;
        }
        /// <summary>
        /// 获取会员信息
        /// </summary>
        /// <param name="vipcardid">会员卡号</param>
        /// <returns>会员信息，若不存在该会员返回空</returns>
        public bool GetCustomDetail(string vipcardid)
        {
            // Passes an empty shop filter, which leaves the shopcodes condition out.
            return GetCustomDetail(vipcardid, "");
        }
        /// <summary>
        /// 获取会员信息
        /// </summary>
        /// <param name="vipcardid">会员卡号</param>
        /// <returns>会员信息，若不存在该会员返回空</returns>
        public bool GetCustomDetail(string vipcardid, string strQueryShop)
        {
            // accountbalance is score/100 rounded to two places, plus totalmoney when totalmoney
            // is negative. Example: score 2550 with totalmoney 100 gives 25.5; score 2550 with
            // totalmoney -30 gives 25.5 - 30 = -4.5.
            bool bSuccess = false;
            string strOut = "";
            string strSql = string.Format(@"select a.*,case when a.totalmoney >=0 then round(a.score*1.0/100,2)
                                        else  (round(a.score*1.0/100,2)+round(totalmoney,2)) end as accountbalance,b.typename 
                                        from vipinfo as a inner join cardtype as b on a.cardtype = b.cardtype 
                                        where vipcardid = @vipcardid");
            // The shop filter is a charindex substring test on the shopcodes text, so a code also
            // matches when it appears inside a longer code or a list. @strQueryShop is always
            // bound but is only referenced when this clause is appended.
            if (!string.IsNullOrEmpty(strQueryShop))
            {
                strSql += " and charindex(@strQueryShop,a.shopcodes) > 0 ";
            }
            SqlCeParameter[] par = new SqlCeParameter[] { new SqlCeParameter("@vipcardid", vipcardid), 
                new SqlCeParameter("@strQueryShop", strQueryShop) };

            SqlDB sqldb = new SqlDB();
            bSuccess = sqldb.ExecQuerySql(strSql, par, ref strOut, bXmlFormat, bWithSchema);
            OutParameter = strOut;
            return bSuccess;
        }

        /// <summary>
        /// 获取会员信息
        /// </summary>
        /// <param name="type">search类型 0-按输入，1-按条件 condition 查询条件 vipcardid;vipname;telphone;opcode;cardType 非1-按输入 condition</param>
        /// <param name="condition">查询条件 0-vipcardid;vipname;telphone;opcode;cardType 非1-输入条件</param>
        /// <returns>会员信息，若不存在该会员返回空</returns>
        public bool GetCustomDetailHight(string type, string condition)
        {
            // Returns the same columns as GetCustomDetail, except that the balance branch here
            // tests money rather than totalmoney. 'where 1=1' lets every appended condition start
            // with ' and'.
            bool bSuccess = false;
            string strOut = "";
            string strSql = string.Format(@"select a.*,case when money >=0 then round(score*1.0/100,2)
                                        else  (round(score*1.0/100,2)+round(totalmoney,2)) end as accountbalance,b.typename 
                                        from vipinfo as a inner join cardtype as b on a.cardtype = b.cardtype where 1=1 ");
            string strCondition = "";
            SqlCeParameter[] par = null;
            // Type "1" hands the whole condition to ConditionHelper.GetParameters, which supplies
            // both the extra WHERE text and its parameters.
            if (type.Equals("1"))
            {
                par = ConditionHelper.GetParameters(condition, out strCondition);
            }
            else
            {
                // Any other type expects 'field;value;operator;logic'. field indexes strFields
                // (0–4), operator goes between the column and @fieldvalue, and a non-empty logic
                // is appended after it. Example: '1;Li;like;' gives ' and a.vipname like
                // @fieldvalue' with @fieldvalue 'Li%'. Fewer than four parts throws
                // IndexOutOfRangeException and a non-numeric field throws FormatException; neither
                // is caught here.
                string[] strFields = new string[] { "a.vipcardid", "a.vipname", "a.Telephone", "a.opcode", "a.cardtype" };

                string[] strOther = condition.Split(new char[] { ';' });//vipcardid;vipname;telphone;opcode;cardType
                string field = strOther[0];
                string fieldvalue = strOther[1];
                string opperator = strOther[2];
                string querylogic = strOther[3];
                if (string.IsNullOrEmpty(querylogic))
                {
                    strCondition = string.Format(@" and {0} {1} @fieldvalue", strFields[int.Parse(field)], opperator);
                }
                else
                {
                    strCondition = string.Format(@" and {0} {1} @fieldvalue {2}", strFields[int.Parse(field)], opperator, querylogic);
                }
                // '%' is always appended to the value, so with 'like' this is a prefix match,
                // while with '=' the column would have to end in a literal '%'.
                par = new SqlCeParameter[] { new SqlCeParameter("@fieldvalue", fieldvalue + "%") };
            }
            strSql += strCondition;
            SqlDB sqldb = new SqlDB();
            bSuccess = sqldb.ExecQuerySql(strSql, par, ref strOut, bXmlFormat, bWithSchema);
            OutParameter = strOut;
            return bSuccess;
        }

        /// <summary>
        /// 查询销售汇总表
        /// </summary>
        /// <param name="shopcode"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public bool GetShopSaleSummary(string shopcode, string startTime, string endTime)
        {
            // Summarises one shop's completed bills (billstate 1 or 4) saved from startTime
            // inclusive to endTime exclusive, leaving out cardClass '3'. Rows are grouped by logic
            // class and the first six characters of sampleCode. rebate averages saleRebate_1, or
            // consumertype for cardClass '2', multiplies by 100 and appends '%': an average of
            // 0.85 becomes 85 plus '%', with decimals set by the column type. totalmoney sums
            // getmoney minus giveback.
            bool bSuccess = false;
            string strOut = "";
            string strSql = string.Format(@"select sd.logicClass,lc.logicclassname,left(sd.sampleCode,6) as sampleCode,
                                            convert(varchar(20),
                                            avg(case when b.cardClass <> '2' then sd.saleRebate_1 else sd.consumertype end)*100)+'%' as rebate,
                                            sum(b.getmoney-b.giveback) as totalmoney
                                            from pcshopinfo as a inner join saledetail as b 
                                            on a.shopcode = b.shopcode inner join pspinfo as c on b.gdgid = c.gdgid 	
                                            inner join salelimit as sd on sd.gdgid = c.gdgid and sd.cardclass = b.cardclass
                                        	inner join logicclass as lc on lc.logicclass = sd.logicClass
                                            where a.shopcode = @shopcode
                                            and b.savedate >= @startTime and b.savedate < @endTime and billstate in (1,4)
                                        	and b.cardClass<>'3'
                                            group by sd.logicClass,lc.logicClassName,left(sd.sampleCode,6)  
                                            order by left(sd.sampleCode,6)");
            SqlDB sqldb = new SqlDB();
            SqlCeParameter[] par = new SqlCeParameter[] { new SqlCeParameter("@shopcode", shopcode), new SqlCeParameter("@startTime", startTime),
                new SqlCeParameter("@endTime", endTime) };
            bSuccess = sqldb.ExecQuerySql(strSql, par, ref strOut, bXmlFormat, bWithSchema);
            OutParameter = strOut;
            return bSuccess;
        }

        public bool GetCustomBuyDetail(string vipno)
        {
            // Lists every sale line of the card with the amounts of its bill header, newest first.
            // The header amounts repeat on each line of the same bill.
            bool bSuccess = false;
            string strOut = "";
            string strSql = string.Format(@"select ps.vipcardid,ps.billnum,ps.savedate,si.getmoney,si.totalmoney,si.giveback,ps.gdname,ps.quantity from saledetail ps 
                    inner join saleinfo si on ps.billnum = si.billnum 
                    where ps.vipcardid = @vipno order by ps.savedate desc");
            SqlCeParameter[] par = new SqlCeParameter[] { new SqlCeParameter("@vipno", vipno) };
            SqlDB sqldb = new SqlDB();
            bSuccess = sqldb.ExecQuerySql(strSql, par, ref strOut, bXmlFormat, bWithSchema);
            OutParameter = strOut;
            return bSuccess;
        }

        public bool Add(string vipinfo)
        {
            bool bSuccess = false;
            try
            {
                // Fields by position: 0 card id, 1 name, 2 card type, 3 money, 4 telephone, 5
                // address, 6 birthday, 7 marrayday, 8 personid, 9 password (written to both pwd
                // and Password), 10 charge, 11 opcode, 12 shopcode, 14 score and convert2Money, 15
                // remark, 17 materialtype. At least 17 fields are required and the 18th is
                // optional.
                string[] strParams = StringDealer.ParseStringParam_sx(vipinfo);
                if (strParams == null || strParams.Length < 17)
                {
                    OutParameter = "新增会员传入的参数不对:" + vipinfo;
                    return false;
                }
                string strCols = "";
                string strParamNames = "";
                SqlCeParameter paramBirthDay = null;
                SqlCeParameter paramPersonID = null;
                SqlCeParameter paramMarrydayParam = null;
                SqlCeParameter paramEnrollment = null;
                int nParamCount = 0;
                // An optional column joins both the column list and the value list only when its
                // field is non-empty, so an empty field is left to the table's default. The
                // matching parameter otherwise stays null in the array below.
                if (!string.IsNullOrEmpty(strParams[6]))
                {
                    nParamCount++;
                    strCols += ",birthday";
                    strParamNames += ",@birthday";
                    paramBirthDay = new SqlCeParameter("@birthday", StringConvert.Str2Date(strParams[6]));
                }
                if (!string.IsNullOrEmpty(strParams[7]))
                {
                    nParamCount++;
                    strCols += ",marrayday";
                    strParamNames += ",@marrayday";
                    // paramPersonID holds the @marrayday value here, and paramMarrydayParam below
                    // holds @personid. Parameters bind by name, so the variable chosen does not
                    // change which column is filled.
                    paramPersonID = new SqlCeParameter("@marrayday", StringConvert.Str2Date(strParams[7]));
                }
                if (!string.IsNullOrEmpty(strParams[8]))
                {
                    nParamCount++;
                    strCols += ",personid";
                    strParamNames += ",@personid";
                    paramMarrydayParam = new SqlCeParameter("@personid", strParams[8]);
                }
                // materialtype is written only when the caller sent an 18th field, converted by
                // str2int8.
                if (strParams.Length >= 18)
                {
                    nParamCount++;
                    strCols += ",materialtype";
                    strParamNames += ",@materialtype";
                    paramEnrollment = new SqlCeParameter("@materialtype", StringConvert.str2int8(strParams[17]));
                }

                //如果会员已存在，就不添加
                string strnew = strParams[0];
                string strSql = string.Format("select VipCardid from VipInfo where VipCardid = @Cardid");
                // An existing card is not an error. The method returns true with an 'already
                // exists, ignored' message and writes nothing.
                if (CommonTool.IsExistRecord(strSql, new SqlCeParameter[] { new SqlCeParameter("@Cardid", strnew) }))
                {
                        OutParameter = string.Format("会员:{0}已存在，本次添加忽略", strnew);
                        return true;
                }

                string strPym = "";
                string strVipName = strParams[1];
                // pym is derived from the name by GetTextpym and stored for searches such as the
                // PYM case in Get.
                strPym = StringConvert.GetTextpym(strVipName);

                // opdate and saveDate take server time, and totalmoney and savemoney start at 0.
                // {0} and {1} receive the optional column and parameter lists built above, each
                // entry starting with a comma.
                string strInsertSQL = string.Format("insert into vipInfo (vipCardid,vipname,pym,cardtype,pwd,opcode,shopcode,Address,Telephone,money,charge,score,convert2Money,opdate,saveDate,totalmoney,savemoney,Password,remark{0})" +
                    " values(@VipCardid,@vipname,@pym,@cardtype,@pwd,@opcode,@shopcode,@Address,@Telephone,@money,@charge,@score,@convert2Money,getdate(),getdate(),0,0,@Password,@remark{1})",
                    strCols, strParamNames);
                SqlCeParameter[] sqlPars =
                    {
                        new SqlCeParameter("@VipCardid", strParams[0]),
                        new SqlCeParameter("@vipname", strParams[1]),
                        new SqlCeParameter("@pym", strPym),
                        new SqlCeParameter("@cardtype", StringConvert.str2int8(strParams[2])),
                        new SqlCeParameter("@Address", strParams[5]),
                        new SqlCeParameter("@Telephone", strParams[4]),
                        new SqlCeParameter("@money", strParams[3]),
                        new SqlCeParameter("@pwd", strParams[9]),
                        new SqlCeParameter("@Password", strParams[9]),
                        new SqlCeParameter("@opcode", strParams[11]),
                        new SqlCeParameter("@shopcode", strParams[12]),
                        new SqlCeParameter("@charge", StringConvert.str2int8(strParams[10])),
                        new SqlCeParameter("@score", StringConvert.str2int32(strParams[14])),
                        new SqlCeParameter("@convert2Money", StringConvert.str2int32(strParams[14])),
                        new SqlCeParameter("@realMoney", 1),
                        new SqlCeParameter("@remark", strParams[15]),
                        paramBirthDay,paramEnrollment,paramMarrydayParam,paramPersonID       
                    };
                SqlDB sqldb = new SqlDB();
                sqldb.AddSQL(strInsertSQL, sqlPars);
                int convert2Money = StringConvert.str2int32(strParams[14]);
                // A positive convert2Money also queues a scorechange row with toCode '01' for the
                // same amount, so the member row and its opening score entry go through the same
                // ExecSQLTran call. The row's remark is field 15, then '换', then today's date as
                // yyyyMMdd.
                if (convert2Money > 0)
                {
                    DateTime datetime = DateTime.Now;
                    string strtime = datetime.ToString("yyyyMMddHHmmss");
                    string strBillNum = strParams[15] + "换" + DateTime.Now.ToString("yyyyMMdd");
                    strSql = string.Format("INSERT INTO scorechange (opdate,toCode,shopcode,opcode,vipcardid,subtotalscore,pricescore,saledate,remark) " +
                        "VALUES(getdate(),'01',@shopcode,@opcode,@vipcardid,@subtotalscore,@pricescore,getdate(),@remark)");
                    SqlCeParameter[] pars = new SqlCeParameter[]{
                        new SqlCeParameter("@shopcode", strParams[12]),
                        new SqlCeParameter("@opcode", strParams[15]),
                        new SqlCeParameter("@vipcardid", strParams[0]),
                        new SqlCeParameter("@subtotalscore", convert2Money),
                        new SqlCeParameter("@pricescore", convert2Money),
                        new SqlCeParameter("@remark", strBillNum),
                    };
                    sqldb.AddSQL(strSql, pars);
                }

                string strPrint = "";
                // On failure the helper's message replaces OutParameter. On success OutParameter
                // is not set.
                bSuccess = sqldb.ExecSQLTran(ref strPrint);
                if (!bSuccess)
                {
                    OutParameter = strPrint;
                    return false;
                }
                return true;
            }
            catch (Exception e)
            {
                OutParameter = e.Message;
                return false;
            }
        }

        /// <summary>
        /// 批量新增会员记录，若已存在则忽略
        /// </summary>
        /// <param name="strXmlInfo">格式平台字符串分隔vipinfo的XML格式</param>
        /// <returns>执行异常返回false,否则返回true,实际增加条数在OutParam中</returns>
        public bool AddDatasV2(string strXmlInfo)
        {
            try
            {
                // Input is XML read by Xml2Map. The table-names tag holds column names separated
                // by ';', and the records tag holds Base64-encoded XML that XMLDataSetConverter
                // turns into a DataTable. A missing or empty table returns false with the encoded
                // record text in OutParameter.
                Xml2Map xmlMap = new Xml2Map();
                xmlMap.FromXml(strXmlInfo);
                string strTableNames = xmlMap.GetValue(XmlTagDefine.TagTableNames) + "";
                strTableNames = strTableNames.Replace(";", ",");
                string strVipInfos = xmlMap.GetValue(XmlTagDefine.TagTableRecords) + "";

                DataTable dataTable = XMLDataSetConverter.XMLToDataTable(Base64Code.Base64Decode(strVipInfos));
                if (dataTable == null || dataTable.Rows.Count == 0)
                {
                    OutParameter = "新增会员传入的参数不对:" + strVipInfos;
                    return false;
                }

                SqlDB sqldbOper = new SqlDB();

                // Builds the value list by giving each name an '@' prefix. Example:
                // 'vipcardid,vipname,pym' becomes ',vipcardid,vipname,pym', then
                // ',@vipcardid,@vipname,@pym', and after the first character is dropped,
                // '@vipcardid,@vipname,@pym'. The existence guard uses @vipcardid, so the names
                // and the data must include vipcardid.
                string strColNames = "," + strTableNames;
                strColNames = strColNames.Replace(",", ",@");
                strColNames = strColNames.Substring(1);
                string strSql = string.Format(@"
                        if not exists(select * from Vipinfo with(nolock) where vipcardid = @vipcardid)
                            insert into VipInfo({0}) values({1}) ", strTableNames, strColNames);

                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    // Each row starts from a fresh copy of the template, so columns removed for
                    // one row are still present for the next.
                    string strNowSql = strSql;

                    DataRow rowData = dataTable.Rows[i];

                    List<SqlCeParameter> lstParam = new List<SqlCeParameter>();

                    int paramCount = 0;

                    for (int j = 0; j < dataTable.Columns.Count; j++)
                    {
                        DataColumn tableColumn = dataTable.Columns[j];
                        string strRowValue = rowData[j].ToString();

                        // For a date column, an empty value removes the column and its parameter
                        // from this row's SQL by deleting ',name' and then ',@name'. Only text
                        // with a leading comma is matched, so such a column must not come first in
                        // the list. A non-empty value is parsed with Str2DateTime.
                        if (tableColumn.ColumnName.Equals("birthday") || tableColumn.ColumnName.Equals("marrayday") ||
                             tableColumn.ColumnName.Equals("opdate") || tableColumn.ColumnName.Equals("saveDate") ||
                             tableColumn.ColumnName.Equals("Lossdate") || tableColumn.ColumnName.Equals("accesstime"))
                        {
                            if (string.IsNullOrEmpty(strRowValue))
                            {
                                strNowSql = strNowSql.Replace("," + tableColumn.ColumnName, "");

                                strNowSql = strNowSql.Replace(",@" + tableColumn.ColumnName, "");
                            }
                            else
                            {
                                lstParam.Add(new SqlCeParameter("@" + tableColumn.ColumnName, StringConvert.Str2DateTime(rowData[j].ToString())));
                                paramCount++;
                            }
                        }
                        else if (tableColumn.ColumnName.Equals("cardtype") || tableColumn.ColumnName.Equals("charge") ||
                            tableColumn.ColumnName.Equals("celllogoff") || tableColumn.ColumnName.Equals("state") || tableColumn.ColumnName.Equals("score")
                            || tableColumn.ColumnName.Equals("convert2Money"))
                        {
                            if (string.IsNullOrEmpty(strRowValue))
                            {
                                strNowSql = strNowSql.Replace("," + tableColumn.ColumnName, "");

                                strNowSql = strNowSql.Replace(",@" + tableColumn.ColumnName, "");
                            }
                            else
                            {
                                lstParam.Add(new SqlCeParameter("@" + tableColumn.ColumnName, rowData[j].ToString()));
                                paramCount++;
                            }
                        }
                        else
                        {
                            // All other columns are sent with the row's raw value, empty strings
                            // included, and are never removed from the statement.
                            lstParam.Add(new SqlCeParameter("@" + tableColumn.ColumnName, rowData[j]));
                            paramCount++;
                        }
                    }

                    SqlCeParameter[] paramArr = lstParam.ToArray();
                    sqldbOper.AddSQL(strNowSql, paramArr);

                }

                string strPrint = "";
                // Every row's statement runs in this single ExecSQLTran call. Rows whose card
                // already exists are skipped by the SQL guard, not by C#. On success OutParameter
                // is left as it was.
                bool bSuccess = sqldbOper.ExecSQLTran(ref strPrint);
                if (!bSuccess)
                {
                    OutParameter = strPrint;
                }
                return bSuccess;
            }
            catch (Exception ex)
            {
                OutParameter = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// 批量新增会员记录，若已存在则忽略
        /// </summary>
        /// <param name="names">";"分隔符分隔的表名，如：vipCardid;vipname;pym</param>
        /// <param name="strXml">格式平台字符串分隔vipinfo的XML格式</param>
        /// <returns>执行异常返回false,否则返回true,实际增加条数在OutParam中</returns>
        public bool AddDatas(string names, string strXml)
        {
            try
            {
                // Runs the same row-by-row guarded insert as AddDatasV2, but the column names
                // arrive as a separate ';' list and the XML is read directly with no Base64 step.
                // The date, numeric and other-column rules are the same in both methods, so keep
                // the two in step when changing them.
                names = names.Replace(";", ",");
                DataTable dtVipinfo = XMLDataSetConverter.XMLToDataTable(strXml);
                if (dtVipinfo == null || dtVipinfo.Rows.Count == 0)
                {
                    OutParameter = "新增会员传入的参数不对:" + strXml;
                    return false;
                }

                SqlDB sqldbOper = new SqlDB();

                string strColNames = "," + names;
                strColNames = strColNames.Replace(",", ",@");
                strColNames = strColNames.Substring(1);
                string strSql = string.Format(@"
                        if not exists(select * from Vipinfo with(nolock) where vipcardid = @vipcardid)
                            insert into VipInfo({0}) values({1}) ", names, strColNames);

                for (int i = 0; i < dtVipinfo.Rows.Count; i++)
                {
                    string strNowSql = strSql;

                    DataRow rowData = dtVipinfo.Rows[i];

                    List<SqlCeParameter> lstParam = new List<SqlCeParameter>();

                    int paramCount = 0;

                    for (int j = 0; j < dtVipinfo.Columns.Count; j++)
                    {
                        DataColumn tableColumn = dtVipinfo.Columns[j];
                        string strRowValue = rowData[j].ToString();

                        if (tableColumn.ColumnName.Equals("birthday") || tableColumn.ColumnName.Equals("marrayday") ||
                             tableColumn.ColumnName.Equals("opdate") || tableColumn.ColumnName.Equals("saveDate") ||
                             tableColumn.ColumnName.Equals("Lossdate") || tableColumn.ColumnName.Equals("accesstime"))
                        {
                            if (string.IsNullOrEmpty(strRowValue))
                            {
                                strNowSql = strNowSql.Replace("," + tableColumn.ColumnName, "");

                                strNowSql = strNowSql.Replace(",@" + tableColumn.ColumnName, "");
                            }
                            else
                            {
                                // dtVipinfo.Rows[i][j] is the same cell as rowData[j]; this copy
                                // reads it through the table.
                                lstParam.Add(new SqlCeParameter("@" + tableColumn.ColumnName, StringConvert.Str2DateTime(dtVipinfo.Rows[i][j].ToString())));
                                paramCount++;
                            }
                        }
                        else if (tableColumn.ColumnName.Equals("cardtype") || tableColumn.ColumnName.Equals("charge") ||
                            tableColumn.ColumnName.Equals("celllogoff") || tableColumn.ColumnName.Equals("state") || tableColumn.ColumnName.Equals("score")
                            || tableColumn.ColumnName.Equals("convert2Money"))
                        {
                            if (string.IsNullOrEmpty(strRowValue))
                            {
                                strNowSql = strNowSql.Replace("," + tableColumn.ColumnName, "");

                                strNowSql = strNowSql.Replace(",@" + tableColumn.ColumnName, "");
                            }
                            else
                            {
                                lstParam.Add(new SqlCeParameter("@" + tableColumn.ColumnName, dtVipinfo.Rows[i][j].ToString()));
                                paramCount++;
                            }
                        }
                        else
                        {
                            lstParam.Add(new SqlCeParameter("@" + tableColumn.ColumnName, dtVipinfo.Rows[i][j]));
                            paramCount++;
                        }
                    }

                    SqlCeParameter[] paramArr = lstParam.ToArray();
                    sqldbOper.AddSQL(strNowSql, paramArr);

                }

                string strPrint = "";
                bool bSuccess = sqldbOper.ExecSQLTran(ref strPrint);
                if (!bSuccess)
                {
                    OutParameter = strPrint;
                }
                return bSuccess;
            }
            catch (Exception ex)
            {
                OutParameter = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// 修改会员信息
        /// </summary>
        /// <param name="vipinfo">会员串空格分隔，按以下顺序：vipCardid;vipname;cardtype;money;Telephone;Address;birthday
        /// ;nospecialdate;marrayday;pwd;charge;opcode;shopcode;enrollment;convert2Money;savemoney;usemoney;state;Email;remark 可见SystemDicts.CommParams[1]</param>
        /// <returns></returns>
        public bool Update(string vipinfo)
        {
            bool bSuccess = false;

            try
            {
                // Fields 0–5, 9–12 and 14 mean the same as in Add. Here field 7 is noinfoDay, 8 is
                // marrayday (passed as text, not parsed), 13 is Email and 17 is materialtype. At
                // least 17 fields are required.
                string[] strParams = StringDealer.ParseStringParam_sx(vipinfo);
                if (strParams == null || strParams.Length < 17)
                {
                    OutParameter = "新增会员传入的参数不对:" + vipinfo;
                    return false;
                }

                string strUpdateText = "";

                SqlCeParameter paramBirthDay = null;//所在目前储存的类型不一致,入参都为字符串
                SqlCeParameter paramNoInfoDay = null;
                SqlCeParameter paramMarrydayParam = null;
                SqlCeParameter paramEmail = null;
                SqlCeParameter paramEnrollment = null;

                // Unlike Add, an empty optional field sets its column to null instead of leaving
                // the column out, so an update clears values the caller did not send.
                if (!string.IsNullOrEmpty(strParams[6]))
                {
                    strUpdateText += ",birthday = @birthday";
                    paramBirthDay = new SqlCeParameter("@birthday", StringConvert.Str2Date(strParams[6]));
                }
                else
                {
                    strUpdateText += ",birthday = null";
                }
                if (!string.IsNullOrEmpty(strParams[7]))
                {
                    strUpdateText += ",noinfoDay = @noinfoDay";
                    paramNoInfoDay = new SqlCeParameter("@noinfoDay", StringConvert.Str2Date(strParams[7]));
                }
                else
                {
                    strUpdateText += ",noinfoDay = null";
                }
                if (!string.IsNullOrEmpty(strParams[8]))
                {
                    strUpdateText += ",marrayday = @marrayday";
                    paramMarrydayParam = new SqlCeParameter("@marrayday", strParams[8]);
                }
                else
                {
                    strUpdateText += ",marrayday = null";
                }
                if (!string.IsNullOrEmpty(strParams[13]))
                {
                    strUpdateText += ",Email = @Email";
                    paramEmail = new SqlCeParameter("@Email", strParams[13]);
                }
                else
                {
                    strUpdateText += ",Email = null";
                }
                if (strParams.Length >= 18)
                {
                    strUpdateText += ",materialtype = @materialtype";
                    paramEnrollment = new SqlCeParameter("@materialtype", StringConvert.str2int8(strParams[17]));
                }
                else
                {
                    strUpdateText += ",materialtype = null";
                }
                string strOut = "";
                string shopcode = strParams[12];

                SqlDB sqldb = new SqlDB();

                // With unit type "2", a card unknown locally is created through Add from the same
                // input, and Add's result is returned.
                if (SystemConfig.unittype == "2")
                {
                    string strnew = strParams[0];
                    if (!VipIsExist(strnew))//如果会员卡不存在，则添加
                    {
                        return Add(vipinfo);
                    }
                    // When the input shop differs from the configured shop, the full update is
                    // skipped. Only money is recomputed as convert2Money × 0.4 (500 gives 200),
                    // and success means at least one row changed.
                    if (!shopcode.Equals(SystemConfig.shopcode))
                    {
                        //当vipinfo中包含了shopcode的修改，这样未同步过的卡片可以修改客户店代码
                        strUpdateText = "update vipInfo set money = convert2Money*0.4 where vipcardid = @vipcardid ";
                        SqlCeParameter[] parms1 = new SqlCeParameter[]{
                            new SqlCeParameter("@vipcardid",strnew)
                        };
                        if (sqldb.ExecNonQuerySql(strUpdateText, parms1, ref strOut) >= 1)
                        {
                            OutParameter = strOut;
                            bSuccess = true;
                        }
                        else
                        {
                            OutParameter = strOut;
                            bSuccess = false;
                        }
                        return bSuccess;
                    }
                }

                // {0} holds the SET clauses built above, each starting with a comma. Success needs
                // at least one affected row. A card with no row returns false and leaves
                // OutParameter untouched.
                string strSql = string.Format("update VipInfo set vipname=@vipname,cardtype=@cardtype" +
                ",Telephone=@Telephone,Address=@Address{0},pwd=@pwd,charge=@charge,opcode=@opcode,shopcode=@shopcode,score=@score,convert2Money=@convert2Money " +
                "where vipcardid = @vipcardid", strUpdateText);
                SqlCeParameter[] parms = new SqlCeParameter[]{
                        new SqlCeParameter("@vipcardid",strParams[0]),
                        new SqlCeParameter("@vipname",strParams[1]),
                        new SqlCeParameter("@cardtype",StringConvert.str2int8(strParams[2])),
                        new SqlCeParameter("@Telephone",strParams[4]),
                        new SqlCeParameter("@Address",strParams[5]),
                        new SqlCeParameter("@pwd",strParams[9]),
                        new SqlCeParameter("@charge",StringConvert.str2int8(strParams[10])),
                        new SqlCeParameter("@opcode",strParams[11]),
                        new SqlCeParameter("@shopcode",strParams[12]),
                        new SqlCeParameter("@score",StringConvert.str2int32(strParams[14])),
                        new SqlCeParameter("@convert2Money",StringConvert.str2int32(strParams[14])),
                        paramBirthDay,paramNoInfoDay,paramMarrydayParam,paramEmail,paramEnrollment  
                    };

                if (sqldb.ExecNonQuerySql(strSql, parms, ref strOut) >= 1)
                {
                    OutParameter = strOut;
                    bSuccess = true;
                }
            }
            catch (Exception e)
            {
                OutParameter = e.Message;
                return false;
            }
            return bSuccess;
        }
        /// <summary>
        /// 修改会员密码
        /// </summary>
        /// <param name="NewPassword">新密码</param>
        /// <param name="vipNo">会员卡号</param>
        /// <returns>成功修改返回true</returns>
        public bool Update(string NewPassword, string vipNo)
        {
            bool bSuccess = false;
            string strOut = "";
            // Writes only the pwd column; VerifyPayPasswd checks the separate Password column.
            // Returns true only when a row changed.
            string strSql = string.Format("update VipInfo set pwd=@newPassword where vipcardid=@vipcardid");
            SqlCeParameter[] parms = new SqlCeParameter[]{
                new SqlCeParameter("@vipcardid",vipNo),
                new SqlCeParameter("@newPassword",NewPassword)};
            SqlDB sqldb = new SqlDB();
            if (sqldb.ExecNonQuerySql(strSql, parms, ref strOut) >= 1)
            {
                OutParameter = strOut;
                bSuccess = true;
            }
            return bSuccess;
        }
        /// <summary>
        /// 删除本柜台的会员信息
        /// </summary>
        public bool Delete(string vips)
        {
            try
            {
                SqlDB sqldb = new SqlDB();
                // Splits vips on ';' and queues one delete per entry. An empty entry, such as the
                // one after a trailing ';', queues a delete for an empty card id. All deletes run
                // in one ExecSQLTran call.
                string[] strVips = vips.Split(new char[]{';'});
                string strSql = string.Format("delete from Vipinfo where vipcardid=@vipcardid");
                foreach (string vipcardid in strVips)
                {
                    SqlCeParameter[] sqlPars = 
                    {
                        new SqlCeParameter("@vipcardid",vipcardid)
                    };
                    sqldb.AddSQL(strSql, sqlPars);
                }
                string strInfo = "";
                bool bRet = sqldb.ExecSQLTran(ref strInfo);
                if (!bRet)
                {
                    OutParameter = strInfo;
                }
                return bRet;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// 获取所有消费会员
        /// </summary>
        /// <param name="localshopcode">本地店代码</param>
        /// <param name="buyshopcode">消费店代码</param>
        /// <param name="startTime">起始时间</param>
        /// <param name="endTime">截至时间</param>
        /// <returns>本省消费信息+消费清单+店信息:外省消费信息+消费清单</returns>
        public bool GetCustomBuyDetail(string localshopcode, string buyshopcode, string startTime, string endTime)
        {
            bool bSuccess = false;
            string strOut = "";
            // Joins each member with its registering shop (ma), sale lines (m) and the member's
            // shop row again (mq). m is the UNION of lines from bills at localshopcode and lines
            // at buyshopcode by members registered at localshopcode, leaving out card 'none';
            // UNION drops identical rows. typename is '内购卡' for card type '3' and 'VIP卡'
            // otherwise.
            string strSql = string.Format(@"select ma.*,(case when ma.cardtype = '3' then '内购卡'else 'VIP卡' end) as typename ,m.quantity,m.gdname, mq.shopname from
(select vp.vipname,vp.vipcardid,vp.totalmoney,s.shopname,s.shopcode,s.contacttele,s.address,s.createtime from vipinfo vp inner join pcshopinfo s on vp.shopcode = s.shopcode)ma inner join
(select ps.vipcardid,ps.billnum,ps.savedate,si.getmoney,si.totalmoney,si.giveback,ps.gdname,ps.quantity from saledetail ps inner join saleinfo si on ps.billnum = si.billnum 
where shopcode=@localshopcode 
UNION
SELECT ps.vipcardid,ps.billnum,ps.savedate,si.getmoney,si.totalmoney,si.giveback,ps.gdname,ps.quantity FROM saledetail ps INNER JOIN saleinfo si ON ps.billnum = si.billnum
WHERE ps.vipcardid IN(SELECT vipcardid FROM vipinfo WHERE shopcode = @localshopcode) AND ps.shopcode = @buyshopcode AND ps.vipcardid <> 'none')m
on ma.vipcardid = m.vipcardid inner join pcshopinfo mq on ma.shopcode = mq.shopcode");
            SqlCeParameter[] par = new SqlCeParameter[] { new SqlCeParameter("@localshopcode", localshopcode), 
                new SqlCeParameter("@buyshopcode", buyshopcode), new SqlCeParameter("@startTime", startTime),
                new SqlCeParameter("@endTime", endTime) };
            SqlDB sqldb = new SqlDB();
            bSuccess = sqldb.ExecQuerySql(strSql, par, ref strOut, bXmlFormat, bWithSchema);
            OutParameter = strOut;
            return bSuccess;
        }
        /// <summary>
        /// 清空会员积分
        /// </summary>
        /// <param name="vipno">会员卡号</param>
        /// <returns>true 清空成功</returns>
        public bool ClearVipScore(string vipno)
        {
            try
            {
                SqlDB sqldb = new SqlDB();
                // An empty vipno applies to every member: the WHERE clause is left out and a null
                // parameter array is passed. The same array serves both statements because they
                // name the same single parameter.
                SqlCeParameter[] par = string.IsNullOrEmpty(vipno) ? null : new SqlCeParameter[] { new SqlCeParameter("@vipno", vipno) };
                // score is reset to convert2Money before the log statement below, which records
                // that same value.
                string strSql = string.Format(@"update VipInfo set score = convert2Money {0}",
                    string.IsNullOrEmpty(vipno) ? "" : @" where vipcardid = @vipno");
                sqldb.AddSQL(strSql, par);
                // Logs one scorechange row per matching member with scoreCalType 0. billnum is
                // today's date in yyyy-mm-dd form with the hyphens removed, followed by the card
                // id; for card A100 that is the eight date digits then 'A100'. subtotalscore and
                // totalscore both take convert2Money.
                strSql = string.Format(@"insert into scorechange (billnum,vipcardid,subtotalscore,saledate,opdate,totalscore) 
                    select replace(convert(varchar(10),getdate(),120),'-','')+vipcardid,vipcardid,convert2Money,getdate(),getdate(),convert2Money from vipinfo
                    where scoreCalType = 0 {0}",
                    string.IsNullOrEmpty(vipno) ? "" : @" and vipcardid = @vipno");
                sqldb.AddSQL(strSql, par);
                string strInfo = "";
                bool bRet = sqldb.ExecSQLTran(ref strInfo);
                if (!bRet)
                {
                    OutParameter = strInfo;
                }
                return bRet;
            }
            catch (SystemException ex)
            {
                return false;
            }
        }
        /// <summary>
        /// 获取会员销售汇总信息
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public bool GetSaleInfoByClass(string startTime, string endTime)
        {
            // Passes an empty shop filter, which leaves the shopcodes test out of both subqueries.
            return GetSaleInfoByClass(startTime, endTime, "");
        }
        /// <summary>
        /// 获取会员销售汇总信息
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public bool GetSaleInfoByClass(string startTime, string endTime, string strQueryShop)
        {
            bool bSuccess = false;
            string strOut = "";
            // s is either empty or a charindex substring test on shopcodes. It is spliced into
            // both halves of the union, and @strQueryShop is bound either way.
            string s = "";
            if (!string.IsNullOrEmpty(strQueryShop))
            {
                s = " and charindex(@strQueryShop,shopcodes) > 0 ";
            }
            // t gathers per card the net sales (getmoney minus giveback over bills 1 or 4) and the
            // vipcharge realcost, both within the inclusive range. The outer select returns only
            // vipinfo columns, so t's totals are not in the result. A card with both sales and
            // charges gives two t rows with different totals and so appears twice.
            string strSql = @"
                    select vipinfo.* from 
                    (select vipcardid,sum(getmoney-giveback) as totalmoney from saleinfo
                        where savedate >= @startTime and savedate <= @endTime
                    and vipcardid <> 'none' and vipcardid in (select vipcardid from vipinfo where 0=0" + s + @")
                    and billstate in (1,4) group by vipcardid
                    union 
					select vipcardid ,sum(realcost) as totalmoney from vipcharge 
                    where savedate >= @startTime and savedate <= @endTime
                    and vipcardid <> 'none' and vipcardid in (select vipcardid from vipinfo where 0=0" + s + @")
					group by vipcardid) t
                    inner join vipInfo on t.vipcardid = vipinfo.vipcardid											
                    order by vipinfo.vipcardid desc";

            SqlDB sqldb = new SqlDB();
            SqlCeParameter[] par = new SqlCeParameter[] { new SqlCeParameter("@startTime", startTime), new SqlCeParameter("@endTime", endTime), 
                new SqlCeParameter("@strQueryShop", strQueryShop) };
            bSuccess = sqldb.ExecQuerySql(strSql, par, ref strOut, bXmlFormat, bWithSchema);
            OutParameter = strOut;
            return bSuccess;
        }
        /// <summary>
        /// 获取升级的会员信息
        /// </summary>
        /// <returns></returns>
        public bool GetUpgradeVips(string vipcardid, string vipname)
        {
            // Passes an empty shop filter, which adds no ShopCode condition.
            return GetUpgradeVips(vipcardid, vipname, "");
        }
        public bool GetUpgradeVips(string vipcardid, string vipname, string strQueryShop)
        {
            bool bSuccess = false;
            string strOut = "";
            string strSql = string.Format(@"select vipcardid,vipname,cardtype,money,charge,convert2Money,totalmoney,savemoney 
                from vipinfo where score>=@nScoreStandard");
            List<SqlCeParameter> lstParam = new List<SqlCeParameter>();
            // Each optional filter is appended and bound only for a non-empty argument. When none
            // is given, a null parameter array is passed instead of an empty one.
            if (!string.IsNullOrEmpty(vipcardid))
            {
                strSql += @" and vipcardid = @vipcardid";
                lstParam.Add(new SqlCeParameter("@vipcardid", vipcardid));
            }
            if (!string.IsNullOrEmpty(vipname))
            {
                strSql += @" and vipname = @vipname";
                lstParam.Add(new SqlCeParameter("@vipname", vipname));
            }
            if (!string.IsNullOrEmpty(strQueryShop))
            {
                strSql += @" AND (ShopCode = @ShopCode) ";
                lstParam.Add(new SqlCeParameter("@ShopCode", strQueryShop));
            }
            SqlDB sqldb = new SqlDB();
            bSuccess = sqldb.ExecQuerySql(strSql, lstParam.Count == 0 ? null : lstParam.ToArray(), ref strOut, bXmlFormat, bWithSchema);
            OutParameter = strOut;
            return bSuccess;
        }
        /// <summary>
        /// 获取会员更新的短信信息
        /// </summary>
        /// <param name="vipinfos"></param>
        /// <returns></returns>
        public bool GetVipUpdateSmsInfo(string vipinfos)
        {
            try
            {
                SqlDB sqldb = new SqlDB();
                // Input is ';'-separated items whose first '#' part is a card id. Items with no
                // '#' are used whole.
                string[] strVips = vipinfos.Split(new char[] { ';' });
                string strSql = @"select Telephone,vipcardid,vipname,convert2Money from VipInfo where vipcardid 
                    in ({0}) AND Telephone <> ''";
                string vipcardids = "";
                List<SqlCeParameter> lstParam = new List<SqlCeParameter>();
                foreach (string item in strVips)
                {
                    string[] strTemp = item.Split(new char[] { '#' });
                    // Each id gets its own numbered parameter, so 'A1#x;B2#y' becomes 'in
                    // (@vip0,@vip1)'. An empty input still yields one item, bound as an empty id.
                    string strParamName = "@vip" + lstParam.Count;
                    vipcardids += "," + strParamName;
                    lstParam.Add(new SqlCeParameter(strParamName, strTemp[0]));
                }
                // Substring(1) drops the leading comma from the placeholder list. Members with an
                // empty Telephone are left out by the query.
                strSql = string.Format(strSql,vipcardids.Substring(1));
                string strOut = "";
                bool bSuccess = sqldb.ExecQuerySql(strSql, lstParam.ToArray(), ref strOut, bXmlFormat, bWithSchema);
                OutParameter = strOut;
                return bSuccess;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 会员升级
        /// </summary>
        /// <param name="vipinfos">升级记录#会员卡号#会员升级类型</param>
        /// <returns></returns>
        public bool UpgradeVip(string vipinfos)
        {
            try
            {
                SqlDB sqldb = new SqlDB();
                // Each ';' item is 'card#type'. The type goes through int.Parse, so a non-numeric
                // type or a missing '#' part throws and the method returns false before anything
                // is executed.
                string[] strVips = vipinfos.Split(new char[]{';'});
                string strSql = @"update VipInfo set cardtype = @cardtype where vipcardid = @vipcardid";
                foreach (string vipinfo in strVips)
                {
                    string[] strTemp = vipinfo.Split(new char[] { '#' });
                    SqlCeParameter[] sqlPars = 
                    {
                        new SqlCeParameter("@vipcardid",strTemp[0]),
                        new SqlCeParameter("@cardtype",int.Parse(strTemp[1]))
                    };
                    sqldb.AddSQL(strSql, sqlPars);
                }
                string strInfo = "";
                bool bRet = sqldb.ExecSQLTran(ref strInfo);
                if (!bRet)
                {
                    OutParameter = strInfo;
                }
                return bRet;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// 获取员工发卡情况
        /// </summary>
        /// <param name="startTime">起始时间</param>
        /// <param name="endTime">截至时间</param>
        /// <returns>发卡情况信息</returns>
        public bool EmployeeCardInfoSummary(string startTime, string endTime)
        {
            bool bSuccess = false;
            string strOut = "";
            // Counts members per operator, saledate and card type, leaving out card type '3'.
            // Members whose opcode has no operation row, or whose cardtype has no cardtype row,
            // are dropped by the inner joins.
            string strSql = string.Format(@"select b.opcode,a.Saledate,a.cardtype,c.typename,count(0) as num from vipinfo a inner join 
                operation b on a.opcode = b.opcode inner join cardtype c
                on a.cardtype = c.cardtype where 
                opdate between @startTime and @endTime and a.cardtype<>'3' group by b.opcode,a.saledate,a.cardtype,c.typename order by b.opcode,a.saledate,a.cardtype");
            // The end date is moved one day forward so that BETWEEN covers the whole last day: an
            // endTime of day D runs to midnight at the start of day D+1.
            SqlCeParameter[] par = new SqlCeParameter[] { new SqlCeParameter("@startTime", StringConvert.Str2Date(startTime)), 
                new SqlCeParameter("@endTime", StringConvert.Str2Date(endTime).AddDays(1)) };

            SqlDB sqldb = new SqlDB();
            bSuccess = sqldb.ExecQuerySql(strSql, par, ref strOut, bXmlFormat, bWithSchema);
            OutParameter = strOut;
            return bSuccess;
        }
        /// <summary>
        /// 获取会员当月积分汇总
        /// </summary>
        /// <returns></returns>
        public bool ScoreSummary()
        {
            bool bSuccess = false;
            string strOut = "";
            // Per card type, returns the number of members and their total score, the state-1
            // members saved since the month start, the members saved this month, and, through a
            // correlated subquery, the state-1 members saved this month. Types missing from vp1 or
            // vp2 get 0 through isnull.
            string strSql = @"SELECT vp.cardType,COUNT(0) AS cardTypeCount
	                                 ,SUM(vp.score) AS score,isnull(cardTypeCountMonth,0) AS cardTypeCountMonth
	                                 ,isnull(cardTypeAddCountMonth,0) AS cardTypeAddCountMonth
                                   ,(SELECT COUNT(0) FROM VipInfo WHERE CONVERT(varchar,saveDate,112) BETWEEN @startTime AND @endTime AND state=1  AND cardType =vp.cardType ) AS cardTypeLaseCountMonth
                                    FROM vipInfo AS vp 
                                    LEFT JOIN (SELECT cardType,COUNT(0) AS cardTypeCountMonth FROM VipInfo 
                                     WHERE state=1 AND saveDate >= @startTime group by cardType ) AS vp1 
                                     ON vp.cardType = vp1.cardType 
                                    LEFT JOIN (SELECT cardType,COUNT(0) AS cardTypeAddCountMonth FROM VipInfo  WHERE CONVERT(varchar,saveDate,112) BETWEEN @startTime AND @endTime
                                     GROUP BY cardType ) AS vp2 ON vp.cardType = vp2.cardType 
                                     GROUP BY vp.cardType ,vp1.cardTypeCountMonth,vp2.cardTypeAddCountMonth";
            // The window is the current calendar month. startTime is day 1 at midnight and endTime
            // is day 1 of the following month; AddMonths carries December into January of the next
            // year.
            System.DateTime curTime = System.DateTime.Now;
            string now = curTime.ToString("yyyy-MM-dd");
            DateTime dateTemp = DateTime.Parse(now);
            DateTime startTime = new DateTime(dateTemp.Year, dateTemp.Month, 1);
            DateTime endTime = startTime.AddMonths(1);
            SqlCeParameter[] par = new SqlCeParameter[] { new SqlCeParameter("@now", now),
                new SqlCeParameter("@startTime", startTime),new SqlCeParameter("@endTime", endTime) };
            SqlDB sqldb = new SqlDB();
            bSuccess = sqldb.ExecQuerySql(strSql, par, ref strOut, bXmlFormat, bWithSchema);
            OutParameter = strOut;
            return bSuccess;
        }
        /// <summary>
        /// 客户建档
        /// </summary>
        /// <param name="vipinfo"></param>
        /// <returns></returns>
        public bool Add2(string vipinfo)
        {
            bool bSuccess = false;
            try
            {
                // Writes every column unconditionally, including the three date fields, so an
                // empty date is sent as whatever Str2Date returns for empty text. Positions differ
                // from Add: 7 is marrayday, 8 is noinfoDay and 16 is personid. No existence check
                // is made before the insert, and useScore and useMoney start at 0.
                string[] strParams = StringDealer.ParseStringParam_sx(vipinfo);
                if (strParams == null || strParams.Length < 17)
                {
                    OutParameter = "新增会员传入的参数不对:" + vipinfo;
                    return false;
                }
                string strOut = "";
                string strPym = "";
                string strVipName = strParams[1];
                strPym = StringConvert.GetTextpym(strVipName);

                string strInsertSQL = @"insert into vipInfo (vipCardid,vipname,pym,cardtype,pwd,opcode,shopcode,Address,Telephone,money,charge,score,convert2Money,birthday,noinfoDay,marrayday,personid,opdate,saveDate,totalmoney,savemoney,Password,remark,useScore,useMoney) values(@VipCardid,@vipname,@pym,@cardtype,@pwd,@opcode,@shopcode,@Address,@Telephone,@money,@charge,@score,@convert2Money,@birthday,@noinfoDay,@marrayday,@personid,getdate(),getdate(),0,0,@Password,@remark,0,0)";
                SqlCeParameter[] sqlPars =
                    {
                        new SqlCeParameter("@VipCardid", strParams[0]),
                        new SqlCeParameter("@vipname", strParams[1]),
                        new SqlCeParameter("@pym", strPym),
                        new SqlCeParameter("@cardtype", StringConvert.str2int8(strParams[2])),
                        new SqlCeParameter("@Address", strParams[5]),
                        new SqlCeParameter("@Telephone", strParams[4]),
                        new SqlCeParameter("@money", strParams[3]),
                        new SqlCeParameter("@pwd", strParams[9]),
                        new SqlCeParameter("@Password", strParams[9]),
                        new SqlCeParameter("@opcode", strParams[11]),
                        new SqlCeParameter("@shopcode", strParams[12]),
                        new SqlCeParameter("@charge", StringConvert.str2int8(strParams[10])),
                        new SqlCeParameter("@score", StringConvert.str2int32(strParams[14])),
                        new SqlCeParameter("@convert2Money", StringConvert.str2int32(strParams[14])),
                        new SqlCeParameter("@remark", strParams[15]),
                        new SqlCeParameter("@birthday", StringConvert.Str2Date(strParams[6])),
                        new SqlCeParameter("@marrayday", StringConvert.Str2Date(strParams[7])),
                        new SqlCeParameter("@noinfoDay", StringConvert.Str2Date(strParams[8])),
                        new SqlCeParameter("@personid", strParams[16])
                    };
                SqlDB sqldb = new SqlDB();
                // Success means at least one inserted row. An exception returns false with the
                // full ex.ToString() text, not just the message.
                bSuccess = sqldb.ExecNonQuerySql(strInsertSQL, sqlPars, ref strOut) >= 1;
                if (bSuccess)
                {
                    OutParameter = strOut;
                    bSuccess = true;
                }
            }
            catch (Exception ex)
            {
                OutParameter = ex.ToString();
                return false;
            }
            return bSuccess;
        }
        /// <summary>
        /// 会员密码验证（设置支付密码）
        /// </summary>
        /// <param name="vipcardid">会员卡号</param>
        /// <param name="vippassword">会员密码</param>
        /// <returns>密码验证成功返回true</returns>
        public bool VerifyPayPasswd(string vipcardid, string vippassword)
        {
            bool bSuccess = false;
            string strOut = "";
            // Matches the Password column, not pwd. A match shows as a row holding the card id in
            // OutParameter, while the return value is whatever ExecQuerySql reports.
            string strSql = @"select vipcardid from vipInfo where vipcardid=@vipcardid and Password=@vippassword";
            SqlCeParameter[] par = new SqlCeParameter[] { new SqlCeParameter("@vipcardid", vipcardid), new SqlCeParameter("@vippassword", vippassword) };

            SqlDB sqldb = new SqlDB();
            bSuccess = sqldb.ExecQuerySql(strSql, par, ref strOut, bXmlFormat, bWithSchema);
            OutParameter = strOut;
            return bSuccess;
        }

        /// <summary>
        /// 充值记录查询
        /// </summary>
        /// <param name="strParamInfo">0-vipno;1-startTime;2-endTime</param>
        /// <returns></returns>
        public bool GetChargeInfo(string strParamInfo)
        {
            bool bSuccess = false;
            string strOut = "";
            // Fields: 0 card id, 1 start, 2 end. Fewer than three fields returns false with
            // '参数有错'.
            string[] strparams = StringDealer.ParseStringParam_sx(strParamInfo);
            if (strparams == null || strparams.Length < 3)
            {
                OutParameter = "参数有错";
                return false;
            }
            // Both dates are parsed by Str2Date and compared inclusively against saledate. Results
            // come newest first.
            string strSql = @"SELECT serialid,savedate,serverip,servclass,cardtype,vipcardid,opcode,shopcode,realcost FROM vipcharge
                            WHERE vipcardid = @vipcardid AND saledate BETWEEN @ServerStartTime AND @ServerEndTime ORDER BY saledate DESC";
            SqlCeParameter[] par = new SqlCeParameter[] { new SqlCeParameter("@vipcardid", strparams[0]), 
                new SqlCeParameter("@ServerStartTime", StringConvert.Str2Date(strparams[1])), 
                new SqlCeParameter("@ServerEndTime", StringConvert.Str2Date(strparams[2])) };
            SqlDB sqldb = new SqlDB();
            bSuccess = sqldb.ExecQuerySql(strSql, par, ref strOut, bXmlFormat, bWithSchema);
            OutParameter = strOut;
            return bSuccess;
        }

        /// <summary>
        /// 获取会员卡类型
        /// </summary>
        /// <returns>true/false.next-会员卡类型</returns>
        public bool GetVipClass()
        {
            bool bSuccess = false;
            string strOut = "";
            // Returns every card type ordered by its cardtype code, unfiltered.
            string strSql = @"SELECT * FROM cardtype ORDER BY cardtype";
            SqlDB sqldb = new SqlDB();
            bSuccess = sqldb.ExecQuerySql(strSql, null, ref strOut, bXmlFormat, bWithSchema);
            OutParameter = strOut;
            return bSuccess;   
        }

        public bool GetVipInfoByCardNo(string vipcardid)
        {
            bool bSuccess = false;
            string strOut = "";
            // Returns only the registering shopcode of the card; GetShopCodeByVipId runs the same
            // query.
            string strSql = @"select shopcode from VipInfo where vipcardid=@vipcardid";
            SqlCeParameter[] par = new SqlCeParameter[] { new SqlCeParameter("@vipcardid", vipcardid) };
            SqlDB sqldb = new SqlDB();
            bSuccess = sqldb.ExecQuerySql(strSql, par, ref strOut, bXmlFormat, bWithSchema);
            OutParameter = strOut;
            return bSuccess;

        }

        /// <summary>
        /// 查询某个指定会员的明细
        /// </summary>
        /// <param name="vipcardid">卡号</param>
        /// <returns></returns>
        public bool GetByCardNo(string vipcardid)
        {
            // Passes an empty shop filter, which leaves the shopcodes condition out.
            return GetByCardNo(vipcardid, "");
        }
        /// <summary>
        /// 查询某个指定会员的明细
        /// </summary>
        /// <param name="vipcardid">卡号</param>
        /// <returns></returns>
        public bool GetByCardNo(string vipcardid, string strQueryShop)
        {
            bool bSuccess = false;
            string strOut = "";
            // restscore is score minus convert2Money, so 800 and 300 give 500. lastsaledate is the
            // latest saledate over completed bills (1 or 4), or '' when there are none. For
            // accounttype 2, totalmoney is replaced by the residue from vipbyblock; otherwise the
            // member's own totalmoney is returned.
            string strSql = @"select a.*,(a.score - a.convert2Money) as restscore 
                ,isnull(c.saveDate,'')as lastsaledate,case accounttype when 2 then d.residue else totalmoney end as totalmoney 
                from vipinfo as a inner join cardtype as b on a.cardtype = b.cardtype
                left join (select vipcardid,max(saledate) as saveDate from saleinfo where vipcardid = @vipcardid and billstate in(1,4) 
                group by vipcardid)as c on a.vipcardid = c.vipcardid left join vipbyblock d on a.vipcardid = d.vipcardid where a.vipcardid=@vipcardid";
            // Appends the same charindex substring test on shopcodes as GetCustomDetail, with
            // @strQueryShop bound either way.
            if (!string.IsNullOrEmpty(strQueryShop))
            {
                strSql += " and charindex(@strQueryShop,a.shopcodes) > 0 ";
            }
            SqlCeParameter[] par = new SqlCeParameter[] { new SqlCeParameter("@vipcardid", vipcardid),
                new SqlCeParameter("@strQueryShop", strQueryShop)};
            SqlDB sqldb = new SqlDB();
            bSuccess = sqldb.ExecQuerySql(strSql, par, ref strOut, bXmlFormat, bWithSchema);
            OutParameter = strOut;
            return bSuccess;
        }
        /// <summary>
        /// 查询会员信息，可通过会员号、会员姓名、会员级别等查询
        /// </summary>
        /// <param name="nQueryFieldType">Fieldcode:"vipCardid" vip卡号/"vipname"会员姓名/"telephone"手机号码/"opcode"操作员号/"cardtype"会员等级</param>
        /// <param name="strQueryValue"></param>
        public bool Get(string nQueryFieldType, string strQueryValue)
        {
            // Passes an empty shop filter, which adds no ShopCode condition.
            return Get(nQueryFieldType, strQueryValue, "");
        }
        /// <summary>
        /// 查询会员信息，可通过会员号、会员姓名、会员级别等查询
        /// </summary>
        /// <param name="nQueryFieldType">Fieldcode:"vipCardid" vip卡号/"vipname"会员姓名/"telephone"手机号码/"opcode"操作员号/"cardtype"会员等级</param>
        /// <param name="strQueryValue"></param>
        /// <returns></returns>
        public bool Get(string nQueryFieldType, string strQueryValue, string strQueryShop)
        {
            bool bSuccess = false;
            string strOut = "";
            // par has two fixed slots, one for the field filter and one for the shop filter. A
            // slot stays null when its filter is not used.
            SqlCeParameter[] par = new SqlCeParameter[2];
            string strSql = string.Format(@"select * from vipInfo where 1=1 ");
            // nQueryFieldType is matched against the Vip_Query_Type constants. TM, NAME, PYM and
            // CARDYTPE each add a prefix LIKE on their column. Any other value adds no filter, so
            // every member, or every member of the given shop, is returned.
            switch (nQueryFieldType)
            {
                case Vip_Query_Type.TM:
                    strSql += @" and vipCardid like @vipCardid";
                    par[0] = new SqlCeParameter("@vipCardid", strQueryValue + "%");
                    break;
                case Vip_Query_Type.NAME:
                    strSql += @" and vipname like @vipName";
                    par[0] = new SqlCeParameter("@vipName", strQueryValue + "%");
                    break;
                case Vip_Query_Type.PYM:
                    strSql += @" and pym like @pym";
                    par[0] = new SqlCeParameter("@pym", strQueryValue + "%");
                    break;
                case Vip_Query_Type.CARDYTPE:
                    strSql += @" and cardtype like @cardtype";
                    par[0] = new SqlCeParameter("@cardtype", strQueryValue + "%");
                    break;
                default:
                    break;
            }
            if (!string.IsNullOrEmpty(strQueryShop))
            {
                strSql += @" AND (ShopCode = @ShopCode) ";
                par[1] = new SqlCeParameter("@ShopCode", strQueryShop);
            }
            SqlDB sqldb = new SqlDB();
            bSuccess = sqldb.ExecQuerySql(strSql, par, ref strOut, bXmlFormat, bWithSchema);
            OutParameter = strOut;
            return bSuccess;
        }

        public bool SyncVipInfo(string vipcardid)
        {
            try
            {
                // The resolved server address and port are stored in static fields of
                // ServerRpcProxyerNoUI, so they also apply to later calls through that proxy. An
                // address that does not resolve returns false.
                ServerRpcProxyerNoUI.strServerIP = NetInfo.DnsParseIp(SystemConfig.serverip);
                ServerRpcProxyerNoUI.strPort = SystemConfig.serverport;
                if (string.IsNullOrEmpty(ServerRpcProxyerNoUI.strServerIP))
                {
                    System.Console.WriteLine("无效的服务器地址：{0}", SystemConfig.serverip);
                    OutParameter = "无效的服务器地址";
                    return false;
                }
                // The card id is embedded in the text with single quotes doubled, so ab'c becomes
                // ab''c; a null id becomes an empty string. company is fixed at 1.
                string strSql = string.Format("select * from v_vipinfo where vipcardid = '{1}' and company = '{0}'", 1, (vipcardid ?? "").Replace("'", "''"));
                string strOut;
                DataTable dtvipinfo = ServerRpcProxyerNoUI.GetRPC("localquery", strSql, out strOut, null);
                // No row from the server returns false with the proxy's message in OutParameter.
                if (dtvipinfo == null || dtvipinfo.Rows.Count == 0)
                {
                    OutParameter = strOut;
                    return false;
                }
                DataRow drVipinfo = dtvipinfo.Rows[0];

                // Each column is read only if the server result contains it. Missing columns fall
                // back to 0, empty text, or the current time for Lossdate, saveDate and
                // accesstime.
                int nscore = 0;
                if (dtvipinfo.Columns.Contains("score"))
                {
                    nscore = StringConvert.str2int32(drVipinfo["score"].ToString());
                }
                double nmoney = 0;
                if (dtvipinfo.Columns.Contains("money"))
                {
                    nmoney = StringConvert.str2double(drVipinfo["money"].ToString());
                }
                double totalmoney = 0;
                if (dtvipinfo.Columns.Contains("totalmoney"))
                {
                    totalmoney = StringConvert.str2double(drVipinfo["totalmoney"].ToString());
                }
                DateTime dtLossdate = DateTime.Now;
                if (dtvipinfo.Columns.Contains("Lossdate"))
                {
                    dtLossdate = StringConvert.Str2Date(drVipinfo["Lossdate"].ToString());
                }
                DateTime dtSaveDate = DateTime.Now;
                if (dtvipinfo.Columns.Contains("saveDate"))
                {
                    dtSaveDate = StringConvert.Str2Date(drVipinfo["saveDate"].ToString());
                }
                DateTime dtAccesstime = DateTime.Now;
                if (dtvipinfo.Columns.Contains("accesstime"))
                {
                    dtAccesstime = StringConvert.Str2Date(drVipinfo["accesstime"].ToString());
                }
                string remark = "";
                if (dtvipinfo.Columns.Contains("remark"))
                {
                    remark = (drVipinfo["remark"].ToString());
                }
                string pwd = "";
                if (dtvipinfo.Columns.Contains("Password"))
                {
                    pwd = (drVipinfo["Password"].ToString());
                }
                string vipname = "";
                if (dtvipinfo.Columns.Contains("vipname"))
                {
                    vipname = (drVipinfo["vipname"].ToString());
                }
                int convertMoney = 0;
                if (dtvipinfo.Columns.Contains("convert2Money"))
                {
                    convertMoney = StringConvert.str2int32(drVipinfo["convert2Money"].ToString());
                }
                int cardtype = 0;
                if (dtvipinfo.Columns.Contains("cardtype"))
                {
                    cardtype = StringConvert.str2int32(drVipinfo["cardtype"].ToString());
                }
                int scoreCalType = 0;
                if (dtvipinfo.Columns.Contains("scorecaltype"))
                {
                    scoreCalType = StringConvert.str2int32(drVipinfo["scorecaltype"].ToString());
                }
                byte state = 0;
                if (dtvipinfo.Columns.Contains("state"))
                {
                    state = StringConvert.str2int8(drVipinfo["state"].ToString());
                }
                SqlCeParameter[] parms = new SqlCeParameter[]{
                    new SqlCeParameter("@vipcardid",vipcardid),
                    new SqlCeParameter("@Lossdate",dtLossdate),
                    new SqlCeParameter("@money",nmoney),
                    new SqlCeParameter("@saveDate",dtSaveDate),
                    new SqlCeParameter("@convert2Money",convertMoney),

                    new SqlCeParameter("@accesstime",dtAccesstime),
                    new SqlCeParameter("@Password",pwd),
                    new SqlCeParameter("@totalmoney",totalmoney),
                    new SqlCeParameter("@cardtype",cardtype),
                    new SqlCeParameter("@scorecaltype",scoreCalType),

                    new SqlCeParameter("@score",nscore),
                    new SqlCeParameter("@remark",remark),
                    new SqlCeParameter("@vipname",vipname),
                    new SqlCeParameter("@state",state)
                };
                
                // Inserts only when the card is not already present locally; an existing local row
                // is left unchanged.
                strSql = "if not exists(select vipcardid from vipinfo with(nolock) where vipcardid = @vipcardid) " +
                    "insert into vipinfo (vipcardid,Lossdate,money,saveDate,convert2Money,accesstime,Password,totalmoney,cardtype,scorecaltype,score,remark,vipname,state) " +
                    "values(@vipcardid,@Lossdate,@money,@saveDate,@convert2Money,@accesstime,@Password,@totalmoney,@cardtype,@scorecaltype,@score,@remark,@vipname,@state)";
                SqlDB sqldb = new SqlDB();

                string strPrint = "";
                // Both outcomes return true. An insert returns at once; zero affected rows, as
                // when the card is already local, returns with the helper's message in
                // OutParameter.
                if (sqldb.ExecNonQuerySql(strSql, parms, ref strPrint) >= 1)
                {
                    return true;
                }
                OutParameter = strPrint;
                return true;
            }
            catch (Exception ex)
            {
                OutParameter = ex.Message;
                return false;
            }
        }
        #region 客户+小票

        /// <summary>
        /// vip消费金额
        /// </summary>
        /// <param name="vipcardid"></param>
        /// <returns></returns>
        public bool SaveMoney(string vipcardid,byte cardtype, string chargemoney, string opcode, string realmoney,string billnum)
        {
            try
            {
                string strPrint = "";
                SqlDB sqldb = new SqlDB();
                // Reads the current totalmoney first, outside the queued statements, to fill the
                // running total on the new vipcharge row. An unknown card leaves that base at 0.
                string strSql = @"select totalmoney from vipinfo where vipcardid = @vipcardid";
                double totalmoney = 0;
                DataTable dtVipInfo = sqldb.ExecQuerySqlLocal(strSql, new SqlCeParameter[] { new SqlCeParameter("@vipcardid", vipcardid) }, ref strPrint);
                if (dtVipInfo != null && dtVipInfo.Rows.Count > 0) 
                {
                    totalmoney = StringConvert.str2double2(dtVipInfo.Rows[0]["totalmoney"].ToString());
                }
                //更新会员信息中的消费金额
                string strUpdateSql = @"update vipInfo set totalmoney += @chargemoney,saveDate = getdate(),opdate = getdate() where vipcardid = @vipcardid";
                SqlCeParameter[] par = new SqlCeParameter[]{
                    new SqlCeParameter("@vipcardid",vipcardid),
                    new SqlCeParameter("@chargemoney",StringConvert.str2double2(chargemoney)),
                };
                sqldb.AddSQL(strUpdateSql, par);
                //增加会员充值记录
                string strInsertSql = @"insert into vipcharge (serialid,servclass,savedate,opdate,
                                        opcode,cardtype,vipcardid,chargemoney,realmoney,salestate,saledate,totalmoney) values (@serialid,'2',getdate(),getdate(),
                                        @opcode,@cardtype,@vipcardid,@chargemoney,@realmoney,'-1',getdate(),@totalmoney)";
                SqlCeParameter[] pars = new SqlCeParameter[]{
                    new SqlCeParameter("@serialid",billnum),
                    new SqlCeParameter("@vipcardid",vipcardid),
                    new SqlCeParameter("@cardtype",cardtype),
                    new SqlCeParameter("@chargemoney",StringConvert.str2double2(chargemoney)),
                    new SqlCeParameter("@realmoney",StringConvert.str2double2(realmoney)),
                    new SqlCeParameter("@opcode", opcode),
                    new SqlCeParameter("@totalmoney", (totalmoney+StringConvert.str2double2(chargemoney)))
                };
                sqldb.AddSQL(strInsertSql, pars);
                bool bRet = sqldb.ExecSQLTran(ref strPrint);
                if (!bRet)
                {
                    OutParameter = strPrint;
                }
                else
                {
                    OutParameter = billnum;
                }
                return bRet;
            }
            catch (SystemException ex)
            {
                return false;
            }
        }

        /// <summary>
        /// VIP积分兑换
        /// </summary>
        /// <returns></returns>
        public bool SaveScore(string vipcardid, string costmoney, string curscore,
            string shopcode, string remark, string opcode, string billnum)
        {
            try
            {                
                SqlDB sqldb = new SqlDB();
                // score is incremented by costmoney, so a deduction needs a negative costmoney.
                string strUpdateSql = @"update vipInfo set score += @score where vipcardid = @vipcardid";
                SqlCeParameter[] pars = new SqlCeParameter[]{
                    new SqlCeParameter("@vipcardid",vipcardid),
                    new SqlCeParameter("@score",StringConvert.str2double2(costmoney)),
                    new SqlCeParameter("@totalscore",StringConvert.str2double2(curscore))
                };
                sqldb.AddSQL(strUpdateSql, pars);
                //增加会员积分兑换记录
                string strInsertSql = @"insert into scorechange (serialid,vipcardid,subtotalscore,totalscore,saledate,shopcode,opcode,remark,opdate) 
                    values (@serialid,@vipcardid,@subtotalscore,@totalscore,getdate(),@shopcode,@opcode,@remark,getdate())";
                SqlCeParameter[] parItems = new SqlCeParameter[]{
                    new SqlCeParameter("@serialid",billnum),
                    new SqlCeParameter("@vipcardid",vipcardid),
                    new SqlCeParameter("@subtotalscore",StringConvert.str2double2(costmoney)),
                    new SqlCeParameter("@totalscore",StringConvert.str2double2(curscore)),
                    new SqlCeParameter("@shopcode",shopcode),
                    new SqlCeParameter("@opcode",opcode),
                    new SqlCeParameter("@remark",remark)
                };
                sqldb.AddSQL(strInsertSql, parItems);
                string strPrint = "";
                bool bRet = sqldb.ExecSQLTran(ref strPrint);
                if (!bRet)
                {
                    OutParameter = strPrint;
                }
                else 
                {
                    OutParameter = billnum;
                }
                return bRet;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// 修改会员卡密码
        /// </summary>
        /// <param name="vipcardid">会员卡号</param>
        /// <param name="oldpwd">密码</param>
        /// <param name="newpwd"></param>
        /// <returns></returns>
        public bool UpdateVipPwd(string vipcardid, string oldpwd, string newpwd)
        {
            SqlDB sqldb = new SqlDB();
            try
            {
                string strPrint = "";
                string strSql = @"SELECT * FROM vipInfo WHERE vipcardid = @vipcardid AND pwd = @oldpwd";
                SqlCeParameter[] pars = new SqlCeParameter[]{
                    new SqlCeParameter("@vipcardid",vipcardid),
                    new SqlCeParameter("@oldpwd",oldpwd)
                };
                // One connection is opened for both steps and closed in finally. Each step sets
                // SqlStr before calling the helper, so the assignment and the call must stay
                // paired.
                sqldb.OpenDB(ref strPrint);
                sqldb.SqlStr = strSql;
                // Counts rows matching the card and old pwd. Zero returns false with '会员卡密码错误',
                // and pwd is left unchanged.
                long lUpdateResult = sqldb.CountNum(pars, ref strPrint);
                if (lUpdateResult == 0)
                {
                    OutParameter = "会员卡密码错误";
                    return false;
                }
                string strSql1 = @"UPDATE vipInfo SET pwd = @newpwd WHERE vipcardid = @vipcardid";
                SqlCeParameter[] pars1 = new SqlCeParameter[]{
                    new SqlCeParameter("@vipcardid",vipcardid),
                    new SqlCeParameter("@newpwd",newpwd)
                };
                sqldb.SqlStr = strSql1;
                // Returns true only when the update changed a row. Zero rows, or an exception,
                // returns false.
                lUpdateResult = sqldb.ExecNonQuerySql(pars1, ref strPrint);
                if (lUpdateResult>0)
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                return false;
            }
            finally
            {
                sqldb.CloseDB();
            }
            return false;
        }
        /// <summary>
        /// 重置会员卡支付密码
        /// </summary>
        /// <param name="vipcardid"></param>
        /// <param name="newpwd"></param>
        /// <returns></returns>
        public bool ResetVipPwd(string vipcardid, string newpwd)
        {
            SqlDB sqldb = new SqlDB();
            try
            {
                string strPrint = "";
                // Sets pwd with no check of the old value, using the same open, SqlStr and close
                // sequence as UpdateVipPwd.
                sqldb.OpenDB(ref strPrint);
                string strSql = @"UPDATE vipInfo SET pwd = @newpwd WHERE vipcardid = @vipcardid";
                SqlCeParameter[] pars = new SqlCeParameter[]{
                    new SqlCeParameter("@vipcardid",vipcardid),
                    new SqlCeParameter("@newpwd",newpwd)
                };
                sqldb.SqlStr = strSql;
                int lUpdateResult = sqldb.ExecNonQuerySql(pars, ref strPrint);
                if (lUpdateResult > 0)
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                return false;
            }
            finally
            {
                sqldb.CloseDB();
            }
            return false;
        }

        /// <summary>
        /// 会员卡合并
        /// </summary>
        /// <param name="mastercard">主卡信息</param>
        /// <param name="slavecard">副卡信息</param>
        /// <returns></returns>
        public bool MasterSlaveCardMerge(string mastercard, string slavecard)
        {
            try
            {
                // Both arguments parse into fields 0 card id, 1 totalmoney, 2 score, 3
                // convert2Money, 4 savemoney and 5 money; each needs at least six. The amounts
                // come from the slave string and are not read from the database, so the caller
                // must pass the slave's current values.
                string[] s = StringDealer.ParseStringParam_sx(mastercard);
                if (s == null || s.Length < 6)
                {
                    OutParameter = "传入无效主卡信息：" + mastercard;
                    return false;
                }
                string[] sSlave = StringDealer.ParseStringParam_sx(slavecard);
                if (sSlave == null || sSlave.Length < 6)
                {
                    OutParameter = "传入无效副卡信息：" + slavecard;
                    return false;
                }

                SqlDB sqldb = new SqlDB();
                // Adds the slave's totalmoney, score, convert2Money and money onto the master; a
                // master score of 100 plus a slave score of 40 gives 140.
                string strSql = @"update vipinfo set totalmoney = totalmoney+@totalmoney,score = score+@score,convert2Money = convert2Money+@convert2Money,
                    money = money+@money where vipcardid = @vipcardid";
                SqlCeParameter[] par = new SqlCeParameter[]{ 
                    new SqlCeParameter("@vipcardid",s[0]),
                    new SqlCeParameter("@totalmoney",StringConvert.str2double(sSlave[1])),
                    new SqlCeParameter("@score",StringConvert.str2double(sSlave[2])),
                    new SqlCeParameter("@convert2Money",StringConvert.str2double(sSlave[3])),
                    new SqlCeParameter("@savemoney",StringConvert.str2double(sSlave[4])),
                    new SqlCeParameter("@money",StringConvert.str2double(sSlave[5]))
                };
                sqldb.AddSQL(strSql, par);

                // The slave keeps its totalmoney but has convert2Money, score and money set to 0,
                // isvip set to '0' and state set to 2. Both updates go through one ExecSQLTran
                // call.
                string strSqlSlave = @"update vipinfo set convert2Money = 0,score = 0,money = 0,isvip = '0',state=2 where vipcardid = @vipcardid";
                SqlCeParameter[] parSlave = new SqlCeParameter[]{
                    new SqlCeParameter("@vipcardid",sSlave[0])
                };
                sqldb.AddSQL(strSqlSlave, parSlave);
                string strOut = "";
                bool bRet = sqldb.ExecSQLTran(ref strOut);
                if (!bRet)
                {
                    OutParameter = strOut;
                }
                return bRet;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// 保存vip会员级别定义，并删除原有的会员级别定义
        /// </summary>
        /// <param name="strXmlVipClassInfo">会员类型集合</param>
        /// <returns></returns>
        public bool SaveVipClassSet(string strXmlVipClassInfo)
        {
            try
            {
                // Replaces the whole CardType table. A delete of every row is queued first, then
                // one insert per XML row. A null table returns false, while an empty table still
                // runs the delete and leaves no card types.
                DataTable dtclass = XMLDataSetConverter.XMLToDataTable(strXmlVipClassInfo);
                if (dtclass == null)
                {
                    OutParameter = strXmlVipClassInfo + "传入参数无效";
                    return false;
                }

                SqlDB sqldb = new SqlDB();
                string strSql = @"delete from CardType";
                sqldb.AddSQL(strSql, null);
                strSql = @"insert into CardType(cardtype,TypeName,MinLimit) values (@cardtype,@typename,@minlimit)";
                for (int i = 0; i < dtclass.Rows.Count; i++)
                {
                    SqlCeParameter[] parms = new SqlCeParameter[]{
                    new SqlCeParameter("@cardtype",StringConvert.str2int32(dtclass.Rows[i]["cardtype"].ToString())),
                    new SqlCeParameter("@typename",dtclass.Rows[i]["typename"].ToString()),
                    new SqlCeParameter("@minlimit",StringConvert.str2int8(dtclass.Rows[i]["minlimit"].ToString()))};
                    sqldb.AddSQL(strSql, parms);
                }
                string strnew = "";
                bool bRet = sqldb.ExecSQLTran(ref strnew);
                if (!bRet)
                {
                    OutParameter = strnew;
                }
                return bRet;
            }
            catch (Exception e)
            {
                return false;
            }
        }

        /// <summary>
        /// 会员兑换
        /// </summary>
        /// <param name="billnum">小票号</param>
        /// <param name="vipcardid">会员卡号</param>
        /// <param name="usedScore">消费积分合计</param>
        /// <param name="strXmlgiftLeftInfo">explcol:gdgid;gdname;quantity;score</param>
        /// <returns></returns>
        public bool Score2Gift(string billnum, string vipcardid, double usedScore, string strXmlgiftLeftInfo)
        {
            // No try/catch wraps this method, so XML, parse or helper exceptions reach the caller.
            // An empty or unreadable table returns false with the input text in OutParameter.
            DataTable dtleftinfo = XMLDataSetConverter.XMLToDataTable(strXmlgiftLeftInfo);
            if (dtleftinfo == null || dtleftinfo.Rows.Count == 0)
            {
                OutParameter = strXmlgiftLeftInfo + "传入数据无效";
                return false;
            }

            SqlDB sqldb = new SqlDB();
            double nsaleTotal = 0;
            double nquantity = 0;
            double ntotalscore = 0;
            // Per gift row, the detail table records the bill as serialid, the goods, the
            // quantity, the per-item score and the changescore.
            string strSqlItem = @"insert into ScoreChangeGiftDet (serialid,gdgid,gdname,quantity,scoreeach,score) 
                    values (@serialid,@gdgid,@gdname,@quantity,@scoreeach,@score)";
            string strSqlScoreBook = @"insert into ScoreBook (billnum,shopcode,vipcardid,opcode,saledate,bookid,quantity
                       ,getscore,Score,endscore,remark,actionscore,opdate) values (@billnum,@shopcode,@vipcardid,@opcode
                        ,getdate(),'01',@quantity,@getscore,@Score,@endscore,@remark,0,getdate())";
            // One batch declares local variables, subtracts usedScore from the member's score,
            // then writes a scorechange row whose totalscore is the score read after that
            // subtraction. shopcode '100001' and toCode '16' are fixed text in the statement.
            string strSqlMain = @"declare @vipcardid varchar(30);
                    set @vipcardid = @vipcardid1; 
                    declare @usescore int; set @usescore = @usedScore;
                    update VipInfo set score -=  @usescore
                    where vipcardid = @vipcardid;
                    insert into scorechange (billnum,shopcode,toCode,opcode,vipcardid,subtotalscore
                    ,totalscore,saledate,opdate,pricescore,remark) values (@billnum,'100001','16',@opcode,@vipcardid,@usescore1
	                ,(select score from vipinfo where vipcardid =@vipcardid),getdate(),getdate(),@totalpricescore,@remark)";
            for (int i = 0; i < dtleftinfo.Rows.Count; i++)
            {
                // Rows whose changescore truncates to 0 add no detail or ScoreBook entry and do
                // not count toward the totals.
                int nchangescore = (int)StringConvert.str2double(dtleftinfo.Rows[i]["changescore"].ToString());
                if (nchangescore == 0)
                {
                    continue;
                }
                //写入积分兑换记录明细
                SqlCeParameter[] parItem = new SqlCeParameter[]
                    {
                        new SqlCeParameter("@serialid",billnum),
                        new SqlCeParameter("@gdgid",dtleftinfo.Rows[i]["gdgid"].ToString()),
                        new SqlCeParameter("@quantity",StringConvert.str2double(dtleftinfo.Rows[i]["quantity"].ToString())),
                        new SqlCeParameter("@gdname",dtleftinfo.Rows[i]["gdname"].ToString()),
                        new SqlCeParameter("@scoreeach",StringConvert.str2double(dtleftinfo.Rows[i]["gdscore"].ToString())),
                        new SqlCeParameter("@score",nchangescore)
                    };
                sqldb.AddSQL(strSqlItem, parItem);
                //写入积分流水
                double gdscore = StringConvert.str2double(dtleftinfo.Rows[i]["gdscore"].ToString());
                double n = StringConvert.str2double(dtleftinfo.Rows[i]["quantity"].ToString());
                // getscore is quantity × gdscore and endscore its negative, so 2 × 50 gives 100
                // and -100. score is the row's changescore, and the operator is the logged-in
                // user.
                SqlCeParameter[] parScoreBook = new SqlCeParameter[]
                    {
                        new SqlCeParameter("@billnum",billnum),
                        new SqlCeParameter("@shopcode",SystemConfig.shopcode),
                        new SqlCeParameter("@opcode",Utility.LoginUser.UserCode),
                        new SqlCeParameter("@vipcardid",vipcardid),
                        new SqlCeParameter("@quantity",n),
                        new SqlCeParameter("@getscore",n*gdscore),
                        new SqlCeParameter("@score",nchangescore),
                        new SqlCeParameter("@endscore",0-n*gdscore),
                        new SqlCeParameter("@remark",billnum)

                    };
                sqldb.AddSQL(strSqlScoreBook, parScoreBook);

                // nsaleTotal and ntotalscore both accumulate quantity × gdscore, and nquantity
                // accumulates quantities. Rows 2 × 50 and 1 × 30 give 130, 130 and 3.
                nsaleTotal += StringConvert.str2double(dtleftinfo.Rows[i]["quantity"].ToString())*gdscore;
                nquantity+= StringConvert.str2double(dtleftinfo.Rows[i]["quantity"].ToString());
                ntotalscore += StringConvert.str2double(dtleftinfo.Rows[i]["quantity"].ToString())*gdscore;
            }
            //写入积分兑换主表
            SqlCeParameter[] pars = new SqlCeParameter[]
                {
                    new SqlCeParameter("@vipcardid1",vipcardid),
                    new SqlCeParameter("@usedScore",usedScore),
                    new SqlCeParameter("@billnum",billnum),
                    new SqlCeParameter("@opcode",Utility.LoginUser.UserCode),
                    new SqlCeParameter("@usescore1",usedScore),
                    new SqlCeParameter("@totalpricescore",ntotalscore),
                    new SqlCeParameter(("@remark"),billnum)
                };
            sqldb.AddSQL(strSqlMain, pars);
            // A second scorechange row gets a fresh number from CommonTool.GetBillNum and records
            // the summed quantity and score. Both this row and the main batch are queued even when
            // every detail row was skipped.
            string billnum1 = CommonTool.GetBillNum();

            pars = new SqlCeParameter[]
                {
                    new SqlCeParameter("@billnum",billnum1),
                    new SqlCeParameter("@vipcardid",vipcardid),
                    new SqlCeParameter("@changeSum",nsaleTotal),
                    new SqlCeParameter("@quantity", nquantity),
                    new SqlCeParameter("@getScore", ntotalscore),
                    new SqlCeParameter("@shopcode",SystemConfig.shopcode),
                    new SqlCeParameter("@endscore",0-ntotalscore)
                };

            sqldb.AddSQL(@"insert into scorechange (billnum,vipcardid,subtotalscore,quantity,totalscore,saledate,opdate,shopcode) 
                                    values (@billnum,@vipcardid,@changeSum,@quantity,@getScore,getdate(),getdate(),@shopcode)", pars);

            string strPrint = "";
            // OutParameter receives the helper's message whether or not the batch succeeded.
            bool bRet = sqldb.ExecSQLTran(ref strPrint);
            OutParameter = strPrint;
            return bRet;
        }
        /// <summary>
        /// 查询会员积分信息
        /// </summary>
        /// <param name="vipcardid">会员卡号</param>
        /// <returns></returns>
        public bool GetScoreInfo(string vipcardid)
        {
            bool bSuccess = false;
            string strOut = null;
            // scorevalue is convert2Money plus score/100, floored. Example: convert2Money 10 and
            // score 250 give 12.
            string strSql = @"select vipcardid,convert2Money,score,floor(convert2Money+score/100) as scorevalue,opcode 
                ,shopcode,opdate,remark,accesstime
                from vipInfo where vipcardid=@vipcardid";
            SqlCeParameter[] par = new SqlCeParameter[]{
                new SqlCeParameter("@vipcardid",vipcardid)
            };
            SqlDB sqldb = new SqlDB();
            bSuccess = sqldb.ExecQuerySql(strSql, par, ref strOut, bXmlFormat, bWithSchema);
            OutParameter = strOut;
            return bSuccess;
        }

        /// <summary>
        /// 会员升级
        /// </summary>
        /// <returns></returns>
        public bool GetVipUpgrade()
        {
            bool bSuccess = false;
            string strOut = null;
            // Rows come highest minscore first, so a caller walking them can stop at the first
            // threshold a score reaches.
            string strSql = @"SELECT * FROM vipUpdate order by minscore desc";
            SqlDB sqldb = new SqlDB();
            bSuccess = sqldb.ExecQuerySql(strSql, null, ref strOut, bXmlFormat, bWithSchema);
            OutParameter = strOut;
            return bSuccess;
        }
        //查询店号
        public bool GetShopCodeByVipId(string vipcardid)
        {
            bool bSuccess = false;
            string strOut = null;
            // Returns only the registering shopcode; it is the same query as GetVipInfoByCardNo.
            string strSql = @"SELECT shopcode FROM vipInfo WHERE vipcardid = @ncardId";
            SqlCeParameter[] par = new SqlCeParameter[]{
                new SqlCeParameter("@ncardId",vipcardid)
            };
            SqlDB sqldb = new SqlDB();
            bSuccess = sqldb.ExecQuerySql(strSql, par, ref strOut, bXmlFormat, bWithSchema);
            OutParameter = strOut;
            return bSuccess;   
        }

        /// <summary>
        /// 保存并修改会员级别定义
        /// </summary>
        /// <param name="strXmlVipClassUpgradeInfo">升级条件集合</param>
        /// <returns></returns>
        public bool SaveVipUpgrade(string strXmlVipClassUpgradeInfo)
        {
            try
            {
                // Applies the same replace-all pattern as SaveVipClassSet to vipUpdate: delete
                // every row, then insert each row's cardtype, minscore and maxscore. A null table
                // returns false, and an exception returns false with its message.
                DataTable dtclassUpgrade = XMLDataSetConverter.XMLToDataTable(strXmlVipClassUpgradeInfo);
                if (dtclassUpgrade == null)
                {
                    OutParameter = strXmlVipClassUpgradeInfo + "传入参数无效";
                    return false;
                }

                SqlDB sqldb = new SqlDB();
                string strSql = @"delete from vipUpdate";
                sqldb.AddSQL(strSql, null);
                strSql = @"INSERT into vipUpdate(cardType,minscore,maxscore)  VALUES (@cardtype,@minscore,@maxscore)";
                for (int i = 0; i < dtclassUpgrade.Rows.Count; i++)
                {
                    SqlCeParameter[] parms = new SqlCeParameter[]{
                    new SqlCeParameter("@cardtype",StringConvert.str2int8(dtclassUpgrade.Rows[i]["cardtype"].ToString())),
                    new SqlCeParameter("@minscore",StringConvert.str2double(dtclassUpgrade.Rows[i]["minscore"].ToString())),
                    new SqlCeParameter("@maxscore",StringConvert.str2double(dtclassUpgrade.Rows[i]["maxscore"].ToString()))
                        };
                    sqldb.AddSQL(strSql, parms);
                }
                string strnew =  "";
                bool bRet = sqldb.ExecSQLTran(ref strnew);
                if (!bRet)
                {
                    OutParameter = strnew;
                }
                return bRet;
            }
            catch (Exception e)
            {
                OutParameter = e.Message;
                return false;
            }
        }
        #endregion
    }
}
