/*
 * Reads and writes factory records in a local SQL Server Compact database through the SqlDB
 * helper, with single lookups on the ToubleRecord, BrandInfo and Basedic tables as well. Query
 * methods build SQL text, bind SqlCeParameter values and pass them to SqlDB together with the
 * inherited bXmlFormat and bWithSchema flags. Most methods copy SqlDB's error text into the
 * inherited OutParameter, which callers read after the call alongside the bool result. Delete,
 * Update and Add open their own connection, set SqlDB.SqlStr before executing, and close the
 * connection in a finally block. When at least one row changes, they send the same three UI
 * messages through CommonTool.UiSend. Update and Add take one '|' separated string whose field
 * positions map to columns.
 */
using System;
using Utility;
using Database;
using System.Data;
using System.Data.SqlServerCe;

namespace LogicLayer
{
    /// <summary>
    /// OutParameter, bXmlFormat and bWithSchema are not declared here, so they come from
    /// BussLogicBase. Each method returns a success flag, and most leave their detail text in
    /// OutParameter.
    /// </summary>
    public class FactoryInfo : BussLogicBase
    {
        /// <summary>
        /// 用户编号
        /// </summary>
        private string mUserCode;
        /// <summary>
        /// Plain wrapper over mUserCode; no method in this class reads it.
        /// </summary>
        public string UserCode
        {
            get { return mUserCode; }
            set { mUserCode = value; }
        }


        /// <summary>
        /// Answers through OutParameter rather than the return value: "true" when ToubleRecord has
        /// at least one row with this factory code, and "false" otherwise, including when the query
        /// yields null. The bool result is true in every case.
        /// </summary>
        public bool IsUsed( string factorycode)
        {
            string strErr = "";
            string strSql = string.Format(@"SELECT FactoryCode FROM ToubleRecord WHERE FactoryCode=@FactoryCode ");
            SqlCeParameter[] pars = new SqlCeParameter[]
            {
                new SqlCeParameter("@FactoryCode", factorycode)
            };
            SqlDB myDB = new SqlDB();  
            // Unlike the other queries, this one calls ExecQuerySqlLocal, which returns a
            // DataTable that is inspected right here.
            DataTable dt = myDB.ExecQuerySqlLocal(strSql, pars, ref strErr);
            if (dt != null && dt.Rows.Count > 0)
            {
                OutParameter = "true";
            }
            else
            {
                OutParameter = "false";
            }
            return true;
        }





