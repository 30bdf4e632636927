/*
 * Reads and updates stored sales-bill records and builds the queries behind the sales, cash, shift
 * and employee reports. Each method takes the SQL template for its task from the
 * SaleHistoryInfoRes resources and fills it with string.Format. Single quotes in caller text are
 * doubled by EscapeSqlLiteral before that text goes into a quoted literal. Some values go in as
 * SqlCeParameter objects instead. Every query method runs one statement through a new SqlDB,
 * writes the returned text to OutParameter whether or not the call succeeded, and returns the
 * success flag. UpdatePayInfo is the only writer. It gathers several statements and commits them
 * in one transaction.
 */
using System;
using Utility;
using Database;
using System.Data;
using System.Data.SqlServerCe;
using SystemDicts;
using System.Runtime.CompilerServices;

namespace LogicLayer
{
    /// <summary>
    /// 查询类逻辑层
    /// </summary>
    public partial class SaleHistoryInfo : BussLogicBase
    {
        /// <summary>
        /// 更新付款信息
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool UpdatePayInfo(string salebillnum, string strXmlPayInfo, string strxmlPrice)
        {
            SqlDB sqlDB;
            string strSql;
            string queryError = null;
            try
            {
                // Statements added with AddSQL are only batched here. None of them run until
                // ExecSQLTran at the end, so any early return discards them all.
                sqlDB = new SqlDB();

                DataTable dtPay = XMLDataSetConverter.XMLToDataTable(strXmlPayInfo);

                // With no payment rows, nothing is written and the price XML is never read, yet
                // the call still reports success.
                if (dtPay == null || dtPay.Rows.Count == 0)
                {
                    return true;
                }

                Xml2Map xm2m = new Xml2Map();
                xm2m.FromXml(strxmlPrice);

                string ysTotalPrice = string.Concat(xm2m.GetValue(XmlFormat.TotalPrice));
                string ssTotalPrice = string.Concat(xm2m.GetValue(XmlFormat.NetPrice));
                string employPoint = string.Concat(xm2m.GetValue(XmlFormat.EmployPoint));
                string storageback = string.Concat(xm2m.GetValue(XmlFormat.StorageBack));

                // The difference between the total and net price strings becomes Changefee. For
                // example, a TotalPrice of "100" and a NetPrice of "95" give 5.
                double Changefee = StringConvert.str2double(ysTotalPrice) - StringConvert.str2double(ssTotalPrice);

                string billNo = EscapeSqlLiteral(salebillnum);
                // The bill number is escaped once here and reused in every formatted statement
                // below. The original salebillnum is still passed unescaped through
                // SqlCeParameter, where no escaping is needed.
                strSql = string.Format(Resources.SaleHistoryInfoRes._0018, billNo);
                sqlDB.AddSQL(strSql);
                strSql = string.Format(Resources.SaleHistoryInfoRes._0019, billNo);
                // Unlike AddSQL, this lookup runs at once. It must find the bill's row so the
                // opcode and date can be reused for each payment insert. If no row is found, the
                // method returns false and the statement batched just above is dropped.
                DataTable dt = sqlDB.ExecQuerySqlLocal(strSql, null, ref queryError);
                if (dt == null || dt.Rows.Count == 0)
                {
                    return false;
                }

                string opcode = dt.Rows[0][XM.OPCODE].ToString();
                string date = dt.Rows[0][XM.DATE].ToString();

                // The same parameterized insert template is used for each payment row. Only the
                // parameter values change from row to row.
                strSql = Resources.SaleHistoryInfoRes._0020;
                foreach (DataRow dr in dtPay.Rows)
                {
                    double value = StringConvert.str2double(dr[XM.PAYAMT].ToString());
                    // Zero-amount payment lines are skipped, so they get no insert row. They are
                    // still read by the summing loop below.
                    if (value == 0)
                    { continue; }

                    SqlCeParameter[] paras = new SqlCeParameter[]
                    {
                        new SqlCeParameter("@SALEBILLNUM", salebillnum),
                        new SqlCeParameter("@PAYID", StringConvert.str2int8(dr[XM.PAYID].ToString())),
                        new SqlCeParameter("@PAYCODE", dr[XM.PAYCODE].ToString()),
                        new SqlCeParameter("@REALAMT", (value)),
                        new SqlCeParameter("@SALEAMT", value),
                        new SqlCeParameter("@SALEDATE", StringConvert.Str2Date(date)),
                        new SqlCeParameter("@POS_NO", opcode)
                    };
                    // Both @REALAMT and @SALEAMT receive the same parsed amount. @POS_NO takes the
                    // opcode read from the bill, not a value from the payment XML.
                    sqlDB.AddSQL(strSql, paras);
                }

                double ssje, xjje, zfbje, wxje, qtje;
                ssje = xjje = zfbje = wxje = qtje = 0;
                // Amounts are sorted into five totals by the PAYID text "0", "1", "2", "3" or "9".
                // Any other PAYID is ignored. If two rows share a PAYID, the later row overwrites
                // the earlier one instead of adding to it.
                for (int i = 0; i < dtPay.Rows.Count; i++)
                {
                    if (dtPay.Rows[i][XM.PAYID].ToString() == "0")
                    {
                        ssje = StringConvert.str2double(dtPay.Rows[i][XM.PAYAMT].ToString());
                    }
                    else if (dtPay.Rows[i][XM.PAYID].ToString() == "1")
                    {
                        xjje = StringConvert.str2double(dtPay.Rows[i][XM.PAYAMT].ToString());
                    }
                    else if (dtPay.Rows[i][XM.PAYID].ToString() == "2")
                    {
                        zfbje = StringConvert.str2double(dtPay.Rows[i][XM.PAYAMT].ToString());
                    }
                    else if (dtPay.Rows[i][XM.PAYID].ToString() == "3")
                    {
                        wxje = StringConvert.str2double(dtPay.Rows[i][XM.PAYAMT].ToString());
                    }
                    else if (dtPay.Rows[i][XM.PAYID].ToString() == "9")
                    {
                        qtje = StringConvert.str2double(dtPay.Rows[i][XM.PAYAMT].ToString());
                    }
                }

                // Both update templates get the five totals and the sum xjje + zfbje. The price
                // strings from the XML are escaped because they go into the SQL text as literals.
                strSql = string.Format(Resources.SaleHistoryInfoRes._0021, billNo, ssje, xjje, zfbje, wxje, qtje, (xjje + zfbje), EscapeSqlLiteral(ssTotalPrice), EscapeSqlLiteral(storageback), EscapeSqlLiteral(employPoint));
                sqlDB.AddSQL(strSql);
                strSql = string.Format(Resources.SaleHistoryInfoRes._0022, billNo, ssje, xjje, zfbje, wxje, qtje, (xjje + zfbje), Changefee, EscapeSqlLiteral(employPoint));
                sqlDB.AddSQL(strSql);

                // The extra statement is added only when Changefee is nonzero. With a TotalPrice
                // of 100 and a NetPrice of 95, statement _0026 is added with 5. With equal prices,
                // it is left out.
                if (Changefee != 0)
                {
                    strSql = string.Format(Resources.SaleHistoryInfoRes._0026, billNo, Changefee);
                    sqlDB.AddSQL(strSql);
                }
                string sError = "";
                // Every batched statement commits or fails together. On failure, the error text
                // replaces whatever OutParameter held.
                bool ret = sqlDB.ExecSQLTran(ref sError);
                if (!ret) { OutParameter = sError; }

                return ret;
            }
            catch (Exception e)
            {
                // Any exception, such as a malformed XML string or a failed conversion, is turned
                // into a false result, and its message is kept in OutParameter.
                OutParameter = e.Message;
                return false;
            }
        }

