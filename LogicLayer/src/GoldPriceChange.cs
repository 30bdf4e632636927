/*
 * Reads one shop's gold price history for a date range from WareGoldHistoryInfo, the table that
 * WareGoldPriceInfo.AdjustGoldPrice appends to, and leaves the result text in OutParameter, shaped
 * by bXmlFormat and bWithSchema.
 */
namespace LogicLayer
{
    using System.Data.SqlServerCe;
    using Database;
    using Utility;
    using LogicLayer;

    /// <summary>
    /// 金价历史清单 的摘要说明。
    /// </summary>

    #region 单位实体类，成员自动生成
    public class GoldPriceChange : BussLogicBase
    {
        #region " 构造函数 "
        /// <summary>
        /// 无参构造函数。
        /// </summary>
        public GoldPriceChange()
            : base()
        { }

        public GoldPriceChange(string bXmlFormat, string bWithSchema)
            : base(bXmlFormat, bWithSchema)
        { }
        #endregion

        public bool Get(string strQueryInfo)
        {
            bool bRet = false;
            string outPar = "";
            // strQueryInfo must parse into at least three fields: shop code, start date and end
            // date; any further fields are ignored. BETWEEN includes both ends, so a one-day query
            // passes the same date twice.
            string[] sy_str = StringDealer.ParseStringParam_sx(strQueryInfo);
            if (sy_str == null || sy_str.Length < 3)
            {
                this.OutParameter = "参数不足:" + strQueryInfo;
                return false;
            }
            string sqlstr = "SELECT * FROM WareGoldHistoryInfo WHERE shopcode=@shopcode and date between @ds and @de ";
            SqlCeParameter[] sqlPara = new SqlCeParameter[]{
                    new SqlCeParameter("@shopcode",sy_str[0]),
                    new SqlCeParameter("@ds",sy_str[1]),
                    new SqlCeParameter("@de",sy_str[2])
            };
            SqlDB sqlDB = new SqlDB();
            bRet = sqlDB.ExecQuerySql(sqlstr, sqlPara, ref outPar, this.bXmlFormat, this.bWithSchema);
            OutParameter = outPar;
            return bRet;
        }


    }
    #endregion
}
