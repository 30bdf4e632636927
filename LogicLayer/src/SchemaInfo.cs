/*
 * Adds to the schema info every version number from 203 up to curVersion that the existence check
 * does not find. All additions run in one transaction.
 */
using System;
using Database;
using System.Data.SqlServerCe;

namespace LogicLayer
{
    /// <summary>
    /// 模式信息
    /// </summary>
    public class SchemaInfo : BussLogicBase
    {
        /// <summary>
        /// 升级历史版本
        /// </summary>
        /// <param name="curVersion">产品当前版本</param>
        /// <returns>升级结果</returns>
        public bool UpdateHistoryVer(double curVersion)
        {
            string sqlText = ""; //sql语句
            int iMinVersion = 203; //最小版本 特殊
            int i ;
            SqlDB sqlDB = new SqlDB();
            try
            {
                i = 0;
                while (true)
                {
                    // Example: curVersion 205.5 visits 203, 204 and 205, then stops at 206; a
                    // curVersion below 203 queues nothing.
                    int j = iMinVersion + i; //增加的历史版本
                    if (j > curVersion)
                        break;

                    //在schemainfo中加记录
                    sqlText = string.Format(Belrinor.UrlModel.DbConstant.OIOMMFUVRACSG423sajDMdc2ha7R, j);  
                    // Each existence check runs at once outside the transaction, while the
                    // additions are only queued.
                    if (!CommonTool.IsExistRecord(sqlText, null))
                    {
                        //模式升级时，加入到历史版本
                        sqlText = string.Format(Belrinor.UrlModel.DbConstant.OIOMMFUVRACSG423sajDMdc22bGHbre8, j);
                        sqlDB.AddSQL(sqlText, null);
                    }
                    ++i;  
                }

                string ErrInfo = "";
                // Runs even when nothing was queued; the error text is discarded and only the
                // result is returned.
                bool bRet = sqlDB.ExecSQLTran(ref ErrInfo);

                return bRet;
            }
            catch (Exception ex)
            {
                // Exceptions, including one from an existence check, return false.
                return false;
            }
        }
    }
}
