/*
 * Maintains the WareGold table and reads it back, running every statement through SqlDB and using
 * CommonTool for a gate check, duplicate checks and success notices. Every public method first
 * calls CommonTool.UnitMarkFlag with "WareInfo" and returns false at once when it fails, leaving
 * OutParameter untouched. Writes announce success through CommonTool.UiSend, and on failure they
 * copy the SqlDB error text into OutParameter, which is inherited from BussLogicBase. Queries pass
 * the bXmlFormat and bWithSchema values held by the base class on to ExecQuerySql. The Add
 * overloads that take a code insert or update depending on whether that code already exists.
 */
using System;
using System.Data.SqlServerCe;
using Database;
using Utility;
using SystemConfignamespace;

namespace LogicLayer
{
    public class WareGoldInfo : BussLogicBase
    {
        public WareGoldInfo()
        {
            
        }

        /// <summary>
        /// Hands the format and schema flags to the base class. The query methods later read them
        /// back as bXmlFormat and bWithSchema. The parameterless constructor leaves them to
        /// whatever the base's own parameterless constructor sets.
        /// </summary>
        public WareGoldInfo(string bXmlFormat, string bWithSchema)
            : base(bXmlFormat, bWithSchema)
        {

        }

        /// <summary>
        /// 数据添加
        /// </summary>
        /// <param name="goldname">名称</param>
        /// <returns>返回true or false</returns>
        public Boolean Add(string goldname)
        {
            bool flag = false;
            string strErrMsg = "";
            string strSql;
            string op;

            // This gate is shared by every method in the class. A false result ends the call with
            // false before any SQL runs and leaves no message in OutParameter.
            if (!CommonTool.UnitMarkFlag("WareInfo"))
            {
                return false;
            }

            flag = false;
            strErrMsg = "";

            // The duplicate check is by name only. The name is embedded as a SQL literal with each
            // single quote doubled, so a name such as a'b is sent as 'a''b' and still compares
            // correctly. A null name is checked as the empty string.
            if (CommonTool.IsExistRecord(string.Format("SELECT 1 FROM WareGold WHERE GoldName='{0}' GROUP BY GoldName", (goldname ?? "").Replace("'", "''"))))
            {
                // A duplicate name is refused before any insert is attempted, and the caller gets
                // an already-exists message instead of a database error.
                OutParameter = "数据已经存在，无需添加！";
                return false;
            }

            // Only GoldName is supplied. GoldCode, GoldPriceID and GoldRate are left to whatever
            // the table itself provides for omitted columns.
            strSql = "INSERT INTO WareGold(GoldName"
                + ")VALUES("
                + "@GoldName"
                + ")";

            op = "添加";
            SqlCeParameter[] parameters ={
										new SqlCeParameter("@GoldName", goldname)};

            SqlDB sd = new SqlDB();
            // Success means at least one affected row. Zero rows or an error leaves flag false and
            // puts the SqlDB error text in OutParameter.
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
        /// <param name="goldname">名称</param>
        /// <param name="goldpriceid">价目表编号</param>
        /// <param name="goldrate">比率</param>
        /// <returns>返回true or false</returns>
        public Boolean Add(string goldname, int goldpriceid, string goldrate)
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

            // This is the same name-only duplicate check as the one-argument Add. GoldPriceID and
            // GoldRate play no part in it, so an existing name is refused even when it is given a
            // different price list or rate.
            if (CommonTool.IsExistRecord(string.Format("SELECT 1 FROM WareGold WHERE GoldName='{0}' GROUP BY GoldName", (goldname ?? "").Replace("'", "''"))))
            {
                OutParameter = "数据已经存在，无需添加！";
                return false;
            }
            
            strSql = "INSERT INTO WareGold(GoldName,GoldPriceID, GoldRate"
                + ")VALUES("
                + "@GoldName,@GoldPriceID, @GoldRate"
                + ")";

            op = "添加"; 
            // The rate is bound as the caller's string, unconverted, and the price list id is
            // bound as an int.
            SqlCeParameter[] parameters ={
										new SqlCeParameter("@GoldName", goldname),
										new SqlCeParameter("@GoldPriceID", goldpriceid),
										new SqlCeParameter("@GoldRate", goldrate)};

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
        /// 数据添加
        /// </summary>
        /// <param name="goldcode">法码编码</param>
        /// <param name="goldname">名称</param>
        /// <returns>返回true or false</returns>
        public Boolean Add(long goldcode, string goldname)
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

            // This is an upsert keyed on GoldCode. Because the code is a long, it is formatted
            // straight into the SQL without quotes. For example, if code 7 exists, only its
            // GoldName is rewritten with op 修改; otherwise a new row with code 7 is inserted with
            // op 添加.
            if (CommonTool.IsExistRecord(string.Format("SELECT 1 FROM WareGold WHERE GoldCode={0} GROUP BY GoldCode", goldcode)))
            {
                op = "修改";
                strSql = "update WareGold set GoldName=@GoldName"
                + " where GoldCode=@GoldCode";
            }
            else
            {
                op = "添加";
                strSql = "INSERT INTO WareGold(GoldCode, GoldName"
                + ")VALUES("
                + "@GoldCode, @GoldName"
                + ")";
            }

            // @GoldCode is bound in both branches. The UPDATE uses it to select the row, and the
            // INSERT stores it as the new row's code.
            SqlCeParameter[] parameters ={
                                       new SqlCeParameter("@GoldCode", goldcode),
										new SqlCeParameter("@GoldName", goldname)};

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
        /// 数据添加
        /// </summary>
        /// <param name="goldcode">法码编码</param>
        /// <param name="goldname">名称</param>
        /// <param name="goldpriceid">价目表编号</param>
        /// <param name="goldrate">比率</param>
        /// <returns>返回true or false</returns>
        public Boolean Add(long goldcode, string goldname, int goldpriceid, string goldrate)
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
            // This is the same code-keyed upsert, but with all four values. An existing code has
            // its name, price list and rate overwritten; a new code gets a row holding all four.
            if (CommonTool.IsExistRecord(string.Format("SELECT 1 FROM WareGold WHERE GoldCode={0} GROUP BY GoldCode",goldcode)))
            {
                op = "修改";
                strSql = "update WareGold set GoldName=@GoldName,GoldPriceID=@GoldPriceID,GoldRate=@GoldRate"
                + " where GoldCode=@GoldCode";
            }
            else
            {
                op = "添加";
                strSql = "INSERT INTO WareGold(GoldCode, GoldName,GoldPriceID, GoldRate"
                 + ")VALUES("
                 + "@GoldCode, @GoldName,@GoldPriceID, @GoldRate"
                 + ")";
            }

            SqlCeParameter[] parameters ={
											new SqlCeParameter("@GoldCode", goldcode),
										new SqlCeParameter("@GoldName", goldname),
										new SqlCeParameter("@GoldPriceID", goldpriceid),
										new SqlCeParameter("@GoldRate", goldrate)};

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
        /// <param name="goldcode">金属编码</param>
        /// <returns>返回true or false</returns>
        public Boolean Delete(string goldcode)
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

            // Removes the rows whose GoldCode matches the given string. A code with no row affects
            // zero rows and is reported as a failure.
            strSql = "DELETE WareGold"
                + " WHERE GoldCode = @GoldCode";

            op = "删除";
            SqlCeParameter[] parameters ={
                                       new SqlCeParameter("@GoldCode", goldcode)};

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

            // When SystemConfig.unittype equals "平台版", the caller gets true even if the delete
            // failed, although OutParameter still holds the error text set above. Any other unit
            // type gets the real result.
            if (SystemConfig.unittype == "平台版")
            {
                return true;
            }
            else
            {
                return flag;
            }

        }