        /// <summary>
        /// 获取生产企业信息
        /// </summary>
        /// <param name="strFactoryCode"></param>
        /// <param name="strFactoryName"></param>
        /// <returns></returns>
        public bool Get(string strFactoryCode, string strFactoryName)
        {
            bool ret = false;           
               
            try
            {
                bool flag = false;
                string strErr = "";
                // The array has two slots, filled in the order the filters apply. With only a
                // name, @FactoryName goes in slot 0 and slot 1 stays null; with neither filter,
                // both slots stay null.
                SqlCeParameter[] pars = new SqlCeParameter[2];     
                // WHERE 1=1 lets each optional condition be appended the same way, with a leading
                // And.
                string strsql = @"SELECT FactoryCode,FactoryName,PYM,Province,City,Address,Tel,Grade,ProTel,Product,
                                         Quota,State,CustomType,CON,TTL
                                 FROM FactoryInfo WHERE 1=1";
                // An empty code means no code filter. A null argument throws on Length, is caught
                // below, and gives false.
                if (strFactoryCode.Length > 0)
                {
                    flag = true;     
                    strsql += " And FactoryCode=@FactoryCode";
                    pars[0] = new SqlCeParameter("@FactoryCode", strFactoryCode);
                }
                if (strFactoryName.Length > 0)
                {
                    // Matches the text anywhere inside FactoryName, or its lower-cased form
                    // anywhere inside PYM, so the same parameter is referenced twice. For example,
                    // "Abc" tests FactoryName LIKE '%Abc%' and PYM LIKE '%abc%'.
                    string strHelp = " And (FactoryName LIKE '%' + @FactoryName + '%' OR (PYM LIKE '%' + LOWER(@FactoryName) + '%'))";
                    // flag tells whether slot 0 already holds the code parameter, which decides
                    // whether the name parameter goes into slot 1 or slot 0.
                    if (flag)
                    {                        
                        strsql += strHelp;
                        pars[1] = new SqlCeParameter("@FactoryName", strFactoryName);
                    }
                    else
                    {
                        strsql += strHelp;
                        pars[0] = new SqlCeParameter("@FactoryName", strFactoryName);
                        flag = true;     
                    }
                }                
                SqlDB myDB = new SqlDB();
                // The method's result is the bool from ExecQuerySql, with that call's error text
                // copied into OutParameter.
                ret = myDB.ExecQuerySql(strsql, pars, ref strErr, bXmlFormat, bWithSchema);
                OutParameter = strErr;
                return ret;
            }
            catch (Exception e)
            {
                // Failures are only written to the console; OutParameter keeps whatever value it
                // held before the call.
                Console.WriteLine("Query factroyinfo failed!" + e.Message);
                
                return false;
            }
        }
        /// <summary>
        /// 按类型获取生产企业信息
        /// </summary>
        /// <param name="customtype"></param>
        /// <returns></returns>
        public bool GetByType(int customtype)
        {
            bool ret = false;
            string strErr = "";
            // Lists factories whose CustomType equals the given integer, using the same column
            // list as Get(code, name).
            string strsql = @"SELECT FactoryCode,FactoryName,PYM,Province,City,Address,Tel,Grade,ProTel,Product,
                                     Quota,State,CustomType,CON,TTL
                              FROM FactoryInfo WHERE CustomType=@CustomType"; ;
            SqlDB myDB = new SqlDB();
            SqlCeParameter[] pars = new SqlCeParameter[]
            {
                     new SqlCeParameter("@CustomType", customtype)
            };

            ret = myDB.ExecQuerySql(strsql, pars, ref strErr, bXmlFormat, bWithSchema);
            OutParameter = strErr;

            return ret;
        }
        /// <summary>
        ///获取委托企业机构信息
        /// </summary>
        /// <returns></returns>
        public bool GetCustomers()
        {
            bool ret = false;
            string strErr = "";
            // Reads rows from Basedic rather than FactoryInfo, filtered by a fixed mCustomType
            // literal and sorted by mCustomCode. No values are bound, so null is passed as the
            // parameter array.
            string strsql = @"SELECT mCustomCode,mCustomName,mPYM,mCustomAlias,mAddress,mCity,mProvince,mTel,mFax,
                                     mContact,mPhone,mPostalcode,mSortcode,mBankName,mBankAccount,mTax,mEmail,mCreateDate
                                     FROM Basedic WHERE mCustomType='委托企业'ORDER BY mCustomCode";
            SqlDB myDB = new SqlDB();

            ret = myDB.ExecQuerySql(strsql, null, ref strErr, bXmlFormat, bWithSchema);
            OutParameter = strErr;
            return ret;
        }
        /// <summary>
        ///获取跟某厂家有关联的品牌
        /// </summary>
        /// <param name="factorycode"></param>
        /// <returns></returns>
        public bool GetBrandByfactory(string factorycode)
        {
            bool ret = false;
            string strErr = "";
            // Returns brands tied to this factory code plus brands whose factorycode is empty or
            // NULL. For code F01, rows with F01, '' or NULL all come back, so unassigned brands
            // appear for every factory.
            string strsql = @"SELECT factorycode,brandname,BrandEngName FROM BrandInfo WHERE factorycode=@factorycode OR factorycode='' OR factorycode IS NULL";
            SqlDB myDB = new SqlDB();
            SqlCeParameter[] pars = new SqlCeParameter[]
            {
                      new SqlCeParameter("@factorycode", factorycode)
            };
            ret = myDB.ExecQuerySql(strsql, pars, ref strErr, bXmlFormat, bWithSchema);
            OutParameter = strErr;

            return ret;
        }
        /// <summary>
        /// Lists every FactoryInfo row sorted by factoryname, with the same column list as
        /// Get(queryinfo), which includes the columns Update and Add write.
        /// </summary>
        public bool Get()
        {
            bool ret = false;
            string strErr = "";
            string strsql =   @"SELECT factorycode, factoryname, PYM,ProvinceList, City, Address, Telphone, Grade,PersonInCharge, PhoneInCharge,
                                customtype, Rate, state,Northest,Center,South,TTL,FoundationDate,TradeMark,LegalPerson,Capital,
                                      ValidPeopleNum,EconomicType,RegisterNum,RegisterAuth,Position,TechnicalLevel,QuantityCode,QuantityExpireDate,SanitationlicenceNumber,
                                     InternationalTradeStandard,FeatureCharacteristic,ProFeatureCharacteristics,Remark,GuaranteeRepair,MemberstateName,IsIDPortrait,WorkingHours,IntranetIP,FactoryArea
                                FROM FactoryInfo order by factoryname";
            SqlDB myDB = new SqlDB();
            ret = myDB.ExecQuerySql(strsql, null, ref strErr, bXmlFormat, bWithSchema);
            OutParameter = strErr;
           
            return ret;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="queryinfo"> strFactoryCode,strFactoryName,strPYM,strBank</param>
        /// <returns></returns>
        public bool Get(string queryinfo)
        {
            bool ret = false;
            bool flag = false;
            string strErr = "";
     
            string[] strArry;


            // ParseStringParam_sx splits the query string into items in the order code, name, PYM,
            // bank; items past the fourth are ignored.
            strArry = StringDealer.ParseStringParam_sx(queryinfo);

            // Fewer than four items returns false with "error" in OutParameter, before any
            // database work.
            if (strArry.Length < 4)
            {
                OutParameter = "error";
                return false;
            }
            string strFactoryCode = strArry[0];
            string strFactoryName= strArry[1];
            string strPYM = strArry[2];
            string strBank = strArry[3];

            string sql = @"SELECT factorycode, factoryname, PYM,ProvinceList, City, Address, Telphone, Grade,PersonInCharge, PhoneInCharge,
                                customtype, Rate, state,Northest,Center,South,TTL,FoundationDate,TradeMark,LegalPerson,Capital,
                                ValidPeopleNum,EconomicType,RegisterNum,RegisterAuth,Position,TechnicalLevel,QuantityCode,QuantityExpireDate,SanitationlicenceNumber,
                                InternationalTradeStandard,FeatureCharacteristic,ProFeatureCharacteristics,Remark,GuaranteeRepair,MemberstateName,IsIDPortrait,WorkingHours,IntranetIP,FactoryArea
                         FROM FactoryInfo WHERE";

            // i counts filled slots, so parameters are packed at the front in the order the
            // conditions are added, and unused trailing slots stay null. Example: name and bank
            // only give pars[0]=@factoryname, pars[1]=@Remark and "WHERE factoryname=@factoryname
            // AND Remark=@Remark".
            SqlCeParameter[] pars = new SqlCeParameter[4];
            int i = 0;

            // Every filter here is an exact match. flag records whether the WHERE clause already
            // has a condition, so the next one needs a leading AND.
            if (strFactoryCode.Length > 0)
            {
                flag = true;
                sql = sql + " factorycode=@factorycode";
                pars[i++] = new SqlCeParameter("@factorycode", strFactoryCode);
            }
            if (strFactoryName.Length > 0)
            {
                if (flag)
                {
                    sql = sql + " AND factoryname=@factoryname";
                }
                else
                {
                    flag = true;
                    sql = sql + " factoryname=@factoryname";
                }
                pars[i++] = new SqlCeParameter("@factoryname", strFactoryName);
            }
            if (strPYM.Length > 0)
            {
                if (flag)
                {
                    sql = sql + " AND PYM=@PYM";
                    pars[i++] = new SqlCeParameter("@PYM", strPYM);
                }
                else
                {
                    flag = true;
                    sql = sql + " PYM=@PYM";
                    pars[i++] = new SqlCeParameter("@PYM", strPYM);
                }
            }
            // The fourth item is matched against the Remark column.
            if (strBank.Length > 0)
            {
                if (flag)
                {
                    sql = sql + " AND Remark=@Remark";
                    pars[i++] = new SqlCeParameter("@Remark", strBank);
                }
                else
                {
                    flag = true;
                    sql = sql + " Remark=@Remark";
                    pars[i++] = new SqlCeParameter("@Remark", strBank);
                }
            }
            // With all four items empty every record is listed.
            if (!flag)
            {
                sql = sql + " 1=1";
            }

            SqlDB myDB = new SqlDB();
            ret = myDB.ExecQuerySql(sql, pars, ref strErr, bXmlFormat, bWithSchema);
            OutParameter = strErr;
            return ret;

        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="strFactoryCode"></param>
        /// <returns></returns>
        public bool Delete(string strFactoryCode)
        {
            bool ret = false;
            // Declared outside the try so that finally can close it; it stays null only if the
            // constructor throws.
            SqlDB myDB = null;
            try
            {
                myDB = new SqlDB();
                string strErr = "";
                // Unlike the query methods, the connection is opened explicitly here. On failure
                // the method returns false without setting OutParameter, and finally still runs
                // CloseDB.
                if (!myDB.OpenDB(ref strErr))
                {
                    Console.WriteLine("连接数据库失败");
                    return false;
                }

                string strsql = @"DELETE FROM  FactoryInfo WHERE factorycode=@factorycode";
                // ExecNonQuerySql takes only the parameters, so the statement must be placed in
                // SqlStr before that call.
                myDB.SqlStr = strsql;
                Console.WriteLine("执行删除厂家数据SQL：" + strsql);

                SqlCeParameter[] paras = new SqlCeParameter[]
                {
                    new SqlCeParameter("@factorycode", strFactoryCode)
 
                };

                // The result is compared as an affected-row count. Zero, for example no row with
                // this code, returns false and sends no UI messages.
                int pri_id = myDB.ExecNonQuerySql(paras, ref strErr);
                if (pri_id >= 1)
                {
                    // These three UI messages go out only after a change succeeds, in this fixed
                    // order, and Update and Add send the same sequence.
                    CommonTool.UiSend("RefreshPage");
                    CommonTool.UiSend("SelectForceCurrentOneNode");
                    CommonTool.UiSend("assignTreeNodeById2");
                    ret = true;
                }
            }
            catch (Exception e)
            {
                // Exception details go only to the console; OutParameter is not set on this path.
                Console.WriteLine("Delete factoryinfo failed!" + e.ToString());
                ret = false;
            }
            finally
            {
                if (myDB != null)
                {
                    myDB.CloseDB();
                }
            }

            return ret;

        }

        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="strFactoryCode"></param>
        /// <param name="strFactoryInfo"></param>
        /// <returns></returns>
        public bool Update(string strFactoryCode, string strFactoryInfo)
        {
            bool ret = false;
            string strErr="";
            char[] tag1 = new char[] { '|' };
            // Field layout by position: 0 Grade, 1 ProvinceList, 2 City, 3 Address, 4 Telphone, 5
            // Rate, 6 PersonInCharge, 7 PhoneInCharge, 8 PYM, 9 state, 10 Northest, 11 Center, 12
            // Remark, 13 TTL, 14 factoryname, 15 customtype, and an optional 16 MemberstateName.
            // The factory code comes as a separate argument.
            string[] fields = StringDealer.ParseStringParam(strFactoryInfo, tag1);
            // At least 16 fields are required. A null or short parse puts the raw input into
            // OutParameter and returns before any connection is opened.
            if (fields == null || fields.Length < 16)
            {
                OutParameter = "Input parameter is error!" + strFactoryInfo;
                
                return false;
            }

            SqlDB myDB = null;
            try
            {
                myDB = new SqlDB();
                if (!myDB.OpenDB(ref strErr))
                {
                    Console.WriteLine("连接数据库失败");
                    return false;
                }

                string strsql = @"UPDATE FactoryInfo SET factoryname=@factoryname,PYM=@PYM,ProvinceList=@ProvinceList,City=@City,Address=@Address,Telphone=@Telphone, 
                                                          Grade=@Grade,PersonInCharge=@PersonInCharge,PhoneInCharge=@PhoneInCharge, 
                                                          customtype=@customtype,Rate=@Rate, state=@state,Northest=@Northest,Center=@Center,TTL=@TTL,
                                                          Remark=@Remark,MemberstateName=@MemberstateName
                                                        WHERE factorycode=@factorycode";

                myDB.SqlStr = strsql;
                double rate = 0d;
                if (fields[5] == null || fields[5] == "")
                {
                    rate = 0d;
                }
                else
                {
                    rate = Convert.ToDouble(fields[5]);
                }
                int co = 0;
                string ttl = "中国";
                // The length check above guarantees this branch, so field 15 is always passed
                // through str2int8.
                if (fields.Length >= 16)
                {
                    co = StringConvert.str2int8(fields[15]);

                }

                // A seventeenth field replaces the default MemberstateName; with exactly 16 fields
                // the literal above is stored.
                if (fields.Length >= 17)
                {
                    ttl = fields[16];
                }
               

                string strpym = "";
                string chinese = fields[14];
                strpym = StringConvert.GetTextpym(chinese);
                // The array order does not follow the SQL text; each value is matched to its
                // placeholder by parameter name.
                SqlCeParameter[] paras = new SqlCeParameter[]
                {
                         new SqlCeParameter("@Grade", fields[0]),
                         new SqlCeParameter("@ProvinceList", fields[1]),
                         new SqlCeParameter("@City", fields[2]),                             
                         new SqlCeParameter("@Address", fields[3]),
                         new SqlCeParameter("@Telphone", fields[4]),
                         new SqlCeParameter("@Rate", rate), 
                         new SqlCeParameter("@PersonInCharge", fields[6]), 
                         new SqlCeParameter("@PhoneInCharge", fields[7]), 
                         new SqlCeParameter("@PYM", fields[8]),   
                         new SqlCeParameter("@state", fields[9]),
                         new SqlCeParameter("@Northest", fields[10]),
                         new SqlCeParameter("@Center", fields[11]),
                         new SqlCeParameter("@Remark", fields[12]),
                         new SqlCeParameter("@TTL", fields[13]),
                         new SqlCeParameter("@factoryname", fields[14]),
                         new SqlCeParameter("@factorycode", strFactoryCode),
                         new SqlCeParameter("@CustomType", co),
                         new SqlCeParameter("@MemberstateName", ttl),
                         new SqlCeParameter("@istradelist", strpym)

                };
                // Zero affected rows, for example no row with this factory code, copies SqlDB's
                // error text into OutParameter and returns false.
                if (myDB.ExecNonQuerySql(paras, ref strErr) >= 1)
                {
                    CommonTool.UiSend("RefreshPage");
                    CommonTool.UiSend("SelectForceCurrentOneNode");
                    CommonTool.UiSend("assignTreeNodeById2");
                    ret = true;
                }
                else
                {
                    OutParameter = strErr;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Update factoryinfo failed!" + e.Message);
                // Unlike Delete, an exception here is also reported to the caller through
                // OutParameter.
                OutParameter = e.Message;
                ret = false;
            }
            finally
            {
                // finally runs on every path after the SqlDB is created, including the early
                // return when OpenDB fails.
                if (myDB != null)
                {
                    myDB.CloseDB();
                }
            }

            return ret;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="strFactoryInfo">以'|'分隔的厂家信息字段</param>
        /// <returns></returns>
        public bool Add( string strFactoryInfo)
        {
            bool ret = false;
            string strErr = "";

            char[] tag1 = new char[] { '|' };
            // Field layout: 0 factorycode, 1 factoryname, 2 Grade, 3 ProvinceList, 4 City, 5
            // Address, 6 Telphone, 7 Rate, 8 PersonInCharge, 9 PhoneInCharge, 10 PYM, 11 state, 12
            // Northest, 13 Center, 14 Remark, 15 TTL, optional 16 customtype and optional 17
            // MemberstateName. This order differs from Update's, where the code is a separate
            // argument.
            string[] fields = StringDealer.ParseStringParam(strFactoryInfo, tag1);
            // Only 16 fields are required. Exactly 16 give customtype 0 and the default
            // MemberstateName; 17 add customtype from str2int8(fields[16]); 18 set both values.
            if (fields == null || fields.Length < 16)
            {
                OutParameter = "Input parameter is error!" + strFactoryInfo;
                return false;
            }

            SqlDB myDB = null;
            try
            {
                myDB = new SqlDB();
                if (!myDB.OpenDB(ref strErr))
                {
                    Console.WriteLine("连接数据库失败");
                    return false;
                }

                string strsql = @"INSERT  FactoryInfo(factorycode,factoryname, PYM,ProvinceList, City, Address, Telphone, Grade,PersonInCharge, PhoneInCharge,
                                customtype, Rate, state,Northest,Center,TTL,Remark,MemberstateName)
                        VALUES(@factorycode,@factoryname, @PYM,@ProvinceList, @City, @Address, @Telphone, @Grade,@PersonInCharge, @PhoneInCharge,
                                @customtype, @Rate, @state,@Northest,@Center,@TTL,@Remark,@MemberstateName)";

                myDB.SqlStr = strsql;

                double dQuota;
                // Rate comes from field 7. An empty value becomes 0, and unparsable text throws
                // into the catch, which puts the message in OutParameter.
                if (fields[7] == null || fields[7] == "")
                {
                    dQuota = 0d;
                }
                else
                {
                    dQuota = Convert.ToDouble(fields[7]);
                }
                
                int co = 0;
                string ttl = "中国";
                if (fields.Length >= 17)
                {
                    co = StringConvert.str2int8(fields[16]);

                }
                
                if (fields.Length >= 18)
                {
                    ttl = fields[17];
                }

                

                string strpym = "";
                string chinese = fields[1];
                strpym = StringConvert.GetTextpym(chinese);

                SqlCeParameter[] paras = new SqlCeParameter[]
                {
                         new SqlCeParameter("@factorycode", fields[0]),
                         new SqlCeParameter("@factoryname", fields[1]),
                         new SqlCeParameter("@Grade", fields[2]),
                         new SqlCeParameter("@ProvinceList", fields[3]),                             
                         new SqlCeParameter("@City", fields[4]),
                         new SqlCeParameter("@Address", fields[5]),
                         new SqlCeParameter("@Telphone", fields[6]),
                         new SqlCeParameter("@Rate", dQuota),
                         new SqlCeParameter("@PersonInCharge", fields[8]), 
                         new SqlCeParameter("@PhoneInCharge", fields[9]), 
                         new SqlCeParameter("@PYM", fields[10]),   
                         new SqlCeParameter("@state", fields[11]),
                         new SqlCeParameter("@Northest", fields[12]),
                         new SqlCeParameter("@Center", fields[13]),
                         new SqlCeParameter("@Remark", fields[14]),
                         new SqlCeParameter("@TTL", fields[15]),
                         new SqlCeParameter("@CustomType", co),
                         new SqlCeParameter("@MemberstateName", ttl),
                         new SqlCeParameter("@istradelist", strpym)
                };

                // Success means at least one inserted row, which triggers the same UI messages as
                // Update and Delete. Otherwise SqlDB's error text is returned in OutParameter.
                if (myDB.ExecNonQuerySql(paras, ref strErr) >= 1)
                {
                    CommonTool.UiSend("RefreshPage");
                    CommonTool.UiSend("SelectForceCurrentOneNode");
                    CommonTool.UiSend("assignTreeNodeById2");
                    ret = true;
                }
                else
                {
                    OutParameter = strErr;
                }
            }
            catch (Exception e)
            {
                // Exceptions are written to the console and also handed to the caller through
                // OutParameter, with false as the result.
                Console.WriteLine("Add factoryinfo failed!" + e.Message);
                OutParameter = e.Message;
                ret = false;
            }
            finally
            {
                if (myDB != null)
                {
                    myDB.CloseDB();
                }
            }

            return ret;

        }

   


    }
}