        /// <summary>
        /// 查询付款信息
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetPaymentSummaryByBillNo(string salebillno)
        {
            bool ret = false;
            string resultXml = "";

            // The bill number fills two separate condition fragments. Both are then embedded in
            // the outer template _0029.
            string conditions1 = string.Format(Resources.SaleHistoryInfoRes._0027, EscapeSqlLiteral(salebillno));
            string conditions2 = string.Format(Resources.SaleHistoryInfoRes._0028, EscapeSqlLiteral(salebillno));
            string strSql = string.Format(Resources.SaleHistoryInfoRes._0029, conditions1, conditions2);
            SqlDB sqlDB = new SqlDB();
            // The bXmlFormat and bWithSchema flags held by the object decide the shape of
            // resultXml. Every query method in this class passes them unchanged.
            ret = sqlDB.ExecQuerySql(strSql, null, ref resultXml, bXmlFormat, bWithSchema);
            OutParameter = resultXml;
            return ret;
        }

        /// <summary>
        /// 获取零钱明细
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetCashFlowSum(string shopcode)
        {
            bool ret = false;
            string resultXml = "";

            string conditions = "";
            // A null or empty shopcode leaves the condition empty, so _0031 is formatted with no
            // shop filter.
            if (!string.IsNullOrEmpty(shopcode))
            {
                conditions = string.Format(Resources.SaleHistoryInfoRes._0030, EscapeSqlLiteral(shopcode));
            }

            string strSql = string.Format(Resources.SaleHistoryInfoRes._0031, conditions);
            SqlDB sqlDB = new SqlDB();
            ret = sqlDB.ExecQuerySql(strSql, null, ref resultXml, bXmlFormat, bWithSchema);
            OutParameter = resultXml;
            return ret;
        }

