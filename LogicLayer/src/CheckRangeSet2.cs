/*
 * Reads and writes stock-count records for product ranges per department in the ccDeptPdRangeSet2
 * table, plus per-bill check rows in ccDeptPdRangeSet3 and difference lookups against the syrinor
 * database. Every method builds parameterized SQL, passes it to a SqlDB instance, and reports
 * through a bool result and the inherited OutParameter. OutParameter carries query output or the
 * database error text. Writes that take an XML batch first convert it to a DataTable, queue one
 * statement per row with AddSQL, and then commit the queue with ExecSQLTran, so a batch is applied
 * in one transaction. Query methods pass the inherited bXmlFormat and bWithSchema flags through,
 * so the caller chooses the output shape.
 */
using System;
using System.Data;
using System.Linq;
using Database;
namespace LogicLayer
{
    /// <summary>
    /// Holds the per-department range operations. The two nested classes also derive from
    /// BussLogicBase, so each instance has its own OutParameter and format flags.
    /// </summary>
    public class CheckRangeSet2 : BussLogicBase
    {
        public bool Add()
        {
            bool returnValue = false;
            return returnValue;
        }
        public bool Del(string shopcode, string pdrangename)
        {
            // Removes every row for the department and range pair. Success needs at least one
            // affected row, so deleting a pair that has no rows returns false and leaves
            // OutParameter as it was.
            bool returnValue = false;
            String outElement = "";
            string sql = "";
            sql = " DELETE ccDeptPdRangeSet2 " +
                  " WHERE DEPTCODE=@DEPTCODE " +
                  " AND PDRANGE=@PDRANGE";
            System.Data.SqlServerCe.SqlCeParameter[] sqlParams = new System.Data.SqlServerCe.SqlCeParameter[] {
                    new System.Data.SqlServerCe.SqlCeParameter("@DEPTCODE", shopcode),
                    new System.Data.SqlServerCe.SqlCeParameter("@PDRANGE", pdrangename)
            };
            SqlDB sqldb = new SqlDB();
            // The count returned by ExecNonQuerySql is compared with 1. OutParameter is only
            // written on the success path.
            if (sqldb.ExecNonQuerySql(sql, sqlParams, ref outElement) >= 1)
            {
                OutParameter = outElement;
                returnValue = true;
            }
            return returnValue;

        }
        public bool Get(string shopcode)
        {
            bool returnValue = false;
            String outElement = "";
            string sql = "";
            // Rows are sorted by ascending WAREMINPRICE, so the lowest price band comes first.
            sql = "SELECT * " +
                  " FROM ccDeptPdRangeSet2 " +
                  " WHERE DEPTCODE=@DEPTCODE ORDER BY WAREMINPRICE ASC";
            System.Data.SqlServerCe.SqlCeParameter[] sqlParams = new System.Data.SqlServerCe.SqlCeParameter[] {
                    new System.Data.SqlServerCe.SqlCeParameter("@DEPTCODE", shopcode)
            };
            SqlDB sqldb = new SqlDB();
            // outElement is filled through the ref argument and copied to OutParameter whether the
            // query succeeded or not.
            returnValue = sqldb.ExecQuerySql(sql, sqlParams, ref outElement, this.bXmlFormat, this.bWithSchema);

            OutParameter = outElement;
            return returnValue;
        }
        public bool GetRangeName(string shopcode)
        {
            bool returnValue = false;
            String outElement = "";
            string sql = "";
            // DISTINCT collapses repeats, because each saved count adds another row and the same
            // range can be counted many times.
            sql = "SELECT DISTINCT PDRANGE " +
                  " FROM ccDeptPdRangeSet2 " +
                  " WHERE DEPTCODE=@DEPTCODE";
            System.Data.SqlServerCe.SqlCeParameter[] sqlParams = new System.Data.SqlServerCe.SqlCeParameter[] {
                    new System.Data.SqlServerCe.SqlCeParameter("@DEPTCODE", shopcode)
            };
            SqlDB sqldb = new SqlDB();
            returnValue = sqldb.ExecQuerySql(sql, sqlParams, ref outElement, this.bXmlFormat, this.bWithSchema);

            OutParameter = outElement;
            return returnValue;
        }
        public bool GetZAmount(string shopcode, string pdrange)
        {
            bool returnValue = false;
            String outElement = "";
            string sql = "";
            // With no matching rows, SUM still returns one row, but its ZAMOUNT is NULL rather
            // than 0.
            sql = "SELECT SUM(ZAMOUNT) AS ZAMOUNT " +
                  " FROM ccDeptPdRangeSet2 " +
                  " WHERE DEPTCODE=@DEPTCODE AND PDRANGE=@PDRANGE";
            System.Data.SqlServerCe.SqlCeParameter[] sqlParams = new System.Data.SqlServerCe.SqlCeParameter[] {
                    new System.Data.SqlServerCe.SqlCeParameter("@DEPTCODE", shopcode)
                   ,new System.Data.SqlServerCe.SqlCeParameter("@PDRANGE", pdrange)
            };
            SqlDB sqldb = new SqlDB();
            returnValue = sqldb.ExecQuerySql(sql, sqlParams, ref outElement, this.bXmlFormat, this.bWithSchema);

            OutParameter = outElement;
            return returnValue;
        }
        #region 盘点结果

