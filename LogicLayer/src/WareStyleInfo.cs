/*
 * Maintains the rows of 形状表 (代码, 名称, 单位年龄) through SqlDB: adding, upserting by code, deleting,
 * updating and reading them back. Each method builds one SQL statement, runs it on a new SqlDB,
 * and reports failure by returning false with the message in OutParameter. Writes that affect at
 * least one row also send a success notice through CommonTool.UiSend. The name-only Add and the
 * insert path of the code-taking Add first look up 名称 with CommonTool.IsExistRecord and refuse a
 * duplicate. Reads pass the constructor's bXmlFormat and bWithSchema strings on to ExecQuerySql.
 */
using System;
using System.Linq;
using System.Data.SqlServerCe;
using Database;

namespace LogicLayer
{
    public class WareStyleInfo: BussLogicBase
    {
        public WareStyleInfo() : base() { }
        public WareStyleInfo(String bXmlFormat, String bWithSchema) : base(bXmlFormat, bWithSchema) { }

        /// <summary>
        /// 添加新的形状类型
        /// </summary>
        public Boolean Add(String stylename,string unitage)
        {
            Boolean ret = false;
            String strErrMsg = "";

            String insertSql = "insert into 形状表(名称,单位年龄) values(@name,@unitage)";
            SqlCeParameter[] inParameters = null;

            // The name is embedded here as a SQL literal, so each single quote is doubled and a
            // null name is checked as the empty string; for example a'b becomes 'a''b'. A match
            // stops the add with 记录已存在 in OutParameter.
            if( CommonTool.IsExistRecord(String.Format("select 1 from 形状表 where 名称='{0}'", (stylename ?? "").Replace("'", "''")),null)){
                OutParameter = "记录已存在";
                return false;
            }

            insertSql = "insert into 形状表(名称,单位年龄) values(@name,@unitage)";
            inParameters = new SqlCeParameter[]
            {
				new SqlCeParameter("@name", stylename),
				new SqlCeParameter("@unitage", unitage)
			};

            SqlDB db = new SqlDB();
            // A return below 1 counts as failure, so an insert that affects no row fails just as
            // an error does; OutParameter then holds whatever strErrMsg the call left.
            if (db.ExecNonQuerySql(insertSql, inParameters, ref strErrMsg) < 1)
            {
                OutParameter = strErrMsg;
            }
            else
            {
                CommonTool.UiSend("数据库操作成功！");
                ret = true;
            }

            return ret;
        }
        /// <summary>
        /// 添加新的形状类型
        /// </summary>
        public Boolean Add(long stylecode, String stylename, string unitage)
        {
            Boolean ret = false;
            String strErrMsg = "";

            String insertSql = "";
            SqlCeParameter[] inParameters = null;
            // Works as an upsert keyed on 代码: an existing code rewrites that row's 名称 and 单位年龄,
            // while a new code is inserted with the caller's value. The 名称 duplicate check below
            // runs only on the insert path.
            if( CommonTool.IsExistRecord(String.Format("select 1 from 形状表 where 代码={0}", stylecode),null)){
                insertSql = "update 形状表 set 名称 = @name,单位年龄=@unitage Where 代码=@code";
            }
            else
            {
                if (CommonTool.IsExistRecord(String.Format("select 1 from 形状表 where 名称='{0}'", (stylename ?? "").Replace("'", "''")), null))
                {
                    OutParameter = "记录已存在";
                    return false;
                }
                else
                {
                    insertSql = "insert into 形状表(代码,名称,单位年龄) values(@code,@name,@unitage)";
                }
            }
            // The same three parameters serve both statements, since the update and the insert
            // each refer to @code, @name and @unitage.
            inParameters = new SqlCeParameter[]
            {
				new SqlCeParameter("@code", stylecode),
				new SqlCeParameter("@name", stylename),
                new SqlCeParameter("@unitage", unitage)
			};

            SqlDB db = new SqlDB();
            if (db.ExecNonQuerySql(insertSql, inParameters, ref strErrMsg) < 1)
            {
                OutParameter = strErrMsg;
            }
            else
            {
                CommonTool.UiSend("数据库操作成功！");
                ret = true;
            }

            return ret;
        }
        /// <summary>
        /// 删除形状 类型
        /// </summary>
        public Boolean Delete(String stylecode)
        {
            Boolean ret = false;
            String strErrMsg = "";

            // Deletes by 代码 only; a code with no matching row affects zero rows and so gives
            // false, unless the unit-type override below applies.
            String insertSql = "DELETE FROM 形状表 where 代码=@code";
            SqlCeParameter[] inParameters = new SqlCeParameter[] 
            {
				new SqlCeParameter("@code", stylecode)
			};

            SqlDB db = new SqlDB();
            if (db.ExecNonQuerySql(insertSql, inParameters, ref strErrMsg) < 1)
            {
                OutParameter = strErrMsg;
            }
            else
            {
                CommonTool.UiSend("数据库操作成功！");
                ret = true;
            }

            // Under the "norsarex" unit type the result is always true, even when no row was
            // deleted or the delete failed; OutParameter may still hold an error.
            if (SystemConfignamespace.SystemConfig.unittype == "norsarex") 
            {
                return true;
            }

            return ret;
        }
        /// <summary>
        /// 返回形状类型列表
        /// </summary>
        public Boolean Get()
        {
            Boolean ret = false;
            String strErrMsg = "";
            // Returns every row whose 代码 is zero or more, ordered by 代码, together with its 单位年龄.
            String querySql = "SELECT 代码,名称,单位年龄 FROM 形状表 WHERE 代码 >= 0 ORDER BY 代码";

            SqlDB db = new SqlDB();
            ret = db.ExecQuerySql(querySql, null, ref strErrMsg, bXmlFormat, bWithSchema );
            OutParameter = strErrMsg;

            return ret;
        }
        /// <summary>
        /// 返回形状类型列表
        /// </summary>
        public Boolean GetWithNull()
        {
            Boolean ret = false;
            String strErrMsg = "";
            // Runs the same query, parameters and format as Get, so both give the same result.
            String querySql = "SELECT 代码,名称,单位年龄 FROM 形状表 WHERE 代码 >= 0 ORDER BY 代码";

            SqlDB db = new SqlDB();
            ret = db.ExecQuerySql(querySql, null, ref strErrMsg, bXmlFormat, bWithSchema);
            OutParameter = strErrMsg;

            return ret;
        }

