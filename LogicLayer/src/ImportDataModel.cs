/*
 * Saves, deletes and lists named import models. Save and delete each run one parameterised
 * non-query and succeed only when at least one row is affected. The list is a parameterless query
 * whose result is returned through OutParameter.
 */
using Database;
using System.Data.SqlServerCe;

namespace LogicLayer
{
    public class ImportDataModel : BussLogicBase
    {
        public bool SaveModel(string modelname, string modeldata, int modeltype, bool bAddFlag)
        {
            string tSql = "";
            bool bRetVal = false;
            // bAddFlag chooses between SPM_SaveModel_1 and SPM_SaveModel_2; both receive the same
            // name, data and type parameters.
            if (bAddFlag)
            {
                tSql = CommonStr.SqlText1L.SPM_SaveModel_1;
            }
            else
            {
                tSql = CommonStr.SqlText1L.SPM_SaveModel_2;
            }

            SqlCeParameter[] tSqlCeParameterArray = new SqlCeParameter[]{   
                new SqlCeParameter(CommonStr.SqlParamNameL.PRM_ModelName,(object)modelname),
                new SqlCeParameter(CommonStr.SqlParamNameL.PRM_ModelData,(object)modeldata),
                new SqlCeParameter(CommonStr.SqlParamNameL.PRM_FileType,(object)modeltype)
            };

            string retStr = null;
            SqlDB sqlDB = new SqlDB();

            // OutParameter is set only when a row was affected. Otherwise the method returns
            // false, OutParameter keeps its earlier value, and the text in retStr is dropped.
            if (sqlDB.ExecNonQuerySql(tSql, tSqlCeParameterArray, ref retStr) >= 1)
            {
                OutParameter = retStr;
                bRetVal = true;
            }

            return bRetVal;
        }

        public bool DelModel(string modelname)
        {
            string tSql = "";
            bool bRetVal = false;
            tSql = CommonStr.SqlText1L.SPM_DelModel;

            SqlCeParameter[] tSqlCeParameterArray = new SqlCeParameter[] {  
                new SqlCeParameter(CommonStr.SqlParamNameL.PRM_ModelName,(object)modelname)
            };

            string retStr = null;
            SqlDB sqlDB = new SqlDB();

            // Follows the same rule as SaveModel, so a delete that matches no model name returns
            // false.
            if (sqlDB.ExecNonQuerySql(tSql, tSqlCeParameterArray, ref retStr) >= 1)
            {
                OutParameter = retStr;
                bRetVal = true;
            }

            return bRetVal;
        }

        public bool GetModelList()
        {
            bool ret = false;
            string retStr = "";
            string tSql = CommonStr.SqlText1L.SPM_GetModelList;

            Database.SqlDB sqlDB = new Database.SqlDB();
            ret = sqlDB.ExecQuerySql(tSql, (SqlCeParameter[])null, ref retStr, bXmlFormat, bWithSchema);
            OutParameter = retStr;
            return ret;
        }
    }
}
