/*
 * Builds and runs banded summary queries for stock, sales and stock-movement reports. Each public
 * method turns a semicolon-separated list of boundaries into SUM(CASE ...) columns next to an
 * fmulnum total. zone1num covers values up to the first boundary, there is one column per gap
 * between neighbouring boundaries, and a last column covers values above the final boundary. The
 * filter text and its parameters come from ConditionHelper.GetParameters, and the finished SQL
 * goes to SqlDB.ExecQuerySql, whose error text is put in OutParameter. Boundaries are written into
 * the SQL text after SplitSections parses them, while filter values travel as parameters.
 */
using System;
using System.Data.SqlServerCe;
using System.Globalization;
using System.Linq;
using Database;
using Utility;

namespace LogicLayer
{
    public class SelfPartAnalysis : BussLogicBase
    {
        /// <summary>
        /// 获取分段统计(库存分析)
        /// </summary>
        public bool GetKcPartAnalysis(string condition, string type, string parts)
        {
            bool blSuccess = false;
            string strErr = "";
            string typeField = type.Equals("0") ? "fcounter" : (type.Equals("1") ? "fcostprice" : "fprice");
            string sql = @"SUM(fnum) AS fmulnum ";
            string[] sectionInfo = SplitSections(parts);

            sql += string.Format(", SUM(CASE WHEN {0}<={1} THEN fnum ELSE 0 END) AS zone1num "
                                    , typeField
                                    , sectionInfo[0]);
            // The loop runs one step past the last index so the final band gets only a lower
            // bound: at that step prefix is empty and lastfix is used alone. Boundaries are used
            // in the order given and are not sorted.
            for (int i = 1; i <= sectionInfo.Length; i++)
            {
                string prefix = i == sectionInfo.Length ? "" : string.Format("{0}<={1}", typeField, sectionInfo[i]);
                string lastfix = string.Format("{0}>{1}", typeField, sectionInfo[i - 1]);
                string tempstr = "";
                if (!String.IsNullOrEmpty(prefix) && !string.IsNullOrEmpty(lastfix))
                {
                    tempstr = prefix + " AND " + lastfix;
                }
                else
                {
                    tempstr = prefix + lastfix;
                }
                sql += string.Format(", SUM(CASE WHEN {0} THEN fnum ELSE 0 END) AS zone{1}num "
                                    , tempstr
                                    , (i + 1));
            }

            string strCondition = "";
            SqlCeParameter[] parm = ConditionHelper.GetParameters(condition, out strCondition);

            if (String.IsNullOrEmpty(strCondition))
            {
                // With no filter, 1=1 keeps the WHERE clause valid.
                strCondition = " 1=1 ";
            }
            else
            {
                // The filter follows the WHERE below, without the one GetParameters puts in front.
                strCondition = strCondition.Substring(ConditionHelper.WhereString.Length);
            }

            sql = string.Format(@"SELECT {0} FROM t_goodsstockview WHERE {1} GROUP BY shopCode", sql, strCondition);

            SqlDB db = new SqlDB();
            blSuccess = db.ExecQuerySql(sql, parm, ref strErr, this.bXmlFormat, this.bWithSchema);
            this.OutParameter = strErr;
            return blSuccess;
        }



