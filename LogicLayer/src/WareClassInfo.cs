/*
 * Keeps the goods category table tb_jc_warecalssinfo: it adds categories by name or with an
 * explicit code, deletes and updates by code, and reads all rows, coded rows, rows by name, or the
 * sale mode for one code. Add and Update turn the salemode text into a byte stored in left18,
 * while the raw text goes into saleMode, so the two columns are written together. Each method
 * builds its own SqlDB, reports success as a bool and leaves error or result text in OutParameter.
 * Writes that report success send UiDefiniens.UI_Agent through CommonTool.UiSend.
 */
using System;
using System.Linq;

using System.Data.SqlServerCe;
using Database;
using Definition;
using SystemConfignamespace;
using Utility;

namespace LogicLayer
{
    public class WareClassInfo : BussLogicBase
    {
#pragma warning disable
        public WareClassInfo() : base() { }
#pragma warning restore CS0108

        /// <summary>
        /// 带参构造函数
        /// </summary>
        /// <param name="bXmlFormat"></param>
        /// <param name="bWithSchema"></param>
        public WareClassInfo(string bXmlFormat, string bWithSchema) : base(bXmlFormat, bWithSchema) { }

        #region 基于字符串的添加
        /// <summary>
        /// 添加商品类别
        /// </summary>
        /// <returns></returns>
        public bool Add(string classname, string classify, string salemode)
        {
            bool bRet = false;
            string strOut = "";
            string sql;
            SqlCeParameter[] parameter;
            // saleMode holds the numeric code for left18; it starts at 0 and is reassigned by the
            // mapping below before use.
            byte saleMode = 0;
            {
                bRet = false;
                strOut = "";
                // This uses the same duplicate check as the brand Add: quotes are doubled and a
                // null name is searched as the empty string. A match returns false before any
                // insert.
                if (CommonTool.IsExistRecord("select  classname from tb_jc_warecalssinfo where classname='" + (classname ?? "").Replace("'", "''") + "'", null))
                {
                    this.OutParameter = "存在重复记录,请另检查!";
                    return false;
                }
                 // The insert lists four parameters, so left18 receives the sale mode code
                 // built below.
                 sql = @"insert into tb_jc_warecalssinfo(classname, classify, saleMode, left18) 
                            values(@classname,@classify,@salemode,@left18)";
                // The mapping is: 拆零商品 gives 0, 不拆零商品 gives 1, and any other text, including null,
                // gives 2. For example, salemode 不拆零商品 stores 1 in left18.
                saleMode = 0;
                if (salemode == "拆零商品")
                    saleMode = 0;
                else if (salemode == "不拆零商品")
                    saleMode = 1;
                else
                    saleMode = 2;
                // The array is sized here but filled after the block; all four slots are set
                // before ExecNonQuerySql and are matched by name to the insert.
                parameter = new SqlCeParameter[4];
                 
            }
            parameter[0] = new SqlCeParameter("@classname", classname);
            parameter[1] = new SqlCeParameter("@classify", classify);
            parameter[2] = new SqlCeParameter("@salemode", salemode);
            parameter[3] = new SqlCeParameter("@left18", saleMode);
            SqlDB db = new SqlDB();

            
            int iRet = db.ExecNonQuerySql(sql, parameter, ref strOut);
            if (iRet >= 1)
            {
                CommonTool.UiSend(UiDefiniens.UI_Agent);
                bRet = true;
            }
            else
            {
                OutParameter = strOut;
            }
            return bRet;
        }
        #endregion
        #region 基于INT类型的添加
        /// <summary>
        /// 添加商品类别
        /// </summary>
        /// <returns></returns>
        public bool Add(long classcode,string classname, string classify,string salemode)
        {
            bool bRet = false;
            string strOut = "";
            string sql;
            SqlCeParameter[] parameter;
            {
                bRet = false;
                // The classcode is concatenated unquoted, so 15 gives where classcode=15, unlike
                // the brand check, which quotes its code.
                strOut = "";


                //去重
                if (CommonTool.IsExistRecord("select classcode from tb_jc_warecalssinfo where classcode=" + classcode, null))
                {
                    // An existing code leaves sql empty rather than returning; the shared call
                    // below still runs with that text, so the outcome rests on ExecNonQuerySql.
                    sql=@"";
                }
                else
                {

                    // Like the string overload, this one writes both the raw text into saleMode
                    // and the numeric code into left18.
                    sql = @"insert into tb_jc_warecalssinfo(classcode, classname, classify,saleMode,left18) values(@classcode,@classname,@classify,@salemode,@left18)";
                }
                // This is the same three-way mapping as the string overload; it runs after either
                // branch, so all five parameters are built.
                byte saleMode = 0;
                if (salemode == "拆零商品")
                    saleMode = 0;
                else if (salemode == "不拆零商品")
                    saleMode = 1;
                else
                    saleMode = 2;
                parameter = new SqlCeParameter[5];
                parameter[0] = new SqlCeParameter("@classcode", classcode);
                parameter[1] = new SqlCeParameter("@classname", classname);
                parameter[2] = new SqlCeParameter("@classify", classify);
                parameter[3] = new SqlCeParameter("@salemode", salemode); //***0为：拆零的商品；1不能拆零
                parameter[4] = new SqlCeParameter("@left18", saleMode); //***添加对left18字段的赋值
            }
            SqlDB db = new SqlDB();


            int iRet = db.ExecNonQuerySql(sql, parameter, ref strOut);
            if (iRet >= 1)
            {
                CommonTool.UiSend(UiDefiniens.UI_Agent);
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
        /// 删除商品类别
        /// </summary>
        /// <returns></returns>
        public bool Delete(string classcode)
        {
            bool bRet = false;
            string strOut = "";
            // classcode is bound as a parameter, so it needs no quoting.
            string sql = @"delete from tb_jc_warecalssinfo where classcode=@classcode";
            SqlCeParameter[] parameter = new SqlCeParameter[1];
            parameter[0] = new SqlCeParameter("@classcode", classcode);
            SqlDB db = new SqlDB();
            if (db.ExecNonQuerySql(sql, parameter, ref strOut)>= 1)
            {
                CommonTool.UiSend(UiDefiniens.UI_Agent);
                bRet = true;
            }
            else
            {
                OutParameter = strOut;
            }

            // In the SERVICE edition Delete returns true whatever the row count or error;
            // OutParameter may still hold error text from the branch above.
            if (SystemConfignamespace.SystemConfig.unittype == UnitEdition.SERVICE)
                return true;

            return bRet;
        }


        /// <summary>
        /// 获取商品类别信息
        /// </summary>
        /// <returns></returns>
        public bool Get()
        {
            bool result = false;
            string strOut = "";
          
            {
                // Rows with a null classcode are skipped; 1>0 holds for every row, so the null
                // test is the only filter.
                string sql = @"select * from tb_jc_warecalssinfo where 1>0 and classcode is not null";
                SqlDB db = new SqlDB();

                result = db.ExecQuerySql(sql, null, ref strOut, bXmlFormat, bWithSchema);
                this.OutParameter = strOut;
            }
            return result;
        }

        /// <summary>
        /// 获取商品类别信息
        /// </summary>
        /// <returns></returns>
        public bool GetWithNull()
        {
            bool result = false;
            string strOut = "";

            {
                // Unlike Get, rows with a null classcode are included here.
                string sql = @"select * from tb_jc_warecalssinfo where 1>0 order by classcode ";//结合手持机,为简化手机程序处理，把null的放后面
                SqlDB db = new SqlDB();

                result = db.ExecQuerySql(sql, null, ref strOut, bXmlFormat, bWithSchema);
                this.OutParameter = strOut;
            }
            return result;
        }

        /// <summary>
        /// 获取商品类别信息
        /// </summary>
        /// <returns></returns>
        public bool GetAll()
        {
            bool result = false;
            string strOut = "";

            {
                // This returns the same rows as GetWithNull, but without an order by clause.
                string sql = @"select * from tb_jc_warecalssinfo where 1>0 ";
                SqlDB db = new SqlDB();

                result = db.ExecQuerySql(sql, null, ref strOut, bXmlFormat, bWithSchema);
                this.OutParameter = strOut;
            }
            return result;
        }


        /// <summary>
        /// 查询商品类别信息
        /// </summary>
        /// <returns></returns>
        public bool Get(string classname)
        {
            bool result = false;
            string strOut = "";
           
           
            {
                // This is an exact match on classname, bound as a parameter.
                string sql = @"select * from tb_jc_warecalssinfo where classname=@classname";
                SqlDB db = new SqlDB();
                SqlCeParameter[] parameter = new SqlCeParameter[1];
                parameter[0] = new SqlCeParameter("@classname", classname);

                result = db.ExecQuerySql(sql, parameter, ref strOut, bXmlFormat, bWithSchema);
                this.OutParameter = strOut;
            }
            return result;
        }

        /// <summary>
        /// 按类别查询销售方式
        /// </summary>
        /// <returns></returns>
        public bool GetSaleModeByClass(string classcode)
        {
            bool result = false;
            string strOut = "";

            {
                // Both columns are returned so a caller can read either the stored text or its
                // code; a classcode with no row yields no rows.
                string sql = @"select saleMode,left18 from tb_jc_warecalssinfo where classcode=@classcode";
                SqlDB db = new SqlDB();
                SqlCeParameter[] parameter = new SqlCeParameter[1];
                parameter[0] = new SqlCeParameter("@classcode", classcode);

                result = db.ExecQuerySql(sql, parameter, ref strOut, bXmlFormat, bWithSchema);
                this.OutParameter = strOut;
            }
            return result;
        }



        /// <summary>
        /// 修改商品类别信息
        /// </summary>
        /// <returns></returns>
        public bool Update(string classcode,string classname, string classify, string salemode)
        {
            bool bRet = false;
            string strOut = "";
           
            // All three fields and left18 are rewritten together, so saleMode and left18 stay in
            // step. The parameters sit in a different order in the array than in the SQL text,
            // which works because they are matched by name.
            string sql = @"update tb_jc_warecalssinfo set classname = @classname,classify=@classify,saleMode=@salemode,left18=@left18 where classcode =@classcode";
            SqlCeParameter[] parameter = new SqlCeParameter[5];
            parameter[0] = new SqlCeParameter("@classcode", classcode);
            parameter[1] = new SqlCeParameter("@classname", classname);
            parameter[2] = new SqlCeParameter("@classify", classify);
            parameter[3] = new SqlCeParameter("@salemode", salemode);

            // left18 is recomputed from the new salemode text with the same mapping as Add, so an
            // unrecognised value writes 2.
            byte saleMode = 0;
            if (salemode == "拆零商品")
                saleMode = 0;
            else if (salemode == "不拆零商品")
                saleMode = 1;
            else
                saleMode = 2;
            parameter[4] = new SqlCeParameter("@left18", saleMode); //***添加对left18字段的赋值
            SqlDB db = new SqlDB();
            if (db.ExecNonQuerySql(sql, parameter, ref strOut)>= 1)
            {
                CommonTool.UiSend(UiDefiniens.UI_Agent);
                bRet = true;
            }
            else
            {
                OutParameter = strOut;
            }

            // The SERVICE edition follows the same rule as Delete: true is returned whatever the
            // row count.
            if (SystemConfignamespace.SystemConfig.unittype == UnitEdition.SERVICE)
                return true;


            return bRet;
        }
    }
}
