/*
 * Reverses a transfer bill. It copies the bill's detail rows with negated quantities as reversal
 * rows, marks the bill's rows as reversed, records the reversal in Buss_DiaoBoWare, and undoes
 * stock figures for each ware according to that row's transfer type. Red parses the ware list from
 * XML, queues every statement on one SqlDB batch in order, and runs the batch once at the end
 * through ExecSQLTran. Failures come back as false with the reason in OutParameter. EscapeSql
 * guards each value that is pasted into SQL text.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Utility;
using Database;
using SystemConfignamespace;
using SystemDicts;
using System.Data;
using System.Data.SqlServerCe;
namespace LogicLayer
{
    public class DiaoboRed : BussLogicBase
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Red(string billnum, string strXmlWareInfo, string opcode, string outShopCode, string inShopCode,string isall)
        {
            try
            {
                // The XML gives one row per ware. Its WareCode column narrows the reversal, and
                // its other columns drive the stock updates in the loop below. A null table stops
                // here without setting OutParameter.
                DataTable dt = Utility.XMLDataSetConverter.XMLToDataTable(strXmlWareInfo);
                if (dt == null)
                {
                    return false;
                }
            
                SqlDB insql = new SqlDB();
                string safeBillnum = EscapeSql(billnum);
                string sqlhas = string.Format("select 1 from Mps_DiaoBo_Detail where BillNum='{0}' and IsRed=1", safeBillnum);
                // If any detail row of the bill already has IsRed=1, the whole bill is refused. So
                // a bill can be reversed only once, even when an earlier reversal covered only
                // some of its wares.
                if (CommonTool.IsExistRecord(sqlhas, null))
                {
                    OutParameter = string.Format("该单据为红冲单据", billnum);
                    Utility.Log.Error("红冲单据", OutParameter);
                    return false;
                }
                string strware = "";
                // Builds a list with a leading comma: wares A and B give ",'A','B'", which the
                // next step turns into " AND WareCode in ('A','B')".
                foreach (DataRow row in dt.Rows)
                {
                    strware += string.Format(",'{0}'", EscapeSql(Convert.ToString(row["WareCode"])));
                }
                // With an empty table strware stays empty, so the filter below covers every detail
                // row of the bill.
                if (!string.IsNullOrEmpty(strware) && strware.Length > 1)
                {
                    string warecode = strware.Substring(1);
                    strware = string.Format(" AND WareCode in ({0})", warecode);
                }
                string sqlwhere =  string.Format("Billnum='{0}' {1}", safeBillnum, strware);
                // Copies each matching original (IsRed=0) row as a new row with IsRed=1. Only the
                // quantity is negated; all prices are copied unchanged.
                string sql = string.Format("INSERT INTO Mps_DiaoBo_Detail(BillNum, WareCode, OldPrice1, Quantity, NewPrice1, OldPrice2, NewPrice2, OldPrice3, NewPrice3, OldPrice, NewPrice, OldPrice10, NewPrice10, OldPrice12, NewPrice12, IsRed) select BillNum, WareCode, OldPrice1, -deta.Quantity, deta.NewPrice1, OldPrice2, deta.NewPrice2, OldPrice3, deta.NewPrice3, OldPrice, deta.NewPrice, OldPrice10, deta.NewPrice10, OldPrice12, deta.NewPrice12, 1 from Mps_DiaoBo_Detail deta where {1} and IsRed=0 ", EscapeSql(opcode), sqlwhere, 2);
                insql.AddSQL(sql, null);
                // This UPDATE is queued after the INSERT on purpose. The INSERT selects IsRed=0
                // rows, so marking them first would leave nothing to copy. The UPDATE then flags
                // the originals as well as the new copies.
                string sqlmemo = string.Format("UPDATE Mps_DiaoBo_Detail SET IsRed=1 where {0}", sqlwhere);
                insql.AddSQL(sqlmemo, null);

                // A null isall makes Equals throw, and the catch turns that into false with the
                // exception message. A whole-bill reversal records one row with UserId '0' and no
                // WareCode.
                if (isall.Equals("true"))
                {
                   sqlmemo = string.Format("INSERT INTO Buss_DiaoBoWare (BillId,UserId) VALUES('{0}','0')", safeBillnum);
                   insql.AddSQL(sqlmemo, null);
                }
                else
                {
                   
                    string sqldiaobo = string.Format("select WareCode from mps_diaobo_detail where {0}", sqlwhere);
                    SqlDB wareDbList = new SqlDB();
                    string strError="";
                    // This query runs at once, outside the batch, so it sees the detail rows as
                    // they stand before the reversal is applied.
                    DataTable dtCustom = wareDbList.ExecQuerySqlLocal(sqldiaobo, null, ref strError);
                    if (dtCustom != null && dtCustom.Rows.Count > 0)
                    {
                        // Only the first returned ware is recorded, with opcode as the user.
                        sqlmemo = string.Format("INSERT INTO Buss_DiaoBoWare (BillId,WareCode,UserId) VALUES('{0}','{1}','{2}')", safeBillnum, EscapeSql(Convert.ToString(dtCustom.Rows[0]["WareCode"])), EscapeSql(opcode));//插入红冲的商品，用户信息
                        insql.AddSQL(sqlmemo, null);
                    }
                }
                // Each ware row queues stock corrections chosen by DiaoboType. Types other than 1,
                // 2 and 3 queue nothing.
                foreach (DataRow row in dt.Rows)
                {
                    #region 判断库存
                    int iscnNumSync = StringConvert.str2int8(row["CNNumSyn"].ToString());
                    int isupservice = StringConvert.str2int8(row["IsUpService"].ToString());
                    int diaobotype = StringConvert.str2int8(row["DiaoboType"].ToString());
                    int typeid = StringConvert.str2int32(row["OpCode"].ToString());
                    string warecode = row["WareCode"].ToString();
                    string currShopcode = row["CurrYYCode"].ToString();
                    string prevShopcode = row["PrevYYCode"].ToString();
                    // A column missing from the XML throws here, and the catch below handles it.
                    double  quantity = StringConvert.str2double( row["Quantity"].ToString());
                  
                    if (diaobotype == 2)
                    {
                        // Type 2 works on the hour bill. It raises OutQuantity on the open
                        // (Status=0) row for the current shop and lowers Quantity for the previous
                        // shop, both for the current calendar year. The SqlCe parameters are
                        // listed in the same order as the ? placeholders.
                        string sqlhour = "update MPS_QCHourBill set OutQuantity=OutQuantity+? where WareCode=? and Status=0 and shopcode=? and theyear=?";
                        SqlCeParameter[] paramhour = new SqlCeParameter[] { new SqlCeParameter("Quantity", quantity), new SqlCeParameter("WareCode", warecode), new SqlCeParameter("ShopCode", currShopcode), new SqlCeParameter("TheYear", DateTime.Now.Year) };
                        insql.AddSQL(sqlhour, paramhour);

                        string sqlinhour = "update MPS_QCHourBill set Quantity=Quantity-? where WareCode=? and shopcode=? and theyear=?";
                        SqlCeParameter[] paraminhour = new SqlCeParameter[] { new SqlCeParameter("Quantity", quantity), new SqlCeParameter("WareCode", warecode), new SqlCeParameter("ShopCode", prevShopcode), new SqlCeParameter("TheYear", DateTime.Now.Year) };
                        insql.AddSQL(sqlinhour, paraminhour);
                    }

                    else if (diaobotype == 3)
                    {

                        // Type 3 does the same on the central bill, matched by ware only, with no
                        // shop or year filter.
                        string sqlcn = "update MPS_QCCentralBill set OutQuantity=OutQuantity+? where WareCode=?  and Status=0";
                        SqlCeParameter[] paramcn = new SqlCeParameter[] { new SqlCeParameter("Quantity", quantity), new SqlCeParameter("WareCode", warecode) };
                        insql.AddSQL(sqlcn, paramcn);

                        string sqlincn = "update MPS_QCCentralBill set Quantity=Quantity-? where WareCode=?";
                        SqlCeParameter[] paramincn = new SqlCeParameter[] { new SqlCeParameter("Quantity", quantity), new SqlCeParameter("WareCode", warecode) };
                        insql.AddSQL(sqlincn, paramincn);
                    }

                    else if (diaobotype == 1)
                    {
                        // When CNNumSyn is 0 and IsUpService is 1, two rows change. The central
                        // bill row with status 100 loses the quantity from both Quantity and
                        // OutQuantity. The previous shop's open bill row loses it from OutQuantity
                        // and is set to status 100.
                        if (iscnNumSync == 0 && isupservice == 1)
                        {
                            string sqlinshop = "update MPS_QCCentralBill set Quantity=Quantity-?,OutQuantity=OutQuantity-? where WareCode=? and theyear=? and status=100";
                            SqlCeParameter[] paraminshop = new SqlCeParameter[] { new SqlCeParameter("Quantity", quantity), new SqlCeParameter("OutQuantity", quantity), new SqlCeParameter("WareCode", warecode), new SqlCeParameter("TheYear", DateTime.Now.Year) };
                            insql.AddSQL(sqlinshop, paraminshop);

                            string sqloutshop = "update MPS_QCBill Set OutQuantity=OutQuantity-?, Status=100 where WareCode=? and ShopCode=? and status=0;";
                            SqlCeParameter[] paramoutshop = new SqlCeParameter[] { new SqlCeParameter("Quantity", quantity), new SqlCeParameter("WareCode", warecode), new SqlCeParameter("ShopCode", prevShopcode) };
                            insql.AddSQL(sqloutshop, paramoutshop);

                        }
                        else
                        {
                            // Otherwise the open bill row of the outShopCode argument, not a shop
                            // from the XML row, loses the quantity and is set to status 100.
                            string sqlinshop = "update MPS_QCBill Set Quantity=Quantity-?,Status=100 where WareCode=? and ShopCode=? and status=0";
                            SqlCeParameter[] paraminshop = new SqlCeParameter[] { new SqlCeParameter("Quantity", quantity), new SqlCeParameter("WareCode", warecode), new SqlCeParameter("shopcode", outShopCode) };
                            insql.AddSQL(sqlinshop, paraminshop);
                        }

                        string sqlcn = "";
                        // On a unit configured as head office, the central bill row for the
                        // current year gets the quantity added to both columns, in the same batch.
                        if (SystemConfig.unittype == "总部")
                        {
                            //处理总部 //
                            sqlcn = "update MPS_QCCentralBill set Quantity=Quantity+?,OutQuantity=OutQuantity+? where WareCode=? and theyear=? and status=100";
                            SqlCeParameter[] paramcn = new SqlCeParameter[] { new SqlCeParameter("Quantity", quantity), new SqlCeParameter("OutQuantity", quantity), new SqlCeParameter("WareCode", warecode), new SqlCeParameter("TheYear", DateTime.Now.Year) };
                            insql.AddSQL(sqlcn, paramcn);
                        }
                    }
                    #endregion
        
                 
                }
                string sqlError = "";
                // Every queued statement runs here in the order it was added. Before this call, no
                // data has changed.
                bool bret = insql.ExecSQLTran(ref sqlError);
                if (!bret)
                {
                    OutParameter = sqlError;
                }
                return bret;
            }
            catch(Exception erro)
            {
                // Any exception, including parse and column errors, ends as false with its message
                // in OutParameter.
                OutParameter = erro.Message;
                return false; 
            }
        }

        /// <summary>
        /// Doubles single quotes so a value stays inside a quoted SQL literal, e.g. O'Neil becomes
        /// O''Neil. A null value stays null.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
