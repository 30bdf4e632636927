/*
 * Records and queries member visit rows in the T_VipVisit table. Add inserts one row from a
 * delimited parameter string, and AddDatas queues one insert per row of an XML table and runs them
 * together through one SqlDB instance. Get and GetVisitInfo build a select statement and append a
 * clause and parameters produced by ConditionHelper from the caller's condition string. Every
 * method reports through the inherited OutParameter: generated text, query output or an error
 * message. The query methods also rely on the inherited bXmlFormat and bWithSchema flags to shape
 * that output.
 */
using System;
using Utility;
using System.Data;
using Database;
using System.Data.SqlServerCe;
using System.Data.SqlClient;

namespace LogicLayer
{
    /// <summary>
    /// Business object whose methods each create their own SqlDB, so calls share no connection or
    /// command state.
    /// </summary>
    public class VipVisitInfo : BussLogicBase
    {
        public bool Add(string vipinfo)
        {
            bool result = false;
            try
            {
                // The parsed fields are read by position, and the highest index used is 16. The
                // length check below therefore needs at least 17 entries; a shorter array is
                // rejected before any parameter is built.
                string[] vipinfos = StringDealer.ParseStringParam_sx(vipinfo);
                if (vipinfos == null || vipinfos.Length < 17)
                {
                    OutParameter = "退货单表头数据不完整，请检查后重试!";
                    return false;
                }

                string gid = "";

                // VTimes is always bound to 1 for a new row, and OpDate is taken from the server
                // clock by getdate() instead of from the input.
                string strSql = "Insert Into T_VipVisit ([ShopId],[VipCode],[WareGid],[VisitType],[OldClsCode],[CurClsCode],[ReceiveTime],[PolicyCode],[Remark],VTimes,ClsTimes,ClsSum,ClsScore,OpDate,SaleDate) values (@ShopId,@VipCode,@WareGid,@VisitType,@OldClsCode,@CurClsCode,@ReceiveTime,@PolicyCode,@Remark,@VTimes,@ClsTimes,@ClsSum,@ClsScore,getdate(),@SaleDate)";

                SqlCeParameter[] prams = new SqlCeParameter[]	{					
                    new SqlCeParameter("@ShopId", vipinfos[0]),
                    new SqlCeParameter("@VipCode",vipinfos[1]),
                    new SqlCeParameter("@WareGid",StringConvert.str2int8(vipinfos[2])),
                    new SqlCeParameter("@PolicyCode",vipinfos[6]),
                    new SqlCeParameter("@CurClsCode",vipinfos[5]), 
                    new SqlCeParameter("@OldClsCode",vipinfos[4]),
                    new SqlCeParameter("@VisitType",vipinfos[3]),
                    new SqlCeParameter("@Remark",vipinfos[9]),
                    new SqlCeParameter("@ReceiveTime",vipinfos[11]),
                    new SqlCeParameter("@SaleDate",vipinfos[15]),
                    new SqlCeParameter("@ClsSum",StringConvert.str2double(vipinfos[10])),
                    new SqlCeParameter("@ClsScore",StringConvert.str2int32(vipinfos[14])),
                    new SqlCeParameter("@VTimes",1),
                    new SqlCeParameter("@OpCode",vipinfos[15]),
                    new SqlCeParameter("@ClsTimes",vipinfos[7]),
                    new SqlCeParameter("@ClsBackTimes",vipinfos[8]),
                    new SqlCeParameter("@Gid",vipinfos[16]),
                };

                SqlDB objDB = new SqlDB();

                // ExecNonQuerySql fills gid through the ref argument. If no row is reported
                // affected, the method returns false without touching OutParameter.
                if (objDB.ExecNonQuerySql(strSql, prams, ref gid) >= 1)
                {
                    OutParameter = gid;
                    result = true;
                }

            }
            catch (Exception e)
            {
                // Any exception, such as a failed numeric conversion or a database error, is
                // caught here. Its full text is put in OutParameter so the caller still gets a
                // message.
                OutParameter = e.ToString();
                return false;
            }
            return result;

        }

