/*
 * Records batches of sale-price changes and applies them to items. AddDatas splits a '#'-separated
 * summary into five fields and reads item rows from XML. For each row it queues an insert into
 * _Top_SalePriceModify, built from that row's non-empty columns, plus an update of the item's
 * price in _Top_WareInfo. It queues one summary record last and runs the whole queue with
 * ExecSQLTran. IsColumnName vets the XML column names that are spliced into the insert text, and
 * GetSynthesis appends a ConditionHelper filter plus WarehouseType=1 to a fixed command text.
 */
namespace LogicLayer
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlServerCe;
    using Utility;

    public class SalePriceModify : BussLogicBase
    {
        public bool AddDatas(string sumInfos, string warecoeds)
        {
            try
            {
                string[] splitSums = sumInfos.Split(new char[] { '#' });
                // The summary needs at least five '#'-separated fields, and any after the fifth
                // are ignored. For example, "1#10#2#20#001" gives insertType 1, insertID 10,
                // updateType 2, updateID 20 and branch_Code 001.
                if (splitSums.Length < 5)
                {
                    base.OutParameter = "汇总信息错误";
                    return false;
                }
                string insertType = splitSums[0];
                string insertID = splitSums[1];
                string updateType = splitSums[2];
                string updateID = splitSums[3];
                string branch_Code = splitSums[4];
                DataTable datas = XMLDataSetConverter.XMLToDataTable(warecoeds);
                // When the XML yields no table, the method returns true with nothing queued, so
                // not even the summary record is written.
                if (datas == null)
                {
                    return true;
                }
                // Every column name is checked before any statement is queued, because the names
                // go straight into the insert's SQL text. One bad name rejects the whole batch.
                foreach (DataColumn dataColumn in datas.Columns)
                {
                    if (!IsColumnName(dataColumn.ColumnName))
                    {
                        base.OutParameter = "列名错误";
                        return false;
                    }
                }
                Database.SqlDB dbo = new Database.SqlDB();
                string strSQL;
                int i = 0;
                while (i < datas.Rows.Count)
                {
                    string columnName = "";
                    string paramName = "";
                    DataRow row = datas.Rows[i];
                    List<SqlCeParameter> lstParams = new List<SqlCeParameter>();
                    int j = 0;
                    while (j < datas.Columns.Count)
                    {
                        DataColumn column = datas.Columns[j];
                        string drVal = row[j].ToString();
                        // Empty cells are left out of both the column list and the parameters, so
                        // each row's insert can name different columns.
                        if (!string.IsNullOrEmpty(drVal))
                        {
                            columnName = columnName + "," + column.ColumnName;
                            paramName = paramName + ",@" + column.ColumnName;
                            // Equals is case-sensitive here, so a column named WARE_CODE falls
                            // through to the plain-string branch.
                            if ((((column.ColumnName.Equals("ware_Code") || column.ColumnName.Equals("UpdateEmployee")) || column.ColumnName.Equals("UpdateType")) || column.ColumnName.Equals("Branch_Code")))
                            {
                                lstParams.Add(new SqlCeParameter("@" + column.ColumnName, Utility.StringConvert.str2int32(drVal)));
                            }
                            else if ((((column.ColumnName.Equals("ware_SalePrice") || column.ColumnName.Equals("ware_FXPrice")) || column.ColumnName.Equals("ware_MemberPrice")) || column.ColumnName.Equals("microMarketPrice")))
                            {
                                // Price columns go through str2double2, and every other non-empty
                                // column is passed as its raw string.
                                lstParams.Add(new SqlCeParameter("@" + column.ColumnName, Utility.StringConvert.str2double2(drVal)));
                            }
                            else
                            {
                                lstParams.Add(new SqlCeParameter("@" + column.ColumnName, drVal));
                            }
                        }
                        j++;
                    }
                    // Each list entry starts with a comma, which fits after InsertType. A row
                    // holding only ware_Code 5 and ware_SalePrice 9.9 gives "Insert Into
                    // _Top_SalePriceModify(InsertType,ware_Code,ware_SalePrice)
                    // VALUES(@InsertType,@ware_Code,@ware_SalePrice)".
                    strSQL = string.Format("Insert Into _Top_SalePriceModify(InsertType{0}) VALUES(@InsertType{1})", columnName, paramName);
                    // InsertType here takes insertType, the first field; the record's flag takes
                    // branch_Code, the fifth.
                    lstParams.Add(new SqlCeParameter("@InsertType", insertType));
                    SqlCeParameter[] cmdParms = lstParams.ToArray();
                    dbo.AddSQL(strSQL, cmdParms);
                    strSQL = "Update _Top_WareInfo set ware_SalePrice = @salePrice,ware_SalePriceChangeDate = GETDATE() where  ware_Code=@wareCode ";
                    // The item's sale price is set from ware_SalePrice. Each row must have
                    // ware_SalePrice and Ware_Code columns, or the row lookup throws and nothing
                    // is committed.
                    cmdParms = new SqlCeParameter[] { new SqlCeParameter("@salePrice", Utility.StringConvert.str2double2(row["ware_SalePrice"].ToString())), new SqlCeParameter("@wareCode", row["Ware_Code"].ToString()) };
                    dbo.AddSQL(strSQL, cmdParms);
                    i++;
                }
                // The summary record is queued after all item statements, so it runs in the same
                // ExecSQLTran call as they do.
                strSQL = "Insert Into _Top_SalePriceModifyRecord(InsertType,InsertID,UpdateType,UpdateID,flag) values(@insertType,@insertID,@updateType,@updateID,@flag)";
                SqlCeParameter[] recordParms = new SqlCeParameter[] { new SqlCeParameter("@insertType", insertType), new SqlCeParameter("@insertID", insertID), new SqlCeParameter("@updateType", updateType), new SqlCeParameter("@updateID", updateID), new SqlCeParameter("@flag", branch_Code) };
                dbo.AddSQL(strSQL, recordParms);
                string msg = "";
                bool flag2 = dbo.ExecSQLTran(ref msg);
                if (!flag2)
                {
                    base.OutParameter = msg;
                }
                return flag2;
            }
            catch (Exception)
            {
                // Exceptions return false without setting OutParameter.
                return false;
            }
        }

        /// <summary>
        /// Accepts only non-empty names made of letters, digits and underscores.
        /// char.IsLetterOrDigit also accepts non-ASCII letters and digits.
        /// </summary>
        private static bool IsColumnName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }
            foreach (char c in name)
            {
                if (!char.IsLetterOrDigit(c) && c != '_')
                {
                    return false;
                }
            }
            return true;
        }

        public bool GetSynthesis(string condition)
        {
            bool flag = false;
            string strMsg = "";
            string strSQL = "ACalWareStorageEqualSale_Schedule";
            string strWhere = "";
            // ConditionHelper returns the parameters and sets strWhere. A non-empty strWhere gets
            // " and " appended, and an empty one is replaced by " where ", so WarehouseType=1
            // always ends the filter.
            SqlCeParameter[] cmdParms = ConditionHelper.GetParameters(condition, out strWhere);
            if (!string.IsNullOrEmpty(strWhere))
            {
                strWhere = strWhere + " and ";
            }
            else
            {
                strWhere = " where ";
            }
            strWhere += " WarehouseType=1 ";
            strSQL += strWhere;
            Database.SqlDB dbo = new Database.SqlDB();
            flag = dbo.ExecQuerySql(strSQL, cmdParms, ref strMsg, base.bXmlFormat, base.bWithSchema);
            base.OutParameter = strMsg;
            return flag;
        }
    }
}
