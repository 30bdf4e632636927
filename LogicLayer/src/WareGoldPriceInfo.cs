/*
 * Manages gold price rates in wareGoldPriceInfo and carries a price change through to the records
 * priced from that rate. Add, Update and Delete each issue one statement, with Add choosing its
 * statement after a select-1 probe. They call CommonTool.UiSend("2") when a row changed and
 * otherwise copy the database message into OutParameter. AdjustGoldPrice queues the new unit
 * price, optional resets of wareWareInfo, ctmposheet and wareProductSheet rows tied to that rate,
 * and a WareGoldHistoryInfo row on one SqlDB, then runs them with ExecSQLTran. With
 * SystemConfig.unittype "1", Delete and Update always return true, and a successful
 * AdjustGoldPrice also sends CommandUp to the shop client.
 */
using System;

namespace LogicLayer
{
    using System.Data;
    using System.Data.SqlServerCe;
    using Database;
    using Utility;
    using LogicLayer;
    using SystemConfignamespace;

    #region 单位实体类，成员自动生成
    public class WareGoldPriceInfo : BussLogicBase
    {

        #region " 构造函数 "
        /// <summary>
        /// 无参构造函数。
        /// </summary>
        public WareGoldPriceInfo()
            : base()
        { }

        /// <summary>
        /// bXmlFormat and bWithSchema shape the text that the Get methods place in OutParameter.
        /// </summary>
        public WareGoldPriceInfo(string bXmlFormat, string bWithSchema)
            : base(bXmlFormat, bWithSchema)
        { }

        #endregion


        /// <summary>
        /// Adds a gold price rate by name. A new name is inserted; a name that already exists takes
        /// the INSERT that updates its price. On success the UI is sent code "2", the same code used
        /// by every gold price change in this class.
        /// </summary>
        public bool Add(string goldpricename, string unitprice)
        {
            bool bRet = false;
            string outPar = "";
            string sqlstr = "";
            // The probe runs through ExecQuerySqlLocal, which returns a DataTable. A null table
            // counts the same as no match and leads to the plain insert.
            string sqlExit = "select 1 from wareGoldPriceInfo where goldpricename=@goldpricename limit 1";
            SqlCeParameter[] araySqlPara = new SqlCeParameter[]{
                new SqlCeParameter("@goldpricename",goldpricename)
                };
            SqlDB sqlDB = new SqlDB();
            DataTable dt = sqlDB.ExecQuerySqlLocal(sqlExit, araySqlPara, ref outPar);
            if (dt != null && dt.Rows.Count >= 1)
            {
                sqlstr = "insert into wareGoldPriceInfo (goldpricename,unitprice) values (@goldpricename,@unitprice) ON DUPLICATE KEY UPDATE unitprice = values(unitprice)";
            }
            else
            {
                sqlstr = "insert into wareGoldPriceInfo (goldpricename,unitprice) values (@goldpricename,@unitprice)";
            }

            SqlCeParameter[] sqlPara = new SqlCeParameter[]{
				new SqlCeParameter("@goldpricename",goldpricename),
				new SqlCeParameter("@unitprice",unitprice)
			};

            if (sqlDB.ExecNonQuerySql(sqlstr, sqlPara, ref outPar) >= 1)
            {
                CommonTool.UiSend("2");
                bRet = true;
            }
            else
            {
                this.OutParameter = outPar;
            }

            return bRet;
        }

        /// <summary>
        /// Writes a rate under a caller-chosen id. A matching id updates both name and price in
        /// place. Otherwise the row is inserted with that id, and on a key clash the ON DUPLICATE
        /// KEY clause replaces only unitprice and keeps the stored name.
        /// </summary>
        public bool Add(long goldpriceid, string goldpricename, string unitprice)
        {
            bool bRet = false;
            string outPar = "";
            string sqlstr = "";
            string sqlExit = "select 1 from wareGoldPriceInfo where goldpriceid=@goldpriceid limit 1";
            SqlCeParameter[] araySqlPara = new SqlCeParameter[]{
                new SqlCeParameter("@goldpriceid",goldpriceid)
                };
            SqlDB sqlDB = new SqlDB();
            DataTable dt = sqlDB.ExecQuerySqlLocal(sqlExit, araySqlPara, ref outPar);
            if (dt != null && dt.Rows.Count >= 1)
            {
                sqlstr = "update wareGoldPriceInfo set goldpricename=@goldpricename,unitprice=@unitprice where goldpriceid=@goldpriceid ";
            }
            else
            {
                sqlstr = "insert into wareGoldPriceInfo (goldpriceid,goldpricename,unitprice) values (@goldpriceid,@goldpricename,@unitprice) ON DUPLICATE KEY UPDATE unitprice = values(unitprice)";
            }

            SqlCeParameter[] sqlPara = new SqlCeParameter[]{
				new SqlCeParameter("@goldpriceid",goldpriceid),
				new SqlCeParameter("@goldpricename",goldpricename),
				new SqlCeParameter("@unitprice",unitprice)
			};

            if (sqlDB.ExecNonQuerySql(sqlstr, sqlPara, ref outPar) >= 1)
            {
                CommonTool.UiSend("2");
                bRet = true;
            }
            else
            {
                this.OutParameter = outPar;
            }

            return bRet;
        }

