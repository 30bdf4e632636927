/*
 * Keeps the brand table tb_jc_warebrandinfo: it adds brands by name or by code and name, deletes
 * and renames by code, and lists all brands or those with a given name. Each method builds its own
 * SqlDB, runs one statement and returns success as a bool. Error or query text comes back through
 * OutParameter. Each write that reports success sends UiDefiniens.UI_Agent through
 * CommonTool.UiSend. The query methods pass the bXmlFormat and bWithSchema values given to the
 * base constructor on to ExecQuerySql.
 */
using System;
using System.Linq;

using System.Data.SqlServerCe;
using Database;
using SystemConfignamespace;
using Utility;

namespace LogicLayer
{
    public class WareBrandInfo : BussLogicBase
    {
#pragma warning disable
        public WareBrandInfo() : base() { }
#pragma warning restore CS0108

        /// <summary>
        /// 带参构造函数
        /// </summary>
        /// <param name="bXmlFormat"></param>
        /// <param name="bWithSchema"></param>
        public WareBrandInfo(string bXmlFormat, string bWithSchema) : base(bXmlFormat, bWithSchema) { }

        #region 基于字符串类型的参数
        /// <summary>
        /// 添加品牌
        /// </summary>
        /// <returns></returns>
        public bool Add(string brandname)
        {
             
            bool bRet = false;
            string strOut = "";
            string sql;
            SqlCeParameter[] parameter;
            {
                bRet = false;
                // The duplicate check below builds its query by concatenation with each single
                // quote doubled, so O'Neil is looked up as 'O''Neil', and a null name is searched
                // as the empty string. On a match the method returns false before any insert and
                // leaves the message in OutParameter.
                strOut = "";
                //去重：
                if (CommonTool.IsExistRecord("select brandname from tb_jc_warebrandinfo where brandname='" + (brandname ?? "").Replace("'", "''") + "'", null))
                {
                     this.OutParameter = "存在重复记录,请另检查!";
                    return false;
                }
                // Only the name is supplied; brandcode is not set by this insert.
                sql = @"insert into tb_jc_warebrandinfo(brandname) values(@brandname)";
                parameter = new SqlCeParameter[1];
                parameter[0] = new SqlCeParameter("@brandname", brandname);
            }
            SqlDB db = new SqlDB();

            int iRet = db.ExecNonQuerySql(sql, parameter, ref strOut);
            // Any count of 1 or more counts as success; otherwise the text collected in strOut is
            // exposed through OutParameter.
            if (iRet >= 1)
            {
                // UiSend runs only after a write has reported at least one row.
                CommonTool.UiSend(Definition.UiDefiniens.UI_Agent);
                bRet = true;
            }
            else
            {
                OutParameter = strOut;
            }
            return bRet;
        }
        #endregion

