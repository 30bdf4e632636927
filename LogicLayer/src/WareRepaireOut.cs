/*
 * Records repair bills and queries pending ones. AddDatas splits a '#'-separated header string and
 * reads detail rows from XML. It then queues detail inserts, matching wCheckWare updates and one
 * header insert on a single SqlDB, and executes them with ExecSQLTran. The query methods share one
 * pattern: take SQL from DB_WareRepaireOut, optionally append a parsed condition, run ExecQuerySql
 * with the inherited format flags, and store the XML result in OutParameter.
 */
using System;
using System.Data.SqlServerCe;
using System.Data;
using Database;
using Utility;


namespace LogicLayer
{
	/// <summary>
	/// 报修入库业务逻辑层
	/// </summary>
	public class WareRepaireOut : BussLogicBase
	{
		/// <summary>
		/// 业务逻辑实现：保存报修数据
		/// </summary>
		/// <param name="sumInfos">报修汇总数据</param>
		/// <param name="warecoeds">报修明细数据</param>
		/// <returns></returns>
		public bool AddDatas(string sumInfos, string warecoeds)
		{
			try
			{
                string[] sumInfoArr = sumInfos.Split('#');		//报修汇总数据
                // At least six '#'-separated fields are needed, and any extra fields are ignored.
                // For example, "S01#D02#F#T#<base64>#B7" gives staffno S01, deptcode D02, flag F,
                // optime T, the Base64-decoded remark and billnum B7.
                if (sumInfoArr.Length < 6)
                {
                    OutParameter = "参数提交错误";
                    return false;
                }

                string staffno  = sumInfoArr[0];
                string deptcode = sumInfoArr[1];
                string wRepaireFlag = sumInfoArr[2];
                string optime = sumInfoArr[3];
                string remark = Base64Code.Base64Decode(sumInfoArr[4]);
                string billnum = sumInfoArr[5];

                DataTable dtItem = XMLDataSetConverter.XMLToDataTable(warecoeds);		//报修明细数据
                // An empty or unconvertible detail table stops the save before anything is queued.
                if (dtItem == null || dtItem.Rows.Count == 0)
				{
					OutParameter = "StoreOutOption:画面提交明细数据空！";
					return false;
				}

                //插入明细
				SqlDB db = new SqlDB();
				for (int i = 0; i < dtItem.Rows.Count - 1; ++i)
				{
                    DataRow dr = dtItem.Rows[i];
                    // The WareId and SecObjId columns are required. A missing column throws, and
                    // the catch below returns false.
                    object wareId =  dr["WareId"];
                    object secObjId = dr["SecObjId"];

                    string wareType = "";
                    // WareType is optional in the detail XML and defaults to an empty string.
                    if (dtItem.Columns.Contains("WareType"))
                    {
                        wareType = dr["WareType"].ToString();
                    }

                    // Every detail row carries the header's billnum, and its statflag column
                    // receives optime from the header string.
                    string strSqlItem = "INSERT INTO wWareRepaireRecord(billnum,WareType,WareId,SecObjId,statflag)VALUES(@billnum,@WareType,@WareId,@SecObjId,@statflag)";
					//参数
					SqlCeParameter[] parItem = new SqlCeParameter[]{
						new SqlCeParameter("@billnum", billnum),
						new SqlCeParameter("@WareType", wareType),
						new SqlCeParameter("@WareId", wareId),
                        new SqlCeParameter("@SecObjId", secObjId),
						new SqlCeParameter("@statflag", optime)
					};

					db.AddSQL(strSqlItem, parItem);


                    // This clears the SecObjId link on the matching wCheckWare row, but only when
                    // the ware id also appears in wArmyWare. Otherwise the subquery count makes
                    // the update match nothing.
                    string upWareMan = "Update  wCheckWare set secobjid = NULL WHERE wareid = @WareId AND secobjid = @SecObjId AND ((SELECT COUNT (wareid) FROM wArmyWare WHERE wareid = @WareId) > 0) ";
                    SqlCeParameter[] parWare = new SqlCeParameter[]{
                        new SqlCeParameter("@WareId", wareId),
                        new SqlCeParameter("@SecObjId", secObjId)
                    };
                    db.AddSQL(upWareMan, parWare);

				}



                //插入记录
                string sql = "insert into wWareRepaire(billnum,staffno,deptcode,wrepaireflag,remark)values(@billnum,@staffno,@deptcode,@wrepaireflag,@remark)";
                // SqlCe parameters are bound by name, so their array order need not follow the
                // column list.
                SqlCeParameter[] parSum = new SqlCeParameter[]{
                    new SqlCeParameter("@staffno", staffno),
                    new SqlCeParameter("@deptcode", deptcode),
                    new SqlCeParameter("@remark", remark),
                    new SqlCeParameter("@wrepaireflag", wRepaireFlag),
                    new SqlCeParameter("@billnum", billnum)
                };
				db.AddSQL(sql, parSum);

                

				string err = "";
                // On failure, the error text from ExecSQLTran becomes OutParameter for the caller.
                bool isSuccess = db.ExecSQLTran(ref err);
                if (!isSuccess)
				{
					OutParameter = err;
				}
                return isSuccess;
            }
            catch (Exception) {
                // Exceptions, including one from a null sumInfos, return false and leave
                // OutParameter unchanged.
                return false;
            }
            
		}
        /// <summary>
        /// 获取单号
        /// </summary>
        /// <returns></returns>
        public bool GetOutBillnum()
        {
            bool result = false;
            string strOutXml = "";
            string strSql = DB_WareRepaireOut.Sql_GetOutBillnum;
            SqlDB db = new SqlDB();
            result = db.ExecQuerySql(strSql, null, ref strOutXml, this.bXmlFormat, this.bWithSchema);

            OutParameter = strOutXml;
            return result;
        }
        /// <summary>
        /// 获取汇总信息【按条件】
        /// </summary>
        /// <param name="condition">条件</param>
        /// <returns>布尔</returns>
        public bool GetSummary(string condition)
        {
            bool result = false;
            string strOutXml = "";
            string strSql = DB_WareRepaireOut.Sql_GetSummary;
            string strWhere = "";
            // GetParameters turns the condition into WHERE text (through strWhere) plus matching
            // parameters. When it yields no text, " WHERE 1=1" is supplied so the fixed filter can
            // start with AND. For example, an empty condition produces Sql_GetSummary + " WHERE
            // 1=1 AND w.wrepaireflag = ...".
            SqlCeParameter[] pars = ConditionHelper.GetParameters(condition, out strWhere);    //获得条件语句和参数化命令对象数组
            if (string.IsNullOrEmpty(strWhere))
            {
                strWhere = " WHERE 1=1";
            }
            // For this filter to work, the query must expose a table aliased w that has a
            // wrepaireflag column.
            strWhere += " AND w.wrepaireflag = '待进'";


            strSql += strWhere;

            SqlDB db = new SqlDB();
            result = db.ExecQuerySql(strSql, pars, ref strOutXml, this.bXmlFormat, this.bWithSchema);

            OutParameter = strOutXml;
            return result;
        }

