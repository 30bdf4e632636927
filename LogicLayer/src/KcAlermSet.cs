/*********************************************************
 * 类名:保质期设置业务逻辑类
 * 日期:2015/7/10 
 * 功能描述:
 *          @实现保质期设置
 ************************************************/
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Database;
using System.Data.SqlServerCe;
using System.Data;
using Utility;


namespace LogicLayer
{
    /// <summary>
    /// Keeps the rows of the KcAlermSet table through SqlDB and reads them back in several shapes.
    /// AddDatas replaces the whole table with rows taken from an XML DataTable, queuing one delete
    /// and then one insert per row before running them together with ExecSQLTran. Get,
    /// InsertGroups, GetGroups and GetNeedAlarmWare build select statements and pass the inherited
    /// bXmlFormat and bWithSchema flags to ExecQuerySql. Most methods report their error text
    /// through the inherited OutParameter, and Delete removes rows by ID or clears the table.
    /// </summary>
    public class KcAlermSet : BussLogicBase
    {
        public bool AddDatas(string xmldatas)
        {
            try
            {
                SqlDB db = new SqlDB();
                DataTable dt = XMLDataSetConverter.XMLToDataTable(xmldatas);

                // No delete is queued on this path, so the existing rows stay untouched.
                if (dt == null)//如果为空则直接返回true
                    return true;

                // The delete is queued before the inserts and runs in the same ExecSQLTran batch,
                // so the new rows replace the whole table rather than being added to it.
                string delSql = @"delete from [KcAlermSet]";
                db.AddSQL(delSql, null);

                string sqlInsert;
                List<SqlCeParameter> lstPara;
                for (int i = 0; i < dt.Rows.Count; i++)//遍历行
                {
                    string strFiled = "";
                    string strFiledValue = "";
                    DataRow row = dt.Rows[i];
                    lstPara = new List<SqlCeParameter>();
                    for (int c = 0; c < dt.Columns.Count; c++)//遍历列
                    {
                        DataColumn column = dt.Columns[c];
                        string strVal = row[c].ToString();
                        // The xsxh column is never written, even when it has a value.
                        if (column.ColumnName.Equals("xsxh"))
                            continue;

                        // An empty cell leaves its column out of both the column list and the
                        // parameters, so the insert does not name that column at all.
                        if (!String.IsNullOrEmpty(strVal))
                        {
                            strFiled += "," + column.ColumnName;
                            strFiledValue += ",@" + column.ColumnName;
                            // spmc is bound as text, the four quantity and flag columns as double
                            // via str2double2, and every other column as an integer via str2int32.
                            if (column.ColumnName.Equals("spmc"))
                            {
                                lstPara.Add(new SqlCeParameter("@" + column.ColumnName, strVal));
                            }
                            else if (column.ColumnName.Equals("Amount") || column.ColumnName.Equals("MinAmount") || column.ColumnName.Equals("MaxAmount") || column.ColumnName.Equals("IsMustInRate"))
                            {
                                lstPara.Add(new SqlCeParameter("@" + column.ColumnName, StringConvert.str2double2(strVal)));
                            }
                            else
                            {
                                lstPara.Add(new SqlCeParameter("@" + column.ColumnName, StringConvert.str2int32(strVal)));
                            }
                        }


                    }

                    // A row whose cells are all empty, or which holds only xsxh, produces no
                    // insert.
                    if (!string.IsNullOrEmpty(strFiled))
                    {
                        // Both lists start with a comma, so Substring(1) drops it, e.g.
                        // ",zbq,Amount" becomes "zbq,Amount" and ",@zbq,@Amount" becomes
                        // "@zbq,@Amount".
                        strFiled = strFiled.Substring(1);
                        strFiledValue = strFiledValue.Substring(1);

                        sqlInsert = string.Format(@"insert into KcAlermSet ({0}) values({1})", strFiled, strFiledValue);
                        SqlCeParameter[] paraList = lstPara.ToArray();
                        db.AddSQL(sqlInsert, paraList);
                    }



                }

                string errMsg = "";
                // OutParameter is set only when the batch fails; on success it keeps whatever
                // value it had before.
                bool ret = db.ExecSQLTran(ref errMsg);
                if (!ret)
                    this.OutParameter = errMsg;

                return ret;

            }
            catch (Exception ex)
            {
                // Any exception, including one from the XML conversion, returns false and leaves
                // OutParameter unchanged.
                return false;
            }
        }