        #region 基于long类型的参数
        /// <summary>
        /// 添加品牌
        /// </summary>
        /// <returns></returns>
        public bool Add(long brandcode, string brandname)
        {
            bool bRet = false;
            string strOut = "";
            string sql;
            SqlCeParameter[] parameter;
            {
                bRet = false;
                // The long code is concatenated into a quoted literal, so 42 gives where
                // brandcode='42'; a long cannot carry quotes, so no escaping is applied.
                strOut = "";
                //去重brandcode
                if (CommonTool.IsExistRecord("select brandcode from tb_jc_warebrandinfo where brandcode='" + brandcode + "'", null))
                {
                    // An existing code does not return early as the string overload does. sql is
                    // left empty and still goes to ExecNonQuerySql below, so the result and
                    // OutParameter depend on how that call treats empty text.
                    sql = @"";
                }
                else
                {
                    sql = @"insert into tb_jc_warebrandinfo(brandcode,brandname) values(@brandcode,@brandname)";
                }
                // Both parameters are built in either branch and are matched by name to the insert
                // text.
                parameter = new SqlCeParameter[2];
                parameter[0] = new SqlCeParameter("@brandcode", brandcode);
                parameter[1] = new SqlCeParameter("@brandname", brandname);
            }
            SqlDB db = new SqlDB();


            int iRet = db.ExecNonQuerySql(sql, parameter, ref strOut);
            if (iRet >= 1)
            {
                CommonTool.UiSend(Definition.UiDefiniens.UI_Agent);
                bRet = true;
            }
            else
            {
                OutParameter = strOut;
            }
            return bRet;
        }
        #endregion
        /// <summary>
        /// 删除品牌
        /// </summary>
        /// <returns></returns>
        public bool Delete(string brandcode)
        {
            bool bRet = false;
            string strOut = "";
            // brandcode arrives as a string and is bound as a parameter, so it needs no quoting.
            string sql = @"delete from tb_jc_warebrandinfo where brandcode=@brandcode";
            SqlCeParameter[] parameter = new SqlCeParameter[1];
            parameter[0] = new SqlCeParameter("@brandcode", brandcode);
            SqlDB db = new SqlDB();
            if (db.ExecNonQuerySql(sql, parameter, ref strOut)>= 1)
            {
                CommonTool.UiSend(Definition.UiDefiniens.UI_Agent);
                bRet = true;
            }
            else
            {
                OutParameter = strOut;
            }

            // In the SERVICE edition Delete reports true even when no row was removed or the
            // statement failed. OutParameter still holds any error text set above.
            if (SystemConfig.unittype == Definition.UnitEdition.SERVICE)
                return true;
              
            return bRet;
        }


        /// <summary>
        /// 获取品牌列表
        //// </summary>
        /// <returns></returns>
        public bool Get()
        {
            bool result = false;
            string strOut = "";
            {
                // 1>0 holds for every row, so all brands are returned, shaped by bXmlFormat and
                // bWithSchema.
                string sql = @"select * from tb_jc_warebrandinfo where 1>0";
                SqlDB db = new SqlDB();



                result = db.ExecQuerySql(sql, null, ref strOut, bXmlFormat, bWithSchema);
                // OutParameter is set from strOut on success and failure alike.
                this.OutParameter = strOut;
            }
            return result;
        }




        /// <summary>
        /// 获取品牌列表
        /// </summary>
        /// <returns></returns>
        public bool Get(string brandname)
        {
            bool result = false;
            string strOut = "";
           
          
            {
                // This is an exact match on brandname, bound as a parameter, unlike the
                // concatenated duplicate check in Add.
                string sql = @"select * from tb_jc_warebrandinfo where brandname=@brandname";


                SqlDB db = new SqlDB();
                SqlCeParameter[] parameter = new SqlCeParameter[1];
                parameter[0] = new SqlCeParameter("@brandname", brandname);
               

                result = db.ExecQuerySql(sql, parameter, ref strOut, bXmlFormat, bWithSchema);
                this.OutParameter = strOut;
            }
            return result;
        }
        /// <summary>
        /// 修改品牌
        /// </summary>
        /// <returns></returns>
        public bool Update(string brandcode, string brandname)
        {
            bool bRet = false;
            string strOut = "";
            
            // Only brandname changes; brandcode selects the row.
            string sql = @"update tb_jc_warebrandinfo set brandname=@brandname where brandcode=@brandcode ";
            SqlCeParameter[] parameter = new SqlCeParameter[2];
            parameter[0] = new SqlCeParameter("@brandname", brandname);

            parameter[1] = new SqlCeParameter("@brandcode", brandcode);

            
            SqlDB db = new SqlDB();
            if (db.ExecNonQuerySql(sql, parameter, ref strOut)>= 1)
            {
                CommonTool.UiSend(Definition.UiDefiniens.UI_Agent);
                bRet = true;
            }
            else
            {
                OutParameter = strOut;
            }


            // The SERVICE edition follows the same rule as Delete: true is returned whatever the
            // row count.
            if (SystemConfig.unittype == Definition.UnitEdition.SERVICE)
                return true;


            return bRet;
        }
    }
}