        /// <summary>
        /// 获取交班结账表
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetTaskInfo(string type, string dateStr, string opcode)
        {
            bool ret = false;
            string resultXml = "";

            DateTime startTime;
            DateTime endTime;

            // The comparison is case-sensitive, and a null type throws. Only the exact text "year"
            // takes the yearly path. Any other value is read as a year-month string.
            if (type.Equals("year"))
            {
                // dateStr must be a plain year number here. The range runs from January 1 of that
                // year to January 1 of the next year.
                startTime = new DateTime(int.Parse(dateStr), 1, 1);
                endTime = startTime.AddYears(1);
            }
            else
            {
                // The first four characters are the year and the next two are the month. A string
                // shorter than six characters, or non-numeric parts, throws an exception that is
                // not caught here. Month "12" rolls over to January of the next year through
                // AddMonths.
                string year = dateStr.Substring(0, 4);
                string month = dateStr.Substring(4, 2);

                startTime = new DateTime(int.Parse(year),int.Parse(month),1);
                endTime = startTime.AddMonths(1);
            }

            // dateStr also goes into the SQL text itself, while the computed range and the opcode
            // travel as parameters.
            string strSql = string.Format(Resources.SaleHistoryInfoRes._0032, EscapeSqlLiteral(dateStr));

            SqlCeParameter[] parms = new SqlCeParameter[]{ 
                new SqlCeParameter("@STARTTIME", startTime),
                new SqlCeParameter("@ENDTIME", endTime),
                new SqlCeParameter("@FLAG", opcode)
            };

            SqlDB sqlDB = new SqlDB();
            ret = sqlDB.ExecQuerySql(strSql, parms, ref resultXml, bXmlFormat, bWithSchema);
            OutParameter = resultXml;
            return ret;
        }

        /// <summary>
        /// 获取汇总收款日报表
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetSaleDayReport(string type, string shopcode, string date,string conditions)
        {
            bool ret = false;
            string resultXml = "";

            string pars = "";
            // ConditionHelper turns the caller's condition string into parameters plus a clause
            // text. "^" in that clause is the separator that becomes "and".
            SqlCeParameter[] mm = ConditionHelper.GetParameters(conditions,out pars);
            if (!string.IsNullOrEmpty(pars))
            {
                pars = pars.Replace("^", "and");
            }

            string sqlPart1 = "";
            string sqlPart2 = "";
            string sqlPart3 = "";
            // "yz" and "dp" pick their own three template parts. Any other type, including unknown
            // text, falls through to the third set.
            if (type.Equals("yz"))
            {
                sqlPart1 = Resources.SaleHistoryInfoRes._0053;
                sqlPart2 = Resources.SaleHistoryInfoRes._0054;
                sqlPart3 = Resources.SaleHistoryInfoRes._0055;
            }
            else if (type.Equals("dp"))
            {
                sqlPart1 = Resources.SaleHistoryInfoRes._0056;
                sqlPart2 = Resources.SaleHistoryInfoRes._0057;
                sqlPart3 = Resources.SaleHistoryInfoRes._0058;
            }
            else
            {
                sqlPart1 = Resources.SaleHistoryInfoRes._0059;
                sqlPart2 = Resources.SaleHistoryInfoRes._0060;
                sqlPart3 = Resources.SaleHistoryInfoRes._0061;
            }
            // _0037 is appended to the third part for all three types before it is placed in the
            // main template.
            sqlPart3 += Resources.SaleHistoryInfoRes._0037;

            string strSub1 = string.Format(Resources.SaleHistoryInfoRes._0033, pars);
            string strSub2 = string.Format(Resources.SaleHistoryInfoRes._0034, pars);
            // The clause in pars is repeated in both sub-queries, the main query and the tail. The
            // parameter array mm must therefore cover every placeholder those four copies use.
            string strMain = string.Format(Resources.SaleHistoryInfoRes._0035, sqlPart1, sqlPart3, pars, sqlPart2, strSub1, strSub2);
            string strTail = string.Format(Resources.SaleHistoryInfoRes._0036, pars);
            string strSql = string.Concat(strMain, strTail);

            SqlDB sqlDB = new SqlDB();

            ret = sqlDB.ExecQuerySql(strSql, mm, ref resultXml, bXmlFormat, bWithSchema);
            OutParameter = resultXml;
            return (ret);
        }

