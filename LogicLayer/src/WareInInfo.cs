/*
 * Inserts, updates, deletes and queries WareIn rows in a SQL Server Compact database through the
 * SqlDB helper, and runs a batch entry path that writes WareInInfo and ShellWareIn records. The
 * batch Add parses a delimited header string and an XML detail table and opens one SqlDB. It adds
 * an insert, two status updates and the pricing statements for each detail row to that SqlDB with
 * AddSQL, then calls ExecSQLTran once. The shellWareInId field is set by that Add before its
 * detail loop and read by UpdateGoldInprice, so the helper depends on Add having parsed the header
 * first. Query methods return their result text through the inherited OutParameter, shaped by the
 * inherited bXmlFormat and bWithSchema flags.
 */
using System;
using System.Data.SqlServerCe;
using System.Data;
using Utility;
using Database;
using System.Runtime.CompilerServices;
   
namespace LogicLayer
{
    public partial class WareInInfo : BussLogicBase
    {
        #region Core
        private int shellWareInId = 0;
        private int fbJBJbZwOG = 0;

        /// <summary>
        /// Inserts one WareIn row, binding each argument to its column through a named parameter.
        /// Returns true only when ExecNonQuerySql reports at least one affected row. OutParameter
        /// is assigned only in that case, so a failed call leaves whatever text an earlier call put
        /// there.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Add(long id, string billnum, string barcode, string warename, int goldcode, int stonecode,
              int stylecode, int flag, int classcode, int goldpriceid, decimal amount, decimal goldweight,
              decimal goldinprice, decimal perinprice, decimal fee, decimal perprice, string countercode, DateTime indate,
              string opcode, string factorycode, string managercode, string remark)
        {
            bool ret = false;
            string outParam = "";

            string strSql = "insert into WareIn ([WareInID],[BillNum],[BarCode],[WareName],[GoldCode],[StoneCode],[StyleCode],"
                + "[Flag],[ClassCode],[GoldPriceID],[Amount],[GoldWeight],[GoldInPrice],[PerInPrice],[Fee],[PerPrice],"
                + "[CounterCode],[InDate],[OpCode],[FactoryCode],[ManagerCode],[Remark]) values "
                + "(@WareInID,@BillNum,@BarCode,@WareName,@GoldCode,@StoneCode,@StyleCode,@Flag,@ClassCode,@GoldPriceID,"
                + "@Amount,@GoldWeight,@GoldInPrice,@PerInPrice,@Fee,@PerPrice,@CounterCode,@InDate,@OpCode,@FactoryCode,@ManagerCode,@Remark)";

            SqlCeParameter[] parameters = new SqlCeParameter[]{
                new SqlCeParameter("@WareInID",id),        
                new SqlCeParameter("@BillNum",billnum),
                 new SqlCeParameter("@BarCode",barcode),
                 new SqlCeParameter("@WareName",warename),
                 new SqlCeParameter("@GoldCode",goldcode),
                 new SqlCeParameter("@StoneCode",stonecode),
                 new SqlCeParameter("@StyleCode",stylecode),
                 new SqlCeParameter("@Flag",flag),
                 new SqlCeParameter("@ClassCode",classcode),
                 new SqlCeParameter("@GoldPriceID",goldpriceid),
                 new SqlCeParameter("@Amount",amount),
                 new SqlCeParameter("@GoldWeight",goldweight),
                 new SqlCeParameter("@GoldInPrice",goldinprice),
                 new SqlCeParameter("@PerInPrice",perinprice),
                 new SqlCeParameter("@Fee",fee),
                 new SqlCeParameter("@PerPrice",perprice),
                 new SqlCeParameter("@CounterCode",countercode),
                 new SqlCeParameter("@InDate",indate),
                 new SqlCeParameter("@OpCode",opcode),
                 new SqlCeParameter("@FactoryCode",factorycode),
                 new SqlCeParameter("@ManagerCode",managercode),
                 new SqlCeParameter("@Remark",remark)

            };

            SqlDB sqldb = new SqlDB();
            if (sqldb.ExecNonQuerySql(strSql, parameters, ref outParam) >= 1)
            {
                this.OutParameter = outParam;   
                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// Deletes the WareIn rows whose WareInID matches code, passed as a parameter so quotes in
        /// it need no escaping. Returns false when no row matched or the statement failed; as in
        /// Add, OutParameter changes only on success.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Delete(string code)
        {
            bool ret = false;
            string outParam = "";

            string strSql = "DELETE FROM WareIn WHERE  [WareInID]=@WareInID";
            SqlCeParameter[] parameters = new SqlCeParameter[]{
                new SqlCeParameter("@WareInID",code)
            };

            SqlDB sqldb = new SqlDB();
            if (sqldb.ExecNonQuerySql(strSql, parameters, ref outParam) >= 1)
            {
                this.OutParameter = outParam;   
                ret = true;
            }
            else
                ret = false;
            return ret;
        }

        /// <summary>
        /// Reads every WareIn row with no filter. Unlike the write methods, OutParameter is
        /// assigned whether or not the query succeeded, so callers should check the returned flag
        /// before using it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Get()
        {
            bool ret = false;
            string outParam = "";

            string strSql = "SELECT [WareInID],[BillNum],[BarCode],[WareName],[GoldCode],[StoneCode],[StyleCode],[Flag],[ClassCode],[GoldPriceID],[Amount],[GoldWeight],[GoldInPrice],[PerInPrice],[Fee],[PerPrice],[CounterCode],[InDate],[OpCode],[FactoryCode],[ManagerCode],[Remark] FROM WareIn ";
            SqlDB sqldb = new SqlDB();

            ret = sqldb.ExecQuerySql(strSql, null, ref outParam, bXmlFormat, bWithSchema);
            this.OutParameter = outParam;
            return ret;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetByShop(string shopcode)
        {
            bool ret = false;
            string outParam = "";

            // The inner join keeps only WareIn rows whose CounterCode exists in Counter under the
            // given ShopCode, so a row with an unknown counter is left out rather than returned
            // with nulls.
            string strSql = "SELECT WareIn.* FROM WareIn INNER JOIN Counter ON WareIn.CounterCode=Counter.CounterCode WHERE Counter.ShopCode=@ShopCode";
            SqlCeParameter[] parameters = new SqlCeParameter[]{
                new SqlCeParameter("@ShopCode",shopcode)
            };
            SqlDB sqldb = new SqlDB();

            ret = sqldb.ExecQuerySql(strSql, parameters, ref outParam, bXmlFormat, bWithSchema);
            this.OutParameter = outParam;
            return ret;
        }

        /// <summary>
        /// Overwrites every column of the WareIn row matched by id. WareInID appears in the SET
        /// list but receives the same value it is matched on, so the key itself never changes.
        /// Returns false when no row has that id.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Update(long id, string billnum, string barcode, string warename, int goldcode, int stonecode,
            int stylecode, int flag, int classcode, int goldpriceid, decimal amount, decimal goldweight,
            decimal goldinprice, decimal perinprice, decimal fee, decimal perprice, string countercode, DateTime indate,
            string opcode, string factorycode, string managercode, string remark)
        {
            bool ret = false;
            string outParam = "";

            string strSql = "update WareIn set [WareInID]=@WareInID,[BillNum]=@BillNum,[BarCode]=@BarCode,[WareName]=@WareName,[GoldCode]=@GoldCode,[StoneCode]=@StoneCode,"
                + "[StyleCode]=@StyleCode,[Flag]=@Flag,[ClassCode]=@ClassCode,[GoldPriceID]=@GoldPriceID,[Amount]=@Amount,[GoldWeight]=@GoldWeight,[GoldInPrice]=@GoldInPrice,"
                + "[PerInPrice]=@PerInPrice,[Fee]=@Fee,[PerPrice]=@PerPrice,"
                + "[CounterCode]=@CounterCode,[InDate]=@InDate,[OpCode]=@OpCode,[FactoryCode]=@FactoryCode,[ManagerCode]=@ManagerCode,[Remark]=@Remark "
                + "WHERE  [WareInID]=@WareInID ";
            SqlCeParameter[] parameters = new SqlCeParameter[]{
                new SqlCeParameter("@WareInID",id),        
                new SqlCeParameter("@BillNum",billnum),
                 new SqlCeParameter("@BarCode",barcode),
                 new SqlCeParameter("@WareName",warename),
                 new SqlCeParameter("@GoldCode",goldcode),
                 new SqlCeParameter("@StoneCode",stonecode),
                 new SqlCeParameter("@StyleCode",stylecode),
                 new SqlCeParameter("@Flag",flag),
                 new SqlCeParameter("@ClassCode",classcode),
                 new SqlCeParameter("@GoldPriceID",goldpriceid),
                 new SqlCeParameter("@Amount",amount),
                 new SqlCeParameter("@GoldWeight",goldweight),
                 new SqlCeParameter("@GoldInPrice",goldinprice),
                 new SqlCeParameter("@PerInPrice",perinprice),
                 new SqlCeParameter("@Fee",fee),
                 new SqlCeParameter("@PerPrice",perprice),
                 new SqlCeParameter("@CounterCode",countercode),
                 new SqlCeParameter("@InDate",indate),
                 new SqlCeParameter("@OpCode",opcode),
                 new SqlCeParameter("@FactoryCode",factorycode),
                 new SqlCeParameter("@ManagerCode",managercode),
                 new SqlCeParameter("@Remark",remark)
            };

            SqlDB sqldb = new SqlDB();
            if (sqldb.ExecNonQuerySql(strSql, parameters, ref outParam) >= 1)
            {
                this.OutParameter = outParam;   
                ret = true;
            }
            return ret;
        }
        #endregion

        #region New Plot
        /*
         * 1.估价时计价唯一
         * 2.插入WareInInfo以后检查单是否都计价,以及修改金料单计价状态
         */
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Add(string strWareInHeaderInfo, string strXmlWareInDetailInfo)
        {
            // Header fields as read below: 0 ShellWareInID, 1 pick code, 2 barcode, 3 ware name
            // (also passed to Red as machine code), 4 gold code, 5 gold price id, 6 remark, 7
            // counter, 8 flag, 9 gold weight, 10 amount, 11 per price, 12 in price, 13 operator
            // id, 14 bill number, 15 description, 16 autocalc, optional 18 GUID and 19 redable.
            // Any exception lands in the catch, which returns false with the exception message.
            bool ret = false;

            // Created outside the try so the finally block can close it on every exit, including
            // the early returns inside the try.
            SqlDB sqldb = new SqlDB(); 
            try
            {
                string[] lstHeaderInfo = StringDealer.ParseStringParam_sx(strWareInHeaderInfo);
                // A header shorter than 15 fields is rejected before any index is read, and its
                // raw text is echoed into OutParameter.
                if (lstHeaderInfo == null || lstHeaderInfo.Length < 15)
                {
                    OutParameter = "WareInInfo:Add Error, " + strWareInHeaderInfo;
                    return false;
                }
                
                string strGoldWeights = "";  
                // Field 6 may arrive Base64-encoded or plain. It is decoded only when IsBase64
                // accepts it, and the resulting text is bound to the Remark column.
                if(Utility.Base64Code.IsBase64(lstHeaderInfo[6]))  
                {                  
                    strGoldWeights = Utility.Base64Code.Base64Decode(lstHeaderInfo[6]);  
                }  
                else  
                {  
                    strGoldWeights = lstHeaderInfo[6];  
                } 
                   
                DataTable dt = XMLDataSetConverter.XMLToDataTable(strXmlWareInDetailInfo);   
                // A null or empty detail table is rejected before the database is opened, so no
                // statement is added.
                if (dt == null || dt.Rows.Count == 0)   
                {   
                    OutParameter = "WareInInfo:Add Error, strXmlWareInDetailInfo error" + strXmlWareInDetailInfo;       
                    return false;  
                }

                // Set before the detail loop because UpdateGoldInprice reads this field when
                // autocalc is on.
                shellWareInId = StringConvert.str2int32(lstHeaderInfo[0]);
                string counter = lstHeaderInfo[7];
                byte flag = StringConvert.str2int8(lstHeaderInfo[8]);
                string billnum = lstHeaderInfo[14];
                bool redable = false;
                // Field 19 is optional; a header with fewer than 20 fields is handled as not
                // redable.
                if (lstHeaderInfo.Length >= 20)
                {
                    redable = bool.Parse(lstHeaderInfo[19]);
                }
                else
                {
                    redable = false;
                }
                if (!redable) OutParameter = billnum;
                string desc = lstHeaderInfo[15];
                // bool.Parse accepts only "true" or "false", ignoring case and surrounding
                // whitespace; a value such as "1" throws and is reported through the catch.
                bool autocalc = bool.Parse(lstHeaderInfo[16]);

                // An empty gold price id falls back to the bill number: field 5 "" with field 14
                // "B001" binds @GoldPriceID to "B001".
                if (lstHeaderInfo[5].Length == 0)
                    lstHeaderInfo[5] = billnum;

                string outParam = "";
                // The database is opened before any statement is added; if OpenDB fails, Add
                // returns false without writing anything.
                ret = sqldb.OpenDB(ref outParam);
                if (!ret)
                {
                    OutParameter = "WareInInfo:Add Error, DB Already Open" + outParam;
                    return false;
                }

                string guidstr = "";
                if (lstHeaderInfo.Length >= 19)
                {
                    guidstr = lstHeaderInfo[18];
                }
                // When field 18 is absent or empty a new GUID is generated, so the inserted
                // WareInInfo row always carries a non-empty GuidStatusID.
                if (String.IsNullOrEmpty(guidstr))
                {
                    Guid guid = System.Guid.NewGuid();
                    guidstr = guid.ToString();
                }

                // For a redable bill, Red is called only when the count query finds no WareIn row
                // for the formatted bill number and GetRedableDetail succeeds. GetRedableDetail's
                // OutParameter text is passed on to Red. Single quotes are doubled because this
                // query is built by string formatting rather than parameters. This step runs
                // before any AddSQL call, so a Red failure returns before the batch holds any
                // statement.
                if (redable)
                {
                    string sqls = string.Format("SELECT COUNT(*) FROM WareIn WHERE BillNum='3{0}'", (billnum ?? "").Replace("'", "''"));
                    if (!CommonTool.IsExistRecord(sqls, null))
                    {
                        WareInRed wr = new WareInRed();
                        WareInBillInfo wb = new WareInBillInfo();
                        bool b2 = wb.GetRedableDetail(billnum);
                        if (b2)
                        {
                            string machinecode = lstHeaderInfo[3];
                            string operateid = lstHeaderInfo[13];
                            if (!wr.Red(billnum, wb.OutParameter, machinecode, operateid))
                            {
                                OutParameter = "UPDATE WareInInfo Table Err !";
                                return false;
                            }
                        }
                    }
                }

                // These two status updates and the WareInInfo insert are added before the
                // per-detail statements, so they come first in the batch.
                string sql1 = "UPDATE ShellWareIn SET BillStatus = 0 WHERE BILLNUM=@BillNum ";
                sqldb.AddSQL(sql1, new SqlCeParameter[] { new SqlCeParameter("@BillNum", billnum) });
                string sql2 = "UPDATE WareIn SET EvaluatePriceFlag = 1 WHERE BILLNUM=@BillNum";
                sqldb.AddSQL(sql2, new SqlCeParameter[] { new SqlCeParameter("@BillNum", billnum) });

                // Payflag and TaxFlag are fixed at 0 in the SQL text rather than bound from the
                // header.
                string sql = "insert into WareInInfo(ShellWareInID,Barcode,Warename,Amount,GoldWeight,GoldPerPrice,GoldInPrice,Remark,GoldCode,GoldPriceID,CounterCode,Pickcode,BillNum,BillDesc,Payflag,TaxFlag,GuidStatusID) values "
                          + "(@ShellWareInID,@Barcode,@Warename,@Amount,@GoldWeight,@GoldPerPrice,@GoldInPrice,@Remark,@GoldCode,@GoldPriceID,@CounterCode,@Pickcode,@BillNum,@BillDesc,0,0,@GuidStatusID)";

                SqlCeParameter[] parameters = new SqlCeParameter[]{                             
                    new SqlCeParameter("@BillNum",billnum),                              
                    new SqlCeParameter("@Pickcode",lstHeaderInfo[1]),                              
                    new SqlCeParameter("@CounterCode",counter),                              
                    new SqlCeParameter("@Amount",StringConvert.str2double(lstHeaderInfo[10])),                              
                    new SqlCeParameter("@GoldWeight",StringConvert.str2double(lstHeaderInfo[9])),                              
                    new SqlCeParameter("@GoldPerPrice",StringConvert.str2double(lstHeaderInfo[11])),                              
                    new SqlCeParameter("@GoldInPrice",StringConvert.str2double(lstHeaderInfo[12])),                              
                    new SqlCeParameter("@Warename",lstHeaderInfo[3]),                              
                    new SqlCeParameter("@Barcode",lstHeaderInfo[2]),                              
                    new SqlCeParameter("@Remark",strGoldWeights),                              
                    new SqlCeParameter("@GoldCode",StringConvert.str2int8(lstHeaderInfo[4])),                              
                    new SqlCeParameter("@GoldPriceID",lstHeaderInfo[5]),                              
                    new SqlCeParameter("@ShellWareInID",shellWareInId),        
                    new SqlCeParameter("@BillDesc",desc),                              
                    new SqlCeParameter("@GuidStatusID",guidstr)                                
                };
                sqldb.AddSQL(sql, parameters);

                // For each detail row, LoadPriceInfo is called with the pick code and the row's
                // GoldCode and sets flag1. A flag1 of 128 and a false return both go to
                // AddWareInInfo_StorePricing, with last argument false and true respectively. Any
                // other flag goes to the no-store helper, and its false return ends Add before
                // ExecSQLTran is called, so nothing added is executed.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    //检查门市是否计价
                    short flag1 = -1;
                    if (LoadPriceInfo(ref sqldb, lstHeaderInfo[1], dt.Rows[i]["GoldCode"].ToString(),
                        out flag1))
                    {
                        //门市计价就先联网计价
                        if (flag1 != 128)
                        {
                            if (!AddWareInInfo_NoStorePricing(ref sqldb, lstHeaderInfo, dt.Rows[i])) return false;
                        }
                        else
                        {
                            AddWareInInfo_StorePricing(ref sqldb, lstHeaderInfo, dt.Rows[i], false);
                        }
                    }
                    else//没有计价方案,直接计入入库明细表
                    {
                        AddWareInInfo_StorePricing(ref sqldb, lstHeaderInfo, dt.Rows[i], true);
                    }

                    //检查单子是否计价完成
                    UpdateBillPriceStatus(ref sqldb, billnum, counter, dt.Rows[i], lstHeaderInfo[1]);
                    // The ShellWareIn gold price statements are added for this row only when
                    // header field 16 parsed as true.
                    if (autocalc)
                    {
                        UpdateGoldInprice(ref sqldb, dt.Rows[i], lstHeaderInfo[1]);
                    }
                }
                // The connection is closed before ExecSQLTran is called; the finally block calls
                // CloseDB again on every exit path.
                sqldb.CloseDB();

                string outputParam = "";
                // On success OutParameter becomes the bill number, replacing any text set earlier
                // in this call; on failure it carries ExecSQLTran's message.
                ret = sqldb.ExecSQLTran(ref outputParam);
                if (!ret)
                    OutParameter = outputParam;
                else
                    OutParameter = billnum;
            }
            catch (Exception ex)
            {
                OutParameter = ex.Message;
                ret = false;
            }
            finally
            {
                sqldb.CloseDB();    
            } 

            return ret;
        }

        /// <summary>
        /// Reads the WareInSumBill rows for one bill number; OutParameter is set whatever the query
        /// returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetWareInSumBill(string billnum)
        {
            string outParam = "";
            string sql = "SELECT * from WareInSumBill WITH(NOLOCK) WHERE BillNum = @BillNum";
            SqlCeParameter[] parms = new SqlCeParameter[]{
                new SqlCeParameter("@BillNum",billnum) };
            SqlDB sqldb = new SqlDB();
            bool b1 = sqldb.ExecQuerySql(sql, parms, ref outParam, bXmlFormat, bWithSchema);
            this.OutParameter = outParam;
            return b1;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetWareInDetailBillData(string billnum)
        {
            string outParam = "";

            // Every join is LEFT OUTER, so a detail row still appears when its class, hallmark,
            // style, gold kind or stone lookup finds no match, with those columns null. Goldkind
            // and Stones join through Styles, so a row without a matching style also gets a null
            // gold name and stone name.
            string strSql = string.Format("SELECT WareInInfo.Barcode,WareInInfo.Warename,Goldkind.GoldName,Goldkind.GoldColor,"
               + "ClassVSConvert.SaleClass AS ClassCode,WareInInfo.Flag,WareInInfo.GoldWeight,WareInInfo.PerInPrice,"
               + "Styles.StyleName,Stones.StoneName,Hallmark.HallCode,WareInInfo.BillNum "
               + "FROM WareInInfo LEFT OUTER JOIN ClassVSConvert ON ClassVSConvert.InterClass = WareInInfo.ClassCode " 
               + "LEFT OUTER JOIN Hallmark ON WareInInfo.BillNum = Hallmark.HallName LEFT OUTER JOIN Styles "
               + "ON WareInInfo.GoldCode = Styles.GoldCode AND WareInInfo.StyleCode = Styles.StyleCode LEFT OUTER JOIN Goldkind "
               + "ON Styles.GoldCode = GoldKind.GoldCode LEFT OUTER JOIN Stones "
               + "ON Styles.GoldCode = Stones.GoldCode AND Styles.StoneCode = Stones.StoneCode "
               + "WHERE WareInInfo.BillNum = @BillNum", 3, 1, 5, 2, 6, 4, 7, 8, 9, 13, 10);
            SqlCeParameter[] parms = new SqlCeParameter[]{
                new SqlCeParameter("@BillNum",billnum) };
            SqlDB sqldb = new SqlDB();
            bool ret = sqldb.ExecQuerySql(strSql, parms, ref outParam, bXmlFormat, bWithSchema);
  
            this.OutParameter = outParam;
            return ret;
        }

        /// <summary>
        /// Applies a summary edit given as XML. The same TotalInPrice and GoldWeight strings are
        /// written to WareInSumBill and to ShellWareIn, both matched by GUID and both handed to one
        /// ExecSQLTran call. string.Concat turns a null value into an empty string, so a missing
        /// key binds "".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool UpdateWareInSumBill(string strXmfInfo)
        {
            string outParam = "";
            Xml2Map map = new Xml2Map();
            map.FromXml(strXmfInfo);
            string GUID = string.Concat(map.GetValue("GUID"));
            string totalInPrice = string.Concat(map.GetValue("TotalInPrice"));
            string goldWeight = string.Concat(map.GetValue("GoldWeight"));
            byte flag = StringConvert.str2int8(string.Concat(map.GetValue("Flag")));
            string flagDesc = string.Concat(map.GetValue("FlagDesc"));
            string remark = string.Concat(map.GetValue("Remark"));
            SqlDB sqldb = new SqlDB();

            string sql = "UPDATE WareInSumBill SET TotalInPrice=@TotalInPrice,GoldWeight=@GoldWeight,Flag=@Flag,FlagDesc=@FlagDesc,Remark=@Remark WHERE GUID=@GUID ";
            SqlCeParameter[] parms = new SqlCeParameter[]{
                new SqlCeParameter("@TotalInPrice",totalInPrice),  
                new SqlCeParameter("@GoldWeight",goldWeight),  
                new SqlCeParameter("@Flag",flag),
                new SqlCeParameter("@FlagDesc",flagDesc),
                new SqlCeParameter("@Remark",remark),    
                 new SqlCeParameter("@GUID",GUID) };
            sqldb.AddSQL(sql, parms);

            string sql1 = "UPDATE ShellWareIn SET BillAmount=@TotalInPrice,GoldWeight=@GoldWeight WHERE GUID=@GUID";
            SqlCeParameter[] parms1 = new SqlCeParameter[] {                          
                new SqlCeParameter("@TotalInPrice",totalInPrice),  
                new SqlCeParameter("@GoldWeight",goldWeight),
                new SqlCeParameter("@GUID",GUID) };
            sqldb.AddSQL(sql1, parms1);

            // OutParameter is set only on failure; a successful update leaves the previous text in
            // place.
            bool ret = sqldb.ExecSQLTran(ref outParam);
            if (!ret)
            {
                this.OutParameter = outParam;
            }
            return ret;
        }

        #region private 函数区
        /*
         * 1.计算关联该金类的工费并回写
         * 2.计算关联该金类的金料成本价并回写
         */
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateGoldInprice(ref SqlDB sqldb, DataRow dr, string destinationaddr)
        {
            // Only adds statements to the caller's sqldb. The first copies the detail row's
            // weight, per price, flag and class onto ShellWareIn rows with the current
            // shellWareInId, BillStatus 4, the same gold code and Warename equal to the pick code,
            // and sets IsDel to 0.
            byte isDel = 0;
            string sql = @"UPDATE ShellWareIn SET GoldWeight = @GoldWeight, GoldPerPrice = @GoldPerPrice,
                    Flag = @Flag, IsDel = @IsDel, ClassCode = @ClassCode WHERE 
                    ShellWareInID=@ShellWareInID
                    AND BillStatus = 4  
                    AND Goldcode = @Goldcode 
                    AND Warename = @Pickcode";
            SqlCeParameter[] parms = new SqlCeParameter[] {    
                 new SqlCeParameter("@GoldWeight",StringConvert.str2double(dr["GoldWeight"].ToString())),  
                 new SqlCeParameter("@GoldPerPrice",StringConvert.str2double(dr["GoldPerPrice"].ToString())),  
                 new SqlCeParameter("@Pickcode",destinationaddr),   
                 new SqlCeParameter("@ShellWareInID",shellWareInId),
                 new SqlCeParameter("@Flag",StringConvert.str2int8(dr["Flag"].ToString())),  
                 new SqlCeParameter("@IsDel",isDel),  
                 new SqlCeParameter("@Goldcode",dr["GoldCode"].ToString()),  
                 new SqlCeParameter("@ClassCode",StringConvert.str2int16(dr["ClassCode"].ToString()))};

            sqldb.AddSQL(sql, parms);

            // Added after the first statement so that, run in order, it multiplies the values just
            // written: weight 10.5 at per price 300 gives 3150. It has no ShellWareInID or
            // BillStatus filter, so every ShellWareIn row with this gold code and pick code is
            // recomputed.
            string sql1 = "UPDATE ShellWareIn SET GoldInPrice = GoldWeight * GoldPerPrice WHERE Goldcode = @Goldcode AND Warename = @Pickcode";
            SqlCeParameter[] parms1 = new SqlCeParameter[] {
                 new SqlCeParameter("@Goldcode",dr["GoldCode"].ToString()),
                 new SqlCeParameter("@Pickcode",destinationaddr)};
            sqldb.AddSQL(sql1, parms1);
        }
        #endregion
        #endregion
    }
}
