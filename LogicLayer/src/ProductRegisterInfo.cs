/*
 * Reads and writes the product registration rows in table T_CPSQXX. GetRegisterInfo queries a
 * fixed column list and returns it through OutParameter in the format set by the inherited flags.
 * SaveRegisterInfo parses an XML map of field values and checks whether any row already exists.
 * That check picks the statement marked as modify or the one marked as add, and the same eight
 * parameters are bound to whichever is chosen.
 */
using System;
using Database;
using Utility;
using System.Data;
using System.Data.SqlServerCe;

namespace LogicLayer
{
    /// <summary>
    /// 产品注册信息
    /// </summary>
    public class ProductRegisterInfo : BussLogicBase
    {
        /// <summary>
        /// 获取产品注册信息
        /// </summary>
        /// <returns></returns>
        public  bool GetRegisterInfo()
        {
            bool success = false;
            string xmlDatas = "";
            string sql = string.Format(@"select xtbm,gxsj,cpbm,sqnf,sqyf,sqyts,scbm,machineSN,sjhm,servertime from T_CPSQXX ");
            SqlDB db = new SqlDB();
            // Passes null parameters because the query text has no placeholders.
            success = db.ExecQuerySql(sql, null, ref xmlDatas, this.bXmlFormat, this.bWithSchema);
            this.OutParameter = xmlDatas;
            return success;
        }





        
        /// <summary>
        /// 产品注册信息保存
        /// </summary>
        /// <param name="strXmlRegisterInfo"></param>
        /// <returns></returns>
        public  bool SaveRegisterInfo(string strXmlRegisterInfo)
        {
            string err = "";
            // Any exception, including malformed XML in FromXml, goes to SetOutValue and gives
            // false.
            try
            { 
                //参数
                Utility.Xml2Map map = new Xml2Map();
                map.FromXml(strXmlRegisterInfo);
                // Appending "" turns a null value into an empty string, so each field is bound as
                // text even when its key is absent from the XML.
                string xtbm = map.GetValue(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(334352)) + "";
                string gxsj = map.GetValue(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(334378)) + "";
                string cpbm = map.GetValue(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(213210)) + "";
                string snf = map.GetValue(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(334394)) + "";
                string syf = map.GetValue(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(334402)) + "";
                string sqts = map.GetValue(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(334418)) + "";
                string scbm = map.GetValue(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(334438)) + "";
                string xuliehao = map.GetValue(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(213192)) + "";

                //id
                string count_sql = rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(334458);
                SqlDB db1 = new SqlDB();
                DataTable cpsqdt = db1.ExecQuerySqlLocal(count_sql, null, ref err);
                string action = "";
                // One or more existing rows picks the modify statement and none picks add. A
                // failed query that returns a null table also falls into the add branch.
                if (cpsqdt != null && cpsqdt.Rows.Count >= 1)
                {
                    action = rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(334534);//修改
                }
                else
                {
                    action = rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(334876);//增加
                }





                // These eight parameters are bound unchanged whichever statement was picked.
                SqlCeParameter[] values = new SqlCeParameter[]{ 
                    new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(335240),xtbm),
                    new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(222696),gxsj),
                    new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(214332),cpbm),
                    new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(335268),snf),
                    new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(335278),syf), 
                    new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(335296),sqts),
                    new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(335318),scbm),
                    new SqlCeParameter(rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(214312),xuliehao)
                    };
                string exec_sql = action;
                int count = db1.ExecNonQuerySql(exec_sql, values, ref err);
                // Success means at least one affected row, and OutParameter then receives err as
                // the two database calls left it. A zero count returns false and leaves
                // OutParameter untouched.
                if (count >= 1)
                {
                    OutParameter = err;
                    return true ;
                }
                return false;
            }
            catch (Exception ex)
            {
                SetOutValue(ex.Message);
                return false;
            }            
        }
    }
}
