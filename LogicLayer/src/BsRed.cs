/*
 * Processes a sales return for one bill. Red first stops if IsQueryBefore finds the bill. It then
 * runs a ware-status statement covering either the whole bill or every ware except the listed
 * barcodes, and queues one backup-transaction insert per returned row with a signed amount and
 * gold weight. Next it queues the account-bill and backup inserts plus either bill removal or a
 * red-account entry on the same SqlDB, and runs them together with ExecSQLTran. Any failure or
 * exception leaves a message in OutParameter and returns false.
 */
using System;
using Utility;
using Database;
using SystemConfignamespace;
using SystemDicts;
using System.Data.SqlServerCe;
using System.Data;

namespace LogicLayer
{
    /// <summary>
    /// 销售退货
    /// </summary>
    public class BsRed : BussLogicBase
    {
        /// <summary>
        /// 销售退货
        /// </summary>
        /// <param name="billnum">退货单号</param>
        /// <param name="wares">退货商品</param>
        /// <param name="opcode">操作员</param>
        /// <param name="shopcode">店铺号</param>
        /// <param name="isall">是否整单退货标示(Y:整单退货)</param>
        /// <returns></returns>
        public bool Red(string billnum, string wares, string opcode, string shopcode, string isall)
        {
            // An exception at any step is caught below and becomes OutParameter with a false
            // result; in that case ExecSQLTran is never reached.
            try
            {
                SqlDB sqldb = new SqlDB();

                //首先判断该退货单是否已经被退货（可去除，减少与数据库交互）
                string strSql = String.Format(sqlQuery.IsQueryBefore, SqlEscape(billnum));
                // If a record exists, the method logs a message naming the bill number and returns
                // false before anything is queued.
                if (CommonTool.IsExistRecord(strSql, null))
                {
                    OutParameter = String.Format("退货单号:{0}已退过货！", billnum);
                    Log.Error("BsRed.cs-Red", OutParameter);
                    return false;
                }

                string strUpdateWare = "";
                string strCondition = "";

                // The partial branch is taken only when isall is exactly "N" and wares is
                // non-empty. Every other combination takes the whole-bill branch.
                if (isall == "N" && !string.IsNullOrEmpty(wares))//部分退货
                {
                    // wares holds '#'-separated barcodes, and each one adds an inequality test on
                    // b.Barcode.
                    string[] strArrWares = wares.Split('#');
                    //构建QA单退货商品条件
                    foreach (string strWare4QA in strArrWares)
                    {
                        strCondition += String.Format(" and b.Barcode!='{0}' ", SqlEscape(strWare4QA));
                    }
                    if (!string.IsNullOrEmpty(strCondition))
                    {
                        // Substring(5) removes the first five-character " and " so the tests can
                        // be wrapped in parentheses. For example, wares "A#B" yields " and
                        // (b.Barcode!='A'  and b.Barcode!='B' ) ".
                        strCondition = strCondition.Substring(5);
                        strCondition = String.Format(" and ({0}) ", strCondition);
                    }

                    // strCondition is reused later by the red-ware, account-ware and red-account
                    // statements, so all of them cover the same set of wares.
                    strUpdateWare = String.Format(sqlCommon.UpdateWareStatus4QA, SqlEscape(billnum), strCondition);
                }
                else//整单退货
                {
                    strUpdateWare = String.Format(sqlCommon.UpdateWareStatus4All, SqlEscape(billnum));
                }

                //在退货备份表插入销售销售单商品信息
                string strOutParameter = "";
                // The status statement runs immediately through ExecQuerySqlLocal rather than
                // through the AddSQL queue. Its returned rows drive the per-ware inserts.
                DataTable dtBackWareTrans = sqldb.ExecQuerySqlLocal(strUpdateWare, null, ref strOutParameter);
                if (dtBackWareTrans != null && dtBackWareTrans.Rows.Count > 0)
                {
                    foreach (DataRow drWare in dtBackWareTrans.Rows)
                    {
                        Int32 nAmount = StringConvert.str2int32(drWare["Amount"].ToString());
                        double dGoldWeight = StringConvert.str2double2(drWare["GoldWeight"].ToString());
                        Int32 nStoneCode = StringConvert.str2int8(drWare["StoneCode"].ToString());
                        Int32 nClassCode = StringConvert.str2int8(drWare["ClassCode"].ToString());
                        Int32 nGoldCode = StringConvert.str2int8(drWare["GoldCode"].ToString());

                        Int32 nIsExpForPor = StringConvert.str2int8(drWare["IsExpForPor"].ToString()); //是否进入退货过账表

                        // Rows whose Flag is "N" keep a positive amount and gold weight. Any other
                        // flag negates both, so Amount 2 and GoldWeight 3.5 become -2 and -3.5.
                        if (drWare["Flag"].ToString() == "N")
                        {
                            nAmount = nAmount;
                            dGoldWeight = 0 + dGoldWeight;
                        }
                        else
                        {
                            nAmount = -nAmount;
                            dGoldWeight = 0 - dGoldWeight;
                        }

                        // An IsExpForPor value of 0 selects the price-difference insert. Any other
                        // value selects BackWareTrans.
                        if (nIsExpForPor == 0)   //不进入退货过账表
                        {
                            strSql = sqlupload.BackWareTrans_pricediff;
                        }
                        else
                        {
                            strSql = sqlupload.BackWareTrans;
                        }
                        SqlCeParameter[] parameters = new SqlCeParameter[]{
                                new SqlCeParameter("@Amount",nAmount),
                                new SqlCeParameter("@GoldWeight",dGoldWeight),
                                new SqlCeParameter("@BarCode",drWare["Barcode"]),
                                new SqlCeParameter("@BillNum",drWare["BillNum"])
                            };
                        sqldb.AddSQL(strSql, parameters);
                    }
                }

                // Both subqueries use the same bill number and ware condition. strAccountWares
                // feeds the account-bill insert, which is given code 4. strBackWares feeds the
                // backup-table insert and the partial-return sum query.
                string strBackWares = String.Format(sqlCommon.GetRedWares, SqlEscape(billnum), strCondition);
                string strAccountWares = String.Format(sqlCommon.GetRedAccountWares, SqlEscape(billnum), strCondition);

                //增加上传表
                strSql = String.Format(sqlupload.addToAccountBill, SqlEscape(opcode), strAccountWares, 4);
                sqldb.AddSQL(strSql, null);

                strSql = String.Format(sqlupload.addToBillWareInfoBack, strBackWares);
                sqldb.AddSQL(strSql, null);

                // A whole return queues delBill with code 3. Otherwise an addRedAccount statement
                // is queued, stamped with the current time and carrying the ware condition.
                if (isall.Equals("Y"))
                {
                    strSql = String.Format(sqlupload.delBill, SqlEscape(billnum), 3);
                }
                else
                {
                    strSql = String.Format(sqlupload.addRedAccount, new object[]{
                        DateTime.Now.ToString(sqlupload.RedAccountTimeFormat),
                        SqlEscape(opcode),
                        SqlEscape(shopcode),
                        SqlEscape(billnum),
                        3,
                        strCondition,
                        Account_bill_type.应付减少,
                        sqlupload.RedAccountFlag,
                        AccountItem.应付款合计,
                        sqlupload.RedAccountRemark
                    });
                }
                sqldb.AddSQL(strSql, null);

                if (isall.Equals("Y"))
                {
                    strSql = String.Format(sqlupload.deleteBillWareInfo, SqlEscape(billnum));
                    sqldb.AddSQL(strSql, null);
                }
                else
                {
                    // For a partial return, the summed amount, gold weight, shop code and fee of
                    // the returned wares are read now through a separate SqlDB, before the batch
                    // runs. If the sum query returns no rows, delwabik_partRepoint is not queued.
                    string strQuerySql = String.Format(sqlupload.getRedWareSum, strBackWares);
                    string strQueryOut = null;
                    SqlDB sqldb1 = new SqlDB();
                    DataTable dtbl = sqldb1.ExecQuerySqlLocal(strQuerySql, null, ref strQueryOut);
                    if (dtbl != null && dtbl.Rows.Count > 0)
                    {
                        strSql = string.Format(sqlupload.delwabik_partRepoint, new object[]{
                            SqlEscape(billnum),
                            dtbl.Rows[0]["Amount"],
                            dtbl.Rows[0]["GoldWeight"],
                            dtbl.Rows[0]["ShopCode"],
                            dtbl.Rows[0]["Fee"]
                        });
                        sqldb.AddSQL(strSql, null);
                    }
                }

                // All queued statements run together here. OutParameter is set only on failure, so
                // after success it keeps its earlier value.
                bool blResult = sqldb.ExecSQLTran(ref strOutParameter);
                if (!blResult)
                {
                    OutParameter = strOutParameter;
                }
                return blResult;
            }
            catch (Exception err)
            {
                OutParameter = err.Message;
                return false;
            }
        }

        /// <summary>
        /// Doubles single quotes for values placed inside quoted literals in the format templates.
        /// A null value stays null.
        /// </summary>
        private static string SqlEscape(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