        /// <summary>
        /// 获取分段统计（销售分析）
        /// </summary>
        public bool GetSalePartAnalysis(string condition, string type, string parts)
        {
            bool blSuccess = false;
            string strErr = "";
            string typeField = type.Equals("0") ? "fcounter" : (type.Equals("1") ? "fcostprice" : "fprice");
            string sql = @"SUM(fnumber) AS fmulnum ";
            string[] sectionInfo = SplitSections(parts);
            sql += string.Format(", SUM(CASE WHEN {0}<={1} THEN fnumber ELSE 0 END) AS zone1num "
                                    , typeField
                                    , sectionInfo[0]);
            for (int i = 1; i <= sectionInfo.Length; i++)
            {
                string prefix = i == sectionInfo.Length ? "" : string.Format("{0}<={1}", typeField, sectionInfo[i]);
                string lastfix = string.Format("{0}>{1}", typeField, sectionInfo[i - 1]);
                string tempstr = "";
                if (!String.IsNullOrEmpty(prefix) && !string.IsNullOrEmpty(lastfix))
                {
                    tempstr = prefix + " AND " + lastfix;
                }
                else
                {
                    tempstr = prefix + lastfix;
                }
                sql += string.Format(", SUM(CASE WHEN {0} THEN fnumber ELSE 0 END) AS zone{1}num "
                                    , tempstr
                                    , (i + 1));
            }

            string isRetail = "";
            // Only type "2", the fprice banding, puts [goodsInfo] between the FROM source and the
            // WHERE; the other types leave that slot empty.
            if (type == "2")
            {
                isRetail = "[goodsInfo]";
            }

            string strCondition = "";
            SqlCeParameter[] parm = ConditionHelper.GetParameters(condition, out strCondition);

            if (String.IsNullOrEmpty(strCondition))
            {
                // The trailing AND, here and after a caller filter, joins the fixed fhappendType =
                // 6 test that is added next.
                strCondition = " 1=1 AND ";
            }
            else
            {
                // The filter follows the WHERE below, without the one GetParameters puts in front.
                strCondition = strCondition.Substring(ConditionHelper.WhereString.Length) + " AND ";
            }

            strCondition += " fhappendType = 6 ";

            sql = string.Format(@"SELECT {0} FROM [fn_Get_SaleGoodsAnalysis_zy]() {1} WHERE {2} GROUP BY shopCode", sql, isRetail, strCondition);

            SqlDB db = new SqlDB();
            blSuccess = db.ExecQuerySql(sql, parm, ref strErr, this.bXmlFormat, this.bWithSchema);
            this.OutParameter = strErr;
            return blSuccess;
        }

        /// <summary>
        /// 获取分段统计(进销存分析)
        /// </summary>
        public bool GetJXCPartAnalysis(string groupType, string startTime, string endTime, string condition, string parts)
        {
            bool blSuccess = false;
            string strErr = "";

            string strCondition = "";
            SqlCeParameter[] parm = ConditionHelper.GetParameters(condition, out strCondition);
            // The filter follows the AND in each branch, without the WHERE GetParameters puts in
            // front; with no filter, 1=1 keeps each branch valid.
            strCondition = String.IsNullOrEmpty(strCondition) ? " 1=1 " : strCondition.Substring(ConditionHelper.WhereString.Length);
            // An empty or null parts returns false before any query runs and leaves OutParameter
            // unchanged; by then the condition has already been parsed.
            if (String.IsNullOrEmpty(parts)) return false;

            string[] sectionInfo = SplitSections(parts);
            string jointableName = groupType.Equals("1") ? "t_bs_goodsinfo" : (groupType.Equals("2") ? ("t_dict_factory") : "t_dict_factory");
            string jointableCode = groupType.Equals("1") ? "goodscode" : (groupType.Equals("2") ? "factorycode" : "factorycode");
            string sql = string.Format(@"SUM(a.{0}) AS fmulnum", "fcostprice");

            sql += string.Format(", SUM(CASE WHEN fgoodsmoney<={0} THEN fbalancecount ELSE 0 END) AS zone1num"
                                        , sectionInfo[0]);

            // As in the other two reports, the last band has no upper bound.
            for (int i = 1; i <= sectionInfo.Length; i++)
            {
                string prefix = i == sectionInfo.Length ? "" : string.Format("{0}<={1} AND ", "fgoodsmoney", sectionInfo[i]);
                string lastfix = string.Format("{0}>{1}", "fgoodsmoney", sectionInfo[i - 1]);
                string tempstr = string.Concat(prefix, lastfix);
                sql += string.Format(", SUM(CASE WHEN {0} THEN fbalancecount ELSE 0 END) AS zone{1}num "
                                    , tempstr
                                    , (i + 1));
            }

            // The same filter text {3} is placed in every UNION ALL branch, so its columns must
            // exist in each source table. Its parameters, like @starttime and @endtime, are shared
            // by all branches.
            sql = string.Format(@"SELECT {0} FROM (
                                                     SELECT {4},fbalancecount + (@starttime) AS fbalancecount, (fbalancecount + (@starttime)) * {1}.{2} AS fgoodsmoney FROM (
                                                            SELECT {4},sum(fsumgoodsnumber) AS fbalancecount FROM t_cur_balance
                                                                 WHERE fbilldate < @starttime and {3} GROUP BY {4}
                                                             UNION ALL
                                                             SELECT {4},sum(fmovein) - sum(fmoveout) AS fbalancecount FROM t_gd_moveindetail
                                                                 WHERE fbilldate >= @starttime and fbilldate <= @endtime and fhappenID = 12 and {3} GROUP BY {4}
                                                             UNION ALL
                                                             SELECT {4},sum(fprofitnumber) - sum(flossnumber) AS fbalancecount FROM t_gd_storecheckdetail T
                                                                 WHERE fbilldate >= @starttime and fbilldate <= @endtime and fhappenID = 11 and {3} GROUP BY {4}
                                                             UNION ALL
                                                             SELECT {4},sum(COALESCE(fgoodsnumber * fbillsign, fsalenumber, 0)) * (-1) AS fbalancecount FROM t_gd_saledetail
                                                                 WHERE fbilldate >= @starttime and fbilldate <= @endtime and fhappenID = 14 and fsaleOrReject in (1,3) and {3} GROUP BY {4}
                                                             UNION ALL
                                                             SELECT {4},SUM(flednumber) AS fbalancecount FROM t_sd_permitsaledetail
                                                                 WHERE foperatedate >= @starttime AND foperatedate <= @endtime AND {3} GROUP BY {4}
                                                             UNION ALL
                                                             SELECT {4},-SUM(flednumber) AS fbalancecount FROM t_sd_consumedetail
                                                                 WHERE foperatedate >= @starttime AND foperatedate <= @endtime AND {3} GROUP BY {4}
                                                             UNION ALL
                                                             SELECT {4},sum(fgoodsnumber) AS fbalancecount FROM t_gd_borrowlenddetail
                                                                 WHERE fbilldate >= @starttime AND fbilldate <= @endtime AND fhappenID = 5 AND {3} GROUP BY {4}
                                                             UNION ALL
                                                             SELECT {4},sum(fgoodsnumber) AS fbalancecount FROM t_gd_borrowlenddetail
                                                                 WHERE fbilldate >= @starttime AND fbilldate <= @endtime AND fhappenID = 6 AND {3} GROUP BY {4}
                                                         ) WB
                                                                  INNER JOIN {1} ON {1}.{5} = WB.{6}
                                                     ) a GROUP BY {6}", sql
                                            , jointableName
                                            , "fcostprice"
                                            , strCondition
                                            , jointableCode
                                            , jointableCode
                                            , jointableCode
                                            );
            
