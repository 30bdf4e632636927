/*
 * Imports a warehouse-in bill into local SQL CE tables and offers lookups on bill, ware-code and
 * barcode tables. The bill arrives as a delimited header string plus an XML detail table. Import
 * parses and checks both inputs, then opens a SqlDB and queues delete, insert and per-row
 * statements with AddSQL. It runs the whole queue through ExecSQLTran. UpdateWareInDtlLBatchNum
 * gets that same SqlDB by reference, so its statements join the queue. Each lookup builds a
 * parameterized SELECT, runs it on its own SqlDB and returns the result text through OutParameter
 * next to its bool.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using System.Runtime.CompilerServices;

#region using 自定义
using Database;
using Utility;
#endregion

namespace LogicLayer
{
	public partial class WareInInfo : BussLogicBase
	{
		/// <summary>
		/// 完成入库单及入库明细表数据的导入功能
		/// </summary>
		/// <param name="strWareInHeaderInfo">入库单数据</param>
		/// <param name="strXmlWareInDetailInfo">入库明细表数据</param>
        [MethodImpl(MethodImplOptions.NoInlining)] public bool Import(string strWareInHeaderInfo, string strXmlWareInDetailInfo)
		{
            bool bResult = false;
			Database.SqlDB sqlDB = new Database.SqlDB();
            string[] array = null;
            DataTable dtDetail;
            string strWareInType;
            string strSourceBillNum;
            string strSourceBillNo;
            string strErrorInfo = null;
			try
			{
                // ParseStringParam_sx splits the header into fields. A null result or fewer than
                // 15 fields stops the import, with the raw header appended to Catalogue.WangWei in
                // OutParameter.
                array = Utility.StringDealer.ParseStringParam_sx(strWareInHeaderInfo);
                if ((array == null) || (array.Length < 15))
                {
                    OutParameter = Catalogue.WangWei + strWareInHeaderInfo;
                    return false;
                }

                // The detail XML becomes a DataTable. A null table or one with no rows stops the
                // import, because every later step works row by row.
                dtDetail = Utility.XMLDataSetConverter.XMLToDataTable(strXmlWareInDetailInfo);
                if ((dtDetail == null) || (dtDetail.Rows.Count == 0))
                {
                    OutParameter = Catalogue.LiJuan + strXmlWareInDetailInfo;
                    return false;
                }

                // Field 0 is stored as an int in fbJBJbZwOG, which goes into the header insert
                // below. The same field, as text, later picks the per-row branch.
                fbJBJbZwOG = Utility.StringConvert.str2int32(array[0]);
                strSourceBillNo = array[15];  // 工单号
                strSourceBillNum = array[7]; //入库编号
                strWareInType = array[14];  //入库类型
                // OutParameter holds the field-14 value from this point. Later paths overwrite it
                // with an error text or set the same value again.
                OutParameter = strWareInType;
                // An empty field 5 falls back to field 14, so the header insert never receives an
                // empty value in that position.
                if (array[5].Length == 0) //原始入库类型
                {
                    array[5] = strWareInType;
                }

                string strInfo = "";
                // The remark in field 6 may arrive Base64-encoded. It is decoded only when
                // IsBase64 accepts it; otherwise the text is used as it stands.
                if (Utility.Base64Code.IsBase64(array[6]))
                {
                    strInfo = Utility.Base64Code.Base64Decode(array[6]);  //备注
                }
                else
                {
                    strInfo = array[6]; //备注
                }

                string strMasterID = "";
                // Field 18 supplies the master ID only when the header has at least 19 fields. If
                // it is absent or empty, a new GUID string is used, in the 36-character hyphenated
                // form.
                if (array.Length >= 19)
                {
                    strMasterID = array[18];
                }
                if (string.IsNullOrEmpty(strMasterID))
                {
                    Guid guid = Guid.NewGuid();
                    strMasterID = guid.ToString();
                }

                // The connection opens before any statement is queued. On failure the error text
                // is appended to Catalogue.PeiDeCun and nothing is queued or run.
                bResult = sqlDB.OpenDB(ref strErrorInfo);
                if (bResult == false)
                {
                    OutParameter = Catalogue.PeiDeCun + strErrorInfo;
                    return false;
                }

                //以后入库明细表(Sc_WareInDtl_B)和入库表(Sc_WareIn_B) 数据 插入数据库

                string strSMBillNum;
                // Field 1 goes into the header insert and is passed to every ProductTask_BUpdateDB
                // call below.
                strSMBillNum = array[1];
                /**
                 *删除入库明细表和入库表
                 * 
                 **/
                string strSQL;
                // The two deletes are queued ahead of the inserts, so in the batch they clear
                // earlier rows first. Detail rows are removed before header rows. Both deletes
                // match WareinID or BillNum against the field-14 value.
                strSQL = "DELETE FROM Sc_WareInDtl_B WHERE WareinID = @WareinID OR BillNum = @BillNum";
                sqlDB.AddSQL(strSQL, new SqlCeParameter[] { new SqlCeParameter("@WareinID", strWareInType), new SqlCeParameter("@BillNum", strWareInType) });
                strSQL = "DELETE FROM Sc_WareIn_B WHERE WareinID = @WareinID OR BillNum = @BillNum";
                sqlDB.AddSQL(strSQL, new SqlCeParameter[] { new SqlCeParameter("@WareinID", strWareInType), new SqlCeParameter("@BillNum", strWareInType) });

                // The header insert is built with string.Format on the Catalogue.HuoBa template
                // rather than with parameters, so each text value passes through EscapeSqlText.
                // Numeric fields go through str2double. The order is not the field order:
                // placeholder {2} receives field 10 and {3} receives field 9.
                strSQL = string.Format(Catalogue.HuoBa,
                    EscapeSqlText(strWareInType), EscapeSqlText(strSMBillNum),
                    Utility.StringConvert.str2double(array[10]),
                    Utility.StringConvert.str2double(array[9]),
                    Utility.StringConvert.str2double(array[11]),
                    Utility.StringConvert.str2double(array[12]),
                    EscapeSqlText(array[3]),
                    EscapeSqlText(array[2]),
                    EscapeSqlText(strInfo),
                    EscapeSqlText(array[4]), EscapeSqlText(array[5]), EscapeSqlText(strSourceBillNum),
                    fbJBJbZwOG,
                    EscapeSqlText(strSourceBillNo), EscapeSqlText(strMasterID));
                // Null parameters are passed because the values are already part of the statement
                // text.
                sqlDB.AddSQL(strSQL, null);

                string strWareInADate;
                strWareInADate = Catalogue.JiTianDu;
                // Field 17 is read only when the header has at least 18 fields. When it equals
                // Catalogue.YiTianDu, batch-number updates keyed by field 1 are queued for each
                // detail row.
                if (array.Length >= 18)
                {
                    strWareInADate = array[17];
                    if (strWareInADate.Equals(Catalogue.YiTianDu))
                    {
                        string strWareMoveBillnum;
                        strWareMoveBillnum = array[1];
                        UpdateWareInDtlLBatchNum(ref sqlDB, dtDetail, strWareMoveBillnum);
                    }
                 }

                 string strWareType;   // 入库类型
                 // The text of field 0 selects one of five per-row insert helpers. Each is paired
                 // with ProductTask_BUpdateDB for every detail row. If field 0 matches no branch,
                 // only the deletes and the header insert are queued and run.
                 strWareType = array[0];
                if (strWareType == Catalogue.JiTianDu) //生产
				{
                    for (int i = 0; i < dtDetail.Rows.Count; i++)
                    {
                        WareInDtl_BInsertDB(ref sqlDB, array, dtDetail.Rows[i]);
                        ProductTask_BUpdateDB(ref sqlDB, strWareInType, strSourceBillNum, dtDetail.Rows[i], strSMBillNum);
                    }
				}
                else if (strWareType == Catalogue.YiTianDu) //采购入库
                {
                    for (int i = 0; i < dtDetail.Rows.Count; i++)
                    {
                        Wrio_billInsertDB(ref sqlDB, array, dtDetail.Rows[i]);
                        ProductTask_BUpdateDB(ref sqlDB, strWareInType, strSourceBillNum, dtDetail.Rows[i], strSMBillNum);
                    }
                }
                else if (strWareType == FunctionList.CangKu.代工入库)
                {
                    for (int i = 0; i < dtDetail.Rows.Count; i++)
                    {
                        Wrio_BillInsertDBDg(ref sqlDB, array, dtDetail.Rows[i]);
                        ProductTask_BUpdateDB(ref sqlDB, strWareInType, strSourceBillNum, dtDetail.Rows[i], strSMBillNum);
                    }
                }
                else if (strWareType == Catalogue.BuYou)
                {
                    for (int i = 0; i < dtDetail.Rows.Count; i++)
                    {
                        WrioBillInsertDBKll_in(ref sqlDB, array, dtDetail.Rows[i]);
                        ProductTask_BUpdateDB(ref sqlDB, strWareInType, strSourceBillNum, dtDetail.Rows[i], strSMBillNum);
                    }
                }
                else if (strWareType == Catalogue.XinXi)
                {
                    for (int i = 0; i < dtDetail.Rows.Count; i++)
                    {
                        WareInDtl_BInsertDbhgwg(ref sqlDB, array, dtDetail.Rows[i]);
                        ProductTask_BUpdateDB(ref sqlDB, strWareInType, strSourceBillNum, dtDetail.Rows[i], strSMBillNum);
                    }
                }
				
              
              sqlDB.CloseDB();
			  string strErrorInfo2 = "";
              // ExecSQLTran runs everything queued on sqlDB as one call. On failure its error text
              // is placed in OutParameter; on success, the field-14 value.
              bResult = sqlDB.ExecSQLTran(ref strErrorInfo2);
                if (!bResult)
                {
                    OutParameter = strErrorInfo2;
                }
                else
                {
                    OutParameter = strWareInType;
                }

                // If the error text contains Catalogue.HuiChe, true is returned even when
                // ExecSQLTran reported failure. In that case OutParameter still holds the error
                // text.
                if (strErrorInfo2.Contains(Catalogue.HuiChe))
                    return true;
                return bResult;
			}
			catch (Exception ex)
			{
                // Any exception becomes false with its message in OutParameter. The finally block
                // closes the connection on every path, including the early returns inside the try.
                OutParameter = ex.Message;
				bResult = false ;
			}
			finally
			{
				sqlDB.CloseDB();
			}

			return bResult;
		}

        /// <summary>
        /// Executes nothing itself: it adds one UPDATE per detail row to the caller's queue, and
        /// Import's ExecSQLTran runs them. Each statement sets BatchNum from that row's
        /// Catalogue.WuLiaoBianMaText column. Every statement filters on the same strBillNum, so
        /// three detail rows yield three updates of the same Sc_WareInDtl_L rows.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] private void UpdateWareInDtlLBatchNum(ref Database.SqlDB sqlDB, DataTable dt, string strBillNum)
        {
            string strSQL;
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                strSQL = "UPDATE Sc_WareInDtl_L SET BatchNum = @BatchNum WHERE BillNum = @BillNum";
                SqlCeParameter[] editSqlParms =
                {
                    new SqlCeParameter("@BatchNum", dt.Rows[i][Catalogue.WuLiaoBianMaText].ToString()),
                    new SqlCeParameter("@BillNum", strBillNum),
                };
                sqlDB.AddSQL(strSQL, editSqlParms);
            }
        }

		/// <summary>
		/// 根据单号检索内码_GUID值
		/// </summary>
		/// <param name="billnum"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetGuidByBillnum(string billnum)
        {
            try
            {
                // A null or empty bill number returns false with Catalogue.KongKong in
                // OutParameter, and no query is sent. Otherwise all columns of matching
                // Sc_WareIn_B rows come back in OutParameter. Their format follows the bXmlFormat
                // and bWithSchema fields. The parameter name comes from Catalogue.BianMa, not from
                // the literal in the SQL text.
                if (!string.IsNullOrEmpty(billnum))
                {
                    string strXmlBack = "";
                    //添加条件
                    string strSql = "SELECT * FROM Sc_WareIn_B WHERE BillNum = @BillNum";
                    SqlCeParameter[] editSqlParms =
                    {
                        new SqlCeParameter(Catalogue.BianMa,billnum),
                    };

                    SqlDB sqlDB = new SqlDB();

                    bool bResult = sqlDB.ExecQuerySql(strSql, editSqlParms, ref strXmlBack, bXmlFormat, bWithSchema);
                    OutParameter = strXmlBack;
                    return bResult;
                }
                else
                {
                    OutParameter = Catalogue.KongKong;
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are only written to the console, so OutParameter keeps whatever it
                // held before the call.
                System.Console.WriteLine(Catalogue.judge + ex.Message);
                return false;

            }
        }




        /// <summary>
        /// 根据单号检索单据信息
        /// </summary>
        /// <param name="billnum"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetShopcodeByBillnum(string billnum)
        {
            // Runs the same lookup against mes.Wrio_Bill, but without the empty-input check, so an
            // empty bill number is still sent as a query.
            try{
                    string strXmlBack = "";
                    //添加条件
                string strSql = "SELECT * FROM mes.Wrio_Bill WHERE BillNum = @BillNum";
                    SqlCeParameter[] editSqlParms =
                    {
                        new SqlCeParameter(Catalogue.BianMa,billnum),
                    };
                SqlDB sqlDB = new SqlDB();
                bool bResult = sqlDB.ExecQuerySql(strSql, editSqlParms, ref strXmlBack, bXmlFormat, bWithSchema);
                OutParameter = strXmlBack;
                return bResult;
                
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(Catalogue.judge + ex.Message);
                return false;

            }
        }


        /// <summary>
        /// 判断单号是否存在
        /// </summary>
        /// <param name="billnum"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsExistBillnum(string billnum)
        {
            try
            {
                {
                    string strXmlBack = "";
                    //添加条件
                    string strSql = "SELECT * FROM Sc_WareIn_B WHERE BillNum = @BillNum";
                    SqlCeParameter[] editSqlParms =
                    {
                        new SqlCeParameter(Catalogue.BianMa,billnum),
                    };

                    SqlDB sqlDB = new SqlDB();
                    
                    // The returned bool is ExecQuerySql's own result, not a count of matches. A
                    // caller that needs to know whether the bill exists must inspect the rows
                    // returned in OutParameter.
                    bool bResult = sqlDB.ExecQuerySql(strSql, editSqlParms, ref strXmlBack, bXmlFormat, bWithSchema);
                    OutParameter = strXmlBack;
                    return bResult;
                }
            }
            catch (Exception ex)
            {
                // Unlike the two lookups above, this method reports the exception message through
                // OutParameter.
                OutParameter = ex.Message;
                return false;

            }
        }


        /// <summary>
        /// 判断是否存在物料编码
        /// </summary>
        /// <param name="warecode"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsExistWarecode(string warecode)
        {
            try
            {
                {
                    string strXmlBack = "";
                    //添加条件
                    string strSql = "SELECT WareCode FROM Svr.Sys_Ware WHERE WareCode = @WareCode";
                    SqlCeParameter[] editSqlParms =
                    {
                        new SqlCeParameter(FunctionList.CangKu.物料编码,warecode),
                    };

                    SqlDB sqlDB = new SqlDB();
                    // Queries Svr.Sys_Ware for the code. The bool and OutParameter work as in
                    // IsExistBillnum.
                    bool bResult = sqlDB.ExecQuerySql(strSql, editSqlParms, ref strXmlBack, bXmlFormat, bWithSchema);
                    OutParameter = strXmlBack;
                    return bResult;
                }
            }
            catch (Exception)
            {
                // Exceptions are swallowed, and OutParameter is left unchanged.
                return false;
            }
        }




        /// <summary>
        /// 根据已经存在的条码，返回批次类型和批次号，防止调拨时出现错误
        /// </summary>
        /// <param name="strXmlWareInDetailInfo"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsAlreadyExistWare(string strXmlWareInDetailInfo)
        {
            // One connection stays open for the whole loop, and the finally block closes it on
            // every return.
            Database.SqlDB sqlDB = new Database.SqlDB();
            try
            {
                 
                {
                    bool bResult;
                    DataTable dtDetail;
                    string strErrorInfo = null;
                    bResult = false;
                    dtDetail = Utility.XMLDataSetConverter.XMLToDataTable(strXmlWareInDetailInfo);

                    if ((dtDetail == null) || (dtDetail.Rows.Count == 0))
                    {
                        OutParameter = Catalogue.LiJuan + strXmlWareInDetailInfo;
                        return false;
                    }

                    bResult = sqlDB.OpenDB(ref strErrorInfo);
                    if (bResult == false)
                    {
                        OutParameter = Catalogue.PeiDeCun + strErrorInfo;
                        return false;
                    }
                    // Each detail row's Catalogue.WuLiaoBianMaText value is bound to the
                    // Catalogue.HuoBaDb query and run with ExecQuerySqlLocalLong.
                    string strSQL = Catalogue.HuoBaDb;

                    DataTable dt = null;
                    for (int i = 0; i < dtDetail.Rows.Count; i++)
                    {
                        SqlCeParameter[] editSqlParms =
                        {
                         new SqlCeParameter(FunctionList.CangKu.物料编码,dtDetail.Rows[i][Catalogue.WuLiaoBianMaText]),
                            };
                        dt = sqlDB.ExecQuerySqlLocalLong(strSQL, editSqlParms, ref strErrorInfo);
                        // The first row with a hit ends the search with true. OutParameter then
                        // reports the zero-based row index plus the hit's type and batch columns,
                        // so a hit on the third detail row reports index 2.
                        if ((dt != null) && (dt.Rows.Count != 0))
                        {
                            OutParameter = Catalogue.IndexText + i.ToString() + Catalogue.Posa + dt.Rows[0][Catalogue.LeiXingText] + Catalogue.SplitComma + Catalogue.PiCi + dt.Rows[0][Catalogue.PiCiHaoText];
                            return true;
                        }
                    }
                }
                // Reaching here means no detail row matched. The method returns false and leaves
                // OutParameter as it was before the call.
                return false;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                sqlDB.CloseDB();
            }

        }






        /// <summary>
        /// nPallet stays -1 unless a matching Wm_Barcode_S row is found. In that case the first
        /// row's Catalogue.LeiXingText column is parsed with str2int16 and true is returned. The
        /// caller's open connection is reused, and this method never closes it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] private bool LoadPriceInfo(ref SqlDB sqlDB, string strBarcode, string strWarecode, out short nPallet)
        {
            nPallet = -1;
            string strErrorInfo = "";
            try
            {
                string strSQL = "SELECT Pallet FROM Wm_Barcode_S WHERE Barcode = @Barcode AND WareCode = @WareCode";
                SqlCeParameter[] editSqlParms =
                {
                    new SqlCeParameter(FunctionList.CangKu.物料编码,strWarecode),
                    new SqlCeParameter(FunctionList.CangKu.条码,strBarcode),
                };
                DataTable dt = sqlDB.ExecQuerySqlLocal(strSQL, editSqlParms, ref strErrorInfo);
                if ((dt != null) && (dt.Rows.Count > 0))
                {
                    nPallet = Utility.StringConvert.str2int16(dt.Rows[0][Catalogue.LeiXingText].ToString());
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are written to the console and passed to SetOutValue, and false is
                // returned.
                System.Console.WriteLine(Catalogue.judge + ex.Message);
                SetOutValue(ex.Message);
                return false;
            }
        }

	}
}