        /// <summary>
        /// 根据单据号获得报修入库单明细信息
        /// </summary>
        /// <param name="billnum">单据号</param>
        public bool GetDetail(string billnum)
        {
            bool result = false;
            string strOutXml = "";
            // Sql_GetDetail must reference @billnum, the only parameter bound here.
            string strSql = DB_WareRepaireOut.Sql_GetDetail;

            SqlCeParameter[] pars = new SqlCeParameter[]{
				new SqlCeParameter("@billnum", billnum),
			};

            SqlDB db = new SqlDB();
            result = db.ExecQuerySql(strSql, pars, ref strOutXml, this.bXmlFormat, this.bWithSchema);

            OutParameter = strOutXml;
            return result;
        }


        /// <summary>
        /// 业务逻辑实现【汇总】【按条件】
        /// </summary>
        /// <param name="condition">条件</param>
        /// <returns>布尔</returns>
        public bool GetSynthesis(string condition)
        {
            bool result = false;
            string strOutXml = "";
            string strSql = DB_WareRepaireOut.Sql_GetSynthesis;
            string strWhere = "";
            // This uses the same condition handling as GetSummary: the fixed status filter is
            // appended to whatever WHERE text results, and the whole clause follows
            // Sql_GetSynthesis.
            SqlCeParameter[] pars = ConditionHelper.GetParameters(condition, out strWhere);    //获得条件语句和参数化命令对象数组
            if (string.IsNullOrEmpty(strWhere))
            {
                strWhere = " WHERE 1=1";
            }
            strWhere += " AND w.wrepaireflag='待进' ";

            strSql += strWhere;

            SqlDB db = new SqlDB();
            result = db.ExecQuerySql(strSql, pars, ref strOutXml, this.bXmlFormat, this.bWithSchema);

            OutParameter = strOutXml;
            return result;
        }

        
	}
}
