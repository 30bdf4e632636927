/*
 * Reads and writes the c_goodsinfo goods table through Database.SqlDB, and reports results and
 * errors through the inherited OutParameter. Add and Save take a delimited string, which
 * StringDealer.ParseStringParam_sx splits into at least eight positional fields. SaveAll takes an
 * XML table and queues every row into one batch run by ExecSQLTran. Queries return the whole
 * table, filter on one column chosen by a type code, or prefix-match through two lookup views.
 * Their output is shaped by the inherited bXmlFormat and bWithSchema flags. Every value is bound
 * as a SqlCeParameter rather than spliced into the SQL text.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlServerCe;
using System.Linq;

using Database;
using SystemConfignamespace;
using Utility;

namespace LogicLayer
{
    /// <summary>
    /// c_goodsinfo 商品信息表
    /// </summary>	
    public class CGoodsInfo : BussLogicBase
    {
        #region

        /// <summary>
        /// Fields are read by position: 0 is the code, 1 the barcode, 2 the name and 3 the price,
        /// and 4 to 7 go to C_FAJIA, C_CJSJ, C_CJGH and C_FJLX. Fields past index 7 are ignored.
        /// The method returns true only when the statement reports at least one affected row;
        /// otherwise OutParameter keeps whatever it held before.
        /// </summary>
        public bool Add(string strcGoodsInfo)
        {
            #region
            string[] strArray = StringDealer.ParseStringParam_sx(strcGoodsInfo);
            // With fewer than eight fields the index reads below would throw, so the call is
            // rejected here and the raw input is echoed in the message.
            if (strArray == null || strArray.Length < 8)
            {
                OutParameter = "【商品信息】对象传入为空,传入参数:" + strcGoodsInfo;
                return false;
            }

            bool blResult = false;
            string strMessage = "";

            // REPLACE overwrites any existing row that collides on a unique key instead of
            // failing, so the same call can insert or overwrite.
            string strSQL = @"REPLACE into c_goodsinfo(C_GOODSCODE, C_GOODSBARCODE, C_GOODSNAME, C_PRICE, C_FAJIA, C_CJSJ, C_CJGH, C_FJLX, C_FJRATE, C_ZFBZ,C_TEXTPYM) 
                                                  values(@C_GOODSCODE, @C_GOODSBARCODE, @C_GOODSNAME, @C_PRICE, @C_FAJIA, @C_CJSJ, @C_CJGH, @C_FJLX, @C_FJRATE, @C_ZFBZ,@C_TEXTPYM)";//把Excle表中提取出来的数据插入到数据库的表格中
            // Price is converted from text with str2double. The pinyin search code is derived from
            // the name field, strArray[2].
            SqlCeParameter[] sqlParams = new SqlCeParameter[]{
                        new SqlCeParameter("@C_GOODSCODE",strArray[0]),
                        new SqlCeParameter("@C_GOODSBARCODE",strArray[1]),
                        new SqlCeParameter("@C_GOODSNAME",strArray[2]),
                        new SqlCeParameter("@C_PRICE", StringConvert.str2double(strArray[3])),
                        new SqlCeParameter("@C_FAJIA",strArray[4]),
                        new SqlCeParameter("@C_CJSJ",strArray[5]),
                        new SqlCeParameter("@C_CJGH",strArray[6]),
                        new SqlCeParameter("@C_FJLX",strArray[7]),
                        new SqlCeParameter("@C_FJRATE", DBNull.Value),
                        new SqlCeParameter("@C_ZFBZ", DBNull.Value),
                        new SqlCeParameter("@C_TEXTPYM", StringConvert.GetTextpym(strArray[2]))
                        };

            // C_FJRATE and C_ZFBZ are always written as NULL, so replacing a row clears any values
            // those columns held.
            Database.SqlDB pSqlDB = new Database.SqlDB();
            if (pSqlDB.ExecNonQuerySql(strSQL, sqlParams, ref strMessage) >= 1)
            {
                OutParameter = strMessage;
                blResult = true;
            }
            return blResult;
            #endregion
        }
        #endregion

        #region
        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(string cgoodscode)
        {
            bool blResult = false;
            string strMessage = "";

            string strSQL = @"delete c_goodsinfo where C_GOODSCODE=@C_GOODSCODE";
            SqlCeParameter[] sqlParams = new SqlCeParameter[]{
					new SqlCeParameter("@C_GOODSCODE", cgoodscode)};

            Database.SqlDB pSqlDB = new Database.SqlDB();
            // A code that matches nothing makes ExecNonQuerySql report zero rows, so the method
            // returns false and OutParameter is left untouched.
            if (pSqlDB.ExecNonQuerySql(strSQL, sqlParams, ref strMessage) >= 1)
            {
                OutParameter = strMessage;
                blResult = true;
            }
            return blResult;
        }
      
        #endregion

        #region 以整表方式提取数据

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public bool Get()
        {
            bool blResult = false;
            string strMessage = "";

            string strSQL = "select * from c_goodsinfo ";
            Database.SqlDB pSqlDB = new Database.SqlDB();
            // ExecQuerySql fills strMessage, and that text becomes OutParameter whether or not the
            // query succeeded, so callers must check the return value before treating it as data.
            blResult = pSqlDB.ExecQuerySql(strSQL, null, ref strMessage, bXmlFormat, bWithSchema);
            OutParameter = strMessage;
            return blResult;
        }
        #endregion

        #region
        /// <summary>
        /// type = 0 ,按照商品编码查（精确）
        /// type = 1 ,按照商品条码查（精确）
        /// type = 2 ,按照拼音码查（模糊）
        /// type = 3 ,按照名称码查（模糊）
        /// </summary>
        public bool GetByValue(int type, string queryvalue)
        {
            bool blResult = false;
            string strMessage = "";

            string strSQL = "select * from c_goodsinfo where ";
            string tstSql = "";

            // Only the WHERE clause varies between types; the search value is always bound as
            // @QUERYVALUE.
            switch (type)
            {
                case (0):
                    tstSql = @"C_GOODSCODE = @QUERYVALUE";
                    break;
                case (1):
                    tstSql = @"C_GOODSBARCODE = @QUERYVALUE";
                    break;
                case (2):
                    tstSql = @"C_TEXTPYM like @QUERYVALUE";
                    break;
                case (3):
                    tstSql = @"C_GOODSNAME like @QUERYVALUE";
                    break;
                default:
                    break;
            }

            // A null query value is treated as empty. For the fuzzy types 2 and 3 a trailing %
            // turns it into a prefix match: type 3 with apple binds apple%, which matches names
            // that start with apple but not names that only contain it later.
            string value = queryvalue ?? "";
            SqlCeParameter[] sqlParams = new SqlCeParameter[]{
                    new SqlCeParameter("@QUERYVALUE", (type == 2 || type == 3) ? value + "%" : value)
                    };

            strSQL += tstSql;
            Database.SqlDB pSqlDB = new Database.SqlDB();
            blResult = pSqlDB.ExecQuerySql(strSQL, sqlParams, ref strMessage, bXmlFormat, bWithSchema);
            OutParameter = strMessage;
            return blResult;
        }
        #endregion

        #region
        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public bool Get(string cgoodscode)
        {
            bool blResult = false;
            string strMessage = "";

            //模糊查询
            string strSQL;
            // Input that ValidationRegex.VadidateLetter accepts is searched in c_goodsinfo_v_num,
            // and anything else in c_goodsinfo_v_hanzi. Both views are joined back to c_goodsinfo
            // on id, and limit 0,1000 caps the result at 1000 rows.
            if (!Utility.ValidationRegex.VadidateLetter(cgoodscode))
            {
                strSQL = @"select c_goodsinfo.* from c_goodsinfo_v_hanzi,c_goodsinfo where c_goodsinfo_v_hanzi.id=c_goodsinfo.id
                                         and c_goodsinfo_v_hanzi.word like @WORD limit 0,1000";
            }
            else
            {
                strSQL = @"select c_goodsinfo.* from c_goodsinfo_v_num,c_goodsinfo where c_goodsinfo_v_num.id=c_goodsinfo.id
                                         and c_goodsinfo_v_num.word  like @WORD limit 0,1000";
            }
            // This is a prefix match: input ab binds ab%, and null input binds a bare %, which
            // matches every word in the chosen view.
            SqlCeParameter[] sqlParams = new SqlCeParameter[]{
                    new SqlCeParameter("@WORD", (cgoodscode ?? "") + "%")
                    };
            Database.SqlDB pSqlDB = new SqlDB();
            blResult = pSqlDB.ExecQuerySql(strSQL, sqlParams, ref strMessage, bXmlFormat, bWithSchema);
            OutParameter = strMessage;
            return blResult;
        }
        #endregion

        #region
        /// <summary>
        /// Uses the same field layout, statement and success rule as Add; only the rejection
        /// message differs, and it does not echo the input.
        /// </summary>
        public bool Save(string strcGoodsInfo)
        {
            #region
            string[] strArray = Utility.StringDealer.ParseStringParam_sx(strcGoodsInfo);
            if (strArray == null || strArray.Length < 8)
            {
                OutParameter = "【商品信息】对象传入为空";
                return false;
            }

            bool blResult = false;
            string strMessage = "";
            string strSQL = @"replace into c_goodsinfo(C_GOODSCODE,C_GOODSBARCODE,C_GOODSNAME,C_PRICE,C_FAJIA,C_CJSJ,C_CJGH,C_FJLX,C_FJRATE,C_ZFBZ,C_TEXTPYM) 
                                                  values(@C_GOODSCODE, @C_GOODSBARCODE, @C_GOODSNAME, @C_PRICE, @C_FAJIA, @C_CJSJ, @C_CJGH, @C_FJLX, @C_FJRATE, @C_ZFBZ,@C_TEXTPYM)";

            SqlCeParameter[] sqlParams = new SqlCeParameter[]{
                        new SqlCeParameter("@C_GOODSCODE",strArray[0]),
                        new SqlCeParameter("@C_GOODSBARCODE",strArray[1]),
                        new SqlCeParameter("@C_GOODSNAME",strArray[2]),
                        new SqlCeParameter("@C_PRICE", StringConvert.str2double(strArray[3])),
                        new SqlCeParameter("@C_FAJIA",strArray[4]),
                        new SqlCeParameter("@C_CJSJ",strArray[5]),
                        new SqlCeParameter("@C_CJGH",strArray[6]),
                        new SqlCeParameter("@C_FJLX",strArray[7]),
                        new SqlCeParameter("@C_FJRATE", DBNull.Value),
                        new SqlCeParameter("@C_ZFBZ", DBNull.Value),
                        new SqlCeParameter("@C_TEXTPYM", StringConvert.GetTextpym(strArray[2]))
                        };

            Database.SqlDB pSqlDB = new Database.SqlDB();
            if (pSqlDB.ExecNonQuerySql(strSQL, sqlParams, ref strMessage) >= 1)
            {
                OutParameter = strMessage;
                blResult = true;
            }
            return blResult;

            #endregion
        }
        #endregion

        #region
        /// <summary>
        /// Expects XML that XMLDataSetConverter.XMLToDataTable turns into a table with columns
        /// C_GOODSCODE, C_GOODSBARCODE, C_GOODSNAME, C_PRICE, C_FAJIA, C_CJSJ, C_CJGH, C_FJLX,
        /// C_HANZI and C_NUM. A missing column makes the row lookup throw, and the catch turns that
        /// into false.
        /// </summary>
        public bool SaveAll(string strXmlcGoodsInfo)
        {
            try
            {

                DataTable dtATG = Utility.XMLDataSetConverter.XMLToDataTable(strXmlcGoodsInfo);
                if (dtATG == null)
                {
                    OutParameter = strXmlcGoodsInfo + "：对象传入为空";
                    return false;
                }

                bool blResult = true;

                // Checks incoming codes against the local table and stops at the first one already
                // present; blResult then signals that the table is cleared before reloading.
                for (int i = 0; i < dtATG.Rows.Count - 1; i++)
                {
                    string cGoodsCode = dtATG.Rows[i]["C_GOODSCODE"].ToString();
                    if (CommonTool.IsExistRecord(@"SELECT 1 FROM C_GOODSINFO WHERE C_GOODSCODE=@C_GOODSCODE", new SqlCeParameter[] { new SqlCeParameter("@C_GOODSCODE", cGoodsCode) }))
                    {
                        blResult = false;
                        break;
                    }
                }

                SqlDB db = new SqlDB();

                string strSQL;
                if (!blResult)//blResult为假说明有一条商品编码在服务器重复存在
                {
                    // The delete is queued ahead of every REPLACE in the same batch, so it runs
                    // first when ExecSQLTran executes the batch.
                    strSQL = "delete from C_GOODSINFO";
                    db.AddSQL(strSQL, null);
                }

                strSQL = @"REPLACE INTO C_GOODSINFO (C_GOODSCODE,C_GOODSBARCODE,C_GOODSNAME,C_PRICE,C_FAJIA,C_CJSJ,C_CJGH,C_FJLX,C_FJRATE,C_ZFBZ,C_TEXTPYM,C_HANZI,C_NUM) 
                                             VALUES (@C_GOODSCODE, @C_GOODSBARCODE, @C_GOODSNAME, @C_PRICE, @C_FAJIA, @C_CJSJ, @C_CJGH, @C_FJLX, @C_FJRATE, @C_ZFBZ,@C_TEXTPYM,@C_HANZI,@C_NUM)";
                // Unlike Add and Save, this statement also fills C_HANZI and C_NUM, converted with
                // str2int32. The pinyin code is recomputed from C_GOODSNAME rather than read from
                // the XML.
                for (int i = 0; i < dtATG.Rows.Count; i++)
                {
                    SqlCeParameter[] sqlParams = new SqlCeParameter[]{
                        new SqlCeParameter("@C_GOODSCODE",dtATG.Rows[i]["C_GOODSCODE"].ToString()),
                        new SqlCeParameter("@C_GOODSBARCODE",dtATG.Rows[i]["C_GOODSBARCODE"].ToString()),
                        new SqlCeParameter("@C_GOODSNAME",dtATG.Rows[i]["C_GOODSNAME"].ToString()),
                        new SqlCeParameter("@C_PRICE", StringConvert.str2double(dtATG.Rows[i]["C_PRICE"].ToString())),
                        new SqlCeParameter("@C_FAJIA",dtATG.Rows[i]["C_FAJIA"].ToString()),
                        new SqlCeParameter("@C_CJSJ",dtATG.Rows[i]["C_CJSJ"].ToString()),
                        new SqlCeParameter("@C_CJGH",dtATG.Rows[i]["C_CJGH"].ToString()),
                        new SqlCeParameter("@C_FJLX",dtATG.Rows[i]["C_FJLX"].ToString()),
                        new SqlCeParameter("@C_FJRATE", DBNull.Value),
                        new SqlCeParameter("@C_ZFBZ", DBNull.Value),
                        new SqlCeParameter("@C_TEXTPYM", StringConvert.GetTextpym(dtATG.Rows[i]["C_GOODSNAME"].ToString())),
                        new SqlCeParameter("@C_HANZI",StringConvert.str2int32(dtATG.Rows[i]["C_HANZI"].ToString())),
                        new SqlCeParameter("@C_NUM",StringConvert.str2int32(dtATG.Rows[i]["C_NUM"].ToString()))};

                    db.AddSQL(strSQL, sqlParams);
                }

                string strMessage = "";
                // Nothing queued reaches the database until ExecSQLTran runs. On failure its
                // message goes to OutParameter; on success OutParameter is left unchanged.
                bool blTranResult = db.ExecSQLTran(ref strMessage);
                if (!blTranResult)
                {
                    OutParameter = strMessage;
                }
                return blTranResult;
            }
            catch (Exception)
            {

                // Any exception, including an XML parse failure or a missing column, returns false
                // without setting OutParameter.
                return false;
            }
        }
        #endregion


    }
}
