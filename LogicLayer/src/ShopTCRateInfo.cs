/*
 * Reads and saves per-shop commission rates by ware code. GetTcRateByShop queries the shop's own
 * rates and, when the returned message signals no data, runs a parameterless fallback query
 * instead. SaveShopTCInfo queues one shop-level call followed by one call per XML row on a single
 * SqlDB, then runs them together through ExecSQLTran.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;

namespace LogicLayer
{
	/// <summary>
	/// 门店提成设置
	/// </summary>
	public class ShopTCRateInfo:BussLogicBase
	{
        public ShopTCRateInfo()
        {
            ;
        }

        public ShopTCRateInfo(string bXmlFormat, string bWithSchema) : base(bXmlFormat, bWithSchema)
        {
        }


        /// <summary>
        /// 获取提成比例--根据门店
        /// </summary>
        public bool GetTcRateByShop(string shopcode)
        {
            bool b_return = false;

            string s_remsg = "";

            string stmp = "dbo.usp_tablerejectverify";
            SqlCeParameter[] sqlparam = new SqlCeParameter[]    
            {
                new SqlCeParameter("@shopcode",shopcode)
            };

            Database.SqlDB db = new Database.SqlDB();
            b_return = db.ExecQuerySql(stmp, sqlparam, ref s_remsg, bXmlFormat, bWithSchema);

            // The fallback runs only after a successful first query whose s_remsg equals one of
            // the two literals. The fallback's return value and message then replace the first
            // ones.
            if (b_return)
            {
                if (s_remsg == "没有取到数据" || s_remsg == "usp_tableverifyget")
                {
                    stmp = "dbo.usp_wanttoviprefer";
                    b_return = db.ExecQuerySql(stmp, null, ref s_remsg, bXmlFormat, bWithSchema);
                }
            }

            OutParameter = s_remsg;

            return b_return;
        }

		/// <summary>
		/// 保存门店提成设置
		/// </summary>
		public bool SaveShopTCInfo(string shopcode,string strXmlTCRateInfo)
		{
			DataTable dtData = Utility.XMLDataSetConverter.XMLToDataTable(strXmlTCRateInfo);

			// A null conversion ends the save before anything is queued, and the rejected input is
			// echoed in OutParameter.
			if(dtData == null)
			{
				OutParameter = "Bad Data:"+strXmlTCRateInfo;

				return false;
			}

			Database.SqlDB db = new Database.SqlDB();

            string stmp = "dbo.usp_buyvipcard";
			SqlCeParameter[] sqlparam ={new SqlCeParameter("@shopcode",shopcode)};
			// This shop-level call is queued ahead of the per-row calls and is executed together
			// with them by ExecSQLTran.
			db.AddSQL(stmp,sqlparam);


            for (int i = 0; i < dtData.Rows.Count; i++)
			{
                stmp = "dbo.usp_workshitdayclose";
				// Each row must supply warecode and tcrate. The tcrate text is converted with
				// str2double and bound as @warerate, next to the method's own shopcode.
				SqlCeParameter[] csParam = new SqlCeParameter[]{
																   new SqlCeParameter("@shopcode",shopcode),
                                                                   new SqlCeParameter("@warecode", dtData.Rows[i]["warecode"].ToString()),
																   new SqlCeParameter("@warerate",Utility.StringConvert.str2double(dtData.Rows[i]["tcrate"].ToString()))
                                                               };
				db.AddSQL(stmp,csParam);
			}


			// Only the execution step is guarded here. A missing warecode or tcrate column throws
			// from the loop above, outside this try.
			try
			{
				string errMsg = "";

				bool blok = db.ExecSQLTran(ref errMsg);

				if(!blok)
				{
					OutParameter = errMsg;
				}

				return blok;
			}
			catch(Exception)
			{
				return false;
			}
		}
	}
}