        /// <summary>
        /// 盘点记录
        /// </summary>
        public class CheckRecordInfo : BussLogicBase
        {
            //具体添加商品盘点
            public bool Add(string opcode, string shopcode, string strXmlCheckInfo)
            {
                // Each XML row becomes one insert, and ZAMOUNT is stored as AMOUNT minus
                // REALAMOUNT. For example, AMOUNT 10 and REALAMOUNT 7 store 3. Any exception, such
                // as a column missing from the XML, returns false without touching OutParameter.
                try
                {

                    // A null table means the XML could not be converted. The input text plus a
                    // conversion-failure message is returned in OutParameter.
                    System.Data.DataTable dt = Utility.XMLDataSetConverter.XMLToDataTable(strXmlCheckInfo);
                    if (dt == null)
                    {
                        OutParameter = strXmlCheckInfo + "转成为datatable失败";
                        return false;
                    }

                    Database.SqlDB a = new Database.SqlDB();
                    string outElement = "";

                    // The insert text is built once and reused for every row; only the parameters
                    // change. All four timestamp columns come from GETDATE() on the server, not
                    // from the client clock.
                    string sql = "";

                    //添加
                    sql = "INSERT INTO ccDeptPdRangeSet2 (DEPTCODE,PDRANGE,AMOUNT,REALAMOUNT,OPCODE,ZAMOUNT,CTIME,MTIME,DYN_CREATETIME,DYN_MODIFYTIME) " +
                          "VALUES (@DEPTCODE,@PDRANGE,@AMOUNT,@REALAMOUNT,@OPCODE,@ZAMOUNT,GETDATE(),GETDATE(),GETDATE(),GETDATE())";

                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // Both amounts are parsed to int before the difference is taken, so the
                        // stored ZAMOUNT always matches the AMOUNT and REALAMOUNT written in the
                        // same row.
                        int realamount = Utility.StringConvert.str2int32(dt.Rows[i]["REALAMOUNT"].ToString());
                        int amount = Utility.StringConvert.str2int32(dt.Rows[i]["AMOUNT"].ToString());
                        System.Data.SqlServerCe.SqlCeParameter[] sqlParams = new System.Data.SqlServerCe.SqlCeParameter[] {
                    new System.Data.SqlServerCe.SqlCeParameter("@DEPTCODE", shopcode)
                    ,new System.Data.SqlServerCe.SqlCeParameter("@PDRANGE", dt.Rows[i]["PDRANGE"].ToString ())
                    ,new System.Data.SqlServerCe.SqlCeParameter("@AMOUNT", amount)
                    ,new System.Data.SqlServerCe.SqlCeParameter("@REALAMOUNT", realamount)
                    ,new System.Data.SqlServerCe.SqlCeParameter("@OPCODE", opcode)
                    ,new System.Data.SqlServerCe.SqlCeParameter("@ZAMOUNT", (amount-realamount))
                    };
                        // Nothing runs yet; each row's insert is only queued on the shared SqlDB
                        // until ExecSQLTran.
                        a.AddSQL(sql, sqlParams);
                    }
                    //sql执行事务处理
                    bool returnValue = a.ExecSQLTran(ref outElement);
                    // On failure OutParameter receives the transaction error text; on success it
                    // keeps its previous value.
                    if (!returnValue)
                    {
                        OutParameter = outElement;
                    }
                    return returnValue;
                }
                catch (Exception e1)
                {
                    // The exception is swallowed, so the caller sees only false and whatever
                    // OutParameter already held.
                    return false;
                }

            }
            public bool AddDetail(string opcode, string billnum, string strXmlCheckInfo)
            {
                // Writes one bill's detail. For each XML row it queues one ccDeptPdRangeSet2
                // insert and one ccDeptPdRangeSet3 insert. After the loop it queues one more
                // ccDeptPdRangeSet3 summary row carrying the totals. Everything goes into a single
                // transaction.
                try
                {
                    System.Data.DataTable dt = Utility.XMLDataSetConverter.XMLToDataTable(strXmlCheckInfo);
                    if (dt == null)
                    {
                        OutParameter = strXmlCheckInfo + "转成为datatable失败";
                        return false;
                    }
                    string outElement = "";

                    string sql = "INSERT INTO ccDeptPdRangeSet2 (DEPTCODE,PDRANGE,AMOUNT,REALAMOUNT,OPCODE,ZAMOUNT,CTIME,MTIME,DYN_CREATETIME,DYN_MODIFYTIME) " +
                        "VALUES (@DEPTCODE,@PDRANGE,@AMOUNT,@REALAMOUNT,@OPCODE,@ZAMOUNT,GETDATE(),GETDATE(),GETDATE(),GETDATE())";

                    // billnum is put in OutParameter before anything runs. Success returns it to
                    // the caller, a transaction failure replaces it with the error text, and an
                    // exception leaves it in place.
                    OutParameter = billnum;
                    int amount = 0;
                    int realamount = 0;
                    double zamount = 0;
                    double hwpirce = 0;
                    double hspirece = 0;
                    // The summary row's department comes from the first row only. An empty table
                    // throws here, and the catch turns that into false.
                    string depcode = dt.Rows[0]["id_deptsum"].ToString();
                    Database.SqlDB a = new Database.SqlDB();
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // These running totals feed the summary row. For example, two rows with
                        // bsumc 4 and 6 and issumc 3 and 6 give TOTALNUM 10 and REALTOTALNUM 9.
                        int samount = Utility.StringConvert.str2int32(dt.Rows[i]["bsumc"].ToString());
                        amount += samount;
                        int srealamount = Utility.StringConvert.str2int32(dt.Rows[i]["issumc"].ToString());
                        realamount += srealamount;
                        hwpirce += Utility.StringConvert.str2double(dt.Rows[i]["hwithjsje"].ToString());
                        hspirece += Utility.StringConvert.str2double(dt.Rows[i]["hgetjsje"].ToString());
                        // In this insert DEPTCODE takes the row's id_warecode and PDRANGE takes
                        // id_deptsum. ZAMOUNT is issumc minus bsumc, so bsumc 10 with issumc 7
                        // stores -3, the opposite sign to what Add stores for the same pair.
                        System.Data.SqlServerCe.SqlCeParameter[] sqlParams = new System.Data.SqlServerCe.SqlCeParameter[] {
                    new System.Data.SqlServerCe.SqlCeParameter("@DEPTCODE", dt.Rows[i]["id_warecode"].ToString())
                    ,new System.Data.SqlServerCe.SqlCeParameter("@PDRANGE", dt.Rows[i]["id_deptsum"].ToString())
                    ,new System.Data.SqlServerCe.SqlCeParameter("@AMOUNT", samount)
                    ,new System.Data.SqlServerCe.SqlCeParameter("@REALAMOUNT", srealamount)
                    ,new System.Data.SqlServerCe.SqlCeParameter("@OPCODE", opcode)
                    ,new System.Data.SqlServerCe.SqlCeParameter("@ZAMOUNT", (srealamount-samount))
                    };
                        a.AddSQL(sql, sqlParams);
                        string sql2 = "INSERT INTO ccDeptPdRangeSet3 (BPCODE,DEPTCODE,CHECKFLAG,TOTALNUM,REALTOTALNUM,WAREPRICE,REALWAREPRICE,CTIME,MTIME,DYN_CREATETIME,DYN_MODIFYTIME) " +
                            "VALUES (@BPCODE,@DEPTCODE,@CHECKFLAG,@TOTALNUM,@REALTOTALNUM,@WAREPRICE,@REALWAREPRICE,GETDATE(),GETDATE(),GETDATE(),GETDATE())";
                        // Per-row bill line: TOTALNUM is the row's bsumc, but REALTOTALNUM is read
                        // from id_totalnum rather than issumc. CHECKFLAG is written as "0", and no
                        // OPCODE is set.
                        System.Data.SqlServerCe.SqlCeParameter[] sqlParams2 = new System.Data.SqlServerCe.SqlCeParameter[] {
                    new System.Data.SqlServerCe.SqlCeParameter("@BPCODE", billnum)
                    ,new System.Data.SqlServerCe.SqlCeParameter("@DEPTCODE", depcode)
                    ,new System.Data.SqlServerCe.SqlCeParameter("@CHECKFLAG", "0")
                    ,new System.Data.SqlServerCe.SqlCeParameter("@TOTALNUM", samount)
                    ,new System.Data.SqlServerCe.SqlCeParameter("@REALTOTALNUM", Utility.StringConvert.str2int32(dt.Rows[i]["id_totalnum"].ToString()))
                    ,new System.Data.SqlServerCe.SqlCeParameter("@WAREPRICE", Utility.StringConvert.str2double(dt.Rows[i]["hwithjsje"].ToString()))
                    ,new System.Data.SqlServerCe.SqlCeParameter("@REALWAREPRICE", Utility.StringConvert.str2double(dt.Rows[i]["hgetjsje"].ToString()))
                    };
                        a.AddSQL(sql2, sqlParams2);
                    }


                    // The summary row for the whole bill. Unlike the per-row lines it records
                    // OPCODE, and its price fields are the double totals of hwithjsje and
                    // hgetjsje.
                    string sql1 = "INSERT INTO ccDeptPdRangeSet3 (BPCODE,DEPTCODE,CHECKFLAG,TOTALNUM,REALTOTALNUM,WAREPRICE,REALWAREPRICE,OPCODE,CTIME,MTIME,DYN_CREATETIME,DYN_MODIFYTIME) " +
      "VALUES (@BPCODE,@DEPTCODE,@CHECKFLAG,@TOTALNUM,@REALTOTALNUM,@WAREPRICE,@REALWAREPRICE,@OPCODE,GETDATE(),GETDATE(),GETDATE(),GETDATE())";
                        System.Data.SqlServerCe.SqlCeParameter[] sqlParams1 = new System.Data.SqlServerCe.SqlCeParameter[] {
                    new System.Data.SqlServerCe.SqlCeParameter("@BPCODE", billnum)
                    ,new System.Data.SqlServerCe.SqlCeParameter("@DEPTCODE", depcode)
                    ,new System.Data.SqlServerCe.SqlCeParameter("@CHECKFLAG", "0")
                    ,new System.Data.SqlServerCe.SqlCeParameter("@TOTALNUM", amount)
                    ,new System.Data.SqlServerCe.SqlCeParameter("@REALTOTALNUM", realamount)
                    ,new System.Data.SqlServerCe.SqlCeParameter("@WAREPRICE", hwpirce)
                    ,new System.Data.SqlServerCe.SqlCeParameter("@REALWAREPRICE", hspirece)
                    ,new System.Data.SqlServerCe.SqlCeParameter("@OPCODE", opcode)
                    };
                        // Queued after every per-row statement, so it commits or rolls back
                        // together with them.
                        a.AddSQL(sql1, sqlParams1);
                    //sql执行事务处理
                    bool returnValue = a.ExecSQLTran(ref outElement);
                    if (!returnValue)
                    {
                        OutParameter = outElement;
                    }
                    return returnValue;
                }
                catch (Exception e1)
                {
                    return false;
                }
            }

