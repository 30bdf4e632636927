/*
 * Reads and updates BillWareInfo rows through SqlDB, with each method creating its own SqlDB
 * instance. Each method returns the success flag from its database call and stores that call's
 * text output in the inherited OutParameter, which callers read afterwards; query output is shaped
 * by the inherited bXmlFormat and bWithSchema flags. Some methods bind values as SqlCeParameter
 * objects, while others splice them into sqlHis and sqlbill templates with String.Format after
 * SqlEscape. The barcode and product-number lookups first split their input into a shop code and a
 * sequence, then build their query from those parts.
 */
using System;
using System.Data.SqlServerCe;
using Database;
using Utility;
using SystemConfignamespace;

namespace LogicLayer
{
    public class BillWareInfo : BussLogicBase
    {
        /// <summary>
        /// Selects id and barcode for the row whose id equals code. OutParameter is assigned
        /// whether or not the query succeeded.
        /// </summary>
        public bool Get(string code)
        {
            bool result = false;
            string strOutParameter = "";
            string strSql = "select id,barcode from BillWareInfo where id=@code";//后期加入单据编号
            SqlCeParameter[] parameters = new SqlCeParameter[]{
                new SqlCeParameter("@code",code)
            };
            Database.SqlDB sqldb = new Database.SqlDB();
            result = sqldb.ExecQuerySql(strSql, parameters, ref strOutParameter, bXmlFormat, bWithSchema);
            OutParameter = strOutParameter;
            return result;
        }

        /// <summary>
        /// Overwrites every listed column of the row whose ID matches id, binding each value as a
        /// parameter.
        /// </summary>
        public bool Update(long id, string billnum, string barcode, string warename, int goldcode, int stonecode,
            int stylecode, int flag, int classcode, int goldpriceid, decimal amount, decimal goldweight, decimal goldinprice,
            decimal perinprice, decimal fee, decimal perprice, string countercode, DateTime indate, string opcode,
            string factorycode, string managercode, string remark)
        {
            bool result = false;
            string strOutParameter = "";
            string strSql = "update BillWareInfo set " +
                "[BillNum] = @billnum, " +
                "[BarCode] = @barcode, " +
                "[WareName] = @warename, " +
                "[GoldCode] = @goldcode, " +
                "[StoneCode] = @stonecode, " +
                "[StyleCode] = @stylecode, " +
                "[Flag] = @flag, " +
                "[ClassCode] = @classcode, " +
                "[GoldPriceID] = @goldpriceid, " +
                "[Amount] = @amount, " +
                "[GoldWeight] = @goldweight, " +
                "[GoldInPrice] = @goldinprice, " +
                "[PerInPrice] = @perinprice, " +
                "[Fee] = @fee, " +
                "[PerPrice] = @perprice, " +
                "[CounterCode] = @countercode, " +
                "[InDate] = @indate, " +
                "[OpCode] = @opcode, " +
                "[FactoryCode] = @factorycode, " +
                "[ManagerCode] = @managercode, " +
                "[Remark] = @remark " +
                "where ID = @id";
            SqlCeParameter[] parameters = new SqlCeParameter[]{
                new SqlCeParameter("@id",id),
                new SqlCeParameter("@billnum",billnum),
                new SqlCeParameter("@barcode",barcode),
                new SqlCeParameter("@warename",warename),
                new SqlCeParameter("@goldcode",goldcode),
                new SqlCeParameter("@stonecode",stonecode),
                new SqlCeParameter("@stylecode",stylecode),
                new SqlCeParameter("@flag",flag),
                new SqlCeParameter("@classcode",classcode),
                new SqlCeParameter("@goldpriceid",goldpriceid),
                new SqlCeParameter("@amount",amount),
                new SqlCeParameter("@goldweight",goldweight),
                new SqlCeParameter("@goldinprice",goldinprice),
                new SqlCeParameter("@perinprice",perinprice),
                new SqlCeParameter("@fee",fee),
                new SqlCeParameter("@perprice",perprice),
                new SqlCeParameter("@countercode",countercode),
                new SqlCeParameter("@indate",indate),
                new SqlCeParameter("@opcode",opcode),
                new SqlCeParameter("@factorycode",factorycode),
                new SqlCeParameter("@managercode",managercode),
                new SqlCeParameter("@remark",remark)
            };
            SqlDB sqldb = new SqlDB();
            // Any affected-row count below 1 leaves result false and OutParameter untouched, so
            // the caller still sees the text from an earlier call. A count of 0 happens, for
            // example, when no row has that ID.
            if (sqldb.ExecNonQuerySql(strSql, parameters, ref strOutParameter) >= 1)
            {
                OutParameter = strOutParameter;
                result = true;
            }
            return result;
        }