            // @starttime and @endtime always take slots 0 and 1, and the filter parameters follow
            // from slot 2. paramIndex starts at 1 and is raised before each write, so with three
            // filter parameters allParm has five entries and they land in slots 2, 3 and 4.
            int parmCount = parm == null ? 2 : parm.Length + 2;
            SqlCeParameter[] allParm = new SqlCeParameter[parmCount];
            allParm[0] = new SqlCeParameter("@starttime", startTime);
            allParm[1] = new SqlCeParameter("@endtime", endTime);
            if (parm != null)
            {
                int paramIndex = 1;
                foreach (SqlCeParameter item in parm)
                {
                    paramIndex++;
                    allParm[paramIndex] = item;
                }
            }
            
            SqlDB db = new SqlDB();
            blSuccess = db.ExecQuerySql(sql, allParm, ref strErr, this.bXmlFormat, this.bWithSchema);
            this.OutParameter = strErr;
            return blSuccess;
        }

        /// <summary>
        /// Splits on ';', then trims and parses each piece with the invariant culture, putting 0
        /// for any piece that does not parse. It writes each value back in invariant form, so the
        /// SQL text only ever gets a plain number. Example: "5; abc;1e2" gives "5", "0" and "100",
        /// and an empty string gives the single boundary "0".
        /// </summary>
        private static string[] SplitSections(string parts)
        {
            string[] sectionInfo = parts.Split(';');
            for (int i = 0; i < sectionInfo.Length; i++)
            {
                double value;
                if (!double.TryParse(sectionInfo[i].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                {
                    value = 0;
                }
                sectionInfo[i] = value.ToString(CultureInfo.InvariantCulture);
            }
            return sectionInfo;
        }
    }
}
