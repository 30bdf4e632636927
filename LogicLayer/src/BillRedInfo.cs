/*
 * Runs the red-bill queries over bil_defrecloss. Each Get or GetV2 call builds one SELECT that
 * joins a loss record to its detail rows and to the commodity, charge and shop tables. The query
 * filters by an inclusive record-time range and, optionally, by ware code and red type. It is
 * handed to SqlDB.ExecQuerySql together with the base class's two output flags. The call returns
 * ExecQuerySql's result and leaves its error text in OutParameter.
 */
using System;
using System.Data.SqlServerCe;
using Database;
using Utility;

namespace LogicLayer
{
    /// <summary>
    /// 各类红单查询信息
    /// </summary>
    public class BillRedInfo:BussLogicBase
    {
        public BillRedInfo()
        {
        }

        /// <summary>
        /// Passes both output flags to the base class; every query in this class later hands them
        /// to ExecQuerySql as bXmlFormat and bWithSchema.
        /// </summary>
        public BillRedInfo(string bXmlFormat, string bWithSchema) : base(bXmlFormat, bWithSchema)
        {
        }

        //查询红单信息
        public bool Get(string redtype, string startTime, string endTime, string warecode)
        {
            // Delegates with an empty shop code, so no shop filter is appended.
            return Get(redtype, startTime, endTime, warecode, "");
        }

        //查询红单信息
        public bool Get(string redtype, string startTime, string endTime, string warecode, string strQueryShop)
        {
            bool irtnz = false;
            string strErr = "";
            // {0} adds the ware-code filter only when warecode is non-empty, and {1} adds the
            // red-type filter unless redtype is "0". realrate is wareamt as a percentage of
            // oldwareamt, with a null or zero oldwareamt treated as 1; for example, wareamt 45
            // over oldwareamt 50 gives 90, and a null result becomes 0. The INNER JOIN on bse_shop
            // drops loss records whose shopcode has no shop row.
            string QuerySql = string.Format(@"SELECT β.autoid, c.billid, b.grdcode, c.wareqty, c.wareprc1, c.wareamt1, c.wareprc2, c.wareamt2,c.oldwareprc,c.oldwareamt, c.wrrate, c.expinvflag,d.shopname,a.refuseqty, a.refusebrand,
                                        a.salebillno, a.redbillno, a.warecode, a.firmcode,a.rectime, a.recplace, a.recoper,a.checkoper, a.acceptoper, a.rtncharmth, a.wareamt, ISNULL((CONVERT(Decimal(15,2), wareamt) / CONVERT(Decimal(15,2),(CASE WHEN oldwareamt IS NULL OR oldwareamt=0 THEN 1 ELSE oldwareamt END)))*100,0) AS realrate, a.detrebtcode, a.rebate,a.beginTime, a.endTime 
                                    FROM bil_defrecloss a
                                        left join bil_defrecdtl_rec β on a.id = β.id
                                        LEFT JOIN bse_commodity b ON β.grdcode = b.grdcode 
                                        LEFT JOIN bse_charge c on β.grdcode=c.grdcode and a.firmcode=c.firmcode
                                        INNER JOIN bse_shop d ON a.shopcode = d.shopcode 
                                    where a.rectime >= @starttime and a.rectime <= @endtime {0} {1}",(string.IsNullOrEmpty(warecode)?"":" and a.warecode = @warecode"),
             redtype == "0"?"":" and a.redtype = @redtype");

            // Appended after the formatted text, so this filter joins the WHERE clause with AND
            // after the optional ware-code and red-type filters.
            if (!string.IsNullOrEmpty(strQueryShop))
            {
                QuerySql += " and a.shopcode = @shopcode";
            }

            // redtype must parse as an integer and both times as dates even when redtype is "0" or
            // the filters are off; otherwise int.Parse or DateTime.Parse throws before any query
            // runs.
            SqlCeParameter[] ceparams ={
                                           new SqlCeParameter ("@redtype", int.Parse(redtype)),
                                           new SqlCeParameter ("@starttime",DateTime.Parse(startTime)),
                                           new SqlCeParameter ("@endtime",DateTime.Parse(endTime)),
                                           new SqlCeParameter ("@warecode",warecode),
                                           new SqlCeParameter ("@shopcode",strQueryShop)
                                       };
            SqlDB dbOP = new SqlDB();
            irtnz = dbOP.ExecQuerySql(QuerySql, ceparams, ref strErr, bXmlFormat, bWithSchema);
            // OutParameter gets the error text whether or not the query succeeded; it stays empty
            // when ExecQuerySql sets none.
            OutParameter = strErr;
            return irtnz;
        }

        //查询红单信息
        public bool GetV2(string redtype, string startTime, string endTime, string warecode)
        {
            bool irtnz = false;
            string strErr = "";
            // Same columns and filters as Get, but the shop is joined through the charge row's
            // shopcode with a LEFT JOIN, so records without a matching charge or shop still appear
            // with a null shopname. Rows are ordered by detail autoid, and no shop filter is
            // available. The same parsing rules apply: redtype must be an integer and both times
            // valid dates.
            string QuerySql = String.Format(@"SELECT β.autoid, c.billid, b.grdcode, c.wareqty, c.wareprc1, c.wareamt1, c.wareprc2, c.wareamt2,c.oldwareprc,c.oldwareamt, c.wrrate, c.expinvflag,d.shopname,a.refuseqty, a.refusebrand,
                                        a.salebillno, a.redbillno, a.warecode, a.firmcode,a.rectime, a.recplace, a.recoper,a.checkoper, a.acceptoper, a.rtncharmth, a.wareamt, ISNULL((CONVERT(Decimal(15,2), wareamt) / CONVERT(Decimal(15,2),(CASE WHEN oldwareamt IS NULL OR oldwareamt=0 THEN 1 ELSE oldwareamt END)))*100,0) AS realrate, a.detrebtcode, a.rebate,a.beginTime, a.endTime 
                                    FROM bil_defrecloss a
                                        left join bil_defrecdtl_rec β on a.id = β.id
                                        LEFT JOIN bse_commodity b ON β.grdcode = b.grdcode 
                                        LEFT JOIN bse_charge c on β.grdcode=c.grdcode and a.firmcode=c.firmcode
                                        LEFT JOIN bse_shop d ON c.shopcode = d.shopcode 
                                    where a.rectime >= @starttime and a.rectime <= @endtime {0} {1} ORDER BY  β.autoid", (string.IsNullOrEmpty(warecode) ? "" : " and a.warecode = @warecode"),
             redtype == "0" ? "" : " and a.redtype = @redtype");

            SqlCeParameter[] ceparams ={
                                           new SqlCeParameter ("@redtype", int.Parse(redtype)),
                                           new SqlCeParameter ("@starttime",DateTime.Parse(startTime)),
                                           new SqlCeParameter ("@endtime",DateTime.Parse(endTime)),
                                           new SqlCeParameter ("@warecode",warecode)
                                       };
            SqlDB dbOP = new SqlDB();
            irtnz = dbOP.ExecQuerySql(QuerySql, ceparams, ref strErr, bXmlFormat, bWithSchema);
            OutParameter = strErr;
            return irtnz;
        }
    }
}