        public bool Get()
        {
            bool ret = false;
            string errMsg = "";
            string sql = @"select * from [KcAlermSet]";
            SqlDB db = new SqlDB();
            ret = db.ExecQuerySql(sql, null, ref errMsg, bXmlFormat, bWithSchema);
            this.OutParameter = errMsg;
            return ret;

        }


        /// <summary>
        /// An empty id drops the where clause and deletes every row. The result is true only when
        /// at least one row was removed, so an empty table or an unmatched ID returns false.
        /// </summary>
        public bool Delete(string id)
        {
            SqlDB db = new SqlDB();
            try
            {
                string errMsg = "";
                db.OpenDB(ref errMsg);

                string sql = "delete from [KcAlermSet] ";
                if (!string.IsNullOrEmpty(id))
                    sql += " where ID=@ID";
                db.SqlStr = sql;
                // The @ID parameter is passed even when the where clause was left out.
                int rows = db.ExecNonQuerySql(new SqlCeParameter[] { new SqlCeParameter("@ID", StringConvert.str2int32(id)) }, ref errMsg);
                if (rows > 0)
                    return true;
                else
                    return false;

            }
            catch (Exception ex)
            {
                return false;
            }
            finally
            {
                // CloseDB runs on every path, including after an exception.
                db.CloseDB();
            }
        }

