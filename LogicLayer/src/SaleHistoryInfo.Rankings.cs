/*
 * Builds and runs sales reports against a SQL Server CE database, and can move one bill to a new
 * occurrence time. Each SaleHistoryInfo method assembles SQL text and adds optional filter clauses
 * only when their input is non-empty. It binds values as SqlCeParameter objects, creates a fresh
 * SqlDB and runs the statement, passing along the bXmlFormat and bWithSchema members. The text
 * returned through the ref argument is stored in the OutParameter property, and the bool from the
 * database call is returned. Callers read OutParameter after a call; each call overwrites it,
 * except UpdateOccurtime when no row changes. Account_money_info is a separate holder of bill and
 * account fields that these methods do not touch.
 */
using System;
using System.Linq;
using System.Data.SqlServerCe;
using Database;
using Utility;
namespace LogicLayer
{
    public partial class SaleHistoryInfo : BussLogicBase
    {
        /// <summary>
        /// Ranks employees by total quantity sold, reading every input from one XML string whose
        /// keys are topn, shopcode, startTime, endTime, typeflag and factorycode. Each row joins
        /// the employee name from tblhands and carries distinct bill count and the three money
        /// sums.
        /// </summary>
        public bool GetEmployeeSaleTopN(string strXmlInfo)
        {

            string topn = "", shopcode = "", typeflag = "", startTime = "", endTime = null, Employeecode = null;
            Boolean result = false;
            Utility.Xml2Map xmlMap = new Xml2Map();
            xmlMap.FromXml(strXmlInfo);
            // Appending "" turns a missing key into an empty string rather than null, so an absent
            // key simply drops its filter clause below.
            topn = xmlMap.GetValue("topn") + "";
            shopcode = xmlMap.GetValue("shopcode") + "";
            startTime = xmlMap.GetValue("startTime") + "";
            endTime = xmlMap.GetValue("endTime") + "";
            typeflag = xmlMap.GetValue("typeflag") + "";
            Employeecode = xmlMap.GetValue("factorycode") + "";
            string strQuery = "";
            if (!string.IsNullOrEmpty(shopcode))
            {
                strQuery = " and opcode=@shopcode ";
            }
            // A pattern with only a leading % matches values ending with the input. For example,
            // typeflag "01" becomes '%01', which matches opcode "A01" but not "A010". The
            // factorycode filter below works the same way.
            string shopTypeQuery = string.IsNullOrEmpty(typeflag) ? "" : " and a.opcode like @typeflag ";
            string employeeQuery = string.IsNullOrEmpty(Employeecode) ? "" : " and a.factorycode like @factorycode ";
            int topNum;
            // A non-numeric or missing topn leaves topNum at 0, producing "select top 0", which
            // returns no rows.
            int.TryParse(topn, out topNum);
            string outParameter = "";
            // Only topNum is written into the text directly, and only as an int; {1} to {3} are
            // fixed clause strings chosen above, while user values stay in @ parameters. Example:
            // topn "5", shopcode "S1", other filters empty gives "select top 5 ... and
            // opcode=@shopcode ... order by sum(a.salenum) desc".
            string strSql = string.Format(@" select top {0} a.factorycode,b.handsname,sum(a.salenum) as num,count(distinct a.billid) as tc,sum(a.xjmoney) as xjmoney,sum(a.yhkmoney) as yhkmoney,sum(a.smmoney) as smmoney from tblsaleitem a join tblhands b on a.factorycode=b.handscode 
                                         where a.occurtime>=@startTime and a.occurtime<=@endTime
                                         {1} {2} {3}
                                         group by a.factorycode,b.handsname
                                         order by sum(a.salenum) desc
                                        ", topNum, strQuery, shopTypeQuery, employeeQuery);

            // All five parameters are passed even when their clause was left out of the text, so
            // the array does not change with the filters.
            SqlCeParameter[] paras = new SqlCeParameter[] { new SqlCeParameter("startTime", startTime), new SqlCeParameter("endTime", endTime),
                                                            new SqlCeParameter("shopcode", shopcode), new SqlCeParameter("typeflag", "%" + typeflag),
                                                            new SqlCeParameter("factorycode", "%" + Employeecode) };
            SqlDB sqlDB = new SqlDB();
            result = sqlDB.ExecQuerySql(strSql, paras, ref outParameter, bXmlFormat, bWithSchema);
            OutParameter = outParameter;
            return result;
        }
        /// <summary>
        /// 获取款式销售topN
        /// </summary>
        /// <param name="topN"></param>
        /// <param name="shopcode"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public bool GetStyleSaleTopN(int topN,string shopcode, string startTime, string endTime)
        {
            Boolean result = false;
            string outParameter = "";
            // Grouping includes counter, so the same item sold at two counters appears as two
            // ranked rows, each with its own quantity and money sums.
            string sql = "select top {0} itemcode,itemname,counter,sum(salenum) as num,sum(xjmoney) as xjmoney,sum(yhkmoney) as yhkmoney,sum(smmoney) as smmoney from tblsaleitem " +
                            "where occurtime>=@startTime and occurtime<=@endTime {1} " +
                            "group by counter,itemcode,itemname " +
                            "order by sum(salenum) desc";
            // The shop clause is optional here, while the parameter is always supplied, with "" in
            // place of a null shopcode.
            string shopQuery = string.IsNullOrEmpty(shopcode) ? "" : " and opcode=@shopcode ";
            sql = String.Format(sql, topN,shopQuery);
            SqlCeParameter[] paramters = new SqlCeParameter[]
            {
                new SqlCeParameter("startTime", startTime),
                new SqlCeParameter("endTime", endTime),
                new SqlCeParameter("shopcode", shopcode ?? ""),
            };
            Database.SqlDB sqlDB = new SqlDB();
            result = sqlDB.ExecQuerySql(sql, paramters, ref outParameter, bXmlFormat, bWithSchema);
            OutParameter = outParameter;
            return result;
        }
        /// <summary>
        /// 获取门店的TC
        /// </summary>
        /// <param name="shopcode"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public bool GetShopTc(string shopcode, string startTime, string endTime)
        {
            Boolean result = false;
            string outParameter = "";
            // Cross-joining two single-row subqueries yields exactly one row. num1 counts distinct
            // bills in tblsaleitem and num2 counts distinct bills in tblsaleout, for the same shop
            // and time range. Unlike the other reports, the shop filter is always applied.
            String sql = "select tbl1.num1,tbl2.num2 from " +
                "(select Count(distinct billid) as num1 from tblsaleitem where opcode=@shopcode and occurtime>=@startTime and occurtime<=@endTime) as tbl1," +
                "(select Count(distinct billid) as num2 from tblsaleout where opcode=@shopcode and occurtime>=@startTime and occurtime<=@endTime) as tbl2";
            SqlCeParameter[] paramters = new SqlCeParameter[]
            {
                new SqlCeParameter("shopcode", shopcode),
                new SqlCeParameter("startTime", startTime),
                new SqlCeParameter("endTime", endTime),
            };
            Database.SqlDB sqlDB = new SqlDB();
            result = sqlDB.ExecQuerySql(sql, paramters, ref outParameter, bXmlFormat, bWithSchema);
            OutParameter = outParameter;
            return result;
        }

        /// <summary>
        /// 获取异常销售
        /// </summary>
        /// <param name="type">1零售数量>=3的清单</param>
        /// <param name="shopcode"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public bool GetErrorSaleInfo(string type, string shopcode, string startTime, string endTime)
        {
            Boolean result = false;
            string outParameter = "";
            // Rows are not aggregated: each matching sale line is returned with its own quantity,
            // money columns and occurrence time.
            String sql = @"select itemcode,itemname,counter,salenum,xjmoney,yhkmoney,smmoney,occurtime from tblsaleitem where 
                           occurtime>=@startTime and occurtime<=@endTime
                           {0} {1}";
            // The shop filter is added whenever shopcode is not empty. For any type other than
            // "1", no salenum limit applies. type must not be null, since Equals is called on it.
            sql = String.Format(sql, type.Equals("1") ? " and salenum>=3" : "", string.IsNullOrEmpty(shopcode) ? "" : " and opcode=@shopcode");
            // The third element holds the shop parameter only when the shop clause was added
            // above; otherwise that slot is null.
            SqlCeParameter[] paramters = new SqlCeParameter[]
            {
                new SqlCeParameter("startTime", startTime),
                new SqlCeParameter("endTime", endTime),
                !string.IsNullOrEmpty(shopcode)?new SqlCeParameter("shopcode", shopcode):null
            };
            Database.SqlDB sqlDB = new SqlDB();
            result = sqlDB.ExecQuerySql(sql, paramters, ref outParameter, bXmlFormat, bWithSchema);
            OutParameter = outParameter;
            return result;
        }
        /// <summary>
        /// 更新发生日期
        /// </summary>
        /// <param name="billnum"></param>
        /// <param name="newDate"></param>
        /// <returns></returns>
        public bool UpdateOccurtime(string billnum, string newDate)
        {
            bool result = false;
            try
            {
                string outParameter = "";
                // Only tblsalemain is changed. The occurtime values on tblsaleitem lines, which
                // most reports in this file filter on, are left as they are.
                String sql = "update tblsalemain set occurtime=@newdate where billid=@billid";
                SqlCeParameter[] paramters = new SqlCeParameter[]
                {
                    new SqlCeParameter("billid", billnum),
                    new SqlCeParameter("newdate", newDate),
                };
                Database.SqlDB sqlDB = new SqlDB();
                int affectCount = sqlDB.ExecNonQuerySql(sql, paramters, ref outParameter);
                // When no bill matches, the method returns false without setting OutParameter, so
                // it still holds the previous call's text.
                if (affectCount >= 1)
                {
                    OutParameter = outParameter;
                    result = true;
                }
            }
            catch (Exception ex)
            {
                // On any exception the exception text is put in OutParameter, so callers can tell
                // a failure from a missing bill by its content.
                OutParameter = ex.ToString();
                return false;
            }
            return result;
        }
        /// <summary>
        /// 按日期汇总小票数量
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        public bool GetBillsByDate(string time)
        {
            // Calls the two-argument form with an empty shop, which omits the opcode clause.
            return GetBillsByDate(time, "");
        }

        public bool GetBillsByDate(string time, string strQueryShop)
        {
            Boolean result = false;
            string outParameter = "";
            // substring(billid,2,10) skips the first character and takes the next ten as the group
            // key. For example, in one group, bills "E…", "O…" and "X…" give num1=1, num2=1 and
            // numall=2, because numall counts every bill not starting with E.
            String sql = "select substring(billid,2,10) as billdate," +
                "sum(case when billid like 'E%' then 1 else 0 end) as num1," +
                "sum(case when billid like 'O%' then 1 else 0 end) as num2, " +
                "sum(case when billid like 'E%' then 0 else 1 end) as numall " +
                "from  tblsalemain where billid like '_' + @time + '%' ";
            if (!string.IsNullOrEmpty(strQueryShop))
                sql += " and opcode=@shopcode ";
            sql += " group by substring(billid,2,10)";
            SqlCeParameter[] paramters = new SqlCeParameter[]
            {
                new SqlCeParameter("time", time),
                new SqlCeParameter("shopcode", strQueryShop),
            };
            Database.SqlDB sqlDB = new SqlDB();
            result = sqlDB.ExecQuerySql(sql, paramters, ref outParameter, bXmlFormat, bWithSchema);
            OutParameter = outParameter;
            return result;
        }
        /// <summary>
        /// 根据小票号获取销售类型
        /// </summary>
        /// <param name="billNum"></param>
        /// <returns></returns>
        public bool GetSaleTypeByBillNum(string billNum)
        {
            bool result = false;
            string outParameter = "";
            // Without GROUP BY the aggregates always give one row; if no line has this billid,
            // that row holds nulls rather than zeros.
            string sql = "select sum(salenum) as num,sum(xjmoney) as xjmoney,sum(yhkmoney) as yhkmoney,sum(smmoney) as smmoney from tblsaleitem where billid=@billid";
            SqlCeParameter[] paramters = new SqlCeParameter[]
             {
                new SqlCeParameter("billid",billNum)
             };
            Database.SqlDB sqlDB = new SqlDB();
            result = sqlDB.ExecQuerySql(sql, paramters, ref outParameter, bXmlFormat, bWithSchema);
            OutParameter = outParameter;
            return result;
        }
        /// <summary>
        /// 会员消费占比
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public bool GetCustomTypeSummry(string startTime, string endTime)
        {
            bool result = false;
            string outParameter = "";
            // Grouping is by the label, so all members make one "会员" row. Only cstcode equal to
            // '' is counted as non-member; a null cstcode falls into the member branch.
            string sql = "select case when cstcode='' then '非会员' else '会员' end as custype,count(distinct billid) as tc,sum(salenum) as num from tblsaleitem  " +
                            "where occurtime>=@startTime and occurtime<=@endTime " +
                            "group by case when cstcode='' then '非会员' else '会员' end";
            Database.SqlDB sqlDB = new SqlDB();
            SqlCeParameter[] paras = new SqlCeParameter[]{new SqlCeParameter("startTime",startTime),
                                                          new SqlCeParameter("endTime",endTime)};
            result = sqlDB.ExecQuerySql(sql, paras, ref outParameter, bXmlFormat, bWithSchema);
            OutParameter = outParameter;
            return result;
        }

        /// <summary>
        /// Sums quantity, money and margin (totalmaoli) per shop type or per counter, optionally
        /// restricted to shops whose typeflag belongs to the classify value in tblOpType.
        /// </summary>
        public bool GetShopCounterMaoliSummary
            (string classify,string startTime, string endTime, string groupby)
        {
             Boolean result = false;
             string outParameter = "";
             string strQueryClassify="";
             string strGroup = "";
             string strGroupby = "";
             string strOrderby = "";
                if (!string.IsNullOrEmpty(classify))
                    strQueryClassify = " and t2.typeflag in (select typeflag from tblOpType where spid=@classify)";

                // groupby "1" groups by the shop's typeflag; any other value, including null,
                // falls to default and groups by counter.
                switch (groupby)
                {
                    case "1":
                        strGroup = " t2.typeflag ";
                        // The having clause drops groups whose total quantity is zero. For
                        // example, a shop with no sales in the range joins with null t1 columns,
                        // the CASE turns its quantity to 0, and its group is removed.
                        strGroupby = " group by t2.typeflag having sum(case when t1.salenum is null then 0 else t1.salenum end)<>0";
                        strOrderby = " order by t2.typeflag";
                        break;
                    default:
                        strGroup = " t1.counter ";
                        strGroupby = " group by t1.counter having sum(case when t1.salenum is null then 0 else t1.salenum end)<>0 ";
                        strOrderby = " order by t1.counter";
                        break;
                }

                // The date range sits inside the subquery rather than the outer WHERE so that the
                // left join keeps shops without sales; the CASE expressions then turn their nulls
                // into 0. Placeholders are out of order: {0} is the group column, {2} the classify
                // filter, {3} group-by and having, and {1} the order-by, which must stay last.
                // "where 1=1" lets {2} begin with "and".
                string sql = string.Format(@"select {0},sum(case when t1.salenum is null then 0 else t1.salenum end) as salenum,
			            sum(case when t1.xjmoney is null then 0 else t1.xjmoney end ) as xjmoney,
			            sum(case when t1.yhkmoney is null then 0 else t1.yhkmoney end ) as yhkmoney,
			            sum(case when t1.smmoney is null then 0 else t1.smmoney end) as smmoney,
			            sum(case when t1.totalmaoli is null then 0 else t1.totalmaoli end ) as maoli
		                from tblshop t2 left join (select counter,salenum,xjmoney,yhkmoney,smmoney,totalmaoli,opcode from tblsaleitem 
							                                 where occurtime>=@startTime and occurtime<=@endTime ) t1 on t1.opcode=t2.opcode
                        where 1=1 {2} 
		                {3} {1}", strGroup, strOrderby, strQueryClassify, strGroupby);

                Database.SqlDB sqlDB = new SqlDB();
                SqlCeParameter[] paras = new SqlCeParameter[]{new SqlCeParameter("startTime",startTime),
                                                          new SqlCeParameter("endTime",endTime),
                                                          new SqlCeParameter("classify",classify ?? "")};
                result = sqlDB.ExecQuerySql(sql, paras, ref outParameter, bXmlFormat, bWithSchema);
                OutParameter = outParameter;
                return result;
        }

        /// <summary>
        /// 获取品牌销售情况
        /// </summary>
        /// <param name="shopcode"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public bool GetBrandSummary(string shopcode, string startTime, string endTime)
        {
            bool result = false;
            string outParameter = "";
            // The shop filter is optional; without it, quantities for each sellingpoint are summed
            // over all shops in the range.
            string strQuery = string.IsNullOrEmpty(shopcode) ? "" : " and opcode=@shopcode ";
            string sql = string.Format("select sellingpoint,sum(salenum) as num from tblsaleitem where occurtime>=@startTime and occurtime<=@endTime {0} group by sellingpoint", strQuery);

            Database.SqlDB sqlDB = new SqlDB();
            SqlCeParameter[] paras = new SqlCeParameter[]{new SqlCeParameter("startTime",startTime),
                                                          new SqlCeParameter("endTime",endTime),
                                                          new SqlCeParameter("shopcode",shopcode ?? "")};
            result = sqlDB.ExecQuerySql(sql, paras, ref outParameter, bXmlFormat, bWithSchema);
            OutParameter = outParameter;
            return result;
        }
    }

    /// <summary>
    /// 记录经销存信息
    /// </summary>
    public class Account_money_info
    {
        /// <summary>
        /// Money, time and flag values are all kept as strings, so no parsing or format checking
        /// happens in this class.
        /// </summary>
        private string _billnum;
        private string _billtype;
        private string _billcomment;
        private string _itemcode;
        private string _itemname;
        private string _comments;
        private string _occurtime;
        private string _handscode;
        private string _handsname;
        private string _accountNo;
        private string _shopcode;
        private string _factorycode;
        private string _opcode;
        private string _remark;
        private string _redflag;
        private string _createtime;
        private string _demoney;
        private string _addmoney;
        private string _billno;
        /// <summary>
        /// The only non-string field, it defaults to 0 until set.
        /// </summary>
        private Int32 _billnotype;
        #region Model
        public string billnum
        {
            set { _billnum = value; }
            get { return _billnum; }
        }
        public string billtype
        {
            set { _billtype = value; }
            get { return _billtype; }
        }
        public string billcomment
        {
            set { _billcomment = value; }
            get { return _billcomment; }
        }
        public string itemcode
        {
            set { _itemcode = value; }
            get { return _itemcode; }
        }
        public string itemname
        {
            set { _itemname = value; }
            get { return _itemname; }
        }
        public string comments
        {
            set { _comments = value; }
            get { return _comments; }
        }
        public string occurtime
        {
            set { _occurtime = value; }
            get { return _occurtime; }
        }
        public string handscode
        {
            set { _handscode = value; }
            get { return _handscode; }
        }
        public string handsname
        {
            set { _handsname = value; }
            get { return _handsname; }
        }
        public string accountNo
        {
            set { _accountNo = value; }
            get { return _accountNo; }
        }
        public string shopcode
        {
            set { _shopcode = value; }
            get { return _shopcode; }
        }
        public string factorycode
        {
            set { _factorycode = value; }
            get { return _factorycode; }
        }
        public string opcode
        {
            set { _opcode = value; }
            get { return _opcode; }
        }
        public string remark
        {
            set { _remark = value; }
            get { return _remark; }
        }
        public string redflag
        {
            set { _redflag = value; }
            get { return _redflag; }
        }
        public string createtime
        {
            set { _createtime = value; }
            get { return _createtime; }
        }
        public string demoney
        {
            set { _demoney = value; }
            get { return _demoney; }
        }
        public string addmoney
        {
            set { _addmoney = value; }
            get { return _addmoney; }
        }
        public string billno
        {
            set { _billno = value; }
            get { return _billno; }
        }
        public Int32 billnotype
        {
            set { _billnotype = value; }
            get { return _billnotype; }
        }
        #endregion Model
    }
}
