/*
 * Stores and reads hidden-column settings keyed by operator code, page and remark. SaveDatas
 * queues two parameterised statements on one SqlDB and runs them together with ExecSQLTran.
 * GetHidColumns queries by the same three keys and leaves the result in OutParameter.
 */
using System;
using Database;
using System.Data.SqlServerCe;

namespace LogicLayer
{
    public class HideInfo : BussLogicBase
    {
        public bool SaveDatas(string opcode, string page,string remark,string hidcols)
        {
            SqlDB sqlDB = new SqlDB();

            string sql = CommonStr.SqlText1L.HD_SaveDatas1;
            // int.Parse runs here, outside the try below, so a non-numeric page throws to the
            // caller instead of returning false.
            SqlCeParameter[] sqlParams = new SqlCeParameter[] 
            {
                new SqlCeParameter(CommonStr.SqlParamNameL.PS_Opcode, (object)opcode),
                new SqlCeParameter(CommonStr.SqlParamNameL.PS_Page, (object)(int.Parse(page))),
                new SqlCeParameter(CommonStr.SqlParamNameL.PS_Remark, (object)remark)
            };
            sqlDB.AddSQL(sql, sqlParams);

            sql = CommonStr.SqlText1L.HD_SaveDatas2;
            sqlParams = new SqlCeParameter[]
            {
                new SqlCeParameter(CommonStr.SqlParamNameL.PS_Opcode, (object)opcode),
                new SqlCeParameter(CommonStr.SqlParamNameL.PS_Page, (object)page),
                new SqlCeParameter(CommonStr.SqlParamNameL.PS_HidCols, (object)hidcols),
                new SqlCeParameter(CommonStr.SqlParamNameL.PS_Remark, (object)remark)
            };
            sqlDB.AddSQL(sql, sqlParams);

            try
            {
                string retStr = "";
                // OutParameter is written only on failure, carrying the error text; on success it
                // keeps whatever it held before. A SystemException from the batch is swallowed and
                // yields false, with OutParameter unchanged.
                bool ret = sqlDB.ExecSQLTran(ref retStr);
                if (!ret)
                {
                    OutParameter = retStr;
                }
                return ret;
            }
            catch (SystemException )
            {
            }

            return false;
        }

        public bool GetHidColumns(string opcode, string page, string remark)
        {
            bool ret = false;
            string retStr = "";
            string sql = CommonStr.SqlText1L.HD_GetHidColumns;
            SqlCeParameter[] sqlParams =new SqlCeParameter[]{ 
                new SqlCeParameter(CommonStr.SqlParamNameL.PS_Opcode, (object)opcode),
                new SqlCeParameter(CommonStr.SqlParamNameL.PS_Page, (object)(int.Parse(page))),
                new SqlCeParameter(CommonStr.SqlParamNameL.PS_Remark, (object)remark)};

            SqlDB sqlDB = new SqlDB();
            // OutParameter receives the result text whether or not the query succeeded.
            ret = sqlDB.ExecQuerySql(sql, sqlParams, ref retStr, bXmlFormat, bWithSchema);
            OutParameter = retStr;
            return ret;
        }
    }
}
