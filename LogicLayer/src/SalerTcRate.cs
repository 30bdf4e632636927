/*
 * Maintains per-shop standard commission data and the related queries. Clear and SaveDatas each
 * queue a statement keyed only by shop code. SaveDatas then adds one 23-parameter statement per
 * XML row, so the first statement and all row statements succeed or fail together in one
 * ExecSQLTran call. hasNewClass compares two maxtag values read through ExecQuerySqlLocal. Get,
 * GetTcMoney and GetTcMoneyNew run parameterised queries through ExecQuerySql with the inherited
 * format flags and write the error text to OutParameter. The two GetTcMoney variants can add a
 * shop-code condition to their query through a string.Format placeholder.
 */
using System;
using System.Data;
using Utility;
using Database;
using System.Data.SqlServerCe;


namespace LogicLayer
{
    /// <summary>
    /// 标准提成
    /// </summary>
    public class SalerTcRate : BussLogicBase
    {
        #region 命令方法

        /// <summary>
        /// 清空现有数据
        /// </summary>
        /// <param name="shopcode">门店编码</param>
        /// <returns>是否成功</returns>
        public bool Clear(string shopcode)
        {
            try
            {
                SqlDB sqlDB = new SqlDB();
                // Clear uses the same statement constant as the first step of SaveDatas, so both
                // start from the same shop-scoped statement.
                string sql = Belrinor.UrlModel.DbConstant.E4EOQIVSC85XQPL7FUV9CS8CbV0;
                SqlCeParameter[] parameterDel = {new SqlCeParameter("@shopcode", shopcode)
                                                };
                sqlDB.AddSQL(sql, parameterDel);

                string ErrInfo = "";
                // A single statement still goes through ExecSQLTran; on failure its error text is
                // written to OutParameter and false is returned.
                bool ret = sqlDB.ExecSQLTran(ref ErrInfo);
                if (!ret)
                    this.OutParameter = ErrInfo;
                return ret;

            }
            catch (Exception e)
            {
                // An exception returns false and leaves OutParameter untouched.
                return false;
            }
        }

