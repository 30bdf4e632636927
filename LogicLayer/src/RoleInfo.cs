/*
 * Adds, deletes, reads, updates and bulk-saves role records through SqlDB, with statement text
 * taken from StringArray. Add and Update take one string that StringDealer.ParseStringParam_sx
 * splits into id, name and description; Get takes no filter or a role id; SaveAll takes XML that
 * becomes a DataTable. Single-row writes count as successful only when at least one row is
 * affected. SaveAll first probes the database for existing ids and then queues an optional
 * delete-all plus one insert per row, running them with one ExecSQLTran call.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using Database;
using Utility;



namespace LogicLayer
{
    /// <summary>
    /// 角色的基本逻辑
    /// </summary>
    public class RoleInfo : BussLogicBase
    {
  
        /// <summary>
        /// 添加新的角色，对应右侧角色的"+"消息
        /// </summary>
        public bool Add(String strcRoleInfo)
        {
            // 构成一个角色

            String[] prm = StringDealer.ParseStringParam_sx(strcRoleInfo);
            // The parsed input must have exactly three parts, in the order id, name, description;
            // otherwise the raw input is appended to the error text and nothing is run.
            if (prm == null || prm.Length != 3)
            {
                //返回错误消息
                this.OutParameter = StringArray.生成角色信息_参数不正确 + strcRoleInfo;
                return false;
            }


            bool eret = false;
            String errstr = "";

            String sqlcmd = StringArray.角色信息_添加_ipassId_角色的id_iName角色名称_isDesc角色描述;
            SqlCeParameter[] prms = {
                                        new SqlCeParameter(StringArray.param_roleid,prm[0]),//角色id 
                                        new SqlCeParameter(StringArray.param_rolename, prm[1]),//角色名称
                                        new SqlCeParameter(StringArray.param_roledesc,prm[2])//角色描述
                                    };
            SqlDB mydb = new SqlDB();
            // Success needs at least one affected row; OutParameter is set from errstr only on
            // success, so on failure it keeps its earlier value.
            if (mydb.ExecNonQuerySql(sqlcmd, prms, ref errstr) >= 1)
            {
                this.OutParameter = errstr;
                eret = true;
            }
            return eret;

        }
        /// <summary>
        /// 删除一个角色，对应右侧角色的"-"消息
        /// </summary>
        public bool Delete(String roleid)
        {
            bool eret = false;
            String errstr = "";

            String sqlcmd = StringArray.角色信息_删除_ipassId_角色的id;
            SqlCeParameter[] prms = { 
                                        new SqlCeParameter(StringArray.param_roleid, roleid)//角色id 
                                     };
            SqlDB mydb = new SqlDB();
            if (mydb.ExecNonQuerySql(sqlcmd, prms, ref errstr) >= 1)
            {
                this.OutParameter = errstr;
                eret = true;
            }
            return eret;
        }

        /// <summary>
        /// 查询角色的信息,返回一个XML格式的数据集
        /// </summary>
        public bool Get()
        {
            bool eret = false;
            String errstr = "";

            String sqlcmd = StringArray.角色信息_获取全部;

            SqlDB mydb = new SqlDB();
            eret = mydb.ExecQuerySql(sqlcmd, null, ref errstr, this.bXmlFormat, this.bWithSchema);
            this.OutParameter = errstr;
            return eret;

        }

        /// <summary>
        /// 查询某一角色的信息,返回一个XML格式的数据集
        /// </summary>
        public bool Get(String roleid)
        {
            bool eret = false;
            String errstr = "";

            // Single quotes in roleid are doubled before it is formatted into the statement, so a
            // value like a'b becomes a''b.
            String sqlcmd = String.Format(StringArray.角色信息_获取指定的_iName指定的角色名称, roleid == null ? null : roleid.Replace("'", "''"));

            SqlDB mydb = new SqlDB();
            eret = mydb.ExecQuerySql(sqlcmd, null, ref errstr, this.bXmlFormat, this.bWithSchema);
            this.OutParameter = errstr;
            return eret;

        }



        /// <summary>
        /// 更新一个角色的信息
        /// </summary>
        public bool Update(String strRoleInfo)
        {
            // 拆分生成角色信息
            String[] prm = StringDealer.ParseStringParam_sx(strRoleInfo);
            if (prm == null || prm.Length != 3)
            {
                this.OutParameter = StringArray.生成角色信息_参数不正确;
                return false;
            }


            bool eret = false;
            String errstr = "";

            String sqlcmd = StringArray.角色信息_更新_ipassId_角色的id_iName角色名称_isDesc角色描述;
            // The parameters are listed name, description, id here, while Add lists id first; each
            // is bound by its parameter name.
            SqlCeParameter[] prms = {
                                        new SqlCeParameter(StringArray.param_rolename, prm[1]),//角色名称
                                        new SqlCeParameter(StringArray.param_roledesc,prm[2]),//角色描述
                                        new SqlCeParameter(StringArray.param_roleid,prm[0])//角色id 
                                    };


            SqlDB mydb = new SqlDB();
            if (mydb.ExecNonQuerySql(sqlcmd, prms, ref errstr) >= 1)
            {
                this.OutParameter = errstr;
                eret = true;
            }
            return eret;


        }


        /// <summary>
        /// 保存或更新角色的信息
        /// </summary>
        public bool SaveAll(String strXmlRoleInfo)
        {
            try
            {
                #region 转换为表格
                // A null table stops the save before any statement is queued, with the input XML
                // and the error text as the out value.
                DataTable table = XMLDataSetConverter.XMLToDataTable(strXmlRoleInfo);
                if (table == null)
                {
                    this.OutParameter = strXmlRoleInfo + "未找到表头";
                    return false;
                }
                #endregion

                #region 判断是否需要删除
                //判断是否需要清空数据库
                string strRoleId;
                // needDel starts true and turns false as soon as any row's id is found in the
                // database; for ids 1 and 2 where 2 already exists, no delete-all is queued and
                // both inserts still are.
                bool needDel = true;
                // Every row of the table is checked. The same holds for the insert loop below.
                for (int i = 0; i < table.Rows.Count; i++)
                {
                    strRoleId = table.Rows[i][StringArray.param_roleid].ToString();
                    // The loop stops at the first id that exists, so later rows are not probed; an
                    // empty table never enters it and keeps needDel true.
                    if (CommonTool.IsExistRecord(String.Format(StringArray.角色信息_删除_指定的角色编号, strRoleId.Replace("'", "''")), null))
                    {
                        needDel = false;
                        break;
                    }
                }
                #endregion

                #region 增加到事务脚本中
                SqlDB mydb = new SqlDB();

                // With needDel true, the delete-all statement is queued ahead of the inserts, so
                // for an empty table it is the only statement run.
                if (needDel)
                {
                    String sqlcmd = StringArray.角色信息_全部删除;
                    mydb.AddSQL(sqlcmd, null);
                }
                String sqlcmd1 = StringArray.角色信息_添加_ipassId_角色的id_iName角色名称_isDesc角色描述;
                SqlCeParameter[] plist;
                for (int i = 0; i < table.Rows.Count; i++)
                {
                    plist = new SqlCeParameter[]{
                                        new SqlCeParameter(StringArray.param_roleid,StringConvert.str2int32(table.Rows[i][StringArray.param_roleid].ToString())),//角色id 
                                        new SqlCeParameter(StringArray.param_rolename, table.Rows[i][StringArray.param_rolename].ToString()),//角色名称
                                        new SqlCeParameter(StringArray.param_roledesc,table.Rows[i][StringArray.param_roledesc].ToString())//角色描述
                    };
                    mydb.AddSQL(sqlcmd1, plist);
                }
                #endregion

                string strErr = "";
                bool bResult = mydb.ExecSQLTran(ref strErr); //使用事务一起提交
                if (!bResult)
                {
                    this.OutParameter = strErr;
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                // An exception returns false without setting OutParameter.
                return false;
            }
        }
    }
}
