/*
 * Manages counter records in the local database. The query methods each run one stored procedure
 * through ExecQuerySql, passing the inherited bXmlFormat and bWithSchema settings, and most of
 * them copy the s_remsg text into OutParameter. Add, Delete, Update and UpdateV2 write through
 * ExecNonQuerySql and, when a row is affected, send the same four UI notices through
 * CommonTool.UiSend. Add first looks up the local shop for the counter, and that lookup decides
 * whether it writes at all and which procedure it runs. Update and UpdateV2 try one procedure and
 * fall back to a second when the first affects no row.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using SystemConfignamespace;

namespace LogicLayer
{
	/// <summary>
	/// 收银机信息
	/// </summary>
	public class CounterInfo:BussLogicBase
	{
        /// <summary>
        /// The body is an empty statement, so the format settings are whatever the parameterless
        /// BussLogicBase constructor leaves.
        /// </summary>
        public CounterInfo()
        {
            ;
        }

        /// <summary>
        /// Hands both strings to the BussLogicBase constructor; the query methods later read the
        /// inherited bXmlFormat and bWithSchema and pass them to ExecQuerySql.
        /// </summary>
        public CounterInfo(string bXmlFormat, string bWithSchema) : base(bXmlFormat, bWithSchema)
        {
        }

		/// <summary>
		/// 新增
		/// </summary>
		public bool Add(string shopcode,string countercode,string countername,string countertype){

			#region "检测"
            bool b_return = false;
            string s_remsg = "";
            // The check looks up the local shop by the counter code, not by the shopcode argument.
            // Its outcome picks the procedure that runs below.
            string sqltmp = "dbo.sf_GetLocalShopInfo";
            SqlCeParameter[] p = {new SqlCeParameter("@countercode",countercode)};
            Database.SqlDB db = new Database.SqlDB();
            DataTable dttmp = db.ExecQuerySqlLocal(sqltmp, p, ref s_remsg);
           
            // If a row is found with a non-empty shopcode, Add returns true at once. It writes
            // nothing, sends no UI notices and leaves OutParameter unchanged.
            if (dttmp != null && dttmp.Rows.Count >= 1)
            {
                string shopcodetmp = dttmp.Rows[0]["shopcode"].ToString();
                if (!string.IsNullOrEmpty(shopcodetmp))
                {
                    return true;
                }
                else
                {
                    // A row exists but its shopcode is empty (a DBNull value also becomes an empty
                    // string through ToString), so this procedure is chosen.
                    sqltmp = "dbo.usp_singleloginuser";
                }
            }
            else
            {
                // A null table or a table with no rows selects this procedure.
                sqltmp = "dbo.usp_getretailcontrol";
            }
			#endregion

			// All four caller values go to whichever procedure was chosen above.
			SqlCeParameter[] csParams = new SqlCeParameter[4];
			csParams[0] = new SqlCeParameter("@shopcode",shopcode);
			csParams[1] = new SqlCeParameter("@countercode",countercode);
			csParams[2] = new SqlCeParameter("@countername",countername);
			csParams[3] = new SqlCeParameter("@countertype",countertype);

			// Success needs at least one affected row. With zero, Add returns false, and
			// OutParameter keeps its earlier value because it is set only inside this branch.
			if(db.ExecNonQuerySql(sqltmp,csParams,ref s_remsg) >= 1)
			{
                OutParameter = s_remsg;
                // Every write method in this class sends these four notices in the same order
                // after a change: a message notice, then refreshes of base data, counter groups
                // and current business data.
                CommonTool.UiSend(SystemConfig.SendMsgType.消息通知);
                CommonTool.UiSend(SystemConfig.SendMsgType.刷新基础资料);
                CommonTool.UiSend(SystemConfig.SendMsgType.刷新柜组信息);
                CommonTool.UiSend(SystemConfig.SendMsgType.刷新当前业务资料);
				b_return = true;
			}

			return b_return;
		}

        /// <summary>
        /// 删除
        /// </summary>
        public bool Delete(string countercode)
        {
            bool b_return = false;

            string s_remsg = "";

            string sqltmp = "dbo.usp_attemperregistercontrol";
            SqlCeParameter[] p = { new SqlCeParameter("@countercode", countercode) };
            Database.SqlDB db = new Database.SqlDB();
            // Success needs at least one affected row. A call that affects none returns false,
            // sends no notices and leaves OutParameter unchanged.
            if (db.ExecNonQuerySql(sqltmp, p, ref s_remsg) >= 1)
            {
                OutParameter = s_remsg;
                CommonTool.UiSend(SystemConfig.SendMsgType.消息通知);
                CommonTool.UiSend(SystemConfig.SendMsgType.刷新基础资料);
                CommonTool.UiSend(SystemConfig.SendMsgType.刷新柜组信息);
                CommonTool.UiSend(SystemConfig.SendMsgType.刷新当前业务资料);
                b_return = true;
            }
            return b_return;
        }


		/// <summary>
		/// 获取全部
		/// </summary>
		public bool Get()
		{

			bool b_return = false;

			string s_remsg = "";

			string strsql = "dbo.usp_waitshowlogwork";

			Database.SqlDB db = new Database.SqlDB();

			// The procedure takes no parameters. The return value comes straight from
			// ExecQuerySql, and s_remsg is copied to OutParameter whether or not the query
			// succeeded.
			b_return = db.ExecQuerySql(strsql,null,ref s_remsg,bXmlFormat,bWithSchema);

			OutParameter = s_remsg;

			return b_return;
		}

		/// <summary>
		/// 是否正在使用
		/// </summary>
		public bool IsUsed(string code)
		{
			bool b_return = false;

			string s_remsg = "";

			// Builds a text command instead of using parameters. A null code becomes an empty
			// string and each single quote is doubled, so for example A'1 yields usp_mendcash
			// @countercode = 'A''1'.
			string strsql = string.Format("usp_mendcash @countercode = '{0}'",(code ?? "").Replace("'", "''"));

			Database.SqlDB db = new Database.SqlDB();

			b_return = db.ExecQuerySql(strsql,null,ref s_remsg,bXmlFormat,bWithSchema);

			OutParameter = s_remsg;

			return b_return;
		}



		/// <summary>
		/// 获取有权限的
		/// </summary>
		public bool GetHavePower(string opcode)
		{
			bool b_return = false;

			string s_remsg = "";

			string strsql = "dbo.usp_batchtermcloseget";

			SqlCeParameter[] csParam = new SqlCeParameter[1];
			// Only the operator code is passed. Results are handled the same way as in Get().
			csParam[0] = new SqlCeParameter("@opcode",opcode);

			Database.SqlDB db = new Database.SqlDB();

			b_return = db.ExecQuerySql(strsql,csParam,ref s_remsg,bXmlFormat,bWithSchema);

			OutParameter = s_remsg;

			return b_return;
		}

		/// <summary>
		/// 根据门店查找
		/// </summary>
		public bool Get(string shopcode)
		{
			bool b_return = false;

			string s_remsg = "";

			string strsql = "dbo.usp_waitproductionshowtask";

			Database.SqlDB db = new Database.SqlDB();

			SqlCeParameter[] csParam = new SqlCeParameter[1];
			// This overload of Get() filters by @shopcode and otherwise handles results the same
			// way.
			csParam[0] = new SqlCeParameter("@shopcode",shopcode);

			b_return = db.ExecQuerySql(strsql,csParam,ref s_remsg,bXmlFormat,bWithSchema);

			OutParameter = s_remsg;

			return b_return;
		}

		public bool GetShopByCounter(string countercode)
		{
			bool b_return = false;
			string s_remsg = "";
			string sqltmp = "dbo.sf_GetLocalShopInfo";

			Database.SqlDB db = new Database.SqlDB();

			SqlCeParameter[] csParam = new SqlCeParameter[1];
			csParam[0] = new SqlCeParameter("@countercode", countercode);

			// Runs the same lookup that Add and GetShopByCounterLocal use, but through
			// ExecQuerySql, so the result comes back in OutParameter with the format settings
			// applied.
			b_return = db.ExecQuerySql(sqltmp, csParam, ref s_remsg, bXmlFormat, bWithSchema);

			OutParameter = s_remsg;

			return b_return;
		}

		public string GetShopByCounterLocal(string countercode)
		{
			string s_remsg = "";
			string sqltmp = "dbo.sf_GetLocalShopInfo";

			Database.SqlDB db = new Database.SqlDB();

			SqlCeParameter[] csParam = new SqlCeParameter[1];
			csParam[0] = new SqlCeParameter("@countercode", countercode);

			// Returns the value directly and never sets OutParameter. Only the first row is read.
			// A null table, no rows or a DBNull shopcode all give an empty string.
			DataTable dttmp = db.ExecQuerySqlLocal(sqltmp, csParam, ref s_remsg);
            if (dttmp != null && dttmp.Rows.Count > 0)
            {
                return dttmp.Rows[0]["shopcode"].ToString();
            }
            else
            {
                return "";
            }
		}

		public bool GetShopByWarecode(string warecode)
		{
			bool b_return = false;

			string s_remsg = "";

			string strsql = "dbo.usp_workwarecoding";

			Database.SqlDB db = new Database.SqlDB();

			SqlCeParameter[] csParam = new SqlCeParameter[1];
			csParam[0] = new SqlCeParameter("@warecode",warecode);

			b_return = db.ExecQuerySql(strsql,csParam,ref s_remsg,bXmlFormat,bWithSchema);

			OutParameter = s_remsg;

			return b_return;
		}

		public bool GetCounterList()
		{
			bool b_return = false;

			string s_remsg = "";

			string strsql = "dbo.usp_hairdmenuend";

			Database.SqlDB db = new Database.SqlDB();

			// The procedure takes no parameters. Results are handled the same way as in Get().
			b_return = db.ExecQuerySql(strsql,null,ref s_remsg,bXmlFormat,bWithSchema);

			OutParameter = s_remsg;

			return b_return;
		}

		public bool GetCounterType()
		{
			bool b_return = false;

			string s_remsg = "";

			string strsql = "dbo.usp_maketaskend";

			Database.SqlDB db = new Database.SqlDB();

			b_return = db.ExecQuerySql(strsql,null,ref s_remsg,bXmlFormat,bWithSchema);

			OutParameter = s_remsg;

			return b_return;
		}

		/// <summary>
		/// 修改
		/// </summary>
		public bool Update(string countercode,string countername,string countertype)
		{
			// Parameters for the first procedure are built in this order. The fallback below
			// builds a new array with the same values in a different order.
			SqlCeParameter[] csParams = new SqlCeParameter[3];
			csParams[0] = new SqlCeParameter("@countername",countername);
			csParams[1] = new SqlCeParameter("@countertype",countertype);
			csParams[2] = new SqlCeParameter("@countercode",countercode);


			string s_remsg = "";
            string sqltmp = "dbo.usp_saletimerecord";

			Database.SqlDB db = new Database.SqlDB();
			// If the first procedure affects at least one row, Update stops here. Otherwise the
			// same SqlDB instance is reused for the fallback.
			if(db.ExecNonQuerySql(sqltmp,csParams,ref s_remsg) >= 1)
			{
                OutParameter = s_remsg;
                CommonTool.UiSend(SystemConfig.SendMsgType.消息通知);
                CommonTool.UiSend(SystemConfig.SendMsgType.刷新基础资料);
                CommonTool.UiSend(SystemConfig.SendMsgType.刷新柜组信息);
                CommonTool.UiSend(SystemConfig.SendMsgType.刷新当前业务资料);
                return true;
            }
            // When no row was affected, the second procedure runs with the same three values.
            // s_remsg is passed again and may still hold text from the first call.
            sqltmp = "dbo.usp_rejectcheckdisplay";
			csParams = new SqlCeParameter[3];
			csParams[0] = new SqlCeParameter("@countercode",countercode);
			csParams[1] = new SqlCeParameter("@countername",countername);
			csParams[2] = new SqlCeParameter("@countertype",countertype);
            if(db.ExecNonQuerySql(sqltmp,csParams,ref s_remsg)>=1)
			{
                OutParameter = s_remsg;
                CommonTool.UiSend(SystemConfig.SendMsgType.消息通知);
                CommonTool.UiSend(SystemConfig.SendMsgType.刷新基础资料);
                CommonTool.UiSend(SystemConfig.SendMsgType.刷新柜组信息);
                CommonTool.UiSend(SystemConfig.SendMsgType.刷新当前业务资料);
                return true;
			}

			// Neither procedure affected a row, so the method returns false with no UI notices and
			// OutParameter unchanged.
			return false;
		}

		/// <summary>
		/// 修改（含门店）
		/// </summary>
		public bool UpdateV2(string countercode,string countername,string countertype,string shopcode)
		{
			SqlCeParameter[] csParams = new SqlCeParameter[4];
			csParams[0] = new SqlCeParameter("@countername",countername);
			csParams[1] = new SqlCeParameter("@countertype",countertype);
			csParams[2] = new SqlCeParameter("@countercode",countercode);
			csParams[3] = new SqlCeParameter("@shopcode",shopcode);

			string s_remsg = "";
            // Follows the same try-then-fall-back flow as Update, with shopcode added to both
            // calls.
            string sqltmp = "dbo.usp_counterupdatev2";

			Database.SqlDB db = new Database.SqlDB();
			if(db.ExecNonQuerySql(sqltmp,csParams,ref s_remsg) >= 1)
			{
                OutParameter = s_remsg;
                CommonTool.UiSend(SystemConfig.SendMsgType.消息通知);
                CommonTool.UiSend(SystemConfig.SendMsgType.刷新基础资料);
                CommonTool.UiSend(SystemConfig.SendMsgType.刷新柜组信息);
                CommonTool.UiSend(SystemConfig.SendMsgType.刷新当前业务资料);
                return true;
            }
            sqltmp = "dbo.usp_counterinsertv2";
			csParams = new SqlCeParameter[4];
			csParams[0] = new SqlCeParameter("@countercode",countercode);
			csParams[1] = new SqlCeParameter("@countername",countername);
			csParams[2] = new SqlCeParameter("@countertype",countertype);
			csParams[3] = new SqlCeParameter("@shopcode",shopcode);
            if(db.ExecNonQuerySql(sqltmp,csParams,ref s_remsg)>=1)
			{
                OutParameter = s_remsg;
                CommonTool.UiSend(SystemConfig.SendMsgType.消息通知);
                CommonTool.UiSend(SystemConfig.SendMsgType.刷新基础资料);
                CommonTool.UiSend(SystemConfig.SendMsgType.刷新柜组信息);
                CommonTool.UiSend(SystemConfig.SendMsgType.刷新当前业务资料);
                return true;
			}

			// Both procedures affected no row, so the method returns false without notices or a
			// new OutParameter value.
			return false;
		}
	}
}
