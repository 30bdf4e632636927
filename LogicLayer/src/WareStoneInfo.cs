/*
 * Maintains the WareStone table and reads it back using the same pattern as the gold records, but
 * without price-list or rate columns. Every public method first calls CommonTool.UnitMarkFlag with
 * "WareInfo" and returns false at once when it fails. Writes run through SqlDB.ExecNonQuerySql,
 * announce success with CommonTool.UiSend, and on failure leave the error text in OutParameter.
 * Queries hand the base class's bXmlFormat and bWithSchema values to ExecQuerySql and always copy
 * its error text into OutParameter.
 */
using System;
using System.Data.SqlServerCe;
using Database;
using Utility;

namespace LogicLayer
{
    public class WareStoneInfo : BussLogicBase
    {
        public WareStoneInfo()
        {
            
        }
		
		/// <summary>
		/// Forwards the format and schema flags to the base class, where the query methods read
		/// them back.
		/// </summary>
		public WareStoneInfo(string bXmlFormat, string bWithSchema)
            :base (bXmlFormat, bWithSchema)
        {

        }
		
        /// <summary>
        /// 数据添加
        /// </summary>
        /// <param name="stonename">名称</param>
        /// <returns>返回true or false</returns>
        public Boolean Add(string stonename)
        {
            bool flag = false;
            string strErrMsg = "";
            string strSql;
            string op;

            if (!CommonTool.UnitMarkFlag("WareInfo"))
            {
                return false;
            }

            flag = false;
            strErrMsg = "";
            // Checks for duplicates by name only, with each single quote doubled so a name like
            // a'b becomes 'a''b' in the literal. A null name is checked as the empty string.
            if (CommonTool.IsExistRecord(string.Format("SELECT 1 FROM WareStone WHERE StoneName='{0}' GROUP BY StoneName",(stonename ?? "").Replace("'", "''"))))
            {
                // A duplicate name is refused before any insert, with an already-exists message
                // for the caller.
                OutParameter = "数据已经存在，无需添加！";
                return false;
            }

            strSql = "INSERT INTO WareStone(StoneName"
                + ")VALUES("
                + "@StoneName"
                + ")";

            op = "添加";
            SqlCeParameter[] parameters ={
										new SqlCeParameter("@StoneName", stonename)};

            SqlDB sd = new SqlDB();
            // At least one affected row counts as success. Anything less, or an error, leaves flag
            // false and puts the SqlDB error text in OutParameter.
            if (sd.ExecNonQuerySql(strSql, parameters, ref strErrMsg) >= 1)
            {
                CommonTool.UiSend(op + "成功！");
                flag = true;
            }
            else
            {
                OutParameter = strErrMsg;
            }

            return flag;
        }

        /// <summary>
        /// 数据添加
        /// </summary>
        /// <param name="stonecode">石头编码</param>
        /// <param name="stonename">名称</param>
        /// <returns>返回true or false</returns>
        public Boolean Add(long stonecode, string stonename)
        {
            bool flag = false;
            string strErrMsg = "";
            string strSql;
            string op;

            if (!CommonTool.UnitMarkFlag("WareInfo"))
            {
                return false;
            }

            flag = false;
            strErrMsg = "";
            // This is an upsert keyed on StoneCode, formatted unquoted because it is a long. For
            // example, an existing code 3 has only its name rewritten with op 修改; a missing code 3
            // is inserted as a new row with op 添加.
            if (CommonTool.IsExistRecord(string.Format("SELECT 1 FROM WareStone WHERE StoneCode={0} GROUP BY StoneCode", stonecode)))
            {
                 op = "修改";
                 strSql = "update WareStone set StoneName=@StoneName"
                + " where StoneCode=@StoneCode";
            }
            else
            {
                op = "添加";
                strSql = "INSERT INTO WareStone(StoneCode, StoneName"
                    + ")VALUES("
                    + "@StoneCode, @StoneName"
                    + ")";
            }

            // The code is bound in both branches: the UPDATE uses it in its WHERE clause, and the
            // INSERT stores it.
            SqlCeParameter[] parameters ={
                                       new SqlCeParameter("@StoneCode", stonecode),
										new SqlCeParameter("@StoneName", stonename)
                                        };

            SqlDB sd = new SqlDB();
            if (sd.ExecNonQuerySql(strSql, parameters, ref strErrMsg) >= 1)
            {
                CommonTool.UiSend(op + "成功！");
                flag = true;
            }
            else
            {
                OutParameter = strErrMsg;
            }

            return flag;
        }
       
       
        /// <summary>
        /// 数据删除
        /// </summary>
        /// <param name="stonecode">石头标记</param>
        /// <returns>返回true or false</returns>
        public Boolean Delete(string stonecode)
        {
            bool flag = false;
            string strErrMsg = "";
            string strSql;
            string op;

            if (!CommonTool.UnitMarkFlag("WareInfo"))
            {
                return false;
            }

            flag = false;
            strErrMsg = "";
            // Deletes by the given code string. A code that matches no row affects zero rows and
            // is counted as a failure.
            strSql = "DELETE WareStone"
                + " WHERE StoneCode = @StoneCode";
          
            op = "删除";
            SqlCeParameter[] parameters ={
                                       new SqlCeParameter("@StoneCode", stonecode)};

            SqlDB sd = new SqlDB();
            if (sd.ExecNonQuerySql(strSql, parameters, ref strErrMsg) >= 1)
            {
                CommonTool.UiSend(op + "成功！");
                flag = true;
            }
            else
            {
                OutParameter = strErrMsg;
            }

            // When the unit type is "平台版", the caller gets true even after a failed delete, while
            // OutParameter still carries the error text. Other unit types get the real result.
            if (SystemConfignamespace.SystemConfig.unittype == "平台版")
            {
                return true;
            }
            else
            {
                return flag;
            }

        }

