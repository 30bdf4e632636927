/*
 * Records goods loss entries in a local SQL Server CE database and serves query results over the
 * stored records. AddDatas takes a pipe-style header string plus an XML table of goods rows and
 * adds, for each row, an insert into VIP_WARE_SUM and a stock update on VIP_WARE_ONESHOP. It then
 * adds one hall-bill row and one bill-index row, and runs everything through a single ExecSQLTran
 * call. The query methods bind their parameters and put the formatted result in OutParameter,
 * using the inherited bXmlFormat and bWithSchema settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Database;
using Utility;
using System.Data.SqlServerCe;
namespace LogicLayer
{
    /// <summary>
    /// Every public method returns success as a bool and leaves its payload or error text in the
    /// inherited OutParameter field.
    /// </summary>
    public class WareBs : BussLogicBase
    {
        /// <summary>
        /// 商品报损
        /// </summary>
        /// <param name="sumInfos">basedInfo|REMEMO|EMPLOYEECODE|单头条码|点商模式,21:报损,14:赠送<data></data></param>
        /// <param name="warecoeds">XML商品明细</param>
        /// <returns></returns>
        public  bool AddDatas(string sumInfos, string warecoeds)
        {
            // Any exception thrown below, including a goods row that lacks the pi_id, ware_taxnum,
            // ware_retprice, usercode or ware_status column, lands in the catch. There
            // OutParameter gets the message and the method returns false.
            try
            {
                SqlDB db = new SqlDB();//创建数据库访问组件对象
                string[] basessss = StringDealer.ParseStringParam_sx(sumInfos);

                // The header must split into at least 13 fields, because indexes 0 through 12 are
                // read directly below.
                if (basessss == null || basessss.Length < 13)
                {
                    OutParameter = EditWCBS.bRes_GoodDesParamError + basessss;
                    return false;
                }
                string basedInfo = basessss[0];//basedInfo,以|为分割符
                string remark = basessss[1];//备注
                string employeecode = basessss[2];//EMPLOYEECODE
                // Field 3 arrives Base64-encoded and is decoded before it is stored as hallnum.
                string strHallNum = Base64Code.Base64Decode(basessss[3]);//大厅单
                string extramark = basessss[4];//extramark
                string mark02 = basessss[5];
                string mark03 = basessss[6];
                string mark04 = basessss[7];
                string mark05 = basessss[8];
                string mark06 = basessss[9];
                string note = basessss[10];
                string type = basessss[11];
                string Billnum = basessss[12];
                DataTable warecode = XMLDataSetConverter.XMLToDataTable(warecoeds);
                // A goods table that converts to null counts as success: the method returns true
                // before any SQL is added, and OutParameter is not set.
                if (warecode == null)//如果要转换的表为空
                {
                    // 如果差错单中没有物品，接受掉
                    return true;
                }
                CounterInfo CounterHelper = new CounterInfo();
                // The shop code resolved here is used only in the VIP_BILLINDEX row. The per-row
                // stock updates bind basedInfo itself as shop_code.
                string shopcode = CounterHelper.GetShopByCounterLocal(basedInfo);
                string strSql;//存储SQL
                List<SqlCeParameter> paramlist;//存储参数列表

                // db collects every statement added in this loop and after it. Nothing is written
                // until ExecSQLTran at the end, so a failure there leaves no partial bill from
                // this call.
                for (int w = 0; w < warecode.Rows.Count; w++)//把DataTable的值赋值到存储过程中
                {
                    // The column list and value placeholders are rebuilt for each row, so rows
                    // with different empty cells produce different insert column sets.
                    string ColumnName = "";
                    string ColumnValue = "";
                    DataRow row = warecode.Rows[w];
                    paramlist = new List<SqlCeParameter>();
                    for (int col = 0; col < warecode.Columns.Count; col++)
                    {
                        DataColumn column = warecode.Columns[col];
                      
                        string paramvalue = row[col].ToString();
                        // Empty cells are skipped entirely: they get no column and no parameter,
                        // so the database default or NULL applies to them.
                        if (!string.IsNullOrEmpty(paramvalue))
                        {
                            // ware_status, bat_quantity and bat_retprice are left out of the
                            // insert column list. They still get an @c parameter when non-empty,
                            // and ware_status is read again below to choose the stock update.
                            if (column.ColumnName != "ware_status" && column.ColumnName != "bat_quantity" && column.ColumnName != "bat_retprice")
                            {
                                // Each column name is bracket-quoted with any ']' doubled, so a
                                // name from the XML cannot close the bracket early.
                                ColumnName += ",[" + column.ColumnName.Replace("]", "]]") + "]";
                                // Placeholders are named by column position, so column 4 always
                                // binds as @c4, whatever its name.
                                ColumnValue += ",@c" + col;
                            }

                            // These columns are converted to integers and the next five to
                            // doubles. Every other column is passed through as text.
                            if (column.ColumnName.Equals("pi_id") || column.ColumnName.Equals("ware_status") || column.ColumnName.Equals("ware_taxnum"))
                            {
                                paramlist.Add(new  SqlCeParameter("@c" +
                                    col, (object)StringConvert.str2int32(paramvalue)));
                            }
                            else if (column.ColumnName.Equals("ware_retprice") || column.ColumnName.Equals("ware_sumjine") || column.ColumnName.Equals("ware_lowprc") || column.ColumnName.Equals("pd_salprice") || column.ColumnName.Equals("bat_last_cost"))
                            {
                                paramlist.Add(new  SqlCeParameter("@c" +
                                    col, (object)StringConvert.str2double2(paramvalue)));
                            }
                            else
                            {

                                paramlist.Add(new SqlCeParameter("@c" +
                                    col, (object)paramvalue));

                            }
                        }
                    }
                    //新增商品差错商品信息表
                    strSql = string.Format("insert into VIP_WARE_SUM ([sum_code],[note_type],[remark],[employeecode],[sum_note],[extramark],[mark02],[mark03],[mark04],[mark05],[mark06],[note],[property1],[property2],[property3],[property4],[property5],[property6],{0}) values(@sum_code,@note_type,@remark,@employeecode,@sum_note,@extramark,@mark02,@mark03,@mark04,@mark05,@mark06,@note,@property1,@property2,@property3,@property4,@property5,@property6 {1},@billnum)",
               ColumnName, ColumnValue, employeecode);
                    // @billnum is added once per row after the column parameters and pairs with
                    // the trailing @billnum in the values list.
                    paramlist.Add(new SqlCeParameter("@billnum", (object)Billnum));


                    SqlCeParameter[] parms = paramlist.ToArray();

                    db.AddSQL(strSql, parms);
                    // These values are read again from the row by column name for the stock
                    // update, separately from the generic column loop above.
                    int pi_id = StringConvert.str2int32(row["pi_id"].ToString());
                    int ware_taxnum = StringConvert.str2int32(row["ware_taxnum"].ToString());
                    double ware_retprice = StringConvert.str2double(row["ware_retprice"].ToString());
                    string mcode = row["usercode"].ToString();
                    //如果差错类型为报损 则货位情况需要从"商品货位库存表" 中的"pt_quantity"中进行减法操作

                    int billnummy = StringConvert.str2int32(row["ware_status"].ToString());

                    // With pi_id 0 the quantity is negated, so the subtraction below adds stock
                    // back. For example, ware_taxnum 5 becomes -5 and pt_quantity 20 becomes 20 -
                    // (-5) = 25. The retail price is negated as well.
                    if (pi_id == 0)//采购单号为0 说明是退货
                    {
                        ware_taxnum = -ware_taxnum;
                        ware_retprice = -ware_retprice;
                    }
                    // Only when ware_status parses to 0 does the update also overwrite pd_retprice
                    // with the (possibly negated) retail price. Any other status changes the
                    // quantity alone.
                    if (billnummy == 0)
                    {
                        strSql = @"
                                UPDATE VIP_WARE_ONESHOP
                                SET pt_quantity=pt_quantity-@ware_taxnum,pd_retprice=@ware_retprice  WHERE ware_code=@ware_code AND shop_code=@shop_code ";
                    }
                    else
                    {
                            strSql = @"
                                UPDATE VIP_WARE_ONESHOP
                                SET pt_quantity=pt_quantity-@ware_taxnum WHERE ware_code=@ware_code AND shop_code=@shop_code ";
                    }

                    // @ware_retprice is always bound, even when the chosen statement does not
                    // reference it.
                    SqlCeParameter[] paramsss =                     {
                        new SqlCeParameter("@ware_retprice", (object)ware_retprice),
                        new SqlCeParameter("@ware_taxnum", (object)ware_taxnum),
                        new SqlCeParameter("@shop_code", (object)basedInfo),
                        new SqlCeParameter("@ware_code", (object)mcode)
                    };
                    db.AddSQL(strSql, paramsss);
                }
               
                // One hall-bill row per call records the header fields under the same bill number
                // as the goods rows.
                strSql = @"Insert into VIP_WARE_HALLBILL(basedinfo,remark,employeecode,hallnum,billnum) values(@basedinfo,@remark,@employeecode,@hallnum,@billnum)";
                db.AddSQL(strSql,
                    new SqlCeParameter("@basedinfo",basedInfo),
                    new SqlCeParameter("@remark",remark),
                    new SqlCeParameter("@employeecode",employeecode),
                    new SqlCeParameter("@hallnum",strHallNum),
                    new SqlCeParameter("@billnum",Billnum));
                // The bill index marks this bill with note_type 3, billtype 3 and the
                // AccountItem.商品报损 name as its account type. Header field 11 goes into vip_code,
                // and billday is taken from the database clock.
                strSql = string.Format(@"Insert into VIP_BILLINDEX(billnum,employeecode,shop_code,note_type,billtype,accounttype,zero,vip_code,billday) values(@billnum,@employeecode,@shop_code,@note_type,@billtype,@accounttype,@zero,@vipcode,getdate())");
                db.AddSQL(strSql,
                    new SqlCeParameter("@billnum",Billnum),
                    new SqlCeParameter("@employeecode",employeecode),
					new SqlCeParameter("@shop_code",shopcode),
                    new SqlCeParameter("@note_type",3),
                    new SqlCeParameter("@billtype",3),
                    new SqlCeParameter("@accounttype",AccountItem.商品报损.ToString()),
                    new SqlCeParameter("@zero","0"),
                    new SqlCeParameter("@vipcode",type));
                string sErrMsg = "";
                // On success OutParameter carries the bill number back to the caller; on failure
                // it carries the error text from ExecSQLTran.
                bool blnR = db.ExecSQLTran(ref sErrMsg);
                if (!blnR)
                {
                    OutParameter = sErrMsg;
                }
                else
                {
                    OutParameter = Billnum;
                }
                return blnR;
            }
            catch (Exception err)
            {
                OutParameter = err.Message;
                return false;
            }
        }

        /// <summary>
        /// 根据ID取得单店商品报损、赠送信息
        /// </summary>
        /// <param name="billnum"></param>
        /// <returns></returns>
        public  bool GetShopcodeByBillnum(string billnum)
        {
            // On an exception the message is written to the console and false is returned, without
            // changing OutParameter.
            try
            {
                string strResult = "";
                // Returns every VIP_WARE_SUM row whose sum_code equals the given bill number. That
                // can be zero, one or many goods lines.
                string strSql = @"
SELECT *
FROM VIP_WARE_SUM 
WHERE sum_code=@billnum";
                SqlCeParameter[] parms = new SqlCeParameter[] { 
new SqlCeParameter("@billnum",(object)billnum) };
                SqlDB db = new SqlDB();
                bool blnR = db.ExecQuerySql(strSql, parms, ref strResult,
                    bXmlFormat, bWithSchema);
                OutParameter = strResult;
                return blnR;
            }
            catch (Exception err)
            {
                Console.WriteLine(EditWCCBS.bRes_FailGetChkBills+err.Message);
                return false;
            }
        }

        /// <summary>
        /// Produces one row per combination of the grouped header fields and shop. The quantities
        /// and amounts in each row are summed, and NULL counts as 0.
        /// </summary>
        public bool GetSummary(string condition)
        {//获得一级页面汇总信息
            string GoodsSQL = "", sql = "";
            bool result = false;

            sql = @"
SELECT [note_type],[remark],[employeecode],[sum_note],[extramark],[note],SUM(ISNULL(t.ware_taxnum,0)),SUM(ISNULL(t.ware_sumjine,0)),[shop_code] 
FROM VIP_WARE_SUM t WHERE ";
		
			SqlCeParameter[] paraArray;
			string queryCondition = "";


			// ConditionHelper turns the caller's condition string into WHERE text plus its
			// parameters.
			paraArray = ConditionHelper.GetParameters(condition, out queryCondition);
			// An empty condition becomes " 1=1 " so that "WHERE" is still followed by a valid
			// predicate before GROUP BY.
			if (!string.IsNullOrEmpty(queryCondition))
				queryCondition += " ";
			else
				queryCondition = " 1=1 ";

            queryCondition += @"
GROUP BY t.note_type,t.remark,t.employeecode,t.sum_note,t.extramark,t.note,t.shop_code ";

            sql += queryCondition;

            SqlDB db = new SqlDB();
            result = db.ExecQuerySql(sql, paraArray, ref GoodsSQL,
                bXmlFormat, bWithSchema);

            OutParameter = GoodsSQL;
            return result;
        }


        /// <summary>
        /// Reads per-line quantity and amount for one bill from the VIP_WARE_SUM_PRG_VIEW view,
        /// without aggregation.
        /// </summary>
        public bool GetDetail(string billnum)
        {
            bool result = false;
            string strResult = "";

            string sql = string.Format(@"SELECT [note_type],[remark],[employeecode],[sum_note],[extramark],[note],t.ware_taxnum,t.ware_sumjine,t.sum_code 
FROM VIP_WARE_SUM_PRG_VIEW t 
WHERE t.sum_code=@billnum ");

            SqlCeParameter[] parms = new SqlCeParameter[] { 
                new SqlCeParameter("@billnum", (object)billnum)
                  };

            SqlDB db = new SqlDB();
            result = db.ExecQuerySql(sql, parms, ref strResult,
                bXmlFormat, bWithSchema);
            OutParameter = strResult;
            return result;
        }


        /// <summary>
        /// 获得商品汇总信息
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public bool GetSynthesis(string condition)
        {
            // Like GetSummary, but without shop_code. It also groups by sum_code and property1 to
            // property6 without selecting them, so bills with the same visible header still give
            // separate rows.
            string GoodsSQL = "", sql = "";
            bool result = false;
            sql = @"
SELECT [note_type],[remark],[employeecode],[sum_note],[extramark],[note],SUM(ISNULL(t.ware_taxnum,0)),SUM(ISNULL(t.ware_sumjine,0))
FROM VIP_WARE_SUM t WHERE ";
		
			SqlCeParameter[] paraArray;
			string queryCondition = "";

			paraArray = ConditionHelper.GetParameters(condition, out queryCondition);
			if (!string.IsNullOrEmpty(queryCondition))
				queryCondition += " ";
			else
				queryCondition = " 1=1 ";

            queryCondition += @"
GROUP BY  t.note_type,t.sum_code,t.remark,t.employeecode,t.sum_note,t.extramark,t.note,t.property1,t.property2,t.property3,t.property4,t.property5,t.property6 ";



            sql += queryCondition;

            SqlDB db = new SqlDB();
            result = db.ExecQuerySql(sql, paraArray, ref GoodsSQL,
                bXmlFormat, bWithSchema);

            OutParameter = GoodsSQL;
            return result;
        }


        /// <summary>
        /// 根据日期取得 指定日期段的单据[用于后台分销处理]
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        public bool GetBillsByDate(string time)
        {
            // Passes an empty shop, so no shop filter is added.
            return GetBillsByDate(time, "");
        }

        /// <summary>
        /// 根据日期取得 指定日期段的单据[用于后台分销处理]
        /// </summary>
        /// <param name="time"></param>
        /// <param name="strQueryShop"></param>
        /// <returns></returns>
        public bool GetBillsByDate(string time, string strQueryShop)
        {
            bool result = false;
            string strResult = "";

            // CONVERT style 112 renders sum_date as eight-digit year-month-day text, so time must
            // use that same form to match.
            string sql = string.Format(
                    @" SELECT [note_type],[remark],[employeecode],[sum_note],[extramark],[note],[sum_code],[shop_code],[sum_date],[property1],[property2],[property3],[property4],[property5],[property6] FROM VIP_WARE_SUM WHERE CONVERT(varchar,sum_date, 112)=@time ");
            // The shop clause is appended only for a non-empty shop. The @shopcode parameter is
            // still supplied in every case.
            if (!string.IsNullOrEmpty(strQueryShop))
            {
                sql += " and (shop_code=@shopcode or @shopcode is null)";
            }
            SqlCeParameter[] parms = new SqlCeParameter[] { 
                                                              new SqlCeParameter("@time", (object)time),
																new SqlCeParameter("@shopcode", (object)strQueryShop)
                                                          };
            SqlDB db = new SqlDB();
            result = db.ExecQuerySql(sql, parms, ref strResult,
                bXmlFormat, bWithSchema);
            OutParameter = strResult;
            return result;
        }
    }
}