        /// <summary>
        /// Deletes by id. With unittype "1" the result is true even when no row matched, and
        /// OutParameter then holds the database message.
        /// </summary>
        public bool Delete(string goldpriceid)
        {
            bool bRet = false;
            string outPar = "";
            string sqlstr = "delete from wareGoldPriceInfo where goldpriceid=@goldpriceid";
            SqlCeParameter[] sqlPara = new SqlCeParameter[]{
				new SqlCeParameter("@goldpriceid",goldpriceid)
			};
            SqlDB sqlDB = new SqlDB();
            if (sqlDB.ExecNonQuerySql(sqlstr, sqlPara, ref outPar) >= 1)
            {
                CommonTool.UiSend("2");
                bRet = true;
            }
            else
            {
                this.OutParameter = outPar;
            }
            if (SystemConfig.unittype == "1")
            {
                return true;
            }
            else
            {
                return bRet;
            }


        }

        /// <summary>
        /// Lists every rate; the bool comes from ExecQuerySql and the rows are in OutParameter.
        /// </summary>
        public bool Get()
        {
            bool bRet = false;
            string outPar = "";
            string sqlstr = "SELECT * FROM wareGoldPriceInfo ";
            SqlDB sqlDB = new SqlDB();
            bRet = sqlDB.ExecQuerySql(sqlstr, (SqlCeParameter[])null, ref outPar, this.bXmlFormat, this.bWithSchema);
            OutParameter = outPar;
            return bRet;
        }

        /// <summary>
        /// Looks a rate up by its exact name.
        /// </summary>
        public bool Get(string goldpricename)
        {
            bool bRet = false;
            string outPar = "";
            string sqlstr = "SELECT * FROM wareGoldPriceInfo WHERE goldpricename=@goldpricename ";
            SqlCeParameter[] sqlPara = new SqlCeParameter[]{
				new SqlCeParameter("@goldpricename",goldpricename)
			};
            SqlDB sqlDB = new SqlDB();
            bRet = sqlDB.ExecQuerySql(sqlstr, sqlPara, ref outPar, this.bXmlFormat, this.bWithSchema);
            OutParameter = outPar;
            return bRet;
        }

        /// <summary>
        /// Sets name and price together for an existing id. It never inserts, so an unknown id
        /// changes no rows and returns false unless unittype is "1".
        /// </summary>
        public bool Update(string goldpriceid, string goldpricename, string unitprice)
        {
            bool bRet = false;
            string outPar = "";
            string sqlstr = "";
            SqlCeParameter[] sqlPara = null;
            sqlstr = "update wareGoldPriceInfo set ";
            sqlstr += "	goldpricename=@goldpricename,";
            sqlstr += "	unitprice=@unitprice";
            sqlstr += " where goldpriceid=@goldpriceid";
            sqlPara = new SqlCeParameter[]{
				new SqlCeParameter("@goldpricename",goldpricename),
				new SqlCeParameter("@unitprice",unitprice),
				new SqlCeParameter("@goldpriceid",goldpriceid)
			};


            SqlDB sqlDB = new SqlDB();
            if (sqlDB.ExecNonQuerySql(sqlstr, sqlPara, ref outPar) >= 1)
            {
                CommonTool.UiSend("2");
                bRet = true;
            }
            else
            {
                this.OutParameter = outPar;
            }
            if (SystemConfig.unittype == "1")
            {
                return true;
            }
            else
            {
                return bRet;
            }
        }

