/*
 * Reads and writes the permission rows of operators and roles in a SQL Server Compact database,
 * and answers whether an operator may open a page. The two save methods queue a delete and then
 * one insert per row of an XML-serialized DataTable on one SqlDB. They run the whole queue in one
 * ExecSQLTran call, and after a successful run they push an XML message to the UI through
 * CommonTool.UiSendData. The Get methods run one parameterized query each and return the XML
 * result through OutParameter. The page checks let one special operator code skip the query. For
 * other operators they filter the page id with IsSafePageId, format it into the query text and
 * count any returned row as permission.
 */
using System;
using System.Text.RegularExpressions;
using Utility;
using Database;
using System.Data.SqlServerCe;
using System.Data;
using Util = Utility;

namespace LogicLayer
{
    /// <summary>
    /// 权限管理
    /// </summary>
    public class PowerInfo:BussLogicBase
    {
        /// <summary>
        /// 保存权限信息
        /// </summary>
        /// <param name="opcodelist">操作员编号列表，以豆号分隔</param>
        /// <param name="xmldatas">要保存的数据，DataSet的xml格式</param>
        /// <returns></returns>
        public bool SaveDatas(string managecode,string opcodelist, string xmldatas)
        {
            // Any exception, from XML parsing, database access or the UI send, is swallowed and
            // turns into false without setting OutParameter.
            try
            {
                // StringDealer.ParseStringParam_sx splits the code list into an array. A null or
                // empty result stops the save before anything is queued.
                string[] opcodearr = StringDealer.ParseStringParam_sx(opcodelist);
                if (opcodearr == null || opcodearr.Length == 0)
                {
                    OutParameter = "参数错误,请求失败";
                    return false;
                }



                // One SqlDB collects the statements for every operator in the list, so all deletes
                // and inserts reach the database together in the ExecSQLTran call below.
                SqlDB sqldb = new SqlDB();

                //循环添加
                for (int i = 0; i < opcodearr.Length; i++)
                {
                    //先删除当前权限
                    string delsql = "delete from t_csrypriority where csry_id=:csryid";
                    // The delete is queued ahead of that operator's inserts, which replaces the
                    // operator's rows rather than adding to them. With operators A and B the queue
                    // is: delete A, inserts A, delete B, inserts B.
                    SqlCeParameter[] delparams = new SqlCeParameter[]{new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(22084),opcodearr[i])};
                    sqldb.AddSQL(delsql,delparams);

                    //加载数据中
                    DataTable savetable= XMLDataSetConverter.XMLToDataTable(xmldatas);
                    // If the XML yields no table, only the delete is queued for this operator, and
                    // the operator ends up with no permission rows.
                    if (savetable != null)
                    {
                        string sql = rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(330900);
                        for (int j = 0; j < savetable.Rows.Count; j++)
                        {
                            // The category column is converted with StringConvert.str2int8 and the
                            // permission string is passed as text. The operator code and
                            // managecode repeat on every row, and each operator in the list gets
                            // the same XML content.
                            SqlCeParameter[] parms = new SqlCeParameter[] 
                            {
                                new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(22084),opcodearr[i])
                               ,new SqlCeParameter(":qxlb",StringConvert.str2int8(savetable.Rows[j][rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(95034)].ToString()))
                               ,new SqlCeParameter(":quxian",savetable.Rows[j][rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(331172)].ToString())
                                , new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(331194),managecode)
                            };

                            sqldb.AddSQL(sql, parms);

                        }
                    }

                }

                string strErr = "";
                // On failure ExecSQLTran fills strErr, and that text becomes OutParameter.
                bool success= sqldb.ExecSQLTran(ref strErr);

                if (!success)
                {
                    OutParameter = strErr;
                }
                else
                {
                    //通知UI
                    Util.Xml2Map map = new Xml2Map();
                    // The UI is notified only after a successful run. SaveRolePowerInfo sends the
                    // same key and value.
                    map.SetValue(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(262928), rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(331220));
                    CommonTool.UiSendData(map.ToXml());
                }