        /// <summary>
        /// Inserts every row of the XML payload. All inserts are queued first and executed in one
        /// ExecSQLTran call, so nothing runs until every row has been turned into a statement.
        /// </summary>
        public bool AddDatas(string opcode, string strXml)
        {
            try
            {
                DataTable dtbl = XMLDataSetConverter.XMLToDataTable(strXml);
                // A payload that cannot be converted to a table is rejected, and the raw XML is
                // echoed in the message.
                if (dtbl == null)
                {
                    OutParameter = "当前配送单数据格式不正确,strXml=" + strXml;
                    return false;
                }
                SqlDB objDB = new SqlDB();
                for (int i = 0; i < dtbl.Rows.Count; i++)
                {
                    string strSql = "insert into T_VipVisit (shopid,"
                                 + " VipCode,"
                                 + " VisitType,"
                                 + " Remark,"
                                 + " ClsSum,"
                                 + " CurClsCode,"
                                 + " PolicyCode,"
                                 + " OldClsCode,"
                                 + " SaleDate,"
                                 + " ClsTimes,"
                                 + " VTimes,"
                                 + " OpDate)"
                                 + " values(@shopid,"
                                 + " @VipCode,"
                                 + " @VisitType,"
                                 + " @Remark,"
                                 + " @ClsSum,"
                                 + " @CurClsCode,"
                                 + " @PolicyCode,"
                                 + " @OldClsCode,"
                                 + " @SaleDate,"
                                 + " @ClsTimes,"
                                 + " 1,"
                                 + " getdate())";

                    // Each row must have all ten named columns. A missing column throws, and the
                    // catch below returns false with OutParameter left unchanged.
                    SqlCeParameter[] parm0 = new SqlCeParameter[]{ new SqlCeParameter("@shopid",dtbl.Rows[i]["shopid"].ToString()),
                                                                   new SqlCeParameter("@VipCode",dtbl.Rows[i]["VipCode"].ToString()),
                                                                   new SqlCeParameter("@VisitType",dtbl.Rows[i]["VisitType"].ToString()),
                                                                   new SqlCeParameter("@Remark",dtbl.Rows[i]["Remark"].ToString()),
                                                                   new SqlCeParameter("@ClsSum",StringConvert.str2double(dtbl.Rows[i]["ClsSum"].ToString())),
                                                                   new SqlCeParameter("@CurClsCode",dtbl.Rows[i]["CurClsCode"].ToString()),
                                                                   new SqlCeParameter("@PolicyCode",dtbl.Rows[i]["PolicyCode"].ToString()),
                                                                   new SqlCeParameter("@OldClsCode",dtbl.Rows[i]["OldClsCode"].ToString()),
                                                                   new SqlCeParameter("@SaleDate",dtbl.Rows[i]["SaleDate"].ToString()),
                                                                   new SqlCeParameter("@ClsTimes",dtbl.Rows[i]["ClsTimes"].ToString()),
                                                                   new SqlCeParameter("@OpCode",opcode)
                                                                 };
                    // AddSQL only queues the statement and its parameters on objDB; the database
                    // is not touched inside the loop.
                    objDB.AddSQL(strSql, parm0);
                }
                string result = "";
                // With an empty table nothing is queued, and the outcome is whatever ExecSQLTran
                // returns for no statements. On failure its text output becomes OutParameter.
                bool bl = objDB.ExecSQLTran(ref result);
                if (!bl)
                {
                    OutParameter = result;
                }
                return bl;
            }
            catch (Exception)
            {
                return false;
            }
           
        }

        public bool Get(string condition)
        {
            bool result = false;
            string strResult = "";

            // Several columns get alias names for display. The remaining columns keep their stored
            // names.
            string strSql = @"select Gid,vtimes,ShopId,VipCode as العضويةرقم,VisitTime as التعريف_زمن,
                               VisitType as التعريف_نوع,OldClsCode as التغيير_المستوى_رمز_القديم,CurClsCode as التغيير_المستوى_رمز_الجديد,
                               strftime('%Y-%m-%d %H:%M:%S',ReceiveTime) as الدورية_زيارة_وقت,ClsTimes as الدورية_زيارة_عدد,PolicyCode as سياسة_رقم,
                               Remark as ملاحظة,
                               clssum as قيمة_التغيير_المستوى_مجموع,
                               vthzsum as قيمة_محصلة_الاسترجاع_نقطة,
                               clshzsum as قيمة_محصلة_الاسترجاع_مجموع,
                               saleamt as قيمة_الاستهلاك_المشتريات_قيمة,
                               CardSum,SaleSum,CuponSum,ZeroSum
                               from T_VipVisit ";
            string strWhere = "";
            // ConditionHelper supplies both the parameters and the clause text. The clause is
            // appended exactly as returned, so when it is not empty it must carry its own leading
            // where keyword.
            SqlCeParameter[] prams = ConditionHelper.GetParameters(condition, out strWhere);
            strSql += strWhere;

            SqlDB objSql = new SqlDB();
            // The result set is serialized into strResult in the form selected by the inherited
            // bXmlFormat and bWithSchema flags.
            result = objSql.ExecQuerySql(strSql, prams, ref strResult, bXmlFormat, bWithSchema);
            OutParameter = strResult;
            return result;
        }

        public bool GetVisitInfo(string condition, string isContainsVisit)
        {

            bool result = false;
            string strResult = "";

            // The statement already has its own where clause, VTimes<10. When isContainsVisit is
            // exactly "1", a constant column named isContainsVisit with value '1' is added to
            // every row.
            string strSql = string.Format(@"select *{0} from T_VipVisit where VTimes<10 ", isContainsVisit.Equals("1") ? ",'1' as isContainsVisit" : "");
            string strWhere = "";
            SqlCeParameter[] prams = ConditionHelper.GetParameters(condition, out strWhere);
            if (!string.IsNullOrEmpty(strWhere))
            {
                // The keyword is swapped for "and" so the caller's conditions extend the fixed
                // filter. For example, " where ShopId=@ShopId" becomes "... where VTimes<10  and
                // ShopId=@ShopId". Replace rewrites every " where " it finds, not only the first.
                strWhere = strWhere.Replace(" where ", " and ");
            }
            strSql += strWhere;

            SqlDB objSql = new SqlDB();
            result = objSql.ExecQuerySql(strSql, prams, ref strResult, bXmlFormat, bWithSchema);
            OutParameter = strResult;
            return result;
        }

    }
}
