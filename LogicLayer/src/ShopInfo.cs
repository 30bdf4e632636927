/*
 * Manages shop records in a local SQL Server Compact database, on top of BussLogicBase. Most
 * methods work the same way: they fetch a named SQL text from SqlSets, bind SqlCeParameter values,
 * run it through a new Database.SqlDB, put the text returned in sRet into OutParameter, and return
 * success as a bool. Writes either query first and then insert or update (Add, Add2), or update
 * first and insert if no row changed (Update, Update2). After a successful write the same three
 * CommonTool.UiSend notifications go out, and the Add paths also set up the shop's bill numbers
 * through SysCodeMaker.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using SystemConfignamespace;


namespace LogicLayer
{
    public partial class ShopInfo : BussLogicBase
    {
        public ShopInfo() : base() { }

        /// <summary>
        /// Passes the format flags to the base; every list and detail query below forwards
        /// bXmlFormat and bWithSchema to ExecQuerySql, so these two strings shape what those
        /// methods put in OutParameter.
        /// </summary>
        public ShopInfo(string bXmlFormat, string bWithSchema)
            : base(bXmlFormat, bWithSchema)
        {
        }

        /// <summary>
        /// 增加一个新的门店
        /// </summary>
        /// <param name="shopcode">门店编码</param>
        /// <param name="shopname">门店名称</param>
        public bool Add(string shopcode, string shopname)
        {
            // bRet stays false unless the write succeeds, and then takes the result of
            // InitShopBillNo, so a saved row whose bill-number setup fails still returns false.
            bool bRet = false;
            string sRet = "";
            string sqlChk = SqlSets.GetSql(SqlSets.ShopInfo, SqlSets.CheckExists);
            SqlCeParameter[] ps = new SqlCeParameter[]
            { 
                new SqlCeParameter(cnShopCode, shopcode) 
            };
            // The same SqlDB instance and sRet serve both the existence check and the write below,
            // so only the write's message reaches OutParameter.
            Database.SqlDB sto = new Database.SqlDB();
            DataTable dt = sto.ExecQuerySqlLocal(sqlChk, ps, ref sRet);
            string sql;
            // This choice lets one call act as an upsert: one or more rows picks the update SQL,
            // while a null table or zero rows picks the insert SQL.
            if (dt != null && dt.Rows.Count >= 1)
            {
                sql = SqlSets.GetSql(SqlSets.ShopInfo, SqlSets.UpdateShopCode);
            }
            else
            {
                sql = SqlSets.GetSql(SqlSets.ShopInfo, SqlSets.AddShopCode);
            }
            // Both SQL texts receive these same two parameters, so UpdateShopCode and AddShopCode
            // are bound by identical names.
            SqlCeParameter[] parameters = new SqlCeParameter[]
            { 
                new SqlCeParameter(cnShopCode, shopcode), new SqlCeParameter(cnShopName, shopname)
            };
            // One or more affected rows counts as saved; zero rows skips the bill numbers and
            // notifications, returns false and leaves OutParameter unset by this method.
            if (sto.ExecNonQuerySql(sql, parameters, ref sRet) >= 1)
            {
                //生成新门店的所有单据流水号；
                SysCodeMaker scm = new SysCodeMaker();
                // Bill numbers are set up only after the shop row exists, and that step's result
                // becomes the return value.
                bRet = scm.InitShopBillNo(shopcode);
                OutParameter = sRet;
                // These three notifications are sent in this order after each successful write in
                // this class.
                CommonTool.UiSend(CommonTool.UiToSetCXOldPage);
                CommonTool.UiSend(CommonTool.UiToSetCXShopMain);
                CommonTool.UiSend(CommonTool.UiToSetCXBillMain);
            }
            return bRet;
        }

        /// <summary>
        /// Follows the same upsert flow as Add, but reads the code, the name and seven contact
        /// fields from an XML string through Xml2Map and binds all nine as parameters.
        /// </summary>
        public bool Add2(string strXmlShopInfo)
        {
            bool bRet = false;

            string sRet = "";

            Utility.Xml2Map x2m = new Utility.Xml2Map();
            x2m.FromXml(strXmlShopInfo);
            // If GetValue returns null, appending "" turns it into an empty string, so none of the
            // nine parameters receives null.
            string shopcode = x2m.GetValue(cdShopCode) + "";
            string shopname = x2m.GetValue(cdShopName) + "";
            string shopaddr = x2m.GetValue(cdShopAddress) + "";
            string shoptel = x2m.GetValue(cdShopTelephone) + "";
            string shopmail = x2m.GetValue(cdShopEmail) + "";
            string shopFax = x2m.GetValue(cdShopFax) + "";
            string shopLeader = x2m.GetValue(cdShopLeader) + "";
            string shopLinkMan = x2m.GetValue(cdShopLinkMan) + "";
            string shopLinkTel = x2m.GetValue(cdShopLinkTel) + "";

            string sqlChk = SqlSets.GetSql(SqlSets.ShopInfo, SqlSets.CheckExists);
            SqlCeParameter[] ps = new SqlCeParameter[]
            { 
                new SqlCeParameter(cnShopCode, shopcode) 
            };
            Database.SqlDB sto = new Database.SqlDB();
            DataTable dt = sto.ExecQuerySqlLocal(sqlChk, ps, ref sRet);
            string sql;
            if (dt != null && dt.Rows.Count >= 1)
            {
                sql = SqlSets.GetSql(SqlSets.ShopInfo, SqlSets.UpdateShopCode);
            }
            else
            {
                sql = SqlSets.GetSql(SqlSets.ShopInfo, SqlSets.AddShopCode);
            }
            SqlCeParameter[] parameters = new SqlCeParameter[]
            { 
                new SqlCeParameter(cnShopCode, shopcode), 
                new SqlCeParameter(cnShopName, shopname),
                new SqlCeParameter(cnShopAddress, shopaddr),
                new SqlCeParameter(cnShopTelephone, shoptel),
                new SqlCeParameter(cnShopEmail, shopmail),
                new SqlCeParameter(cnShopFax, shopFax),
                new SqlCeParameter(cnShopLeader, shopLeader),
                new SqlCeParameter(cnShopLinkMan, shopLinkMan),
                new SqlCeParameter(cnShopLinkTel, shopLinkTel)
            };
            if (sto.ExecNonQuerySql(sql, parameters, ref sRet) >= 1)
            {
                //生成新门店的所有单据流水号；
                SysCodeMaker scm = new SysCodeMaker();
                bRet = scm.InitShopBillNo(shopcode);
                CommonTool.UiSend(CommonTool.UiToSetCXOldPage);
                CommonTool.UiSend(CommonTool.UiToSetCXShopMain);
                CommonTool.UiSend(CommonTool.UiToSetCXBillMain);
                OutParameter = sRet;
            }
            return bRet;
        }

        /// <summary>
        /// 删除一个新的门店
        /// </summary>
        /// <param name="shopcode">门店编码</param>

        public bool Delete(string shopcode)
        {
            // Runs two statements on the same code in sequence, DeleteShop and then
            // StopShopStatus; the second runs whatever the first returned.
            bool bRet = false;

            string sRet = "";
            string sql = SqlSets.GetSql(SqlSets.ShopInfo, SqlSets.DeleteShop);
            SqlCeParameter[] parameters = new SqlCeParameter[]
            { 
                new SqlCeParameter(cnShopCode, shopcode) 
            };
            Database.SqlDB sto = new Database.SqlDB();
            // A row change by either statement makes the method return true; if both change rows,
            // OutParameter ends with the second statement's message, and the notifications are
            // sent once for each statement that changed rows.
            if (sto.ExecNonQuerySql(sql, parameters, ref sRet) >= 1)
            {
                OutParameter = sRet;
                CommonTool.UiSend(CommonTool.UiToSetCXOldPage);
                CommonTool.UiSend(CommonTool.UiToSetCXShopMain);
                CommonTool.UiSend(CommonTool.UiToSetCXBillMain);
                bRet = true;
            }            

            //关闭门店
            string sqlStop = SqlSets.GetSql(SqlSets.ShopInfo, SqlSets.StopShopStatus);
            SqlCeParameter[] psstop = new SqlCeParameter[]
            { 
                new SqlCeParameter(cnShopCode, shopcode) 
            };
            if (sto.ExecNonQuerySql(sqlStop, psstop, ref sRet) >= 1)
            {
                OutParameter = sRet;
                CommonTool.UiSend(CommonTool.UiToSetCXOldPage);
                CommonTool.UiSend(CommonTool.UiToSetCXShopMain);
                CommonTool.UiSend(CommonTool.UiToSetCXBillMain);
                bRet = true;
            }
            return bRet;
        }

        /// <summary>
        /// 查看门店
        /// </summary>
        public bool Get()
        {
            // Lists shops without parameters; bRet is ExecQuerySql's flag and OutParameter gets
            // whatever text it left in sRet.
            bool bRet = false;

            string sRet = "";
            string sqlGet = SqlSets.GetSql(SqlSets.ShopInfo, SqlSets.GetShopList);
            Database.SqlDB sto = new Database.SqlDB();
            bRet = sto.ExecQuerySql(sqlGet, null, ref sRet, bXmlFormat, bWithSchema);
            OutParameter = sRet;
            return bRet;
        }
        /// <summary>
        /// Same pattern as Get, using the GetShopList2 text.
        /// </summary>
        public bool Get2()
        {
            bool bRet = false;

            string sRet = "";
            string sqlGet2 = SqlSets.GetSql(SqlSets.ShopInfo, SqlSets.GetShopList2);
            Database.SqlDB sto = new Database.SqlDB();
            bRet = sto.ExecQuerySql(sqlGet2, null, ref sRet, bXmlFormat, bWithSchema);
            OutParameter = sRet;
            return bRet;
        }
        

        /// <summary>
        /// 查看门店
        /// </summary>
        public bool GetNot01()
        {
            // Same pattern as Get, using the GetShopListNot01 text.
            bool bRet = false;

            string sRet = "";
            string sqlGet = SqlSets.GetSql(SqlSets.ShopInfo, SqlSets.GetShopListNot01);
            Database.SqlDB sto = new Database.SqlDB();
            bRet = sto.ExecQuerySql(sqlGet, null, ref sRet, bXmlFormat, bWithSchema);
            OutParameter = sRet;
            return bRet;
        }

        /// <summary>
        /// 查看门店
        /// </summary>
        public bool GetHavePower(string opcode)
        {            
            bool bRet = false;
            string sRet = "";
            Database.SqlDB sto = new Database.SqlDB();
            //先查此操作员的操作级别
            string safeOpcode = opcode == null ? null : opcode.Replace("'", "''");
            string sql1 = string.Format(SqlSets.GetSql(SqlSets.ElectronicLabelPrint, SqlSets.OperLvl), safeOpcode);
            DataTable dt1 = sto.ExecQuerySqlLocal(sql1, null, ref sRet);
            // If no level row is found, the method returns false before any shop query runs and
            // leaves OutParameter unset.
            if (dt1 == null ||dt1.Rows.Count == 0)
            {
                return false;
            }           
            // OperLevel is compared as text, so an empty value or DBNull (whose ToString gives "")
            // or any level other than "1" or "2" takes the last branch.
            string v = dt1.Rows[0]["OperLevel"].ToString();
            //1：总部操作员，则能查看所有门店
            if(v=="1")
            {
               string sqlGet2 = SqlSets.GetSql(SqlSets.ShopInfo, SqlSets.GetShopList);
            SqlCeParameter[] ps = new SqlCeParameter[]
            { 
                new SqlCeParameter(cnOperCode, opcode)
            };
            bRet = sto.ExecQuerySql(sqlGet2, ps, ref sRet, bXmlFormat, bWithSchema);
            }
            else if(v=="2")//2：则能查看操作员所在门店
            {
                // Only level 2 runs QueryShopList; the operator code is passed as a bound
                // parameter here, not formatted into the text.
                string sqlGet2 = SqlSets.GetSql(SqlSets.ShopInfo, SqlSets.QueryShopList);
            SqlCeParameter[] ps = new SqlCeParameter[]
            { 
                new SqlCeParameter(cnOperCode, opcode)
            };
            bRet = sto.ExecQuerySql(sqlGet2, ps, ref sRet, bXmlFormat, bWithSchema);
            }
            else
            {               
            // Any other level runs the same GetShopList query as level 1.
            string sqlGet2 = SqlSets.GetSql(SqlSets.ShopInfo, SqlSets.GetShopList);
            SqlCeParameter[] ps = new SqlCeParameter[]
            { 
                new SqlCeParameter(cnOperCode, opcode)
            };
            bRet = sto.ExecQuerySql(sqlGet2, ps, ref sRet, bXmlFormat, bWithSchema);            
            }
            // bRet and OutParameter come from whichever branch ran.
            OutParameter = sRet;
            return bRet;
        }
        /// <summary>
        /// 查看一个门店
        /// </summary>
        /// <param name="shopcode">门店编码</param>
        public bool Get(string shopcode)
        {
            bool bRet = false;
            string sRet = "";
            // The shop code is bound as a parameter here, unlike the level lookup in GetHavePower,
            // which formats its value into the SQL text.
            string sqlGet = SqlSets.GetSql(SqlSets.ShopInfo, SqlSets.GetShopInfo);
            SqlCeParameter[] ps = new SqlCeParameter[]
            { 
                new SqlCeParameter(cnShopCode, shopcode)
            };
            Database.SqlDB sto = new Database.SqlDB();
            bRet = sto.ExecQuerySql(sqlGet, ps, ref sRet, bXmlFormat, bWithSchema);
            OutParameter = sRet;
            return bRet;
        }

        /// <summary>
        /// Returns two counts joined by a colon, for example 12 and 3 give "12:3"; the first comes
        /// from ShopStatusSum and the second from ShopStatusDistinct, each formatted with
        /// SystemConfig.managershopcode.
        /// </summary>
        public bool GetStatusSum()
        {
            string sRet = "";
            string sqlOn = string.Format(SqlSets.GetSql(SqlSets.ShopInfo, SqlSets.ShopStatusSum), SystemConfignamespace.SystemConfig.managershopcode);
            string sqlDisOn = string.Format(SqlSets.GetSql(SqlSets.ShopInfo, SqlSets.ShopStatusDistinct), SystemConfignamespace.SystemConfig.managershopcode);
            Database.SqlDB sto = new Database.SqlDB();
            try
            {
                // The connection is opened once and both counts run on it by swapping SqlStr; the
                // finally block closes it on success and on an exception alike.
                sto.OpenDB(ref sRet);
                sto.SqlStr = sqlOn;
                long sumOn = sto.CountNum(null, ref sRet);
                sto.SqlStr = sqlDisOn;
                long sumDisOn = sto.CountNum(null, ref sRet);
                OutParameter = string.Format("{0}:{1}", sumOn, sumDisOn);            
            }
            catch (Exception Exp)
            {
                // An exception puts its message into the output through SetOutValue and returns
                // false, so the counts are never written in that case.
                this.SetOutValue(Exp.Message);
                return false;
            }
            finally
            {
                sto.CloseDB();
            }
            return true;
        }

        /// <summary>
        /// 查看门店在线状态
        /// </summary>
        /// <param name="conditions">查询条件</param>
        public bool GetOnlineStatus(string conditions)
        {
            bool bRet = false;
            string sRet = "";
            string strWhere = "";
            // ConditionHelper turns the caller's condition string into a WHERE fragment plus
            // matching parameters; the fragment is appended right after the GetShopStatusList
            // text.
            SqlCeParameter[] pars = ConditionHelper.GetParameters(conditions, out strWhere);
            string sqlGet = SqlSets.GetSql(SqlSets.ShopInfo, SqlSets.GetShopStatusList);
            // Both branches append the same manager-shop exclusion and differ only in leading
            // spaces, so even an empty condition gets the clause: the query is then the base text,
            // the ShopCode exclusion and the ORDER BY.
            if (string.IsNullOrEmpty(strWhere))
            {
                strWhere += string.Format("  and ShopCode<>'{0}'  ", SystemConfignamespace.SystemConfig.managershopcode);
            }
            else
            {
                strWhere += string.Format(" and ShopCode<>'{0}'  ", SystemConfignamespace.SystemConfig.managershopcode);
            }
            sqlGet += strWhere;
            // Shops with a higher Status come first, and within one status the most recent
            // DataUpTime comes first.
            sqlGet += " ORDER BY [Status] DESC,DataUpTime Desc";
            Database.SqlDB sto = new Database.SqlDB();
            bRet = sto.ExecQuerySql(sqlGet, pars, ref sRet, bXmlFormat, bWithSchema);
            OutParameter = sRet;
            return bRet;
        }





        /// <summary>
        /// 修改一个门店
        /// </summary>
        /// <param name="shopcode">门店编码</param>
        /// <param name="shopname">门店名称</param>
        public bool Update(string shopcode, string shopname)
        {
            // Tries the update first and inserts only if it changed no rows; unlike Add there is
            // no existence query and no bill-number setup.
            string sRet = "";
            string sql = SqlSets.GetSql(SqlSets.ShopInfo, SqlSets.UpdateShopCode);
            SqlCeParameter[] parameters = new SqlCeParameter[]
            { 
               new SqlCeParameter(cnShopCode, shopcode), new SqlCeParameter(cnShopName, shopname)
            };
            Database.SqlDB sto = new Database.SqlDB();
            if (sto.ExecNonQuerySql(sql, parameters, ref sRet) >= 1)
            {
                OutParameter = sRet;
                CommonTool.UiSend(CommonTool.UiToSetCXOldPage);
                CommonTool.UiSend(CommonTool.UiToSetCXShopMain);
                CommonTool.UiSend(CommonTool.UiToSetCXBillMain);
                return true;
            }

            //not exists -->add

            string sqlAdd = SqlSets.GetSql(SqlSets.ShopInfo, SqlSets.AddShopCode);

            // The same parameter array built for the update is passed again to the insert.
            if (sto.ExecNonQuerySql(sqlAdd, parameters, ref sRet) >= 1)
            {
                OutParameter = sRet;
                CommonTool.UiSend(CommonTool.UiToSetCXOldPage);
                CommonTool.UiSend(CommonTool.UiToSetCXShopMain);
                CommonTool.UiSend(CommonTool.UiToSetCXBillMain);
                return true;
            }

            // Reached only when neither statement changed a row; OutParameter is not set in that
            // case.
            return false;

        }

        /// <summary>
        /// XML variant of Update: reads the same nine fields as Add2 through Xml2Map, then updates,
        /// and falls back to an insert if no row changed.
        /// </summary>
        public bool Update2(string strXmlShopInfo)
        {
            string sRet = "", shopcode, shopname, shopaddr, shoptel, shopmail, shopFax, shopLeader, shopLinkMan, shopLinkTel;

            Utility.Xml2Map x2m = new Utility.Xml2Map();
            x2m.FromXml(strXmlShopInfo);
            shopcode = x2m.GetValue(cdShopCode) + "";
            shopname = x2m.GetValue(cdShopName) + "";
            shopaddr = x2m.GetValue(cdShopAddress) + "";
            shoptel = x2m.GetValue(cdShopTelephone) + "";
            shopmail = x2m.GetValue(cdShopEmail) + "";
            shopFax = x2m.GetValue(cdShopFax) + "";
            shopLeader = x2m.GetValue(cdShopLeader) + "";
            shopLinkMan = x2m.GetValue(cdShopLinkMan) + "";
            shopLinkTel = x2m.GetValue(cdShopLinkTel) + "";

            string sql = SqlSets.GetSql(SqlSets.ShopInfo, SqlSets.UpdateShopCode);
            SqlCeParameter[] parameters = new SqlCeParameter[]
            { 
               new SqlCeParameter(cnShopCode, shopcode), 
               new SqlCeParameter(cnShopName, shopname),
               new SqlCeParameter(cnShopAddress, shopaddr),
               new SqlCeParameter(cnShopTelephone, shoptel),
               new SqlCeParameter(cnShopEmail, shopmail),
               new SqlCeParameter(cnShopFax, shopFax),
               new SqlCeParameter(cnShopLeader, shopLeader),
               new SqlCeParameter(cnShopLinkMan, shopLinkMan),
               new SqlCeParameter(cnShopLinkTel, shopLinkTel)
            };
            Database.SqlDB sto = new Database.SqlDB();
            // iRetValue holds the affected-row count; zero makes the method try the insert below.
            int iRetValue = sto.ExecNonQuerySql(sql, parameters, ref sRet);
            if (iRetValue >= 1)
            {
                OutParameter = sRet;
                CommonTool.UiSend(CommonTool.UiToSetCXOldPage);
                CommonTool.UiSend(CommonTool.UiToSetCXShopMain);
                CommonTool.UiSend(CommonTool.UiToSetCXBillMain);                
                return true;
            }

            //not exists -->add

            string sqlAdd = SqlSets.GetSql(SqlSets.ShopInfo, SqlSets.AddShopCode);

            if (sto.ExecNonQuerySql(sqlAdd, parameters, ref sRet) >= 1)
            {
                OutParameter = sRet;
                CommonTool.UiSend(CommonTool.UiToSetCXOldPage);
                CommonTool.UiSend(CommonTool.UiToSetCXShopMain);
                CommonTool.UiSend(CommonTool.UiToSetCXBillMain);
                return true;
            }

            return false;

        }
    }
}
