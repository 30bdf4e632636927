/*
 * Queries and edits fund account records in a SQL Server Compact database for a partial
 * AccountItemInfo class whose SQL texts, parameter names and message constants are kept apart from
 * these methods. Each read method picks a SQL text, binds values as SqlCeParameter objects or
 * formats them into the text, runs it through a new SqlDB, and copies the error message into
 * OutParameter before returning the success flag. Write methods either queue several statements on
 * one SqlDB and run them with ExecSQLTran, or use ExecNonQuerySql and count at least one affected
 * row as success. After a successful insert, delete or update, two UI messages are sent in a fixed
 * order, DELETECBDATAVIEW then REFRESHPAGE, so views that hold account data can react.
 */
using System;
using System.Data.SqlServerCe;
using Utility;
using Database;

namespace LogicLayer
{
    public partial class AccountItemInfo : BussLogicBase
    {
        /// <summary>
        /// 获取销售出库收款账户，包含所有往来单位的资金账户
        /// </summary>
        /// <returns></returns>
        public bool GetPayAccount()
        {
            bool _ret = false;
            string _errMsg = "";
            // The SQL takes no parameters, so null is passed for the parameter array; bXmlFormat
            // and bWithSchema control how SqlDB shapes the result.
            string _strSql = GetPayAccount_1;
            SqlDB _sqlDb = new SqlDB();
            _ret = _sqlDb.ExecQuerySql(_strSql, null, ref _errMsg, bXmlFormat, bWithSchema);
            // OutParameter is overwritten on success too, with whatever SqlDB left in _errMsg, so
            // a message from an earlier call does not survive this one.
            OutParameter = _errMsg;
            return _ret;
        }
        /// <summary>
        /// 获取购货付款账户
        /// </summary>
        /// <returns></returns>
        public bool GetPayAccount2()
        {
            bool _ret = false;
            string _errMsg = "";
            // Same steps as GetPayAccount; only the SQL text differs.
            string _strSql = GetPayAccount2_1;
            SqlDB _sqlDb = new SqlDB();
            _ret = _sqlDb.ExecQuerySql(_strSql, null, ref _errMsg, bXmlFormat, bWithSchema);
            OutParameter = _errMsg;
            return _ret;
        }
        /// <summary>
        /// 根据类型获取资金账户信息，包含公司所有资金账户
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public bool GetItemsByType(string type)
        {
            string _errMsg = "";
            bool _ret = false;

            // Maps the requested category to the type list placed into the SQL; any value that
            // matches none of the three constants, including null, falls to the default list that
            // covers both income and expense.
            string _types;
            switch (type)
            {
                case IN_ONLINE://收入
                    _types = IN_ONLINE_TYPES;
                    break;
                case OUT_ONLINE://支出
                    _types = OUT_ONLINE_TYPES;
                    break;
                case OTHER_ONLINE://其他
                    _types = OTHER_ONLINE_TYPES;
                    break;
                default://兼容收入支出
                    _types = IN_OUT_TYPES;
                    break;
            }
            // The type list is inserted as raw text at {0} rather than bound as a parameter, so it
            // only ever comes from the constants chosen above, never from the caller's string
            // itself.
            string _strSql = string.Format(GetItemsByType_1, _types);
            SqlDB _sqlDb = new SqlDB();
            _ret = _sqlDb.ExecQuerySql(_strSql, null, ref _errMsg, bXmlFormat, bWithSchema);
            OutParameter = _errMsg;
            return _ret;
        }
        /// <summary>
        /// 获取资金账户信息，包含营业收入、营业支出，不包含公司资金账户
        /// </summary>
        /// <returns></returns>
        public bool GetJcItems()
        {
            bool _ret = false;
            string _errMsg = "";
            // string.Format is called with no arguments, so the SQL text must contain no {n}
            // placeholders, and any doubled braces in it collapse to single ones.
            string _strSql = string.Format(GetJcItems_1);
            SqlDB _sqlDb = new SqlDB();
            _ret = _sqlDb.ExecQuerySql(_strSql, null, ref _errMsg, bXmlFormat, bWithSchema);
            OutParameter = _errMsg;
            return _ret;
        }
        /// <summary>
        /// 获取资金账户详情
        /// </summary>
        /// <param name="code">资金账户编码</param>
        /// <returns></returns>
        public bool Get(string code)
        {
            bool _ret = false;
            string _errMsg = "";
            // The account code is bound as the ITEMCODE parameter, so quotes or other characters
            // in it need no escaping.
            string _strSql = Get_1;
            SqlCeParameter[] _sqlParams = {
                                              new SqlCeParameter(ITEMCODE, code)
                                          };
            SqlDB _sqlDb = new SqlDB();
            _ret = _sqlDb.ExecQuerySql(_strSql, _sqlParams, ref _errMsg, bXmlFormat, bWithSchema);
            OutParameter = _errMsg;
            return _ret;
        }
        /// <summary>
        /// 进行资金账户选择
        /// </summary>
        /// <param name="parentCode">添加账户的类型编码</param>
        /// <param name="grade">账户类型级别</param>
        /// <returns></returns>
        public bool GetInfo(string parentCode, string grade)
        {
            bool _ret = false;
            string _errMsg = "";
            // grade must be a numeric string: int.Parse throws on null or on text like "2a", and
            // nothing here catches it, so the exception reaches the caller before any query runs.
            string _strSql = GetInfo_1;
            SqlCeParameter[] _sqlParams = {
                                              new SqlCeParameter(PARENTCODE, parentCode), 
                                              new SqlCeParameter(GRADE, int.Parse(grade))
                                          };
            SqlDB _sqlDb = new SqlDB();
            _ret = _sqlDb.ExecQuerySql(_strSql, _sqlParams, ref _errMsg, bXmlFormat, bWithSchema);
            OutParameter = _errMsg;
            return _ret;
        }
        //科目余额查询资金子账户时不进行过滤,直接返回子结果集
        public bool GetInfoV2(string parentCode, string grade)
        {
            bool _ret = false;
            string _errMsg = "";
            // Identical to GetInfo except for the SQL text; the same parameters and the same
            // int.Parse rule on grade apply, e.g. grade "3" binds the integer 3.
            string _strSql = GetInfo_2;
            SqlCeParameter[] _sqlParams = {
                                              new SqlCeParameter(PARENTCODE, parentCode), 
                                              new SqlCeParameter(GRADE, int.Parse(grade))
                                          };
            SqlDB _sqlDb = new SqlDB();
            _ret = _sqlDb.ExecQuerySql(_strSql, _sqlParams, ref _errMsg, bXmlFormat, bWithSchema);
            OutParameter = _errMsg;
            return _ret;
        }
        /// <summary>
        /// 获取资金账户信息，添加了银行账户过滤
        /// </summary>
        /// <param name="parentcode"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public bool GetMoneyInfo(string parentcode, string condition)
        {
            bool _ret = false;
            string _errMsg = "";
            string _strWhere = "";
            // ConditionHelper turns the caller's condition string into bound parameters plus a
            // clause text returned through _strWhere.
            SqlCeParameter[] _cmdParms = ConditionHelper.GetParameters(condition,out _strWhere);
            if(!string.IsNullOrEmpty(_strWhere))
            {
                // The clause is appended to a query that already has its own filter, so its WHERE
                // keyword becomes and; Replace is case-sensitive and changes every occurrence,
                // e.g. " WHERE x = @p" becomes " and x = @p".
                _strWhere = _strWhere.Replace("WHERE", "and");
            }
            // parentcode is inserted as text at {0} after its single quotes are doubled, e.g.
            // O'Brien becomes O''Brien, and the adapted clause fills {1}; an empty clause leaves
            // {1} blank.
            string _strSql = string.Format(GetMoneyInfo_1, EscapeSqlText(parentcode), _strWhere);
            SqlDB _sqlDb = new SqlDB();
            _ret = _sqlDb.ExecQuerySql(_strSql, _cmdParms, ref _errMsg, bXmlFormat, bWithSchema);
            OutParameter = _errMsg;
            return _ret;
        }
        /// <summary>
        /// 添加账户
        /// </summary>
        /// <param name="parentCode">账户类型编码</param>
        /// <param name="accountinfo">账户信息，ParseStringParam_sx解析格式</param>
        /// <returns></returns>
        public bool AddData(string parentCode, string accountinfo)
        {
            try
            {
                // ParseStringParam_sx splits accountinfo into positional fields; at least 23 are
                // required and any beyond index 22 are ignored.
                string[] _stra = StringDealer.ParseStringParam_sx(accountinfo);
                if (_stra == null || _stra.Length < 23)
                {
                    // Returns before any database work, with INFOFAULT as the message.
                    OutParameter = INFOFAULT;
                    return false;
                }
                string _strSql = AddData_1;
                // Field order is fixed: index 0 and 1 are passed as text, 2 to 7 are converted
                // with str2int16, 8 to 11 are text, 12 is converted with str2double2, and 13 to 22
                // are passed through as strings.
                SqlCeParameter[] _sqlParams = {
							                       new SqlCeParameter(ITEMCODE,_stra[0]),
                                                   new SqlCeParameter(ITEMNAME,_stra[1]),
                                                   new SqlCeParameter(ITEMTYPE,StringConvert.str2int16(_stra[2])),
                                                   new SqlCeParameter(ISFOREIGN,StringConvert.str2int16(_stra[3])),
                                                   new SqlCeParameter(ISCOMPANY,StringConvert.str2int16(_stra[4])),
                                                   new SqlCeParameter(GRADE,StringConvert.str2int16(_stra[5])),
                                                   new SqlCeParameter(isCUSTOM,StringConvert.str2int16(_stra[6])),
                                                   new SqlCeParameter(isCASH,StringConvert.str2int16(_stra[7])),
                                                   new SqlCeParameter(BANKNUMBER,_stra[8]),
                                                   new SqlCeParameter(CUSTOMCODE,_stra[9]),
                                                   new SqlCeParameter(REMARK,_stra[10]),
                                                   new SqlCeParameter(CUSTOMNAME,_stra[11]),
                                                   new SqlCeParameter(PERIODBEGIN,StringConvert.str2double2(_stra[12])),
                                                   new SqlCeParameter(FOREIGNDESC,_stra[13]),
                                                   new SqlCeParameter(PERIODBEGINFORFN,_stra[14]),
                                                   new SqlCeParameter(PERIODRATE,_stra[15]),
                                                   new SqlCeParameter(PERIODRET,_stra[16]),
                                                   new SqlCeParameter(NEWPRICEDESC,_stra[17]),
                                                   new SqlCeParameter(NEWPRICE,_stra[18]),
                                                   new SqlCeParameter(NEWPRICERATE,_stra[19]),
                                                   new SqlCeParameter(NEWPRICERET,_stra[20]),
                                                   new SqlCeParameter(COUNTRY,_stra[21]),
                                                   new SqlCeParameter(SHORTCODE,_stra[22])
						                   };
                SqlDB _sqlDB = new SqlDB();
                // Both statements are queued on the same SqlDB so ExecSQLTran runs the insert and
                // the AddData_2 statement together; the second reuses the ITEMCODE parameter name
                // but binds parentCode, the type code under which the account is added.
                _sqlDB.AddSQL(_strSql, _sqlParams);
                _strSql = AddData_2;
                _sqlParams = new[] { new SqlCeParameter(ITEMCODE, parentCode)};
                _sqlDB.AddSQL(_strSql, _sqlParams);
                string _msg = "";
                bool _retBool = _sqlDB.ExecSQLTran(ref _msg);
                if (!_retBool)
                {
                    // Only the failure path sets OutParameter here; on success it keeps whatever
                    // value an earlier call left.
                    OutParameter = _msg;
                }
                else
                {
                    // The two UI messages are sent only after the batch succeeded, and in this
                    // order.
                    CommonTool.UiSend(DELETECBDATAVIEW);
                    CommonTool.UiSend(REFRESHPAGE);
                }
                return _retBool;
            }
            catch (Exception)
            {
                // Any exception, including one from parsing or conversion, ends in false without
                // touching OutParameter, so its previous value remains.
                return false;
            }
        }
        //针对于辅助核算的币别账户的通道
        public bool AddDataV2(string parentCode, string accountinfo)
        {
            try
            {
                // Same flow as AddData, but at least 24 fields are needed because index 23 carries
                // the EXCHANGERATE value.
                string[] _stra = StringDealer.ParseStringParam_sx(accountinfo);
                if (_stra == null || _stra.Length < 24)
                {
                    OutParameter = INFOFAULT;
                    return false;
                }
                // Only the insert text differs from AddData; the second queued statement is still
                // AddData_2 bound to parentCode.
                string _strSql = AddDataV2_1;
                SqlCeParameter[] _sqlParams = {
							                       new SqlCeParameter(ITEMCODE,_stra[0]),
                                                   new SqlCeParameter(ITEMNAME,_stra[1]),
                                                   new SqlCeParameter(ITEMTYPE,StringConvert.str2int16(_stra[2])),
                                                   new SqlCeParameter(ISFOREIGN,StringConvert.str2int16(_stra[3])),
                                                   new SqlCeParameter(ISCOMPANY,StringConvert.str2int16(_stra[4])),
                                                   new SqlCeParameter(GRADE,StringConvert.str2int16(_stra[5])),
                                                   new SqlCeParameter(isCUSTOM,StringConvert.str2int16(_stra[6])),
                                                   new SqlCeParameter(isCASH,StringConvert.str2int16(_stra[7])),
                                                   new SqlCeParameter(BANKNUMBER,_stra[8]),
                                                   new SqlCeParameter(CUSTOMCODE,_stra[9]),
                                                   new SqlCeParameter(REMARK,_stra[10]),
                                                   new SqlCeParameter(CUSTOMNAME,_stra[11]),
                                                   new SqlCeParameter(PERIODBEGIN,StringConvert.str2double2(_stra[12])),
                                                   new SqlCeParameter(FOREIGNDESC,_stra[13]),
                                                   new SqlCeParameter(PERIODBEGINFORFN,_stra[14]),
                                                   new SqlCeParameter(PERIODRATE,_stra[15]),
                                                   new SqlCeParameter(PERIODRET,_stra[16]),
                                                   new SqlCeParameter(NEWPRICEDESC,_stra[17]),
                                                   new SqlCeParameter(NEWPRICE,_stra[18]),
                                                   new SqlCeParameter(NEWPRICERATE,_stra[19]),
                                                   new SqlCeParameter(NEWPRICERET,_stra[20]),
                                                   new SqlCeParameter(COUNTRY,_stra[21]),
                                                   new SqlCeParameter(SHORTCODE,_stra[22]),
                                                   new SqlCeParameter(EXCHANGERATE,_stra[23])
						                   };
                SqlDB _sqlDB = new SqlDB();
                _sqlDB.AddSQL(_strSql, _sqlParams);
                _strSql = AddData_2;
                _sqlParams = new[] { new SqlCeParameter(ITEMCODE, parentCode) };
                _sqlDB.AddSQL(_strSql, _sqlParams);
                string _msg = "";
                bool _retBool = _sqlDB.ExecSQLTran(ref _msg);
                if (!_retBool)
                {
                    OutParameter = _msg;
                }
                else
                {
                    CommonTool.UiSend(DELETECBDATAVIEW);
                    CommonTool.UiSend(REFRESHPAGE);
                }
                return _retBool;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 保存资金账户显示顺序
        /// </summary>
        /// <param name="strXmlInfo">XML格式的可显示的资金账户代码，itemcode,isShow</param>
        /// <returns></returns>
        public bool SaveDisplayIndex(string strXmlInfo)
        {
            try
            {
                // The XML is expected to hold rows with ITEMCODECOLUMN and ISSHOW columns; a null
                // table reports INFOFAULT followed by the raw XML.
                System.Data.DataTable _tbl = XMLDataSetConverter.XMLToDataTable(strXmlInfo);
                if (_tbl == null)
                {
                    OutParameter = INFOFAULT + strXmlInfo;
                    return false;
                }
                // An empty table counts as success with no database call and no change to
                // OutParameter.
                if (_tbl.Rows.Count == 0) return true;
                SqlDB _sqlDB = new SqlDB();
                for (int i = 0; i < _tbl.Rows.Count; i++)
                {
                    // One statement per row, with both values formatted into the SQL after quote
                    // doubling; a DBNull cell becomes an empty string through Convert.ToString,
                    // and a missing column throws and ends in the catch below.
                    string _strSql = string.Format(SaveDisplayIndex_1, EscapeSqlText(Convert.ToString(_tbl.Rows[i][ITEMCODECOLUMN])), EscapeSqlText(Convert.ToString(_tbl.Rows[i][ISSHOW])));
                    _sqlDB.AddSQL(_strSql, null);
                }
                string _msg = "";
                // All row statements run together in one ExecSQLTran call, so a table of 50 rows
                // still makes a single call.
                bool _retBool = _sqlDB.ExecSQLTran(ref _msg);
                if(!_retBool)
                {
                    OutParameter = _msg;
                }
                return _retBool;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Doubles each single quote so a value can sit inside a quoted SQL literal; null passes
        /// through, and string.Format then renders it as empty text.
        /// </summary>
        private static string EscapeSqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
        /// <summary>
        /// 判断客户编码是否在资金账户使用过
        /// </summary>
        /// <param name="customCode">客户编码</param>
        /// <param name="itemcode">资金账户代码</param>
        /// <returns>true 存在</returns>
        public bool ExistCode(string customCode, string itemcode)
        {
            bool _ret = false;
            string _errMsg = "";
            // Both codes are bound as parameters; the boolean returned is the result of
            // ExecQuerySql, with any rows handled by SqlDB under bXmlFormat and bWithSchema as in
            // the other queries.
            string _strSql = ExistCode_1;
            SqlCeParameter[] _sqlParams = {
                                              new SqlCeParameter(CUSTOMCODE, customCode), 
                                              new SqlCeParameter(ITEMCODE, itemcode)
                                          };
            SqlDB _sqlDb = new SqlDB();
            _ret = _sqlDb.ExecQuerySql(_strSql, _sqlParams, ref _errMsg, bXmlFormat, bWithSchema);
            OutParameter = _errMsg;
            return _ret;
        }
        /// <summary>
        /// 删除资金账户
        /// </summary>
        /// <param name="itemCode">资金账户代码</param>
        /// <returns></returns>
        public bool Delete(string itemCode)
        {
            bool _ret = false;
            string _errMsg = "";
            // The code is bound under KEYITEMCODE rather than ITEMCODE.
            string _strSql = Delete_1;
            SqlCeParameter[] _sqlParams = {
                                              new SqlCeParameter(KEYITEMCODE, itemCode)
                                          };
            SqlDB _sqlDb = new SqlDB();
            // Success means at least one row was affected; a code that matches no row returns
            // false, with OutParameter set to whatever message SqlDB gave, which may be empty.
            if(_sqlDb.ExecNonQuerySql(_strSql,_sqlParams,ref _errMsg) >= 1)
            {
                CommonTool.UiSend(DELETECBDATAVIEW);
                CommonTool.UiSend(REFRESHPAGE);
                _ret = true;
            }
            OutParameter = _errMsg;
            return _ret;
        }
        /// <summary>
        /// 更新银行账户
        /// </summary>
        /// <param name="itemCode">原始编码</param>
        /// <param name="customCode">银行账号</param>
        /// <param name="itemName">账户名称</param>
        /// <param name="remark">备注</param>
        /// <returns></returns>
        public bool Update(string itemCode,string customCode, string itemName, string remark)
        {
            bool _ret = false;
            string _errMsg = "";
            // itemCode is the key that locates the row, while customCode is bound as
            // NEWCUSTOMCODE, the value written; name and remark are bound as given.
            string _strSql = Update_1;
            SqlCeParameter[] _sqlParams = {
                                              new SqlCeParameter(KEYITEMCODE, itemCode), 
                                              new SqlCeParameter(ITEMNAME, itemName), 
                                              new SqlCeParameter(REMARK, remark),
                                              new SqlCeParameter(NEWCUSTOMCODE, customCode)
                                          };
            SqlDB _sqlDb = new SqlDB();
            // As in Delete, zero affected rows counts as failure and skips the UI messages.
            if (_sqlDb.ExecNonQuerySql(_strSql, _sqlParams, ref _errMsg) >= 1)
            {
                CommonTool.UiSend(DELETECBDATAVIEW);
                CommonTool.UiSend(REFRESHPAGE);
                _ret = true;
            }
            OutParameter = _errMsg;
            return _ret;
        }
    }
}
