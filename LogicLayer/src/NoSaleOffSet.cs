/*******************************************************
 * 类名:业务逻辑类 
 * 日期:2013-7-10
 * 功能描述:禁售分货设置
 ********************************************************/

using System;
using Database;
using System.Data.SqlServerCe;
using System.Data;
using Utility;

namespace LogicLayer
{
    /// <summary>
    /// Reads and replaces the no-sale distribution settings of one shop in Ord_NoSaleOff, keyed by
    /// shopcode; query results and error text go out through the inherited OutParameter.
    /// </summary>
    public class NoSaleOffSet : BussLogicBase 
    {
        /// <summary>
        /// 根据门店得到禁售分货信息 
        /// </summary>
        /// <returns></returns>
        public bool Get(string shopcode)
        {
            bool bRet = false;
            string errMsg = "";
            // Returns the stored columns for the one shop, in the format chosen by the inherited
            // bXmlFormat and bWithSchema flags.
            string sql = @"select shopcode,typeid,itemcode,minvalue,maxvalue  from   Ord_NoSaleOff where shopcode=@shopcode ";
            SqlCeParameter[] para = new SqlCeParameter[]{
                new SqlCeParameter("@shopcode",shopcode)
            };
            SqlDB db = new SqlDB();
            bRet = db.ExecQuerySql(sql, para, ref errMsg, bXmlFormat, bWithSchema);
            OutParameter = errMsg;
            return bRet;
        }
        /// <summary>
        /// 获取对应门店禁首分货信息
        /// </summary>
        /// <param name="shopcode"></param>
        /// <returns></returns>
        public bool GetAll(string shopcode)
        {
            bool bRet = false;
            string errMsg = "";
            // The columns are renamed for the caller: itemcode comes back as pbm, the name Save
            // reads, and typeid is returned twice, once as type_name.
            string sql = @"select itemcode as pbm,category,typeid, shopcode,typeid as type_name,minvalue,maxvalue  from   Ord_NoSaleOff where shopcode=@shopcode";
            SqlCeParameter[] para = new SqlCeParameter[]{
                new SqlCeParameter("@shopcode",shopcode)
            };
            SqlDB db = new SqlDB();
            bRet = db.ExecQuerySql(sql, para, ref errMsg, bXmlFormat, bWithSchema);
            OutParameter = errMsg;
            return bRet;
        }

        /// <summary>
        /// 禁售分货信息保存
        /// </summary>
        /// <param name="recvshopcode"></param>
        /// <param name="opcode"></param>
        /// <param name="strXmlNoRateInfo"></param>
        /// <returns></returns>
        public bool Save(string recvshopcode, string opcode, string strXmlNoRateInfo)
        {
            try
            {
                SqlDB db = new SqlDB();
                DataTable dt = XMLDataSetConverter.XMLToDataTable(strXmlNoRateInfo);

                // A null table means the XML gave no rows to store, and the else branch only
                // clears the shop.
                if (dt != null)
                {
                    // Deleting the shop's rows first and queuing the inserts in the same
                    // transaction makes a save replace the whole set; if any insert fails, the old
                    // rows stay.
                    string sql = @"delete from Ord_NoSaleOff where shopcode=@shopcode";
                    db.AddSQL(sql, new SqlCeParameter[] { new SqlCeParameter("@shopcode", recvshopcode) });
                    sql = @"insert into Ord_NoSaleOff (shopcode,category,typeid,itemcode,minvalue,maxvalue,status,opcode) 
					 values (@shopcode,@category,@typeid,@itemcode,@minvalue,@maxvalue,@status,@opcode)";
                    for (int i = 0; i < dt.Rows.Count; i++)//遍历行
                    {
                        // shopcode and opcode come from the arguments for every row; category,
                        // typeid, minvalue, maxvalue and status are converted with str2int16 and
                        // itemcode is read from the pbm column.
                        SqlCeParameter[] para = new SqlCeParameter[]{
                    new SqlCeParameter("@shopcode",recvshopcode),
                    new SqlCeParameter("@category",StringConvert.str2int16(dt.Rows[i]["category"].ToString())),
                    new SqlCeParameter("@typeid",StringConvert.str2int16(dt.Rows[i]["typeid"].ToString())),
                    new SqlCeParameter("@itemcode",dt.Rows[i]["pbm"].ToString()),
                    new SqlCeParameter("@minvalue",StringConvert.str2int16(dt.Rows[i]["minvalue"].ToString())),
                    new SqlCeParameter("@maxvalue",StringConvert.str2int16(dt.Rows[i]["maxvalue"].ToString())),
                    new SqlCeParameter("@status",StringConvert.str2int16(dt.Rows[i]["status"].ToString())),
                    new SqlCeParameter("@opcode",opcode)
                    };
                        db.AddSQL(sql, para);
                    }
                }
                else
                {
                    string strdelSql = @"delete from Ord_NoSaleOff where shopcode=@shopcode";
                    db.AddSQL(strdelSql, new SqlCeParameter[] { new SqlCeParameter("@shopcode", recvshopcode) });
                }

                
                string errMsg = "";
                bool ret = db.ExecSQLTran(ref errMsg);
                if (!ret)
                    this.OutParameter = errMsg;

                return ret;
            }
            catch (Exception ex)
            {
                // An exception, such as a missing column in the XML, returns false and leaves
                // OutParameter unchanged.
                return false;
            }

        }
    
    }
}
