/*
 * Applies stock-out (估清) and system-parameter changes to a local SQL Server CE database, and runs
 * a few standalone queries and updates. Set splits its request string into fields and stores them
 * on the instance. It then picks one Prc_ method by the processing type; that method queues SQL on
 * the shared sqlDB field. Set runs the whole queue with ExecSQLTran and, only on success, tells
 * the UI to reload the stock-out product list. The other public methods each create their own
 * SqlDB and report results or SQL errors through OutParameter.
 */
using System;
using System.Linq;
using System.Data.SqlServerCe;
using System.Data;
using Database;
using Utility;
using SystemConfignamespace;

namespace LogicLayer
{
    /// <summary>
    /// The fields below are filled by Set or amost and read by the private Prc_ methods, so a Prc_
    /// method is only meaningful after Set has parsed a request.
    /// </summary>
    public class SetError : BussLogicBase
    {
        /// <summary>
        /// Used as the key value in tErrorDescription, matched against both its Oid and its
        /// ProductOid columns.
        /// </summary>
        private string   strProductOid;    //菜品Oid
        /// <summary>
        /// Stored in the tErrorDescription ServerOid column; Prc_LiveFishNoError also looks up rows
        /// by it.
        /// </summary>
        private string   strServerOid;     //服务器Oid
        private int      iDataKind;        //数据类型
        /// <summary>
        /// Not a quantity in every path: Prc_NoError and Prc_LiveFishWeigh write it as the
        /// 'Version' parameter, and Prc_LiveFishWeigh also uses it as a month count.
        /// </summary>
        private int      iNumber;          //数量
        /// <summary>
        /// Chooses which Prc_ method Set runs; only 0 to 7 queue anything.
        /// </summary>
        private int      iIsEnough;        //处理类型
        private string   str21oid;         //操作员oid
        /// <summary>
        /// Parsed from the request but never read by any method here.
        /// </summary>
        private string   strCodeName;      //商品名称
        private string   strErrorType;     //估清类型
        /// <summary>
        /// Parsed from the request but never read by any method here.
        /// </summary>
        private string   strBeginDate;     //起始日期
        private string   sBeginTime;       //起始时间
        /// <summary>
        /// Only read by Prc_LiveFishWeigh, as the date to which months are added.
        /// </summary>
        private string   strEndDate;       //截止日期
        /// <summary>
        /// Written to the 'DataKind2' parameter; in Prc_Error a value of 0 or less also clears
        /// sold-product state.
        /// </summary>
        private int      iDataKind2;
        /// <summary>
        /// Written to the 'RecordLocal' parameter by Prc_Error; parsed with str2int8 but held as an
        /// int.
        /// </summary>
        private int      iRecordLocal;
        /// <summary>
        /// Written unchanged as the 'LimitPiece' parameter value by Prc_Error.
        /// </summary>
        private string   strLimitPiece;
        /// <summary>
        /// Each Set call replaces this with a new SqlDB, so statements queued by an earlier Set are
        /// not carried into the next one.
        /// </summary>
        private SqlDB    sqlDB;            //数据连接对象，用于执行数据库操作
        
        public SetError()
            : base()
        {
        }
        /// <summary>
        /// The two flags go to the base class and are later passed to ExecQuerySql by amost and
        /// CheckMachineIsMatch to shape the XML they return.
        /// </summary>
        public SetError(string bXmlFormat, string bWithSchema)
            : base(bXmlFormat , bWithSchema )
        {
        }