                return success;
               

            }
            catch (Exception)
            {
                return false;
            }
        }



        /// <summary>
        /// 保存权限信息
        /// </summary>
        /// <param name="roleid">角色编号</param>
        /// <param name="xmldatas">要保存的数据，DataSet的xml格式</param>
        /// <returns></returns>
        public bool SaveRolePowerInfo(string managecode, string roleid, string xmldatas)
        {
            // Same flow as SaveDatas for a single role: one delete for roleid, then one insert per
            // XML row, all in one ExecSQLTran call. roleid has no emptiness check; the delete
            // binds it as a string and the insert converts it with str2int8.
            try
            {
             


                SqlDB sqldb = new SqlDB();

                    //先删除当前权限
                    string delsql = rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(331246);
                    SqlCeParameter[] delparams = new SqlCeParameter[] { new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(331348), roleid) };
                    sqldb.AddSQL(delsql, delparams);

                    //加载数据中
                    DataTable savetable = XMLDataSetConverter.XMLToDataTable(xmldatas);
                    // A null table leaves only the delete queued, which clears every permission of
                    // the role.
                    if (savetable != null)
                    {
                        string sql = rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(331366);
                        for (int j = 0; j < savetable.Rows.Count; j++)
                        {
                            SqlCeParameter[] parms = new SqlCeParameter[] 
                            {
                                 new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(331348),StringConvert.str2int8(roleid))
                               ,new SqlCeParameter(":qxlb",StringConvert.str2int8(savetable.Rows[j][rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(95034)].ToString()))
                               ,new SqlCeParameter(":quxian",savetable.Rows[j][rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(331172)].ToString())
                                , new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(331194),managecode)
                            };

                            sqldb.AddSQL(sql, parms);

                        }
                    }

                

                string strErr = "";
                bool success = sqldb.ExecSQLTran(ref strErr);

                // The error text reaches OutParameter only on failure. On success the UI message
                // is sent exactly as in SaveDatas.
                if (!success)
                {
                    OutParameter = strErr;
                }
                else
                {
                    //通知UI
                    Util.Xml2Map map = new Xml2Map();
                    map.SetValue(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(262928), rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(331220));
                    CommonTool.UiSendData(map.ToXml());
                }


                return success;


            }
            catch (Exception)
            {
                // Exceptions give false and leave OutParameter as it was.
                return false;
            }
        }



        /// <summary>
        /// 取权限
        /// </summary>
        /// <param name="opcode"></param>
        /// <returns></returns>
        public bool GetPowers(string opcode)
        {
            // Returns all permission rows of the operator, in the format set by the inherited
            // bXmlFormat and bWithSchema flags. OutParameter receives xmlDatas even when the query
            // reports failure.
            bool success = false;
            string xmlDatas = "";
            string sql = "select * from t_csrypriority where csry_id=:csryid";
            SqlCeParameter[] parms = new SqlCeParameter[] { new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(22084), opcode) };

            SqlDB db = new SqlDB();
            success = db.ExecQuerySql(sql, parms, ref xmlDatas, this.bXmlFormat, this.bWithSchema);
            this.OutParameter = xmlDatas;
            return success;
        }

        /// <summary>
        /// 取角色权限
        /// </summary>
        /// <param name="roleid"></param>
        /// <returns></returns>
        public bool GetRolePowers(string roleid)
        {
            // Same pattern as GetPowers, with a query keyed by role and roleid bound as a string.
            bool success = false;
            string xmlDatas = "";
            string sql = rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(331720);
            SqlCeParameter[] parms = new SqlCeParameter[] { new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(331348), roleid) };

            SqlDB db = new SqlDB();
            success = db.ExecQuerySql(sql, parms, ref xmlDatas, this.bXmlFormat, this.bWithSchema);
            this.OutParameter = xmlDatas;
            return success;
        }

       
        /// <summary>
        /// Keeps only the operator's rows with qxmk '1' whose quxian starts with 'intf'.
        /// </summary>
        public bool GetInterPowers(string opcode)
        {
            bool success = false;
            string xmlDatas = "";
            string sql = "select * from t_csrypriority where csry_id=:csryid and qxmk='1' and quxian like 'intf%'";
            SqlCeParameter[] parms = new SqlCeParameter[] { new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(22084), opcode) };

            SqlDB db = new SqlDB();
            success = db.ExecQuerySql(sql, parms, ref xmlDatas, this.bXmlFormat, this.bWithSchema);
            this.OutParameter = xmlDatas;
            return success;
        }

        /// <summary>
        /// 得到对内外权限
        /// </summary>
        /// <param name="opcode"></param>
        /// <returns></returns>
        public bool GetUnionPowers(string opcode)
        {
            // Returns every qxmk '1' row, plus those qxmk '2' rows whose quxian starts with
            // 'intf'. For example, a row with qxmk '2' and quxian 'intf_x' is returned, while one
            // with qxmk '2' and quxian 'page1' is not.
            bool success = false;
            string xmlDatas = "";
            string sql = "select * from t_csrypriority where csry_id=:csryid and ((qxmk='1') or (qxmk='2'  and quxian like 'intf%'))";//qxmk 0,服务端 1:客户端 2：对内外   
            SqlCeParameter[] parms = new SqlCeParameter[] { new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(22084), opcode) };

            SqlDB db = new SqlDB();
            success = db.ExecQuerySql(sql, parms, ref xmlDatas, this.bXmlFormat, this.bWithSchema);
            this.OutParameter = xmlDatas;
            return success;
        }

        /// <summary>
        /// 当前用户是否有该页面权限
        /// </summary>
        /// <param name="pageid"></param>
        public bool PageIsHasPower(string opcode, string pageid)
        {
            // Any exception is logged with its message and reported as no permission.
            try
            {
                Console.WriteLine(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(333096), opcode, pageid);

                //如果是超级用户，在其它zf算有权限（权限只是针对外部，内部依然可能会控制某些按钮）
                if (opcode == rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(333176))
                {
                    Console.WriteLine(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(333188));
                    OutParameter = rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(177682);
                    return true;
                }

                //普通用户
                pageid = pageid.Replace('|', ',');
                // The '|' separators were just turned into commas, so '101|102' becomes '101,102'
                // and passes the check. Any other character outside letters, digits, '_', '.', ','
                // and '-' counts as no permission. A null pageid already threw at Replace and went
                // to the catch.
                if (!IsSafePageId(pageid))
                {
                    OutParameter = rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(205452);
                    return false;
                }

                string strErr = "";
                // The page id list is formatted straight into the query text, which is why it is
                // filtered first; the operator code is bound as a parameter.
                string sql = string.Format(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(333250), pageid);

                SqlCeParameter[] parms = new SqlCeParameter[] { new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(22084), opcode) };

                SqlDB db = new SqlDB();
                // Only whether at least one row comes back matters here, not the contents of the
                // table.
                DataTable dtReturn = db.ExecQuerySqlLocal(sql, parms, ref strErr);

                // A null table also covers a failed query, so callers see a database error the
                // same way as missing permission.
                if (dtReturn == null || dtReturn.Rows.Count == 0)
                {
                    Console.WriteLine(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(333506));
                    OutParameter = rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(205452);
                    return false;
                }
                Console.WriteLine(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(333188));
                OutParameter = rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(177682);
                return true;

            }
            catch (Exception ex)
            {
                Console.WriteLine(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(333566), ex.Message);
                OutParameter = rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(205452);
                return false;
            }
        }

        /// <summary>
        /// 判断当前用户是否拥有对某页面的特殊权限
        /// </summary>
        /// <param name="opcode"></param>
        /// <param name="pageid"></param>
        /// <returns></returns>
        public bool PageIsHasSpecialPower(string opcode, string pageid)
        {
            try
            {
                Console.WriteLine(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(333642), opcode, pageid);

                //如果是超级用户，除该页面外都返回true（权限只是针对外部，内部依然可能会控制某些按钮）
                if (opcode == rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(333176))
                {
                    // For the special operator code, page '15002' is the one page refused. Every
                    // other page is granted without a query.
                    if (pageid == "15002")
                    {
                        Console.WriteLine(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(333688));
                        OutParameter = rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(205452);
                        return false;
                    }
                    Console.WriteLine(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(333764));
                    OutParameter = rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(177682);
                    return true;
                }

                // Unlike PageIsHasPower, '|' is not converted here, so a pageid containing '|'
                // fails this check and returns false. A null pageid passes and string.Format
                // inserts it as an empty string.
                if (!IsSafePageId(pageid))
                {
                    OutParameter = rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(205452);
                    return false;
                }

                string strErr = "";
                // As in PageIsHasPower, the checked page id goes into the text and only the
                // operator code is bound.
                string sql = string.Format(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(333836), pageid);

                SqlCeParameter[] parms = new SqlCeParameter[] { new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(22084), opcode) };

                SqlDB db = new SqlDB();
                DataTable dtReturn = db.ExecQuerySqlLocal(sql, parms, ref strErr);

                // An empty or null table means no special permission, whether the query failed or
                // no row matched.
                if (dtReturn == null || dtReturn.Rows.Count == 0)
                {
                    Console.WriteLine(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(334052));
                    OutParameter = rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(205452);
                    return false;
                }
                Console.WriteLine(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(334126));
                OutParameter = rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(177682);
                return true;

            }
            catch (Exception)
            {
                // This catch does not print the exception message, unlike the one in
                // PageIsHasPower.
                Console.WriteLine(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(334200));
                OutParameter = rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(205452);
                return false;
            }
         
        }

        /// <summary>
        /// 页面编号只允许字母、数字及分隔符
        /// </summary>
        private static bool IsSafePageId(string pageid)
        {
            // Null passes, and so does the empty string because the pattern uses '*'. For example,
            // '101,102' and 'a_b.c-1' match, while '101 or 1' fails because of its spaces.
            return pageid == null || Regex.IsMatch(pageid, "^[0-9A-Za-z_.,-]*$");
        }




    }
}
