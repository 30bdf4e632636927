/*
 * Reads and writes sale-mode data. Each query method puts together parameterized SQL, or a
 * procedure name, and runs it through a new Database.SqlDB. The result text goes into the
 * inherited OutParameter and the method returns the success flag, with the output format set by
 * the inherited bXmlFormat and bWithSchema. Save replaces one sale code's branch-and-class
 * assignments: it queues a delete and then one insert per XML row, and runs the queue with
 * ExecSQLTran.
 */
namespace LogicLayer
{
    using System;
    using System.Data;
    using System.Data.SqlServerCe;
    using Utility;

    public class SaleModeRange : BussLogicBase
    {
        /// <summary>
        /// Lists every sale mode ordered by sortid and then saleCode. The column aliases become the
        /// result's column names, so callers that read columns by name depend on those aliases.
        /// </summary>
        public bool GetAll()
        {
            bool flag = false;
            string strMsg = "";
            string strSQL = "SELECT SaleCode As '编码',SaleName 名称,SaleShorthand As '助记符'  FROM _Top_SaleModeRange order by sortid,saleCode ";
            Database.SqlDB dbo = new Database.SqlDB();
            flag = dbo.ExecQuerySql(strSQL, null, ref strMsg, base.bXmlFormat, base.bWithSchema);
            base.OutParameter = strMsg;
            return flag;
        }

        public bool Get(string salecode)
        {
            bool flag = false;
            string strMsg = "";
            string strSQL = "Select saleCode 编码,saleName 名称,saleShorthand 助记符 From _Top_SaleModeRange Where saleCode=@salecode ";
			SqlCeParameter[] cmdParms = new SqlCeParameter[] { new SqlCeParameter("@salecode", salecode) };
            Database.SqlDB dbo = new Database.SqlDB();
            flag = dbo.ExecQuerySql(strSQL, cmdParms, ref strMsg, base.bXmlFormat, base.bWithSchema);
            base.OutParameter = strMsg;
            return flag;
        }

        /// <summary>
        /// Fetches the _Top_SaleModeSet rows matching one sale code, branch and class, with the
        /// branch and class names joined in. The left joins keep a row whose branch or class code
        /// has no match, and leave that name null.
        /// </summary>
        public bool Get(string salecode, string shopcode, string classcode)
        {
            bool flag = false;
            string strMsg = "";
            string strSQL = "Select B.branch_Name 门店名称,C.Class_Name 类别名称,A.* From _Top_SaleModeSet A Left Join _Top_Branch B On A.branch_Code=B.branch_Code Left Join _Top_WareBigClass C On  A.Class_Code=C.Class_Code Where saleCode=@salecode And A.branch_Code=@shopcode And A.Class_Code=@classcode";
			SqlCeParameter[] cmdParms = new SqlCeParameter[] { new SqlCeParameter("@salecode", salecode), new SqlCeParameter("@shopcode", shopcode), new SqlCeParameter("@classcode", classcode) };
            Database.SqlDB dbo = new Database.SqlDB();
            flag = dbo.ExecQuerySql(strSQL, cmdParms, ref strMsg, base.bXmlFormat, base.bWithSchema);
            base.OutParameter = strMsg;
            return flag;
        }

        /// <summary>
        /// Passes the procedure name CheckVIPSalesPrice as the command text with four parameters.
        /// totalweight and saleprice are passed as the strings received and are not converted here.
        /// </summary>
        public bool GetCuXiaoForWare(string shopcode, string classcode, string totalweight, string saleprice)
        {
            bool flag = false;
            string strMsg = "";
            string strSQL = "CheckVIPSalesPrice";
            SqlCeParameter[] cmdParms = new SqlCeParameter[] { new SqlCeParameter("@shopcode", shopcode), new SqlCeParameter("@classcode", classcode), new SqlCeParameter("@totalWeight", totalweight), new SqlCeParameter("@salence", saleprice) };
            Database.SqlDB dbo = new Database.SqlDB();
            flag = dbo.ExecQuerySql(strSQL, cmdParms, ref strMsg, base.bXmlFormat, base.bWithSchema);
            base.OutParameter = strMsg;
            return flag;
        }

        public bool GetCuXiaoForWareBySaleCode(string salecode, string shopcode, string classcode, string totalweight, string saleprice)
        {
            bool flag = false;
            string strMsg = "";
            string strSQL = "CheckVIPSalesPriceExt";
            SqlCeParameter[] cmdParms = new SqlCeParameter[] { new SqlCeParameter("@salecode", salecode), new SqlCeParameter("@shopcode", shopcode), new SqlCeParameter("@classcode", classcode), new SqlCeParameter("@totalWeight", totalweight), new SqlCeParameter("@salence", saleprice) };
            Database.SqlDB dbo = new Database.SqlDB();
            flag = dbo.ExecQuerySql(strSQL, cmdParms, ref strMsg, base.bXmlFormat, base.bWithSchema);
            base.OutParameter = strMsg;
            return flag;
        }

        public bool Save(string salecode, string strXmlSaleModeSet)
        {
            try
            {
                Database.SqlDB dbo = new Database.SqlDB();
                // The delete is queued first so that the inserts after it rebuild this sale code's
                // assignments from scratch. Nothing runs until ExecSQLTran.
                string strSQL = "Delete from _Top_SaleModeSet where saleCode=@salecode";
                SqlCeParameter[] cmdParms = new SqlCeParameter[] { new SqlCeParameter("@salecode", salecode) };
                dbo.AddSQL(strSQL, cmdParms);
                DataTable dt = XMLDataSetConverter.XMLToDataTable(strXmlSaleModeSet);
                // When the converter returns null, only the delete is queued, so the sale code
                // ends with no assignments.
                if (dt != null)
                {
                    strSQL = "Insert Into _Top_SaleModeSet(saleCode,branch_Code,Class_Code) VALUES(@salecode,@shopcode,@classcode)";
                    int i = 0;
                    while (i < dt.Rows.Count)
                    {
                        // Each row must carry the 门店编码 and 类别编码 columns. A missing column throws,
                        // the catch returns false, and nothing queued is run.
                        cmdParms = new SqlCeParameter[] { new SqlCeParameter("@salecode", salecode), new SqlCeParameter("@shopcode", dt.Rows[i]["门店编码"].ToString()), new SqlCeParameter("@classcode", dt.Rows[i]["类别编码"].ToString()) };
                        dbo.AddSQL(strSQL, cmdParms);
                        i++;
                    }
                }
                string msg = "";
                bool flag = dbo.ExecSQLTran(ref msg);
                // OutParameter is set only on failure. On success it keeps whatever it held
                // before.
                if (!flag)
                {
                    base.OutParameter = msg;
                }
                return flag;
            }
            catch (Exception)
            {
                // Any exception, including one raised while converting the XML, returns false
                // without setting OutParameter.
                return false;
            }
        }
    }
}
