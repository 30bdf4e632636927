/*
 * Saves and loads the sale-data settings kept in ZL_SaleDataConfig, and hides, flushes or deletes
 * older sale data no more than once per day. EditConfig reads the settings from XML, queues a
 * DELETE and an INSERT on a SqlDB, and runs them together with ExecSQLTran. When the unit type is
 * "raldatia" and that run succeeds, it also copies the values into SystemConfig. Get returns the
 * stored rows through OutParameter. HideOrDelSaleData checks the day's row in
 * ZL_TempTable_SaleData_hide_status to skip work already done. It then picks the oldest unhidden
 * days by percentage, widened to a whole month, and updates or deletes month data; failures leave
 * their message in OutParameter or SetOutValue.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using Database;
using Utility;

namespace LogicLayer
{
    /// <summary>
    /// OutParameter, SetOutValue, bXmlFormat and bWithSchema are not declared in this class, so
    /// they come from BussLogicBase; results and error text for callers travel through them.
    /// </summary>
    public class SaleDataConfig : BussLogicBase
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public SaleDataConfig()
        : base()
        {
        }

        /// <summary>
        /// 编辑销售数据设置
        /// </summary>
        /// <param name="xmlcofig"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool EditConfig(string xmlcofig)
        {
            // Any exception thrown while parsing or queueing ends here as false, with its message
            // in OutParameter.
            try
            {
                Xml2Map xml = new Xml2Map();
                xml.FromXml(xmlcofig);
                // string.Concat turns a null value into an empty string, so a missing hsfxshop key
                // takes the else branch below instead of failing.
                string hsfxshop = string.Concat(xml.GetValue("hsfxshop"));
                string action = string.Concat(xml.GetValue("action"));
                // The three numbers are converted to int, short and byte, and these typed values
                // are what the INSERT binds.
                int deldays = StringConvert.str2int32(string.Concat(xml.GetValue("deldays")));
                short hidepercent = StringConvert.str2int16(string.Concat(xml.GetValue("hidepercent")));
                byte zjunit = StringConvert.str2int8(string.Concat(xml.GetValue("zjunit")));

                // Statements are only queued by AddSQL here; nothing reaches the database until
                // ExecSQLTran runs them as one batch further down.
                SqlDB sql = new SqlDB();
                // With a shop code, all rows are deleted first so at most one configuration
                // remains. The INSERT then stores the shop's row.
                if (!string.IsNullOrEmpty(hsfxshop))
                {
                    //最多只保存一个配置
                    string sqlstr = @"DELETE FROM ZL_SaleDataConfig";
                    SqlCeParameter[] sqlparam = { new SqlCeParameter("@hsfxshop", hsfxshop) };
                    sql.AddSQL(sqlstr, sqlparam);

                    sqlstr = @"INSERT INTO ZL_SaleDataConfig (action,deldays,hidepercent,zjunit,hsfxshop)
                                VALUES (@action,@deldays,@hidepercent,@zjunit,@hsfxshop)";
                    SqlCeParameter[] sqlparam2 = { new SqlCeParameter("@action", action),
                                                    new SqlCeParameter("@deldays", deldays),
                                                    new SqlCeParameter("@hidepercent", hidepercent),
						                    new SqlCeParameter("@zjunit",zjunit),
                                                    new SqlCeParameter("@hsfxshop", hsfxshop) };
                    sql.AddSQL(sqlstr, sqlparam2);
                }
                else
                {
                    //没有分销店铺则设为空
                    string sqlstr = @"DELETE FROM ZL_SaleDataConfig ";
                    // This DELETE has no placeholders, so no parameter array is passed.
                    sql.AddSQL(sqlstr, null);


                    // For unit type "raldatia" the hsfxshop column is still written, here always
                    // as an empty string, because this branch runs only when hsfxshop is empty.
                    if (SystemConfignamespace.SystemConfig.unittype == "raldatia") {
                        string sqlstr1 = @"INSERT INTO ZL_SaleDataConfig (action,deldays,hidepercent,zjunit,hsfxshop)
                                VALUES (@action,@deldays,@hidepercent,@zjunit,@hsfxshop)";
                        SqlCeParameter[] sqlparam1 = { new SqlCeParameter("@action", action),
                                                    new SqlCeParameter("@deldays", deldays),
                                                    new SqlCeParameter("@hidepercent", hidepercent),
						                    new SqlCeParameter("@zjunit",zjunit),
                                                    new SqlCeParameter("@hsfxshop", hsfxshop) };
                        sql.AddSQL(sqlstr1, sqlparam1);
                    }
                    else
                    {
                        // Other unit types leave hsfxshop out of the INSERT, so that column takes
                        // whatever the table gives it by default.
                        sqlstr = @"INSERT INTO ZL_SaleDataConfig (action,deldays,hidepercent,zjunit) 
					                        VALUES (@action,@deldays,@hidepercent,@zjunit)";
                        SqlCeParameter[] sqlparam3 = { new SqlCeParameter("@action", action),
                                                    new SqlCeParameter("@deldays", deldays),
                                                    new SqlCeParameter("@hidepercent", hidepercent),
                                                    new SqlCeParameter("@zjunit", zjunit) };
                        sql.AddSQL(sqlstr, sqlparam3);
                    }
                }

                // r receives the error text from ExecSQLTran when the batch fails.
                string r = "";
                bool succ = sql.ExecSQLTran(ref r);
                // On failure the message is passed to the caller and SystemConfig keeps its old
                // values.
                if (!succ)
                {
                    OutParameter = r;
                }
                else if (SystemConfignamespace.SystemConfig.unittype == "raldatia")
                {//更新本地配置
                    // Only for unit type "raldatia" are the in-memory settings refreshed after a
                    // successful save; hsfxshop is not copied.
                    SystemConfignamespace.SystemConfig.action = action;
                    SystemConfignamespace.SystemConfig.deldays = deldays;
                    SystemConfignamespace.SystemConfig.hidepercent = hidepercent;
                    SystemConfignamespace.SystemConfig.zjunit = zjunit;
                }
                return succ;
            }
            catch (Exception ex)
            {
                // Parse or queueing errors are reported the same way as database errors, as text
                // in OutParameter and a false return.
                OutParameter = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// 获取数据
        /// </summary>
        /// <param name="shopcode"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool Get(string shopcode)
        {
            // Reads every row of ZL_SaleDataConfig; after EditConfig the table holds at most one
            // row.
            bool bret = false;
            string r = "";
            string sqlstr = string.Format(@"SELECT * FROM ZL_SaleDataConfig", shopcode);
            SqlDB sql = new SqlDB();
            // The result text in r is shaped by bXmlFormat and bWithSchema, and it is handed on
            // even when the query fails, so OutParameter then holds the error.
            bret = sql.ExecQuerySql(sqlstr, null, ref r, bXmlFormat, bWithSchema);
            OutParameter = r;
            return bret;
        }


        /// <summary>
        /// 隐藏或删除销售数据
        /// </summary>
        /// <param name="thisday"></param>
        /// <param name="action"></param>
        /// <param name="deldays"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool HideOrDelSaleData(string thisday, string action, int hidepercent, int deldays)
        {
            // sql is created outside the try so that the finally block can close its connection on
            // every return path, including the early returns.
            SqlDB sql = new SqlDB();
            string sqlstr;
            string r = null;
            try
            {
                // A null day becomes an empty string so the @thisday parameter always has a value.
                if (thisday == null)
                {
                    thisday = string.Empty;
                }
                // Converts the percentage to a fraction, e.g. 30 becomes 0.3; the division by
                // 100.0 keeps it from being truncated to 0 by integer division.
                double per = hidepercent / 100.0;
                //每天的隐藏状态只做一次
                //是否已经隐藏过销账
                sqlstr = @"SELECT * FROM ZL_TempTable_SaleData_hide_status WHERE thisday=@thisday ";
                // The day's status row records whether hide, flush or delete has already run for
                // thisday.
                DataTable dt = sql.ExecQuerySqlLocal(sqlstr, new SqlCeParameter[] { new SqlCeParameter("@thisday", thisday) }, ref r);
                int hides;
                int dels;
                int flushs;
                // Without a status row every counter is zero, so whichever action was asked for
                // runs.
                if (dt == null || dt.Rows.Count == 0)
                {
                    hides = 0;
                    dels = 0;
                    flushs = 0;
                }
                else
                {
                    // Only the first matching row is read; its counters decide whether the action
                    // is skipped.
                    hides = StringConvert.str2int16(dt.Rows[0]["hides"].ToString());
                    dels = StringConvert.str2int16(dt.Rows[0]["dels"].ToString());
                    flushs = StringConvert.str2int16(dt.Rows[0]["flushs"].ToString());
                }



                // hide and flush choose the same days; hide runs each statement at once on an open
                // connection, while flush queues them for one batch.
                if (action == "hide")
                {
                    // A hide already done today ends the call at once with success.
                    if (hides > 0)
                    {
                        return true;
                    }

                    /*每天是否已隐藏过*/
                    sqlstr = @"SELECT * FROM (SELECT thisday item_thisday,LEFT(thisday,6) yearmonth,ROW_NUMBER() OVER(ORDER BY thisday ASC) AS rk
                                    FROM ZL_TempTable_SaleData WHERE convert(int,thisday)<=@thisday) AS t LEFT JOIN 
                                    (SELECT thisday hided_thisday FROM ZL_TempTable_SaleData_hide_status WHERE thisday<=@thisday AND hidestatus=1) AS s
                                    ON t.item_thisday=s.hided_thisday  WHERE hided_thisday is null ORDER BY item_thisday ASC ";
                    // The candidate query lists days in ZL_TempTable_SaleData up to thisday that
                    // have no status row with hidestatus=1, oldest first, each with its yyyymm
                    // prefix as yearmonth.
                    DataTable dthided = sql.ExecQuerySqlLocal(sqlstr, new SqlCeParameter[] { new SqlCeParameter("@thisday", thisday) }, ref r);
                    if (dthided == null || dthided.Rows.Count==0)
                    {
                        return true;
                    }
                    // The count is truncated, e.g. 45 candidate days at 0.3 gives 13.5, so 13
                    // days; a result of 0 means there is nothing to hide.
                    int hidedays = (int)(dthided.Rows.Count * per);
                    if (hidedays <= 0)
                    {
                        return true;
                    }

                    //一个年月只能保证一个月完整的数据
                    string hideyearmonth = dthided.Rows[hidedays - 1]["yearmonth"].ToString();
                    // Widens the choice to the end of the last chosen month: with hidedays 13, if
                    // rows 13 to 19 share row 12's yearmonth and row 20 does not, hidedays becomes
                    // 20.
                    for (int i = hidedays; i < dthided.Rows.Count; i++)
                    {
                        if (dthided.Rows[i]["yearmonth"].ToString() == hideyearmonth)
                        {
                            hidedays++;
                        }
                        else
                        {
                            break;
                        }
                    }

                    // Keeps hidedays within the row count so the loop below cannot index past the
                    // table.
                    if (hidedays > dthided.Rows.Count)
                    {
                        hidedays = dthided.Rows.Count;
                    }

                    string sqlyearmonth = string.Format(@" and yearmonth<='{0}' ", hidedays);
                    sqlstr = sqlstr.Replace(@" and convert(int,thisday)<=", sqlyearmonth);

                    // ishide=1 marks a month as hidden; the delete branch later removes only
                    // months with ishide above 0.
                    string UPDSALE = @"UPDATE ZL_SaleMaster SET ishide=1 WHERE yearmonth=@yearmonth";
                    // Recomputes each shop's totals from the rows of
                    // tmpphx_TempTable_SaleData_thisyear whose phx_indate falls in the given
                    // month.
                    string UPDSHOP = @"UPDATE ZL_SaleShopData
                         SET mymoney=ZL_VIEW_ShopSaleData2.mymoney,cxmoney=ZL_VIEW_ShopSaleData2.cxmoney,contribute=ZL_VIEW_ShopSaleData2.contribute,price=ZL_VIEW_ShopSaleData2.price
                        FROM(SELECT phx_indate,branch_no,shop_no,SUM(mymoney) mymoney,SUM(cxmoney) cxmoney,SUM(contribute) contribute,AVG(price) price
                                    FROM tmpphx_TempTable_SaleData_thisyear WHERE @yearmonth=LEFT(phx_indate,6) 
                                    GROUP BY branch_no,shop_no,phx_indate
                        ) ZL_VIEW_ShopSaleData2 WHERE ZL_VIEW_ShopSaleData2.branch_no=ZL_SaleShopData.branch_no AND ZL_VIEW_ShopSaleData2.shop_no=ZL_SaleShopData.shop_no
                    ";

                    // Recomputes supplier totals per supply_no for the given month, matched on
                    // supply_no and yearmonth.
                    string UPDSUPPLIER = @"UPDATE ZL_SaleSupplierData
                         SET mymoney=t1.mymoney
                        FROM(SELECT supply_no,LEFT(phx_indate,6) yearmonth,SUM(mymoney) mymoney FROM tmpphx_TempTable_SaleData_thisyear WHERE @yearmonth=LEFT(phx_indate,6) 
                                    GROUP BY supply_no,LEFT(phx_indate,6)
                        ) t1 WHERE t1.supply_no=ZL_SaleSupplierData.supply_no AND t1.yearmonth=ZL_SaleSupplierData.yearmonth
