/*
 * Reads and changes product stock records. Each method takes an SQL template from the resource
 * file by key and fills it with string.Format, using business-type and status enum values as
 * integers, condition fragments from ConditionHelper, and configuration values from SystemConfig.
 * Queries run through one SqlDB call, the shaped result text goes into the inherited OutParameter,
 * and a bool reports success. Write operations instead queue several statements with AddSQL on one
 * SqlDB instance and run them together with a single ExecSQLTran call. Callers must check the
 * return value before reading OutParameter, which holds either the query result or the failure
 * message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Database;
using System.Data;
using System.Data.SqlServerCe;
using Utility;
using SystemDicts;
using System.Diagnostics;
using System.IO;
using SystemConfignamespace;

namespace LogicLayer
{
    /// <summary>
    /// 商品库存
    /// </summary>
    public class WareKcInfo : BussLogicBase
    {
        /// <summary>
        /// Passed as a format argument into several product-info templates (GetWareInfo,
        /// GetWareInfo4Backup, GetWareKcInfoByCode and the high-info builders). A change here
        /// reaches every one of those queries at once, and each template decides where the value
        /// lands.
        /// </summary>
        private const int WareInfoStringLength = 13;

        #region 构造函数

        /// <summary>
        /// Parameterless constructor; the two output format flags keep whatever values
        /// BussLogicBase gives them.
        /// </summary>
        public WareKcInfo()
            : base()
        {
        }
        /// <summary>
        /// Forwards the two format flags to the base class. Every query in this class later passes
        /// bXmlFormat and bWithSchema to SqlDB, so these flags decide the shape of the text placed
        /// in OutParameter.
        /// </summary>
        public WareKcInfo(string bXmlFormat, string bWithSchema)
            : base(bXmlFormat, bWithSchema)
        {
        }
        #endregion
        #region 外部函数
        /// <summary>
        /// 取得库存合计
        /// </summary>
        /// <returns></returns>
        public bool GetWareCodeSum()
        {
            bool bResult = false;
            string strResult = "";
            // Runs a fixed stock-total template with no parameters. OutParameter receives whatever
            // SqlDB wrote into strResult, whether or not the call succeeded.
            var qryStr = Resources.AppResource.GetString("SQL_GET_WARECODESUM");
            var sqlDB = new SqlDB();
            bResult = sqlDB.ExecQuerySql(qryStr, null, ref strResult, bXmlFormat, bWithSchema);
            this.OutParameter = strResult;
            return bResult;
        }

        /// <summary>
        /// 根据条码长度查找商品
        /// </summary>
        /// <param name="codelen"></param>
        /// <returns></returns>
        public bool GetWareDetailByCodeLen(string codelen)
        {
            bool bResult = false;
            string strResult = "";
            // The five business types go in as integers at {0}–{4} and codelen at {5}. The
            // template's placeholder order, not the enum names, decides which slot means what, so
            // reordering these arguments changes the query. codelen is inserted as text, not bound
            // as a parameter.
            string strQry = string.Format(Resources.AppResource.GetString("SQL_GET_WAREINFO_BYCODELEN"), (int)EBusinessType.采购, (int)EBusinessType.采购退货, (int)EBusinessType.采购入库, (int)EBusinessType.首饰零售, (int)EBusinessType.首饰零售退货, codelen);
            var sqlDB = new SqlDB();
            bResult = sqlDB.ExecQuerySql(strQry, null, ref strResult, bXmlFormat, bWithSchema);
            this.OutParameter = strResult;
            return bResult;
        }

        /// <summary>
        /// 根据商品编码前缀取商品最大编码
        /// </summary>
        /// <param name="presufix"></param>
        /// <param name="warecodelen"></param>
        /// <returns></returns>
        public bool GetMaxWareCode(string presufix, int warecodelen)
        {
            string strResult = "";
            string strQry = "";
            // A non-empty prefix wins: warecodelen is then ignored and SQL_GET_MAXWARECODE
            // receives the prefix. Only a null or empty prefix selects the length-based
            // SQL_GET_MAXWARECODES. Example: prefix AB with length 10 runs the prefix template
            // with AB.
            if (!string.IsNullOrEmpty(presufix))
                strQry = string.Format(Resources.AppResource.GetString("SQL_GET_MAXWARECODE"), presufix);
            else
                strQry = string.Format(Resources.AppResource.GetString("SQL_GET_MAXWARECODES"), warecodelen);
            var sqlDB = new SqlDB();
            bool bResult = sqlDB.ExecQuerySql(strQry, null, ref strResult, bXmlFormat, bWithSchema);
            this.OutParameter = strResult;
            return bResult;
        }

        /// <summary>
        /// 根据条码编号查询库存
        /// </summary>
        /// <returns></returns>
        public bool GetWareInfo(string warecode)
        {
            bool bResult = false;
            string strResult = "";
            // Six business types fill {0}–{5}, then the configured weight precision goes to {6}
            // and WareInfoStringLength to {7}. The barcode itself is not formatted into the text;
            // it is bound as a named parameter below.
            string strQry = string.Format(Resources.AppResource.GetString("SQL_GET_WAREINFO"),
                (int)EBusinessType.采购,
                (int)EBusinessType.采购退货,
                (int)EBusinessType.采购入库,
                (int)EBusinessType.首饰零售,
                (int)EBusinessType.首饰零售退货,
                (int)EBusinessType.商品盘点及调整,
                SystemConfig.weightprecision,
                WareInfoStringLength
                );
            // The parameter name comes from the resource file, so it must match the placeholder
            // name used inside SQL_GET_WAREINFO.
            var qryPars = new SqlCeParameter[] { new SqlCeParameter(Resources.AppResource.GetString("PARAM_WARECODE"), warecode) };
            var sqlDB = new SqlDB();
            bResult = sqlDB.ExecQuerySql(strQry, qryPars, ref strResult, bXmlFormat, bWithSchema);
            OutParameter = strResult;
            return bResult;
        }

        /// <summary>
        /// 备份数据库路径下的店铺标签
        /// </summary>
        /// <param name="warecode"></param>
        /// <returns></returns>
        public bool GetWareInfo4Backup(string warecode)
        {
            string strResult = "";
            // Same argument layout as GetWareInfo, but with its own template.
            string strQry = string.Format(Resources.AppResource.GetString("SQL_GET_WAREINFO4BACKUP"),
                (int)EBusinessType.采购,
                (int)EBusinessType.采购退货,
                (int)EBusinessType.采购入库,
                (int)EBusinessType.首饰零售,
                (int)EBusinessType.首饰零售退货,
                (int)EBusinessType.商品盘点及调整,
                SystemConfig.weightprecision,
                WareInfoStringLength
                );

            var qryPars = new SqlCeParameter[] { new SqlCeParameter(Resources.AppResource.GetString("PARAM_WARECODE"), warecode) };
            var sqlDB = new SqlDB();
            // ExecQuerySql4BackupDb sends the query to the backup database instead of the working
            // one; everything else matches GetWareInfo.
            bool bResult = sqlDB.ExecQuerySql4BackupDb(strQry, qryPars, ref strResult, bXmlFormat, bWithSchema);
            OutParameter = strResult;
            return bResult;
        }
        /// <summary>
        /// 查询本店和总店商品数量
        /// </summary>
        /// <returns></returns>
        public bool GetWareTotalNum()
        {
            string strResult = "";
            // Two count queries run one after the other through ExecQuerySqlLocal, which returns a
            // DataTable rather than shaped text. strResult is shared by both calls and its content
            // is never used.
            string strQry = Resources.AppResource.GetString("SQL_GET_WARETOTALNUM");
            var sqlDB = new SqlDB();
            string localnum = "";
            string totalnum = "";
            DataTable localTable = sqlDB.ExecQuerySqlLocal(strQry, null, ref strResult);
            // A null table or one with no rows leaves localnum as an empty string. Only the num
            // column of the first row is read, even if more rows come back.
            if (localTable != null && localTable.Rows.Count >= 1)
            {
                localnum = localTable.Rows[0]["num"].ToString();
            }
            strQry = Resources.AppResource.GetString("SQL_GET_WARETOTALNUMT");
            DataTable totalTable = sqlDB.ExecQuerySqlLocal(strQry, null, ref strResult);
            if (totalTable != null && totalTable.Rows.Count >= 1)
            {
                totalnum = totalTable.Rows[0]["num"].ToString();
            }
            // The reply is hand-built XML whatever bXmlFormat says, and the method returns true
            // even when both queries gave nothing. Example: a local count of 12 and no total rows
            // give <body><localnum>12</localnum><totalnum></totalnum></body>.
            this.OutParameter = string.Format("<body><localnum>{0}</localnum><totalnum>{1}</totalnum></body>", localnum, totalnum);
            return true;
        }

        /// <summary>
        /// 同步商品
        /// </summary>
        /// <param name="strXml"></param>
        /// <returns></returns>
        public bool UpdateWares(string strXml)
        {
            try
            {
                // Turns the incoming XML into a table. Each row becomes one update statement, all
                // queued on one SqlDB and run in a single transaction call at the end.
                var dtXml = XMLDataSetConverter.XMLToDataTable(strXml);
                if (dtXml == null)
                {
                    // Null from the converter means the XML could not be read. The raw input is
                    // appended to the message so the caller can see what was rejected.
                    OutParameter = Resources.AppResource.GetString("MSG_WRONG_DATASET") + strXml;
                    return false;
                }
                var sqlDB = new SqlDB();
                var pars = new List<SqlCeParameter>();
                for (var i = 0; i < dtXml.Rows.Count; i++)
                {
                    // One list is reused for every row. This works because pars.ToArray() at the
                    // AddSQL call copies the current entries, so clearing the list for the next
                    // row does not touch statements already queued.
                    pars.Clear();
                    var dr = dtXml.Rows[i];
                    var sColumns = "";
                    for (var j = 0; j < dtXml.Columns.Count; j++)
                    {
                        var dc = dtXml.Columns[j];
                        // Every cell is first read as text and then converted by column below. A
                        // DBNull cell becomes an empty string here.
                        var cValue = dr[j].ToString();
                        var sName = dc.ColumnName;
                        // Columns named in this list are bound as 32-bit integers through
                        // StringConvert.str2int32. What comes back for empty or non-numeric text
                        // depends on that helper.
                        if (sName.Equals(Resources.AppResource.GetString("COL_WAREINFO_CERT")) || sName.Equals(Resources.AppResource.GetString("COL_WAREINFO_COUNTERID")) || sName.Equals(Resources.AppResource.GetString("COL_WAREINFO_GRANTID")) || sName.Equals(Resources.AppResource.GetString("COL_WAREINFO_INBILLNO")) || sName.Equals(Resources.AppResource.GetString("COL_WAREINFO_INORDERDNO")) || sName.Equals(Resources.AppResource.GetString("COL_WAREINFO_INSTOREID")) || sName.Equals(Resources.AppResource.GetString("COL_WAREINFO_OUTORDERDNO")) || sName.Equals(Resources.AppResource.GetString("COL_WAREINFO_WARENUM")) || sName.Equals(Resources.AppResource.GetString("COL_WAREINFO_WARETYPE")) || sName.Equals(Resources.AppResource.GetString("COL_WAREINFO_WARETYPE2")) || sName.Equals(Resources.AppResource.GetString("COL_WAREINFO_WAREWEIGHT")) || sName.Equals(Resources.AppResource.GetString("COL_WAREINFO_CERTSTATE")) || sName.Equals(Resources.AppResource.GetString("COL_WAREINFO_STATE")))
                        {
                            // Every branch appends the same column fragment; only the value type
                            // of the parameter differs. The parameter name is the PARAM_COLUMN
                            // prefix plus the column name, so the fragment format must refer to
                            // that same name.
                            sColumns += string.Format(Resources.AppResource.GetString("FORMAT_PARALIST_STRING"), sName);
                            pars.Add(new SqlCeParameter(Resources.AppResource.GetString("PARAM_COLUMN") + sName, StringConvert.str2int32(cValue)));
                        }
                        else if (sName.Equals(Resources.AppResource.GetString("COL_WAREINFO_INUNIQUE")) || sName.Equals(Resources.AppResource.GetString("COL_WAREINFO_INPRICE")) || sName.Equals(Resources.AppResource.GetString("COL_WAREINFO_INPRICE2")) || sName.Equals(Resources.AppResource.GetString("COL_WAREINFO_LABELPRICE")) || sName.Equals(Resources.AppResource.GetString("COL_WAREINFO_OUTWARECODE")) || sName.Equals(Resources.AppResource.GetString("COL_WAREINFO_SALEPRICE")))
                        {
                            // Prices, the outgoing ware code and the unique-in column are bound as
                            // doubles through str2double.
                            sColumns += string.Format(Resources.AppResource.GetString("FORMAT_PARALIST_STRING"), sName);
                            pars.Add(new SqlCeParameter(Resources.AppResource.GetString("PARAM_COLUMN") + sName, StringConvert.str2double(cValue)));
                        }
                        else
                        {
                            // Any column not named in either list is bound as its raw string. A
                            // new numeric column sent in the XML stays text until it is added to
                            // one of the lists above.
                            sColumns += string.Format(Resources.AppResource.GetString("FORMAT_PARALIST_STRING"), sName);
                            pars.Add(new SqlCeParameter(Resources.AppResource.GetString("PARAM_COLUMN") + sName, cValue));
                        }
                    }
                    // Substring(1) removes the first character of the accumulated list, so the
                    // fragment format must put exactly one separator in front of each name. A
                    // table with no columns leaves sColumns empty, and it is not trimmed.
                    if (!string.IsNullOrEmpty(sColumns))
                        sColumns = sColumns.Substring(1);
                    // The joined column list fills {0} of the update template; the values travel
                    // only through pars.
                    var strQry = string.Format(Resources.AppResource.GetString("SQL_UPDATE_ASPNETWARE"), sColumns);
                    sqlDB.AddSQL(strQry, pars.ToArray());
                }
                var result = "";

                // All queued row updates are run by one ExecSQLTran call. On failure its message
                // goes to OutParameter. On success OutParameter keeps whatever value it had
                // before.
                var bResults = sqlDB.ExecSQLTran(ref result);
                if (!bResults)
                    OutParameter = result;
                return bResults;
            }
            catch (SystemException)
            {
                // A SystemException anywhere in the method, including in the XML conversion, ends
                // in false without setting OutParameter.
                return false;
            }
        }

        /// <summary>
        /// 取得证书编号
        /// </summary>
        /// <param name="warecode"></param>
        /// <returns></returns>
        public bool GetCertStyleNoByWareCode(string warecode)
        {
            bool bResult = false;
            string strResult = "";
            // The barcode is formatted straight into the template text rather than bound as a
            // parameter.
            string strQry = string.Format(Resources.AppResource.GetString("SQL_GET_CERTSTYLENOBYWARECODE"), warecode);
            SqlDB sqlDB = new SqlDB();
            bResult = sqlDB.ExecQuerySql(strQry, null, ref strResult, bXmlFormat, bWithSchema);
            OutParameter = strResult;
            return bResult;
        }
        /// <summary>
        /// 更新商品图片路径
        /// </summary>
        /// <param name="warecode"></param>
        /// <param name="certno"></param>
        /// <param name="styleno"></param>
        /// <param name="newPath"></param>
        /// <returns></returns>
        public bool UpdateWarePath(string warecode, string certno, string styleno, string newPath)
        {
            bool bResult = false;
            string strResult = "";
            // Makes sure the configured image folder exists. Any failure to check or create it is
            // swallowed, and the database update below still runs.
            string saveDir = SystemConfig.imagesavepath;
            try
            {
                if (!Directory.Exists(saveDir))
                    Directory.CreateDirectory(saveDir);
            }
            catch (Exception)
            {
            }

            string realItemImage = "";
            // Only the file name of newPath is kept, re-rooted under the configured save folder
            // with the separator from resources. An empty newPath passes through unchanged, so an
            // empty path is stored. Example: pictures\ring.jpg becomes the save path, then the
            // separator, then ring.jpg.
            if (newPath != "")
            {
                //把图片文件名
                string imageName = Path.GetFileName(newPath);
                realItemImage = SystemConfig.imagesavepath + Resources.AppResource.GetString("FORMAT_STRING_BACKSLASH") + imageName;
            }
            else
                realItemImage = newPath;


            string strQry = "";
            // The image-naming setting picks the key the update matches on: product code,
            // certificate number, or style number for any other setting. When the chosen
            // certificate or style number is empty, the update falls back to matching by product
            // code.
            if (SystemConfig.imagenameformat == (int)EImageformat.以商品编号命名)
                strQry = string.Format(Resources.AppResource.GetString("SQL_UPDATE_ASPNETWARE1"), realItemImage, warecode);
            else if (SystemConfig.imagenameformat == (int)EImageformat.以证书编号命名)
            {
                if (string.IsNullOrEmpty(certno))
                    strQry = string.Format(Resources.AppResource.GetString("SQL_UPDATE_ASPNETWARE1"), realItemImage, warecode);
                else
                    strQry = string.Format(Resources.AppResource.GetString("SQL_UPDATE_ASPNETWARE2"), realItemImage, certno);
            }
            else
            {
                if (string.IsNullOrEmpty(styleno))
                    strQry = string.Format(Resources.AppResource.GetString("SQL_UPDATE_ASPNETWARE1"), realItemImage, warecode);
                else
                    strQry = string.Format(Resources.AppResource.GetString("SQL_UPDATE_ASPNETWARE3"), realItemImage, styleno);
            }
            var sqlDB = new SqlDB();
            // Success needs at least one updated row. Zero rows leaves the result false and
            // OutParameter untouched. On success OutParameter carries the stored path, and a
            // console line logs the stored path and the incoming one.
            if (sqlDB.ExecNonQuerySql(strQry, null, ref strResult) >= 1)
            {
                OutParameter = realItemImage;
                bResult = true;
                Console.WriteLine(Resources.AppResource.GetString("MSG_UPDATE_WARE") + realItemImage + Resources.AppResource.GetString("MSG_UPDATE_WARE1") + newPath);
            }
            return bResult;
        }

        /// <summary>
        /// 取得商品入库数量与总重
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public bool GetSumWareIn(string condition, int type = 1)
        {
            bool bResult = false;
            string strResult = "";
            string optcondition = "";
            SqlCeParameter[] parms = ConditionHelper.GetParameters(condition, out optcondition);
            // A non-empty fragment from ConditionHelper is extended with an and-clause, while an
            // empty one gets its own where. Either way, rows whose operatecode is rlsy are left
            // out.
            if (!string.IsNullOrEmpty(optcondition))
                optcondition = optcondition + " and a.operatecode <> 'rlsy' ";
            else
                optcondition = " where a.operatecode <> 'rlsy' ";
            string strTypeCondition = "";
            // type picks the inner template: 1, 2 or 3. Any other value leaves strTypeCondition
            // empty, and the outer template is then filled with an empty inner query.
            if (type == 1)
                strTypeCondition = string.Format(Resources.AppResource.GetString("SQL_GET_SUMWAREIN"), optcondition);
            else if (type == 2)
                strTypeCondition = string.Format(Resources.AppResource.GetString("SQL_GET_SUMWAREIN2"), optcondition);
            else if (type == 3)
                strTypeCondition = string.Format(Resources.AppResource.GetString("SQL_GET_SUMWAREIN3"), optcondition);

            // The inner query is wrapped by the shared SQL_GET_SUMWAREIN1 outer template;
            // GetSumWareInByNew uses the same wrapper.
            string strQry = string.Format(Resources.AppResource.GetString("SQL_GET_SUMWAREIN1"), strTypeCondition);
            var sqlDB = new SqlDB();
            // The parameters ConditionHelper built from the condition are bound here. The
            // placeholders inside optcondition must keep their names through both rounds of
            // formatting.
            bResult = sqlDB.ExecQuerySql(strQry, parms, ref strResult, bXmlFormat, bWithSchema);
            OutParameter = strResult;
            return bResult;
        }

        /// <summary>
        /// 取得商品入库交易明细
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public bool GetDetailWareIn(string condition, int type = 1)
        {
            bool bResult = false;
            string strResult = "";

            string optcondition = "";
            SqlCeParameter[] parms = ConditionHelper.GetParameters(condition, out optcondition);
            if (!string.IsNullOrEmpty(optcondition))
                optcondition = optcondition + " and a.operatecode <> 'rlsy' ";
            else
                optcondition = " where a.operatecode <> 'rlsy' ";

            // These rewrites run after the rlsy filter is appended, so they act on the whole where
            // text, not just on the caller's part.
            optcondition = optcondition.Replace(Resources.AppResource.GetString("FIELD_WARECODE"), Resources.AppResource.GetString("FIELD_A_WARECODE")); //处理查询时多表查询关键字冲突
            optcondition = optcondition.Replace(Resources.AppResource.GetString("FIELD_INBILLNO"), Resources.AppResource.GetString("FIELD_A_WARECODE")); //处理查询时多表查询关键字冲突

            // The business types come in a different order from GetWareInfo: {0} is the condition,
            // then {1} 采购, {2} 首饰零售退货, {3} 采购入库, {4} 首饰零售, {5} 商品盘点及调整, {6} 采购退货. The template
            // depends on exactly this order.
            string strQry = string.Format(Resources.AppResource.GetString("SQL_GET_DETAILWAREIN"), optcondition,
                (int)EBusinessType.采购,
                (int)EBusinessType.首饰零售退货,
                (int)EBusinessType.采购入库,
                (int)EBusinessType.首饰零售,
                (int)EBusinessType.商品盘点及调整,
                (int)EBusinessType.采购退货);

            var sqlDB = new SqlDB();
            bResult = sqlDB.ExecQuerySql(strQry, parms, ref strResult, bXmlFormat, bWithSchema);
            OutParameter = strResult;
            return bResult;
        }

        /// <summary>
        /// 取得商品入库数量与总重-根据新表WareInInfo
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public bool GetSumWareInByNew(string condition, int type = 1)
        {
            bool bResult = false;
            string strResult = "";
            string optcondition = "";
            SqlCeParameter[] parms = ConditionHelper.GetParameters(condition, out optcondition);
            // Only rows with no WareOutCode and no processId are counted. As in GetSumWareIn, a
            // non-empty fragment gets an and-clause and an empty one a full where.
            if (!string.IsNullOrEmpty(optcondition))
                optcondition = optcondition + " and WareOutCode is null and processId is null ";
            else
                optcondition = " where WareOutCode is null and processId is null ";
            //解决商品编号参数化查询冲突
            optcondition = optcondition.Replace(Resources.AppResource.GetString("FIELD_WARECODE"), Resources.AppResource.GetString("FIELD_A_WARECODE")); //处理查询时多表查询关键字冲突
            string strTypeCondition = "";
            // Same type switch as GetSumWareIn, but with the ByNew templates. Values other than
            // 1–3 again leave the inner query empty inside the shared wrapper.
            if (type == 1)
                strTypeCondition = string.Format(Resources.AppResource.GetString("SQL_GET_SUMWAREINBYNEW"), optcondition);
            else if (type == 2)
                strTypeCondition = string.Format(Resources.AppResource.GetString("SQL_GET_SUMWAREINBYNEW1"), optcondition);
            else if (type == 3)
                strTypeCondition = string.Format(Resources.AppResource.GetString("SQL_GET_SUMWAREINBYNEW2"), optcondition);

            string strQry = string.Format(Resources.AppResource.GetString("SQL_GET_SUMWAREIN1"), strTypeCondition);

            var sqlDB = new SqlDB();
            bResult = sqlDB.ExecQuerySql(strQry, parms, ref strResult, bXmlFormat, bWithSchema);
            OutParameter = strResult;
            return bResult;
        }

        /// <summary>
        /// 取得商品入库交易明细-根据新表WareInInfo
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public bool GetDetailWareInByNew(string condition, int type = 1)
        {
            bool bResult = false;
            string strResult = "";

            string optcondition = "";
            SqlCeParameter[] parms = ConditionHelper.GetParameters(condition, out optcondition);
            if (!string.IsNullOrEmpty(optcondition))
                optcondition = optcondition + " and WareOutCode is null and processId is null ";
            else
                optcondition = " where WareOutCode is null and processId is null ";

            //解决商品编号参数化查询冲突
            optcondition = optcondition.Replace(Resources.AppResource.GetString("FIELD_WARECODE1"), Resources.AppResource.GetString("FIELD_A_WARECODE"));
            // The FIELD_WARECODE1 rewrite just above runs before this one. If one of the two field
            // names contains the other, swapping these lines changes which text gets qualified.
            optcondition = optcondition.Replace(Resources.AppResource.GetString("FIELD_WARECODE"), Resources.AppResource.GetString("FIELD_A_WARECODE")); //处理查询时多表查询关键字冲突
            optcondition = optcondition.Replace(Resources.AppResource.GetString("FIELD_INBILLNO"), Resources.AppResource.GetString("FIELD_A_WARECODE")); //处理查询时多表查询关键字冲突

            // Same business-type order as GetDetailWareIn, with the condition at {0}, but using
            // the ByNew detail template.
            string strQry = string.Format(Resources.AppResource.GetString("SQL_GET_DETAILWAREINBYNEW"), optcondition,
                (int)EBusinessType.采购,
                (int)EBusinessType.首饰零售退货,
                (int)EBusinessType.采购入库,
                (int)EBusinessType.首饰零售,
                (int)EBusinessType.商品盘点及调整,
                (int)EBusinessType.采购退货);

            var sqlDB = new SqlDB();
            bResult = sqlDB.ExecQuerySql(strQry, parms, ref strResult, bXmlFormat, bWithSchema);
            OutParameter = strResult;
            return bResult;
        }



        /// <summary>
        /// 取得柜组或品种进存统计汇总
        /// </summary>
        /// <returns></returns>
        public bool GetSummaryKc(string grouptype, string type, string condition)
        {
            // Entry point for the working database. GetBackupSummaryKc calls the same builder with
            // isBackupdb set to true.
            return this.GetSummaryKc2(grouptype, type, condition,false);
        }

        /// <summary>
        /// 取得柜组或品种进存统计汇总
        /// </summary>
        /// <returns></returns>
        public bool GetSummaryKc2(string grouptype, string type, string condition,bool isBackupdb=false)
        {
            bool bResult = false;
            string strResult = "";
            string optcondition = "";
            string optcondition2 = "";
            // ConditionHelper splits the caller's condition into bound parameters and a SQL
            // fragment. The fragment is used twice: once unchanged, and once with createtime and
            // salegoldtypeid renamed for the sales-side subquery.
            SqlCeParameter[] parms = ConditionHelper.GetParameters(condition, out optcondition);
            optcondition2 = optcondition.Replace(Resources.AppResource.GetString("FIELD_CREATETIME"), Resources.AppResource.GetString("FIELD_SALETIME"));
            optcondition2 = optcondition2.Replace(Resources.AppResource.GetString("FIELD_SALEGOLDTYPEID"), Resources.AppResource.GetString("FIELD_GOLDTYPEID"));

            // The renamed fragment feeds the first subquery and the original fragment feeds the
            // second. Both bind to the same parameter array, so the renaming must never touch
            // parameter names.
            string strQry1 = string.Format(Resources.AppResource.GetString("SQL_GET_SUMMARYKC_1"), optcondition2);
            string strQry1_J1 = string.Format(Resources.AppResource.GetString("SQL_GET_SUMMARYKC_1_J1"), optcondition);

            string strQry2 = "";
            string strGroupColumn = "";
            string strGroupBy = "";

            // type picks which subqueries join the report: RKHZ takes the first only, XSHZ the
            // second only, and KCTJ both, concatenated. Any other value leaves strQry2 empty.
            if (type.Equals(Resources.AppResource.GetString("OPTYPE_RKHZ")))
                strQry2 = strQry1;
            else if (type.Equals(Resources.AppResource.GetString("OPTYPE_XSHZ")))
                strQry2 = strQry1_J1;
            else if (type.Equals(Resources.AppResource.GetString("OPTYPE_KCTJ")))
                strQry2 = strQry1 + strQry1_J1;

            // grouptype selects the group column and the group-by text as a pair. Anything other
            // than class or produce grouping falls back to department grouping.
            if (grouptype.Equals(Resources.AppResource.GetString("OPTYPE_CLASSHZ")))
            {
                strGroupColumn = Resources.AppResource.GetString("SQL_GROUPCOLUMN_CLASS");
                strGroupBy = Resources.AppResource.GetString("SQL_GROUPCOLUMN_CLASSHZ");
            }
            else if (grouptype.Equals(Resources.AppResource.GetString("OPTYPE_PRODUCEHZ")))
            {
                strGroupColumn = Resources.AppResource.GetString("SQL_GROUPCOLUMN_PRODUCE");
                strGroupBy = Resources.AppResource.GetString("SQL_GROUPCOLUMN_PRODUCEHZ");
            }
            else
            {
                strGroupColumn = Resources.AppResource.GetString("SQL_GROUPCOLUMN_DEPT");
                strGroupBy = Resources.AppResource.GetString("SQL_GROUPCOLUMN_DEPTHZ");
            }


            // The outer template receives the original fragment at {0}, the chosen subqueries at
            // {1}, and the grouping pair at {2} and {3}.
            string strQry = string.Format(Resources.AppResource.GetString("SQL_GET_SUMMARYKC_2"), optcondition, strQry2, strGroupColumn, strGroupBy);

            var sqlDB = new SqlDB();
            // The same SQL and parameters run against either the backup database or the working
            // one; only the executor differs.
            if (isBackupdb)
                bResult = sqlDB.ExecQuerySql4BackupDb(strQry, parms, ref strResult, bXmlFormat, bWithSchema); 
            else
                bResult = sqlDB.ExecQuerySql(strQry, parms, ref strResult, bXmlFormat, bWithSchema); 
            OutParameter = strResult;
            return bResult;
        }


        /// <summary>
        /// 计算人员提成的sql前半段
        /// </summary>
        /// <param name="shopcode"></param>
        /// <param name="Place"></param>
        /// <param name="isFront"></param>
        /// <returns></returns>
        private string AssembleKcZrateSqlI(string shopcode, string Place, bool isFront = true)
        {
            string strResult = "";
            string sCondition = "";

            // A shop code adds a shop filter. Without one, sCondition stays empty and every
            // fragment is built with no shop restriction.
            if (!string.IsNullOrEmpty(shopcode))
                sCondition += string.Format(Resources.AppResource.GetString("SQL_GET_WARECODESUM1"), shopcode);

            // This first sales fragment is built before the others because it is nested inside the
            // second sales template as that template's third argument.
            string sqlFront = string.Format(Resources.AppResource.GetString("SQL_GET_KCZRATE_SALE1"), sCondition, Place);

            StringBuilder sb = new StringBuilder();
            // The sales templates take the condition before Place, while every OTHER template
            // below takes Place first. Keep this order when editing either side.
            string sqlback = string.Format(Resources.AppResource.GetString("SQL_GET_KCZRATE_SALE2"), sCondition, Place, sqlFront);//销售
            sb.Append(sqlback);

            // The fragments are appended in a fixed sequence, and the finished string goes into
            // the wrapper as one block, so the order of the Append calls is the order the parts
            // appear in the SQL.
            string reSql = string.Format(Resources.AppResource.GetString("SQL_GET_KCZRATE_OTHER2"), Place, sCondition);//调拨接收
            sb.Append(reSql);

            string shdsql = string.Format(Resources.AppResource.GetString("SQL_GET_KCZRATE_OTHER3"), Place, sCondition);//送货单
            sb.Append(shdsql);

            string dsql = string.Format(Resources.AppResource.GetString("SQL_GET_KCZRATE_OTHER4"), Place, sCondition);//调出
            sb.Append(dsql);

            string ssql = string.Format(Resources.AppResource.GetString("SQL_GET_KCZRATE_OTHER5"), Place, sCondition);//送修
            sb.Append(ssql);

            string rksql = string.Format(Resources.AppResource.GetString("SQL_GET_KCZRATE_OTHER6"), Place, sCondition);//采购入库/首饰回收/采购退货/首饰零售退货/盘点调整/折金入库
            sb.Append(rksql);

            string csql = string.Format(Resources.AppResource.GetString("SQL_GET_KCZRATE_OTHER7"), Place, sCondition);//生产入库/生产退库
            sb.Append(csql);

            string jsql = string.Format(Resources.AppResource.GetString("SQL_GET_KCZRATE_OTHER8"), Place, sCondition);//送检入库/送检返回
            sb.Append(jsql);

            // OTHER16 to OTHER18 use the same (Place, condition) layout as the named movements
            // above.
            string osql1 = string.Format(Resources.AppResource.GetString("SQL_GET_KCZRATE_OTHER16"), Place, sCondition);
            sb.Append(osql1);

            string osql2 = string.Format(Resources.AppResource.GetString("SQL_GET_KCZRATE_OTHER17"), Place, sCondition);
            sb.Append(osql2);

            string osql3 = string.Format(Resources.AppResource.GetString("SQL_GET_KCZRATE_OTHER18"), Place, sCondition);
            sb.Append(osql3);

            string sqlType = "";
            // isFront picks the suffix placed at {1} of the wrapper. The two copies that
            // GetKcZRate builds differ only in this suffix and in Place.
            if (isFront)
                sqlType = Resources.AppResource.GetString("STR_SQLI_CHARACTER_S");
            else
                sqlType = Resources.AppResource.GetString("STR_SQLI_CHARACTER_S2");

            strResult = string.Format(Resources.AppResource.GetString("STR_SQLI_CHARACTER_S1"), sb.ToString(), sqlType);

            return strResult;
        }


        /// <summary>
        /// 根据时间计算人员提成
        /// </summary>
        /// <param name="shopcode"></param>
        /// <param name="startdate"></param>
        /// <param name="enddate"></param>
        /// <returns></returns>
        public bool GetKcZRate(string shopcode, string startdate, string enddate)
        {
            bool bResult = false;
            string strResult = "";

            //期初量-按照开始时间算
            string sqlFront = AssembleKcZrateSqlI(shopcode, startdate, true);
            // The same builder runs twice: with startdate and the front suffix, and with enddate
            // and the back suffix.
            string sqlback = AssembleKcZrateSqlI(shopcode, enddate, false);

            // The date range fills the condition placed between the two copies. In the outer
            // template the end-date copy comes first at {0}, the range second, and the start-date
            // copy third.
            string sCondition = string.Format(Resources.AppResource.GetString("SQL_GET_KCZRATE_OTHER1"), startdate, enddate);
            string strQry = string.Format(Resources.AppResource.GetString("SQL_GET_KCZRATE_SALE"), sqlback, sCondition, sqlFront);


            var sqlDB = new SqlDB();
            // No parameters are bound. Shop code and dates are all formatted into the text, so
            // they must already be in the form the templates expect.
            bResult = sqlDB.ExecQuerySql(strQry, null, ref strResult, bXmlFormat, bWithSchema);
            OutParameter = strResult;
            return bResult;
        }

        #region 进销存统计

        /// <summary>
        /// 进销存统计-历史汇总
        /// </summary>
        /// <param name="grouptype">分组类型</param>
        /// <param name="type">进销存统计类型</param>
        /// <param name="condition">交易日期和柜组信息等</param>
        /// <param name="sumdate">统计截至日期</param>
        /// <returns></returns>
        public bool GetSummaryKc4History(string grouptype, string type, string condition, string sumdate)
        {
            bool bResult = false;
            string strResult = "";
            string store = "";
            string optcondition = "";
            // The store field name from resources is passed as the last argument to every history
            // template below.
            store = Resources.AppResource.GetString("FIELD_A_STORE_ID");
            SqlCeParameter[] parms = ConditionHelper.GetParameters(condition, out optcondition);
            // The sales subquery gets createtime renamed to saletime, and the second subquery uses
            // the fragment unchanged. Both also receive the cut-off date sumdate and the store
            // field.
            string strQry1 = string.Format(Resources.AppResource.GetString("SQL_GET_SUMMARYKC_H1"), optcondition.Replace(Resources.AppResource.GetString("FIELD_CREATETIME"), Resources.AppResource.GetString("FIELD_SALETIME")), sumdate, store);//销售 

            string strQry1_J1 = string.Format(Resources.AppResource.GetString("SQL_GET_SUMMARYKC_H1_J1"), optcondition, sumdate, store);


            string strQry2 = "";
            string strGroupColumn = "";
            string strGroupBy = "";

            if (type.Equals(Resources.AppResource.GetString("OPTYPE_RKHZ")))
                strQry2 = strQry1;
            else if (type.Equals(Resources.AppResource.GetString("OPTYPE_XSHZ")))
                strQry2 = strQry1_J1;
            else if (type.Equals(Resources.AppResource.GetString("OPTYPE_KCTJ")))
                strQry2 = strQry1 + strQry1_J1;

            // The grouping pairs use the 2GROUP variants here, unlike GetSummaryKc2, which uses
            // the HZ variants.
            if (grouptype.Equals(Resources.AppResource.GetString("OPTYPE_CLASSHZ")))
            {
                strGroupColumn = Resources.AppResource.GetString("SQL_GROUPCOLUMN_CLASS");
                strGroupBy = Resources.AppResource.GetString("SQL_GROUPCOLUMN_CLASS2GROUP");
            }
            else if (grouptype.Equals(Resources.AppResource.GetString("OPTYPE_PRODUCEHZ")))
            {
                strGroupColumn = Resources.AppResource.GetString("SQL_GROUPCOLUMN_PRODUCE");
                strGroupBy = Resources.AppResource.GetString("SQL_GROUPCOLUMN_PRODUCE2GROUP");
            }
            else
            {
                strGroupColumn = Resources.AppResource.GetString("SQL_GROUPCOLUMN_DEPT");
                strGroupBy = Resources.AppResource.GetString("SQL_GROUPCOLUMN_DEPT2GROUP");
            }

            StringBuilder sb = new StringBuilder();
            // Only this first block receives the selected subqueries, and its arguments run
            // (condition, sumdate, store, subqueries). H3 to H12 all take (sumdate, condition,
            // store).
            string H1 = string.Format(Resources.AppResource.GetString("SQL_GET_SUMMARYKC_H2"), optcondition, sumdate, store, strQry2);
            sb.Append(H1);
            string H2 = string.Format(Resources.AppResource.GetString("SQL_GET_SUMMARYKC_H3"), sumdate, optcondition, store);
            sb.Append(H2);
            string H3 = string.Format(Resources.AppResource.GetString("SQL_GET_SUMMARYKC_H4"), sumdate, optcondition, store);
            sb.Append(H3);
            string H4 = string.Format(Resources.AppResource.GetString("SQL_GET_SUMMARYKC_H5"), sumdate, optcondition, store);
            sb.Append(H4);
            string H5 = string.Format(Resources.AppResource.GetString("SQL_GET_SUMMARYKC_H6"), sumdate, optcondition, store);
            sb.Append(H5);
            string H6 = string.Format(Resources.AppResource.GetString("SQL_GET_SUMMARYKC_H7"), sumdate, optcondition, store);
            sb.Append(H6);
            string H7 = string.Format(Resources.AppResource.GetString("SQL_GET_SUMMARYKC_H8"), sumdate, optcondition, store);
            sb.Append(H7);
            string H8 = string.Format(Resources.AppResource.GetString("SQL_GET_SUMMARYKC_H9"), sumdate, optcondition, store);
            sb.Append(H8);
            string H9 = string.Format(Resources.AppResource.GetString("SQL_GET_SUMMARYKC_H10"), sumdate, optcondition, store);
            sb.Append(H9);
            string H10 = string.Format(Resources.AppResource.GetString("SQL_GET_SUMMARYKC_H11"), sumdate, optcondition, store);
            sb.Append(H10);
            string H11 = string.Format(Resources.AppResource.GetString("SQL_GET_SUMMARYKC_H12"), sumdate, optcondition, store);
            sb.Append(H11);
            // The eleven blocks are joined in order and placed as one piece between the group
            // column and the group-by text of the H13 wrapper.
            string H12 = sb.ToString();

            string strQry = string.Format(Resources.AppResource.GetString("SQL_GET_SUMMARYKC_H13"), strGroupColumn, H12, strGroupBy);//统计好


            var sqlDB = new SqlDB();
            bResult = sqlDB.ExecQuerySql(strQry, parms, ref strResult, bXmlFormat, bWithSchema);
            OutParameter = strResult;
            return bResult;
        }

        public bool GetBackupSummaryKc(string grouptype, string type, string condition)
        {
            // Backup-database twin of GetSummaryKc; all query building is shared through
            // GetSummaryKc2.
            return this.GetSummaryKc2(grouptype, type, condition,true);
        }


        /// <summary>
        /// 查询零售查询的基础sql
        /// </summary>
        /// <param name="grouptype"></param>
        /// <param name="shopcode"></param>
        /// <param name="Place"></param>
        /// <param name="Da"></param>
        /// <returns></returns>
        private string AssembleKcZrateSqlI3(string grouptype, string shopcode, string Place, string Da)
        {
            string strResult = "";
            string sCondition = "";
            string strGroupColumn = "";
            string strGroupBy = "";

            // Unlike AssembleKcZrateSqlI, a missing shop code is replaced by the WARECODESUM3
            // fragment instead of being left empty, so {0} or {1} of each fragment is never blank.
            if (!string.IsNullOrEmpty(shopcode))
                sCondition = string.Format(Resources.AppResource.GetString("SQL_GET_WARECODESUM2"), shopcode);
            else
                sCondition = Resources.AppResource.GetString("SQL_GET_WARECODESUM3");

            // The department column goes into every fragment whatever grouptype is, while the
            // outer group column below changes with grouptype.
            string strDeptColumn = Resources.AppResource.GetString("SQL_GROUPCOLUMN_DEPT2");

            // Department grouping here uses the DEPT3 pair, not the DEPT pair used by the report
            // methods above.
            if (grouptype.Equals(Resources.AppResource.GetString("OPTYPE_CLASSHZ")))
            {
                strGroupColumn = Resources.AppResource.GetString("SQL_GROUPCOLUMN_CLASS");
                strGroupBy = Resources.AppResource.GetString("SQL_GROUPCOLUMN_CLASS2GROUP");
            }
            else if (grouptype.Equals(Resources.AppResource.GetString("OPTYPE_PRODUCEHZ")))
            {
                strGroupColumn = Resources.AppResource.GetString("SQL_GROUPCOLUMN_PRODUCE");
                strGroupBy = Resources.AppResource.GetString("SQL_GROUPCOLUMN_PRODUCE2GROUP");
            }
            else
            {
                strGroupColumn = Resources.AppResource.GetString("SQL_GROUPCOLUMN_DEPT3");
                strGroupBy = Resources.AppResource.GetString("SQL_GROUPCOLUMN_DEPT3GROUP");
            }

            StringBuilder sb = new StringBuilder();


            // Every fragment takes (Place, condition, department column) except this sales one,
            // which takes (condition, Place, department column).
            string sqlback = string.Format(Resources.AppResource.GetString("SQL_GET_KCZRATE_SALE4"), sCondition, Place, strDeptColumn);//销售
            sb.Append(sqlback);

            string reSql = string.Format(Resources.AppResource.GetString("SQL_GET_KCZRATE_OTHER9"), Place, sCondition, strDeptColumn);//调拨接收
            sb.Append(reSql);

            string shdsql = string.Format(Resources.AppResource.GetString("SQL_GET_KCZRATE_OTHER10"), Place, sCondition, strDeptColumn);//送货单
            sb.Append(shdsql);

            string dsql = string.Format(Resources.AppResource.GetString("SQL_GET_KCZRATE_OTHER11"), Place, sCondition, strDeptColumn);//调出
            sb.Append(dsql);

            string ssql = string.Format(Resources.AppResource.GetString("SQL_GET_KCZRATE_OTHER12"), Place, sCondition, strDeptColumn);//送修
            sb.Append(ssql);

            string rksql = string.Format(Resources.AppResource.GetString("SQL_GET_KCZRATE_OTHER13"), Place, sCondition, strDeptColumn);//采购入库/首饰回收/采购退货/首饰零售退货/盘点调整/折金入库
            sb.Append(rksql);

            string csql = string.Format(Resources.AppResource.GetString("SQL_GET_KCZRATE_OTHER14"), Place, sCondition, strDeptColumn);//生产入库/生产退库
            sb.Append(csql);

            string jsql = string.Format(Resources.AppResource.GetString("SQL_GET_KCZRATE_OTHER15"), Place, sCondition, strDeptColumn);//送检入库/送检返回
            sb.Append(jsql);

            string osql1 = string.Format(Resources.AppResource.GetString("SQL_GET_KCZRATE_OTHER19"), Place, sCondition, strDeptColumn);
            sb.Append(osql1);

            string osql2 = string.Format(Resources.AppResource.GetString("SQL_GET_KCZRATE_OTHER20"), Place, sCondition, strDeptColumn);
            sb.Append(osql2);

            string osql3 = string.Format(Resources.AppResource.GetString("SQL_GET_KCZRATE_OTHER21"), Place, sCondition, strDeptColumn);
            sb.Append(osql3);

            // Da fills {3} of the group wrapper. SumHistoryJxc passes the begin and end labels
            // from resources, so its two copies differ in that label as well as in Place.
            strResult = string.Format(Resources.AppResource.GetString("SQL_GET_KCZRATE_GROUP"), strGroupColumn, sb.ToString(), strGroupBy, Da);

            return strResult;
        }

        public bool SumHistoryJxc(string grouptype, string shopcode, string startdate, string enddate)
        {
            //期初量-按照开始时间算
            string sqlFront = AssembleKcZrateSqlI3(grouptype, shopcode, startdate, Resources.AppResource.GetString("STR_QRYTYPE_BEGIN"));
            // The opening copy is built at startdate and the closing copy at enddate, each with
            // its own label and through the same builder.
            string sqlback = AssembleKcZrateSqlI3(grouptype, shopcode, enddate, Resources.AppResource.GetString("STR_QRYTYPE_ENT"));

            string sCondition2 = "";

            // Same shop rule as the builder: a missing shop code becomes the WARECODESUM3 fragment
            // rather than an empty string.
            if (!string.IsNullOrEmpty(shopcode))
                sCondition2 = string.Format(Resources.AppResource.GetString("SQL_GET_WARECODESUM2"), shopcode);
            else
                sCondition2 = Resources.AppResource.GetString("SQL_GET_WARECODESUM3");

            string strGroupColumn = "";

            // This outer column uses the 2-suffixed variants, a third set distinct from the ones
            // used inside AssembleKcZrateSqlI3.
            if (grouptype.Equals(Resources.AppResource.GetString("OPTYPE_CLASSHZ")))
            {
                strGroupColumn = Resources.AppResource.GetString("SQL_GROUPCOLUMN_CLASS2");
            }
            else if (grouptype.Equals(Resources.AppResource.GetString("OPTYPE_PRODUCEHZ")))
            {
                strGroupColumn = Resources.AppResource.GetString("SQL_GROUPCOLUMN_PRODUCE2");
            }
            else
            {
                strGroupColumn = Resources.AppResource.GetString("SQL_GROUPCOLUMN_DEPT2");
            }

            // All eleven movement queries take the same four arguments: range start, range end,
            // shop condition and group column.
            string sql1 = string.Format(Resources.AppResource.GetString("SQL_SUMHISTORYJXC_1"), startdate, enddate, sCondition2, strGroupColumn);
            string sql2 = string.Format(Resources.AppResource.GetString("SQL_SUMHISTORYJXC_2"), startdate, enddate, sCondition2, strGroupColumn);
            string sql3 = string.Format(Resources.AppResource.GetString("SQL_SUMHISTORYJXC_3"), startdate, enddate, sCondition2, strGroupColumn);
            string sql4 = string.Format(Resources.AppResource.GetString("SQL_SUMHISTORYJXC_4"), startdate, enddate, sCondition2, strGroupColumn);
            string sql5 = string.Format(Resources.AppResource.GetString("SQL_SUMHISTORYJXC_5"), startdate, enddate, sCondition2, strGroupColumn);
            string sql6 = string.Format(Resources.AppResource.GetString("SQL_SUMHISTORYJXC_6"), startdate, enddate, sCondition2, strGroupColumn);
            string sql7 = string.Format(Resources.AppResource.GetString("SQL_SUMHISTORYJXC_7"), startdate, enddate, sCondition2, strGroupColumn);
            string sql8 = string.Format(Resources.AppResource.GetString("SQL_SUMHISTORYJXC_8"), startdate, enddate, sCondition2, strGroupColumn);
            string sql9 = string.Format(Resources.AppResource.GetString("SQL_SUMHISTORYJXC_9"), startdate, enddate, sCondition2, strGroupColumn);
            string sql10 = string.Format(Resources.AppResource.GetString("SQL_SUMHISTORYJXC_10"), startdate, enddate, sCondition2, strGroupColumn);
            string sql11 = string.Format(Resources.AppResource.GetString("SQL_SUMHISTORYJXC_11"), startdate, enddate, sCondition2, strGroupColumn);

            // The order is not numeric: {0} closing copy, {1} opening copy, {2} sql2, {3}–{10}
            // sql4 to sql11, {11} sql1, {12} sql3. Changing this order means renumbering the
            // template placeholders too.
            string strQry = string.Format(Resources.AppResource.GetString("SQL_GET_KCZRATE_SALE5"), sqlback, sqlFront, sql2, sql4, sql5, sql6, sql7, sql8, sql9, sql10, sql11, sql1, sql3);

            var sqlDB = new SqlDB();
            string strResult = "";
            bool bResult = sqlDB.ExecQuerySql(strQry, null, ref strResult, bXmlFormat, bWithSchema);
            this.OutParameter = strResult;
            return bResult;
        }

        /// <summary>
        /// 进销存统计-历史明细
        /// </summary>
        /// <param name="type"></param>
        /// <param name="condition"></param>
        /// <param name="sumdate"></param>
        /// <returns></returns>
        public bool GetDetailKc4History(string type, string condition, string sumdate)
        {
            bool bResult = false;
            string strResult = "";
            string optcondition = "";
            string condition2 = "";
            SqlCeParameter[] parms = ConditionHelper.GetParameters(condition, out optcondition);
            condition2 = optcondition;
            // condition2 starts from the fragment with a.warecode turned back into the bare field
            // name, for use in the first subquery.
            condition2 = condition2.Replace(Resources.AppResource.GetString("FIELD_A_WARECODE"), Resources.AppResource.GetString("FIELD_WARECODE"));
            // An empty fragment becomes the STR_CHARACTER_ONE_EQ1 text. Otherwise createtime is
            // qualified and the AND4 tail appended, so the template always receives a complete
            // condition at {0}.
            if (string.IsNullOrEmpty(condition2))
                condition2 = Resources.AppResource.GetString("STR_CHARACTER_ONE_EQ1");
            else
            {
                condition2 = condition2.Replace(Resources.AppResource.GetString("FIELD_CREATETIME"), Resources.AppResource.GetString("FIELD_A_CREATETIME"));
                condition2 += Resources.AppResource.GetString("STR_AND_CHARACTER4");
            }
            // condition3 is built from the untouched fragment, with its own empty and non-empty
            // forms, for the sales-side subquery.
            string condition3 = optcondition;
            if (string.IsNullOrEmpty(optcondition))
                condition3 = Resources.AppResource.GetString("STR_CHARACTER_ONE_EQ");
            else
                condition3 += Resources.AppResource.GetString("STR_AND_CHARACTER1");
            string strQry1 = string.Format(Resources.AppResource.GetString("SQL_GET_SUMMARYKC_3"), condition2, sumdate);
            string strQry1_J1 = string.Format(Resources.AppResource.GetString("SQL_GET_SUMMARYKC_3_J"), condition3, sumdate);

            string strQry2 = "";

            if (type.Equals(Resources.AppResource.GetString("OPTYPE_RKHZ")))
                strQry2 = strQry1;
            else if (type.Equals(Resources.AppResource.GetString("OPTYPE_XSHZ")))
                strQry2 = strQry1_J1;
            else if (type.Equals(Resources.AppResource.GetString("OPTYPE_KCTJ")))
                strQry2 = strQry1 + strQry1_J1;

            StringBuilder sb = new StringBuilder();
            // U1 to U11 all take (sumdate, condition) and are concatenated in this order into the
            // single {0} of SQL_GET_SUMMARYKC_15.
            string U1 = string.Format(Resources.AppResource.GetString("SQL_GET_SUMMARYKC_4"), sumdate, optcondition);
            sb.Append(U1);
            string U2 = string.Format(Resources.AppResource.GetString("SQL_GET_SUMMARYKC_5"), sumdate, optcondition);
            sb.Append(U2);
            string U3 = string.Format(Resources.AppResource.GetString("SQL_GET_SUMMARYKC_6"), sumdate, optcondition);
            sb.Append(U3);
            string U4 = string.Format(Resources.AppResource.GetString("SQL_GET_SUMMARYKC_7"), sumdate, optcondition);
            sb.Append(U4); 
            string U5 = string.Format(Resources.AppResource.GetString("SQL_GET_SUMMARYKC_8"), sumdate, optcondition);
            sb.Append(U5);
            string U6 = string.Format(Resources.AppResource.GetString("SQL_GET_SUMMARYKC_9"), sumdate, optcondition);
            sb.Append(U6);
            string U7 = string.Format(Resources.AppResource.GetString("SQL_GET_SUMMARYKC_10"), sumdate, optcondition);
            sb.Append(U7);
            string U8 = string.Format(Resources.AppResource.GetString("SQL_GET_SUMMARYKC_11"), sumdate, optcondition);
            sb.Append(U8);
            string U9 = string.Format(Resources.AppResource.GetString("SQL_GET_SUMMARYKC_12"), sumdate, optcondition);
            sb.Append(U9); 
            string U10 = string.Format(Resources.AppResource.GetString("SQL_GET_SUMMARYKC_13"), sumdate, optcondition);
            sb.Append(U10); 
            string U11 = string.Format(Resources.AppResource.GetString("SQL_GET_SUMMARYKC_14"), sumdate, optcondition);
            sb.Append(U11); 
            string U12 = sb.ToString(); 
            string strQry = string.Format(Resources.AppResource.GetString("SQL_GET_SUMMARYKC_15"), U12);

            string strQryf = "";
            // For STR_QRYTYPE_N6 the _L template gets no selected subqueries, and the history
            // block sits at {4}. Other types use _L1, where strQry2 takes {4} and the history
            // block moves to {5}. The business types keep their order around them.
            if (type.Equals(Resources.AppResource.GetString("STR_QRYTYPE_N6")))
                strQryf = string.Format(Resources.AppResource.GetString("SQL_GET_SUMMARYKC_2_L"), optcondition, (int)EBusinessType.采购, (int)EBusinessType.首饰零售退货, (int)EBusinessType.采购入库, strQry, (int)EBusinessType.首饰零售, (int)EBusinessType.商品盘点及调整, (int)EBusinessType.采购退货);
            else
                strQryf = string.Format(Resources.AppResource.GetString("SQL_GET_SUMMARYKC_2_L1"), optcondition, (int)EBusinessType.采购, (int)EBusinessType.首饰零售退货, (int)EBusinessType.采购入库, strQry2, strQry, (int)EBusinessType.首饰零售, (int)EBusinessType.商品盘点及调整, (int)EBusinessType.采购退货);

            var sqlDB = new SqlDB();
            bResult = sqlDB.ExecQuerySql(strQryf, parms, ref strResult, bXmlFormat, bWithSchema);
            OutParameter = strResult;
            return bResult;
        }

        #endregion

        /// <summary>
        /// 查询商品明细
        /// </summary>
        /// <param name="type">表头是进销存统计还是券查询</param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public bool GetDetailKc(string type, string condition)
        {
            // Working-database entry point. GetDetailKc4BackupDb calls the same builder with
            // isBackupdb set to true.
            return this.GetDetailKc2(type, condition,false);
        }

        /// <summary>
        /// 查询商品明细
        /// </summary>
        /// <param name="type">表头是进销存统计还是券查询</param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public bool GetDetailKc2(string type, string condition,bool isBackupdb = false)
        {
            bool bResult = false;
            string strResult = "";
            string optcondition = "";
            string condition2 = "";

            SqlCeParameter[] parms = ConditionHelper.GetParameters(condition, out optcondition);
            condition2 = optcondition;
            // a.warecode goes back to the bare field name for the first subquery, as in
            // GetDetailKc4History.
            condition2 = condition2.Replace(Resources.AppResource.GetString("FIELD_A_WARECODE"), Resources.AppResource.GetString("FIELD_WARECODE"));
            // An empty fragment becomes the ONE_EQ1 text. A non-empty one gets createtime
            // qualified and the AND4 tail appended.
            if (string.IsNullOrEmpty(condition2))
                condition2 = Resources.AppResource.GetString("STR_CHARACTER_ONE_EQ1");
            else
            {
                condition2 = condition2.Replace(Resources.AppResource.GetString("FIELD_CREATETIME"), Resources.AppResource.GetString("FIELD_A_CREATETIME"));
                condition2 += Resources.AppResource.GetString("STR_AND_CHARACTER4");
            }

            // The sales-side condition is taken from the untouched fragment, so it keeps the
            // a.warecode form that condition2 removed.
            string condition3 = optcondition;
            if (string.IsNullOrEmpty(optcondition))
                condition3 = Resources.AppResource.GetString("STR_CHARACTER_ONE_EQ");
            else
                condition3 += Resources.AppResource.GetString("STR_AND_CHARACTER1");

            // This suffix is added only after condition2 and condition3 were copied, so neither of
            // them carries the WHERE2 or AND2 text; only the outer template gets it.
            if (string.IsNullOrEmpty(optcondition))
                optcondition = Resources.AppResource.GetString("STR_WHERE_CHARACTER2");
            else
                optcondition += Resources.AppResource.GetString("STR_AND_CHARACTER2");

            // Unlike the history variant, these subqueries take only the condition and no cut-off
            // date.
            string strQry1 = string.Format(Resources.AppResource.GetString("SQL_GET_SUMMARYKC_16"), condition2);
            string strQry1_J1 = string.Format(Resources.AppResource.GetString("SQL_GET_SUMMARYKC_16_J"), condition3);

            string strQry2 = "";

            if (type.Equals(Resources.AppResource.GetString("OPTYPE_RKHZ")))
                strQry2 = strQry1;
            else if (type.Equals(Resources.AppResource.GetString("OPTYPE_XSHZ")))
                strQry2 = strQry1_J1;
            else if (type.Equals(Resources.AppResource.GetString("OPTYPE_KCTJ")))
                strQry2 = strQry1 + strQry1_J1;

            string strQryf = "";
            // _17 receives no subquery. _17_J1 puts strQry2 at {4} between the business types,
            // which shifts 首饰零售 and the types after it one slot later.
            if (type.Equals(Resources.AppResource.GetString("STR_QRYTYPE_N6")))
                strQryf = string.Format(Resources.AppResource.GetString("SQL_GET_SUMMARYKC_17"), optcondition, (int)EBusinessType.采购, (int)EBusinessType.首饰零售退货, (int)EBusinessType.采购入库, (int)EBusinessType.首饰零售, (int)EBusinessType.商品盘点及调整, (int)EBusinessType.采购退货);
            else
                strQryf = string.Format(Resources.AppResource.GetString("SQL_GET_SUMMARYKC_17_J1"), optcondition, (int)EBusinessType.采购, (int)EBusinessType.首饰零售退货, (int)EBusinessType.采购入库, strQry2, (int)EBusinessType.首饰零售, (int)EBusinessType.商品盘点及调整, (int)EBusinessType.采购退货);


            var sqlDB = new SqlDB();
            // The same SQL runs against the backup database or the working one, depending on the
            // flag.
            if (isBackupdb)
                bResult = sqlDB.ExecQuerySql4BackupDb(strQryf, parms, ref strResult, bXmlFormat, bWithSchema);
            else 
                bResult = sqlDB.ExecQuerySql(strQryf, parms, ref strResult, bXmlFormat, bWithSchema);
            this.OutParameter = strResult;
            return bResult;
        }
        /// <summary>
        /// 备份数据库路径下的商品明细
        /// </summary>
        /// <param name="type"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public bool GetDetailKc4BackupDb(string type, string condition)
        {
            // Backup-database entry point for the product detail report.
            return this.GetDetailKc2(type, condition,true);
        }
        /// <summary>
        /// 库存历史统计信息
        /// </summary>
        /// <param name="date"></param>
        /// <param name="grouptype"></param>
        /// <param name="type"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public bool GetHistorySummaryKc(string date, string grouptype, string type, string condition)
        {
            bool bResult = false;
            string strResult = "";
            string optcondition = "";
            SqlCeParameter[] parms = ConditionHelper.GetParameters(condition, out optcondition);
            // The first subquery uses SQL_GET_WARECODE with a.warecode turned back into the bare
            // field. The second uses SUMMARYKC_18 with the fragment unchanged.
            string strQry1 = string.Format(Resources.AppResource.GetString("SQL_GET_WARECODE"), optcondition.Replace(Resources.AppResource.GetString("FIELD_A_WARECODE"), Resources.AppResource.GetString("FIELD_WARECODE")));
            string strQry1_J1 = string.Format(Resources.AppResource.GetString("SQL_GET_SUMMARYKC_18"), optcondition);

            string strQry2 = "";

            if (type.Equals(Resources.AppResource.GetString("OPTYPE_RKHZ")))
                strQry2 = strQry1;
            else if (type.Equals(Resources.AppResource.GetString("OPTYPE_XSHZ")))
                strQry2 = strQry1_J1;
            else if (type.Equals(Resources.AppResource.GetString("OPTYPE_KCTJ")))
                strQry2 = strQry1 + strQry1_J1;

            string strGroupColumn = "";
            string strGroupBy = "";

            // Same HZ grouping pairs as GetSummaryKc2, with department grouping as the fallback.
            if (grouptype.Equals(Resources.AppResource.GetString("OPTYPE_CLASSHZ")))
            {
                strGroupColumn = Resources.AppResource.GetString("SQL_GROUPCOLUMN_CLASS");
                strGroupBy = Resources.AppResource.GetString("SQL_GROUPCOLUMN_CLASSHZ");
            }
            else if (grouptype.Equals(Resources.AppResource.GetString("OPTYPE_PRODUCEHZ")))
            {
                strGroupColumn = Resources.AppResource.GetString("SQL_GROUPCOLUMN_PRODUCE");
                strGroupBy = Resources.AppResource.GetString("SQL_GROUPCOLUMN_PRODUCEHZ");
            }
            else
            {
                strGroupColumn = Resources.AppResource.GetString("SQL_GROUPCOLUMN_DEPT");
                strGroupBy = Resources.AppResource.GetString("SQL_GROUPCOLUMN_DEPTHZ");
            }


            // The outer template _A receives condition, subqueries and grouping pair in the same
            // order as SQL_GET_SUMMARYKC_2.
            string strQry = string.Format(Resources.AppResource.GetString("SQL_GET_SUMMARYKC_A"), optcondition, strQry2, strGroupColumn, strGroupBy);


            var sqlDB = new SqlDB();
            bResult = sqlDB.ExecQuerySql(strQry, parms, ref strResult, bXmlFormat, bWithSchema);
            OutParameter = strResult;
            return bResult;
        }

        /// <summary>
        /// 取得石料商品库存信息-多条件查询
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public bool GetStoneWareKc(string condition)
        {
            bool bResult = false;
            string strResult = "";
            string optcondition = "";

            SqlCeParameter[] parms = ConditionHelper.GetParameters(condition, out optcondition);
            // With no condition, the STR_WHERE_CHARACTER text stands in for the whole where. With
            // one, the FIELD_NOSALEORDERNO tail is appended, so the template gets a different
            // clause in each case.
            if (string.IsNullOrEmpty(optcondition))
                optcondition = Resources.AppResource.GetString("STR_WHERE_CHARACTER");
            else
                optcondition = optcondition + Resources.AppResource.GetString("FIELD_NOSALEORDERNO");

            string strQry = string.Format(Resources.AppResource.GetString("SQL_GET_STONEWAREKC"), optcondition);

            var sqlDB = new SqlDB();
            bResult = sqlDB.ExecQuerySql(strQry, parms, ref strResult, bXmlFormat, bWithSchema);
            OutParameter = strResult;
            return bResult;
        }

        /// <summary>
        /// 获取商品信息-主表
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public bool GetWareKc(string condition)
        {
            bool bResult = false;
            string strResult = "";
            string optcondition = "";
            SqlCeParameter[] parms = ConditionHelper.GetParameters(condition, out optcondition);

            // The in-stock and out-of-stock status values go in as integers at {0} and {1}, ahead
            // of the condition at {2}.
            string strQry = string.Format(Resources.AppResource.GetString("SQL_GET_WAREKC"), (int)EWareStatus.入库, (int)EWareStatus.出库, optcondition);

            var sqlDB = new SqlDB();
            bResult = sqlDB.ExecQuerySql(strQry, parms, ref strResult, bXmlFormat, bWithSchema);
            OutParameter = strResult;
            return bResult;
        }



        /// <summary>
        /// 获取所有条码(用于往局端寄送备份数据)
        /// </summary>
        /// <returns></returns>
        public bool GetAllWarecode()
        {
            bool bResult = false;
            string strResult = "";
            // Formatting with no arguments still parses the template, so it must not contain
            // unescaped braces.
            string strQry = string.Format(Resources.AppResource.GetString("SQL_GET_ALLWARECODE"));

            var sqlDB = new SqlDB();
            bResult = sqlDB.ExecQuerySql(strQry, null, ref strResult, bXmlFormat, bWithSchema);
            OutParameter = strResult;
            return bResult;
        }

        /// <summary>
        /// 获取区域内所有的商户
        /// </summary>
        /// <param name="warecode"></param>
        /// <returns></returns>
        public bool GetAllShopcodes(string warecode)
        {
            bool bResult = false;
            string strResult = "";
            // The code is formatted straight into the template text, and no parameters are bound.
            string strQry = string.Format(Resources.AppResource.GetString("SQL_GET_ALLSHOPCODES"), warecode);

            var sqlDB = new SqlDB();
            bResult = sqlDB.ExecQuerySql(strQry, null, ref strResult, bXmlFormat, bWithSchema);
            OutParameter = strResult;
            return bResult;
        }

        /// <summary>
        /// 获取商品信息-用于调价
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public bool GetWareKc4ModifyPrice(string condition)
        {
            bool bResult = false;
            string strResult = "";
            string optcondition = "";
            SqlCeParameter[] parms = ConditionHelper.GetParameters(condition, out optcondition);
            // The condition fragment goes into {0} and its parameters are bound unchanged.
            string strQry = string.Format(Resources.AppResource.GetString("SQL_GET_WAREKCMODIFYPRICE"), optcondition);

            var sqlDB = new SqlDB();
            bResult = sqlDB.ExecQuerySql(strQry, parms, ref strResult, bXmlFormat, bWithSchema);
            OutParameter = strResult;
            return bResult;
        }


        /// <summary>
        /// 获取商品信息-用于调价
        /// </summary>
        /// <param name="warecode"></param>
        /// <param name="shopcode"></param>
        /// <returns></returns>
        public bool GetWareKc4updateByCode(string warecode, string shopcode)
        {
            bool bResult = false;
            string strResult = "";
            string SalePlaceId = string.Empty;
            string SerialNumber = string.Empty;

            // ExtraNum tries to split the code into a serial number and a sale-place id; a
            // negative return means it could not.
            int nExsu = Utility.StringDealer.ExtraNum(warecode, ref SerialNumber, ref SalePlaceId);

            if (nExsu < 0)  //没有生成柜组编码
            {
                // Fallback: if the code starts with the configured shop code, that prefix becomes
                // the sale place and the rest the serial number. Example: shop code AB and code
                // AB0012 give sale place AB and serial 0012. A shorter code, or one with a
                // different start, keeps whatever ExtraNum left in the two strings.
                if (warecode.Length >= SystemConfig.shopcode.Length)
                {
                    if (warecode.Substring(0, SystemConfig.shopcode.Length) == SystemConfig.shopcode)
                    {
                        SalePlaceId = SystemConfig.shopcode;
                        SerialNumber = warecode.Substring(SystemConfig.shopcode.Length);
                    }
                }

            }

            // The code and both parts are formatted into the filter text. An optional shop filter
            // is appended before the whole filter is wrapped by SQL_GET_WAREKCINFOBYCODE.
            string strQry = string.Format(Resources.AppResource.GetString("SQL_GET_WAREKCMODIFYPRICE1"), warecode, SalePlaceId, SerialNumber);
            if (!string.IsNullOrEmpty(shopcode))
                strQry += string.Format(Resources.AppResource.GetString("FORMAT_AND_FIELD_STRING"), shopcode);

            string strSql = string.Format(Resources.AppResource.GetString("SQL_GET_WAREKCINFOBYCODE"), strQry);

            var sqlDB = new SqlDB();
            bResult = sqlDB.ExecQuerySql(strSql, null, ref strResult, bXmlFormat, bWithSchema);
            OutParameter = strResult;
            return bResult;
        }

        /// <summary>
        /// 获取商品信息-用于调价
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public bool GetWareKc4update(string condition)
        {
            bool bResult = false;
            string strResult = "";
            string optcondition = "";
            SqlCeParameter[] parms = ConditionHelper.GetParameters(condition, out optcondition);
            // Same pattern as GetStoneWareKc, but an empty condition uses STR_WHERE_CHARACTER1
            // instead of STR_WHERE_CHARACTER.
            if (string.IsNullOrEmpty(optcondition))
                optcondition = Resources.AppResource.GetString("STR_WHERE_CHARACTER1");
            else
                optcondition = optcondition + Resources.AppResource.GetString("FIELD_NOSALEORDERNO");
            string strQry = string.Format(Resources.AppResource.GetString("SQL_GET_WAREKC4UPDATE"), optcondition);

            var sqlDB = new SqlDB();
            bResult = sqlDB.ExecQuerySql(strQry, parms, ref strResult, bXmlFormat, bWithSchema);
            OutParameter = strResult;
            return bResult;
        }

        /// <summary>
        /// 取得商品信息-明细
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public bool GetWareKc4Detail(string condition)
        {
            bool bResult = false;
            string strResult = "";
            string optcondition = "";
            SqlCeParameter[] parms = ConditionHelper.GetParameters(condition, out optcondition);
            string strQry = string.Format(Resources.AppResource.GetString("SQL_GET_WAREKC4DETAIL"), optcondition);

            var sqlDB = new SqlDB();
            bResult = sqlDB.ExecQuerySql(strQry, parms, ref strResult, bXmlFormat, bWithSchema);
            OutParameter = strResult;
            return bResult;
        }
        /// <summary>
        /// 获取旧料商品信息,条码，白条标识
        /// </summary>
        /// <param name="strQueryInfo"></param>
        /// <returns></returns>
        public bool GetWareOldGoldInfo(string strQueryInfo)
        {
            bool bResult = false;
            string strResult = "";

            // The input must split into at least four parts: code, second code, prefix flag and
            // strict flag. A null result or fewer parts returns false with the raw input in the
            // message.
            string[] queryStrs = Utility.StringDealer.ParseStringParam_sx(strQueryInfo);
            if (queryStrs == null || queryStrs.Length < 4)
            {
                OutParameter = Resources.AppResource.GetString("MSG_WRONG_STRQUERYINFO") + strQueryInfo; ;
                return false;
            }

            string strCode = queryStrs[0];
            string strCode2 = queryStrs[1];
            // bool.Parse accepts only true or false, in any letter case. Anything else throws
            // FormatException, which this method does not catch.
            bool isPre = bool.Parse(queryStrs[2].ToLower());
            bool isStrict = bool.Parse(queryStrs[3].ToLower());

            //strCode为条码,那么strCode2指的柜组编码
            //strCode为商品名称,那么strCode2指表面工艺
            string strSpecQry = "";
            string strFuzzyQry = "";
            string strQry = "";

            // isPre with isStrict uses the base template and template 1; isPre without strict uses
            // templates 2 and 3. Without isPre only the base template is used, and the second half
            // is dropped.
            if (isPre)
            {
                if (isStrict)
                {
                    strSpecQry = Resources.AppResource.GetString("SQL_GET_WAREOLDGOLDINFO");
                    strFuzzyQry = Resources.AppResource.GetString("SQL_GET_WAREOLDGOLDINFO1");
                }
                else
                {
                    strSpecQry = Resources.AppResource.GetString("SQL_GET_WAREOLDGOLDINFO2");
                    strFuzzyQry = Resources.AppResource.GetString("SQL_GET_WAREOLDGOLDINFO3");
                }
            }
            else
            {
                strSpecQry = Resources.AppResource.GetString("SQL_GET_WAREOLDGOLDINFO");
                strFuzzyQry = "";
            }

            // The array has room for four parameters, but at most two are filled, in the order
            // their conditions are appended: product code first, then counter code.
            SqlCeParameter[] pars = new SqlCeParameter[4];
            int nIndex = 0;
            // An empty part adds neither a condition nor a parameter, so with both parts empty
            // neither template gets an extra filter.
            if (strCode.Length > 0)
            {
                // The same and-clause goes onto both halves, because with isPre the two halves are
                // concatenated and each needs its own filter.
                strSpecQry += Resources.AppResource.GetString("FORMAT_AND_FIELD_STRING");
                strFuzzyQry += Resources.AppResource.GetString("FORMAT_AND_FIELD_STRING");
                pars[nIndex++] = new SqlCeParameter(Resources.AppResource.GetString("PARAM_WARECODE"), strCode);
            }
            if (strCode2.Length > 0)
            {
                strSpecQry += Resources.AppResource.GetString("FORMAT_AND_FIELD1_STRING");
                strFuzzyQry += Resources.AppResource.GetString("FORMAT_AND_FIELD1_STRING");
                pars[nIndex++] = new SqlCeParameter(Resources.AppResource.GetString("PARAM_COUNTERID"), strCode2);
            }

            SqlDB sqlDB = new SqlDB();
            // The halves are joined only for prefix queries. Otherwise the fuzzy half and the
            // clauses appended to it are discarded.
            if (isPre)
                strQry = strSpecQry + strFuzzyQry;
            else
                strQry = strSpecQry;
            bResult = sqlDB.ExecQuerySql(strQry, pars, ref strResult, bXmlFormat, bWithSchema);
            OutParameter = strResult;
            return bResult;
        }



        /// <summary>
        /// 按商品条码查找商品进入老料
        /// </summary>
        /// <param name="opcode"></param>
        /// <param name="warecodelist"></param>
        /// <returns></returns>
        public bool Ware2Old(string opcode, string warecodelist)
        {
            // Each row of the XML table describes one product to move into old stock. A null table
            // returns false with the raw input in the message, while an empty table still runs
            // ExecSQLTran with nothing queued.
            var dtXml = XMLDataSetConverter.XMLToDataTable(warecodelist);
            if (dtXml == null)
            {
                OutParameter = Resources.AppResource.GetString("MSG_WRONG_OPCODE") + warecodelist;
                return false;
            }

            var sqlDB = new SqlDB();

            var cnt = dtXml.Rows.Count;
            for (var rowid = 0; rowid < cnt; rowid++)
            {
                // Each row only queues statements on the shared SqlDB. Nothing is written until
                // ExecSQLTran runs all rows' statements together.
                Ware2Old(ref sqlDB, dtXml.Rows[rowid], opcode);
            }

            string result = "";
            // A failing run puts its message in OutParameter. A successful one leaves OutParameter
            // as it was.
            bool bResults = sqlDB.ExecSQLTran(ref result);
            if (!bResults)
                OutParameter = result;
            return bResults;
        }

        /// <summary>
        /// 商品转旧料
        /// </summary>
        /// <param name="Db"></param>
        /// <param name="row"></param>
        /// <param name="opcode"></param>
        private void Ware2Old(ref SqlDB Db, DataRow row, string opcode)
        {
            //判断商品存在于旧料库
            if (!warecodeInOld(ref Db, row[Resources.AppResource.GetString("COL_WAREINFO_WARECODE")].ToString(), row[Resources.AppResource.GetString("COLUMN_SHOPCODE")].ToString(), false))
            {
                // Product not yet in old stock: queue a plain insert keyed by code and shop. The
                // existence check above queries the database at once, outside the pending batch,
                // so it cannot see statements queued for earlier rows; two rows with the same code
                // both see the state from before the call.
                var strQry1 = string.Format(Resources.AppResource.GetString("SQL_ADD_OLDGOLDORDER"));
                var pars1 = new SqlCeParameter[]{
                    new SqlCeParameter(Resources.AppResource.GetString("PARAM_WARECODE"),row[Resources.AppResource.GetString("COL_WAREINFO_WARECODE")].ToString()),
                    new SqlCeParameter(Resources.AppResource.GetString("PARAM_COUNTERID"),row[Resources.AppResource.GetString("COLUMN_SHOPCODE")].ToString())
                 };
                Db.AddSQL(strQry1, pars1);
            }
            else
            {
                // Product already in old stock: queue the variant that also carries the weight as
                // a double and the sale price through str2int32.
                var strQry1 = Resources.AppResource.GetString("SQL_ADD_OLDGOLDORDER2");
                var pars1 = new SqlCeParameter[]
                {
                    new SqlCeParameter(Resources.AppResource.GetString("PARAM_WARECODE"),row[Resources.AppResource.GetString("COL_WAREINFO_WARECODE")].ToString()),
                    new SqlCeParameter(Resources.AppResource.GetString("PARAM_COUNTERID"),row[Resources.AppResource.GetString("COLUMN_SHOPCODE")].ToString()),
                    new SqlCeParameter(Resources.AppResource.GetString("PARAM_COL_LAB1"),StringConvert.str2double(row[Resources.AppResource.GetString("COLUMN_WEIGHT")].ToString())),
                    new SqlCeParameter(Resources.AppResource.GetString("PARAM_COLUMN_SALEPRICE"), StringConvert.str2int32(row[Resources.AppResource.GetString("COL_WAREINFO_SALEPRICE")].ToString()))
                };
                Db.AddSQL(strQry1, pars1);
            }

            // Whichever branch ran, this statement is queued next for every row, with the 商品转旧料
            // status value as its state parameter.
            var strQry3 = Resources.AppResource.GetString("SQL_ADD_OLDGOLDORDER4");
            var pars3 = new SqlCeParameter[]{
                 new SqlCeParameter(Resources.AppResource.GetString("PARAM_WARECODE"),row[Resources.AppResource.GetString("COL_WAREINFO_WARECODE")].ToString()),
                 new SqlCeParameter(Resources.AppResource.GetString("PARAM_COUNTERID"),row[Resources.AppResource.GetString("COLUMN_SHOPCODE")].ToString()),
                 new SqlCeParameter(Resources.AppResource.GetString("PARAM_STATE"),SystemDicts.Ware_Status_type.商品转旧料)
             };
            Db.AddSQL(strQry3, pars3);

            // Last, a record with code, counter, shop, weight, price, clearing price, rate and
            // operator is queued. The product code is bound twice, as PARAM_WARECODE and as
            // PARAM_SAYCODE.
            var strQry4 = Resources.AppResource.GetString("SQL_ADD_OLDGOLDORDER5");
            var pars4 = new SqlCeParameter[]
            {
                new SqlCeParameter(Resources.AppResource.GetString("PARAM_WARECODE"),row[Resources.AppResource.GetString("COL_WAREINFO_WARECODE")].ToString()),
                new SqlCeParameter(Resources.AppResource.GetString("PARAM_SALEPLACEID"),row[Resources.AppResource.GetString("COLUMN_COUNTER")].ToString()),
                new SqlCeParameter(Resources.AppResource.GetString("PARAM_COUNTERID"),row[Resources.AppResource.GetString("COLUMN_SHOPCODE")].ToString()),
                new SqlCeParameter(Resources.AppResource.GetString("PARAM_SAYCODE"),row[Resources.AppResource.GetString("COL_WAREINFO_WARECODE")].ToString()),
                new SqlCeParameter(Resources.AppResource.GetString("PARAM_COL_LAB1"),StringConvert.str2double(row[Resources.AppResource.GetString("COLUMN_WEIGHT")].ToString())),
                new SqlCeParameter(Resources.AppResource.GetString("PARAM_COLUMN_SALEPRICE"), StringConvert.str2int32(row[Resources.AppResource.GetString("COL_WAREINFO_SALEPRICE")].ToString())),
                new SqlCeParameter(Resources.AppResource.GetString("PARAM_PRISEPICKWEIGHT"),StringConvert.str2double(row[Resources.AppResource.GetString("COL_CLEARPRICE")].ToString())),//结料价
                new SqlCeParameter(Resources.AppResource.GetString("PARAM_EXCHRATE"), StringConvert.str2int32(row[Resources.AppResource.GetString("COLUMN_EXCHRATE")].ToString())),//买入价【折旧率】
                new SqlCeParameter(Resources.AppResource.GetString("PARAM_OPCODE"), opcode)
            };
            Db.AddSQL(strQry4, pars4);
        }

        /// <summary>
        /// 旧料转商品
        /// </summary>
        /// <param name="opcode"></param>
        /// <param name="warecodelist"></param>
        /// <returns></returns>
        public bool Old2Ware(string opcode, string warecodelist)
        {
            var dtXml = XMLDataSetConverter.XMLToDataTable(warecodelist);
            // Unlike Ware2Old, an empty table is rejected here too, so ExecSQLTran never runs with
            // an empty batch.
            if (dtXml == null || dtXml.Rows.Count == 0)
            {
                OutParameter = Resources.AppResource.GetString("MSG_WRONG_OPCODE") + warecodelist;
                return false;
            }

            var sqlDB = new SqlDB();

            var cnt = dtXml.Rows.Count;
            for (var rowid = 0; rowid < cnt; rowid++)
            {
                Old2Ware(ref sqlDB, dtXml.Rows[rowid], opcode);
            }

            string result = "";
            bool bResults = sqlDB.ExecSQLTran(ref result);
            if (!bResults)
                OutParameter = result;
            return bResults;
        }
        private void Old2Ware(ref SqlDB Db, DataRow row, string opcode)
        {
            // SQL_ADD_WARE is queued first for every row, before any branch.
            var strQry1 = Resources.AppResource.GetString("SQL_ADD_WARE");
            var pars1 = new SqlCeParameter[]{
                 new SqlCeParameter(Resources.AppResource.GetString("PARAM_WARECODE"),row[Resources.AppResource.GetString("COL_WAREINFO_WARECODE")].ToString()),
                 new SqlCeParameter(Resources.AppResource.GetString("PARAM_COUNTERID"),row[Resources.AppResource.GetString("COLUMN_SHOPCODE")].ToString())
             };
            Db.AddSQL(strQry1, pars1);
            string sWarecode = "";
            // The first lookup uses the COLUMN_SHOPCODE1 value, not the product code, against the
            // old-stock query (bOld true). Its result decides which code ends up in sWarecode.
            if (!warecodeInOld(ref Db, row[Resources.AppResource.GetString("COLUMN_SHOPCODE1")].ToString(), row[Resources.AppResource.GetString("COLUMN_SHOPCODE")].ToString(), true))
            {
                // Not found: the COLUMN_SHOPCODE1 value becomes the SAYCODE. OLDGOLDORDER6 gets
                // it, the counter, the operator and the product code as literal text, plus bound
                // code and shop parameters.
                sWarecode = row[Resources.AppResource.GetString("COLUMN_SHOPCODE1")].ToString();
                var strQry = string.Format(Resources.AppResource.GetString("SQL_ADD_OLDGOLDORDER6"), row[Resources.AppResource.GetString("COLUMN_SHOPCODE1")], row[Resources.AppResource.GetString("COLUMN_COUNTER")], opcode, row[Resources.AppResource.GetString("COL_WAREINFO_WARECODE")].ToString());
                var pars = new SqlCeParameter[]
                {
                    new SqlCeParameter(Resources.AppResource.GetString("PARAM_WARECODE"),row[Resources.AppResource.GetString("COL_WAREINFO_WARECODE")].ToString()),
                    new SqlCeParameter(Resources.AppResource.GetString("PARAM_COUNTERID"),row[Resources.AppResource.GetString("COLUMN_SHOPCODE")].ToString())};
                Db.AddSQL(strQry, pars);
            }
            else
            {
                // Found: the product code becomes the SAYCODE. A second lookup on the product code
                // then picks between updating the existing record with weight and price
                // (OLDGOLDORDER8) and the OLDGOLDORDER9 statement with the operator formatted in.
                sWarecode = row[Resources.AppResource.GetString("COL_WAREINFO_WARECODE")].ToString();
                if (warecodeInOld(ref Db, row[Resources.AppResource.GetString("COL_WAREINFO_WARECODE")].ToString(), row[Resources.AppResource.GetString("COLUMN_SHOPCODE")].ToString(), true))
                {
                    var strQry2 = Resources.AppResource.GetString("SQL_ADD_OLDGOLDORDER8");
                    var pars2 = new SqlCeParameter[]
                    {
                        new SqlCeParameter(Resources.AppResource.GetString("PARAM_WARECODE"),row[Resources.AppResource.GetString("COL_WAREINFO_WARECODE")].ToString()),
                        new SqlCeParameter(Resources.AppResource.GetString("PARAM_COUNTERID"),row[Resources.AppResource.GetString("COLUMN_SHOPCODE")].ToString()),
                        new SqlCeParameter(Resources.AppResource.GetString("PARAM_COL_LAB1"),StringConvert.str2double(row[Resources.AppResource.GetString("COLUMN_WEIGHT")].ToString())),
                        new SqlCeParameter(Resources.AppResource.GetString("PARAM_COLUMN_SALEPRICE"), StringConvert.str2int32(row[Resources.AppResource.GetString("COL_WAREINFO_SALEPRICE")].ToString()))
                    };
                    Db.AddSQL(strQry2, pars2);
                }
                else
                {
                    var strQry2 = string.Format(Resources.AppResource.GetString("SQL_ADD_OLDGOLDORDER9"), opcode);
                    var pars2 = new SqlCeParameter[]{
                        new SqlCeParameter(Resources.AppResource.GetString("PARAM_WARECODE"),row[Resources.AppResource.GetString("COL_WAREINFO_WARECODE")].ToString()),
                        new SqlCeParameter(Resources.AppResource.GetString("PARAM_COUNTERID"),row[Resources.AppResource.GetString("COLUMN_SHOPCODE")].ToString())
                    };
                    Db.AddSQL(strQry2, pars2);
                }
            }

            // The final record is queued for every row, with SAYCODE set to whichever code the
            // branch above chose.
            var strQry4 = Resources.AppResource.GetString("SQL_ADD_OLDGOLDORDER11");
            var Pars4 = new SqlCeParameter[]
            {
                new SqlCeParameter(Resources.AppResource.GetString("PARAM_WARECODE"),row[Resources.AppResource.GetString("COL_WAREINFO_WARECODE")].ToString()),
                new SqlCeParameter(Resources.AppResource.GetString("PARAM_SALEPLACEID"),row[Resources.AppResource.GetString("COLUMN_COUNTER")].ToString()),
                new SqlCeParameter(Resources.AppResource.GetString("PARAM_COUNTERID"),row[Resources.AppResource.GetString("COLUMN_SHOPCODE")].ToString()),
                new SqlCeParameter(Resources.AppResource.GetString("PARAM_SAYCODE"),sWarecode),
                new SqlCeParameter(Resources.AppResource.GetString("PARAM_COL_LAB1"),StringConvert.str2double(row[Resources.AppResource.GetString("COLUMN_WEIGHT")].ToString())),
                new SqlCeParameter(Resources.AppResource.GetString("PARAM_COLUMN_SALEPRICE"), StringConvert.str2int32(row[Resources.AppResource.GetString("COL_WAREINFO_SALEPRICE")].ToString())),
                new SqlCeParameter(Resources.AppResource.GetString("PARAM_PRISEPICKWEIGHT"),StringConvert.str2double(row[Resources.AppResource.GetString("COL_CLEARPRICE")].ToString())),//买入价
                new SqlCeParameter(Resources.AppResource.GetString("PARAM_EXCHRATE"), StringConvert.str2int32(row[Resources.AppResource.GetString("COLUMN_EXCHRATE")].ToString())),//折旧率
                new SqlCeParameter(Resources.AppResource.GetString("PARAM_OPCODE"), opcode)

            };
            Db.AddSQL(strQry4, Pars4);
        }

        /// <summary>
        /// 取得商品明细
        /// </summary>
        /// <param name="warecode"></param>
        /// <param name="countercode"></param>
        /// <returns></returns>
        public bool GetWareDetail(string warecode, string countercode)
        {
            bool bResult = false;
            string strResult = "";
            // Product code and counter are both bound as parameters; nothing is formatted into the
            // text.
            string strQry = Resources.AppResource.GetString("SQL_GET_W_WareDetail"); ;
            var Pars = new SqlCeParameter[] { new SqlCeParameter(Resources.AppResource.GetString("PARAM_WARECODE"), warecode), new SqlCeParameter(Resources.AppResource.GetString("PARAM_COUNTERID"), countercode) };
            var sqlDB = new SqlDB();
            bResult = sqlDB.ExecQuerySql(strQry, Pars, ref strResult, bXmlFormat, bWithSchema);
            OutParameter = strResult;
            return bResult;
        }

        /// <summary>
        /// 查找商品是否已在柜台
        /// </summary>
        /// <param name="warecode"></param>
        /// <returns></returns>
        public bool WareExist(string warecode)
        {
            bool bResult = false;
            string strResult = "";
            // Only the product code is bound, so the template decides which rows count as already
            // on a counter.
            string strQry = Resources.AppResource.GetString("SQL_WAREEXIST");
            var Pars = new SqlCeParameter[] { new SqlCeParameter(Resources.AppResource.GetString("PARAM_WARECODE"), warecode) };
            var sqlDB = new SqlDB();
            bResult = sqlDB.ExecQuerySql(strQry, Pars, ref strResult, bXmlFormat, bWithSchema);
            OutParameter = strResult;
            return bResult;
        }

        /// <summary>
        /// 判断商品是否已存在于旧料库
        /// </summary>
        /// <param name="Db"></param>
        /// <param name="code"></param>
        /// <param name="shopcode"></param>
        /// <param name="bOld"></param>
        /// <returns></returns>
        private bool warecodeInOld(ref SqlDB Db, string code, string shopcode, bool bOld)
        {
            try
            {
                string strMsg = "";
                // Opens the connection on the caller's SqlDB. If opening fails, the answer is
                // false, which both callers read as not present.
                if (!Db.OpenDB(ref strMsg))
                    return false;
                string strQry = "";
                // bOld picks between the two existence queries: Ware2Old passes false, Old2Ware
                // passes true.
                if (bOld)
                    strQry = Resources.AppResource.GetString("SQL_WAREINOLD");
                else
                    strQry = Resources.AppResource.GetString("SQL_WAREINOLD1");
                var sqlPars = new SqlCeParameter[]{
                    new SqlCeParameter(Resources.AppResource.GetString("PARAM_WARECODE"),code),
                    new SqlCeParameter(Resources.AppResource.GetString("PARAM_COUNTERID"),shopcode)};
                Db.SqlStr = strQry;
                // Any positive count means present. Example: a count of 0 gives false, a count of
                // 2 gives true.
                long ncnt = Db.CountNum(sqlPars, ref strMsg);
                Db.CloseDB();
                if (ncnt > 0)
                    return true;
                return false;
            }
            catch (Exception)
            {
            }
            finally
            {
                // The finally block closes the connection on every exit, including when an
                // exception is swallowed and the method falls through to false.
                Db.CloseDB();
            }
            return false;
        }
        #endregion

        /// <summary>
        /// 按商品条码查找商品进入老料
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public bool GetWare2OldInfo(string condition)
        {
            bool bResult = false;
            string strResult = "";

            string strQry = string.Format(Resources.AppResource.GetString("SQL_GET_WARE2OLDINFO"));
            string optcondition = "";
            SqlCeParameter[] parms = ConditionHelper.GetParameters(condition, out optcondition);
            // The fragment is appended only when the raw condition is non-empty, and it goes
            // straight onto the end of the base query text.
            if (!string.IsNullOrEmpty(condition))
                strQry += optcondition;

            var sqlDB = new SqlDB();
            bResult = sqlDB.ExecQuerySql(strQry, parms, ref strResult, bXmlFormat, bWithSchema);
            OutParameter = strResult;
            return bResult;
        }

        /// <summary>
        /// 取得商品信息-用于订单
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public bool GetHighWareKcInfo(string condition)
        {
            // Default overload: bIncludeAll is false, so the builder adds the stock filter.
            return this.GetHighWareKcInfo(condition, false);
        }

        /// <summary>
        /// 取得商品信息-用于订单
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="bIncludeAll">包括所有商品，无论入库还是出库</param>
        /// <returns></returns>
        public bool GetHighWareKcInfo(string condition, bool bIncludeAll)
        {
            bool bResult = false;
            string strResult = "";


            SqlCeParameter[] parms = null;
            // The builder returns the SQL and fills parms from the same condition, and both go to
            // SqlDB together.
            var strQry = AssembleHighWareKcInfo(condition, bIncludeAll, out parms);
            var sqlDB = new SqlDB();
            bResult = sqlDB.ExecQuerySql(strQry, parms, ref strResult, bXmlFormat, bWithSchema);
            OutParameter = strResult;
            return bResult;
        }
        /// <summary>
        /// 全串自动补全,获取商品信息
        /// </summary>
        /// <param name="warecode"></param>
        /// <param name="shopcode"></param>
        /// <returns></returns>
        public bool GetWareKcInfoByCode(string warecode, string shopcode)
        {
            bool bResult = false;
            string strResult = "";
            string SalePlaceId = string.Empty;
            string SerialNumber = string.Empty;

            // Same code splitting and shop-code fallback as GetWareKc4updateByCode.
            int nExsu = Utility.StringDealer.ExtraNum(warecode, ref SerialNumber, ref SalePlaceId);

            if (nExsu < 0)  //没有生成柜组编码
            {
                if (warecode.Length >= SystemConfig.shopcode.Length)
                {
                    if (warecode.Substring(0, SystemConfig.shopcode.Length) == SystemConfig.shopcode)
                    {
                        SalePlaceId = SystemConfig.shopcode;
                        SerialNumber = warecode.Substring(SystemConfig.shopcode.Length);
                    }
                }

            }

            string strQry = string.Format(Resources.AppResource.GetString("SQL_GET_WAREKCINFOBYCODE1"), warecode, SalePlaceId, SerialNumber);
            if (!string.IsNullOrEmpty(shopcode))
                strQry += string.Format(Resources.AppResource.GetString("FORMAT_AND_FIELD_STRING"), shopcode);

            // Nine business types fill {0}–{8}, the filter text {9}, weight precision {10} and
            // WareInfoStringLength {11}. No parameters are bound, because every value is already
            // in the text.
            string strSql = string.Format(Resources.AppResource.GetString("SQL_GET_WAREKCHIGHINFOBYCODE"), 
                (int)EBusinessType.采购,
                (int)EBusinessType.采购退货,
                (int)EBusinessType.采购入库,
                (int)EBusinessType.首饰零售,
                (int)EBusinessType.首饰零售退货,
                (int)EBusinessType.商品盘点及调整,
                (int)EBusinessType.调出,
                (int)EBusinessType.订单,
                (int)EBusinessType.取货,
                strQry,
                SystemConfig.weightprecision,
                WareInfoStringLength);

            var sqlDB = new SqlDB();
            bResult = sqlDB.ExecQuerySql(strSql, null, ref strResult, bXmlFormat, bWithSchema);
            OutParameter = strResult;
            return bResult;
        }
        /// <summary>
        /// 分页
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="bIncludeAll"></param>
        /// <param name="nPageNo"></param>
        /// <param name="nPageSize"></param>
        /// <param name="orderColumn"></param>
        /// <param name="strKeyId"></param>
        /// <param name="isQueryTotal"></param>
        /// <returns></returns>
        public bool GetHighWareKcInfoByPage(string condition, bool bIncludeAll, int nPageNo, int nPageSize, string orderColumn, string strKeyId, bool isQueryTotal)
        {
            bool bResult = false;
            string strResult = "";


            SqlCeParameter[] parms = null;
            // Paging depends on strKeyId, page size and the order column through the builder. The
            // optional total count is taken inside the builder before this query runs.
            var strQry = AssembleHighWareKcInfoByPage(condition, bIncludeAll, strKeyId, nPageSize, orderColumn, isQueryTotal, out parms);
            var sqlDB = new SqlDB();
            bResult = sqlDB.ExecQuerySql(strQry, parms, ref strResult, bXmlFormat, bWithSchema);
            OutParameter = strResult;
            return bResult;
        }

        /// <summary>
        /// 取得商品信息-用于订单
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public bool GetWarePicInfoByPage(string condition, bool bIncludeAll, int nPageNo, int nPageSize, string orderColumn, string strKeyId, bool isQueryTotal)
        {
            bool bResult = false;
            string strResult = "";


            SqlCeParameter[] parms = null;
            // Same flow as GetHighWareKcInfoByPage, but the builder puts the picture header in
            // front of the product query.
            var strQry = AssembleWarePicInfoByPage(condition, bIncludeAll, strKeyId, nPageSize, orderColumn, isQueryTotal, out parms);
            var sqlDB = new SqlDB();
            bResult = sqlDB.ExecQuerySql(strQry, parms, ref strResult, bXmlFormat, bWithSchema);
            OutParameter = strResult;
            return bResult;
        }

        #region 分页处理函数
        /// <summary>
        /// 拼装sql语句--获取总数一堆
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="bIncludeAll"></param>
        /// <param name="parms"></param>
        /// <returns></returns>
        private string AssembleHighWareKcInfo(string condition, bool bIncludeAll, out SqlCeParameter[] parms)
        {
            string optcondition = "";
            //增加条件处理

            parms = ConditionHelper.GetParameters(condition, out optcondition);
            // Unless all products are wanted, a stock filter is appended: FORMAT_AND_FIELD_STRING1
            // when the fragment already contains the where keyword, STR_AND_CHARACTER3 otherwise.
            if (!bIncludeAll)
            {
                if (optcondition.Contains(Resources.AppResource.GetString("FIELD_WHERE")))
                    optcondition += Resources.AppResource.GetString("FORMAT_AND_FIELD_STRING1");
                else
                    optcondition += Resources.AppResource.GetString("STR_AND_CHARACTER3");
            }
            // This rewrite runs after the filter is appended, so it also qualifies the field name
            // inside the added text.
            optcondition = optcondition.Replace(Resources.AppResource.GetString("FIELD_WARECODE"), Resources.AppResource.GetString("FIELD_A_WARECODE"));

            // Nine business types go to {0}–{8}, the condition to {9}, then weight precision to
            // {10} and WareInfoStringLength to {11}.
            string strOut = string.Format(Resources.AppResource.GetString("SQL_GET_WAREKCHIGHINFO1"), (int)EBusinessType.采购,
                (int)EBusinessType.采购退货,
                (int)EBusinessType.采购入库,
                (int)EBusinessType.首饰零售,
                (int)EBusinessType.首饰零售退货,
                (int)EBusinessType.商品盘点及调整,
                (int)EBusinessType.调出,
                (int)EBusinessType.订单,
                (int)EBusinessType.取货,
                optcondition,
                SystemConfig.weightprecision,
                WareInfoStringLength);

            return strOut;
        }

        private string AssembleHighWareKcInfoByPage(string condition, bool bIncludeAll, string strKeyId, int pagesize, string orderColumn, bool isQueryTotal, out SqlCeParameter[] parms)
        {
            string optcondition = "";
            parms = ConditionHelper.GetParameters(condition, out optcondition);
            // A second parameter array is built for the count query, so the count command and the
            // page command do not share parameter objects. Both calls produce the same fragment.
            SqlCeParameter[] pageParms = ConditionHelper.GetParameters(condition, out optcondition);
            if (!bIncludeAll)
            {
                if (optcondition.Contains(Resources.AppResource.GetString("FIELD_WHERE")))
                    optcondition += Resources.AppResource.GetString("FORMAT_AND_FIELD_STRING1");
                else
                    optcondition += Resources.AppResource.GetString("STR_AND_CHARACTER3");
            }
            optcondition = optcondition.Replace(Resources.AppResource.GetString("FIELD_WARECODE"), Resources.AppResource.GetString("FIELD_A_WARECODE"));
            // In this template WareInfoStringLength comes before the condition, at {9} and {10},
            // the reverse of AssembleHighWareKcInfo, and no weight precision goes in.
            string strWareQry = string.Format(Resources.AppResource.GetString("SQL_GET_PAGEER_HIGHWAREKC"),
                (int)EBusinessType.采购,
                (int)EBusinessType.采购退货,
                (int)EBusinessType.采购入库,
                (int)EBusinessType.首饰零售,
                (int)EBusinessType.首饰零售退货,
                (int)EBusinessType.商品盘点及调整,
                (int)EBusinessType.调出,
                (int)EBusinessType.订单,
                (int)EBusinessType.取货,
                WareInfoStringLength,
                optcondition);
            long count = 0;
            // The total is counted only when asked for; otherwise 0 goes into the header. The
            // count wraps the full product query on a connection opened and closed right here.
            if (isQueryTotal)
            {
                string sqlCount = string.Format(Resources.AppResource.GetString("SQL_GET_PAGEER_COUNT"), strWareQry);
                var sqlDB = new SqlDB();
                string msg = "";
                sqlDB.OpenDB(ref msg);
                sqlDB.SqlStr = sqlCount;
                count = sqlDB.CountNum(pageParms, ref msg);
                sqlDB.CloseDB();
            }

            // The header takes page size, total and weight precision.
            string strPage = string.Format(Resources.AppResource.GetString("SQL_GET_PAGEER_HIGHWAREKC_HEAD"), pagesize, count, SystemConfig.weightprecision);
            string strOrder = "";
            // The order-clause variant depends on whether any condition text is present. Both
            // variants get the order column and the key id.
            if (string.IsNullOrEmpty(optcondition))
                strOrder = string.Format(Resources.AppResource.GetString("SQL_GET_PAGEER_ORDER"), orderColumn, strKeyId);
            else
                strOrder = string.Format(Resources.AppResource.GetString("SQL_GET_PAGEER_ORDER1"), orderColumn, strKeyId);

            // Header, product query, order clause and order column are combined into the final
            // statement.
            string strOut = string.Format(Resources.AppResource.GetString("SQL_GET_PAGEER_ALL"), strPage, strWareQry, strOrder, orderColumn);

            return strOut;
        }
        private string AssembleWarePicInfoByPage(string condition, bool bIncludeAll, string strKeyId, int pagesize, string orderColumn, bool isQueryTotal, out SqlCeParameter[] parms)
        {
            string optcondition = "";
            parms = ConditionHelper.GetParameters(condition, out optcondition);
            // A separate parameter array again for the count query, as in
            // AssembleHighWareKcInfoByPage.
            SqlCeParameter[] pageParms = ConditionHelper.GetParameters(condition, out optcondition);
            if (!bIncludeAll)
            {
                if (optcondition.Contains(Resources.AppResource.GetString("FIELD_WHERE")))
                    optcondition += Resources.AppResource.GetString("FORMAT_AND_FIELD_STRING1");
                else
                    optcondition += Resources.AppResource.GetString("STR_AND_CHARACTER3");
            }
            optcondition = optcondition.Replace(Resources.AppResource.GetString("FIELD_WARECODE"), Resources.AppResource.GetString("FIELD_A_WARECODE"));
            string strWareQry = string.Format(Resources.AppResource.GetString("SQL_GET_PAGEER_HIGHWAREKC"),
                (int)EBusinessType.采购,
                (int)EBusinessType.采购退货,
                (int)EBusinessType.采购入库,
                (int)EBusinessType.首饰零售,
                (int)EBusinessType.首饰零售退货,
                (int)EBusinessType.商品盘点及调整,
                (int)EBusinessType.调出,
                (int)EBusinessType.订单,
                (int)EBusinessType.取货,
                WareInfoStringLength,
                optcondition);
            long count = 0;
            if (isQueryTotal)
            {
                string sqlCount = string.Format(Resources.AppResource.GetString("SQL_GET_PAGEER_COUNT"), strWareQry);
                var sqlDB = new SqlDB();
                string msg = "";
                sqlDB.OpenDB(ref msg);
                sqlDB.SqlStr = sqlCount;
                count = sqlDB.CountNum(pageParms, ref msg);
                sqlDB.CloseDB();
            }

            // The picture header takes only page size and total, with no weight precision;
            // everything else matches AssembleHighWareKcInfoByPage.
            string strPage = string.Format(Resources.AppResource.GetString("SQL_GET_PAGEER_WAREPIC_HEAD"), pagesize, count);
            string strOrder = "";
            if (string.IsNullOrEmpty(optcondition))
                strOrder = string.Format(Resources.AppResource.GetString("SQL_GET_PAGEER_ORDER"), orderColumn, strKeyId);
            else
                strOrder = string.Format(Resources.AppResource.GetString("SQL_GET_PAGEER_ORDER1"), orderColumn, strKeyId);

            string strOut = string.Format(Resources.AppResource.GetString("SQL_GET_PAGEER_ALL"), strPage, strWareQry, strOrder, orderColumn);

            return strOut;
        }
        #endregion
        /// <summary>
        /// 取得商品信息-用于订单
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public bool GetHighWareKcInfo4BackupDB(string condition)
        {
            bool bResult = false;
            string strResult = "";
            string optcondition = "";
            SqlCeParameter[] parms = ConditionHelper.GetParameters(condition, out optcondition);
            // Always adds the stock filter: there is no include-all option and no a.warecode
            // rewrite here.
            if (optcondition.Contains(Resources.AppResource.GetString("FIELD_WHERE")))
                optcondition += Resources.AppResource.GetString("FORMAT_AND_FIELD_STRING1");
            else
                optcondition += Resources.AppResource.GetString("STR_AND_CHARACTER3");

            string strQry = string.Format(Resources.AppResource.GetString("SQL_GET_WAREKCHIGHINFO"), (int)EBusinessType.采购,
                (int)EBusinessType.采购退货,
                (int)EBusinessType.采购入库,
                (int)EBusinessType.首饰零售,
                (int)EBusinessType.首饰零售退货,
                (int)EBusinessType.商品盘点及调整,
                optcondition);
            var sqlDB = new SqlDB();
            // Only six business types are passed, with the condition at {6}, and the query runs
            // against the backup database.
            bResult = sqlDB.ExecQuerySql4BackupDb(strQry, parms, ref strResult, bXmlFormat, bWithSchema);
            OutParameter = strResult;
            return bResult;
        }

        /// <summary>
        /// 专用于上级盘点
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public bool GetDiffWareKcInfo(string condition)
        {
            bool bResult = false;
            string strResult = "";
            string optcondition = "";
            SqlCeParameter[] parms = ConditionHelper.GetParameters(condition, out optcondition);
            // The BYCODE_1 text is added to the condition, joined by an and-connector when the
            // fragment already has the where keyword and by a where-connector otherwise.
            string strOut = Resources.AppResource.GetString("SQL_GET_WAREKCHIGHINFOBYCODE_1");
            if (optcondition.Contains(Resources.AppResource.GetString("FIELD_WHERE")))
                optcondition = optcondition + Resources.AppResource.GetString("FORMAT_STRING_AND_CHARACTER1") + strOut;
            else
                optcondition = optcondition + Resources.AppResource.GetString("STR_WHERE_CHARACTER3") + strOut;

            // Six business types fill {0}–{5}, and the extended condition goes to {6}.
            string strQry = string.Format(Resources.AppResource.GetString("SQL_GET_DIFFWAREKCINFO"), (int)EBusinessType.采购,
                (int)EBusinessType.采购退货,
                (int)EBusinessType.采购入库,
                (int)EBusinessType.首饰零售,
                (int)EBusinessType.首饰零售退货,
                (int)EBusinessType.商品盘点及调整,
                optcondition);
            var sqlDB = new SqlDB();
            bResult = sqlDB.ExecQuerySql(strQry, parms, ref strResult, bXmlFormat, bWithSchema);
            OutParameter = strResult;
            return bResult;
        }
        /// <summary>
        /// 删除条码
        /// </summary>
        /// <param name="wares">wc0120170403b4d07e7a5d2;wc01201704033cb7322bdc0</param>
        /// <param name="opcode"></param>
        /// <returns></returns>
        public bool DeleteWares(string wares, string opcode)
        {
            try
            {
                var Db = new SqlDB();
                // Codes are separated by semicolons. String.Split keeps empty entries, so a
                // trailing or doubled semicolon gives an empty code that still gets its delete
                // statements queued.
                var warecodes = wares.Split(';');
                string strQry = "";


                foreach (string warecode in warecodes)
                {

                    // One parameter array per code, shared by all thirteen statements queued for
                    // that code.
                    var Pars4 = new SqlCeParameter[] { new SqlCeParameter(Resources.AppResource.GetString("PARAM_WARECODE"), warecode) };



                    // Only this first delete has the operator and the 调拨 business type formatted
                    // into its text; the rest are fixed templates bound only to the code.
                    strQry = string.Format(Resources.AppResource.GetString("SQL_DEL_WAREDETAIL"), opcode, (int)EBusinessType.调拨);
                    Db.AddSQL(strQry, Pars4);

                    strQry = Resources.AppResource.GetString("SQL_DEL_WAREMODDETAIL");
                    Db.AddSQL(strQry, Pars4);

                    strQry = Resources.AppResource.GetString("SQL_DEL_WARECOSTDETAIL");
                    Db.AddSQL(strQry, Pars4);

                    strQry = Resources.AppResource.GetString("SQL_DEL_WARECOSTDETAIL1");
                    Db.AddSQL(strQry, Pars4);

                    strQry = Resources.AppResource.GetString("SQL_DEL_SALEORDER_N");
                    Db.AddSQL(strQry, Pars4);

                    strQry = Resources.AppResource.GetString("SQL_DEL_SALEORDER_M");
                    Db.AddSQL(strQry, Pars4);

                    strQry = Resources.AppResource.GetString("SQL_DEL_SALEORDERBYWARE");
                    Db.AddSQL(strQry, Pars4);

                    strQry = Resources.AppResource.GetString("SQL_DEL_BACKSALEF");
                    Db.AddSQL(strQry, Pars4);

                    strQry = Resources.AppResource.GetString("SQL_DEL_BACKSALE");
                    Db.AddSQL(strQry, Pars4);

                    strQry = Resources.AppResource.GetString("SQL_DEL_BACKSALEDETFPK");
                    Db.AddSQL(strQry, Pars4);

                    strQry = Resources.AppResource.GetString("SQL_DEL_BACKSALEDET");
                    Db.AddSQL(strQry, Pars4);

                    strQry = Resources.AppResource.GetString("SQL_DEL_WAREINFO");
                    Db.AddSQL(strQry, Pars4);
                    strQry = Resources.AppResource.GetString("SQL_DEL_WAREINFO_N");
                    Db.AddSQL(strQry, Pars4);
                }
                // After the per-code deletes, nine statements with no parameters are queued once
                // for the whole batch. Example: two codes queue 2 × 13 + 9 = 35 statements, run in
                // one ExecSQLTran call.
                strQry = Resources.AppResource.GetString("SQL_DEL_WARESALEORDER");
                Db.AddSQL(strQry, null);

                strQry = Resources.AppResource.GetString("SQL_DEL_WARESALEORDER1");
                Db.AddSQL(strQry, null);

                strQry = Resources.AppResource.GetString("SQL_DEL_WARESALEORDER2");
                Db.AddSQL(strQry, null);

                strQry = Resources.AppResource.GetString("SQL_DEL_WARESALEORDER3");
                Db.AddSQL(strQry, null);

                strQry = Resources.AppResource.GetString("SQL_DEL_WARESALEORDER4");
                Db.AddSQL(strQry, null);

                strQry = Resources.AppResource.GetString("SQL_DEL_CLEARWAREINFO");
                Db.AddSQL(strQry, null);

                strQry = Resources.AppResource.GetString("SQL_DEL_CLEARWAREINFO1");
                Db.AddSQL(strQry, null);

                strQry = Resources.AppResource.GetString("SQL_DEL_CLEARWAREINFO2");
                Db.AddSQL(strQry, null);

                strQry = Resources.AppResource.GetString("SQL_DEL_CLEARWAREINFO3");
                Db.AddSQL(strQry, null);
                string strMsg = "";
                bool bResult = Db.ExecSQLTran(ref strMsg);

                if (!bResult)
                    OutParameter = strMsg;
                return bResult;
            }
            catch (SystemException)
            {
                // A SystemException, such as one from a null wares string, returns false without
                // setting OutParameter.
                return false;
            }
        }

        /// <summary>
        /// 删除条码(视图或子柜批量删除)
        /// </summary>
        /// <param name="wares">wc0120170403b4d07e7a5d2;wc01201704033cb7322bdc0</param>
        /// <param name="countercodes">1;1</param>
        /// <param name="opcode"></param>
        /// <returns></returns>
        public bool DeleteWares(string wares, string countercodes, string opcode)
        {
            try
            {
                var Db = new SqlDB();
                var warecodes = wares.Split(';');
                // Counter codes pair with product codes by position. Extra counter codes are
                // ignored. Too few make counters[i] throw IndexOutOfRangeException, which the
                // catch turns into false before anything runs.
                var counters = countercodes.Split(';');
                string strQry = "";

                for (int i = 0; i < warecodes.Length; i++)
                {
                    var Pars = new SqlCeParameter[] { 
                         new SqlCeParameter(Resources.AppResource.GetString("PARAM_WARECODE"),warecodes[i]),
                         new SqlCeParameter(Resources.AppResource.GetString("PARAM_COUNTERID"),counters[i])
                     };

                    // The same thirteen deletes as the single-key overload, but using the
                    // 1-suffixed templates, which also bind the counter code.
                    strQry = string.Format(Resources.AppResource.GetString("SQL_DEL_WAREDETAIL1"), opcode, (int)EBusinessType.调拨);
                    Db.AddSQL(strQry, Pars);
                    strQry = Resources.AppResource.GetString("SQL_DEL_WAREMODDETAIL1");
                    Db.AddSQL(strQry, Pars);
                    strQry = Resources.AppResource.GetString("SQL_DEL_WARECOSTDETAIL2");
                    Db.AddSQL(strQry, Pars);
                    strQry = Resources.AppResource.GetString("SQL_DEL_WARECOSTDETAIL3");
                    Db.AddSQL(strQry, Pars);
                    strQry = Resources.AppResource.GetString("SQL_DEL_SALEORDER_N1");
                    Db.AddSQL(strQry, Pars);
                    strQry = Resources.AppResource.GetString("SQL_DEL_SALEORDER_M1");
                    Db.AddSQL(strQry, Pars);
                    strQry = Resources.AppResource.GetString("SQL_DEL_SALEORDERBYWARE1");
                    Db.AddSQL(strQry, Pars);
                    strQry = Resources.AppResource.GetString("SQL_DEL_BACKSALEF1");
                    Db.AddSQL(strQry, Pars);
                    strQry = Resources.AppResource.GetString("SQL_DEL_BACKSALE1");
                    Db.AddSQL(strQry, Pars);
                    strQry = Resources.AppResource.GetString("SQL_DEL_BACKSALEDETFPK1");
                    Db.AddSQL(strQry, Pars);
                    strQry = Resources.AppResource.GetString("SQL_DEL_BACKSALEDET1");
                    Db.AddSQL(strQry, Pars);
                    strQry = Resources.AppResource.GetString("SQL_DEL_WAREINFO1");
                    Db.AddSQL(strQry, Pars);
                    strQry = Resources.AppResource.GetString("SQL_DEL_WAREINFO_N1");
                    Db.AddSQL(strQry, Pars);
                }
                // The same nine batch-wide statements as the single-key overload follow the
                // per-pair deletes.
                strQry = Resources.AppResource.GetString("SQL_DEL_WARESALEORDER");
                Db.AddSQL(strQry, null);

                strQry = Resources.AppResource.GetString("SQL_DEL_WARESALEORDER1");
                Db.AddSQL(strQry, null);

                strQry = Resources.AppResource.GetString("SQL_DEL_WARESALEORDER2");
                Db.AddSQL(strQry, null);

                strQry = Resources.AppResource.GetString("SQL_DEL_WARESALEORDER3");
                Db.AddSQL(strQry, null);

                strQry = Resources.AppResource.GetString("SQL_DEL_WARESALEORDER4");
                Db.AddSQL(strQry, null);

                strQry = Resources.AppResource.GetString("SQL_DEL_CLEARWAREINFO");
                Db.AddSQL(strQry, null);

                strQry = Resources.AppResource.GetString("SQL_DEL_CLEARWAREINFO1");
                Db.AddSQL(strQry, null);

                strQry = Resources.AppResource.GetString("SQL_DEL_CLEARWAREINFO2");
                Db.AddSQL(strQry, null);

                strQry = Resources.AppResource.GetString("SQL_DEL_CLEARWAREINFO3");
                Db.AddSQL(strQry, null);

                string strMsg = "";
                bool bResult = Db.ExecSQLTran(ref strMsg);
                if (!bResult)
                    OutParameter = strMsg;
                return bResult;
            }
            catch (SystemException)
            {
                // Any SystemException, including a missing counter code, returns false with
                // OutParameter unchanged.
                return false;
            }
        }
        /// <summary>
        /// 删除条码(父柜)
        /// </summary>
        /// <param name="wares"></param>
        /// <param name="countercodes"></param>
        /// <param name="opcode"></param>
        /// <returns></returns>
        public bool DeleteWaresInInfo(string wares, string countercodes, string opcode)
        {
            try
            {
                var Db = new SqlDB();
                var warecodes = wares.Split(';');
                var counters = countercodes.Split(';');
                string strQry = "";

                for (int i = 0; i < warecodes.Length; i++)
                {
                    var Pars = new SqlCeParameter[] { 
                         new SqlCeParameter(Resources.AppResource.GetString("PARAM_WARECODE"),warecodes[i]),
                         new SqlCeParameter(Resources.AppResource.GetString("PARAM_COUNTERID"),counters[i])
                     };

                    // Three statements per code-counter pair, with the operator and 调拨 formatted
                    // only into the first.
                    strQry = string.Format(Resources.AppResource.GetString("SQL_DEL_WAREMODDETAIL2"), opcode, (int)EBusinessType.调拨);
                    Db.AddSQL(strQry, Pars);
                    strQry = Resources.AppResource.GetString("SQL_DEL_WAREMODDETAIL3");
                    Db.AddSQL(strQry, Pars);
                    strQry = Resources.AppResource.GetString("SQL_DEL_WAREINFO2");
                    Db.AddSQL(strQry, Pars);
                }
                // One closing statement without parameters runs after all pairs. Example: three
                // pairs queue 3 × 3 + 1 = 10 statements.
                strQry = Resources.AppResource.GetString("SQL_DEL_WAREINFO_N2");
                Db.AddSQL(strQry, null);
                string strMsg = "";
                bool bResult = Db.ExecSQLTran(ref strMsg);
                if (!bResult)
                    OutParameter = strMsg;
                return bResult;
            }
            catch (SystemException)
            {
                return false;
            }
        }

        /// <summary>
        /// 清空业务数据库
        /// </summary>
        /// <returns></returns>
        public bool ClearDatabase(bool onlyBussData)
        {
            try
            {
                // Every delete is queued on one SqlDB and run by a single ExecSQLTran at the end,
                // so nothing is removed until all statements are queued.
                var Db = new SqlDB();
                string strQry = Resources.AppResource.GetString("SQL_DEL_SHOPRECORD");
                Db.AddSQL(strQry, null);
                strQry = Resources.AppResource.GetString("SQL_DEL_SHOPCHECKRECORD");
                Db.AddSQL(strQry, null);

                strQry = Resources.AppResource.GetString("SQL_DEL_SHOPRECORDDETAIL");
                Db.AddSQL(strQry, null);
                strQry = Resources.AppResource.GetString("SQL_DEL_SHOPCHECKRECORDDETAIL");
                Db.AddSQL(strQry, null);

                strQry = Resources.AppResource.GetString("SQL_DEL_PAYMENTORDER");
                Db.AddSQL(strQry, null);
                strQry = Resources.AppResource.GetString("SQL_DEL_COLLECTIONORDER");
                Db.AddSQL(strQry, null);
                strQry = Resources.AppResource.GetString("SQL_DEL_IOORDER");
                Db.AddSQL(strQry, null);

                strQry = Resources.AppResource.GetString("SQL_DEL_SALEGOLDDETAIL");
                Db.AddSQL(strQry, null);
                strQry = Resources.AppResource.GetString("SQL_DEL_SALECOSTDETAIL");
                Db.AddSQL(strQry, null);
                strQry = Resources.AppResource.GetString("SQL_DEL_REVWARETAX");
                Db.AddSQL(strQry, null);
                strQry = Resources.AppResource.GetString("SQL_DEL_REVTAXTABLE");
                Db.AddSQL(strQry, null);

                strQry = Resources.AppResource.GetString("SQL_DEL_WAREMODDETAIL4");
                Db.AddSQL(strQry, null);
                strQry = Resources.AppResource.GetString("SQL_DEL_WARECOSTDETAIL4");
                Db.AddSQL(strQry, null);

                strQry = Resources.AppResource.GetString("SQL_DEL_SALEORDER_N2");
                Db.AddSQL(strQry, null);
                strQry = Resources.AppResource.GetString("SQL_DEL_SALEORDERBYWARE2");
                Db.AddSQL(strQry, null);
                strQry = Resources.AppResource.GetString("SQL_DEL_WARESALEORDER6");
                Db.AddSQL(strQry, null);
                strQry = Resources.AppResource.GetString("SQL_DEL_WARESALEORDER7");
                Db.AddSQL(strQry, null);
                strQry = Resources.AppResource.GetString("SQL_DEL_WARESALEORDER8");
                Db.AddSQL(strQry, null);
                strQry = Resources.AppResource.GetString("SQL_DEL_WARESALEORDER9");
                Db.AddSQL(strQry, null);
                strQry = Resources.AppResource.GetString("SQL_DEL_WARESALEORDER10");
                Db.AddSQL(strQry, null);

                strQry = Resources.AppResource.GetString("SQL_DEL_WAREGOLDPRICE");
                Db.AddSQL(strQry, null);
                strQry = Resources.AppResource.GetString("SQL_DEL_WAREGOLDPRICE1");
                Db.AddSQL(strQry, null);
                strQry = Resources.AppResource.GetString("SQL_DEL_WAREGOLDPRICE4");
                Db.AddSQL(strQry, null);

                strQry = Resources.AppResource.GetString("SQL_DEL_BACKSALEF2");
                Db.AddSQL(strQry, null);
                strQry = Resources.AppResource.GetString("SQL_DEL_BACKSALE2");
                Db.AddSQL(strQry, null);
                strQry = Resources.AppResource.GetString("SQL_DEL_BACKSALEDETFPK2");
                Db.AddSQL(strQry, null);
                strQry = Resources.AppResource.GetString("SQL_DEL_BACKSALEDET2");
                Db.AddSQL(strQry, null);
                strQry = Resources.AppResource.GetString("SQL_DEL_WAREINFODETAIL");
                Db.AddSQL(strQry, null);
                strQry = Resources.AppResource.GetString("SQL_DEL_WAREINFO4");
                Db.AddSQL(strQry, null);
                strQry = Resources.AppResource.GetString("SQL_DEL_WAREINFO_N4");
                Db.AddSQL(strQry, null);
                strQry = Resources.AppResource.GetString("SQL_DEL_OLDGOLDORDER");
                Db.AddSQL(strQry, null);
                strQry = Resources.AppResource.GetString("SQL_DEL_OLDINORDER");
                Db.AddSQL(strQry, null);
                // SQL_DEL_WAREKC1 is queued in both modes; SQL_DEL_WAREKC only when onlyBussData
                // is true.
                strQry = Resources.AppResource.GetString("SQL_DEL_WAREKC1");
                Db.AddSQL(strQry, null);

                strQry = Resources.AppResource.GetString("SQL_DEL_TAXTAB");
                Db.AddSQL(strQry, null);
                strQry = Resources.AppResource.GetString("SQL_DEL_SALETAX");
                Db.AddSQL(strQry, null);

				strQry = Resources.AppResource.GetString("SQL_DEL_PROMOTION");
				Db.AddSQL(strQry, null);
				strQry = Resources.AppResource.GetString("SQL_DEL_PROMOTION1");
				Db.AddSQL(strQry, null);
				strQry = Resources.AppResource.GetString("SQL_DEL_PROMOTION2");
				Db.AddSQL(strQry, null);
				strQry = Resources.AppResource.GetString("SQL_DEL_PROMOTION3");
				Db.AddSQL(strQry, null);
				strQry = Resources.AppResource.GetString("SQL_DEL_PROMOTION4");
				Db.AddSQL(strQry, null);
				strQry = Resources.AppResource.GetString("SQL_DEL_PROMOTION5");
				Db.AddSQL(strQry, null);
				strQry = Resources.AppResource.GetString("SQL_DEL_PROMOTION6");
				Db.AddSQL(strQry, null);

                // The BUSSDATA1 to 15 group is queued in both modes, right after the promotion
                // deletes.
                strQry = Resources.AppResource.GetString("SQL_DEL_BUSSDATA1");
                Db.AddSQL(strQry, null);
                strQry = Resources.AppResource.GetString("SQL_DEL_BUSSDATA2");
                Db.AddSQL(strQry, null);
                strQry = Resources.AppResource.GetString("SQL_DEL_BUSSDATA3");
                Db.AddSQL(strQry, null);
                strQry = Resources.AppResource.GetString("SQL_DEL_BUSSDATA4");
                Db.AddSQL(strQry, null);
                strQry = Resources.AppResource.GetString("SQL_DEL_BUSSDATA5");
                Db.AddSQL(strQry, null);
                strQry = Resources.AppResource.GetString("SQL_DEL_BUSSDATA6");
                Db.AddSQL(strQry, null);
                strQry = Resources.AppResource.GetString("SQL_DEL_BUSSDATA7");
                Db.AddSQL(strQry, null);
                strQry = Resources.AppResource.GetString("SQL_DEL_BUSSDATA8");
                Db.AddSQL(strQry, null);
                strQry = Resources.AppResource.GetString("SQL_DEL_BUSSDATA9");
                Db.AddSQL(strQry, null);
                strQry = Resources.AppResource.GetString("SQL_DEL_BUSSDATA10");
                Db.AddSQL(strQry, null);
                strQry = Resources.AppResource.GetString("SQL_DEL_BUSSDATA11");
                Db.AddSQL(strQry, null);
                strQry = Resources.AppResource.GetString("SQL_DEL_BUSSDATA12");
                Db.AddSQL(strQry, null);
                strQry = Resources.AppResource.GetString("SQL_DEL_BUSSDATA13");
                Db.AddSQL(strQry, null);
                strQry = Resources.AppResource.GetString("SQL_DEL_BUSSDATA14");
                Db.AddSQL(strQry, null);
                strQry = Resources.AppResource.GetString("SQL_DEL_BUSSDATA15");
                Db.AddSQL(strQry, null);

				// With onlyBussData false, gold info, orders, picker records and the BASEDATA1 to
				// 23 group are deleted as well.
				if (!onlyBussData)
                {
                    // The gold-info delete depends on the configured unit type: the
                    // sale-department type uses SQL_DEL_GOLDINFO, and every other type uses
                    // DEL_GOLDINFO_ALL.
                    if (SystemConfig.unittype == Resources.AppResource.GetString("CODETYPE_DEPT_SALE"))
                        strQry = Resources.AppResource.GetString("SQL_DEL_GOLDINFO");
                    else
                        strQry = Resources.AppResource.GetString("DEL_GOLDINFO_ALL");
                    Db.AddSQL(strQry, null);

                    strQry = Resources.AppResource.GetString("SQL_DEL_TRANORDER");
                    Db.AddSQL(strQry, null);
                    strQry = Resources.AppResource.GetString("SQL_DEL_GOLDORDER");
                    Db.AddSQL(strQry, null);

                    strQry = Resources.AppResource.GetString("SQL_DEL_PICKEROLDGOLDSTOCK");
                    Db.AddSQL(strQry, null);
                    strQry = Resources.AppResource.GetString("SQL_DEL_PICKERORDER");
                    Db.AddSQL(strQry, null);
                    strQry = Resources.AppResource.GetString("SQL_DEL_PICKERORDERDETAIL");
                    Db.AddSQL(strQry, null);

                    strQry = Resources.AppResource.GetString("SQL_DEL_TP");
                    Db.AddSQL(strQry, null);
                    strQry = Resources.AppResource.GetString("SQL_DEL_TP1");
                    Db.AddSQL(strQry, null);
                    strQry = Resources.AppResource.GetString("SQL_DEL_TP2");
                    Db.AddSQL(strQry, null);
                    strQry = Resources.AppResource.GetString("SQL_DEL_WAREPS");
                    Db.AddSQL(strQry, null);
                    strQry = Resources.AppResource.GetString("SQL_DEL_WAREPS1");
                    Db.AddSQL(strQry, null);
                    strQry = Resources.AppResource.GetString("SQL_DEL_WARESTONE");
                    Db.AddSQL(strQry, null);

                    strQry = Resources.AppResource.GetString("SQL_DEL_COSTPARAMS");
                    Db.AddSQL(strQry, null);
                    strQry = Resources.AppResource.GetString("SQL_DEL_CY");
                    Db.AddSQL(strQry, null);

                    strQry = Resources.AppResource.GetString("SQL_DEL_GOLDPRICECURR");
                    Db.AddSQL(strQry, null);

                    strQry = Resources.AppResource.GetString("SQL_DEL_BASEDATA1");
                    Db.AddSQL(strQry, null);
                    strQry = Resources.AppResource.GetString("SQL_DEL_BASEDATA2");
                    Db.AddSQL(strQry, null);
                    strQry = Resources.AppResource.GetString("SQL_DEL_BASEDATA3");
                    Db.AddSQL(strQry, null);
                    strQry = Resources.AppResource.GetString("SQL_DEL_BASEDATA4");
                    Db.AddSQL(strQry, null);
                    strQry = Resources.AppResource.GetString("SQL_DEL_BASEDATA5");
                    Db.AddSQL(strQry, null);
                    strQry = Resources.AppResource.GetString("SQL_DEL_BASEDATA6");
                    Db.AddSQL(strQry, null);
                    strQry = Resources.AppResource.GetString("SQL_DEL_BASEDATA7");
                    Db.AddSQL(strQry, null);
                    strQry = Resources.AppResource.GetString("SQL_DEL_BASEDATA8");
                    Db.AddSQL(strQry, null);
                    strQry = Resources.AppResource.GetString("SQL_DEL_BASEDATA9");
                    Db.AddSQL(strQry, null);
                    strQry = Resources.AppResource.GetString("SQL_DEL_BASEDATA10");
                    Db.AddSQL(strQry, null);
                    strQry = Resources.AppResource.GetString("SQL_DEL_BASEDATA11");
                    Db.AddSQL(strQry, null);
                    strQry = Resources.AppResource.GetString("SQL_DEL_BASEDATA12");
                    Db.AddSQL(strQry, null);
                    strQry = Resources.AppResource.GetString("SQL_DEL_BASEDATA13");
                    Db.AddSQL(strQry, null);
                    strQry = Resources.AppResource.GetString("SQL_DEL_BASEDATA14");
                    Db.AddSQL(strQry, null);
                    strQry = Resources.AppResource.GetString("SQL_DEL_BASEDATA15");
                    Db.AddSQL(strQry, null);
                    strQry = Resources.AppResource.GetString("SQL_DEL_BASEDATA16");
                    Db.AddSQL(strQry, null);
                    strQry = Resources.AppResource.GetString("SQL_DEL_BASEDATA17");
                    Db.AddSQL(strQry, null);
                    strQry = Resources.AppResource.GetString("SQL_DEL_BASEDATA18");
                    Db.AddSQL(strQry, null);
                    strQry = Resources.AppResource.GetString("SQL_DEL_BASEDATA19");
                    Db.AddSQL(strQry, null);
                    strQry = Resources.AppResource.GetString("SQL_DEL_BASEDATA20");
                    Db.AddSQL(strQry, null);
                    strQry = Resources.AppResource.GetString("SQL_DEL_BASEDATA21");
                    Db.AddSQL(strQry, null);
                    strQry = Resources.AppResource.GetString("SQL_DEL_BASEDATA22");
                    Db.AddSQL(strQry, null);
                    strQry = Resources.AppResource.GetString("SQL_DEL_BASEDATA23");
                    Db.AddSQL(strQry, null);
                }
                else
                {
                    // This delete is queued only in the business-data-only mode.
                    strQry = Resources.AppResource.GetString("SQL_DEL_WAREKC");
                    Db.AddSQL(strQry, null);
                }
                string strMsg = "";
                bool bResult = Db.ExecSQLTran(ref strMsg);
                if (!bResult)
                    OutParameter = strMsg;
                return bResult;
            }
            catch (Exception)
            {
                // Any exception returns false with no message in OutParameter.
                return false;
            }
        }

        /// <summary>
        /// 根据实时金价修改商品售价
        /// </summary>
        /// <param name="strXmlWareGoldInfo"></param>
        /// <returns></returns>
        public bool ModifySaleGoldPrice(string strXmlWareGoldInfo)
        {
            try
            {
                // Each row carries one product's new gold prices. A null table returns false with
                // the MSG_WARE_EXEC message.
                var dtWareGoldInfo = XMLDataSetConverter.XMLToDataTable(strXmlWareGoldInfo);
                if (dtWareGoldInfo == null)
                {
                    OutParameter = Resources.AppResource.GetString("MSG_WARE_EXEC");
                    return false;
                }
                string strMsg = "";
                var sqlDB = new SqlDB();
                string strWareUpdateSql = Resources.AppResource.GetString("SQL_UPDATE_WAREGOLDPRICE");
                string strAddSql_WareGoldPrice = Resources.AppResource.GetString("SQL_ADD_WAREGOLDPRICE");
                foreach (System.Data.DataRow row in dtWareGoldInfo.Rows)
                {
                    // Every field is converted through a StringConvert helper, and the fix-price
                    // type is read as a 16-bit value.
                    int nSaleGoldTypeId = StringConvert.str2int32(row[Resources.AppResource.GetString("COL_WAREGOLDPRICE_SALEGOLDTYPEID")].ToString());
                    double dGoldPrice = StringConvert.str2double(row[Resources.AppResource.GetString("COL_WAREGOLDPRICE_UNITPRICE")].ToString());
                    double dClearGoldPrice = StringConvert.str2double(row[Resources.AppResource.GetString("COL_WAREGOLDPRICE_UNITPRICE2")].ToString());
                    double dDisCount = StringConvert.str2double(row[Resources.AppResource.GetString("COL_WAREGOLDPRICE_DISCOUNT")].ToString());
                    double dLabGoldPrice = StringConvert.str2double(row[Resources.AppResource.GetString("COL_WAREGOLDPRICE_UNITPRICE1")].ToString());
                    double dMakingCost = StringConvert.str2double(row[Resources.AppResource.GetString("COL_WAREGOLDPRICE_MAKINGCOST")].ToString());
                    string strCode = row[Resources.AppResource.GetString("COL_WAREINFO_WARECODE")].ToString();
                    short nFixPriceType = StringConvert.str2int16(row[Resources.AppResource.GetString("COL_WAREGOLDPRICE_FIXPRICETYPE")].ToString());
                    double dGram = StringConvert.str2double(row[Resources.AppResource.GetString("COLUMN_WEIGHT")].ToString());
                    double dClearPrice = 0;
                    // Fix-price type 0 means the clearing price is weight times the clearing gold
                    // unit price; any other value uses that unit price as the whole clearing
                    // price. Example: 5.2 g at 400 gives 2080, while type 1 at 400 gives 400.
                    if (nFixPriceType == 0)
                    {
                        dClearPrice = dGram * dClearGoldPrice;

                    }
                    else
                        dClearPrice = dClearGoldPrice;
                    // The STR_QRYTYPE_N6 sale type updates the product record with eight
                    // parameters. Every other sale type queues the gold-price insert with six.
                    if (row[Resources.AppResource.GetString("COL_WAREGOLDPRICE_SALETYPE")].ToString() == Resources.AppResource.GetString("STR_QRYTYPE_N6"))
                    {
                        var Pars = new SqlCeParameter[] { new SqlCeParameter(Resources.AppResource.GetString("PARAM_GOLDTYPEBANK"), nSaleGoldTypeId), 
                                                                  new SqlCeParameter(Resources.AppResource.GetString("PARAM_UNITPRICE"),dGoldPrice), 
                                                                  new SqlCeParameter(Resources.AppResource.GetString("PARAM_CLEARGOLDPRICE"),dClearGoldPrice),
                                                                  new SqlCeParameter(Resources.AppResource.GetString("PARAM_UNITDISCOUNTRATE"), dDisCount), 
                                                                  new SqlCeParameter(Resources.AppResource.GetString("PARAM_EXCHRATE"), dLabGoldPrice), 
                                                                  new SqlCeParameter(Resources.AppResource.GetString("PARAM_MAKINGCOST"), dMakingCost),
                                                                  new SqlCeParameter(Resources.AppResource.GetString("PARAM_WARECODE"), strCode) , 
                                                                  new SqlCeParameter(Resources.AppResource.GetString("PARAM_CLEARPRICE"),dClearPrice)};
                        sqlDB.AddSQL(strWareUpdateSql, Pars);
                    }
                    else
                    {
                        // This insert binds dLabGoldPrice as PARAM_LABGOLDPRICE, while the update
                        // branch binds the same value as PARAM_EXCHRATE. The making cost and the
                        // clearing price are not sent here.
                        var Pars = new SqlCeParameter[] { new SqlCeParameter(Resources.AppResource.GetString("PARAM_GOLDTYPEBANK"), nSaleGoldTypeId),
                                                                  new SqlCeParameter(Resources.AppResource.GetString("PARAM_UNITPRICE1"),dGoldPrice), 
                                                                  new SqlCeParameter(Resources.AppResource.GetString("PARAM_CLEARGOLDPRICE1"), dClearGoldPrice), 
                                                                  new SqlCeParameter(Resources.AppResource.GetString("PARAM_UNITDISCOUNTRATE1"), dDisCount), 
                                                                  new SqlCeParameter(Resources.AppResource.GetString("PARAM_LABGOLDPRICE"), dLabGoldPrice), 
                                                                  new SqlCeParameter(Resources.AppResource.GetString("PARAM_WARECODE"), strCode)};
                        sqlDB.AddSQL(strAddSql_WareGoldPrice, Pars);
                    }
                }
                if (sqlDB.ExecSQLTran(ref strMsg))
                    return true;
                else
                {
                    OutParameter = strMsg;
                    return false;
                }
            }
            catch (Exception e)
            {
                // Exceptions are reported with message and stack trace in OutParameter, and the
                // method then returns false.
                OutParameter = e.Message + e.StackTrace;
            }
            return false;
        }

        /// <summary>
        /// 根据时间交易那个获取商品的品类信息
        /// </summary>
        /// <param name="type"></param>
        /// <param name="condition1">商品交易条件</param>
        /// <param name="condition2">品类交易条件</param>
        /// <returns></returns>
        public bool GetWareGoldInfo(string type, string condition1, string condition2)
        {
            bool bResult = false;
            string strResult = "";
            string optcondition1 = "";
            // The product condition is parsed and added to the base query by AdditionSql, together
            // with the STR_ORDER_DETAIL_NO text.
            SqlCeParameter[] parms1 = ConditionHelper.GetParameters(condition1, out optcondition1);
            string strQry = Resources.AppResource.GetString("SQL_GET_WAREGOLDINFO");
            ConditionHelper.AdditionSql(ref strQry, optcondition1, Resources.AppResource.GetString("STR_ORDER_DETAIL_NO"));

            string optcondition2 = "";
            SqlCeParameter[] parms2 = ConditionHelper.GetParameters(condition2, out optcondition2);
            // Only for RKHZ is the union part appended and the category condition added to it. For
            // other types the category condition is parsed but its text is not used.
            if (type.Equals(Resources.AppResource.GetString("OPTYPE_RKHZ")))
            {
                strQry = strQry + Resources.AppResource.GetString("SQL_ORDER_UNION_INFO");
                ConditionHelper.AdditionSql(ref strQry, optcondition2, Resources.AppResource.GetString("STR_ORDER_HEAD_NO"));
            }

            // Parameters from both conditions are merged, the first winning on a name clash, even
            // when the second condition's text was not added. Example: @a in the first, @a and @b
            // in the second, give @a from the first and @b from the second.
            List<SqlCeParameter> listParam = new List<SqlCeParameter>();
            if (parms1 != null)
                listParam.AddRange(parms1);
            if (parms2 != null && parms2.Length > 0)
            {
                foreach (SqlCeParameter pars in parms2)
                {
                    var par = listParam.FirstOrDefault(a => a.ParameterName == pars.ParameterName);
                    if (par == null)
                        listParam.Add(pars);
                }
            }
            var pars2Db = listParam.ToArray();

            var sqlDB = new SqlDB();
            bResult = sqlDB.ExecQuerySql(strQry, pars2Db, ref strResult, bXmlFormat, bWithSchema);
            OutParameter = strResult;
            return bResult;
        }
        /// <summary>
        /// 根据商品获取商品交易
        /// </summary>
        /// <param name="warecode"></param>
        /// <param name="shopcode"></param>
        /// <returns></returns>
        public bool GetWareGoldInfo(string warecode, string shopcode)
        {
            bool bResult = false;
            string strResult = "";
            string SalePlaceId = string.Empty;
            string SerialNumber = string.Empty;

            // Same code splitting and shop-code fallback as GetWareKc4updateByCode.
            int nExsu = Utility.StringDealer.ExtraNum(warecode, ref SerialNumber, ref SalePlaceId);

            if (nExsu < 0)  //没有生成柜组编码
            {
                if (warecode.Length >= SystemConfig.shopcode.Length)
                {
                    if (warecode.Substring(0, SystemConfig.shopcode.Length) == SystemConfig.shopcode)
                    {
                        SalePlaceId = SystemConfig.shopcode;
                        SerialNumber = warecode.Substring(SystemConfig.shopcode.Length);
                    }
                }
            }
            string shopcodeWhere = "";
            // The optional shop filter goes to {3}, after the code, sale place and serial number
            // at {0}–{2}. The whole filter is then wrapped by SQL_GET_WAREGOLDINFO2, with no bound
            // parameters.
            if (!string.IsNullOrEmpty(shopcode))
                shopcodeWhere = string.Format(Resources.AppResource.GetString("FORMAT_AND_FIELD_STRING2"), shopcode);

            string sqlWhere = string.Format(Resources.AppResource.GetString("SQL_GET_WAREGOLDINFO1"), warecode, SalePlaceId, SerialNumber, shopcodeWhere);
            string strQry = string.Format(Resources.AppResource.GetString("SQL_GET_WAREGOLDINFO2"), sqlWhere);

            var sqlDB = new SqlDB();
            bResult = sqlDB.ExecQuerySql(strQry, null, ref strResult, bXmlFormat, bWithSchema);
            OutParameter = strResult;
            return bResult;
        }
    }
}
