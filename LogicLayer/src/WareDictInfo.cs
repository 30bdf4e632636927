/*
 * Serves lookup dictionaries such as brands, classes, cities, markets, pay types, social levels,
 * goods kinds, shops, member policies and member parameters. IsUsed checks whether a code exists
 * in one of seven dictionary tables, chosen by index. GetAllDictInfo opens one connection and
 * fills the instance DataSet with one named table per dictionary. It then serializes the DataSet
 * to XML in OutParameter and closes the connection in all cases. Both methods report their answer
 * through OutParameter.
 */
using System;
using Utility;
using System.Data;
using Database;
using System.Data.SqlServerCe;

namespace LogicLayer
{
    public class WareDictInfo : BussLogicBase
    {
        /// <summary>
        /// The instance's DataSet is shared across calls of GetAllDictInfo.
        /// </summary>
        DataSet m_dsDict = new DataSet();


        /// <summary>
        /// The position in this array is the type argument of IsUsed, so valid types run from 0 to
        /// 6. Reordering the entries changes which table each number queries.
        /// </summary>
        readonly string[] m_strDictTypes = new string[] { "WareBrand", "WareClass", "City", "Market", "PayType", "SocialLevel", "WareKind" };
        /// <summary>
        /// Returns false only for an out-of-range type, with the message in OutParameter. Otherwise
        /// it returns true, with "1" in OutParameter when at least one row has the code and "0"
        /// otherwise.
        /// </summary>
        public bool IsUsed(int type, string code)
        {
            string errinfo = "";
            string sqlStr = "";
            SqlCeParameter[] parms = null;
            if (type < 0 || type >= m_strDictTypes.Length)
            {
                OutParameter = "传入的字典类型参数不正确,type=" + type;
                return false;
            }
            else
            {
                // The type name forms both the table and the column. For example, type 1 gives
                // "Select count(1) from T_WareClass where WareClassCode=@Code".
                sqlStr = string.Format("Select count(1) from T_{0} where {0}Code=@Code", m_strDictTypes[type]);
                parms = new SqlCeParameter[]{
                    new SqlCeParameter("@Code",code),
                };
            }
            SqlDB myDB = new SqlDB();
            DataTable dtbl = myDB.ExecQuerySqlLocal(sqlStr,parms,ref errinfo);
            // A null or empty result is treated the same as a zero count, so OutParameter becomes
            // "0".
            if (dtbl != null && dtbl.Rows.Count > 0 && Convert.ToInt32(dtbl.Rows[0][0]) > 0)
            {
                OutParameter = "1";
            }
            else
            {
                OutParameter = "0";
            }
            return true;
        }

        public bool GetAllDictInfo(string opcode)
        {
            // Overload with no shop restriction on the goods-kind table.
            return GetAllDictInfo(opcode, "");
        }