        /// <summary>
        /// 保存标准提成
        /// </summary>
        /// <param name="shopcode">门店编码</param>
        /// <param name="xmlDatas">提成数据</param>
        /// <returns>是否成功</returns>
        public bool SaveDatas(string shopcode, string xmlDatas)
        {
            try
            {
                DataTable dt = XMLDataSetConverter.XMLToDataTable(xmlDatas);
                // A null table returns true before anything is queued, so the shop's existing rows
                // are left as they were.
                if (dt == null) return true;

                SqlDB sqlDB = new SqlDB();
                 
                //先删除原有记录 
                string sql = Belrinor.UrlModel.DbConstant.E4EOQIVSC85XQPL7FUV9CS8CbV0;
                SqlCeParameter[] parameterDel = { new SqlCeParameter("@shopcode", shopcode)
                                                 };
                // Queued before any row statement, so it executes first within the same
                // transaction as the per-row statements.
                sqlDB.AddSQL(sql, parameterDel);

                // The twelve tier values and shopRate live outside the loop but are reassigned on
                // every row whose table has the matching column. Column presence applies to the
                // whole table, so each row either sends its own value or sends 0 when that column
                // is absent.
                double sellerLeijinA = 0;//销售1累进1 A 
                double sellerLeijinB = 0;//销售1累进1 B 
                double salerLeijinA1 = 0;//销售1累进2 A 
                double salerLeijinB1 = 0;//销售1累进2 B 
                double salerLeijinA2 = 0;//销售1累进3 A 
                double salerLeijinB2 = 0;//销售1累进3 B 

                double shopLeijinA = 0;//门店1累进1 A 
                double shopLeijinB = 0;//门店1累进1 B 
                double shopLeijinA1 = 0;//门店1累进2 A
                double shopLeijinB1 = 0;//门店1累进2 B 
                double shopLeijinA2 = 0;//门店1累进3 A 
                double shopLeijinB2 = 0;//门店1累进3 B 
                double shopRate = 0;

                // Starts at 1, so when the table has no IsSelfSale column every row is saved with
                // 1.
                byte isSelfSale = 1;

                string sqlInsert = Belrinor.UrlModel.DbConstant.E4EOQIVSC85XQPL7W2T26ENJ4BUGEG1EXX2MST;
                // No check on the row count: an empty table queues only the first statement and
                // still runs the transaction.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    if (dt.Columns.Contains("seller1_small"))
                    {
                        // Cell values go through ToString before conversion, so a DBNull cell is
                        // passed as empty text to StringConvert.str2double.
                        sellerLeijinA = StringConvert.str2double(dt.Rows[i]["seller1_small"].ToString());
                    }
                    if (dt.Columns.Contains("seller1_big"))
                    {
                        sellerLeijinB = StringConvert.str2double(dt.Rows[i]["seller1_big"].ToString());
                    }
                    if (dt.Columns.Contains("seller2_small"))
                    {
                        salerLeijinA1 = StringConvert.str2double(dt.Rows[i]["seller2_small"].ToString());
                    }
                    if (dt.Columns.Contains("seller2_big"))
                    {
                        salerLeijinB1 = StringConvert.str2double(dt.Rows[i]["seller2_big"].ToString());
                    }
                    if (dt.Columns.Contains("seller3_small"))
                    {
                        salerLeijinA2 = StringConvert.str2double(dt.Rows[i]["seller3_small"].ToString());
                    }
                    if (dt.Columns.Contains("seller3_big"))
                    {
                        salerLeijinB2 = StringConvert.str2double(dt.Rows[i]["seller3_big"].ToString());
                    }

                    if (dt.Columns.Contains("shop1_small"))
                    {
                        shopLeijinA = StringConvert.str2double(dt.Rows[i]["shop1_small"].ToString());
                    }
                    if (dt.Columns.Contains("shop1_big"))
                    {
                        shopLeijinB = StringConvert.str2double(dt.Rows[i]["shop1_big"].ToString());
                    }

                    if (dt.Columns.Contains("shop2_small"))
                    {
                        shopLeijinA1 = StringConvert.str2double(dt.Rows[i]["shop2_small"].ToString());
                    }
                    if (dt.Columns.Contains("shop2_big"))
                    {
                        shopLeijinB1 = StringConvert.str2double(dt.Rows[i]["shop2_big"].ToString());
                    }

                    if (dt.Columns.Contains("shop3_small"))
                    {
                        shopLeijinA2 = StringConvert.str2double(dt.Rows[i]["shop3_small"].ToString());
                    }
                    if (dt.Columns.Contains("shop3_big"))
                    {
                        shopLeijinB2 = StringConvert.str2double(dt.Rows[i]["shop3_big"].ToString());
                    }
                    if (dt.Columns.Contains("shop_Rate"))
                    {
                        shopRate = StringConvert.str2double(dt.Rows[i]["shop_Rate"].ToString());
                    }
                    //销售1累进1 A	销售1累进1 B	销售1累进2 A	销售1累进2 B	销售1累进3 A	销售1累进3 B
                    //门店1累进1A	门店1累进1 B	门店1累进2 A	门店1累进2 B	门店1累进3 A	门店1累进3 B	
                    if (dt.Columns.Contains("IsSelfSale"))//默认自销及合作商品
                    {
                        // Converted with str2int8 to match the byte default above.
                        isSelfSale = StringConvert.str2int8(dt.Rows[i]["IsSelfSale"].ToString());
                    }
                    // Unlike the tier columns, productid, pricetype, Status, Seller_RateAble,
                    // Seller_Rate, Seller_RateFix, Seller_RateFixType and shop_RateFix are read
                    // without a column check. If any of them is missing, the DataRow indexer
                    // throws before ExecSQLTran runs, so nothing is written and the catch returns
                    // false. Seller_RateFixType is converted with str2double, unlike the other
                    // type-like fields, which use str2int8.
                    SqlCeParameter[] parameterIst = { new SqlCeParameter("@shopcode", shopcode)
                                                    ,new SqlCeParameter("@productid", dt.Rows[i]["productid"].ToString())
                                                    ,new SqlCeParameter("@pricetype", StringConvert.str2int8(dt.Rows[i]["pricetype"].ToString()))
                                                    ,new SqlCeParameter("@Status", StringConvert.str2int8(dt.Rows[i]["Status"].ToString()))
                                                    ,new SqlCeParameter("@Seller_RateAble", StringConvert.str2int8(dt.Rows[i]["Seller_RateAble"].ToString()))
                                                    ,new SqlCeParameter("@Seller_Rate", StringConvert.str2double(dt.Rows[i]["Seller_Rate"].ToString()))
                                                    ,new SqlCeParameter("@Seller_RateFix", StringConvert.str2double(dt.Rows[i]["Seller_RateFix"].ToString()))
                                                    ,new SqlCeParameter("@Seller_RateFixType", StringConvert.str2double(dt.Rows[i]["Seller_RateFixType"].ToString()))
                                                    ,new SqlCeParameter("@shop_RateFix", StringConvert.str2double(dt.Rows[i]["shop_RateFix"].ToString()))
                                                    //录入现有的
                                                    ,new SqlCeParameter("@sellerLeijinA", sellerLeijinA)
                                                    ,new SqlCeParameter("@sellerLeijinB", sellerLeijinB)
                                                    ,new SqlCeParameter("@salerLeijinA1", salerLeijinA1)
                                                    ,new SqlCeParameter("@salerLeijinB1", salerLeijinB1)
                                                    ,new SqlCeParameter("@salerLeijinA2", salerLeijinA2)
                                                    ,new SqlCeParameter("@salerLeijinB2", salerLeijinB2)
                                                    ,new SqlCeParameter("@shopLeijinA", shopLeijinA)
                                                    ,new SqlCeParameter("@shopLeijinB", shopLeijinB)
                                                    ,new SqlCeParameter("@shopLeijinA1", shopLeijinA1)
                                                    ,new SqlCeParameter("@shopLeijinB1", shopLeijinB1)
                                                    ,new SqlCeParameter("@shopLeijinA2", shopLeijinA2)
                                                    ,new SqlCeParameter("@shopLeijinB2", shopLeijinB2)
                                                    ,new SqlCeParameter("@shop_Rate", shopRate)
                                                    ,new SqlCeParameter("@isSelfSale", isSelfSale)
                                                    };
                    // One statement is queued per row with no duplicate check, so repeated
                    // productid rows are all sent in input order.
                    sqlDB.AddSQL(sqlInsert, parameterIst);
                }
                string ErrInfo = "";
                // All queued statements run in one transaction; on failure the error text is
                // written to OutParameter.
                bool bRet = sqlDB.ExecSQLTran(ref ErrInfo);
                if (!bRet)
                    this.OutParameter = ErrInfo;


                return bRet;

            }
            catch (Exception e)
            {
                // Any exception, including a missing required column, returns false without
                // setting OutParameter.
                return false;
            }
        }