";

                    // The status row is inserted with hides=1 before the updates, so a later call
                    // on the same day sees hides>0 and returns early.
                    string INSLOG = @"INSERT INTO ZL_TempTable_SaleData_hide_status(thisday,hides,flushs,dels,hidestatus,flushstatus,delstatus) 
						                        VALUES(@thisday,1,0,0,0,0,0) ";
                    // If the connection cannot be opened, nothing has been written yet and the
                    // message goes out through SetOutValue.
                    if(!sql.OpenDB(ref r)){
						SetOutValue(r);
						return false;
					}
                    sql.SqlStr = INSLOG;
                    sql.ExecNonQuerySql(new SqlCeParameter[] { new SqlCeParameter("@thisday", thisday) }, ref r);

                    // Runs the month updates once per chosen day, so days in the same month repeat
                    // the same updates for that month.
                    for (int j = 0; j < hidedays; j++)
                    {
                        string yearmonth = dthided.Rows[j]["yearmonth"].ToString();

                        sql.SqlStr = UPDSALE;
                        sql.ExecNonQuerySql(new SqlCeParameter[] { new SqlCeParameter("@yearmonth", yearmonth) }, ref r);

                        sql.SqlStr = UPDSHOP;
                        sql.ExecNonQuerySql(new SqlCeParameter[] { new SqlCeParameter("@yearmonth", yearmonth) }, ref r);

                        sql.SqlStr = UPDSUPPLIER;
                        sql.ExecNonQuerySql(new SqlCeParameter[] { new SqlCeParameter("@yearmonth", yearmonth) }, ref r);

                        sql.SqlStr = UPDSUPPLIER;
                        sql.ExecNonQuerySql(new SqlCeParameter[] { new SqlCeParameter("@yearmonth", yearmonth) }, ref r);
                    }

                    // hidestatus=1 takes thisday out of the candidate query on later runs.
                    string UPDLOG = @"UPDATE ZL_TempTable_SaleData_hide_status SET hides=1,hidestatus=1 WHERE thisday=@thisday ";
                    sql.SqlStr = UPDLOG;
                    sql.ExecNonQuerySql(new SqlCeParameter[] { new SqlCeParameter("@thisday", thisday) }, ref r);

                    // Removes ticket detail rows that have a matching id and date in the
                    // SalesheetKeyList table of the tmp_st_phx database; the row count from this
                    // delete decides success below.
                    string DELDATA = @"DELETE FROM tmph_st_buy_ticket_detail
                            FROM tmph_st_buy_ticket_detail, tmp_st_phx.dbo.SalesheetKeyList
                            WHERE SalesheetKeyList.phx_outdate = tmph_st_buy_ticket_detail.indate
                            AND SalesheetKeyList.phx_id = tmph_st_buy_ticket_detail.id";
                    sql.SqlStr = DELDATA;
                    int iret=sql.ExecNonQuerySql(null, ref r);
                    sql.CloseDB();

                    // Hiding counts as successful only when this last delete removed at least one
                    // row and no step before it failed. Otherwise the message left in r is
                    // returned to the caller.
                    if (iret >= 1 && string.IsNullOrEmpty(r))
                    {
                        return true;
                    }
                    else
                    {
                        SetOutValue(r);
                        return false;
                    }
                }
                else if (action == "flush")
                {
                    // A flush already recorded for today is skipped and counts as success.
                    if (flushs > 0)
                    {
                        return true;
                    }

                    sqlstr = @"SELECT * FROM (SELECT thisday item_thisday,LEFT(thisday,6) yearmonth,ROW_NUMBER() OVER(ORDER BY thisday ASC) AS rk
                                    FROM ZL_TempTable_SaleData WHERE convert(int,thisday)<=@thisday) AS t LEFT JOIN 
                                    (SELECT thisday hided_thisday FROM ZL_TempTable_SaleData_hide_status WHERE thisday<=@thisday AND hidestatus=1) AS s
                                    ON t.item_thisday=s.hided_thisday  WHERE hided_thisday is null ORDER BY item_thisday ASC ";
                    DataTable dtflush = sql.ExecQuerySqlLocal(sqlstr, new SqlCeParameter[] { new SqlCeParameter("@thisday", thisday) }, ref r);
                    if (dtflush == null || dtflush.Rows.Count == 0)
                    {
                        return true;
                    }
                    // Same truncation as hide, e.g. 10 candidate days at 0.25 gives 2.5, so 2 days
                    // before widening.
                    int flushdays = (int)(dtflush.Rows.Count * per);
                    if (flushdays <= 0)
                    {
                        return true;
                    }

                    string flushyearmonth = dtflush.Rows[flushdays - 1]["yearmonth"].ToString();
                    for (int i = flushdays; i < dtflush.Rows.Count; i++)
                    {
                        if (dtflush.Rows[i]["yearmonth"].ToString() == flushyearmonth)
                        {
                            flushdays++;
                        }
                        else
                        {
                            break;
                        }
                    }
                    if (flushdays > dtflush.Rows.Count)
                    {
                        flushdays = dtflush.Rows.Count;
                    }
                    // Each chosen day queues three updates for its month; ishide=2 still satisfies
                    // the ishide>0 test of the delete branch.
                    for (int j = 0; j < flushdays; j++)
                    {
                        //一个年月只保存一个月完整的数据
                        string yearmonth = dtflush.Rows[j]["yearmonth"].ToString();
                        sqlstr = @" UPDATE ZL_SaleMaster SET ishide=2  WHERE yearmonth=@yearmonth ";
                        sql.AddSQL(sqlstr, new SqlCeParameter[] { new SqlCeParameter("@yearmonth", yearmonth) });

                        sqlstr = @" -------导入到销售汇总头表，保存月度数据
                        UPDATE ZL_SaleShopData
                         SET mymoney=ZL_VIEW_ShopSaleData2.mymoney,cxmoney=ZL_VIEW_ShopSaleData2.cxmoney,contribute=ZL_VIEW_ShopSaleData2.contribute,price=ZL_VIEW_ShopSaleData2.price
                        FROM(SELECT phx_indate,branch_no,shop_no,SUM(mymoney) mymoney,SUM(cxmoney) cxmoney,SUM(contribute) contribute,AVG(price) price
                                 FROM tmpphx_TempTable_SaleData_thisyear WHERE @yearmonth=LEFT(phx_indate,6) GROUP BY branch_no,shop_no,phx_indate
                        ) ZL_VIEW_ShopSaleData2 WHERE ZL_VIEW_ShopSaleData2.branch_no=ZL_SaleShopData.branch_no AND ZL_VIEW_ShopSaleData2.shop_no=ZL_SaleShopData.shop_no ";
                        sql.AddSQL(sqlstr, new SqlCeParameter[] { new SqlCeParameter("@yearmonth", yearmonth) });

                        sqlstr = @"UPDATE ZL_SaleSupplierData
                         SET mymoney=t1.mymoney
                        FROM(SELECT supply_no,LEFT(phx_indate,6) yearmonth,SUM(mymoney) mymoney FROM tmpphx_TempTable_SaleData_thisyear WHERE @yearmonth=LEFT(phx_indate,6) 
                                    GROUP BY supply_no,LEFT(phx_indate,6)
                        ) t1 WHERE t1.supply_no=ZL_SaleSupplierData.supply_no AND t1.yearmonth=ZL_SaleSupplierData.yearmonth ";
                        sql.AddSQL(sqlstr, new SqlCeParameter[] { new SqlCeParameter("@yearmonth", yearmonth) });
                    }

                    //保存日志
                    sqlstr = string.Format(@"UPDATE ZL_TempTable_SaleData_hide_status SET flushs={0},flushstatus=1 WHERE thisday=@thisday ", flushdays);
                    sql.AddSQL(sqlstr, new SqlCeParameter[] { new SqlCeParameter("@thisday", thisday) });

                    // The ishide updates, the total updates and the status update are all run in
                    // the single ExecSQLTran call.
                    bool flushed = sql.ExecSQLTran(ref r);
				    if (!flushed){
						OutParameter = r;
                    }
                    return flushed;
                }
                else//delete
                {
                    // A delete already recorded for today is skipped and counts as success.
                    if (dels > 0)
                    {
                        return true;
                    }

                    // Child rows in ZL_SaleShopData and ZL_SaleSupplierData are deleted before
                    // ZL_SaleMaster because they find their months through the join on
                    // ZL_SaleMaster.ishide. Once the master rows are gone, nothing would match.
                    // deldays is formatted in as an integer. For thisday 20240815 and deldays 3, a
                    // month goes if its year is before 2021, or it comes before 2024-05, three
                    // months before 2024-08. Only hidden or flushed months (ishide>0) are
                    // removed.
                    sqlstr = string.Format(@"DELETE ZL_SaleShopData FROM ZL_SaleShopData INNER JOIN ZL_SaleMaster 
                        ON ZL_SaleShopData.yearmonth=ZL_SaleMaster.yearmonth
                        WHERE  (LEFT(ZL_SaleMaster.yearmonth,4)<LEFT(@thisday,4)-{0}
                            OR (
		                        (CONVERT(int,LEFT(ZL_SaleMaster.yearmonth,4))*12+CONVERT(int,SUBSTRING(ZL_SaleMaster.yearmonth,5,2))<CONVERT(int,LEFT(@thisday,4))*12+CONVERT(int,SUBSTRING(@thisday,5,2))-{0})
  		                          ) ) AND ZL_SaleMaster.ishide>0", deldays);
                    sql.AddSQL(sqlstr, new SqlCeParameter[] { new SqlCeParameter("@thisday", thisday) });

                    sqlstr = string.Format(@"DELETE ZL_SaleSupplierData FROM ZL_SaleSupplierData INNER JOIN ZL_SaleMaster
	                    ON ZL_SaleSupplierData.yearmonth=ZL_SaleMaster.yearmonth
	                    WHERE(LEFT(ZL_SaleMaster.yearmonth,4)<LEFT(@thisday,4)-{0}
	                        OR(
                                    (CONVERT(int,LEFT(ZL_SaleMaster.yearmonth,4))*12+CONVERT(int,SUBSTRING(ZL_SaleMaster.yearmonth,5,2))<CONVERT(int,LEFT(@thisday,4))*12+CONVERT(int,SUBSTRING(@thisday,5,2))-{0})
		                          ) ) AND ZL_SaleMaster.ishide > 0", deldays);
                    sql.AddSQL(sqlstr, new SqlCeParameter[] { new SqlCeParameter("@thisday", thisday) });

                    // Master rows are removed after their shop and supplier rows, which use the
                    // ishide join to find their months.
                    sqlstr = string.Format(@"DELETE FROM ZL_SaleMaster
	                    WHERE(LEFT(yearmonth,4)<LEFT(@thisday,4)-{0}
	                        OR(
                                    (CONVERT(int,LEFT(yearmonth,4))*12+CONVERT(int,SUBSTRING(yearmonth,5,2))<CONVERT(int,LEFT(@thisday,4))*12+CONVERT(int,SUBSTRING(@thisday,5,2))-{0})
		                         )) AND ishide>0", deldays);
                    sql.AddSQL(sqlstr, new SqlCeParameter[] { new SqlCeParameter("@thisday", thisday) });

                    // Bill type data is removed by the same month test but without any ishide
                    // condition, so old months go whether or not they were hidden or flushed.
                    sqlstr = string.Format(@"DELETE FROM ZL_SaleBillTypeData
	                    WHERE(LEFT(yearmonth,4)<LEFT(@thisday,4)-{0}
	                        OR(
                                    (CONVERT(int,LEFT(yearmonth,4))*12+CONVERT(int,SUBSTRING(yearmonth,5,2))<CONVERT(int,LEFT(@thisday,4))*12+CONVERT(int,SUBSTRING(@thisday,5,2))-{0})
		                         ))", deldays);
                    sql.AddSQL(sqlstr, new SqlCeParameter[] { new SqlCeParameter("@thisday", thisday) });

                    // Removes ticket detail rows dated before thisday that have a matching entry
                    // in SalesheetKeyList of the tmp_st_phx database.
                    sqlstr = @"-----------删除华石销售数据---------
                    DELETE tmph_st_buy_ticket_detail FROM tmph_st_buy_ticket_detail
                    INNER JOIN [tmp_st_phx].[dbo].[SalesheetKeyList] ON [SalesheetKeyList].phx_outdate=tmph_st_buy_ticket_detail.indate
					                    AND [SalesheetKeyList].phx_id=tmph_st_buy_ticket_detail.id
                    WHERE tmph_st_buy_ticket_detail.indate<@thisday ";
                    sql.AddSQL(sqlstr, new SqlCeParameter[] { new SqlCeParameter("@thisday", thisday) });

                    // All five deletes are queued and run together in one ExecSQLTran call.
                    bool deleted = sql.ExecSQLTran(ref r);
                    if (!deleted){
						OutParameter = r;
                    }
                    return deleted;
                }
            }
            catch (Exception ex)
            {
                // Exceptions from any branch are reported as text in OutParameter with a false
                // return.
                OutParameter = ex.Message;
                return false;
            }
			finally{
				// Runs after every return in the try, so the connection opened by the hide branch
				// is closed even on early exits.
				sql.CloseDB();
			}
        }
    }



}