        //估清
        public bool Set(string strRegInfo)
        {
            // Any exception raised here is caught and the method returns false, leaving
            // OutParameter as it was.
            try
            {
               // The request must split into at least 14 fields in a fixed order; extra fields
               // beyond index 13 are ignored.
               string[] info = StringDealer.ParseStringParam_sx(strRegInfo);

                // For example, a request that splits into 13 fields is rejected here and echoed
                // back in OutParameter, and nothing is queued or run.
                if (info == null || info.Length < 14)
                {
                    OutParameter = "输入参数有错：" + strRegInfo;
                    return false;
                }

                this.strProductOid  = info[0];
                this.strServerOid   = info[1];
                // The numeric fields go through StringConvert, so the range these values can take
                // depends on its handling of non-numeric text.
                this.iDataKind      = StringConvert.str2int32(info[2]);
                this.iNumber        = StringConvert.str2int32(info[3]);
                this.iIsEnough      = StringConvert.str2int32(info[4]);
                this.str21oid       = info[5];
                this.strCodeName    = info[6];
                this.strBeginDate   = info[7];
                this.sBeginTime     = info[8];
                this.strEndDate     = info[9];
                this.iDataKind2     = StringConvert.str2int32(info[10]);
                // Holds iRecordLocal, which Prc_Error writes to the 'RecordLocal' parameter.
                this.iRecordLocal   = StringConvert.str2int8(info[11]);
                this.strErrorType   = info[12];
                this.strLimitPiece  = info[13];

                // A fresh queue per request; the Prc_ methods below only add statements to it, and
                // nothing reaches the database until ExecSQLTran further down.
                this.sqlDB = new SqlDB();

                // Types 0 and 6 take the same path. Any value outside 0 to 7 matches no case, so
                // ExecSQLTran is called with nothing queued.
                switch (iIsEnough)
                {
                    // Full stock-out: resets the error table and rewrites several signed system
                    // parameters.
                    case 0:
                        Prc_Error();
                        break;
                    // Only rewrites the DataKind, DataKind2 and ErrorType parameters.
                    case 1:
                        Prc_KeepTime();
                        break;
                    // Cancels the stock-out: clears sold products and stores iNumber as the
                    // 'Version' parameter.
                    case 2:
                        Prc_NoError();
                        break;
                    // Live-fish stock-out: ensures the tErrorDescription rows exist, then points
                    // the product's row at strServerOid.
                    case 3:
                        Prc_LiveFishError();
                        break;
                    // Live-fish cancel: deletes the row matching both the product and server oids.
                    case 4:
                        Prc_LiveFishNoError();
                        break;
                    // Live-fish weighing: pushes the EndDate parameter forward by iNumber months
                    // and records the current ticks.
                    case 5:
                        Prc_LiveFishWeigh();
                        break;
                    // Type 6 repeats type 0, including its reset of tErrorDescription.
                    case 6:
                        Prc_Error();
                        break;
                    // Only rewrites the ErrorType parameter.
                    case 7:
                        Prc_ClearMultiMediaProd();
                        break;
                }

                // Receives the SQL error text when the queued statements fail, and is then handed
                // back to the caller through OutParameter.
                string strSQLLocalError = "";
                bool bResult = sqlDB.ExecSQLTran(ref strSQLLocalError);

                if (!bResult)
                {
                    OutParameter = strSQLLocalError;
                }
                else
                {
                    // The UI notification is built and sent only after the queued SQL succeeded,
                    // so the UI never reloads for a change that was not written.
                    Xml2Map xml = new Xml2Map();
                    xml.SetValue(ConstDefine.MethodName, ProcMethodManager.method_UiLoadErrorProduct);
                    CommonTool.UiSendData(xml.ToXml());
                }

                return bResult;

                }catch(Exception){}

                // Reached only when an exception was thrown above; the caller gets false with no
                // error text.
                return false;
        }