        /// <summary>
        /// 获取汇总场租费日报表
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetRateFeeMoney(string shopcode, string startdate, string enddate, string saleopcode)
        {
            bool ret = false;
            string resultXml = "";

            string conditions = "";
            // Each filter is used only when its argument is non-empty. Otherwise an empty string
            // fills that slot in both sub-queries.
            if (!string.IsNullOrEmpty(shopcode))
            {
                conditions = string.Format(Resources.SaleHistoryInfoRes._0038, EscapeSqlLiteral(shopcode));
            }
            string cond2 = "";
            if (!string.IsNullOrEmpty(saleopcode))
            {
                cond2 = string.Format(Resources.SaleHistoryInfoRes._0039, EscapeSqlLiteral(saleopcode));
            }

            string strsql1 = string.Format(Resources.SaleHistoryInfoRes._0040, EscapeSqlLiteral(startdate), EscapeSqlLiteral(enddate), conditions, cond2);

            string strsql2 = string.Format(Resources.SaleHistoryInfoRes._0041, EscapeSqlLiteral(startdate), EscapeSqlLiteral(enddate), conditions, cond2);

            // The two sub-queries share the same date range and filters. _0042 combines them into
            // one statement.
            string strSql = string.Format(Resources.SaleHistoryInfoRes._0042, strsql1, strsql2);

            SqlDB sqlDB = new SqlDB();

            ret = sqlDB.ExecQuerySql(strSql, null, ref resultXml, bXmlFormat, bWithSchema);
            OutParameter = resultXml;
            return (ret);
        }

        /// <summary>
        /// 查询员工日汇总表
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetEmployeeDayReport(string opcode, string date,int banci)
        {
            bool ret = false;
            string resultXml = "";

            // DateTime.Parse uses the current culture. An unparsable date throws before any query
            // runs.
            DateTime dt = DateTime.Parse(date);

            string strBanshift = "";
            // A banci of 0 means no shift filter is added.
            if (banci != 0)
            {
                strBanshift = string.Format(Resources.SaleHistoryInfoRes._0043,banci);
            }
            string strSql = string.Format(Resources.SaleHistoryInfoRes._0044,strBanshift);

            // The range covers one whole day, from the parsed time to exactly 24 hours later. This
            // assumes date carries no time of day.
            SqlCeParameter[] parms = new SqlCeParameter[]{
                new SqlCeParameter("@FLAG",opcode),
                new SqlCeParameter("@STARTTIME",dt),
                new SqlCeParameter("@ENDTIME",dt.AddDays(1)),
            };
            SqlDB sqlDB = new SqlDB();

            ret = sqlDB.ExecQuerySql(strSql, parms, ref resultXml, bXmlFormat, bWithSchema);
            OutParameter = resultXml;
            return (ret);
        }