        /// <summary>
        /// 获取入库单的信息
        /// </summary>
        /// <returns></returns>
        public bool GetTodayRKBill()
        {
            // Passes an empty shop code, so the overload appends no shop filter and sends a null
            // parameter array.
            return GetTodayRKBill("");
        }

        /// <summary>
        /// 获取入库单的信息
        /// </summary>
        /// <returns></returns>
        public bool GetTodayRKBill(string strQueryShop)
        {
            bool result = false;
            string strOutParameter = "";
            string strSql = sqlHis.getUpBillInfo;
            SqlCeParameter[] parameters = null;
            // The shop filter fragment is appended and @shopcode is bound only together. Without a
            // shop, the base query runs alone with parameters still null.
            if (!String.IsNullOrEmpty(strQueryShop))
            {
                strSql += sqlHis.hisQueryRKBillShop;
                parameters = new SqlCeParameter[]{
                    new SqlCeParameter("@shopcode",strQueryShop)
                };
            }
            Database.SqlDB sqldb = new Database.SqlDB();
            result = sqldb.ExecQuerySql(strSql, parameters, ref strOutParameter, bXmlFormat, bWithSchema);
            OutParameter = strOutParameter;
            return result;
        }

        /// <summary>
        /// 按日期查询入库单信息
        /// </summary>
        /// <param name="strQueryShop"></param>
        /// <returns></returns>
        public bool GetRKBillByDate(string strQueryShop, string strDate)
        {
            bool result = false;
            string strOutParameter = "";
            // The date is inserted into the upBillInfoByDate template as text with single quotes
            // doubled, not bound as a parameter. The optional shop filter is then handled the same
            // way as in GetTodayRKBill.
            string strSql = String.Format(sqlHis.upBillInfoByDate, SqlEscape(strDate));
            SqlCeParameter[] parameters = null;
            if (!String.IsNullOrEmpty(strQueryShop))
            {
                strSql += sqlHis.hisQueryRKBillShop;
                parameters = new SqlCeParameter[]{
                    new SqlCeParameter("@shopcode",strQueryShop)
                };
            }
            Database.SqlDB sqldb = new Database.SqlDB();
            result = sqldb.ExecQuerySql(strSql, parameters, ref strOutParameter, bXmlFormat, bWithSchema);
            OutParameter = strOutParameter;
            return result;
        }

        public bool GetDetailByBillnum(string billnum)
        {
            // Delegates with an empty shop code, so no shop condition is appended.
            return GetDetailByBillnum(billnum, "");
        }

        /// <summary>
        /// 获取入库单明细信息
        /// </summary>
        /// <param name="billnum"></param>
        /// <returns></returns>
        public bool GetDetailByBillnum(string billnum, string strQueryShop)
        {
            bool result = false;
            string strOutParameter = "";
            string strSql = sqlHis.getUpBillDetail;
            // Fragments are assembled in a fixed order: the base detail query, then the optional
            // shop condition, then hisQueryRKBillOrder.
            if (!String.IsNullOrEmpty(strQueryShop))
            {
                strSql += sqlHis.hisQueryRKBillShopNocondition;
            }
            strSql += sqlHis.hisQueryRKBillOrder;
            Database.SqlDB sqldb = new Database.SqlDB();
            // Both @billnum and @shopcode are bound on every call, including when the shop
            // fragment was not appended.
            SqlCeParameter[] parameters = new SqlCeParameter[]{
                new SqlCeParameter("@billnum",billnum),
                new SqlCeParameter("@shopcode",strQueryShop)
            };
            result = sqldb.ExecQuerySql(strSql, parameters, ref strOutParameter, bXmlFormat, bWithSchema);
            OutParameter = strOutParameter;
            return result;
        }

