/*
 * Inserts, deletes and reads per-waretype column layout rows in WareInFieldConfigInitSYSARIX, with
 * the same parameter handling and success rules as the Add, Clear and Get of WareInFieldConfig.
 * Each call builds its own SqlDB, and there is no update path.
 */
using System;
using Database;
using System.Data.SqlServerCe;

namespace LogicLayer
{
    public class WareInFieldConfigInit : BussLogicBase
    {
        /// <summary>
        /// 增加一条记录
        /// </summary>
        /// <param name="fieldinfo">字段信息（顺序：waretype,'waregxhis','waregxh','lineno','colhide','colwidth','columnindex','reserve1'）</param>
        /// <returns>成功返回TRUE,否则返回FALSE</returns>
        public bool Add(string fieldinfo)
        {
            bool result = false;
            try
            {
                // The string must split into at least 8 fields in the order listed in the summary.
                // Fewer fields, or columnindex or reserve1 text that Convert.ToInt16 cannot turn
                // into a 16-bit integer, throws, and the catch returns false with the exception
                // text in OutParameter.
                string[] fieldsinfo = Utility.StringDealer.ParseStringParam_sx(fieldinfo);
                if (null == fieldsinfo)
                {
                    this.OutParameter = "参数不合法";
                    return false;
                }

                string msg = "";
                string strsql = @"insert into WareInFieldConfigInitSYSARIX(waretype,waregxhis,waregxh,lineno,colhide,colwidth,columnindex,reserve1)values(@waretype,@gxhis,@gxh,@lineno,@colhide,@colwidth,@columnindex,@reserve1)";

                SqlCeParameter[] param = { new SqlCeParameter("@waretype", Utility.StringConvert.str2int8(fieldsinfo[0])),								   
								   new SqlCeParameter("@gxhis", fieldsinfo[1]),
								   new SqlCeParameter("@gxh", fieldsinfo[2]),
								   new SqlCeParameter("@lineno", Utility.StringConvert.str2int8(fieldsinfo[3])),
								   new SqlCeParameter("@colhide", Utility.StringConvert.str2int8(fieldsinfo[4])),
								   new SqlCeParameter("@colwidth", Utility.StringConvert.str2int8(fieldsinfo[5])),
								   new SqlCeParameter("@columnindex", Convert.ToInt16(fieldsinfo[6])),
								   new SqlCeParameter("@reserve1", Convert.ToInt16(fieldsinfo[7]))};
                SqlDB sqldb = new SqlDB();
                // True needs at least one inserted row. Otherwise the result stays false and
                // OutParameter keeps its earlier value.
                if (sqldb.ExecNonQuerySql(strsql, param, ref msg) >= 1)
                {
                    this.OutParameter = msg;
                    result = true;
                }
            }
            catch (Exception ex)
            {
                this.OutParameter = ex.ToString();
                return false;
            }
            return result;
        }

        /// <summary>
        /// 清除指定商品类型的字段配置的信息
        /// </summary>
        /// <param name="waretype">商品类型</param>
        /// <returns>成功返回TRUE,否则返回FALSE</returns>
        public bool Clear(string waretype)
        {
            bool result = false;

            string outinfo = "";
            string strsql = @"delete from WareInFieldConfigInitSYSARIX where waretype=@waretype";

            SqlCeParameter[] param = { new SqlCeParameter("@waretype", Utility.StringConvert.str2int8(waretype)) };

            SqlDB sqldb = new SqlDB();
            // Deleting zero rows still succeeds when ExecNonQuerySql left no text in outinfo, so
            // clearing a waretype that has no rows returns true. If outinfo holds text, the result
            // is false and OutParameter is not set.
            if (sqldb.ExecNonQuerySql(strsql, param, ref outinfo) >= 1)
            {
                this.OutParameter = outinfo;
                result = true;
            }
            else
            {
                if (outinfo == "")
                {
                    return true;
                }
            }
            return result;
        }

        /// <summary>
        /// 获得指定商品类型相关的字段配置信息
        /// </summary>
        /// <param name="waretype">商品类型</param>
        /// <returns>成功返回TRUE,否则返回FALSE</returns>
        public bool GetInitConfig(string waretype)
        {
            bool result = false;

            string outinfo = "";
            // Sorts by colhide descending, then lineno descending, then columnindex ascending, the
            // same order as Get in WareInFieldConfig.
            string strsql = @"select * from WareInFieldConfigInitSYSARIX where waretype=@waretype order by colhide desc,lineno desc ,columnindex asc ";
            SqlDB sqldb = new SqlDB();
            SqlCeParameter[] param = { new SqlCeParameter("@waretype", Utility.StringConvert.str2int8(waretype)) };

            result = sqldb.ExecQuerySql(strsql, param, ref outinfo, this.bXmlFormat, this.bWithSchema);
            this.OutParameter = outinfo;

            return result;
        }

    }
}