            public bool Get(string checktype, string shopcode, string begindate, string enddate)
            {



                // checktype "1" reports from ccDeptPdRangeSet2 alone, optionally for one shop. Any
                // other value joins ccWaresDictData on PDRANGE and covers all departments with no
                // shop filter. Both branches keep CTIME within the inclusive range from begindate
                // to enddate, and both dates are passed as strings.
                bool returnValue = false;
                String outElement = "";

                string sql = "";

                System.Data.SqlServerCe.SqlCeParameter[] sqlParams = null;
                if (checktype == "1")
                {
                    // Groups by department and price band, and ISNULL inside each SUM counts a
                    // NULL product or amount as 0. ZAMOUNT_EST multiplies the counted AMOUNT by
                    // the band's minimum price, so 5 units in a band starting at 2.5 add 12.5.
                    sql = "SELECT DEPTCODE" +
                          ", SUM(ISNULL(REALAMOUNT,0)) AS REALAMOUNT" +
                          ", SUM(ISNULL(AMOUNT,0)) AS AMOUNT" +
                          ", SUM(ISNULL(ZAMOUNT,0)) AS ZAMOUNT" +
                          ", SUM(ISNULL(AMOUNT*WAREMINPRICE,0)) AS ZAMOUNT_EST " +
                          ",WAREMINPRICE,WAREMAXPRICE " +
                          " FROM ccDeptPdRangeSet2 " +
                          " where CTIME>=@CBEGINDATE AND CTIME<=@CENDDATE" + (string.IsNullOrEmpty(shopcode) ? "" : " AND DEPTCODE=@DEPTCODE") +
                          " GROUP BY DEPTCODE,WAREMINPRICE,WAREMAXPRICE";
                    // @DEPTCODE is supplied even when shopcode is empty and the DEPTCODE clause
                    // was left out of the SQL.
                    sqlParams = new System.Data.SqlServerCe.SqlCeParameter[] {
                    new System.Data.SqlServerCe.SqlCeParameter("@CHECKTYPE", checktype),
                    new System.Data.SqlServerCe.SqlCeParameter("@DEPTCODE", shopcode) ,
                    new System.Data.SqlServerCe.SqlCeParameter("@CBEGINDATE", begindate) ,
                    new System.Data.SqlServerCe.SqlCeParameter("@CENDDATE", enddate)
                };
                }
                else
                {
                    // This branch gives two estimates per group: REALAMOUNT times WAREMINPRICE and
                    // AMOUNT times WAREMAXPRICE. With AMOUNT 4, REALAMOUNT 3 and a band from 2 to
                    // 5, they are 6 and 20. Grouped columns are unqualified, so they must not
                    // exist in both joined tables.
                    sql = "SELECT DEPTCODE" +
                          ", SUM(ISNULL(REALAMOUNT,0)) AS REALAMOUNT" +
                          ", SUM(ISNULL(AMOUNT,0)) AS AMOUNT" +
                          ", SUM(ISNULL(ZAMOUNT,0)) AS ZAMOUNT" +
                          ", SUM(ISNULL(REALAMOUNT*WAREMINPRICE,0)) AS ZAMOUNT_EST" +
                          ", SUM(ISNULL(AMOUNT*WAREMAXPRICE,0)) AS ZAMOUNT_EST2 " +
                          ",WAREMINPRICE,WAREMAXPRICE " +
                          " FROM ccDeptPdRangeSet2 a" +
                          " JOIN ccWaresDictData b ON a.PDRANGE=b.PDRANGE" +
                          " where a.CTIME>=@CBEGINDATE AND a.CTIME<=@CENDDATE" +
                         " GROUP BY DEPTCODE,WAREMINPRICE,WAREMAXPRICE";
                    sqlParams = new System.Data.SqlServerCe.SqlCeParameter[] {
                    new System.Data.SqlServerCe.SqlCeParameter("@CHECKTYPE", checktype),
                    new System.Data.SqlServerCe.SqlCeParameter("@DEPTCODE", shopcode) ,
                    new System.Data.SqlServerCe.SqlCeParameter("@CBEGINDATE", begindate) ,
                    new System.Data.SqlServerCe.SqlCeParameter("@CENDDATE", enddate)
                };
                }

                SqlDB sqldb = new SqlDB();
                // Same reporting as the other queries: result or error text in OutParameter, with
                // the bool from ExecQuerySql.
                returnValue = sqldb.ExecQuerySql(sql, sqlParams, ref outElement, this.bXmlFormat, this.bWithSchema);

                OutParameter = outElement;
                return returnValue;

            }

