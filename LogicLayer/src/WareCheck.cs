/*
 * Reads and replaces the per-shop list of key goods kept in VIP_WARE_MARKDOWN. Save takes an XML
 * table of ware_code, shop_code and state rows. For each distinct shop in that table it adds a
 * delete of the shop's existing rows, then adds the inserts. Everything runs in one ExecSQLTran
 * call.
 */
using System;
using System.Data;
using Database;
using Utility;
using System.Data.SqlServerCe;


namespace LogicLayer
{
    public class WareCheck : BussLogicBase
    {
        /// <summary>
        /// 查询个体商店设置详细信息
        /// </summary>
        /// <returns></returns> 
        public bool Get(string shopcode)
        {
            // Returns all VIP_WARE_MARKDOWN rows for one shop, formatted per the inherited
            // bXmlFormat and bWithSchema flags.
            bool result = false;
            string strResult = "";

            string sql = @"SELECT *
                                 FROM VIP_WARE_MARKDOWN where shop_code=@shopcode";
            SqlCeParameter[] parms = new SqlCeParameter[] { 
new SqlCeParameter("@shopcode", (object)shopcode) };

            SqlDB db = new SqlDB();
            result = db.ExecQuerySql(sql, parms, ref strResult,
                bXmlFormat, bWithSchema);
            OutParameter = strResult;
            return result;
        }



        /// <summary>
        /// 设置单店重点商品
        /// </summary>
        /// <param name="strXmlRepairSetInfo"></param>
        /// <returns></returns>
        public bool Save(string strXmlRepairSetInfo)
        {
            // Any exception, for example a row lacking one of the three expected columns, returns
            // false without setting OutParameter.
            try
            {
                DataTable dtImport = XMLDataSetConverter.XMLToDataTable(strXmlRepairSetInfo);
                if (dtImport == null)//如果要转换的表为空
                {
                    // On a null conversion the error text is appended to the raw input string.
                    OutParameter = strXmlRepairSetInfo + EditWCCBS.bRes_DamageImportParamError;
                    return false;
                }
                SqlDB db = new SqlDB();

                // Only the shops present in the import are cleared; other shops keep their lists.
                string strSql = @"DELETE FROM VIP_WARE_MARKDOWN WHERE SHOP_CODE = @shop_code";
                // ToTable(true, "shop_code") yields distinct shop codes, so each shop is deleted
                // once. All deletes are added before any insert, so the new rows are not removed.
                foreach (DataRow shop in dtImport.DefaultView.ToTable(true, "shop_code").Rows)
                    db.AddSQL(strSql, new SqlCeParameter("@shop_code", (object)shop["shop_code"].ToString()));

                strSql = @"
INSERT INTO VIP_WARE_MARKDOWN(ware_code,shop_code,state) 
VALUES(@ware_code,@shop_code,@state) ";
                for (int j = 0; j < dtImport.Rows.Count; j++)
                {
                    // ware_code is converted with str2int16 and state with str2int8 before
                    // binding. shop_code stays text.
                    SqlCeParameter[] paramsss = 
						{
                        new SqlCeParameter("@ware_code",(object)StringConvert.str2int16(dtImport.Rows[j]["ware_code"].ToString())),
                        new SqlCeParameter("@shop_code", (object)dtImport.Rows[j]["shop_code"].ToString()),
                        new SqlCeParameter("@state", (object)StringConvert.str2int8(dtImport.Rows[j]["state"].ToString()))							
					}; //对参数进行赋值



                    db.AddSQL(strSql, paramsss);//存储到数据库访问组件中
                }


                //执行SQL事务处理
                string sErrMsg = "";
                bool blnR = db.ExecSQLTran(ref sErrMsg);
                if (!blnR)
                {
                    OutParameter = sErrMsg;
                }
                return blnR;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