        /// <summary>
        /// Returns true when tErrorDescription already has a row whose Oid equals the argument.
        /// Prc_Error calls it with the product oid. It queries on its own SqlDB, so it sees the
        /// table as it is now, not as the queued statements will leave it.
        /// </summary>
        private bool IsExisitsServerOid(string strShopCode)
        {
            string strSQL = "select Oid from tErrorDescription where Oid = @Oid ";

            SqlCeParameter[] parms = new SqlCeParameter[] 
            {
                new SqlCeParameter("@Oid", strShopCode)
            };

            SqlDB sqlDB = new SqlDB();
            string strSqlError = "";

            DataTable dt = sqlDB.ExecQuerySqlLocal(strSQL, parms, ref strSqlError);

            // A null table and an empty result both count as not found.
            if (dt != null && dt.Rows.Count > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 更新版本信息
        /// </summary>
        /// <param name="sendshopcode"></param>
        /// <param name="companyname"></param>
        /// <returns></returns>
        public bool UpdateVersion(string sendshopcode, string companyname)
        {
            try
            {
                // Only a request carrying the configured manager shop code may reset the version.
                // Any other code returns false without touching the database or OutParameter.
                if (sendshopcode != SystemConfig.managershopcode)
                {
                    return false;
                }

                SqlDB sqlDB = new SqlDB();

                // Every signed sSystemParam row stores the value together with the sign from
                // MakeValueMd5 for that key and value. A value written without a matching sign may
                // not pass whatever check reads it back.
                string strSign = SystemConfigMd5.MakeValueMd5("Version", "0");
                string strSQLVersion = string.Format("UPDATE sSystemParam SET ParamValue = '0', ParamSign = '{0}' WHERE ParamKey = 'Version'", strSign);
                sqlDB.AddSQL(strSQLVersion, null);

                // Renames the company row whose CompanyType is '1'. A null name is stored as an
                // empty string.
                string strSQLCompany = "update sCompanyInfo set CompanyName = @CompanyName where CompanyType = '1' ";
                SqlCeParameter[] parms = new SqlCeParameter[] 
                {
                    new SqlCeParameter("@CompanyName", companyname ?? "")
                };
                sqlDB.AddSQL(strSQLCompany, parms);

                string strSQLError = "";
                // Both updates are queued on the same SqlDB and run by this one ExecSQLTran call.
                bool ret = sqlDB.ExecSQLTran(ref strSQLError);
                if (!ret)
                {
                    OutParameter = strSQLError;
                }
                return ret;
            }
            catch (Exception)
            {
            }
            return false;
        }

        #region 修改菜品为沽清

        /// <summary>
        /// 估清菜修改
        /// </summary>
        private void Prc_Error()
        {
            // Queued first, but the existence checks below run against the table right now, before
            // this DELETE has executed.
            string strSQLClear = "DELETE FROM tErrorDescription";
            sqlDB.AddSQL(strSQLClear, null);

            // The DataKind parameter and its sign are always written together, and the sign is
            // computed from the same iDataKind value.
            string strSQLKind = "UPDATE sSystemParam SET ParamValue = @DataKind, ParamSign = @Sign WHERE ParamKey = 'DataKind'";
            string strSign = SystemConfigMd5.MakeValueMd5("DataKind", iDataKind.ToString());
            SqlCeParameter[] parmsKind = new SqlCeParameter[] 
            {
                new SqlCeParameter("@DataKind", iDataKind),
                new SqlCeParameter("@Sign", strSign)
            };
            sqlDB.AddSQL(strSQLKind, parmsKind);

            // The error-table bookkeeping only happens when unittype is not "0"; otherwise the
            // table is just cleared and the parameters below are written.
            if (SystemConfig.unittype != "0")
            {
                // If the product already has a row, only its server oid and operator are changed;
                // otherwise new rows are inserted with this shop's code.
                if (IsExisitsServerOid(strProductOid))
                {
                    string strSQLUpdate = "UPDATE tErrorDescription SET ServerOid = @Oid, Operator = @Operator WHERE Oid = @ProductOid";
                    SqlCeParameter[] parmsUpdate = new SqlCeParameter[] 
                    {
                        new SqlCeParameter("@ProductOid", strProductOid),
                        new SqlCeParameter("@Oid", strServerOid),
                        new SqlCeParameter("@Operator", str21oid)
                    };
                    sqlDB.AddSQL(strSQLUpdate, parmsUpdate);
                }
                else
                {
                    // Unlike the cancel paths, which use "0000", this branch stamps the row with
                    // the configured shop code.
                    string strShopCode = SystemConfig.shopcode;
                    string strSQLInsert = "INSERT INTO tErrorDescription(Oid,ServerOid,Operator,ShopCode) VALUES(@ProductOid,@Oid,@Operator,@ShopCode)";
                    SqlCeParameter[] parmsInsert = new SqlCeParameter[] 
                    {
                        new SqlCeParameter("@ProductOid", strProductOid),
                        new SqlCeParameter("@Oid", strServerOid),
                        new SqlCeParameter("@Operator", str21oid),
                        new SqlCeParameter("@ShopCode", strShopCode)
                    };
                    sqlDB.AddSQL(strSQLInsert, parmsInsert);

                    string strSQLError = "";
                    SqlCeParameter[] parmsExist = new SqlCeParameter[] 
                    {
                        new SqlCeParameter("@ProductOid", strProductOid)
                    };
                    // A second row keyed by ProductOid records which machine IP last touched the
                    // product. An existing row is refreshed, and a missing one is inserted.
                    if (CommonTool.IsExistRecord("select ProductOid from tErrorDescription where ProductOid = @ProductOid", parmsExist))
                    {
                        strSQLError = "UPDATE tErrorDescription SET ShopCode = @ShopCode, UpdateTime = GETDATE(), UpdateLocalIp = @ClientIp WHERE ProductOid = @ProductOid";
                    }
                    else
                    {
                        strSQLError = "INSERT INTO tErrorDescription(ProductOid,ShopCode,UpdateTime,UpdateLocalIp) VALUES(@ProductOid,@ShopCode,GETDATE(),@ClientIp)";
                    }
                    SqlCeParameter[] parms2 = new SqlCeParameter[] 
                    {
                        new SqlCeParameter("@ShopCode", strShopCode),
                        new SqlCeParameter("@ProductOid", strProductOid),
                        new SqlCeParameter("@ClientIp", Utility.NetInfo.GetLocalIPV4())
                    };
                    sqlDB.AddSQL(strSQLError, parms2);
                }
            }

            // Every full stock-out forces the 'Version' parameter back to '0' and 'Register' to
            // '1', each with its matching sign.
            strSign = SystemConfigMd5.MakeValueMd5("Version", "0");
            string strSQLVersion = string.Format("UPDATE sSystemParam SET ParamValue = '0', ParamSign = '{0}' WHERE ParamKey = 'Version'", strSign);
            sqlDB.AddSQL(strSQLVersion, null);

            // Same pattern as Version: the literal value and the sign computed for that literal
            // must agree.
            strSign = SystemConfigMd5.MakeValueMd5("Register", "1");
            string strSQLRegister = string.Format("UPDATE sSystemParam SET ParamValue = '1', ParamSign = '{0}' WHERE ParamKey = 'Register'", strSign);
            sqlDB.AddSQL(strSQLRegister, null);

            // BeginTime is written without a sign, and a null value is stored as an empty string.
            string strSQLBeginTime = "UPDATE sSystemParam SET ParamValue = @BeginTime WHERE ParamKey = 'BeginTime'";
            SqlCeParameter[] parmsBeginTime = new SqlCeParameter[] 
            {
                new SqlCeParameter("@BeginTime", sBeginTime ?? "")
            };
            sqlDB.AddSQL(strSQLBeginTime, parmsBeginTime);

            string strSQLKind2 = "UPDATE sSystemParam SET ParamValue = @DataKind2, ParamSign = @Sign WHERE ParamKey = 'DataKind2'";
            strSign = SystemConfigMd5.MakeValueMd5("DataKind2", iDataKind2.ToString());
            SqlCeParameter[] parmsKind2 = new SqlCeParameter[] 
            {
                new SqlCeParameter("@DataKind2", iDataKind2),
                new SqlCeParameter("@Sign", strSign)
            };
            sqlDB.AddSQL(strSQLKind2, parmsKind2);

            // A DataKind2 of 0 or below also wipes the BasmMeansState column on every product and
            // empties tSoldProducts. For example, DataKind2 = 0 clears them, while DataKind2 = 1
            // leaves them untouched.
            if (iDataKind2 <= 0)
            {
                string strSQLState = "UPDATE tproductsinfo SET BasmMeansState = ''";
                sqlDB.AddSQL(strSQLState, null);
                string strSQLSold = "DELETE FROM tSoldProducts";
                sqlDB.AddSQL(strSQLSold, null);
            }

            // RecordLocal is signed using its string form, so the sign matches the integer value
            // written to the row.
            string strSQLRecord = "UPDATE sSystemParam SET ParamValue = @RecordLocal, ParamSign = @Sign WHERE ParamKey = 'RecordLocal'";
            strSign = SystemConfigMd5.MakeValueMd5("RecordLocal", iRecordLocal.ToString());
            SqlCeParameter[] parmsRecord = new SqlCeParameter[] 
            {
                new SqlCeParameter("@RecordLocal", iRecordLocal),
                new SqlCeParameter("@Sign", strSign)
            };
            sqlDB.AddSQL(strSQLRecord, parmsRecord);

            // ErrorType and LimitPiece are written exactly as received; a null value is passed
            // straight into both the parameter and its sign.
            string strSQLType = "UPDATE sSystemParam SET ParamValue = @ErrorType, ParamSign = @Sign WHERE ParamKey = 'ErrorType'";
            strSign = SystemConfigMd5.MakeValueMd5("ErrorType", strErrorType);
            SqlCeParameter[] parmsType = new SqlCeParameter[] 
            {
                new SqlCeParameter("@ErrorType", strErrorType),
                new SqlCeParameter("@Sign", strSign)
            };
            sqlDB.AddSQL(strSQLType, parmsType);

            string strSQLLimit = "UPDATE sSystemParam SET ParamValue = @LimitPiece, ParamSign = @Sign WHERE ParamKey = 'LimitPiece'";
            strSign = SystemConfigMd5.MakeValueMd5("LimitPiece", strLimitPiece);
            SqlCeParameter[] parmsLimit = new SqlCeParameter[] 
            {
                new SqlCeParameter("@LimitPiece", strLimitPiece),
                new SqlCeParameter("@Sign", strSign)
            };
            sqlDB.AddSQL(strSQLLimit, parmsLimit);
        }

        #endregion

        #region 估清持续时间

        /// <summary>
        /// 估清持续时间
        /// </summary>
        private void Prc_KeepTime()
        {
            // Writes the same three signed parameters that Prc_Error writes, but does not touch
            // tErrorDescription or any other table.
            string strSQLKind = "UPDATE sSystemParam SET ParamValue = @DataKind, ParamSign = @Sign WHERE ParamKey = 'DataKind'";
            string strSign = SystemConfigMd5.MakeValueMd5("DataKind", iDataKind.ToString());
            SqlCeParameter[] parmsKind = new SqlCeParameter[] 
            {
                new SqlCeParameter("@DataKind", iDataKind),
                new SqlCeParameter("@Sign", strSign)
            };
            sqlDB.AddSQL(strSQLKind, parmsKind);

            string strSQLKind2 = "UPDATE sSystemParam SET ParamValue = @DataKind2, ParamSign = @Sign WHERE ParamKey = 'DataKind2'";
            strSign = SystemConfigMd5.MakeValueMd5("DataKind2", iDataKind2.ToString());
            SqlCeParameter[] parmsKind2 = new SqlCeParameter[] 
            {
                new SqlCeParameter("@DataKind2", iDataKind2),
                new SqlCeParameter("@Sign", strSign)
            };
            sqlDB.AddSQL(strSQLKind2, parmsKind2);

            string strSQLType = "UPDATE sSystemParam SET ParamValue = @ErrorType, ParamSign = @Sign WHERE ParamKey = 'ErrorType'";
            strSign = SystemConfigMd5.MakeValueMd5("ErrorType", strErrorType);
            SqlCeParameter[] parmsType = new SqlCeParameter[] 
            {
                new SqlCeParameter("@ErrorType", strErrorType),
                new SqlCeParameter("@Sign", strSign)
            };
            sqlDB.AddSQL(strSQLType, parmsType);
        }

        #endregion

        #region 取消估清

        /// <summary>
        /// 取消估清
        /// </summary>
        private void Prc_NoError()
        {
            // Cancelling a stock-out starts by emptying tSoldProducts in full, not only the rows
            // for strProductOid.
            string strSQLClear = "DELETE FROM tSoldProducts";
            sqlDB.AddSQL(strSQLClear, null);

            string strSQLKind = "UPDATE sSystemParam SET ParamValue = @DataKind, ParamSign = @Sign WHERE ParamKey = 'DataKind'";
            string strSign = SystemConfigMd5.MakeValueMd5("DataKind", iDataKind.ToString());
            SqlCeParameter[] parmsKind = new SqlCeParameter[] 
            {
                new SqlCeParameter("@DataKind", iDataKind),
                new SqlCeParameter("@Sign", strSign)
            };
            sqlDB.AddSQL(strSQLKind, parmsKind);

            string strSQLBeginTime = "UPDATE sSystemParam SET ParamValue = @BeginTime WHERE ParamKey = 'BeginTime'";
            // This also overwrites the sBeginTime field, so any later reader of it on this
            // instance sees "0" rather than the requested value.
            sBeginTime = "0";
            SqlCeParameter[] parmsBeginTime = new SqlCeParameter[] 
            {
                new SqlCeParameter("@BeginTime", sBeginTime)
            };
            sqlDB.AddSQL(strSQLBeginTime, parmsBeginTime);

            // The 'Version' parameter takes iNumber here. For example, iNumber = 3 writes '3' with
            // the sign computed for 'Version' and "3".
            strSign = SystemConfigMd5.MakeValueMd5("Version", iNumber.ToString());
            string strSQLNumber = "UPDATE sSystemParam SET ParamValue = @Number, ParamSign = @Sign WHERE ParamKey = 'Version'";
            SqlCeParameter[] parmsNumber = new SqlCeParameter[] 
            {
                new SqlCeParameter("@Number", iNumber),
                new SqlCeParameter("@Sign", strSign)
            };
            sqlDB.AddSQL(strSQLNumber, parmsNumber);

            string strSQLKind2 = "UPDATE sSystemParam SET ParamValue = @DataKind2, ParamSign = @Sign WHERE ParamKey = 'DataKind2'";
            strSign = SystemConfigMd5.MakeValueMd5("DataKind2", iDataKind2.ToString());
            SqlCeParameter[] parmsKind2 = new SqlCeParameter[] 
            {
                new SqlCeParameter("@DataKind2", iDataKind2),
                new SqlCeParameter("@Sign", strSign)
            };
            sqlDB.AddSQL(strSQLKind2, parmsKind2);

            // The Register parameter is only created when missing, with value '0' and no sign; an
            // existing Register row is left as it is.
            if (!CommonTool.IsExistRecord("select ParamKey from sSystemParam where ParamKey = 'Register'", null))
            {
                string strSQLRegister = "INSERT INTO sSystemParam(ParamKey,ParamValue) VALUES('Register','0')";
                sqlDB.AddSQL(strSQLRegister, null);
            }

            SqlCeParameter[] parmsExistOid = new SqlCeParameter[] 
            {
                new SqlCeParameter("@ProductOid", strProductOid)
            };
            // The checks here and below run at queue time. A row inserted by this batch is
            // therefore not yet visible to the second check.
            if (!CommonTool.IsExistRecord("select Oid from tErrorDescription where Oid = @ProductOid", parmsExistOid))
            {
                // The default row carries ErrorType "1", ShopCode "0000" and IsEnough 1, whatever
                // strErrorType and iIsEnough were in the request.
                string strSQLInsert = "INSERT INTO tErrorDescription(Oid,Operator,ErrorType,ShopCode,IsEnough,ServerOid) VALUES(@ProductOid,@Operator,@ErrorType,@ShopCode,@IsEnough,@Oid)";
                SqlCeParameter[] parmsInsert = new SqlCeParameter[] 
                {
                    new SqlCeParameter("@ProductOid", strProductOid),
                    new SqlCeParameter("@Operator", str21oid),
                    new SqlCeParameter("@ErrorType", "1"),
                    new SqlCeParameter("@ShopCode", "0000"),
                    new SqlCeParameter("@IsEnough", 1),
                    new SqlCeParameter("@Oid", strServerOid)
                };
                sqlDB.AddSQL(strSQLInsert, parmsInsert);
            }

            SqlCeParameter[] parmsExist = new SqlCeParameter[] 
            {
                new SqlCeParameter("@ProductOid", strProductOid)
            };
            if (!CommonTool.IsExistRecord("select ProductOid from tErrorDescription where ProductOid = @ProductOid", parmsExist))
            {
                string strSQLError = "INSERT INTO tErrorDescription(ProductOid,ShopCode,UpdateTime,UpdateLocalIp) VALUES(@ProductOid,@ShopCode,GETDATE(),@ClientIp)";
                SqlCeParameter[] parms2 = new SqlCeParameter[] 
                {
                    new SqlCeParameter("@ShopCode", "0000"),
                    new SqlCeParameter("@ProductOid", strProductOid),
                    new SqlCeParameter("@ClientIp", Utility.NetInfo.GetLocalIPV4())
                };
                sqlDB.AddSQL(strSQLError, parms2);
            }

            // ErrorType in sSystemParam does take the requested strErrorType, unlike the literal
            // "1" stored in the inserted row above.
            string strSQLType = "UPDATE sSystemParam SET ParamValue = @ErrorType, ParamSign = @Sign WHERE ParamKey = 'ErrorType'";
            strSign = SystemConfigMd5.MakeValueMd5("ErrorType", strErrorType);
            SqlCeParameter[] parmsType = new SqlCeParameter[] 
            {
                new SqlCeParameter("@ErrorType", strErrorType),
                new SqlCeParameter("@Sign", strSign)
            };
            sqlDB.AddSQL(strSQLType, parmsType);
        }

        #endregion

        #region 活鲜估清

        /// <summary>
        /// 活鲜估清
        /// </summary>
        private void Prc_LiveFishError()
        {
            // The first two steps match Prc_NoError: insert the Oid-keyed row and the
            // ProductOid-keyed row when missing.
            SqlCeParameter[] parmsExistOid = new SqlCeParameter[] 
            {
                new SqlCeParameter("@ProductOid", strProductOid)
            };
            if (!CommonTool.IsExistRecord("select Oid from tErrorDescription where Oid = @ProductOid", parmsExistOid))
            {
                string strSQLInsert = "INSERT INTO tErrorDescription(Oid,Operator,ErrorType,ShopCode,IsEnough,ServerOid) VALUES(@ProductOid,@Operator,@ErrorType,@ShopCode,@IsEnough,@Oid)";
                SqlCeParameter[] parmsInsert = new SqlCeParameter[] 
                {
                    new SqlCeParameter("@ProductOid", strProductOid),
                    new SqlCeParameter("@Operator", str21oid),
                    new SqlCeParameter("@ErrorType", "1"),
                    new SqlCeParameter("@ShopCode", "0000"),
                    new SqlCeParameter("@IsEnough", 1),
                    new SqlCeParameter("@Oid", strServerOid)
                };
                sqlDB.AddSQL(strSQLInsert, parmsInsert);
            }

            SqlCeParameter[] parmsExist = new SqlCeParameter[] 
            {
                new SqlCeParameter("@ProductOid", strProductOid)
            };
            if (!CommonTool.IsExistRecord("select ProductOid from tErrorDescription where ProductOid = @ProductOid", parmsExist))
            {
                string strSQLError = "INSERT INTO tErrorDescription(ProductOid,ShopCode,UpdateTime,UpdateLocalIp) VALUES(@ProductOid,@ShopCode,GETDATE(),@ClientIp)";
                SqlCeParameter[] parms2 = new SqlCeParameter[] 
                {
                    new SqlCeParameter("@ShopCode", "0000"),
                    new SqlCeParameter("@ProductOid", strProductOid),
                    new SqlCeParameter("@ClientIp", Utility.NetInfo.GetLocalIPV4())
                };
                sqlDB.AddSQL(strSQLError, parms2);
            }

            // Runs after the possible insert, so the product's Oid-keyed row ends up pointing at
            // strServerOid either way.
            string strSQL = "UPDATE tErrorDescription SET ServerOid = @Oid WHERE Oid = @ProductOid";
            SqlCeParameter[] parms = new SqlCeParameter[] 
            {
                new SqlCeParameter("@ProductOid", strProductOid),
                new SqlCeParameter("@Oid", strServerOid)
            };
            sqlDB.AddSQL(strSQL, parms);
        }

        #endregion

        #region 活鲜沽清

        /// <summary>
        /// 活鲜沽清
        /// </summary>
        private void Prc_LiveFishNoError()
        {
            SqlCeParameter[] parmsExistOid = new SqlCeParameter[] 
            {
                new SqlCeParameter("@Oid", strServerOid)
            };
            // Unlike the other paths, existence is checked by ServerOid, so a row for this server
            // under a different product oid also counts as present.
            if (!CommonTool.IsExistRecord("select Oid from tErrorDescription where ServerOid = @Oid", parmsExistOid))
            {
                // When no row had this ServerOid, the row inserted here has Oid = strProductOid
                // and ServerOid = strServerOid. The DELETE queued below matches that row exactly,
                // so within this batch it is inserted and then deleted.
                string strSQLInsert = "INSERT INTO tErrorDescription(Oid,Operator,ErrorType,ShopCode,IsEnough,ServerOid) VALUES(@ProductOid,@Operator,@ErrorType,@ShopCode,@IsEnough,@Oid)";
                SqlCeParameter[] parmsInsert = new SqlCeParameter[] 
                {
                    new SqlCeParameter("@ProductOid", strProductOid),
                    new SqlCeParameter("@Operator", str21oid),
                    new SqlCeParameter("@ErrorType", "1"),
                    new SqlCeParameter("@ShopCode", "0000"),
                    new SqlCeParameter("@IsEnough", 1),
                    new SqlCeParameter("@Oid", strServerOid)
                };
                sqlDB.AddSQL(strSQLInsert, parmsInsert);
            }

            SqlCeParameter[] parmsExist = new SqlCeParameter[] 
            {
                new SqlCeParameter("@ProductOid", strProductOid)
            };
            if (!CommonTool.IsExistRecord("select ProductOid from tErrorDescription where ProductOid = @ProductOid", parmsExist))
            {
                string strSQLError = "INSERT INTO tErrorDescription(ProductOid,ShopCode,UpdateTime,UpdateLocalIp) VALUES(@ProductOid,@ShopCode,GETDATE(),@ClientIp)";
                SqlCeParameter[] parms2 = new SqlCeParameter[] 
                {
                    new SqlCeParameter("@ShopCode", "0000"),
                    new SqlCeParameter("@ProductOid", strProductOid),
                    new SqlCeParameter("@ClientIp", Utility.NetInfo.GetLocalIPV4())
                };
                sqlDB.AddSQL(strSQLError, parms2);
            }

            // Only the row matching both oids is removed; the ProductOid-keyed row added above
            // stays.
            string strSQL = "DELETE FROM tErrorDescription WHERE Oid = @ProductOid AND ServerOid = @Oid";
            SqlCeParameter[] parms = new SqlCeParameter[] 
            {
                new SqlCeParameter("@ProductOid", strProductOid),
                new SqlCeParameter("@Oid", strServerOid)
            };
            sqlDB.AddSQL(strSQL, parms);
        }

        #endregion

        #region 活鲜称重

        /// <summary>
        /// 活鲜称重
        /// </summary>
        private void Prc_LiveFishWeigh()
        {
            // Version is overwritten with iNumber, the same value that sets how many months are
            // added below.
            string strSQLNumber = "UPDATE sSystemParam SET ParamValue = @Number, ParamSign = @Sign WHERE ParamKey = 'Version'";
            string strSign = SystemConfigMd5.MakeValueMd5("Version", iNumber.ToString());
            SqlCeParameter[] parmsNumber = new SqlCeParameter[] 
            {
                new SqlCeParameter("@Number", iNumber),
                new SqlCeParameter("@Sign", strSign)
            };
            sqlDB.AddSQL(strSQLNumber, parmsNumber);

            string strLimitDate;
            // The new EndDate is the received end date plus iNumber months, formatted yyyy-MM-dd.
            // For example, iNumber = 3 moves it three months on, and a negative number moves it
            // back. AddMonths clamps to the last day of a shorter month. This parameter is written
            // without a sign.
            DateTime dtEndDate = StringConvert.Str2Date(strEndDate);
            strLimitDate = dtEndDate.AddMonths(iNumber).ToString("yyyy-MM-dd");

            string strSQLEndDate = "UPDATE sSystemParam SET ParamValue = @EndDate WHERE ParamKey = 'EndDate'";
            SqlCeParameter[] parmsEndDate = new SqlCeParameter[] 
            {
                new SqlCeParameter("@EndDate", strLimitDate)
            };
            sqlDB.AddSQL(strSQLEndDate, parmsEndDate);

            string strSQLTicks = "UPDATE sSystemParam SET ParamValue = @Ticks, ParamSign = @Sign WHERE ParamKey = 'Ticks'";
            // Ticks records the current local time at queue time, not when the batch runs, and is
            // signed like the other keyed values.
            string strTicks = DateTime.Now.Ticks.ToString();
            strSign = SystemConfigMd5.MakeValueMd5("Ticks", strTicks);
            SqlCeParameter[] parmsTicks = new SqlCeParameter[] 
            {
                new SqlCeParameter("@Ticks", strTicks),
                new SqlCeParameter("@Sign", strSign)
            };
            sqlDB.AddSQL(strSQLTicks, parmsTicks);
        }
        #endregion

        /// <summary>
        /// 清除多媒体估清
        /// </summary>
        private void Prc_ClearMultiMediaProd()
        {
            // Only the ErrorType parameter changes; tErrorDescription and tSoldProducts are left
            // untouched.
            string strSQLType = "UPDATE sSystemParam SET ParamValue = @ErrorType, ParamSign = @Sign WHERE ParamKey = 'ErrorType'";
            string strSign = SystemConfigMd5.MakeValueMd5("ErrorType", strErrorType);
            SqlCeParameter[] parmsType = new SqlCeParameter[] 
            {
                new SqlCeParameter("@ErrorType", strErrorType),
                new SqlCeParameter("@Sign", strSign)
            };
            sqlDB.AddSQL(strSQLType, parmsType);
        }

        /// <summary>
        /// 自动计算菜品剩余数量
        /// </summary>
        /// <param name="reginfo">菜品标识</param>
        /// <returns></returns>
        public bool amost(string reginfo)
        {
            // Needs at least three fields: product oid, server oid and operator. These overwrite
            // the matching instance fields, which a later Prc_ call on the same instance would
            // also see.
            bool ret = false;

            string strXml = "";

            string[] info = StringDealer.ParseStringParam_sx(reginfo);

            if (info == null || info.Length < 3)
            {
                OutParameter = "输入参数有错：" + reginfo;
                return false;
            }

            this.strProductOid  = info[0];
            this.strServerOid   = info[1];
            this.str21oid       = info[2];

            // Touches only rows matching both ProductOid and Oid, stamping the database time and
            // operator; no row is inserted when none match.
            string strSQL = "UPDATE tErrorDescription SET UpdateTime = GETDATE(),Operator = @Operator WHERE ProductOid = @ProductOid AND Oid = @Oid";

            SqlCeParameter[] parms = new SqlCeParameter[] 
            {
                new SqlCeParameter("@ProductOid", strProductOid),
                new SqlCeParameter("@Oid", strServerOid),
                new SqlCeParameter("@Operator", str21oid)
            };

            // A local SqlDB separate from the field. The update runs directly through ExecQuerySql
            // rather than through the AddSQL and ExecSQLTran queue.
            SqlDB sqlDB = new SqlDB();
            ret = sqlDB.ExecQuerySql(strSQL, parms, ref strXml, bXmlFormat, bWithSchema);
            OutParameter = strXml;
            return ret;
        }

        /// <summary>
        /// 验证主系统的蒙牌是否做的多媒体
        /// </summary>
        /// <param name="machinecode"></param>
        /// <returns></returns>
        public bool CheckMachineIsMatch(string machinecode)
        {
            string strXml = "";
            // Returns the machine code only when a config row and a sale-status row agree on
            // shift, shop and machine code, the kind is not 19, and the current time of day lies
            // between timefrom and timeto. Style 108 formats the time as hh:mi:ss, so timefrom and
            // timeto are compared as text in that form.
            string strSQL = @"SELECT a.machinecode from sMachineConfig a,sMachineSaleStatus b 
            where a.shift=b.shift and a.shopcode=b.shopcode and a.machinecode=b.machinecode 
                    and a.machinecode=@machinecode and a.machinekind!=19
                    and convert(char(20),getdate(),108) between a.timefrom and a.timeto
            ";
            SqlCeParameter[] parms = new SqlCeParameter[] 
            {
                new SqlCeParameter("@machinecode", machinecode)
            };

            SqlDB sqlDB = new SqlDB();
            // The matching rows come back as XML in OutParameter, shaped by the bXmlFormat and
            // bWithSchema flags given to the constructor.
            bool ret = sqlDB.ExecQuerySql(strSQL, parms, ref strXml, bXmlFormat, bWithSchema);
            OutParameter = strXml;
            return ret;
        }

        /// <summary>
        /// 修改公司名称
        /// </summary>
        /// <param name="companyname"></param>
        /// <returns></returns>
        public bool UpdateCompanyName(string companyname)
        {
            try
            {
                SqlDB sqlDB = new SqlDB();

                // Same statement as in UpdateVersion, but the name is passed as given, with no
                // null-to-empty substitution and no shop-code check.
                string strSqla = "update sCompanyInfo set CompanyName = @CompanyName where CompanyType = '1' ";

                SqlCeParameter[] parms = new SqlCeParameter[] 
                {
                    new SqlCeParameter("@CompanyName", companyname)
                };

                sqlDB.AddSQL(strSqla, parms);
                string strSQL = "";
                bool ret = sqlDB.ExecSQLTran(ref strSQL);
                if (!ret)
                {
                    OutParameter = strSQL;
                }
                return ret;
            }
            catch (Exception)
            {
            }
            // Reached only when an exception was thrown; OutParameter keeps whatever it held
            // before.
            return false;
        }
    }
}
