/*
 * Exposes database maintenance operations on top of the SqlDB helper: running an external upgrade
 * program, running Base64-encoded SQL, reading a table's columns, bulk inserting or updating rows
 * from a DataTable, and repairing, shrinking, compacting or switching the database file. Each
 * method creates its own SqlDB instance and returns a bool. Result text or error messages go back
 * through OutParameter or SetOutValue from BussLogicBase. Row data arrives as XML or JSON, chosen
 * by bXmlFormat, and each row becomes one parameterized statement queued on a single helper and
 * run as one transaction.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Data.SqlServerCe;
using Database;
using Utility;

namespace LogicLayer
{
    public class dbMaintenance : BussLogicBase
    {
        public dbMaintenance()
            : base()
        {

        }
        /// <summary>
        /// Forwards the format options to the base class, which supplies the bXmlFormat and
        /// bWithSchema values read by the query and sync methods.
        /// </summary>
        public dbMaintenance(string bXmlFormat, string bWithSchema)
            : base(bXmlFormat, bWithSchema)
        {

        }
        /// <summary>
        /// 更新数据库
        /// </summary>
        public bool DbUpdate()
        {
            try
            {
                Log.Error(this.GetType().ToString(), "开始更新数据库");
                // The upgrade program is found relative to the application's base directory, so it
                // must sit in a dbupgrade subfolder beside the application.
                string filename = AppDomain.CurrentDomain.BaseDirectory + "dbupgrade\\DraveLin.exe";
                // Any nonzero value returned by StartProcess counts as failure; exceptions are
                // caught and their message is passed to SetOutValue.
                int ret = CommonMethod.StartProcess(filename, "", false, true, false);
                if (ret != 0)
                {
                    Log.Error(this.GetType().ToString(), "更新数据库失败");
                    return false;
                }
                Log.Error(this.GetType().ToString(), "更新数据库成功");
                return true;
            }
            catch (Exception ex)
            {
                SetOutValue(ex.Message);
                return false;
            }
        }

        public bool DoSQL(string strSQL)
        {
            try
            {
                string strParam = "";
                // The SQL arrives Base64-encoded and is decoded first; a malformed string throws
                // and ends in the catch block.
                strSQL = Base64Code.Base64Decode(strSQL);
                SqlDB dbHandle = new SqlDB();
                int iRtn = dbHandle.ExecNonQuerySql(strSQL, null, ref strParam);
                // One or more affected rows returns true and copies strParam out. Zero rows still
                // succeeds when strParam stays empty, as with an UPDATE matching nothing. Zero
                // rows with text in strParam returns false without setting OutParameter.
                if (iRtn >= 1)
                {
                    OutParameter = strParam;
                    return true;
                }
                else if (string.IsNullOrEmpty(strParam))
                    return true;

                return false;
            }
            catch (Exception e)
            {
                SetOutValue(e.Message);
                return false;
            }
        }

        public bool GetLocalTableName(string strTableName)
        {
            string strValue = null;
            //完成具体的业务逻辑部分
            string strSQL = string.Format("select * from [{0}] where 1<>1", (strTableName ?? "").Replace("]", "]]"));
            SqlDB dbHandle = new SqlDB();
            bool bRtn = dbHandle.ExecQuerySql(strSQL, null, ref strValue, bXmlFormat, bWithSchema);
            OutParameter = strValue;
            return bRtn;
        }

        public bool TableDataSync(string strTableName, string strTableData)
        {
            try
            {
                DataTable table;
                // bXmlFormat decides whether strTableData is parsed as XML or as JSON.
                if (bXmlFormat)
                {
                    table = Utility.XMLDataSetConverter.XMLToDataTable(strTableData);
                }
                else
                {
                    table = Json2DataTable.JsonToDataTableWithJsonNet(strTableData);
                }
                // A null or empty table counts as failure and leaves no out message.
                if (table == null || table.Rows.Count == 0)
                {
                    return false;
                }
                if (!InsertTable(strTableName, table))
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                SetOutValue(ex.Message);
                return false;
            }
            return true;
        }

        public bool InsertTable(string strTableName, DataTable table)
        {
            string strValue = null;

            if (table == null)
                return false;

            SqlDB sqlHelper = new SqlDB();
            List<SqlCeParameter> parlist = new List<SqlCeParameter>();
            for (int i = 0; i < table.Rows.Count; i++)
            {
                // The list is reused and cleared for each row. ToArray at AddSQL copies the
                // current parameters, so earlier rows keep their own values.
                parlist.Clear();
                DataRow dr = table.Rows[i];

                string strCol = "";
                string strForCol = "";

                for (int j = 0; j < table.Columns.Count; j++)
                {
                    DataColumn tableCol = table.Columns[j];
                    // Each cell is turned into a string and then converted back to the column's
                    // DataType, so a DBNull cell reaches ToType as an empty string.
                    string value = dr[j].ToString();

                    strCol += "," + QuoteName(tableCol.ColumnName);
                    strForCol += ",@colValue" + j;

                    object obj = Utility.StringConvert.ToType(tableCol.DataType, value);

                    parlist.Add(new SqlCeParameter("@colValue" + j, obj));
                }

                // Substring(1) drops the leading comma. It is skipped when the table has no
                // columns.
                if (!string.IsNullOrEmpty(strCol))
                    strCol = strCol.Substring(1);

                if (!string.IsNullOrEmpty(strForCol))
                    strForCol = strForCol.Substring(1);

                string strSQL = string.Format("insert into {0} ({1}) values ({2});",
                   QuoteName(strTableName), strCol, strForCol);

                sqlHelper.AddSQL(strSQL, parlist.ToArray());
            }

            // All queued statements run together in one transaction. A table with no rows still
            // reaches this call with nothing queued.
            bool result = sqlHelper.ExecSQLTran(ref strValue);
            return result;
        }

        public bool UpdateTable(string strTableName, DataTable table, string where)
        {
            string strValue = null;

            if (table == null)
                return false;

            SqlDB sqlHelper = new SqlDB();
            List<SqlCeParameter> parlist = new List<SqlCeParameter>();
            for (int i = 0; i < table.Rows.Count; i++)
            {
                parlist.Clear();
                DataRow dr = table.Rows[i];

                string strSet = "";

                for (int j = 0; j < table.Columns.Count; j++)
                {
                    DataColumn tableCol = table.Columns[j];
                    string value = dr[j].ToString();

                    strSet += string.Format(",{0}=@colValue{1}", QuoteName(tableCol.ColumnName), j);

                    object obj = Utility.StringConvert.ToType(tableCol.DataType, value);

                    parlist.Add(new SqlCeParameter("@colValue" + j, obj));
                }

                if (!string.IsNullOrEmpty(strSet))
                    strSet = strSet.Substring(1);

                string strSQL = string.Format("update {0} set {1} {2}",
                   QuoteName(strTableName), strSet, where);

                sqlHelper.AddSQL(strSQL, parlist.ToArray());
            }

            bool result = sqlHelper.ExecSQLTran(ref strValue);
            return result;
        }

        private static string QuoteName(string name)
        {
            // Brackets an identifier and doubles any ] inside it. Null becomes [].
            return "[" + (name ?? "").Replace("]", "]]") + "]";
        }

        /// <summary>
        /// 执行数据库查询语句
        /// </summary>
        public bool QuerySQL(string strSQL)
        {
            try
            {
                string strParam = "";
                // The decoded query result is serialized according to bXmlFormat and bWithSchema
                // and returned through OutParameter.
                strSQL = Base64Code.Base64Decode(strSQL);
                SqlDB sqlHelper = new SqlDB();
                bool bRtn = sqlHelper.ExecQuerySql(strSQL, null, ref strParam, bXmlFormat, bWithSchema);
                OutParameter = strParam;
                return bRtn;
            }
            catch (Exception e)
            {
                SetOutValue(e.Message);
                return false;
            }
        }

        private bool CreateDB(string CreateString, string filename)
        {
            SqlDB sqlHelper = new SqlDB();
            // The helper's ErrMsg is copied to OutParameter whatever the outcome.
            bool ret = sqlHelper.CreateSqlCeDatabaseFile(CreateString, filename);
            OutParameter = sqlHelper.ErrMsg;
            return ret;
        }
        /// <summary>
        /// Repair, Shrink and Compact follow the same pattern: the helper's bool is returned and
        /// its ErrMsg is placed in OutParameter.
        /// </summary>
        public bool Repair()
        {
            SqlDB sqlHelper = new SqlDB();
            bool ret = sqlHelper.RepairDb();
            OutParameter = sqlHelper.ErrMsg;
            return ret;

        }
        public bool Shrink()
        {
            SqlDB sqlHelper = new SqlDB();
            bool ret = sqlHelper.ShrinkDb();
            OutParameter = sqlHelper.ErrMsg;
            return ret;
        }
        public bool Compact()
        {
            SqlDB sqlHelper = new SqlDB();
            // CompactDb is called with an empty string argument.
            bool ret = sqlHelper.CompactDb("");
            OutParameter = sqlHelper.ErrMsg;
            return ret;
        }
        /// <summary>
        /// 连接数据库备份路径
        /// </summary>
        public bool ConnectBackupDb(string dbFileFullPath)
        {
            SqlDB sqlHelper = new SqlDB();
            string result = null;
            try
            {
                // The backup connection string is set before opening. The finally block closes the
                // connection on every path, so this call only tests that the file can be opened.
                sqlHelper.SetBackupDbConnectString(dbFileFullPath);
                if (sqlHelper.OpenBackupDb(ref result))
                {
                    this.SetOutValue("连接备份数据库成功");
                    return true;
                }
                else
                {
                    this.SetOutValue(result);
                    return false;
                }
            }
            catch (System.Exception ex)
            {
                this.SetOutValue(ex.Message);
                return false;
            }
            finally
            {
                sqlHelper.CloseDB();
            }
        }
        /// <summary>
        /// 更改数据库文件
        /// </summary>
        public bool ChangeDatabase(string dbFileFullPath)
        {
            // The switch happens only after ConnectBackupDb has opened the new file successfully.
            // SqlDB.ChangeDatabase is called on the type, not on an instance.
            bool isRight = ConnectBackupDb(dbFileFullPath);
            if (isRight)
            {
                SqlDB.ChangeDatabase(dbFileFullPath);
            }
            return isRight;
        }
    }
}