        /// <summary>
        /// 按商品条码查询信息
        /// </summary>
        /// <param name="warecode"></param>
        /// <returns></returns>
        public bool GetDetailByWarecode(string warecode, string shopcode)
        {
            bool result = false;
            string strOutParameter = "";
            string strShopcode = "";
            string strSeq = "";
            // ExtraNum is asked to split the barcode into a sequence and a shop code. A negative
            // return is treated as a failed split.
            int nFlag = StringDealer.ExtraNum(warecode, ref strSeq, ref strShopcode);


            // Fallback for a failed split: if the barcode starts with SystemConfig.shopcode, that
            // prefix becomes the shop code and the remainder the sequence. For example, with
            // shopcode "S01" and warecode "S010042" the parts become "S01" and "0042". The length
            // check keeps Substring from throwing on short input.
            if (nFlag < 0
                && warecode.Length >= SystemConfig.shopcode.Length
                && warecode.Substring(0, SystemConfig.shopcode.Length) == SystemConfig.shopcode)
            {
                strShopcode = SystemConfig.shopcode;
                strSeq = warecode.Substring(SystemConfig.shopcode.Length);
            }


            // The original barcode, shop code and sequence fill template placeholders 0, 1 and 2.
            // If both the split and the fallback fail, the shop code and sequence go in as empty
            // strings.
            string strSql = String.Format(sqlHis.getAmountByWareCode, SqlEscape(warecode), SqlEscape(strShopcode), SqlEscape(strSeq));
            if (!String.IsNullOrEmpty(shopcode))//按照柜台查询
            {
                // The counter condition is appended to the inner query before that query is
                // wrapped.
                strSql += String.Format(sqlHis.yesUpBillDetail, SqlEscape(shopcode));
            }
            // The assembled query becomes placeholder 0 of GetTodayUploadBill and is executed with
            // no bound parameters.
            string strSQL = String.Format(sqlbill.GetTodayUploadBill, strSql);
            Database.SqlDB sqldb = new Database.SqlDB();
            result = sqldb.ExecQuerySql(strSQL, null, ref strOutParameter, bXmlFormat, bWithSchema);
            OutParameter = strOutParameter;
            return result;
        }

        /// <summary>
        /// 获取入库单商品的总数量金额
        /// </summary>
        /// <param name="pno"></param>
        /// <returns></returns>
        public bool GetDetailByPno(string pno, string shopcode)
        {
            bool result = false;
            string strOutParameter = "";
            string strShopcode = "";
            string strSeq = "";
            // Uses the same split and shop-prefix fallback as GetDetailByWarecode, applied to the
            // product number. Only the getAmountBypNO template differs.
            int nFlag = StringDealer.ExtraNum(pno, ref strSeq, ref strShopcode);

            if (nFlag < 0
                && pno.Length >= SystemConfig.shopcode.Length
                && pno.Substring(0, SystemConfig.shopcode.Length) == SystemConfig.shopcode)
            {
                strShopcode = SystemConfig.shopcode;
                strSeq = pno.Substring(SystemConfig.shopcode.Length);
            }


            string strSql = String.Format(sqlHis.getAmountBypNO, SqlEscape(pno), SqlEscape(strShopcode), SqlEscape(strSeq));
            if (!String.IsNullOrEmpty(shopcode))
            {
                strSql += String.Format(sqlHis.yesUpBillDetail, SqlEscape(shopcode));
            }
            string strSQL = String.Format(sqlbill.GetTodayUploadBill, strSql);
            Database.SqlDB sqldb = new Database.SqlDB();
            result = sqldb.ExecQuerySql(strSQL, null, ref strOutParameter, bXmlFormat, bWithSchema);
            OutParameter = strOutParameter;
            return result;
        }

        /// <summary>
        /// 获取入库单商品的总数量金额
        /// </summary>
        /// <param name="warecodelist"></param>
        /// <returns></returns>
        public bool GetDetailByCode(string warecodelist)
        {
            bool result = false;
            string strOutParameter = "";
            // Pipe separators are replaced with commas, so "A|B|C" becomes "A,B,C". The result is
            // appended directly after the GetBillWareInfoByCodelist text.
            warecodelist = warecodelist.Replace('|', ',');
            string strSql = sqlbill.GetBillWareInfoByCodelist + warecodelist;
            Database.SqlDB sqldb = new Database.SqlDB();
            result = sqldb.ExecQuerySql(strSql, null, ref strOutParameter, bXmlFormat, bWithSchema);
            OutParameter = strOutParameter;
            return result;
        }

        /// <summary>
        /// Doubles each single quote so a value can sit inside a quoted SQL literal; for example,
        /// it's becomes it''s. A null value stays null.
        /// </summary>
        private static string SqlEscape(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

    }
}
