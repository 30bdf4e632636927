/*
 * Reads, deletes and bulk-saves per-shop monthly records keyed by monthid and shopcode. Get and
 * Delete each run one stored procedure. Save parses an XML table, queues one call per row on a
 * single SqlDB, and then runs them all together through ExecSQLTran.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;

namespace LogicLayer
{
	/// <summary>
	/// 每日销售分析报表
	/// </summary>
	public class ShopSaleTask:BussLogicBase
	{
		/// <summary>
		/// 获取
		/// </summary>
		public bool Get(string monthid)
		{
			bool b_return = false;

			string s_remsg = "";
            string stmp = "dbo.usp_getershouldsharer";
			SqlCeParameter[] csParams = {new SqlCeParameter("@monthid",monthid)};

			Database.SqlDB db = new Database.SqlDB();
            b_return = db.ExecQuerySql(stmp,csParams,ref s_remsg,bXmlFormat,bWithSchema);

			OutParameter = s_remsg;

			return b_return;
		}

		/// <summary>
		/// 删除
		/// </summary>
		public bool Delete(string monthid,string shopcode)
		{
			bool b_return = false;

			string s_remsg = "";
            string stmp = "dbo.usp_tasksvrcheckget";

			SqlCeParameter[] csParam ={new SqlCeParameter("@monthid",monthid),
										  new SqlCeParameter("@shopcode",shopcode)};
			Database.SqlDB db = new Database.SqlDB();

			// Success needs at least one affected row; otherwise OutParameter keeps its earlier
			// value.
			if(db.ExecNonQuerySql(stmp,csParam,ref s_remsg)>=1)
			{
				OutParameter = s_remsg;

				b_return = true;
			}

			return b_return;
		}

		/// <summary>
		/// 保存
		/// </summary>
		public bool Save(string strXmlSaleTask)
		{
			try
			{
				DataTable dtData = Utility.XMLDataSetConverter.XMLToDataTable(strXmlSaleTask);

				// A null conversion result stops the save before any database work, and the input
				// text is echoed in OutParameter.
				if(dtData == null)
				{
					OutParameter = strXmlSaleTask+"不能被转化到DataSet。";

					return false;
				}

				Database.SqlDB db = new Database.SqlDB();
                string stmp = "dbo.usp_settasksvrservice";
				for(int i=0;i<dtData.Rows.Count;i++)
				{
					// Each row must supply monthid, shopcode and cowage columns. The cowage text
					// is converted with str2double before binding.
					SqlCeParameter[] csParam = new SqlCeParameter[]{new SqlCeParameter("@monthid",dtData.Rows[i]["monthid"].ToString()),
																	new SqlCeParameter("@shopcode",dtData.Rows[i]["shopcode"].ToString()),
																	new SqlCeParameter("@cowage",Utility.StringConvert.str2double(dtData.Rows[i]["cowage"].ToString()))};
					db.AddSQL(stmp,csParam);
				}

				string s_errmsg = "";

				// The queued calls run together here. On failure the error text goes to
				// OutParameter, and the result decides the return value.
				bool blok = db.ExecSQLTran(ref s_errmsg);

				if(!blok)
				{
					OutParameter = s_errmsg;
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