        public bool GetAllDictInfo(string opcode, string strQueryShop)
        {
            bool result = false;

            SqlDB pSqlServer = null;
            try
            {
                string strError = "";
                pSqlServer = new SqlDB();
                // If the connection cannot open, the method returns false before any table is
                // filled. The finally block still calls CloseDB.
                if (!pSqlServer.OpenDB(ref strError))
                {
                    Console.WriteLine("数据连接失败! ");
                    return false;
                }

                //商品品牌
                pSqlServer.SqlStr = "select WareBrandCode as 代码,WareBrandName as 名称,WareBrandGid FROM T_WareBrand";
                pSqlServer.FillDataSet(null, ref m_dsDict, ref strError, "T_WareBrand");
                //商品编码
                pSqlServer.SqlStr = "select WareClassCode as 代码,WareClassName as 名称,WareClassKind as 类型,WareClassClass as 类别,WareClassGid FROM T_WareClass";
                pSqlServer.FillDataSet(null, ref m_dsDict, ref strError, "T_WareClass");
                //市区
                pSqlServer.SqlStr = "select CityCode as 代码,CityName as 名称,CityGid FROM T_City";
                pSqlServer.FillDataSet(null, ref m_dsDict, ref strError, "T_City");
                //商场
                pSqlServer.SqlStr = "select MarketCode as 代码,MarketName as 名称,MarketGid FROM T_Market";
                pSqlServer.FillDataSet(null, ref m_dsDict, ref strError, "T_Market");
                //支付类型
                pSqlServer.SqlStr = "select PayTypeCode as 代码,PayTypeName as 名称,PayTypeGid FROM T_PayType";
                pSqlServer.FillDataSet(null, ref m_dsDict, ref strError, "T_PayType");
                //社会级别
                pSqlServer.SqlStr = "select SocialLevelCode as 代码,SocialLevelName as 名称,SocialLevelGid FROM T_SocialLevel";
                pSqlServer.FillDataSet(null, ref m_dsDict, ref strError, "T_SocialLevel");
                //商品类别
                pSqlServer.SqlStr = "select WareKindCode as 代码,WareKindName as 名称,AcceType as 虚拟类别,WareKindGid FROM T_WareKind";
                if (!string.IsNullOrEmpty(strQueryShop))
                {
                    // strQueryShop is appended directly after "ShopId", so it must carry its own
                    // operator and value. For example, "= 5" yields "where ShopId = 5".
                    pSqlServer.SqlStr += string.Format("  where ShopId {0}",strQueryShop);
                }
                pSqlServer.FillDataSet(null, ref m_dsDict, ref strError, "T_WareKind");



                //店铺表

                pSqlServer.SqlStr = "select ShopCode as 代码,ShopName as 名称,ShopGid FROM T_Shop";
                pSqlServer.FillDataSet(null, ref m_dsDict, ref strError, "T_Shop");

                //会员政策表
                pSqlServer.SqlStr = "select PolicyCode as 代码,PolicyName  as 名称,SchemeCode,MinSaleSum,MinSaleScore," +
                "TimeStart,TimeEnd,StopUse,NewHelpWay,NewHelpVale,PlanHelpWay,PlanHelpVale,PlanZero,AfterSaleTotHelp,"+
                "AfterSaleTimeHelp,WorkDayHelp,PlanHelpNum,PlanDayHelp,WeekDayHelp2Visit,WeekDayHelp2Call, " +
                "Wok1stDayHelp2Visit,Wok1stDayHelp2Call,Wok2ndDayHelp2Visit,Wok2ndDayHelp2Call,FestDayHelp2Visit," +
                "FestDayHelp2Call,Add2BonusWay,Add2BonusVl,Add2BonusDay,InvaidBonusWay,InvaidBonusVl,InvaidBonusDay," +
                "NewCuponDays,NewCuponSum,NewCuponTime,NewCuponCode,NewCuponNewName,NewCuponOldName,PlanCuponBanlance," +
                "PlanCuponDate,PlanCuponSum,SaleCuponBanlance,SaleCuponDate,SaleCuponSum1,SaleCuponSum2,SaleCuponDividing, " +
                "GiftBhaveGift,GiftSaleScore,GiftSaleSum,GiftCupon,GiftName,GiftCode,GiftPrice,AmtAndScoreGift," +
                "SaleAmt0145,SaleAmt0245,SaleAmt0240,SaleScore015,SaleScore025,SaleScore0245,CouponDuration,NormalCuponBalance,"+
                "'1' as cardstate FROM T_Policy_ChgCls";
                pSqlServer.FillDataSet(null, ref m_dsDict, ref strError, "T_Policy_ChgCls");

                //会员管理参数
                pSqlServer.SqlStr = "select ClsCode as 代码,ClsName as 名称,transfeesum1,transfeesum2,transfeesum3,TransFeeCald," +
                                    "ReatFeeScore1,ReatFeeScore2,ReatFeeScore3,ReatFeeSum1,ReatFeeSum2,ReatFeeSum3,ReatFeeUnitScoreA,ReatFeeUnitScoreB," +
                                    "ReatFeeUnitSumA,ReatFeeUnitSumB,ReatFeeUnitCrit,CtrlBl,CtrlScoreRuleNum,CtrlSaleRuleNum,CtrlScoreRuleCrit,CtrlScoreRuleBl," +
                                    "CtrlScoreRuleBei,CtrlSaleRuleCrit,CtrlSaleRuleBl,CtrlSaleRuleBei,CtrlScoreRuleCurr,CtrlScoreRuleDste,CtrlSaleRuleCurr,CtrlSaleRuleDste" +
                                    " FROM T_Cls_Param";
                // Only parameter rows whose Flag is '1' are loaded.
                pSqlServer.SqlStr += " where Flag='1'";
                pSqlServer.FillDataSet(null, ref m_dsDict, ref strError, "T_Cls_Param");

                // The XML is built from every table held in m_dsDict at this point.
                OutParameter = XMLDataSetConverter.DataSetToXML(m_dsDict, false);

                result = true;
            }
            catch (Exception e)
            {
                Console.WriteLine("Error:" + e.Message);
                result = false;
            }
            finally
            {
                // pSqlServer is null only if the SqlDB constructor itself failed, so the check
                // avoids calling CloseDB on nothing.
                if (pSqlServer != null)
                {
                    pSqlServer.CloseDB();
                }
            }
            return result;
        }
    }
}