        /// <summary>
        /// goldinfo holds the rate id, rate name, price difference, new price and a shop code;
        /// flags picks which dependent tables follow the new price. The method returns false when
        /// either string parses into too few fields, when ExecSQLTran fails, or when a
        /// SystemException is thrown. In the first two cases a message is left in OutParameter; in
        /// the last it is not set.
        /// </summary>
        public bool AdjustGoldPrice(string shopcode, string goldinfo, string flags)
        {
            try
            {
                // Example: fields {"3", "Name", "5", "420", "S01"} give goldpriceid 3, unitprice
                // 420 and addprice 5 below. The price difference is only written to the history
                // row and is never added to any price.
                string[] strLogin = StringDealer.ParseStringParam_sx(goldinfo);//对金价参数用分割成不同参数
                if (strLogin == null || strLogin.Length < 5)
                {//商品编码，名称，金价差，金额，条码前缀
                    //没有输入正确的金价值
                    this.OutParameter = "请输入正确的金价值:" + goldinfo;
                    return false;
                }
                // Each of the first three flag fields switches on one table: [0] wareWareInfo, [1]
                // ctmposheet, [2] wareProductSheet. Only the exact value "1" turns a table on.
                // Later fields are ignored here, but the whole flags string is stored in history.
                string[] flag = StringDealer.ParseStringParam_sx(flags);//0000
                if (flag == null || flag.Length < 3)
                {
                    this.OutParameter = "传入标识flags不足3位:" + flags;
                    return false;
                }
                SqlDB sqlDB = new SqlDB();
                double jjc = StringConvert.str2double(strLogin[2]);//金价差
                double price = StringConvert.str2double(strLogin[3]);//金额
                // The rate row and every dependent update key on this parsed id. If no rate has
                // this id, no rate row is updated, yet the history insert is still queued.
                int goldpriceid = StringConvert.str2int16(strLogin[0]);//编号
                string sqladdpar = "update wareGoldPriceInfo set unitprice=@unitprice where goldpriceid=@goldpriceid";
                SqlCeParameter[] Parap = new SqlCeParameter[]{
                    new SqlCeParameter("@unitprice",price),
                    new SqlCeParameter("@goldpriceid",goldpriceid)
                    };
                // Each AddSQL call adds a statement to this SqlDB instance, and ExecSQLTran at the
                // end runs them. Every statement for one adjustment therefore has to go through
                // this same instance.
                sqlDB.AddSQL(sqladdpar, Parap);
                if (flag[0] == "1")
                {//商品基本资料
                    // A null or empty shopcode applies the reset to every shop; otherwise only
                    // rows whose maincode equals shopcode are touched.
                    if (string.IsNullOrEmpty(shopcode))
                    {
                        // Rows linked to this rate with a non-zero PFgoldcost get the new price in
                        // PFgoldgoldprice and have their cost cleared to 0. Rows whose cost is
                        // already 0 keep their old PFgoldgoldprice.
                        string strSql00 = "update wareWareInfo set PFgoldCost=0,PFgoldgoldprice=@unitprice where PFgoldcost!=0 and PFgoldcofficialgoldpriceid=@goldpriceid ";
                        SqlCeParameter[] spara_1 = new SqlCeParameter[]{
                        new SqlCeParameter("@unitprice",price),
                        new SqlCeParameter("@goldpriceid",goldpriceid)
                         };
                        sqlDB.AddSQL(strSql00, spara_1);
                    }
                    else
                    {
                        string strSql00 = "update wareWareInfo set PFgoldCost=0,PFgoldgoldprice=@unitprice where PFgoldcost!=0 and PFgoldcofficialgoldpriceid=@goldpriceid and wareWareInfo.maincode=@shopcode";
                        SqlCeParameter[] spara_1 = new SqlCeParameter[]{
                        new SqlCeParameter("@unitprice",price),
                        new SqlCeParameter("@goldpriceid",goldpriceid),
                        new SqlCeParameter("@shopcode",shopcode)
                         };
                        sqlDB.AddSQL(strSql00, spara_1);
                    }
                }
                if (flag[1] == "1")
                {//PO 询价单
                    if (string.IsNullOrEmpty(shopcode))
                    {
                        // Same reset as for wareWareInfo, applied to ctmposheet rows.
                        string strSql000 = "update ctmposheet set PFgoldCost=0,PFgoldgoldprice=@unitprice where PFgoldcost!=0 and PFgoldcofficialgoldpriceid=@goldpriceid ";
                        SqlCeParameter[] spara_1_1 = new SqlCeParameter[]{
                        new SqlCeParameter("@unitprice",price),
                        new SqlCeParameter("@goldpriceid",goldpriceid)
                         };
                        sqlDB.AddSQL(strSql000, spara_1_1);
                    }
                    else
                    {
                        string strSql000 = "update ctmposheet set PFgoldCost=0,PFgoldgoldprice=@unitprice where PFgoldcost!=0 and PFgoldcofficialgoldpriceid=@goldpriceid and ctmposheet.maincode=@shopcode";
                        SqlCeParameter[] spara_1_1 = new SqlCeParameter[]{
                        new SqlCeParameter("@unitprice",price),
                        new SqlCeParameter("@goldpriceid",goldpriceid),
                        new SqlCeParameter("@shopcode",shopcode)
                         };
                        sqlDB.AddSQL(strSql000, spara_1_1);
                    }

                }
                if (flag[2] == "1")
                {//PD 调价单
                    if (string.IsNullOrEmpty(shopcode))
                    {
                        string strSql3 = "update wareProductSheet set PFgoldCost=0,PFgoldgoldprice=@unitprice where PFgoldcost!=0 and PFgoldcofficialgoldpriceid=@goldpriceid ";
                        SqlCeParameter[] spara_2 = new SqlCeParameter[]{
                        new SqlCeParameter("@unitprice",price),
                        new SqlCeParameter("@goldpriceid",goldpriceid)
                         };
                        sqlDB.AddSQL(strSql3, spara_2);
                    }
                    else
                    {
                        // When a shop is given, wareProductSheet is filtered on its shopcode
                        // column rather than on maincode.
                        string strSql3 = "update wareProductSheet set PFgoldCost=0,PFgoldgoldprice=@unitprice where PFgoldcost!=0 and PFgoldcofficialgoldpriceid=@goldpriceid and wareProductSheet.shopcode=@shopcode";
                        SqlCeParameter[] spara_2 = new SqlCeParameter[]{
                        new SqlCeParameter("@unitprice",price),
                        new SqlCeParameter("@goldpriceid",goldpriceid),
                        new SqlCeParameter("@shopcode",shopcode)
                         };
                        sqlDB.AddSQL(strSql3, spara_2);
                    }

                }
                // The history row is queued last and takes its date from the database clock. Its
                // shopcode comes from the fifth goldinfo field, not from the shopcode argument, so
                // a call with an empty shopcode still records that field.
                String addparm = "insert into WareGoldHistoryInfo(goldpriceid,goldpricename,addprice,price,shopcode,date,flags) values(@goldpriceid,@goldpricename,@addprice,@price,@shopcode,GETDATE() ,@flags)";
                // goldpriceid and addprice are parsed again from the same fields, so they match
                // the values used in the updates above.
                SqlCeParameter[] spara = new SqlCeParameter[]{
                    new SqlCeParameter("@goldpriceid",StringConvert.str2int16(strLogin[0])),
                    new SqlCeParameter("@goldpricename",strLogin[1]),
                    new SqlCeParameter("@addprice",StringConvert.str2double(strLogin[2])),
                    new SqlCeParameter("@price",price),
                    new SqlCeParameter("@shopcode",strLogin[4]),//品牌码
                    new SqlCeParameter("@flags",flags)
                };

                sqlDB.AddSQL(addparm, spara);

                string sqlOutPar = "";
                // sqlOutPar is used only on failure; on success OutParameter is left as it was.
                bool isAddOK = sqlDB.ExecSQLTran(ref sqlOutPar);
                if (!isAddOK)
                {
                    this.OutParameter = sqlOutPar;
                }
                else
                {
                    // The UI receives code "2" only after the whole list has succeeded, the same
                    // code the single-statement methods send.
                    CommonTool.UiSend("2");
                    // With unittype "1", a CommandUp message (an Xml2Map carrying only tbName)
                    // goes to CommonTool.apUIShopClient, and "1" is written to the console.
                    if (SystemConfig.unittype == "1")
                    {
                        Xml2Map xmlmgoldpriceup = new Xml2Map();
                        xmlmgoldpriceup.SetValue("tbName", "CommandUp");
                        CommonTool.apUIShopClient.Send(xmlmgoldpriceup.ToXml());
                        Console.WriteLine("1");
                    }
                }
                return isAddOK;
            }
            catch (SystemException)
            {
                // Only SystemException is caught; this false result carries no message in
                // OutParameter.
                return false;
            }
        }

    }
    #endregion
}