        /// <summary>
        /// Returns true only when the first maxtag, read without parameters, is strictly greater
        /// than the maxtag read for the given shop. A table that is null or has no rows counts as
        /// 0.
        /// </summary>
        public bool hasNewClass(string shopcode)
        {
            #region  //读取当前门店最后修改商品时间戳
            string errInfo = "";
            //查询客户端时间戳
            int maxtag_local = 0;
            string strQueryLocal = Belrinor.UrlModel.DbConstant.E4EOQIVSC85XQPW8JUU82ABJZD8;
            SqlDB sqlDBLocal = new SqlDB();
            // errInfo is shared by both queries and is never copied to OutParameter, so a query
            // problem is visible only as a null or empty table, which counts as 0.
            DataTable dtlocal = sqlDBLocal.ExecQuerySqlLocal(strQueryLocal, null, ref errInfo);
            if (dtlocal != null && dtlocal.Rows.Count > 0)
            {
                // Only the first row's maxtag is used, converted with str2int32.
                maxtag_local = StringConvert.str2int32(dtlocal.Rows[0]["maxtag"].ToString());
            }
            else
            {
                maxtag_local = 0;
            }

            //查询前台门店时间戳
            int maxtag_mysql = 0;
 
            // The same SqlDB instance and the same DataTable variable are reused; this second
            // query is scoped by @shopcode.
            strQueryLocal = Belrinor.UrlModel.DbConstant.E4EOQIVSC85XQPW8JUU82ABR4PQSSAEV6;
            SqlCeParameter[] par = { new SqlCeParameter("@shopcode", shopcode)
                                   };
            dtlocal = sqlDBLocal.ExecQuerySqlLocal(strQueryLocal, par, ref errInfo);
            if (dtlocal != null && dtlocal.Rows.Count > 0)
            {
                maxtag_mysql = StringConvert.str2int32(dtlocal.Rows[0]["maxtag"].ToString());
            }
            else
            {
                maxtag_mysql = 0;
            }
            #endregion

            // Example: local 120 and shop 118 return true; 120 and 120 return false; two empty
            // results give 0 and 0, which returns false.
            if (maxtag_mysql >= maxtag_local)
                return false;
            else
                return true;


        }
        #endregion

