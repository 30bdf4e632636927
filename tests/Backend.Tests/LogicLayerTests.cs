/*
 * Runs the logic layer classes against a real SQL Server Compact database file. Tests seed rows
 * with plain SQL through SqlDB, call logic methods the way their callers do, then check the
 * boolean result together with the rows handed back. Most logic methods report through
 * OutParameter, which holds either a table serialized as XML (turned back into a DataTable by
 * Rows) or an error text. That is why assertions pass OutParameter as their failure message.
 * Table-shaped inputs are built with Xml, and list-shaped inputs as RPCParam strings. The
 * constructor has to set up the database before any test touches SqlDB.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using System.IO;
using System.Linq;
using Database;
using LogicLayer;
using Utility;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// Logic layer jobs through the classes as their callers use them, each on a fresh database
    /// made from the schema.
    /// </summary>
    public class LogicLayerTests : IDisposable
    {
        /// <summary>
        /// Each test gets its own file name from a fresh GUID. xUnit builds a new instance of this
        /// class for every test, so no test sees rows left by another.
        /// </summary>
        private readonly string dbFile;

        public LogicLayerTests()
        {
            dbFile = Path.Combine(Path.GetTempPath(), "logic_" + Guid.NewGuid().ToString("N") + ".sdf");
            // InitMainDB has to run before ChangeDatabase, so the later switch to the per-test
            // file replaces whatever main database it set up.
            SqlDB.InitMainDB("");
            SqlDB.ChangeDatabase(dbFile);
        }

        public void Dispose()
        {
            // Only IOException is swallowed, so a file that is still held open does not fail the
            // test run. Any other exception still propagates out of Dispose.
            try { File.Delete(dbFile); } catch (IOException) { }
        }

        /// <summary>
        /// Asserts that the statement's result from ExecNonQuerySql is zero or more. On failure the
        /// err text filled in by SqlDB becomes the assertion message, so a bad seed statement stops
        /// the test with the database's own error.
        /// </summary>
        private static void Exec(string sql, params SqlCeParameter[] ps)
        {
            string err = "";
            Assert.True(new SqlDB().ExecNonQuerySql(sql, ps, ref err) >= 0, err);
        }

        /// <summary>
        /// Logic methods leave their result table as XML in OutParameter. Some tests accept null
        /// here as well as an empty table, because a query with no rows may hand back either.
        /// </summary>
        private static DataTable Rows(BussLogicBase logic)
        {
            return XMLDataSetConverter.XMLToDataTable(logic.OutParameter);
        }

        /// <summary>
        /// Builds the XML table input the logic methods expect. Columns come from a comma split
        /// with no trimming, so "a, b" would make a column named " b". Every column is a string
        /// column. Each string[] row is taken as the object[] of DataRowCollection.Add, one cell
        /// per value. A row longer than the column list throws, and a shorter one leaves the rest
        /// empty.
        /// </summary>
        internal static string Xml(string columns, params string[][] rows)
        {
            // The table is named "Table" before it is serialized.
            DataTable dt = new DataTable("Table");
            foreach (string c in columns.Split(','))
                dt.Columns.Add(c);
            foreach (string[] r in rows)
                dt.Rows.Add(r);
            return XMLDataSetConverter.DataTableToXML(dt, true);
        }

        /// <summary>
        /// Runs a read through ExecQuerySqlLocal for checking stored rows directly. A null result
        /// fails the test with the err text instead of causing a NullReferenceException further on.
        /// </summary>
        private static DataTable Query(string sql)
        {
            string err = "";
            DataTable dt = new SqlDB().ExecQuerySqlLocal(sql, null, ref err);
            Assert.True(dt != null, err);
            return dt;
        }

        /// <summary>
        /// Stock-in rows are found per shop through the counter they were received at. Counter C01
        /// is first tied to shop S01, so a ware added on C01 shows up for S01 and not for S02.
        /// </summary>
        [Fact]
        public void StockIn_AddedWareShowsInTheShopQuery()
        {
            Exec("insert into Counter(CounterCode, ShopCode) values(@c, @s)",
                new SqlCeParameter("@c", "C01"), new SqlCeParameter("@s", "S01"));
            WareInInfo wareIn = new WareInInfo();
            // Of the many positional arguments, the test reads back only the barcode "B0001"
            // (third) and the 5.2 gold weight (twelfth). Counter "C01" links the ware to the shop.
            Assert.True(wareIn.Add(1, "RK001", "B0001", "足金戒指", 1, 0, 2, 0, 3, 1, 1m, 5.2m, 1500m, 288m,
                20m, 320m, "C01", new DateTime(2024, 5, 6), "op1", "F01", "M01", ""));

            WareInInfo query = new WareInInfo { bWithSchema = true };
            Assert.True(query.GetByShop("S01"), query.OutParameter);
            DataTable dt = Rows(query);
            Assert.Single(dt.Rows);
            Assert.Equal("B0001", dt.Rows[0]["BarCode"].ToString());
            // The third argument of Assert.Equal(double, double, int) is the number of decimal
            // places compared, so 5.2 has to match to three places.
            Assert.Equal(5.2, Convert.ToDouble(dt.Rows[0]["GoldWeight"]), 3);

            Assert.True(query.GetByShop("S02"));
            DataTable other = Rows(query);
            // A shop with no stock may yield either no table or an empty one. The test accepts
            // both.
            Assert.True(other == null || other.Rows.Count == 0);
        }

        [Fact]
        public void SaleBill_LoadSaleBillDataReadsTheLinesOfThatBillOnly()
        {
            // Seeds three sale lines: two on bill XS01 (100 and 50) and one on XS02 (70). Loading
            // XS01 should then give two lines summing to 150, with the 70 on XS02 left out.
            foreach (string[] line in new[] { new[] { "XS01", "W1", "100" }, new[] { "XS01", "W2", "50" }, new[] { "XS02", "W3", "70" } })
                Exec("insert into shangping(salebillnum, warecode, salemoney, quantity) values(@b, @w, @m, 1)",
                    new SqlCeParameter("@b", line[0]), new SqlCeParameter("@w", line[1]), new SqlCeParameter("@m", double.Parse(line[2])));

            SaleHistoryInfo sale = new SaleHistoryInfo("true", "true");
            Assert.True(sale.LoadSaleBillData("XS01"), sale.OutParameter);
            DataTable dt = Rows(sale);
            Assert.Equal(2, dt.Rows.Count);
            // DataTable.Compute sums the salemoney column over the two loaded lines: 100 + 50 =
            // 150.
            Assert.Equal(150.0, Convert.ToDouble(dt.Compute("sum(salemoney)", "")), 3);
        }

        [Fact]
        public void Member_ClearVipScoreResetsTheScoreAndLogsIt()
        {
            Exec("insert into cardtype(cardtype, cardname) values('1', 'gold')");
            // V01 has score 880 and convert2Money 80. After ClearVipScore the test expects score
            // 80 and restscore 0, and expects V02's 300 to be untouched.
            Exec("insert into vipinfo(vipcardid, vipname, cardtype, score, convert2Money, scoreCalType) values('V01', 'Li', '1', 880, 80, 0)");
            Exec("insert into vipinfo(vipcardid, vipname, cardtype, score, convert2Money, scoreCalType) values('V02', 'Wu', '1', 300, 0, 0)");

            VipInfo vip = new VipInfo { bWithSchema = true };
            Assert.True(vip.ClearVipScore("V01"), vip.OutParameter);

            Assert.True(vip.GetByCardNo("V01"), vip.OutParameter);
            DataTable dt = Rows(vip);
            Assert.Equal(80.0, Convert.ToDouble(dt.Rows[0]["score"]), 3);
            Assert.Equal(0.0, Convert.ToDouble(dt.Rows[0]["restscore"]), 3);

            Assert.True(vip.GetByCardNo("V02"));
            Assert.Equal(300.0, Convert.ToDouble(Rows(vip).Rows[0]["score"]), 3);

            string err = "";
            // Clearing a score has to log exactly one scorechange row, for the cleared card only.
            DataTable log = new SqlDB().ExecQuerySqlLocal("select vipcardid, totalscore from scorechange", null, ref err);
            Assert.Single(log.Rows);
            Assert.Equal("V01", log.Rows[0]["vipcardid"].ToString());
        }

        [Fact]
        public void Member_RemindersCountOnlyTheComingDays()
        {
            // An earlier month and yesterday are past; tomorrow is within three days.
            foreach (int shift in new[] { -40, -1, 1 })
            {
                // Each day is moved into the year 2000, so only month and day count for the
                // reminder. Since 2000 is a leap year, a 29 February still makes a valid date.
                // With shifts of -40, -1 and +1, only the +1 row falls inside a 3-day window, so
                // both counts should be 1.
                DateTime day = DateTime.Today.AddDays(shift);
                DateTime date = new DateTime(2000, day.Month, day.Day);
                Exec("insert into vipinfo(vipcardid, state, birthday, marrayday) values(@id, 0, @d, @d)",
                    new SqlCeParameter("@id", "V" + shift), new SqlCeParameter("@d", date));
            }
            VipInfo vip = new VipInfo { bWithSchema = true };
            // The day window is passed as the string "3". The same three rows carry the birthday
            // and the marriage day, so both queries should count the one coming date.
            Assert.True(vip.GetBirthdayNum("3"), vip.OutParameter);
            Assert.Equal(1, Convert.ToInt32(Rows(vip).Rows[0]["birthnum"]));
            Assert.True(vip.GetMarrydayNum("3"), vip.OutParameter);
            Assert.Equal(1, Convert.ToInt32(Rows(vip).Rows[0]["marrynum"]));
        }

        [Fact]
        public void WareClass_AddedClassIsFoundAndADuplicateNameRefused()
        {
            WareClassInfo cls = new WareClassInfo("true", "true");
            // The first Add of a class name succeeds. Adding the same name a second time has to
            // return false.
            Assert.True(cls.Add("戒指", "首饰", "不拆零商品"), cls.OutParameter);
            Assert.False(cls.Add("戒指", "首饰", "不拆零商品"));

            Assert.True(cls.Get("戒指"), cls.OutParameter);
            DataTable dt = Rows(cls);
            Assert.Single(dt.Rows);
            Assert.Equal("首饰", dt.Rows[0]["classify"].ToString());
            // Reads the table directly, under its stored name tb_jc_warecalssinfo, and expects
            // left18 to be 1 after the add.
            Assert.Equal(1, Convert.ToInt32(Query("select left18 from tb_jc_warecalssinfo").Rows[0][0]));
        }

        [Fact]
        public void BankCards_SaveReplacesTheListAndGetReadsIt()
        {
            BankInfo bank = new BankInfo { bWithSchema = true };
            // Two saves in a row: the second list holds only CCB, and Get afterwards must return
            // that single row. A save replaces the whole card list and does not add to it.
            Assert.True(bank.SaveBankInfo(Xml("CardIndex,CardName", new[] { "1", "ICBC" }, new[] { "2", "BOC" })), bank.OutParameter);
            Assert.True(bank.SaveBankInfo(Xml("CardIndex,CardName", new[] { "3", "CCB" })), bank.OutParameter);

            Assert.True(bank.Get());
            DataTable dt = Rows(bank);
            Assert.Single(dt.Rows);
            Assert.Equal("CCB", dt.Rows[0]["CardName"].ToString());
        }

        [Fact]
        public void NoDiscountRules_SaveReplacesTheShopsRulesOnly()
        {
            NoSaleOffSet rules = new NoSaleOffSet { bWithSchema = true };
            // Each rule row has six pipe-free fields; pbm carries the ware code. S01 is saved
            // twice, so its first rule (W01) is replaced by W02 and W03, while S02's copy of W01
            // must survive.
            string one = Xml("category,typeid,pbm,minvalue,maxvalue,status", new[] { "1", "2", "W01", "0", "10", "1" });
            Assert.True(rules.Save("S01", "op1", one), rules.OutParameter);
            Assert.True(rules.Save("S02", "op1", one), rules.OutParameter);
            Assert.True(rules.Save("S01", "op1", Xml("category,typeid,pbm,minvalue,maxvalue,status",
                new[] { "1", "2", "W02", "0", "5", "1" }, new[] { "1", "3", "W03", "1", "9", "1" })), rules.OutParameter);

            Assert.True(rules.GetAll("S01"), rules.OutParameter);
            DataTable dt = Rows(rules);
            Assert.Equal(2, dt.Rows.Count);
            Assert.Single(dt.Select("pbm='W03'"));
            Assert.True(rules.Get("S02"));
            // Get returns the code under the column itemcode, while GetAll returns it as pbm, as
            // the checks above show.
            Assert.Equal("W01", Rows(rules).Rows[0]["itemcode"].ToString());
        }

        [Fact]
        public void SmsTemplate_UpdateChangesAnExistingTemplateOnly()
        {
            // Template 1 exists before the update. Updating id 2, which has no row, still returns
            // true, but the table must stay at one row, so no new template is created.
            Exec("insert into T_Sms_ModelConfig(id, name, content, enable) values(1, 'birthday', 'old', 0)");
            SmsModelConfig sms = new SmsModelConfig { bWithSchema = true };
            Xml2Map map = new Xml2Map();
            map.SetValue("id", "1");
            map.SetValue("name", "birthday");
            map.SetValue("content", "Happy birthday");
            map.SetValue("enable", "1");
            // step is stored with the template and read back as "2".
            map.SetValue("step", "2");
            Assert.True(sms.UpdateSmsModel(map.ToXml()), sms.OutParameter);
            map.SetValue("id", "2");
            Assert.True(sms.UpdateSmsModel(map.ToXml()));

            Assert.True(sms.GetSmsModelConfig(), sms.OutParameter);
            DataTable dt = Rows(sms);
            Assert.Single(dt.Rows);
            Assert.Equal("Happy birthday", dt.Rows[0]["content"].ToString());
            Assert.Equal("2", dt.Rows[0]["step"].ToString());
        }

        [Fact]
        public void ScaleConfig_SaveNeedsTenFieldsAndTheConfigRow()
        {
            eScaleConfig scale = new eScaleConfig { bWithSchema = true };
            // Ten pipe-separated fields. The test reads back the first as IP, the third as UdpPort
            // and the ninth as HostName.
            string config = "127.0.0.1|4001|4002|0|0|00-11-22|0|1|scale|1";
            // The save is refused while eScaleConfigTBL has no row, and also when fewer than ten
            // fields are given. The row inserted next is what allows it to succeed.
            Assert.False(scale.SeteScaleConfig(config));
            Assert.False(scale.SeteScaleConfig("127.0.0.1|4001"));

            Exec("insert into eScaleConfigTBL(IP) values('')");
            Assert.True(scale.SeteScaleConfig(config), scale.OutParameter);
            Assert.True(scale.GeteScaleConfig(), scale.OutParameter);
            DataTable dt = Rows(scale);
            Assert.Equal("127.0.0.1", dt.Rows[0]["IP"].ToString());
            Assert.Equal("scale", dt.Rows[0]["HostName"].ToString());
            Assert.Equal("4002", dt.Rows[0]["UdpPort"].ToString());
        }

        [Fact]
        public void StockTakeArea_SavedPerNameAndShop()
        {
            CheckRangeSet range = new CheckRangeSet { bWithSchema = true };
            // Range A has two counters in S01 and range B has one. Columns differ between the two
            // saves (Stocks against Sales). GetRangeName should list the two names, and after A is
            // deleted only B remains.
            Assert.True(range.SaveRangeDatas("A", Xml("ID,RangeName,ShopCode,CounterCode,Stocks", new[] { "1", "A", "S01", "C01", "1" }, new[] { "2", "A", "S01", "C02", "" })), range.OutParameter);
            Assert.True(range.SaveRangeDatas("B", Xml("ID,RangeName,ShopCode,CounterCode,Sales", new[] { "3", "B", "S01", "C03", "1" })), range.OutParameter);

            Assert.True(range.GetRangeData("A", "S01"), range.OutParameter);
            Assert.Equal(2, Rows(range).Rows.Count);
            Assert.True(range.GetRangeName("S01"));
            Assert.Equal(2, Rows(range).Rows.Count);

            Assert.True(range.DelRangeData("A", "S01"), range.OutParameter);
            Assert.True(range.GetRangeName("S01"));
            Assert.Equal("B", Rows(range).Rows[0]["RangeName"].ToString());
            // With "none" as the second argument, the counters of the remaining range B are
            // returned, so C03 comes first.
            Assert.True(range.GetRangeNums("S01", "none"), range.OutParameter);
            Assert.Equal("C03", Rows(range).Rows[0]["CounterCode"].ToString());
        }

        [Fact]
        public void AccountingMonths_AreMadeForTheGivenYears()
        {
            // Start day 2024-01-15 and "2" years give 2 × 12 = 24 monthly periods.
            Assert.True(FinanceMonthInfo.Add("20240115", "2"));
            Assert.Equal(24, Query("select * from sstmonthaccInfo").Rows.Count);

            FinanceMonthInfo months = new FinanceMonthInfo { bWithSchema = true };
            Assert.True(months.GetFirst(), months.OutParameter);
            DataRow first = Rows(months).Rows[0];
            Assert.Equal("20240115", first["cStartDay"].ToString());
            // Each period ends the day before the next one starts, so the first period runs from
            // 2024-01-15 to 2024-02-14.
            Assert.Equal(new DateTime(2024, 2, 14), Convert.ToDateTime(first["cEnd"]).Date);

            // the second page starts twelve months after the first period
            Assert.True(months.Get("2"), months.OutParameter);
            // Page "2" holds the next twelve periods and starts at 20250115.
            DataTable second = Rows(months);
            Assert.Equal(12, second.Rows.Count);
            Assert.Equal("20250115", second.Rows[0]["cStartDay"].ToString());
            Assert.True(months.GetRecordNum(), months.OutParameter);
            // The expected count is the days elapsed since 2024-01-15 divided by 30, rounded half
            // away from zero, plus one. For example, 100 days give round(3.33) + 1 = 4. The value
            // depends on today's date, so it is computed rather than fixed.
            Assert.Equal(Math.Round((DateTime.Today - new DateTime(2024, 1, 15)).TotalDays / 30.0, MidpointRounding.AwayFromZero) + 1, Convert.ToDouble(Rows(months).Rows[0]["nums"]));

            // Delete removes every period, and the table must then be empty.
            Assert.True(months.Delete());
            Assert.Empty(Query("select * from sstmonthaccInfo").Rows);
        }

        [Fact]
        public void ServiceFees_SaveReplacesTheItems()
        {
            ServiceFeeProject fees = new ServiceFeeProject { bWithSchema = true };
            // Two fee items are saved in one call. F02 carries 80 and islogistics "1", so Get with
            // a code filters to it, while Get with no code lists both.
            Assert.True(fees.Save(Xml("fservicefeevalue,servicecode,servicename,bstopflag,islogistics", new[] { "30", "F01", "清洗", "0", "0" }, new[] { "80", "F02", "抛光", "0", "1" })), fees.OutParameter);

            Assert.True(fees.Get("F02"), fees.OutParameter);
            DataTable dt = Rows(fees);
            Assert.Single(dt.Rows);
            Assert.Equal(80, Convert.ToInt32(dt.Rows[0]["fservicefeevalue"]));
            Assert.Equal("1", dt.Rows[0]["islogistics"].ToString());
            Assert.True(fees.Get());
            Assert.Equal(2, Rows(fees).Rows.Count);
        }

        [Fact]
        public void ScoreRules_SavedForEachShopGiven()
        {
            // The shop list is passed as one RPCParam string. Both S01 and S02 should receive the
            // same two rules.
            RemoteClassAgent.RPCParam shops = new RemoteClassAgent.RPCParam();
            shops.Add("S01");
            shops.Add("S02");
            ScoreRuleSet rules = new ScoreRuleSet { bWithSchema = true };
            // The three string flags go in as "false", "true", "false". The test expects bstopflag
            // 0 and bisfee 1 on the saved rows. Rule type 1 should come back as scoretypecode 1
            // with ruleparam 100.
            Assert.True(rules.Save(shops.ToString(), "false", "true", "false",
                Xml("ruleType,ruleCondit", new[] { "1", "100" }, new[] { "2", "0.5" })), rules.OutParameter);

            Assert.True(rules.Get("S02"), rules.OutParameter);
            DataTable dt = Rows(rules);
            Assert.Equal(2, dt.Rows.Count);
            Assert.Equal(0, Convert.ToInt32(dt.Rows[0]["bstopflag"]));
            Assert.Equal(1, Convert.ToInt32(dt.Rows[0]["bisfee"]));
            Assert.Equal(100.0, Convert.ToDouble(dt.Select("scoretypecode=1")[0]["ruleparam"]), 3);
        }

        [Fact]
        public void PayConfig_SetKeyValueChangesAnExistingKeyOnly()
        {
            // Only appid is seeded. SetKeyValue then succeeds for appid and returns false for
            // mchid, which has no row, so it updates keys and never inserts them.
            Exec("insert into PayConfig(AttName, AttValue) values('appid', '')");
            WxPayConfigInfo pay = new WxPayConfigInfo { bWithSchema = true };
            Assert.True(pay.SetKeyValue("appid", "wx123"));
            Assert.False(pay.SetKeyValue("mchid", "9"));

            string value;
            Assert.True(pay.GetKeyValue("appid", out value), pay.OutParameter);
            // GetKeyValue hands its row back through the out string as table XML, not through
            // OutParameter.
            Assert.Equal("wx123", XMLDataSetConverter.XMLToDataTable(value).Rows[0]["AttValue"].ToString());
        }

        [Fact]
        public void OldGoldRules_AddNeedsFourteenFieldsAndDeleteRemovesByName()
        {
            OldGoldBackSet set = new OldGoldBackSet { bWithSchema = true };
            // Three fields are refused and fourteen pipe-separated fields are accepted. The fourth
            // field is read back as goldkind, and ifresetdesp comes back as display text rather
            // than the raw "1".
            Assert.False(set.Add("1|2|3"));
            Assert.True(set.Add("0|10|99|足金|1|90|99.9|5|0.5|20|1|0|1|回收"), set.OutParameter);

            Assert.True(set.Get(), set.OutParameter);
            DataTable dt = Rows(set);
            Assert.Single(dt.Rows);
            Assert.Equal("足金", dt.Rows[0]["goldkind"].ToString());
            Assert.Equal("是", dt.Rows[0]["ifresetdesp"].ToString());

            // The first Delete("1") removes the one rule. A second call finds nothing and returns
            // false.
            Assert.True(set.Delete("1"));
            Assert.False(set.Delete("1"));
        }

        [Fact]
        public void LabelTemplates_AddSetDefaultAndRename()
        {
            LabelModelDesign labels = new LabelModelDesign { bWithSchema = true };
            foreach (string name in new[] { "small", "large" })
            {
                // Each label is added from a two-item RPCParam: the name, then its configuration
                // text.
                RemoteClassAgent.RPCParam p = new RemoteClassAgent.RPCParam();
                p.Add(name);
                p.Add("<cfg>" + name + "</cfg>");
                Assert.True(labels.AddLable(p.ToString()), labels.OutParameter);
            }
            // The default is set before the rename. The renamed label must keep both its
            // configuration and its selected flag.
            Assert.True(labels.SetDefaultLabelModel("large"), labels.OutParameter);
            Assert.True(labels.RenameLabelName("large", "big"), labels.OutParameter);
            Assert.False(labels.RenameLabelName("none", "x"));

            Assert.True(labels.GetLabelList(), labels.OutParameter);
            DataTable dt = Rows(labels);
            Assert.Equal(2, dt.Rows.Count);
            // The list is expected to start with the renamed default label: labelname "big",
            // configinfo from "large", issel "1".
            Assert.Equal("big", dt.Rows[0]["labelname"].ToString());
            Assert.Equal("<cfg>large</cfg>", dt.Rows[0]["configinfo"].ToString());
            Assert.Equal("1", dt.Rows[0]["issel"].ToString());
        }

        [Fact]
        public void RepairDevices_AddedRowsAreFoundByCondition()
        {
            CustomRepairInfo repair = new CustomRepairInfo { bWithSchema = true };
            // On success AddDatas leaves the bill number itself in OutParameter instead of XML.
            // The second row's empty WholeLow is expected to be stored as NULL.
            Assert.True(repair.AddDatas("WX01", Xml("Status,WholeLow,CreateTime", new[] { "1", "100.5", "2024-03-01 10:00:00" }, new[] { "2", "", "2024-03-02 10:00:00" })), repair.OutParameter);
            Assert.Equal("WX01", repair.OutParameter);
            // A column name containing a space makes AddDatas fail.
            Assert.False(repair.AddDatas("WX02", Xml("Status,bad name", new[] { "1", "x" })));

            // The filter uses the field#op#value form handled by ConditionHelper, tested at the
            // end of this class.
            Assert.True(repair.Get("Status#=#2"), repair.OutParameter);
            DataTable dt = Rows(repair);
            Assert.Single(dt.Rows);
            Assert.Equal("WX01", dt.Rows[0]["BillNum"].ToString());
            Assert.True(dt.Rows[0].IsNull("WholeLow"));
            Assert.True(repair.Get());
            Assert.Equal(2, Rows(repair).Rows.Count);
        }

        [Fact]
        public void DbMaintenance_SyncedRowsAreQueriedAndChangedBySql()
        {
            dbMaintenance db = new dbMaintenance("true", "true");
            // TableDataSync accepts rows whose columns match the table. A table with no rows, or
            // with an unknown column (BankName), is refused.
            Assert.True(db.TableDataSync("BankInfo", Xml("CardIndex,CardName", new[] { "1", "ICBC" }, new[] { "2", "BOC" })));
            Assert.False(db.TableDataSync("BankInfo", Xml("CardIndex,CardName")));
            Assert.False(db.TableDataSync("BankInfo", Xml("CardIndex,BankName", new[] { "3", "CCB" })));

            // DoSQL and QuerySQL take their SQL as Base64 of its UTF-8 bytes, so the test encodes
            // each statement first.
            Func<string, string> b64 = sql => Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(sql));
            Assert.True(db.DoSQL(b64("delete from BankInfo where CardIndex = 1")), db.OutParameter);
            Assert.True(db.QuerySQL(b64("select CardName from BankInfo")), db.OutParameter);
            DataTable dt = Rows(db);
            Assert.Single(dt.Rows);
            Assert.Equal("BOC", dt.Rows[0]["CardName"].ToString());
            // A query that fails in the database, here on a missing table, makes QuerySQL return
            // false.
            Assert.False(db.QuerySQL(b64("select * from NoSuchTable")));
        }

        [Fact]
        public void SaleReports_TopSellerAndBillTotals()
        {
            // Seeds three lines for shop S01 dated 2024-06-01. I1 sells 2; I2 sells 1 on B1 and 5
            // on B2.
            foreach (string[] r in new[] { new[] { "B1", "I1", "2", "200" }, new[] { "B1", "I2", "1", "50" }, new[] { "B2", "I2", "5", "250" } })
                Exec("insert into tblsaleitem(billid, itemcode, itemname, counter, salenum, xjmoney, yhkmoney, smmoney, occurtime, opcode) values(@b, @i, @i, 'C1', @n, @m, 0, 0, @t, 'S01')",
                    new SqlCeParameter("@b", r[0]), new SqlCeParameter("@i", r[1]), new SqlCeParameter("@n", double.Parse(r[2])),
                    new SqlCeParameter("@m", double.Parse(r[3])), new SqlCeParameter("@t", new DateTime(2024, 6, 1)));

            SaleHistoryInfo sale = new SaleHistoryInfo("true", "true");
            // Top-1 by quantity: I2 totals 1 + 5 = 6 and beats I1's 2, so one row for I2 with num
            // 6 is expected.
            Assert.True(sale.GetStyleSaleTopN(1, "S01", "2024-05-01", "2024-07-01"), sale.OutParameter);
            DataTable top = Rows(sale);
            Assert.Single(top.Rows);
            Assert.Equal("I2", top.Rows[0]["itemcode"].ToString());
            Assert.Equal(6.0, Convert.ToDouble(top.Rows[0]["num"]), 3);

            Assert.True(sale.GetSaleTypeByBillNum("B1"), sale.OutParameter);
            // Bill B1's cash totals 200 + 50 = 250 across its two lines.
            Assert.Equal(250.0, Convert.ToDouble(Rows(sale).Rows[0]["xjmoney"]), 3);

            // Shop S02 has no lines at all, so the error-sale query succeeds with an empty table.
            Assert.True(sale.GetErrorSaleInfo("0", "S02", "2024-05-01", "2024-07-01"), sale.OutParameter);
            Assert.Empty(Rows(sale).Rows);
        }

        [Fact]
        public void SalePriceAdjustment_ChangesTheWarePriceAndKeepsTheBill()
        {
            // Two wares at price 100. Only W1 appears in the adjustment, so W2 must keep 100.
            // Product stock 7 matches the ware row's uSupplierId.
            Exec("insert into T_Warestock(WareId, publish_price) values('W1', 100)");
            Exec("insert into T_Warestock(WareId, publish_price) values('W2', 100)");
            Exec("insert into T_Productstock(PsID) values('7')");
            InPriceModify modify = new InPriceModify();
            string wares = Xml("ware_id,inTime,AUAdjustqty,AUCanUseNum,AUOutStoreQty,uSupplierId,useNum,uWareUprice,uWarePrice,AURealcost",
                new[] { "W1", "2024-01-01", "1", "1", "0", "7", "2", "130.5", "120", "80" });
            // The bill header is #-separated. Three fields are refused and five are accepted, with
            // the fourth stored as the bill's remark.
            Assert.False(modify.ModifySalePrice("TJ01#2024-06-01#op1", wares));
            Assert.True(modify.ModifySalePrice("TJ01#2024-06-01#op1#spring#7", wares), modify.OutParameter);

            DataTable dt = Query("select WareId, publish_price from T_Warestock order by WareId");
            // W1 takes uWarePrice 120, while product stock 7 takes uWareUprice 130.5.
            Assert.Equal(120.0, Convert.ToDouble(dt.Rows[0]["publish_price"]), 3);
            Assert.Equal(100.0, Convert.ToDouble(dt.Rows[1]["publish_price"]), 3);
            Assert.Equal(130.5, Convert.ToDouble(Query("select PsPublishPrice from T_Productstock").Rows[0][0]), 3);
            DataTable bill = Query("select AuNum, employee_id, remark, formstate from A_Assetsadjust");
            Assert.Equal("TJ01", bill.Rows[0]["AuNum"].ToString());
            Assert.Equal("spring", bill.Rows[0]["remark"].ToString());
        }

        [Fact]
        public void StockAlarms_SavedLevelsAreGroupedAndDeleted()
        {
            KcAlermSet alarms = new KcAlermSet { bWithSchema = true };
            // Three alarm levels with amounts 10, 60 and 30.
            Assert.True(alarms.AddDatas(Xml("xsxh,ID,Amount,IsMustInRate", new[] { "1", "1", "10", "0" }, new[] { "2", "2", "60", "1" }, new[] { "3", "3", "30", "1" })), alarms.OutParameter);

            Assert.True(alarms.GetGroups("", "0", "100"), alarms.OutParameter);
            DataTable dt = Rows(alarms);
            // GetGroups with range 0 to 100 returns the levels by Amount descending, 60, 30, 10,
            // and the first row's idx is 3.
            Assert.Equal(new[] { 60.0, 30.0, 10.0 }, new[] { 0, 1, 2 }.Select(i => Convert.ToDouble(dt.Rows[i]["Amount"])).ToArray());
            Assert.Equal(3, Convert.ToInt32(dt.Rows[0]["idx"]));
            // With 20 as the lower bound, the level at 10 drops out, leaving 60 and 30.
            Assert.True(alarms.InsertGroups("", "20", "100"), alarms.OutParameter);
            Assert.Equal(new[] { 60.0, 30.0 }, Rows(alarms).Select().Select(r => Convert.ToDouble(r["Amount"])).ToArray());

            // Deleting ID 2 succeeds once. The second call finds no row and returns false, so two
            // levels remain.
            Assert.True(alarms.Delete("2"));
            Assert.False(alarms.Delete("2"));
            Assert.True(alarms.Get());
            Assert.Equal(2, Rows(alarms).Rows.Count);
        }

        [Fact]
        public void Operator_LoginChecksTheSignedPassword()
        {
            EmployeeInfo emp = new EmployeeInfo();
            // The stored password is MakeValueMd5 of the user name and the password. Login then
            // takes the plain password "1234" and succeeds, while an unknown user's update returns
            // false.
            Assert.True(emp.UpdatePassword("admin", SystemConfigMd5.MakeValueMd5("admin", "1234")));
            Assert.False(emp.UpdatePassword("nobody", "x"));

            Assert.True(emp.Login("admin", "1234"));
            // On success, OutParameter carries the operator's details, including the role text the
            // test looks for.
            Assert.Contains("管理员", emp.OutParameter);
            Assert.False(new EmployeeInfo().Login("admin", "12345"));
        }

        [Fact]
        public void OperatorProfitLimit_FirstSaveInsertsThenUpdates()
        {
            F3F4RightSet right = new F3F4RightSet { bWithSchema = true };
            // The first Save for op1 inserts and the second updates, so op1 ends with one row
            // holding the later values 0 and 80. op2's row does not affect op1's result.
            Assert.True(right.Save("op1", 1, 50, 0.1));
            Assert.True(right.Save("op1", 0, 80, 0.2));
            Assert.True(right.Save("op2", 1, 10, 0.5));

            Assert.True(right.Get("op1"), right.OutParameter);
            DataTable dt = Rows(right);
            Assert.Single(dt.Rows);
            Assert.Equal(0, Convert.ToInt32(dt.Rows[0]["ISNEEDLIMIT"]));
            Assert.Equal(80.0, Convert.ToDouble(dt.Rows[0]["PROFITMONEY"]), 3);
        }

        [Fact]
        public void Transfers_BillsAfterADateForOneShop()
        {
            // D1 and D2 belong to S01 and D3 to S02. From 2024-02-01 with shop S01 only D2
            // qualifies. With no shop given, all three fall after 2024-01-01.
            Exec("insert into counter_transfer(billnum, chiefdate, outshopcode) values('D1', '2024-01-05', 'S01')");
            Exec("insert into counter_transfer(billnum, chiefdate, outshopcode) values('D2', '2024-02-05', 'S01')");
            Exec("insert into counter_transfer(billnum, chiefdate, outshopcode) values('D3', '2024-02-06', 'S02')");
            DiaoboBillInfo transfer = new DiaoboBillInfo { bWithSchema = true };
            Assert.True(transfer.GetBillsByDate("2024-02-01", "S01"), transfer.OutParameter);
            DataTable dt = Rows(transfer);
            Assert.Single(dt.Rows);
            Assert.Equal("D2", dt.Rows[0]["billnum"].ToString());
            Assert.True(transfer.GetBillsByDate("2024-01-01"));
            Assert.Equal(3, Rows(transfer).Rows.Count);
        }

        [Fact]
        public void StockInRed_CancelRedPutsTheMaterialBack()
        {
            // Red bill R1 has status 2. Its two lines return 3 and 2 of material M1, valued 40 and
            // 60, and M2 is an unrelated stock row.
            Exec("insert into tbOpBill(Billnum, Status) values('R1', 2)");
            Exec("insert into tbRedin(Billnum, Auditid, Irednum, Outvaluation) values('R1', 0, 3, 40)");
            Exec("insert into tbRedin(Billnum, Auditid, Irednum, Outvaluation) values('R1', 0, 2, 60)");
            Exec("insert into tbDownloadInfo(Parameter, DataType, Auditid) values('R1', 0, 0)");
            Exec("insert into tbRedinLivecard(Billnum, Warecode) values('R1', 'M1')");
            Exec("insert into tbDeclare(Warecode, CurrAmount) values('M1', 10)");
            Exec("insert into tbDeclare(Warecode, CurrAmount) values('M2', 10)");
            Exec("insert into tbMinPremiu(billnum, Billtype, Amount) values('R1', '0', 1)");

            // After cancelling, the test expects status 1 and Auditid 1. M1 goes back to 10 + 3 +
            // 2 = 15 and M2 stays at 10. The premium amount becomes 1 + 40 + 60 = 101.
            Assert.True(new WareInRed().CancelRed("R1"));

            Assert.Equal(1, Convert.ToInt32(Query("select Status from tbOpBill").Rows[0][0]));
            Assert.Equal(1, Convert.ToInt32(Query("select Auditid from tbDownloadInfo").Rows[0][0]));
            DataTable stock = Query("select Warecode, CurrAmount from tbDeclare order by Warecode");
            Assert.Equal(15.0, Convert.ToDouble(stock.Rows[0]["CurrAmount"]), 3);
            Assert.Equal(10.0, Convert.ToDouble(stock.Rows[1]["CurrAmount"]), 3);
            Assert.Equal(101.0, Convert.ToDouble(Query("select Amount from tbMinPremiu").Rows[0][0]), 3);
        }

        [Fact]
        public void FactoryReturns_SummaryCountsReturnsOfTheShop()
        {
            // Seeds four return lines. Shop S01 has bill T1 (two wares) and bill T2, and S02 has
            // T3.
            foreach (string[] r in new[] { new[] { "T1", "S01", "W1", "2", "0", "200" }, new[] { "T1", "S01", "W2", "1", "2", "150" }, new[] { "T2", "S01", "W3", "5", "1", "500" }, new[] { "T3", "S02", "W4", "1", "0", "80" } })
                Exec("insert into T_WareBack(BackBillNum, CurrShopCode, WareCode, BackAmt, BackType, amt) values(@b, @s, @w, @a, @t, @m)",
                    new SqlCeParameter("@b", r[0]), new SqlCeParameter("@s", r[1]), new SqlCeParameter("@w", r[2]),
                    new SqlCeParameter("@a", double.Parse(r[3])), new SqlCeParameter("@t", int.Parse(r[4])), new SqlCeParameter("@m", double.Parse(r[5])));

            WareBackFactory back = new WareBackFactory { bWithSchema = true };
            // The summary for S01 is one row, expected to report RecCount 2 and Qty 3. Lines of
            // S02 are left out by the condition.
            Assert.True(back.GetSummary("CurrShopCode#=#S01"), back.OutParameter);
            DataTable dt = Rows(back);
            Assert.Single(dt.Rows);
            Assert.Equal(2, Convert.ToInt32(dt.Rows[0]["RecCount"]));
            Assert.Equal(3.0, Convert.ToDouble(dt.Rows[0]["Qty"]), 3);

            // GetDetail takes a bill number and lists its lines, so T2 gives ware W3.
            Assert.True(back.GetDetail("T2"));
            Assert.Equal("W3", Rows(back).Rows[0]["WareCode"].ToString());
        }

        [Fact]
        public void SaleDataSettings_EditKeepsOneSettingRow()
        {
            SaleDataConfig config = new SaleDataConfig { bWithSchema = true };
            // Two edits with percent 60 then 40 must leave one setting row holding 40.
            foreach (string percent in new[] { "60", "40" })
            {
                Xml2Map map = new Xml2Map();
                map.SetValue("action", "hide");
                map.SetValue("deldays", "30");
                map.SetValue("hidepercent", percent);
                map.SetValue("zjunit", "1");
                Assert.True(config.EditConfig(map.ToXml()), config.OutParameter);
            }

            Assert.True(config.Get(""), config.OutParameter);
            DataTable dt = Rows(config);
            Assert.Single(dt.Rows);
            Assert.Equal(40, Convert.ToInt32(dt.Rows[0]["hidepercent"]));
            Assert.Equal("hide", dt.Rows[0]["action"].ToString());

            // An edit that names a shop in hsfxshop still leaves a single row, now holding that
            // shop and its values.
            Xml2Map shop = new Xml2Map();
            shop.SetValue("hsfxshop", "S01");
            shop.SetValue("action", "delete");
            shop.SetValue("deldays", "3");
            shop.SetValue("hidepercent", "50");
            shop.SetValue("zjunit", "1");
            Assert.True(config.EditConfig(shop.ToXml()), config.OutParameter);
            Assert.True(config.Get(""), config.OutParameter);
            dt = Rows(config);
            Assert.Single(dt.Rows);
            Assert.Equal("S01", dt.Rows[0]["hsfxshop"].ToString());
            Assert.Equal(50, Convert.ToInt32(dt.Rows[0]["hidepercent"]));
        }

        [Fact]
        public void ConsumablesStock_FilteredByShopAndEmptyStock()
        {
            // C1 in S01 has zero stock. The filter value passed below for S01 must drop it and
            // leave C2. The other value, used with code C1 and no shop, lists C1 in both shops.
            Exec("insert into cgoodskc(cgoodscode, shopcode, amount) values('C2', 'S01', 5)");
            Exec("insert into cgoodskc(cgoodscode, shopcode, amount) values('C1', 'S01', 0)");
            Exec("insert into cgoodskc(cgoodscode, shopcode, amount) values('C1', 'S02', 3)");
            CGoodsIn stock = new CGoodsIn { bWithSchema = true };
            Assert.True(stock.GetcGoodsKc("S01", "", "是"), stock.OutParameter);
            DataTable dt = Rows(stock);
            Assert.Single(dt.Rows);
            Assert.Equal("C2", dt.Rows[0]["cgoodscode"].ToString());
            Assert.True(stock.GetcGoodsKc("", "C1", "否"));
            Assert.Equal(2, Rows(stock).Rows.Count);
        }

        [Fact]
        public void GiftStock_AlarmAndShortageChecks()
        {
            // G1 has stock 5 at an alarm level of 5, and G2 has 9 against 5. Only G1 is expected
            // in S01's alarm list; G3 belongs to S02.
            Exec("insert into gift_fullinfo(GiftCode, ShopCode, Amount, SmallAmount) values('G1', 'S01', 5, 5)");
            Exec("insert into gift_fullinfo(GiftCode, ShopCode, Amount, SmallAmount) values('G2', 'S01', 9, 5)");
            Exec("insert into gift_fullinfo(GiftCode, ShopCode, Amount, SmallAmount) values('G3', 'S02', 1, 5)");
            GiftIn gift = new GiftIn { bWithSchema = true };
            Assert.True(gift.GetAlarmGift("S01"), gift.OutParameter);
            DataTable dt = Rows(gift);
            Assert.Single(dt.Rows);
            Assert.Equal("G1", dt.Rows[0]["GiftCode"].ToString());

            // CheckGiftKC returns true either way. A shortage shows as a row in the result: asking
            // 10 of G2's 9 gives one row, and asking 9 gives none.
            Assert.True(gift.CheckGiftKC("G2", 10));
            Assert.Single(Rows(gift).Rows);
            Assert.True(gift.CheckGiftKC("G2", 9));
            DataTable enough = Rows(gift);
            Assert.True(enough == null || enough.Rows.Count == 0);
        }

        [Fact]
        public void SystemConfig_OnlyASignedValueIsWritten()
        {
            // VALID_DAYS is stored with a hash made for the value "30" and a current value of "7".
            // shopname has an empty hash.
            Exec("insert into config(name, value, hash, sortvalue) values('VALID_DAYS', '7', @h, 2)",
                new SqlCeParameter("@h", SystemConfigMd5.MakeValueMd5("VALID_DAYS", "30")));
            Exec("insert into config(name, value, hash, sortvalue) values('shopname', 'A', '', 1)");
            SystemConfigInfo config = new SystemConfigInfo { bWithSchema = true };

            // A value that does not match the stored hash is refused by both setters. "30", which
            // matches, is written.
            Assert.False(config.SetConfigInfo("VALID_DAYS=365"));
            Assert.False(config.SetConfigItemValue("VALID_DAYS", "365"));
            Assert.True(config.SetConfigInfo("VALID_DAYS=30"));

            Assert.True(config.GetConfigInfo(), config.OutParameter);
            DataTable dt = Rows(config);
            // Rows come back ordered by sortvalue, so shopname (1) comes before VALID_DAYS (2).
            Assert.Equal("shopname", dt.Rows[0]["name"].ToString());
            Assert.Equal("30", dt.Rows[1]["value"].ToString());
        }

        [Fact]
        public void MachineRegistration_RefusedWithoutAValidRegistration()
        {
            // unittype is a static setting shared with other tests, so its old value is saved here
            // and restored in finally even when an assertion fails.
            string unittype = SystemConfignamespace.SystemConfig.unittype;
            try
            {
                SystemConfignamespace.SystemConfig.unittype = "1";
                MachineInfo machine = new MachineInfo();
                // The registration is refused with a message starting with the text the test
                // checks, and no regshop row may be written.
                Assert.False(machine.RegisterMachine("MC-0001", "front desk", "S01", "2024-01-01|1"));
                Assert.StartsWith("注册码被修改", machine.OutParameter);
                Assert.Empty(Query("select * from regshop").Rows);
            }
            finally
            {
                SystemConfignamespace.SystemConfig.unittype = unittype;
            }
        }

        [Fact]
        public void Member_AddedWithOpeningScoreIsFoundAndItsPasswordChecked()
        {
            Exec("insert into cardtype(cardtype, cardname) values('1', 'gold')");
            RemoteClassAgent.RPCParam info = new RemoteClassAgent.RPCParam();
            // Seventeen positional fields go into one RPCParam. The test reads back the card
            // number, the name, the birthday and "50" as the opening score.
            foreach (string v in new[] { "V09", "王小明", "1", "0", "13800000000", "路1号", "1990-05-06", "", "", "pw9", "0", "op1", "S01", "", "50", "开卡", "" })
                info.Add(v);
            VipInfo vip = new VipInfo { bWithSchema = true };
            Assert.True(vip.Add(info.ToString()), vip.OutParameter);
            // Adding the same card again still returns true. The duplicate shows only in the
            // message in OutParameter.
            Assert.True(vip.Add(info.ToString()));
            Assert.Contains("已存在", vip.OutParameter);

            Assert.True(vip.GetByCardNo("V09"), vip.OutParameter);
            DataRow row = Rows(vip).Rows[0];
            // pym holds the initials of the name's readings, compared in lower case as "wxm".
            Assert.Equal("wxm", row["pym"].ToString().ToLower());
            Assert.Equal(50.0, Convert.ToDouble(row["score"]), 3);
            Assert.Equal(new DateTime(1990, 5, 6), Convert.ToDateTime(row["birthday"]).Date);
            // The opening score of 50 is also logged as a scorechange row.
            Assert.Equal(50.0, Convert.ToDouble(Query("select subtotalscore from scorechange where vipcardid='V09'").Rows[0][0]), 3);

            // VerifyPayPasswd returns true whether or not the password matches. The match shows as
            // one row, and "bad" or the prefix "pw" give no rows.
            Assert.True(vip.VerifyPayPasswd("V09", "pw9"));
            Assert.Single(Rows(vip).Rows);
            foreach (string wrong in new[] { "bad", "pw" })
            {
                Assert.True(vip.VerifyPayPasswd("V09", wrong));
                DataTable none = Rows(vip);
                Assert.True(none == null || none.Rows.Count == 0);
            }
        }

        [Fact]
        public void StatementCodes_StartAtOneAndFollowTheStoredCounter()
        {
            SysCodeMaker maker = new SysCodeMaker();
            // A new counter starts at 1, padded so that shop code plus digits fill the length 10:
            // "S01" + "0000001".
            Assert.True(maker.GetAutoWareCode("S01", 10));
            Assert.Equal("S010000001", maker.OutParameter);

            // After the counter is stored as 42, the next code reads "S010000042".
            Assert.True(maker.UpdateAutoWareCode("42", 10, "S01"));
            Assert.True(maker.GetAutoWareCode("S01", 10));
            Assert.Equal("S010000042", maker.OutParameter);

            // With the value 12345 and length 12, the test expects lastcodeid 2345 and truecodeid
            // 12345 in the codetype 1 row.
            Assert.True(maker.UpdateAutoWareCode("12345", 12, "S01"));
            DataTable wc = Query("select lastcodeid, truecodeid from mst_autocode where codetype = 1");
            Assert.Equal(2345, Convert.ToInt32(wc.Rows[0]["lastcodeid"]));
            Assert.Equal(12345, Convert.ToInt32(wc.Rows[0]["truecodeid"]));

            // S01 gets counters of type 2 and type 4, both at 5. HX_CODE writes 7 to the type 4
            // row only, and the type 2 row stays at 5.
            Exec("insert into mst_autocode(codetype, shopcode, lastcodeid) values(2, 'S01', 5)");
            Exec("insert into mst_autocode(codetype, shopcode, lastcodeid) values(4, 'S01', 5)");
            Assert.True(SysCodeMaker.update_autocode(SysCodeMaker.CODE_TYPE.HX_CODE, 7, 12, "S01"));
            Assert.Equal(5, Convert.ToInt32(Query("select lastcodeid from mst_autocode where codetype = 2").Rows[0][0]));
            Assert.Equal(7, Convert.ToInt32(Query("select lastcodeid from mst_autocode where codetype = 4").Rows[0][0]));

            // a receipt code takes the stored counter's next value
            Assert.Equal("RGS01" + DateTime.Now.ToString("yyMMdd") + "006", SysCodeMaker.autocode(SysCodeMaker.CODE_TYPE.JL_CODE, 12, "S01"));
            // The JL_CODE call above took the type 2 counter from 5 to 6, which matches the "006"
            // suffix after the prefix, shop code and date.
            Assert.Equal(6, Convert.ToInt32(Query("select lastcodeid from mst_autocode where codetype = 2").Rows[0][0]));

            // a shop without a counter row gets one of the code's own type
            Assert.Equal("HXS02" + DateTime.Now.ToString("yyMMdd") + "002", SysCodeMaker.autocode(SysCodeMaker.CODE_TYPE.HX_CODE, 12, "S02"));
            // S02 had no type 4 row. The code ends in "002", and exactly one new type 4 row for
            // S02 holds 2.
            Assert.Equal(2, Convert.ToInt32(Assert.Single(Query("select lastcodeid from mst_autocode where codetype = 4 and shopcode = 'S02'").Select())[0]));
        }

        [Fact]
        public void MemberDiscounts_SavedPerShopAndLevel()
        {
            VipSaleOffSet offset = new VipSaleOffSet { bWithSchema = true };
            string cols = "billnum,classstyle,sendpoint,offset,TechOffset,IsUsePer";
            // Saving S01 level 2, then level 3, then level 2 again: the third save replaces level
            // 2's two rows with Z4 alone and leaves level 3 untouched.
            Assert.True(offset.Save("S01", "2", "op1", Xml(cols, new[] { "Z1", "足金", "10", "9.5", "0.9", "True" }, new[] { "Z2", "钻石", "0", "8", "0.8", "false" })), offset.OutParameter);
            Assert.True(offset.Save("S01", "3", "op1", Xml(cols, new[] { "Z3", "足金", "0", "9", "0.9", "false" })), offset.OutParameter);
            Assert.True(offset.Save("S01", "2", "op1", Xml(cols, new[] { "Z4", "足金", "5", "9.8", "1", "false" })), offset.OutParameter);

            Assert.True(offset.Get("S01", "2"), offset.OutParameter);
            DataTable dt = Rows(offset);
            Assert.Single(dt.Rows);
            Assert.Equal("9.8", dt.Rows[0]["offset"].ToString());
            // An empty level returns every level of the shop, one row each for 2 and 3.
            Assert.True(offset.Get("S01", ""));
            Assert.Equal(2, Rows(offset).Rows.Count);
            Assert.True(offset.GetAll("S01", "3"), offset.OutParameter);
            Assert.Equal("Z3", Rows(offset).Rows[0]["billnum"].ToString());
        }

        [Fact]
        public void SaleBills_DateChangeAndCountsPerDay()
        {
            // Four bills, each seeded with occurtime 2024-03-01. The first letter and the embedded
            // date of the billid differ.
            foreach (string b in new[] { "E2024-03-01001", "O2024-03-01002", "R2024-03-01003", "E2024-03-02001" })
                Exec("insert into tblsalemain(billid, occurtime, opcode) values(@b, '2024-03-01', 'S01')", new SqlCeParameter("@b", b));

            SaleHistoryInfo sale = new SaleHistoryInfo("true", "true");
            // Only an existing bill can be moved: R2024-03-01003 gets 2024-03-05, while an unknown
            // bill returns false.
            Assert.True(sale.UpdateOccurtime("R2024-03-01003", "2024-03-05"));
            Assert.False(sale.UpdateOccurtime("X1", "2024-03-05"));
            Assert.Equal(new DateTime(2024, 3, 5), Convert.ToDateTime(Query("select occurtime from tblsalemain where billid='R2024-03-01003'").Rows[0][0]).Date);

            Assert.True(sale.GetBillsByDate("2024-03", "S01"), sale.OutParameter);
            DataTable dt = Rows(sale);
            // The month query gives one row per billdate. The test expects two rows, with the
            // 2024-03-01 row counting num1 1, num2 1 and numall 2.
            DataRow day1 = dt.Select("billdate='2024-03-01'")[0];
            Assert.Equal(1, Convert.ToInt32(day1["num1"]));
            Assert.Equal(1, Convert.ToInt32(day1["num2"]));
            Assert.Equal(2, Convert.ToInt32(day1["numall"]));
            Assert.Equal(2, dt.Rows.Count);
        }

        [Fact]
        public void DiscountLookup_AWareWithoutDiscountKeepsFullPrice()
        {
            // Only W1 has a row in sstWareSF. Its result is "10", while W2, which has none, gets
            // the three-part answer "10.00,0,0".
            Exec("insert into sstWareSF(cWareCode) values('W1')");
            SaleOffRate rate = new SaleOffRate();
            Assert.True(rate.GetWareRate("W1", "100", "2", "", "S01", ""), rate.OutParameter);
            Assert.Equal("10", rate.OutParameter);
            Assert.True(rate.GetWareRate("W2", "100", "2", "", "S01", ""), rate.OutParameter);
            Assert.Equal("10.00,0,0", rate.OutParameter);
        }

        [Fact]
        public void ErrorLog_AddWritesARowForThisShop()
        {
            // Add is static and takes the message and the source. The row it writes is expected to
            // have errorcode -1 and errorsource 3.
            Assert.True(SysErrorLog.Add("disk full", 3));
            DataTable dt = Query("select errorcode, errormessage, errorsource, thetime from T_Soft_ErrorLog");
            Assert.Single(dt.Rows);
            Assert.Equal("disk full", dt.Rows[0]["errormessage"].ToString());
            Assert.Equal(-1, Convert.ToInt32(dt.Rows[0]["errorcode"]));
            Assert.Equal(3, Convert.ToInt32(dt.Rows[0]["errorsource"]));
        }

        [Fact]
        public void ConditionHelper_TurnsAConditionIntoWhereAndParameters()
        {
            string where;
            // Conditions are separated by ";" and each takes the form field#op#value, with an
            // optional fourth part naming the type. Parameter names add a running index across all
            // values, so "in" values use @inValue1 and @inValue2 and the next field continues at
            // 3.
            SqlCeParameter[] ps = ConditionHelper.GetParameters(
                "shopcode#=#S01;state#in#1, '2';billdate#>=#2024-01-02#DateTime;memo#=#", out where);

            // An empty value for "=" becomes an IS NULL OR empty test, yet @memo4 is still
            // created, which makes five parameters. The quotes around '2' are removed from the in
            // value.
            Assert.Equal(" where shopcode = @shopcode0 AND state in (@inValue1,@inValue2) AND billdate >= @billdate3 AND  (memo IS NULL OR memo ='')", where);
            Assert.Equal(5, ps.Length);
            Assert.Equal("@shopcode0", ps[0].ParameterName);
            Assert.Equal("2", ps[2].Value);
            Assert.Equal(new DateTime(2024, 1, 2), ps[3].Value);
            Assert.Equal("@memo4", ps[4].ParameterName);

            // An empty condition string gives no parameter array at all and an empty where.
            Assert.Null(ConditionHelper.GetParameters("", out where));
            Assert.Equal("", where);
        }

        [Fact]
        public void BatchPageSql_SkipsTheEarlierPages()
        {
            // Page 3 of size 20 skips (3 - 1) × 20 = 40 rows, hence "limit 40,20". The rows are
            // numbered in the given order column.
            string sql = CommonTool.GetBatchPageSql("select * from WareIn", 3, 20, "InDate");
            Assert.Contains("row_number() over(order by InDate)", sql);
            Assert.Contains("from     (select * from WareIn) cc", sql);
            Assert.Contains("limit 40,20", sql);
            Assert.Contains("Total = count(0) OVER()", sql);
            // When the last argument is false, the total-count column is left out of the SQL.
            Assert.DoesNotContain("Total", CommonTool.GetBatchPageSql("select 1", 1, 10, "x", false));
        }
    }
}