            /// <summary>
            /// 门店端盘点记录保存
            /// </summary>
            /// <param name="opcode"></param>
            /// <param name="shopcode"></param>
            /// <param name="strXmlCheckInfo"></param>
            /// <returns></returns>
            public bool SaveCheck(string opcode, string shopcode, string strXmlCheckInfo)
            {
                // Stores a shop's count batch the way Add does, with two differences. Amounts are
                // parsed as doubles. ZAMOUNT is taken as sent in the XML's ZAMOUNT column instead
                // of being computed, so it can differ from AMOUNT minus REALAMOUNT.
                try
                {

                    System.Data.DataTable dt = Utility.XMLDataSetConverter.XMLToDataTable(strXmlCheckInfo);
                    if (dt == null)
                    {
                        OutParameter = strXmlCheckInfo + "转成为datatable失败";
                        return false;
                    }

                    Database.SqlDB a = new Database.SqlDB();

                    string sql = "";

                    //添加
                    sql = "INSERT INTO ccDeptPdRangeSet2 (DEPTCODE,PDRANGE,AMOUNT,REALAMOUNT,OPCODE,ZAMOUNT,CTIME,MTIME,DYN_CREATETIME,DYN_MODIFYTIME) " +
                      "VALUES (@DEPTCODE,@PDRANGE,@AMOUNT,@REALAMOUNT,@OPCODE,@ZAMOUNT,GETDATE(),GETDATE(),GETDATE(),GETDATE())";
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // ZAMOUNT goes through str2double2, while the two amount columns use
                        // str2double.
                        System.Data.SqlServerCe.SqlCeParameter[] sqlParams = new System.Data.SqlServerCe.SqlCeParameter[] {
                    new System.Data.SqlServerCe.SqlCeParameter("@DEPTCODE", shopcode)
                    ,new System.Data.SqlServerCe.SqlCeParameter("@PDRANGE", dt.Rows[i]["PDRANGE"].ToString ())
                    ,new System.Data.SqlServerCe.SqlCeParameter("@AMOUNT", Utility.StringConvert.str2double(dt.Rows[i]["AMOUNT"].ToString()))
                    ,new System.Data.SqlServerCe.SqlCeParameter("@REALAMOUNT", Utility.StringConvert.str2double(dt.Rows[i]["REALAMOUNT"].ToString()))
                    ,new System.Data.SqlServerCe.SqlCeParameter("@ZAMOUNT", Utility.StringConvert.str2double2(dt.Rows[i]["ZAMOUNT"].ToString()))
                    ,new System.Data.SqlServerCe.SqlCeParameter("@OPCODE", opcode)
                    };
                        a.AddSQL(sql, sqlParams);
                    }
                    string outElement = "";
                    //sql执行事务处理
                    bool returnValue = a.ExecSQLTran(ref outElement);
                    // As in the other batch writers, OutParameter changes only when the
                    // transaction reports failure.
                    if (!returnValue)
                    {
                        OutParameter = outElement;
                    }
                    return returnValue;
                }
                catch (Exception e1)
                {
                    return false;
                }

            }

        }
        #endregion
        #region 盘点明细查询

        /// <summary>
        /// 盘点记录 
        /// </summary>
        public class CheckDetailDiffInfo : BussLogicBase
        {
            /// <summary>
            /// 盘点差异明细查询
            /// </summary>
            /// <param name="strQueryInfo">查询条件，至少7项</param>
            /// <returns></returns>
            public bool GetDiffCheckInfo(string strQueryInfo)
            {

                //转换
                string outElement = "";

                // Records whether a filter has already opened the parenthesized group, so the
                // first filter writes " AND (" and later ones write a plain " AND ".
                Boolean bConditionIsExist = false;

                // The query string is split into positional filter values. An empty entry means
                // that filter is skipped, and fewer than seven entries returns false with
                // OutParameter unchanged.
                string[] strParams = Utility.StringDealer.ParseStringParam_sx(strQueryInfo);

                if (strParams == null || strParams.Length < 7)
                {
                    return false;
                }

                // The inner select joins the checklist view to pdInvLossInfo on the register id
                // and keeps only rows with a non-null id_dividegroup. jj and cost come from
                // syrinor.dbo.getprice using the first ten characters of billdata and submitdate.
                // phgrpwarecode joins department, product and dividing group with '-', and uses 0
                // for a null group. The trailing where 1=1 lets every filter begin with AND.
                string sql = "select * from (select a.progid,a.prodcessid  as assortid,a.wsd as billnumber,a.totals,a.invcode,a.prodid  as waresid,a.wsdno  as spareinfo,a.feetype  as remark,a.operid,a.billdata  as DATetime,a.mflag,a.body,a.username as fullname,a.id_incomeitemrecord as billnum,a.flag,a.submitdate " +
                     ",a.wsd,a.wsdno,syrinor.dbo.getprice(convert(nvarchar(12),a.invcode),4,(convert(varchar(20), cast(substring(a.billdata,1,10) as datetime),120) + ' 00:00:00:000'),2) as jj" +
                     ",b.id_pdregister,b.id_warecode,b.id_deptcode,b.bamt,b.bsum,b.bsumc,b.issumc,b.bprice,b.bcbprice,b.bmny,b.gsmny,b.gemny,b.adjcashje,b.wypcbcbrate,b.hwithjsje,b.hwithbcbje,b.hwtaxrate,b.hwithje ,syrinor.dbo.getprice(b.id_warecode,0,(convert(varchar(20), cast(substring(a.submitdate,1,10) as datetime),120) + ' 00:00:00:000'),100) as cost" +
                     ",b.hgetjsje,b.hgetbcbje,b.hgetshtaxrate,b.hgetdbtaxrate,b.hgettaxrate,b.hgetje,b.id_pdinvdept,b.id_pdgroup,b.id_dividegroup,b.id_warestate,b.id_itemfolio" +
                     ",b.id_pdinvcheckrecord,b.id_deptsum,b.id_totalnum,b.id_enternum,b.id_quitnum,b.id_lossnum,b.id_payfault, a.mainbalance_unit,a.mainprice" +
                     ",(convert(nvarchar(20),id_deptcode) + '-' + convert(nvarchar(20),id_warecode) + '-' + convert(nvarchar(20), isnull(id_dividegroup,0))) as phgrpwarecode from " +
                     "syrinor.dbo.vw_pdChecklistV a join syrinor.dbo.pdInvLossInfo b on a.progid = b.id_pdregister and b.id_dividegroup is not null where 1=1 ";

                // There is one slot per parsed entry, and count_param fills the slots from the
                // front, so slots for skipped filters stay null at the end.
                System.Data.SqlServerCe.SqlCeParameter[] sqlParams = new System.Data.SqlServerCe.SqlCeParameter[strParams.Length];

                int count_param = 0;

                // Example: if only entries 0 and 3 are set, the SQL ends with AND (a.invcode =
                // @invcode AND a.id_dividegroup = @id_dividegroup )) t ORDER by id_warecode, and
                // the first two slots hold those parameters.
                if (strParams[0].Length > 0)
                {
                    if (bConditionIsExist)
                    {
                        sql = sql + " AND a.invcode = @invcode";
                    }
                    else
                    {
                        bConditionIsExist = true;

                        sql = sql + " AND (a.invcode = @invcode";
                    }
                    sqlParams[count_param++] = new System.Data.SqlServerCe.SqlCeParameter("@invcode", strParams[0]);
                }

                if (strParams[1].Length > 0)
                {
                    if (bConditionIsExist)
                    {
                        sql = sql + " AND a.id_warecode = @id_warecode";
                    }
                    else
                    {
                        bConditionIsExist = true;

                        sql = sql + " AND (a.id_warecode = @id_warecode";
                    }
                    sqlParams[count_param++] = new System.Data.SqlServerCe.SqlCeParameter("@id_warecode", strParams[1]);
                }

                // Entries 2 and 3 filter two different columns, id_dividegroup1 and
                // id_dividegroup.
                if (strParams[2].Length > 0)
                {
                    if (bConditionIsExist)
                    {
                        sql = sql + " AND a.id_dividegroup1 = @id_dividegroup1 ";
                    }
                    else
                    {
                        bConditionIsExist = true;
                        sql = sql + " AND (a.id_dividegroup1 = @id_dividegroup1 ";
                    }
                    sqlParams[count_param++] = new System.Data.SqlServerCe.SqlCeParameter("@id_dividegroup1", strParams[2]);
                }


                if (strParams[3].Length > 0)
                {
                    if (bConditionIsExist)
                    {
                        sql = sql + " AND a.id_dividegroup = @id_dividegroup ";
                    }
                    else
                    {
                        bConditionIsExist = true;
                        sql = sql + " AND (a.id_dividegroup = @id_dividegroup ";
                    }
                    sqlParams[count_param++] = new System.Data.SqlServerCe.SqlCeParameter("@id_dividegroup", strParams[3]);
                }


                // Entries 4 and 5 likewise target two separate columns, mainpricet and mainprice.
                if (strParams[4].Length > 0)
                {
                    if (bConditionIsExist)
                    {
                        sql = sql + " AND a.mainpricet = @mainpricet";
                    }
                    else
                    {
                        bConditionIsExist = true;
                     
                        sql = sql + " AND (a.mainpricet = @mainpricet";
                    }
                    sqlParams[count_param++] = new System.Data.SqlServerCe.SqlCeParameter("@mainpricet", strParams[4]);
                } 

                if (strParams[5].Length > 0)
                {
                    if (bConditionIsExist)
                    {
                        sql = sql + " AND a.mainprice = @mainprice";
                    }
                    else
                    {
                        bConditionIsExist = true;

                        sql = sql + " AND ( a.mainprice = @mainprice";
                    }
                    sqlParams[count_param++] = new System.Data.SqlServerCe.SqlCeParameter("@mainprice", strParams[5]);
                }


                // Entry 6 is the last filter read. Entries beyond the seventh only affect the size
                // of the parameter array.
                if (strParams[6].Length > 0)
                {
                    if (bConditionIsExist)
                    {
                        sql = sql + " AND a.realkc1 = @realkc1";
                    }
                    else
                    {
                        bConditionIsExist = true;

                        sql = sql + " AND (a.realkc1 = @realkc1";
                    }
                    sqlParams[count_param++] = new System.Data.SqlServerCe.SqlCeParameter("@realkc1", strParams[6]);
                }
                // The filter group's closing parenthesis is added only when a filter opened it.
                // The outer subquery is always closed and aliased.
                if (bConditionIsExist)
                {
                    sql += ")) t ORDER by id_warecode";
                }
                else
                {
                    bConditionIsExist = true;
                    // With no filters the text becomes ... where 1=1 ) t ORDER by id_warecode.
                    sql += ") t ORDER by id_warecode";
                }
                SqlDB sqldb = new SqlDB();
                bool returnValue = sqldb.ExecQuerySql(sql, sqlParams, ref outElement, this.bXmlFormat, this.bWithSchema);

                OutParameter = outElement;
                return returnValue;
            }

            private bool IsWareCodeExisted(ref Database.SqlDB sqldb, string sWareCode)
            {
                // Works on the caller's SqlDB: it sets SqlStr and calls CountNum, so each check
                // overwrites SqlStr on that shared instance. A count above zero means the code
                // exists, and any exception is read as not existing.
                try
                {
                    string outElement = "";
                    string sSql = "";
                    sSql = "select count(*) " +
                               "from a_warecode a" +
                               " where a.id_warecode = @id_warecode";
                    System.Data.SqlServerCe.SqlCeParameter[] sqlParams = new System.Data.SqlServerCe.SqlCeParameter[] {
                    new System.Data.SqlServerCe.SqlCeParameter("@id_warecode", sWareCode)};
                    sqldb.SqlStr = sSql;
                    long obj_value = sqldb.CountNum(sqlParams, ref outElement);

                    if (obj_value > 0)
                    {
                        return true;
                    }

                    return false;
                }
                catch (Exception e)
                {
                    return false;
                }
            }

            //修改分类盘点出来的库存差异
            public bool UpdatePdAmount(string warecode, string realamount)
            {
                // Sets id_deptsum on every pdinvlossinfo row for the product code, not on a single
                // count record. realamount is passed as a string for the database to convert. True
                // means at least one row changed.
                bool returnValue = false;
                String outElement = "";

                string sql = "UPDATE syrinor.dbo.pdinvlossinfo SET id_deptsum=@id_deptsum WHERE id_warecode = @id_warecode";

                System.Data.SqlServerCe.SqlCeParameter[] sqlParams = new System.Data.SqlServerCe.SqlCeParameter[] {
                    new System.Data.SqlServerCe.SqlCeParameter("@id_deptsum", realamount),
                    new System.Data.SqlServerCe.SqlCeParameter("@id_warecode", warecode)
                };

                SqlDB sqldb = new SqlDB();
                if (sqldb.ExecNonQuerySql(sql, sqlParams, ref outElement) >= 1)
                {
                    OutParameter = outElement;
                    returnValue = true;
                }
                return returnValue;


            }

            /// <summary>
            /// 初始化所有上传的商品盘点为库存查询
            /// </summary>
            /// <param name="strXmlShopInfo"></param>
            /// <returns></returns>
            public bool InitDetailCheck(string strXmlShopInfo)
            {
                // For each uploaded product code, queues an update of a_warecode if the code
                // exists there, or an insert if not. It then queues a SELECT of dctime from
                // sa部门库存汇总 and an insert into sa成本价录入明细. Everything commits in one transaction.
                try
                {
                    //转换
                    System.Data.DataTable dt = Utility.XMLDataSetConverter.XMLToDataTable(strXmlShopInfo);
                    if (dt == null)
                    {
                        OutParameter = strXmlShopInfo + "转成为datatable失败";
                        return false;
                    }

                    string outElement = "";
                    Database.SqlDB sqldb = new Database.SqlDB();
                    string sqlAdd = "";
                    string sqlIsExisted = "";

                    string strSqlProductInfoAdd = "INSERT INTO a_warecode (id_warecode) VALUES (@id_warecode)";

                    // The edit path only refreshes Ip发生时间 to the server time; no other column
                    // changes.
                    string strSqlProductInfoEdit = "UPDATE a_warecode SET Ip发生时间 = GETDATE() WHERE id_warecode = @id_warecode";

                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // The existence check runs immediately through the same SqlDB that holds
                        // the queued statements. So the choice between update and insert is made
                        // row by row, before the transaction runs.
                        if (this.IsWareCodeExisted(ref sqldb, dt.Rows[i]["productcode"].ToString()))
                        {
                            //修改
                            sqlAdd = strSqlProductInfoEdit;

                            System.Data.SqlServerCe.SqlCeParameter[] sqlParams = new System.Data.SqlServerCe.SqlCeParameter[] {
                            new System.Data.SqlServerCe.SqlCeParameter("@id_warecode", dt.Rows[i]["productcode"].ToString())
                            };
                            sqldb.AddSQL(sqlAdd, sqlParams);
                        }
                        else
                        {
                            //增加
                            sqlAdd = strSqlProductInfoAdd;
                            System.Data.SqlServerCe.SqlCeParameter[] sqlParams = new System.Data.SqlServerCe.SqlCeParameter[] {
                            new System.Data.SqlServerCe.SqlCeParameter("@id_warecode", dt.Rows[i]["productcode"].ToString())
                                        };
                            sqldb.AddSQL(sqlAdd, sqlParams);
                        }

                        // This SELECT is queued into the transaction like the writes, and no rows
                        // are read back from it here.
                        sqlIsExisted = "SELECT dctime " +
                        "FROM sa部门库存汇总 " +
                        "WHERE id_warecode = @id_warecode";
                        System.Data.SqlServerCe.SqlCeParameter[] sqlParams1 = new System.Data.SqlServerCe.SqlCeParameter[] {
                            new System.Data.SqlServerCe.SqlCeParameter("@id_warecode", dt.Rows[i]["productcode"].ToString())
                        };
                        sqldb.AddSQL(sqlIsExisted, sqlParams1);

                        // One row per uploaded code, with ctime and mtime from the server clock. A
                        // code that appears twice in the XML gets two rows.
                        sqlAdd = "INSERT INTO sa成本价录入明细 (id_warecode, ctime, mtime) " +
                          "VALUES (@id_warecode, getdate(), getdate())";
                        System.Data.SqlServerCe.SqlCeParameter[] sqlParams2 = new System.Data.SqlServerCe.SqlCeParameter[] {
                            new System.Data.SqlServerCe.SqlCeParameter("@id_warecode", dt.Rows[i]["productcode"].ToString())
                        };
                        sqldb.AddSQL(sqlAdd, sqlParams2);
                    }
                   
                    //sql执行事务处理
                    bool returnValue = sqldb.ExecSQLTran(ref outElement);
                    if (!returnValue)
                    {
                        OutParameter = outElement;
                    }
                    return returnValue;
                }
                catch (Exception e1)
                {
                    // Any exception, including a missing productcode column, returns false and
                    // leaves OutParameter unchanged.
                    return false;
                }

            }
        }
        #endregion
    }
}
