/*
 * Writes repair-receipt records for a bill and reads the related bill data back. AddDatas turns
 * each row of the caller's XML item table into an s_warerepairin insert. For each row it also sets
 * the matching S_SERVICESALES line's repairstate to '4' and rewrites the s_counterpart resnum. It
 * then adds the sp_warerepairin call and an s_billlog quantity update, and runs all of these
 * statements in one ExecSQLTran call. GetSummary, GetDetail and GetSynthesis are read queries
 * whose result text, like any error message, ends up in the inherited OutParameter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlServerCe;
using Database;
using System.Data;

namespace LogicLayer
{
    /// <summary>
    /// 售后返厂收回业务
    /// </summary>
    public class WareRepaireIn : BussLogicBase
    {
        /// <summary>
        /// sumInfos is a '#'-separated header holding, in order, status, matrix, print count, bill
        /// time, a Base64-encoded memo and bill source; warecoeds is XML that XMLToDataTable turns
        /// into one row per item.
        /// </summary>
        public bool AddDatas(string outbillnum, string sumInfos, string warecoeds)
        {
            try
            {
                string[] sInfos = sumInfos.Split('#');

                // Fewer than six fields returns false with a message before any decoding or
                // database work.
                if (sInfos.Length < 6)
                {
                    this.OutParameter = "未完整获取用户端的信息";
                    return false;
                }
                string statuspos = sInfos[0];
                string matrixpos = sInfos[1];
                string printCount = sInfos[2];
                string billTime = sInfos[3];
                // Any exception thrown while decoding the memo is caught below and turned into a
                // false result.
                string billMemo = Utility.Base64Code.Base64Decode(sInfos[4]);

                //商品列表
                System.Data.DataTable warecodDT = Utility.XMLDataSetConverter.XMLToDataTable(warecoeds);

                // No items means nothing to write, which counts as success: true is returned and
                // OutParameter is left unchanged.
                if (warecodDT == null || warecodDT.Rows.Count == 0)
                {
                    return true;
                }

                #region 新增流水列不存在时自动添加
                // Adding the missing columns keeps the drWare[...] reads below from throwing for
                // them; the new cells are empty, so they stay out of the insert column list.
                if (!warecodDT.Columns.Contains("quantity")) { warecodDT.Columns.Add("quantity"); }
                if (!warecodDT.Columns.Contains("resprice")) { warecodDT.Columns.Add("resprice"); }
                if (!warecodDT.Columns.Contains("taxrate")) { warecodDT.Columns.Add("taxrate"); }
                if (!warecodDT.Columns.Contains("intaxprice")) { warecodDT.Columns.Add("intaxprice"); }
                if (!warecodDT.Columns.Contains("taxprice")) { warecodDT.Columns.Add("taxprice"); }
                #endregion

                Database.SqlDB sqldb = new SqlDB();
                string billsource = sInfos[5];
                string strSql;
                List<SqlCeParameter> lstSql;
                // Running total of inrnum across all rows, written to s_billlog after the loop; it
                // stays 0 when the table has no inrnum column.
                int inrnum = 0;

                for (var i = 0; i < warecodDT.Rows.Count; i++)
                {
                    string strKeys = "";
                    string strParams = "";

                    DataRow drWare = warecodDT.Rows[i];
                    if (warecodDT.Columns.Contains("inrnum"))
                    {
                        inrnum = inrnum + Utility.StringConvert.str2int32(drWare["inrnum"].ToString());
                    }

                    lstSql = new List<SqlCeParameter>();

                    // Builds the insert column list from the row itself: optid and empty cells are
                    // skipped, so each row can insert a different set of columns.
                    for (var j = 0; j < warecodDT.Columns.Count; j++)
                    {
                        DataColumn dc = warecodDT.Columns[j];
                        string drValue = drWare[j].ToString();

                        if (dc.ColumnName.Equals("optid"))
                            continue;

                        if (!string.IsNullOrEmpty(drValue))
                        {
                            // Column names go into the SQL text unparameterised, so each is
                            // checked by IsColumnName; the ArgumentException is caught below and
                            // returned as false before ExecSQLTran is reached.
                            if (!IsColumnName(dc.ColumnName))
                            {
                                throw new ArgumentException("列名无效: " + dc.ColumnName);
                            }
                            strKeys += "," + dc.ColumnName;
                            strParams += ",@" + dc.ColumnName;
                            // Code columns are passed as text, and every other column is converted
                            // with str2double2, so any remaining client column is stored as a
                            // number.
                            if (dc.ColumnName.Equals("warecode") || dc.ColumnName.Equals("warecoderesout") ||
                                dc.ColumnName.Equals("outbillnum") ||
                                dc.ColumnName.Equals("skucode") || dc.ColumnName.Equals("optid"))
                            {
                                lstSql.Add(new SqlCeParameter("@" + dc.ColumnName, drValue));
                            }
                            else
                            {
                                //数值型的数据（转化一次2012-08-25）
                                lstSql.Add(new SqlCeParameter("@" + dc.ColumnName, Utility.StringConvert.str2double2(drValue)));
                            }
                        }
                    }

                    // E.g. a row whose only non-empty cells are warecode and quantity gives insert
                    // into s_warerepairin (outbillnum,warecode,quantity,billsource) values
                    // (@outbillnum,@warecode,@quantity, @billsource).
                    strSql = string.Format(@" insert into s_warerepairin (outbillnum{0},billsource) values (@outbillnum{1}, @billsource)", strKeys, strParams);
                    lstSql.Add(new SqlCeParameter("@outbillnum", outbillnum));
                    lstSql.Add(new SqlCeParameter("@billsource", billsource));
                    SqlCeParameter[] sqlparam = lstSql.ToArray();
                    sqldb.AddSQL(strSql, sqlparam);

                    //更新售后明细表为已完成返厂确认
                    strSql = @" update S_SERVICESALES set repairstate = '4' where bussCode =@bussCode and wareid = @wareid ";

                    lstSql = new List<SqlCeParameter>();
                    lstSql.Add(new SqlCeParameter("@bussCode", outbillnum));
                    lstSql.Add(new SqlCeParameter("@wareid", drWare["warecode"]));
                    sqlparam = lstSql.ToArray();
                    sqldb.AddSQL(strSql, sqlparam);

                    //sku留样
                    double retainNum = Utility.StringConvert.Diff(Utility.StringConvert.str2double(drWare["retainNum"].ToString()), Utility.StringConvert.str2double(drWare["quantity"].ToString()));

                    // The counter-part record is found by the row's outbillnum as getpartincode,
                    // plus wareid and skucode.
                    strSql = @"update s_counterpart set resnum = @retainnum where getpartincode = @inbillnum and wareid = @wareid and skucode = @skucode";
                    sqlparam = new SqlCeParameter[]{
                        new SqlCeParameter("@wareid", drWare["warecode"]),
                        new SqlCeParameter("@skucode", drWare["skucode"]),
                        new SqlCeParameter("@resnum", Utility.StringConvert.str2double(drWare["quantity"].ToString())),
                        new SqlCeParameter("@resprice", Utility.StringConvert.str2double(drWare["resprice"].ToString())),
                        new SqlCeParameter("@taxrate",(int)Utility.StringConvert.str2double(drWare["taxrate"].ToString())),
                        new SqlCeParameter("@intaxprice",Utility.StringConvert.str2double(drWare["intaxprice"].ToString())),
                        new SqlCeParameter("@taxprice", (int)Utility.StringConvert.str2double(drWare["taxprice"].ToString())),
                        new SqlCeParameter("@inbillnum", drWare["outbillnum"]),
                        new SqlCeParameter("@retainnum", retainNum)
                    };
                    sqldb.AddSQL(strSql, sqlparam);
                }

                // The procedure call follows every row statement in the batch, with its five
                // header values inlined as quoted literals after EscapeSql.
                strSql = string.Format(@" sp_warerepairin '{0}', '{1}', '{2}', '{3}', '{4}' ", EscapeSql(statuspos), EscapeSql(matrixpos), EscapeSql(printCount), EscapeSql(billMemo), EscapeSql(billsource));
                sqldb.AddSQL(strSql, null);

                // E.g. rows with inrnum 2 and 3 set quantity to 5 on the s_billlog rows for this
                // outbillnum.
                strSql = string.Format(@"update s_billlog set quantity = {1} where outbillnum = '{0}'", EscapeSql(outbillnum), inrnum);
                sqldb.AddSQL(strSql, null);

                string errmsg = "";
                // On failure the database layer's message replaces OutParameter; on success
                // OutParameter is not set here.
                bool bResult = sqldb.ExecSQLTran(ref errmsg);
                if (!bResult)
                {
                    this.OutParameter = errmsg;
                }

                return bResult;
            }
            catch (Exception ex)
            {
                // Any exception before or during the batch, such as an invalid column name,
                // returns false with its message.
                this.OutParameter = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// 获取汇总数据
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public bool GetSummary(string condition)
        {
            string outResult = "";
            bool bResult = false;

            // s_warestock resnum is left-joined on ware and sku code, so it is null for repair
            // rows that have no stock row.
            string qrystr = "select a.*,b.resnum from s_warerepairin a left join s_warestock b on a.wareid=b.warecode and a.skucode=b.skucode";
            string datacondition = "";
            SqlCeParameter[] sp = ConditionHelper.GetParameters(condition, out datacondition);

            // A caller condition gets AndString appended, and no condition gets a bare
            // WhereString, so NotCancelStateString can always be added as the last filter.
            if (!string.IsNullOrEmpty(datacondition))
            {
                datacondition += ConditionHelper.AndString;
            }
            else
            {
                datacondition = ConditionHelper.WhereString;
            }

            datacondition += ConditionHelper.NotCancelStateString;
            qrystr += datacondition;
            Database.SqlDB sqldb = new SqlDB();
            bResult = sqldb.ExecQuerySql(qrystr, sp, ref outResult, this.bXmlFormat, this.bWithSchema);
            this.OutParameter = outResult;

            return bResult;
        }

        public bool GetDetail(string billnum)
        {
            bool bResult = false;
            string str_Result = "";

            // The inner join returns only repair records whose outbillnum has a matching
            // s_stockbill businessbillnum; the bill number goes in as a parameter.
            string str_QuerySQL = "select a.*,info.money,info.amount,info.costwithouttax,info.costwithtax from s_warerepairin a inner join s_stockbill info on a.outbillnum=info.businessbillnum where a.outbillnum=@outbillnum";

            SqlCeParameter[] sp = new SqlCeParameter[] { new SqlCeParameter("@outbillnum", billnum) };

            Database.SqlDB sqldb = new SqlDB();
            bResult = sqldb.ExecQuerySql(str_QuerySQL, sp, ref str_Result, this.bXmlFormat, this.bWithSchema);
            this.OutParameter = str_Result;

            return bResult;
        }

        public bool GetSynthesis(string condition)
        {
            string outResult = "";
            bool bResult = false;

            // Only s_billlog rows whose inkindpos matches a supplier code are returned.
            string qrystr = "select a.*,b.supname from s_billlog a inner join s_supplier b on a.inkindpos=b.supcode";
            string datacondition = "";
            SqlCeParameter[] sp = ConditionHelper.GetParameters(condition, out datacondition);

            if (!string.IsNullOrEmpty(datacondition))
            {
                datacondition += ConditionHelper.AndString;
            }
            else
            {
                datacondition = ConditionHelper.WhereString;
            }

            // InWareRepairbillCondistionString and then NotCancelStateString are always appended,
            // either after the caller's condition joined by AndString or after a bare WhereString.
            datacondition += ConditionHelper.InWareRepairbillCondistionString + ConditionHelper.NotCancelStateString;
            qrystr += datacondition;

            Database.SqlDB sqldb = new SqlDB();
            bResult = sqldb.ExecQuerySql(qrystr, sp, ref outResult, this.bXmlFormat, this.bWithSchema);
            this.OutParameter = outResult;

            return bResult;
        }

        /// <summary>
        /// Same quote doubling as in WareOutAndIn; null passes through, and string.Format prints it
        /// as empty.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Accepts only letters, digits and underscores, and char.IsLetterOrDigit also passes
        /// non-Latin letters such as Chinese characters; a null or empty name fails.
        /// </summary>
        private static bool IsColumnName(string name)
        {
            if (string.IsNullOrEmpty(name))
                return false;
            foreach (char c in name)
            {
                if (!char.IsLetterOrDigit(c) && c != '_')
                    return false;
            }
            return true;
        }
    }
}
