/*
 * Records stock price-adjustment documents in a SQL Server Compact database and reads them back.
 * The three write methods take a '#'-separated header and an XML detail table. For each detail row
 * they queue parameterized statements on one SqlDB, queue an A_Assetsadjust header insert last,
 * and run the batch with ExecSQLTran. The read methods join the header, detail records, ware and
 * user tables and return the rows through ExecQuerySql, using the inherited format flags. Parse
 * errors, database errors and exceptions end up in OutParameter, and the outcome is returned as a
 * bool.
 */
using Database;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlServerCe;
using System.Linq;
using Utility;

namespace LogicLayer
{
    /// <summary>
    /// OutParameter, bXmlFormat and bWithSchema are not declared here and are used as members
    /// inherited from BussLogicBase.
    /// </summary>
    public class InPriceModify : BussLogicBase
    {
        /// <summary>
        /// 入库价调整表
        /// </summary>
        /// <param name="sumInfos">单据编号#调整时间#调整人员#备注#供应商</param>
        /// <param name="warecoeds">单据详细表</param>
        /// <returns></returns>
        public bool AddDatas(string sumInfos, string warecoeds)
        {
            // The try covers parsing and queuing, so a bad value or a missing detail column
            // becomes a false return with ex.Message in OutParameter.
            try
            {
                // The header must have at least five '#'-separated fields. A shorter string is
                // rejected before anything is queued, and fields past the fifth are ignored.
                var arr = sumInfos.Split('#');
                if (arr.Length < 5)
                {
                    this.OutParameter = "操作失败，不能识别的提交参数格式。";
                    return false;
                }

                //formNum#time#employee_id#remark#supplier_id
                string key = arr[0];
                // The time is parsed to DateTime here and later written to the header as
                // "yyyy-MM-dd HH:mm:ss". The other two write methods pass the raw string instead.
                DateTime adjust_time = StringConvert.Str2DateTime(arr[1]);
                string employee_id = arr[2];
                // Only this method Base64-decodes the remark. ModifyCostPrice and ModifySalePrice
                // store the fourth field as received.
                string remark = Base64Code.Base64Decode(arr[3]);
                string supplier_id = arr[4];

                // An empty or unparsable detail table returns false before any statement is
                // queued, and OutParameter is not set on this path.
                DataTable dt = XMLDataSetConverter.XMLToDataTable(warecoeds);
                if (dt == null || dt.Rows.Count == 0)
                {
                    return false;
                }

                // One SqlDB collects every statement for the document, and nothing reaches the
                // database until ExecSQLTran is called.
                SqlDB sqlDb = new SqlDB();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // cols and vals are built with a leading comma on each entry so they can be
                    // appended directly after AuNum and @aKey in the insert.
                    string cols = "";
                    string vals = "";
                    DataRow dr = dt.Rows[i];
                    List<SqlCeParameter> dr_ps = new List<SqlCeParameter>();
                    // The real cost is AUUprice minus AUOutprice, formatted to two decimals. For
                    // example, 12.5 and 10 give "2.50". Both columns must exist in the XML table,
                    // or the row indexer throws.
                    string realcost = (StringConvert.str2double2(dr["AUUprice"].ToString()) - StringConvert.str2double2(dr["AUOutprice"].ToString())).ToString("0.00");
                    for (int j = 0; j < dt.Columns.Count; j++)
                    {
                        DataColumn dc = dt.Columns[j];
                        // A DBNull cell converts to an empty string, so it is treated like an
                        // empty value below.
                        string value = dr[j].ToString();
                        
                        // The received AURealcost is always replaced by the computed difference,
                        // so the record and the stock update agree.
                        if (dc.ColumnName.Equals("AURealcost"))
                        {
                            value = realcost;
                        }

                        // An empty value adds neither a column nor a parameter, so that column is
                        // left out of the insert entirely.
                        if (!string.IsNullOrEmpty(value))
                        {
                            // Parameter names come from the column index, for example @p0 and @p3.
                            // They stay unique within a row even when skipped columns leave gaps.
                            string paramName = "@p" + j;
                            // The column name is bracket-quoted with any ']' doubled so it is read
                            // as an identifier. The values themselves always go through
                            // parameters.
                            cols += ",[" + dc.ColumnName.Replace("]", "]]") + "]";
                            vals += "," + paramName;

                            // The column name decides the parameter type: counts become int32,
                            // prices and costs become double, and the two date columns become
                            // DateTime. Any other column is passed as a string.
                            if (dc.ColumnName.Equals("useNum")|| dc.ColumnName.Equals("AUAdjustqty")
                                || dc.ColumnName.Equals("AUCanUseNum") || dc.ColumnName.Equals("AUOutStoreQty")
                                || dc.ColumnName.Equals("tally_num"))
                            {
                                dr_ps.Add(new SqlCeParameter(paramName, StringConvert.str2int32(value)));
                            }
                            else if (dc.ColumnName.Equals("AUUprice") || dc.ColumnName.Equals("AUOutprice")
                                || dc.ColumnName.Equals("cost")|| dc.ColumnName.Equals("AUOutCost")|| dc.ColumnName.Equals("AUSaleprice")
                                || dc.ColumnName.Equals("AURealcost"))
                            {
                                dr_ps.Add(new SqlCeParameter(paramName, StringConvert.str2double2(value)));
                            }
                            else if (dc.ColumnName.Equals("AUProducedate") || dc.ColumnName.Equals("AUIntime"))
                            {
                                dr_ps.Add(new SqlCeParameter(paramName, StringConvert.Str2DateTime(value)));
                            }
                            else
                            {
                                dr_ps.Add(new SqlCeParameter(paramName, value));
                            }
                        }
                    }

                    //商品入库价流水表
                    string recSql = "insert into T_Assetsadjustrecords (AuNum" + cols + ") values(@aKey" + vals + ")";
                    // Every record row binds @aKey to the document number, which links it to the
                    // header inserted after the loop.
                    dr_ps.Add(new SqlCeParameter("@aKey", key));
                    SqlCeParameter[] ps = dr_ps.ToArray();
                    // For each row the order is: record insert, stock update, then item-code
                    // update. All of them wait in the queue until the end.
                    sqlDb.AddSQL(recSql, ps);

                    //实时库存表
                    recSql = "update T_Productstock set PsCost = @UAdjustRealCost,PsCostMoney=@UAdjustCostMoney where PsWareID=@ware_id";
                    // The real cost is the difference recomputed as above, whatever was received.
                    // PsCostMoney is that value times cost, so 2.5 and 4 give 10. The update is
                    // keyed by ware_id, so every stock row of that ware gets the same values.
                    ps = new SqlCeParameter[] { 
                        new SqlCeParameter("@UAdjustRealCost", StringConvert.str2double2(realcost)),
                        new SqlCeParameter("@UAdjustCostMoney", StringConvert.str2double2(realcost) * StringConvert.str2double2(dr["cost"].ToString())),
                        new SqlCeParameter("@ware_id", dr["ware_id"].ToString()) };
                    sqlDb.AddSQL(recSql, ps);

                    //单品处理
                    recSql = "update AUItemCode set AISaleprice=@uPrice where AIWareid=@ware_id and AIState=1";
                    // The sale price is read from AUSaleprice, so that column must exist in every
                    // row. Only item codes of this ware with AIState=1 are updated.
                    ps = new SqlCeParameter[] { 
                        new SqlCeParameter("@uPrice", StringConvert.str2double2(dr["AUSaleprice"].ToString())),
                        new SqlCeParameter("@ware_id", dr["ware_id"].ToString()) };
                    sqlDb.AddSQL(recSql, ps);
                }

                // The header is queued after all detail statements, and its formstate is the fixed
                // literal '1'.
                string sql = "insert into A_Assetsadjust (AuNum,time,employee_id,formstate,remark,supplier_id) values(@AuNum,@time,@employee_id,'1',@remark,@supplier_id)";
                SqlCeParameter[] sumPs = new SqlCeParameter[] {
                    new SqlCeParameter("@AuNum", key),
                    new SqlCeParameter("@time", adjust_time.ToString("yyyy-MM-dd HH:mm:ss")),
                    new SqlCeParameter("@employee_id", employee_id),
                    new SqlCeParameter("@remark", remark),
                    new SqlCeParameter("@supplier_id", supplier_id) };
                sqlDb.AddSQL(sql, sumPs);

                string error = "";
                // ExecSQLTran fills error by reference. OutParameter is overwritten only on
                // failure and is left unchanged when the batch succeeds.
                bool flag = sqlDb.ExecSQLTran(ref error);
                if (!flag)
                {
                    this.OutParameter = error;
                }
                return flag;
            }
            catch (Exception ex)
            {
                this.OutParameter = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// 修改成本价
        /// </summary>
        /// <param name="sumInfos">单据编号#调整时间#调整人员#备注#供应商</param>
        /// <param name="strXmlWarePrice">单据详细表</param>
        /// <returns></returns>
        public bool ModifyCostPrice(string sumInfos, string strXmlWarePrice)
        {
            try
            {
                // The header format and the five-field check are the same as in AddDatas.
                string[] arr = sumInfos.Split('#');
                if (arr.Length < 5)
                {
                    this.OutParameter = "操作失败，不能识别的提交参数格式。";
                    return false;
                }

                //formNum#time#employee_id#remark#supplier_id
                string key = arr[0];
                // Time and remark stay as received strings here and are bound to the header insert
                // without conversion.
                string adjust_time = arr[1];
                string employee_id = arr[2];
                string remark = arr[3];

                // Unlike AddDatas, an empty detail table here also writes a message to
                // OutParameter.
                DataTable dt = XMLDataSetConverter.XMLToDataTable(strXmlWarePrice);
                if (dt == null || dt.Rows.Count == 0)
                {
                    this.OutParameter = "操作失败，未接收到要调整的商品。";
                    return false;
                }

                string supplier_id = arr[4];

                // As in AddDatas, all statements are only queued on this SqlDB and run together at
                // the end.
                SqlDB sqlDb = new SqlDB();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    string sqlAdjustUpdate = "UPDATE T_Productstock SET PsCost=@cost,PsCostMoney=@uWarecost WHERE PsID=@aKey";
                    DataRow dataRow = dt.Rows[i];
                    // useNum multiplies the unit price into the money amount. A uWareUprice of 12
                    // and a useNum of 5 give a @uWarecost of 60. useNum is parsed as int32 and
                    // uWareUprice as double before multiplying.
                    int useNum = StringConvert.str2int32(dataRow["useNum"].ToString());
                    // Every column read here must be present in each row: ware_id, inTime,
                    // AUAdjustqty, AUCanUseNum, AUOutStoreQty, uSupplierId, useNum, cost,
                    // uWareUprice, uWarePrice and AURealcost. A missing one throws, and the catch
                    // returns false.
                    SqlCeParameter[] parameters = 
                    { 
                        new SqlCeParameter("@aKey", supplier_id), 
                        new SqlCeParameter("@ware_id", dataRow["ware_id"]), 
                        new SqlCeParameter("@inTime", dataRow["inTime"]),
                        new SqlCeParameter("@uAdjustQty", StringConvert.str2int32(dataRow["AUAdjustqty"].ToString())),
                        new SqlCeParameter("@uCanUseNum", StringConvert.str2int32(dataRow["AUCanUseNum"].ToString())),
                        new SqlCeParameter("@uOutStoreQty", StringConvert.str2int32(dataRow["AUOutStoreQty"].ToString())),
                        new SqlCeParameter("@uSupplierId",StringConvert.str2int32(dataRow["uSupplierId"].ToString())),
                        new SqlCeParameter("@useNum", useNum),
                        new SqlCeParameter("@cost", StringConvert.str2double(dataRow["cost"].ToString())),
                        new SqlCeParameter("@uWareUprice", StringConvert.str2int32(dataRow["uWareUprice"].ToString())),
                        new SqlCeParameter("@uPrice",StringConvert.str2int32(dataRow["uWarePrice"].ToString())),
                        new SqlCeParameter("@uRealCost",StringConvert.str2double2(dataRow["AURealcost"].ToString())),
                        new SqlCeParameter("@uWarecost",StringConvert.str2double2(dataRow["uWareUprice"].ToString()) * useNum),
                        new SqlCeParameter("@uWarePriceMoney",StringConvert.str2int32(dataRow["uWarePrice"].ToString()) * useNum)
                    };
                    // The stock update is queued before the ware price update for the same row.
                    sqlDb.AddSQL(sqlAdjustUpdate, parameters);

                    // The ware-level CostPrice is set from uWarePrice parsed as double. It applies
                    // to every T_Warestock row with that WareId.
                    string sqlUpdateWarePrice = "UPDATE T_Warestock SET CostPrice=@uWarePrice WHERE WareId=@ware_id";

                    SqlCeParameter[] p =
                    {
                        new SqlCeParameter("@ware_id", dataRow["ware_id"]), 
                        new SqlCeParameter("@uWarePrice", StringConvert.str2double2(dataRow["uWarePrice"].ToString())) 
                    };
                    sqlDb.AddSQL(sqlUpdateWarePrice, p);
                }

                // The header insert is the same as in AddDatas but receives the unparsed time
                // string.
                string sql = "insert into A_Assetsadjust (AuNum,time,employee_id,formstate,remark,supplier_id) values(@AuNum,@time,@employee_id,'1',@remark,@supplier_id)";
                SqlCeParameter[] sumPs = new SqlCeParameter[] {
                    new SqlCeParameter("@AuNum", key),
                    new SqlCeParameter("@time", adjust_time),
                    new SqlCeParameter("@employee_id", employee_id),
                    new SqlCeParameter("@remark", remark),
                    new SqlCeParameter("@supplier_id", supplier_id) };
                sqlDb.AddSQL(sql, sumPs);

                string error = "";
                // Only a failed batch copies the returned error into OutParameter.
                bool flag = sqlDb.ExecSQLTran(ref error);
                if (!flag)
                {
                    this.OutParameter = error;
                }
                return flag;
            }
            catch (Exception ex)
            {
                this.OutParameter = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// 修改销售价
        /// </summary>
        /// <param name="sumInfos">单据编号#调整时间#调整人员#备注#供应商</param>
        /// <param name="strXmlWarePrice">单据详细表</param>
        /// <returns></returns>
        public bool ModifySalePrice(string sumInfos, string strXmlWarePrice)
        {
            try
            {
                // The input handling matches ModifyCostPrice: five header fields, raw time and
                // remark.
                string[] arr = sumInfos.Split('#');
                if (arr.Length < 5)
                {
                    this.OutParameter = "操作失败，不能识别的提交参数格式。";
                    return false;
                }

                //formNum#time#employee_id#remark#supplier_id
                string key = arr[0];
                string adjust_time = arr[1];
                string employee_id = arr[2];
                string remark = arr[3];

                DataTable dt = XMLDataSetConverter.XMLToDataTable(strXmlWarePrice);
                // An empty detail table is rejected with a message before any statement is queued.
                if (dt == null || dt.Rows.Count == 0)
                {
                    this.OutParameter = "操作失败，未接收到要调整的商品。";
                    return false;
                }

                string supplier_id = arr[4];

                SqlDB sqlDb = new SqlDB();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    string sqlAdjustUpdate = "UPDATE T_Productstock SET PsPublishPrice=@uPublishPrice WHERE PsID=@aKey";
                    DataRow dataRow = dt.Rows[i];
                    // useNum is parsed as int32 and is read for every row, so the column must be
                    // present.
                    int useNum = StringConvert.str2int32(dataRow["useNum"].ToString());
                    // The same column set as in ModifyCostPrice must be present in each row. The
                    // publish price is taken from uWareUprice as double, its money amount as int32.
                    SqlCeParameter[] parameters = 
                    { 
                        new SqlCeParameter("@aKey", supplier_id), 
                        new SqlCeParameter("@ware_id", dataRow["ware_id"]), 
                        new SqlCeParameter("@inTime", dataRow["inTime"]),
                        new SqlCeParameter("@uAdjustQty", StringConvert.str2int32(dataRow["AUAdjustqty"].ToString())),
                        new SqlCeParameter("@uCanUseNum", StringConvert.str2int32(dataRow["AUCanUseNum"].ToString())),
                        new SqlCeParameter("@uOutStoreQty", StringConvert.str2int32(dataRow["AUOutStoreQty"].ToString())),
                        new SqlCeParameter("@uSupplierId",StringConvert.str2int32(dataRow["uSupplierId"].ToString())),
                        new SqlCeParameter("@useNum", useNum),
                        new SqlCeParameter("@cost", SqlDbType.BigInt),
                        new SqlCeParameter("@uPublishPrice",StringConvert.str2double2(dataRow["uWareUprice"].ToString())),
                        new SqlCeParameter("@uWarePrice",StringConvert.str2int32(dataRow["uWarePrice"].ToString())),
                        new SqlCeParameter("@uRealCost",StringConvert.str2double2(dataRow["AURealcost"].ToString())),
                        new SqlCeParameter("@uWarePublishMoney",StringConvert.str2int32(dataRow["uWareUprice"].ToString()) * useNum),
                        new SqlCeParameter("@uWareOutPublish",StringConvert.str2int32(dataRow["uWarePrice"].ToString()) * useNum)
                    };
                    // Each row queues its stock update first and its ware update second, both on
                    // the shared SqlDB.
                    sqlDb.AddSQL(sqlAdjustUpdate, parameters);

                    // The ware-level publish price is taken from uWarePrice parsed as double. It
                    // is not taken from the uWareUprice value used for the stock table.
                    string sqlUpdateWarePrice = "UPDATE T_Warestock SET publish_price=@uWarePrice WHERE WareId=@ware_id";

                    SqlCeParameter[] p =
                    {
                        new SqlCeParameter("@ware_id", dataRow["ware_id"]), 
                        new SqlCeParameter("@uWarePrice", StringConvert.str2double2(dataRow["uWarePrice"].ToString())) 
                    };
                    // The ware update is queued per row, so a ware that appears in several rows
                    // ends with the value from its last row.
                    sqlDb.AddSQL(sqlUpdateWarePrice, p);
                }

                // The header insert is queued last, after all price updates, with formstate fixed
                // to '1'.
                string sql = "insert into A_Assetsadjust (AuNum,time,employee_id,formstate,remark,supplier_id) values(@AuNum,@time,@employee_id,'1',@remark,@supplier_id)";
                SqlCeParameter[] sumPs = new SqlCeParameter[] {
                    new SqlCeParameter("@AuNum", key),
                    new SqlCeParameter("@time", adjust_time),
                    new SqlCeParameter("@employee_id", employee_id),
                    new SqlCeParameter("@remark", remark),
                    new SqlCeParameter("@supplier_id", supplier_id) };
                sqlDb.AddSQL(sql, sumPs);

                string error = "";
                // ExecSQLTran runs the queued batch, and OutParameter changes only when it reports
                // failure.
                bool flag = sqlDb.ExecSQLTran(ref error);
                if (!flag)
                {
                    this.OutParameter = error;
                }
                return flag;
            }
            catch (Exception ex)
            {
                this.OutParameter = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// 获取汇总信息
        /// </summary>
        /// <returns></returns>
        public bool GetSummary(string condition)
        {
            // The summary query lists detail records joined to their header, ware and employee.
            // Because these are inner joins, a record without a matching ware or user row is
            // dropped.
            bool ret = false;
            string error = "";
            // costmoney is the sum of useCost and outCost. outmoney and stockmoney are the two
            // parts shown separately.
            string sql = @"select AUrecords.AuNum,AUrecords.taskflag,AUrecords.Intime,AUrecords.costprice,AUrecords.outprice,AUrecords.realcost,
(AUrecords.useCost + AUrecords.outCost) as costmoney,
OutCost as outmoney,
useCost as stockmoney, waretable.WareName,waretable.Barcode,waretable.standard,
employeetable.Name as costmanname,
Staffname as outmanname
from A_Assetsadjust as qftable join T_Assetsadjustrecords AUrecords 
on AUrecords.AuNum = qftable.AuNum
join T_Warestock waretable on AUrecords.WarecordId = waretable.RecordId 
join T_UserConfig employeetable on employeetable.ID = AUrecords.employee_id ";

            string wherSql = "";
            // ConditionHelper turns the caller's condition into parameters and a where clause. The
            // money filter is then joined to that clause with "and", or starts a new "where" when
            // the helper returns nothing.
            SqlCeParameter[] sqlCeParameters = ConditionHelper.GetParameters(condition, out wherSql);
            if (!string.IsNullOrEmpty(wherSql))
            {
                wherSql += " and ";
            }
            else
            {
                wherSql = " where ";
            }
            // A row is kept when any of the total, OutCost or useCost is positive. For example,
            // useCost -5 and OutCost 3 give a total of -2, but the row is kept because OutCost>0.
            // Both at 0 excludes the row.
            wherSql+= " ((useCost + OutCost)>0 or OutCost>0 or useCost>0) ";
            sql += wherSql;

            SqlDB mySqlDB = new SqlDB();
            // The result format follows the inherited bXmlFormat and bWithSchema flags.
            ret = mySqlDB.ExecQuerySql(sql, sqlCeParameters, ref error, this.bXmlFormat, this.bWithSchema);
            // OutParameter always receives the returned error string here, even after a successful
            // query.
            this.OutParameter = error;
            return ret;
        }

        /// <summary>
        /// 获取详细
        /// </summary>
        /// <param name="billnum">订单编号</param>
        /// <returns></returns>
        public bool GetDetail(string billnum)
        {
            // The detail query returns the same columns as the summary, limited to one document
            // number.
            bool flag = false;
            string error = "";
            string text = "select AUrecords.AuNum,AUrecords.taskflag,AUrecords.Intime,AUrecords.costprice,AUrecords.outprice,AUrecords.realcost,"
                + "AUrecords.useCost as stockmoney, OutCost as outmoney, (AUrecords.useCost + AUrecords.OutCost) as costmoney, waretable.WareName,waretable.Barcode,waretable.standard,"
                + "employeetable.Name as costmanname, Staffname as outmanname from A_Assetsadjust as qftable join T_Assetsadjustrecords AUrecords "
                + "on AUrecords.AuNum = qftable.AuNum join T_Warestock waretable on AUrecords.warecordid = waretable.recordid join T_UserConfig employeetable on employeetable.ID = AUrecords.employee_id "
                + "where AUrecords.AuNum = @aKey";
            // The document number is bound as a parameter, and no money filter is applied, so
            // zero-cost records of that document are included.
            SqlCeParameter[] sqlCeParameters = new SqlCeParameter[]
				{
					new SqlCeParameter("@aKey", billnum)
				};
            SqlDB mySqlDB = new SqlDB();
            // The formatting flags and error handling are the same as in GetSummary.
            flag = mySqlDB.ExecQuerySql(text, sqlCeParameters, ref error, this.bXmlFormat, this.bWithSchema);
            this.OutParameter = error;
            return flag;
        }

        /// <summary>
        /// 获取汇总信息
        /// </summary>
        /// <returns></returns>
        public bool GetSynthesis(string condition)
        {
            // Uses the same joined select as GetSummary but filters on the computed real cost
            // instead of the money columns.
            bool ret = false;
            string error = "";
            string sql = @"select AUrecords.AuNum,AUrecords.taskflag,AUrecords.Intime,AUrecords.costprice,AUrecords.outprice,AUrecords.realcost,
(AUrecords.useCost + AUrecords.outCost) as costmoney,
OutCost as outmoney,
useCost as stockmoney, waretable.WareName,waretable.Barcode,waretable.standard,
employeetable.Name as costmanname,
Staffname as outmanname
from A_Assetsadjust as qftable join T_Assetsadjustrecords AUrecords 
on AUrecords.AuNum = qftable.AuNum
join T_Warestock waretable on AUrecords.WarecordId = waretable.RecordId 
join T_UserConfig employeetable on employeetable.ID = AUrecords.employee_id ";

            string wherSql = "";
            // The caller's condition is combined with the filter in the same way as in GetSummary.
            SqlCeParameter[] sqlCeParameters = ConditionHelper.GetParameters(condition, out wherSql);
            if (!string.IsNullOrEmpty(wherSql))
            {
                wherSql += " and ";
            }
            else
            {
                wherSql = " where ";
            }
            // Only records whose real cost is nonzero are kept. For example, -1.5 or 2.50 stays
            // and 0 is excluded.
            wherSql += "AUrecords.realcost<>0 ";
            sql += wherSql;

            SqlDB mySqlDB = new SqlDB();
            ret = mySqlDB.ExecQuerySql(sql, sqlCeParameters, ref error, this.bXmlFormat, this.bWithSchema);
            // OutParameter always receives the error string from the query call.
            this.OutParameter = error;
            return ret;
        }
    }
}
