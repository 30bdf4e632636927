/*
 * Keeps per-waretype column layout rows in WareInFieldConfigSYSARIX: rows are inserted one at a
 * time from a delimited string, deleted per waretype, read back in two orderings and updated in
 * bulk from XML. The bulk path turns the XML into a DataTable, opens one SqlDB and passes it by
 * ref through UpdateItems to DoItem. DoItem updates width, index and line number for each row
 * matched by waretype and columnname, and the SqlDB is closed in a finally block. The other
 * methods each create their own SqlDB.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using Database;

namespace LogicLayer
{
    public class WareInFieldConfig : BussLogicBase
    {
        #region 供方成功验收入库单明细查询列显示设置


        /// <summary>
        /// 增加一条记录
        /// </summary>
        public bool Add(string fieldinfo)
        {
            bool result = false;
            try
            {
                // fieldsinfo needs at least 8 entries in the order of the insert columns. A
                // shorter array, or Convert.ToInt16 meeting non-numeric text or a value outside
                // -32768..32767, throws, and the catch puts the exception text in OutParameter.
                string[] fieldsinfo = Utility.StringDealer.ParseStringParam_sx(fieldinfo);
                if (null == fieldsinfo)
                {
                    this.OutParameter = "参数不合法";
                    return false;
                }

                string msg = "";
                string strsql = @"insert into WareInFieldConfigSYSARIX(waretype,waregxhis,waregxh,lineno,colhide,colwidth,columnindex,reserve1)values(@waretype,@gxhis,@gxh,@lineno,@colhide,@colwidth,@columnindex,@reserve1)";

                SqlCeParameter[] param = { new SqlCeParameter("@waretype", Utility.StringConvert.str2int8(fieldsinfo[0])),								   
								   new SqlCeParameter("@gxhis", fieldsinfo[1]),
								   new SqlCeParameter("@gxh", fieldsinfo[2]),
								   new SqlCeParameter("@lineno", Utility.StringConvert.str2int8(fieldsinfo[3])),
								   new SqlCeParameter("@colhide", Utility.StringConvert.str2int8(fieldsinfo[4])),
								   new SqlCeParameter("@colwidth", Utility.StringConvert.str2int8(fieldsinfo[5])),
								   new SqlCeParameter("@columnindex", Convert.ToInt16(fieldsinfo[6])),
								   new SqlCeParameter("@reserve1", Convert.ToInt16(fieldsinfo[7]))};
                SqlDB sqldb = new SqlDB();
                // Success needs at least one inserted row. With none, the result stays false and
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
        public bool Clear(string waretype)
        {
            bool result = false;

            string outinfo = "";
            string strsql = @"delete from WareInFieldConfigSYSARIX where waretype=@waretype";

            SqlCeParameter[] param = { new SqlCeParameter("@waretype", Utility.StringConvert.str2int8(waretype)) };

            SqlDB sqldb = new SqlDB();
            // When nothing was deleted, an outinfo with no text counts as success, so clearing a
            // waretype that has no rows returns true. Any text in outinfo gives false without
            // setting OutParameter.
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
        public bool Get(string waretype)
        {
            bool result = false;

            string outinfo = "";
            // Sorts by colhide descending, then lineno descending, then columnindex ascending.
            // GetConfigItem below differs only in sorting lineno ascending.
            string strsql = "select * from WareInFieldConfigSYSARIX where waretype=@waretype order by colhide desc,lineno desc ,columnindex asc";
            SqlDB sqldb = new SqlDB();
            SqlCeParameter[] param = { new SqlCeParameter("@waretype", Utility.StringConvert.str2int8(waretype)) };

            result = sqldb.ExecQuerySql(strsql, param, ref outinfo, this.bXmlFormat, this.bWithSchema);
            this.OutParameter = outinfo;

            return result;
        }

        /// <summary>
        /// 获得指定商品类型相关的字段配置项
        /// </summary>
        public bool GetConfigItem(string waretype)
        {
            bool result = false;

            string outinfo = "";
            string strsql = "select * from WareInFieldConfigSYSARIX where waretype=@waretype order by colhide desc,lineno asc ,columnindex asc ";
            SqlDB sqldb = new SqlDB();
            SqlCeParameter[] param = { new SqlCeParameter("@waretype", Utility.StringConvert.str2int8(waretype)) };

            result = sqldb.ExecQuerySql(strsql, param, ref outinfo, this.bXmlFormat, this.bWithSchema);
            this.OutParameter = outinfo;

            return result;
        }

        /// <summary>
        /// 对指定商品类型相关的字段配置进行保存（由XML实现）
        /// </summary>
        public bool Update(string waretype, string xmlfieldConfigInfo)
        {
            // A null table ends the call with false before any SqlDB is made.
            DataTable dt = Utility.XMLDataSetConverter.XMLToDataTable(xmlfieldConfigInfo);
            if (null == dt)
            {
                return false;
            }
            bool result = false;
            SqlDB sqlDB = null;
            string msg = null;
            try
            {
                sqlDB = new SqlDB();
                // If OpenDB fails, the method returns false, but the finally block still calls
                // CloseDB.
                if (!sqlDB.OpenDB(ref msg))
                {
                    Console.WriteLine("数据库不可用");
                    return false;
                }
                result = this.UpdateItems(ref sqlDB, waretype, dt);
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception:" + e.ToString());
                result = false;
            }
            finally
            {
                if (null != sqlDB)
                {
                    sqlDB.CloseDB();
                }
            }
            return result;
        }

        /// <summary>
        /// 对于DataTable所实现的批量对指定商品类型相关的字段配置的保存
        /// </summary>
        private bool UpdateItems(ref SqlDB sqlDB, string waretype, DataTable dt)
        {
            bool result = false;
            try
            {
                // result keeps only the last row's outcome. With three rows where the first fails
                // and the last updates, the method reports true, and an empty table reports false.
                // An exception stops the loop at that row, and the rows before it are already
                // updated.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    result = this.DoItem(ref sqlDB, waretype, dt.Rows[i]);
                }
            }
            catch (Exception)
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// 对于DataRow所表示的指定的一个域对指定商品类型相关的字段配置的保存
        /// </summary>
        private bool DoItem(ref SqlDB sqlDB, string waretype, DataRow dr)
        {
            bool result = false;
            string msg = "";

            string strsql = @" UPDATE WareInFieldConfigSYSARIX SET 
								    [colwidth] = @colwidth,
								   [columnindex] = @columnindex
								   ,[lineno] = @lineno
								   where [waretype] = @waretype AND [columnname] = @columnname";

            // The row must carry columnname, lineno, colwidth and columnindex. A missing column
            // throws from the DataRow indexer, and a DBNull columnindex becomes empty text that
            // Convert.ToInt16 rejects; UpdateItems catches both. A columnname with no stored row
            // updates nothing and gives false.
            SqlCeParameter[] param = { 
                                   new SqlCeParameter("@columnname", dr["columnname"].ToString()),
								   new SqlCeParameter("@lineno", Utility.StringConvert.str2int8(dr["lineno"].ToString())),
								   new SqlCeParameter("@colwidth", Utility.StringConvert.str2int8(dr["colwidth"].ToString())),
								   new SqlCeParameter("@columnindex",Convert.ToInt16(dr["columnindex"].ToString())),
								   new SqlCeParameter("@waretype", Utility.StringConvert.str2int8(waretype))
							   };
            // Setting SqlStr and calling the overload that takes only parameters runs every row
            // through the SqlDB that Update opened.
            sqlDB.SqlStr = strsql;
            if (sqlDB.ExecNonQuerySql(param, ref msg) >= 1)
            {
                this.OutParameter = msg;
                result = true;
            }
            return result;
        }
        #endregion
    }
}