        /// <summary>
        /// 查询单据数量
        /// </summary>
        /// <param name="type">类型</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetDetailInfo(string type, string condition,int isIncludeDx=1)
        {
            bool ret = false;
            string resultXml = "";
            string pars = "";
            // The parameter array mm comes only from the caller's condition. The type-specific
            // fragments appended below are plain SQL text with no parameters.
            SqlCeParameter[] mm = ConditionHelper.GetParameters(condition, out pars);
            if (!string.IsNullOrEmpty(pars))
            {
                pars = pars.Replace("^", "and");
            }

            // isIncludeDx defaults to 1. Only for "yz" and "year" does it decide whether the date
            // and STOCKSORT limits are added, or just the SHOPCODE test.
            if (type.Equals("yz") || type.Equals("year"))
            {
                if (isIncludeDx == 1)
                {
                    // DATEDIFF(D, SALEDATE, GETDATE()) counts day boundaries from SALEDATE to now.
                    // So <= -1 keeps rows whose SALEDATE falls on a later day than today. A
                    // SALEDATE of tomorrow gives -1 and is kept; a SALEDATE of today gives 0 and
                    // is left out.
                    pars += " and SHOPCODE = '0000' AND DATEDIFF(D,SALEDATE,GETDATE())<=-1 AND STOCKSORT in(0,1) ";
                } 
                else
                {
                    pars += " and SHOPCODE = '0000' ";
                }
                
            }
            else if (type.Equals("dp"))
            {
                pars += " and STOCKSORT in (0,1) and SHOPCODE <> '0000' ";
            }
            else if (type.Equals("chan"))
            {
                pars += " and SHOPCODE <> '0000' AND DATEDIFF(D,SALEDATE,GETDATE())<=-1 AND STOCKSORT in(0,1) ";
            }
            else if (type.Equals("cn"))
            {
                // DATEDIFF(M, …) = 0 keeps only rows whose SALEDATE is in the current calendar
                // month.
                pars += " and SHOPCODE = '0000' AND DATEDIFF(M,SALEDATE,GETDATE())=0 AND STOCKSORT in(0,1) ";
            }
            else if (type.Equals("ck"))
            {
                pars += " and DATEDIFF(D,SALEDATE,GETDATE())<=-1 AND STOCKSORT in(0,1)";
            }
            else if (type.Equals("dc"))
            {
                pars += " and DATEDIFF(D,SALEDATE,GETDATE())<-1 and STOCKSORT in (1, 0)";
            }
            else if (type.Equals("rc"))
            {
                // The two bounds keep DATEDIFF values from -365 to -2 inclusive. "nc" below takes
                // the values beyond that, below -365. "gz" and "gnz" split the same way for
                // SHOPCODE <> '0000'.
                pars += " and SHOPCODE = '0000'  AND DATEDIFF(D,SALEDATE,GETDATE())<-1  AND DATEDIFF(D,SALEDATE,GETDATE())>=-365 AND STOCKSORT in(0,1) ";
            }
            else if (type.Equals("nc"))
            {
                pars += " and SHOPCODE = '0000'  AND DATEDIFF(D,SALEDATE,GETDATE())<-365 AND STOCKSORT in(0,1)";
            }
            else if (type.Equals("gz"))
            {
                pars += " and SHOPCODE <> '0000' AND DATEDIFF(D,SALEDATE,GETDATE())<-1  AND DATEDIFF(D,SALEDATE,GETDATE())>=-365 AND STOCKSORT in(0,1) ";
            }
            else if (type.Equals("gnz"))
            {
                pars += " and SHOPCODE <> '0000' AND DATEDIFF(D,SALEDATE,GETDATE())<-365 AND STOCKSORT in(0,1) ";
            }
            else if (type.Equals(Resources.SaleHistoryInfoRes._0062))
            {
                pars += Resources.SaleHistoryInfoRes._0063;
            }
            else if (type.Equals(Resources.SaleHistoryInfoRes._0064))
            {
                pars += Resources.SaleHistoryInfoRes._0065;
            }

            string strSql = string.Format(Resources.SaleHistoryInfoRes._0045, pars);

            SqlDB sqlDB = new SqlDB();

            ret = sqlDB.ExecQuerySql(strSql, mm, ref resultXml, bXmlFormat, bWithSchema);
            OutParameter = resultXml;
            return (ret);
        }

