/*
 * Reads and replaces VIP discount settings in vipOffSetConfig, keyed by a receiving shop code and
 * a membership class id. Get returns the shop's rows, optionally narrowed to one class, and GetAll
 * also returns rows stored under a fixed shop code written into its query. Save queues a delete of
 * the shop and class rows, then one insert per XML row, and runs them in a single ExecSQLTran
 * call. Query results and error text are returned through OutParameter.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using Database;
using Utility;

namespace LogicLayer
{
    /// <summary>
    /// VIP客户享受的打折方式设置
    /// </summary>
    public class VipSaleOffSet : BussLogicBase
    {
        /// <summary>
        /// 查询该门店指定会员级别的相关折扣信息
        /// param：recvshopcode-->code shopinfo
        ///        vipclassid-->会员等级
        /// </summary>
        public bool Get(string recvshopcode, string vipclassid)
        {
            bool getSuccess = false;

            string strSqlLocal = "";
            string sql = "";
            sql = "SELECT * FROM vipOffSetConfig WHERE recvshopcode = @recvshopcode";

            // A null or empty class id drops the class filter, so every class configured for the
            // shop is returned.
            if (!string.IsNullOrEmpty(vipclassid))
            {
                sql += " AND vipclassid = @vipclassid";
            }

            // The class parameter is added even when the filter is dropped; its name comes from
            // ProjectConst.VIPCLASSID and has to match the @vipclassid placeholder.
            SqlCeParameter[] parameters = 
                    {
                        new SqlCeParameter(ProjectConst.VIPCLASSID, vipclassid),
                        new SqlCeParameter("@recvshopcode",recvshopcode)
                    };

            SqlDB db = new SqlDB();
            getSuccess = db.ExecQuerySql(sql, parameters, ref strSqlLocal, bXmlFormat, bWithSchema);

            this.OutParameter = strSqlLocal;

            return getSuccess;
        }

        /// <summary>
        /// 查询该门店所有会员享受的折扣信息，适用于无法确定会员等级时
        /// </summary>
        /// <paramref name="recvshopcode"/>
        /// <paramref name="vipclassid"/>
        /// <returns> 返回结果集中包含
        /// [recvshopcode] [nvarchar](50) NOT NULL,
	    ///  [billnum] [nvarchar](50) NOT NULL,
        ///  [vipclassid] [int] NOT NULL,
        ///  [classstyle] [int] NOT NULL,
        ///  [sendpoint] [int] NOT NULL,
        ///  [offset] [decimal](9, 2) NOT NULL,
        ///  [opcode] [nvarchar](50) NOT NULL,
        ///  [TechOffset] [decimal](9, 2) NOT NULL
        /// </returns>
        public bool GetAll(string recvshopcode, string vipclassid)
        {
            bool getSuccess = false;

            string strSqlLocal = "";
            string sql = "";
            // Table a holds the requested shop's rows and is right-joined to the full table on
            // both class and shop code. The WHERE clause keeps the shop's own rows, plus those
            // rows under the fixed shop code in the query that found no partner in a.
            sql = "SELECT vip.* FROM (SELECT * FROM vipOffSetConfig WHERE recvshopcode = @recvshopcode) a RIGHT OUTER JOIN vipOffSetConfig vip ON a.vipclassid = vip.vipclassid AND a.recvshopcode = vip.recvshopcode WHERE ((vip.recvshopcode ='11111111-1111-1111-1111-111111111111' AND a.recvshopcode IS NULL) OR vip.recvshopcode = @recvshopcode)";

            if (!string.IsNullOrEmpty(vipclassid))
            {
                // Here vipclassid is qualified with the vip alias, because the query joins
                // vipOffSetConfig to itself.
                sql += " AND vip.vipclassid = @vipclassid";
            }

            SqlCeParameter[] parameters = 
                    {
                        new SqlCeParameter(ProjectConst.VIPCLASSID, vipclassid),
                        new SqlCeParameter("@recvshopcode",recvshopcode)
                    };

            SqlDB db = new SqlDB();
            getSuccess = db.ExecQuerySql(sql, parameters, ref strSqlLocal, bXmlFormat, bWithSchema);

            this.OutParameter = strSqlLocal;

            return getSuccess;
        }

        /// <summary>
        /// 更新会员折扣表（插入或更新）
        /// </summary>
        /// <param name="strXmlVipOffSetInfo">折扣信息XML</param>
        /// <returns></returns>
        public bool Save(string recvshopcode, string vipclassid, string opcode, string strXmlVipOffSetInfo)
        {
            // Any exception, including one from a missing XML column, returns false without
            // setting OutParameter.
            try
            {
                SqlDB db = new SqlDB();

                // When the XML cannot be converted, the else branch still queues the delete, so
                // saving empty input clears this shop and class.
                DataTable xmlTable = XMLDataSetConverter.XMLToDataTable(strXmlVipOffSetInfo);
                if (xmlTable != null)
                {
                    // 先删除此会员等级之前的所有折扣信息
                    string strSqlDel = "DELETE FROM vipOffSetConfig WHERE recvshopcode = @recvshopcode AND vipclassid = @vipclassid ";
                    // The delete has to come before the inserts in the queue so that the new rows
                    // replace the old ones, not add to them.
                    db.AddSQL(strSqlDel, new SqlCeParameter("@recvshopcode", recvshopcode),
                        new SqlCeParameter(ProjectConst.VIPCLASSID, vipclassid));

                    // @discount holds the row's TechOffset value and is written to the TechOffset
                    // column.
                    string strSqlAdd = " INSERT INTO vipOffSetConfig (recvshopcode,billnum,vipclassid, classstyle,sendpoint,offset,TechOffset, opcode) "
                        + " VALUES(@recvshopcode,@billnum,@vipclassid, @classstyle,@sendpoint,@offset,@discount,@OpCode) ";
                    int isUsePer = 0;
                    for (int i = 0; i < xmlTable.Rows.Count; i++)
                    {
                        if (xmlTable.Rows[i]["IsUsePer"].ToString().ToLower() == ProjectConst.STRING_TRUE)
                        {
                            isUsePer = 1;
                        }
                        else isUsePer = 0;

                        // Every inserted row takes the shop, class and operator from the method's
                        // arguments; only billnum, classstyle, sendpoint, offset and TechOffset
                        // come from the XML row.
                        SqlCeParameter[] parameter =
                    {
                        new SqlCeParameter("@recvshopcode",recvshopcode),
                        new SqlCeParameter("@billnum",xmlTable.Rows[i]["billnum"].ToString()),
                        new SqlCeParameter("@classstyle", xmlTable.Rows[i]["classstyle"].ToString()),
                        new SqlCeParameter("@sendpoint", StringConvert.str2int32(xmlTable.Rows[i]["sendpoint"].ToString())),
                        new SqlCeParameter("@offset", xmlTable.Rows[i]["offset"].ToString()),
                        new SqlCeParameter("@discount", StringConvert.str2double(xmlTable.Rows[i]["TechOffset"].ToString())),

                        new SqlCeParameter("@OpCode", opcode),
                        new SqlCeParameter(ProjectConst.VIPCLASSID, StringConvert.str2int8(vipclassid)),// vipclassid 需要使用byte格式保存
                        new SqlCeParameter("@OffsetMode", isUsePer)
                    };
                        db.AddSQL(strSqlAdd, parameter);
                    }
                }
                else
                {
                    // 先删除此会员等级之前的所有折扣信息
                    string strSqlDel = "DELETE FROM vipOffSetConfig WHERE recvshopcode = @recvshopcode AND vipclassid = @vipclassid ";
                    db.AddSQL(strSqlDel, new SqlCeParameter("@recvshopcode", recvshopcode),
                        new SqlCeParameter(ProjectConst.VIPCLASSID, vipclassid));
                }


                string strErrMsg = "";
                // The delete and inserts run together here; on failure the error text replaces any
                // data in OutParameter.
                bool saveSuccess = db.ExecSQLTran(ref strErrMsg);
                if (saveSuccess == false)
                {
                    this.OutParameter = strErrMsg;
                }
                return saveSuccess;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