        /// <summary>
        /// 查询石头信息
        /// </summary>
        /// <returns>返回true or false</returns>
        public bool Get()
        {
            bool flag = false;
            string strErrMsg = "";

            if (!CommonTool.UnitMarkFlag("WareInfo"))
            {
                return false;
            }

            // Unlike the gold query, this has no join, so it returns exactly the rows and columns
            // that GetWithNull and GetAll return.
            string strSql = "SELECT WareStone.* from WareStone";
            SqlDB sd = new SqlDB();
            flag = sd.ExecQuerySql(strSql, null, ref strErrMsg, bXmlFormat, bWithSchema);

            // This is copied whether or not the query succeeded, so OutParameter is overwritten on
            // every call that passes the gate.
            OutParameter = strErrMsg;
            
            return flag;

        }

        /// <summary>
        /// 查询石头信息不过滤价目表
        /// </summary>
        /// <returns>返回true or false</returns>
        public bool GetWithNull()
        {
            bool flag = false;
            string strErrMsg = "";

            if (!CommonTool.UnitMarkFlag("WareInfo"))
            {
                return false;
            }

            string strSql = "SELECT * from WareStone";
            SqlDB sd = new SqlDB();
            flag = sd.ExecQuerySql(strSql, null, ref strErrMsg, bXmlFormat, bWithSchema);

            OutParameter = strErrMsg;

            return flag;

        }


        public bool GetAll()
        {
            bool flag = false;
            string strErrMsg = "";

            if (!CommonTool.UnitMarkFlag("WareInfo"))
            {
                return false;
            }

            string strSql = "SELECT WareStone.* from WareStone";
            SqlDB sd = new SqlDB();
            flag = sd.ExecQuerySql(strSql, null, ref strErrMsg, bXmlFormat, bWithSchema);

            OutParameter = strErrMsg;

            return flag;

        }

        /// <summary>
        /// 返回石头信息
        /// </summary>
        /// <param name="stonename">石头名称</param>
        /// <returns>返回true or false</returns>
        public bool Get(string stonename)
        {
            bool flag = false;
            string strErrMsg = "";

            if (!CommonTool.UnitMarkFlag("WareInfo"))
            {
                return false;
            }

            // Narrows the result to an exact StoneName match, bound as a parameter rather than
            // embedded in the SQL.
            string strSql = "SELECT WareStone.* from WareStone where StoneName= @StoneName";
            SqlCeParameter[] parameters ={
										new SqlCeParameter("@StoneName", stonename)};
            SqlDB sd = new SqlDB();
            flag = sd.ExecQuerySql(strSql, parameters, ref strErrMsg, bXmlFormat, bWithSchema);

            OutParameter = strErrMsg;

            return flag;
        }

        /// <summary>
        /// 修改石头信息
        /// </summary>
        /// <param name="stonecode">石头标记</param>
        /// <param name="stonename">石头名称</param>
        /// <returns>返回true or false</returns>
        public bool Update(string stonecode, string stonename)
        {
            bool flag = false;
            string strErrMsg = "";
            string strSql;

            if (!CommonTool.UnitMarkFlag("WareInfo"))
            {
                return false;
            }

            flag = false;
            strErrMsg = "";
            // Renames the row with the given code. An unknown code affects zero rows and is
            // treated as a failure.
            strSql = "UPDATE WareStone SET StoneName=@StoneName"
                + " WHERE StoneCode = @StoneCode";

            SqlCeParameter[] parameters ={
								new SqlCeParameter("@StoneName", stonename),
                                new SqlCeParameter("@StoneCode", stonecode)
                                        };

            SqlDB sd = new SqlDB();
            if (sd.ExecNonQuerySql(strSql, parameters, ref strErrMsg) >= 1)
            {
                CommonTool.UiSend("修改成功！");
                flag = true;
            }
            else
            {
                OutParameter = strErrMsg;
            }

            // As in Delete, the "平台版" unit type makes the method return true regardless of the
            // update result.
            if (SystemConfignamespace.SystemConfig.unittype == "平台版")
            {
                return true;
            }
            else
            {
                return flag;
            }
        }
       
    }
}