        #region 查询

        /// <summary>
        /// 查询标准提成
        /// </summary>
        /// <param name="shopcode">门店编码</param>
        /// <returns>是否成功</returns>
        public bool Get(string shopcode)
        {
            bool ret = false;
            string errInfo = "";
            // Unlike GetRange, which puts the shop code into the text, this passes it as the
            // @shopcode parameter.
            string strQuery = Belrinor.UrlModel.DbConstant.E4EOQIVSC85XQPLB597E2VA;
            SqlCeParameter[] parameter = { new SqlCeParameter("@shopcode", shopcode)
                                                };
            SqlDB sqlDB = new SqlDB();
            ret = sqlDB.ExecQuerySql(strQuery, parameter, ref errInfo, this.bXmlFormat, this.bWithSchema);
            this.OutParameter = errInfo;
            return ret;
        }


        /// <summary>
        /// 查询提成金额交易记录  
        /// </summary>
        /// <param name="shopcode">门店编码</param>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <returns>是否成功</returns>
        public bool GetTcMoney(string shopcode,string startTime,string endTime)
        {
            bool ret = false;
            string errInfo = "";
			
			string strQuery=Belrinor.UrlModel.DbConstant.E4EOQIVSC85XQPLR12ZA25TZB0;
            string strShopCode = "";
            // A non-empty shop code fills placeholder {0} with a shopcode=@shopcode condition; a
            // null or empty shop code fills it with empty text, so no shop condition is added.
            if (!string.IsNullOrEmpty(shopcode))
            {
                strShopCode = " and shopcode=@shopcode ";
            }
            else
            {
                strShopCode = "";
            }
            // The constant is used as a string.Format template, so any literal braces in it would
            // need to be doubled.
            strQuery = string.Format(strQuery, strShopCode);
        
            // All three parameters are always supplied, even when the shop condition is absent;
            // startTime and endTime are passed as strings, not DateTime values.
            SqlCeParameter[] parameter = { new SqlCeParameter("@shopcode", shopcode)
                                                ,new SqlCeParameter("@startTime", startTime)
                                                ,new SqlCeParameter("@endTime", endTime)
                                                };

            SqlDB sqlDB = new SqlDB();
            ret = sqlDB.ExecQuerySql(strQuery, parameter, ref errInfo, this.bXmlFormat, this.bWithSchema);
            // OutParameter receives errInfo whether or not the query succeeded.
            this.OutParameter = errInfo;
            return ret;
        }

         /// <summary>
        /// 查询提成金额交易记录  
        /// </summary>
        /// <param name="shopcode">门店编码</param>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <returns>是否成功</returns>
        public bool GetTcMoneyNew(string shopcode, string startTime, string endTime)
        {
            bool ret = false;
            string errInfo = "";

            string strQuery = Belrinor.UrlModel.DbConstant.E4EOQIVSC85XQPLR12ZKXCBEWSL9EMH9L;
            string strShopCode = "";
            if (!string.IsNullOrEmpty(shopcode))
            {
                // Same pattern as GetTcMoney, but the condition is qualified with the alias g used
                // by this query constant.
                strShopCode = " and g.shopcode=@shopcode ";
            }
            else
            {
                strShopCode = "";
            }
            strQuery = string.Format(strQuery, strShopCode);

            SqlCeParameter[] parameter = { new SqlCeParameter("@shopcode", shopcode)
                                                ,new SqlCeParameter("@startTime", startTime)
                                                ,new SqlCeParameter("@endTime", endTime)
                                                };

            SqlDB sqlDB = new SqlDB();
            ret = sqlDB.ExecQuerySql(strQuery, parameter, ref errInfo, this.bXmlFormat, this.bWithSchema);
            // As in GetTcMoney, OutParameter is overwritten on every call.
            this.OutParameter = errInfo;
            return ret;
        }
        #endregion

    }
}