        public Boolean GetAll()
        {
            Boolean ret = false;
            String strErrMsg = "";
            // Same query as Get and GetWithNull.
            String querySql = "SELECT 代码,名称,单位年龄 FROM 形状表 WHERE 代码 >= 0 ORDER BY 代码";

            SqlDB db = new SqlDB();
            ret = db.ExecQuerySql(querySql, null, ref strErrMsg, bXmlFormat, bWithSchema);
            OutParameter = strErrMsg;

            return ret;
        }

        /// <summary>
        /// 获取 名称为stylename的形状类型信息
        /// </summary>
        public Boolean Get(String stylename)
        {
            Boolean ret = false;
            String strErrMsg = "";
            // Matches 名称 exactly through a parameter, so no quoting is needed here; more than one
            // row comes back only if the table already holds duplicate names.
            String querySql = "SELECT 代码,名称,单位年龄 FROM 形状表 WHERE 名称=@name";
            SqlCeParameter sqlParam = new SqlCeParameter("@name", stylename);
            SqlDB db = new SqlDB();

            ret = db.ExecQuerySql(querySql, new SqlCeParameter[] { sqlParam }, ref strErrMsg, bXmlFormat, bWithSchema);
            OutParameter = strErrMsg;

            return ret;
        }
        /// <summary>
        /// 更新形状类型信息
        /// </summary>
        public Boolean Update(String stylecode, String stylename, String unitage)
        {
            Boolean ret = false;
            String strErrMsg = "";
            

            // Changes 名称 and 单位年龄 of the row with the given 代码 without the duplicate-name check
            // that Add uses; a missing code affects no row and yields false.
            String updateSql = "UPDATE 形状表 SET 名称=@name,单位年龄=@unitage WHERE 代码=@code";
            SqlCeParameter[] updateParameters = new SqlCeParameter[] 
            {
                new SqlCeParameter("@name", stylename),
                new SqlCeParameter("@unitage", unitage),
                new SqlCeParameter("@code", stylecode)
            };

            SqlDB db = new SqlDB();
            if (db.ExecNonQuerySql(updateSql, updateParameters, ref strErrMsg) < 1)
            {
                OutParameter = strErrMsg;
            }
            else
            {
                CommonTool.UiSend("数据库操作成功！");
                ret = true;
            }

            // Same unit-type override as Delete: true is returned even when the update changed
            // nothing or failed.
            if (SystemConfignamespace.SystemConfig.unittype == "norsarex")
            {
                return true;
            }

            return ret;
        }
    }
}