        public bool InsertGroups(string fields, string minamount, string maxamount)
        {
            if (!string.IsNullOrEmpty(fields))
            {
                // The caller sends short names separated by "|", and they are mapped to column
                // names, e.g. "pbm|spmc" becomes "[自编码],[名称]" and then ",[自编码],[名称]" after [强检].
                // Replace works on substrings, so any name that contains one of these short names
                // is changed too.
                fields = fields.Replace("pbm", "自编码");
                fields = fields.Replace("spid", "xsxh");
                fields = fields.Replace("spmc", "名称");
                fields = fields.Replace("zbq", "保质期");
                fields = fields.Replace("|", ",");
                fields = "," + QuoteFields(fields);
            }

            SqlDB db = new SqlDB();
            try
            {
                string errMsg = "";
                db.OpenDB(ref errMsg);
                // The range excludes the lower bound and includes the upper one, e.g. "0" and
                // "100" give Amount>0 and Amount<=100. Every row gets the constant idx 1.
                string sql = string.Format(@"select 1 As idx,Amount,IsMustInRate [强检] {0} from KcAlermSet where  Amount>{1} and Amount<={2} order by Amount desc", fields, ToSqlNumber(minamount), ToSqlNumber(maxamount));

                bool ret = db.ExecQuerySql(sql, null, ref errMsg, bXmlFormat, bWithSchema);
                this.OutParameter = errMsg;
                return ret;
            }
            catch (Exception ex)
            {
                return false;
            }
            finally
            {
                db.CloseDB();
            }
        }
        /// <summary>
        /// 根据要求显示相应范围内的保健食品保质期，以便查看。
        /// </summary>
        /// <param name="fields"></param>
        /// <param name="minamount"></param>
        /// <param name="maxamount"></param>
        /// <returns></returns>
        public bool GetGroups(string fields, string minamount, string maxamount)
        {
            if (!string.IsNullOrEmpty(fields))
            {
                fields = fields.Replace("pbm", "自编码");
                fields = fields.Replace("spid", "xsxh");
                fields = fields.Replace("spmc", "名称");
                fields = fields.Replace("zbq", "保质期");
                fields = fields.Replace("|", ",");
                fields = "," + QuoteFields(fields);
            }
            bool ret = false;
            string errMsg = "";
            // Rows with IsMustInRate=1 get idx 3 and rows with IsMustInRate=0 get idx 2, so
            // ordering by idx desc lists the must-check rows first, each group by Amount
            // descending. Rows with any other IsMustInRate value are excluded, and UNION also
            // drops duplicate rows.
            string sql = string.Format(@"select 3 As idx,Amount,IsMustInRate [强检] {0} from KcAlermSet where IsMustInRate=1 and Amount>{1} and Amount<={2}
	                                    union select 2 As idx,Amount,IsMustInRate [强检] {0} from KcAlermSet where IsMustInRate=0 and Amount>{1} and Amount<={2}
	                                    order by idx desc, Amount desc", fields, ToSqlNumber(minamount), ToSqlNumber(maxamount));
            SqlDB db = new SqlDB();
            ret = db.ExecQuerySql(sql, null, ref errMsg, bXmlFormat, bWithSchema);

            this.OutParameter = errMsg;
            return ret;
        }

        /// <summary>
        /// 查询需要报警的商品一览表，根据模拟的商品需求量表，需要报警的数据来源于KcAlermSet表
        /// </summary>
        /// <param name="shopcode"></param>
        /// <returns></returns>
        public bool GetNeedAlarmWare(string shopcode)
        {
            bool ret = false;
            string errMsg = "";
            // The inner query groups the ledger per product, and stock is the summed 库存数量 minus
            // the mock amount, with a missing mock row counted as 0. CntCarton divides that stock
            // by 可打包数 and rounds it to one decimal. CanReorder is 0 only when the matched setting
            // (with sxq=0) has IsMustInRate=1 and the current time is past the production date
            // plus 保质期 months. For example, with a 保质期 of 12, the date is the production date plus
            // 12 months. A product with no matching setting gets CanReorder 1. The outer join
            // matches the settings again by shelf life to add Amount and IsMustInRate.
            string sql = string.Format(@"select Ab.Amount,Ab.IsMustInRate,aa.* from (select 总账.商品编码,
                                                        总账.xsxh AS itemid,
                                                        总账.名称,
                                                        总账.pm,
                                                        总账.规格 as spgg,
                                                        总账.产地,
                                                        总账.自编码 AS pbm,
                                                        总账.保质期 AS BaoZhiQi,
                                                        总账.计量单位 AS danwei,
                                                        总账.条码,
                                                        SUM(库存.库存数量)-ISNULL(mockstock.Amount,0) AS Stockrealcnt,
          					                            round((SUM(库存.库存数量)-ISNULL(mockstock.Amount,0))/可打包数,1) AS CntCarton,
                                                        --可打包数 AS packagenum,
                                                        CASE WHEN Abb.IsMustInRate=1 AND GETDATE()>CONVERT(datetime,CONVERT(varchar,DATEADD (m, 总账.保质期,CONVERT(datetime,CONVERT(varchar,总账.生产日期,111),111)),23))
	                                                        THEN 0
	                                                        ELSE 1 END AS CanReorder
                                                    from  商品总账 总账 
                                                        LEFT JOIN ware_price AS 价格 ON 总账.pbm=价格.pbm 
                                                        LEFT JOIN ware_stock AS 库存 ON 价格.PBM=库存.PBM AND 价格.batchno=库存.batchno
				                                        LEFT JOIN KcAlermSet Abb ON 总账.[保质期]=Abb.[zbq] AND Abb.[sxq]=0
                                                        LEFT JOIN Mock_shopware AS mockstock ON 价格.pbm=mockstock.pbm
                                                    GROUP BY 总账.商品编码, 总账.xsxh, 总账.名称, 总账.pm,
                                                         总账.规格, 总账.产地, 总账.计量单位, 总账.条码, 总账.[保质期], 总账.[生产日期], 总账.[实效期],
                                                         总账.自编码, Abb.IsMustInRate,mockstock.Amount,可打包数) aa
                                                    left JOIN KcAlermSet Ab ON aa.[BaoZhiQi]=Ab.[zbq] and Ab.sxq=0 order by aa.自编码");


            SqlDB db = new SqlDB();
            ret = db.ExecQuerySql(sql, null, ref errMsg, bXmlFormat, bWithSchema);

            this.OutParameter = errMsg;
            return ret;
        }

        /// <summary>
        /// Each comma-separated name is trimmed and wrapped in brackets, with any "]" doubled so it
        /// cannot close the bracket early, e.g. "a, b]" becomes "[a],[b]]]". An empty part becomes
        /// "[]".
        /// </summary>
        private static string QuoteFields(string fields)
        {
            string[] parts = fields.Split(',');
            for (int i = 0; i < parts.Length; i++)
                parts[i] = "[" + parts[i].Trim().Replace("]", "]]") + "]";
            return string.Join(",", parts);
        }

        /// <summary>
        /// The text is parsed and written back with the invariant culture, so the decimal mark is
        /// always ".". Text that does not parse becomes "0", e.g. "12.5" stays "12.5" and "abc"
        /// gives "0".
        /// </summary>
        private static string ToSqlNumber(string value)
        {
            double number;
            if (!double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                number = 0;
            return number.ToString(CultureInfo.InvariantCulture);
        }

    }
}