        /// <summary>
        /// 查询销售详情
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetSaleDetail4Red(string salebillnum)
        {
            bool ret = false;
            string resultXml = "";

            SqlCeParameter[] parms = new SqlCeParameter[]{
                    new SqlCeParameter("@SALEBILLNUM",salebillnum)
            };

            // string.Format with no arguments still processes braces. The template must hold no
            // {n} placeholders, or a FormatException is thrown.
            string strSql = string.Format(Resources.SaleHistoryInfoRes._0046);

            SqlDB sqlDB = new SqlDB();

            ret = sqlDB.ExecQuerySql(strSql, parms, ref resultXml, bXmlFormat, bWithSchema);
            OutParameter = resultXml;
            return (ret);
        }

        /// <summary>
        /// 获取零售小票详细信息
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetSaleDetail(string salebillnum)
        {
            bool ret = false;
            string resultXml = "";
            // The four fixed numbers fill placeholders {0} to {3} of _0047. The escaped bill
            // number fills {4}.
            string strSql = string.Format(Resources.SaleHistoryInfoRes._0047, 3, 1, 4, 2, EscapeSqlLiteral(salebillnum));

            SqlDB sqlDB = new SqlDB();

            ret = sqlDB.ExecQuerySql(strSql, null, ref resultXml, bXmlFormat, bWithSchema);
            OutParameter = resultXml;
            return (ret);
        }

        /// <summary>
        /// 查询员工销售详情
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetEmployeeSaleDetail(string opcode,string startTime, string endTime)
        {
            bool ret = false;
            string resultXml = "";
            string strSql = Resources.SaleHistoryInfoRes._0048;
            // The start and end times are passed as strings. Turning them into dates is left to
            // the provider and the query.
            SqlCeParameter[] parms = new SqlCeParameter[]{
                new SqlCeParameter("@FLAG", opcode),
                new SqlCeParameter("@STARTTIME",startTime),
                new SqlCeParameter("@ENDTIME", endTime)
            };

            SqlDB sqlDB = new SqlDB();

            ret = sqlDB.ExecQuerySql(strSql, parms, ref resultXml, bXmlFormat, bWithSchema);
            OutParameter = resultXml;
            return (ret);
        }

        /// <summary>
        /// 查询店员销售汇总情况
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetEmployeeSaleSummry(string opcode, string startTime, string endTime)
        {
            bool ret = false;
            string resultXml = "";
            string strSql = Resources.SaleHistoryInfoRes._0049;
            SqlCeParameter[] parms = new SqlCeParameter[]{
                new SqlCeParameter("@FLAG", opcode),
                new SqlCeParameter("@STARTTIME",startTime),
                new SqlCeParameter("@ENDTIME", endTime)
            };

            SqlDB sqlDB = new SqlDB();

            ret = sqlDB.ExecQuerySql(strSql, parms, ref resultXml, bXmlFormat, bWithSchema);
            OutParameter = resultXml;
            return (ret);
        }

        /// <summary>
        /// 查询店铺下班次员工日汇总表
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetEmployeeGroupSaleSummry(string shopcode, string startTime, string endTime,int banci)
        {
            bool ret = false;
            string resultXml = "";

            // The shop and shift fragments are built only when shopcode is non-empty and banci is
            // nonzero. Otherwise, empty strings fill the outer template _0050.
            string conSql = string.Format(Resources.SaleHistoryInfoRes._0050, string.IsNullOrEmpty(shopcode) ? "" : string.Format(Resources.SaleHistoryInfoRes._0051, EscapeSqlLiteral(shopcode)),(banci == 0 ? "" : string.Format(Resources.SaleHistoryInfoRes._0052,banci)));

            SqlCeParameter[] parms = new SqlCeParameter[]{
                new SqlCeParameter("@STARTTIME",startTime),
                new SqlCeParameter("@ENDTIME", endTime)
            };
            SqlDB sqlDB = new SqlDB();
            ret = sqlDB.ExecQuerySql(conSql, parms, ref resultXml, bXmlFormat, bWithSchema);
            OutParameter = resultXml;
            return (ret);
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            // Each single quote is doubled, so "a'b" becomes "a''b" and can sit inside a quoted
            // SQL literal. A null input stays null, which string.Format then renders as an empty
            // string.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