        /// <summary>
        /// 查询金属信息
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

            // The left join keeps every WareGold row. A row whose GoldPriceID matches no
            // PriceListID comes back with a null PriceName.
            string strSql = "SELECT WareGold.*,BasPriceList.PriceName from WareGold left join BasPriceList on WareGold.GoldPriceID= BasPriceList.PriceListID";
           
            SqlDB sd = new SqlDB();
            flag = sd.ExecQuerySql(strSql, null, ref strErrMsg, bXmlFormat, bWithSchema);

            // This is copied whether or not the query succeeded, so every call that passes the
            // gate overwrites OutParameter.
            OutParameter = strErrMsg;

            return flag;

        }

        /// <summary>
        /// 查询金属材料信息,不过滤价目表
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

            // Reads WareGold alone without the price-list join, so rows carry no PriceName column.
            string strSql = "SELECT * from WareGold";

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

            // Returns the same columns as GetWithNull, because WareGold.* over a single table
            // selects exactly what * does.
            string strSql = "SELECT WareGold.* from WareGold";
            SqlDB sd = new SqlDB();
            flag = sd.ExecQuerySql(strSql, null, ref strErrMsg, bXmlFormat, bWithSchema);

            OutParameter = strErrMsg;

            return flag;

        }

        /// <summary>
        /// 返回金属信息
        /// </summary>
        /// <param name="goldname">金属名称</param>
        /// <returns>返回true or false</returns>
        public bool Get(string goldname)
        {
            bool flag = false;
            string strErrMsg = "";

            if (!CommonTool.UnitMarkFlag("WareInfo"))
            {
                return false;
            }

            // Uses the same join as Get(), narrowed to an exact GoldName match that is bound as a
            // parameter rather than embedded in the SQL.
            string strSql = "SELECT WareGold.*,BasPriceList.PriceName from WareGold left join BasPriceList on WareGold.GoldPriceID= BasPriceList.PriceListID where GoldName= @GoldName";
            SqlCeParameter[] parameters ={
										new SqlCeParameter("@GoldName", goldname)};
            SqlDB sd = new SqlDB();
            flag = sd.ExecQuerySql(strSql, parameters, ref strErrMsg, bXmlFormat, bWithSchema);

            OutParameter = strErrMsg;

            return flag;
        }

        /// <summary>
        /// 修改数据信息
        /// </summary>
        /// <param name="goldcode">金属编码</param>
        /// <param name="goldname">金属名称</param>
        /// <returns>返回true or false</returns>
        public bool Update(string goldcode, string goldname)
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
            strSql = "UPDATE WareGold SET GoldName=@GoldName"
                + " WHERE GoldCode = @GoldCode";

            SqlCeParameter[] parameters ={
								new SqlCeParameter("@GoldName", goldname),
								new SqlCeParameter("@GoldCode", goldcode)};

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

            // As in Delete, the "平台版" unit type turns any outcome into true, while OutParameter
            // keeps any error text.
            if (SystemConfig.unittype == "平台版")
            {
                return true;
            }
            else
            {
                return flag;
            }
        }

        /// <summary>
        /// 修改数据信息
        /// </summary>
        /// <param name="goldcode">金属编码</param>
        /// <param name="goldname">金属名称</param>
        /// <param name="goldpriceid">价目表编号</param>
        /// <param name="goldrate">比率</param>
        /// <returns>返回true or false</returns>
        public bool Update(string goldcode, string goldname, int goldpriceid, string goldrate)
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

            // Overwrites name, price list and rate together, so the caller must pass current
            // values for any field that should stay unchanged.
            strSql = "UPDATE WareGold SET GoldName=@GoldName,GoldPriceID=@GoldPriceID, GoldRate=@GoldRate"
                + " WHERE GoldCode = @GoldCode";

            SqlCeParameter[] parameters ={
								new SqlCeParameter("@GoldName", goldname),
								new SqlCeParameter("@GoldCode", goldcode),
                                new SqlCeParameter("@GoldPriceID", goldpriceid),
                                new SqlCeParameter("@GoldRate", goldrate)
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

            // Here too the "平台版" unit type makes the method return true regardless of whether a
            // row was changed.
            if (SystemConfig.unittype == "平台版")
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
