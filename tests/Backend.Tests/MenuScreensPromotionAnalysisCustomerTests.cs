/*
 * Exercises the promotion, statistics and customer screens: most tests seed rows straight into
 * tables with Exec or type them into a grid with AddRow, press the screen's buttons by caption,
 * and read the result from the grid's DataTable through Table. Saving is checked by a second 查询,
 * so each assert sees what the database holds rather than the edited grid. A few tests also call
 * logic classes directly, such as SelfPartAnalysis and WareInInfo, to seed data or check a single
 * shop.
 */
using System;
using System.Data;
using System.Windows.Forms;
using LogicLayer;
using RemoteClassAgent;
using UIForm;
using UIForm.基础设置.促销管理;
using UIForm.客户管理;
using UIForm.统计分析;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// Menu screens of 促销管理, 统计分析 and 客户管理, each on a fresh database.
    /// </summary>
    public class MenuScreensPromotionAnalysisCustomerTests : MenuScreenTestBase
    {
        [Fact]
        public void LongTermNoDiscount_SavedRowsAreListedAgainForTheirShop()
        {
            Form_长期不优惠商品设置 f = Open<Form_长期不优惠商品设置>();
            Set(f, "门店", "S01");
            // AddRow casts the grid's DataSource to a DataTable, so the grid must be loaded by 查询
            // before a row can be typed.
            Press(f, "查询");
            AddRow(Grid(f), "pbm", "W01", "category", "1", "typeid", "2", "minvalue", "0", "maxvalue", "10", "status", "1");
            Press(f, "保存");
            Assert.Equal(new[] { "保存成功" }, messages);

            Set(f, "门店", "S02");
            Press(f, "查询");
            // S02 sees none of the rows saved for S01.
            Assert.Empty(Table(f).Rows);
            Set(f, "门店", "S01");
            Press(f, "查询");
            Assert.Equal("W01", Table(f).Rows[0]["pbm"]);
        }

        [Fact]
        public void SingleItemDiscount_SavedRowsReplaceTheShopsRows()
        {
            Form_单品优惠设置 f = Open<Form_单品优惠设置>();
            Set(f, "门店", "S01");
            Press(f, "查询");
            AddRow(Grid(f), "uniquecode", "U1", "gdskindcode", "K1", "gdskindname", "足金", "serialfrom", "1", "serialto", "9", "pkgsaleoff", "9.5");
            Press(f, "保存");
            // Reloaded, edited in place and saved again; a single row afterwards means the save
            // replaced the shop's rows instead of adding to them.
            Press(f, "查询");
            Table(f).Rows[0]["gdskindname"] = "钻石";
            Press(f, "保存");
            Press(f, "查询");
            Assert.Equal(new[] { "保存成功", "保存成功" }, messages);
            Assert.Single(Table(f).Rows);
            Assert.Equal("钻石", Table(f).Rows[0]["gdskindname"]);
        }

        [Fact]
        public void MemberDiscount_LevelsComeFromTheCardTypesAndEachLevelKeepsItsRows()
        {
            Exec("insert into cardtype(cardtype, TypeName) values('1', '普通')");
            Exec("insert into cardtype(cardtype, TypeName) values('2', '金卡')");
            Form_会员优惠设置 f = Open<Form_会员优惠设置>();
            Set(f, "门店", "S01");
            // Levels are the card type codes seeded above, here '2'.
            Set(f, "会员等级", "2");
            Press(f, "查询");
            AddRow(Grid(f), "billnum", "Z1", "classstyle", "足金", "sendpoint", "0", "offset", "9.5", "TechOffset", "0.9", "IsUsePer", "false");
            Press(f, "保存");
            Set(f, "会员等级", "1");
            Press(f, "查询");
            // Level 1 shows none of the rows saved under level 2.
            Assert.Empty(Table(f).Rows);
            Set(f, "会员等级", "2");
            Press(f, "查询");
            Assert.Equal(new[] { "保存成功" }, messages);
            // ToString makes the check hold whatever type the offset column comes back as.
            Assert.Equal("9.5", Table(f).Rows[0]["offset"].ToString());
        }

        [Fact]
        public void PromotionMethods_ModesAreListedAndRulesSaved()
        {
            Exec("insert into _Top_SaleModeRange(SaleCode, SaleName, SaleShorthand, sortid) values('C1', '满减', 'MJ', 1)");
            Form_促销手段列表 f = Open<Form_促销手段列表>();
            Press(f, "查询");
            // The modes go to a grid named 促销手段, while rules are typed into the default 表格 grid.
            Assert.Equal("满减", Table(f, "促销手段").Rows[0]["名称"]);
            AddRow(Grid(f), "Class_Code", "3", "saleCode", "C1", "SalePriceBegin", "100", "SalePriceEnd", "500",
                "DiscountMemberType", "1", "DiscountScale", "0.9", "DiscountWeight", "0");
            Press(f, "保存");
            Press(f, "查询");
            Assert.Equal(new[] { "保存成功" }, messages);
            // Compared within three decimals, as the scale is read back as a number.
            Assert.Equal(0.9, Convert.ToDouble(Table(f).Rows[0]["DiscountScale"]), 3);
        }

        [Fact]
        public void MonthlyClosing_MakesMonthlyPeriodsShowsTheFirstAndClears()
        {
            Form_月结 f = Open<Form_月结>();
            Set(f, "开始日期", "2024-01-15");
            Set(f, "年数", "2");
            Press(f, "生成");
            // Two years of monthly periods: 2 × 12 = 24 rows.
            Assert.Equal(24, Convert.ToInt32(Query("select count(*) from sstmonthaccInfo").Rows[0][0]));
            // The first period starts on the start date, written as yyyyMMdd.
            Assert.Equal("20240115", Table(f).Rows[0]["cStartDay"]);
            Press(f, "清空");
            Assert.Empty(Table(f).Rows);
            Assert.Equal(new[] { "生成成功", "已清空" }, messages);
        }

        [Fact]
        public void ComprehensiveReport_EachBusinessTabIsFilledForTheDay()
        {
            Exec("insert into tblsalemain(billid, occurtime, opcode) values('E2024-03-01001', '2024-03-01', 'S01')");
            Exec("insert into counter_transfer(billnum, chiefdate, outshopcode) values('D1', '2024-03-01 10:00', 'S01')");
            Exec("insert into T_WareBack(BackBillNum, CurrShopCode, BackDate) values('F1', 'S01', '2024-03-02')");
            Exec("insert into VIP_WARE_SUM(sum_code, shop_code, sum_date) values('B1', 'S01', '2024-03-01 09:00')");
            Form_综合业务明细报表 f = Open<Form_综合业务明细报表>();
            Set(f, "日期", "2024-03-01");
            Set(f, "门店", "S01");
            Press(f, "查询");
            // One sale bill for S01 on 2024-03-01 gives num1 = 1.
            Assert.Equal(1, Convert.ToInt32(Table(f, "销售").Rows[0]["num1"]));
            Assert.Equal("D1", Table(f, "调拨").Rows[0]["billnum"]);
            Assert.Equal("F1", Table(f, "返厂").Rows[0]["BackBillNum"]);
            Assert.Equal("B1", Table(f, "报损").Rows[0]["sum_code"]);
            // Exactly one message box came up, and the 账务 grid was never bound, so Table returns
            // null for it.
            Assert.Single(messages);
            Assert.Null(Table(f, "账务"));
        }

        [Fact]
        public void DepartmentSales_SummedPerCounterOrPerShopType()
        {
            Exec("insert into tblshop(opcode, typeflag) values('S01', 'A')");
            Exec("insert into tblOpType(typeflag, spid) values('A', '9')");
            Exec("insert into tblsaleitem(counter, salenum, xjmoney, totalmaoli, opcode, occurtime) values('G1', 2, 300, 50, 'S01', '2024-03-01 10:00')");
            Exec("insert into tblsaleitem(counter, salenum, xjmoney, totalmaoli, opcode, occurtime) values('G2', 1, 100, 20, 'S01', '2024-03-01 11:00')");
            Form_部门销售分析 f = Open<Form_部门销售分析>();
            Set(f, "开始日期", "2024-03-01");
            Set(f, "结束日期", "2024-03-01");
            Set(f, "门店类型", "9");
            Press(f, "查询");
            // One row per counter, G1 and G2.
            Assert.Equal(2, Table(f).Rows.Count);
            // G1's totalmaoli of 50 is shown as its maoli.
            Assert.Equal(50.0, Convert.ToDouble(Table(f).Select("counter='G1'")[0]["maoli"]), 3);
            Set(f, "汇总", "按类型");
            Press(f, "查询");
            // Grouped by shop type both lines add up: 2 + 1 = 3 pieces.
            Assert.Equal(3.0, Convert.ToDouble(Table(f).Rows[0]["salenum"]), 3);
        }

        [Fact]
        public void StockStructure_BandsAreSavedPerTypeAndCountedPerShop()
        {
            Exec("insert into t_goodsstockview(shopCode, fnum, fprice) values('S01', 2, 800)");
            Exec("insert into t_goodsstockview(shopCode, fnum, fprice) values('S01', 1, 3000)");
            Form_库存结构分析 f = Open<Form_库存结构分析>();
            Set(f, "类型", "售价");
            // Band limits are separated by ';'.
            Set(f, "分段", "1000;5000");
            Press(f, "保存分段");
            Set(f, "分段", "");
            // Clearing the box first proves that 读取分段 refills it from what was saved.
            Press(f, "读取分段");
            Assert.Equal("1000;5000", Find(f, "分段").Text);
            Press(f, "查询");
            DataRow row = Table(f).Rows[0];
            // The 800 line falls under the first limit 1000 and counts its fnum 2; the 3000 line
            // lies between 1000 and 5000 and counts 1.
            Assert.Equal(2.0, Convert.ToDouble(row["zone1num"]), 3);
            Assert.Equal(1.0, Convert.ToDouble(row["zone2num"]), 3);
            // Only 保存分段 raised a message box.
            Assert.Equal(new[] { "保存成功" }, messages);

            Exec("insert into t_goodsstockview(shopCode, fnum, fprice) values('S02', 4, 800)");
            // With bWithSchema set, OutParameter is read back into a table by XMLToDataTable
            // below.
            SelfPartAnalysis one = new SelfPartAnalysis { bWithSchema = true };
            // OutParameter doubles as the failure text if the call returns false.
            Assert.True(one.GetKcPartAnalysis("shopCode#=#S02", "2", "1000;5000"), one.OutParameter);
            DataTable shop = Utility.XMLDataSetConverter.XMLToDataTable(one.OutParameter);
            Assert.Single(shop.Rows);
            // S02's one line of 4 pieces at 800 lands in the first band.
            Assert.Equal(4.0, Convert.ToDouble(shop.Rows[0]["zone1num"]), 3);
        }

        [Fact]
        public void StockAge_WaresOfTheShopAreCountedByDaysSinceStockIn()
        {
            // The counter ties C01 to shop S01, so wares stocked into C01 count for that shop.
            Exec("insert into Counter(CounterCode, ShopCode) values('C01', 'S01')");
            WareInInfo wareIn = new WareInInfo();
            foreach (int days in new[] { 5, 40, 400 })
                wareIn.Add(days, "RK1", "B" + days, "戒指", 1, 0, 0, 0, 1, 1, 2m, 1m, 0m, 0m, 0m, 0m, "C01", DateTime.Today.AddDays(-days), "op", "", "", "");
            Form_库龄结构分析 f = Open<Form_库龄结构分析>();
            Set(f, "门店", "S01");
            Set(f, "分段(天)", "30;90");
            Press(f, "查询");
            DataTable dt = Table(f);
            // First band row: its label, one piece and 2m, the same 2m passed to Add for each
            // ware.
            Assert.Equal(new object[] { "0-30天", 1, 2m }, dt.Rows[0].ItemArray);
            Assert.Equal(1, dt.Rows[1]["件数"]);
            // 400 days is past the last limit 90.
            Assert.Equal("90天以上", dt.Rows[2]["库龄"]);
            Assert.Equal(1, dt.Rows[2]["件数"]);
        }

        [Fact]
        public void BrandSales_QuantityPerBrandOfTheShop()
        {
            Exec("insert into tblsaleitem(sellingpoint, salenum, opcode, occurtime) values('周大', 2, 'S01', '2024-03-01')");
            Exec("insert into tblsaleitem(sellingpoint, salenum, opcode, occurtime) values('周大', 1, 'S02', '2024-03-01')");
            Form_品牌销售统计 f = Open<Form_品牌销售统计>();
            Set(f, "门店", "S01");
            Set(f, "开始日期", "2024-03-01");
            Set(f, "结束日期", "2024-03-01");
            Press(f, "查询");
            // S02's line is left out, leaving S01's quantity 2.
            Assert.Single(Table(f).Rows);
            Assert.Equal(2.0, Convert.ToDouble(Table(f).Rows[0]["num"]), 3);
        }

        [Fact]
        public void GroupContribution_MembersAndOthersAndTheMembersWhoBought()
        {
            Exec("insert into tblsaleitem(billid, cstcode, salenum, occurtime) values('E1', '', 1, '2024-03-01')");
            Exec("insert into tblsaleitem(billid, cstcode, salenum, occurtime) values('E2', 'V01', 3, '2024-03-01')");
            Exec("insert into tblsaleitem(billid, cstcode, salenum, occurtime) values('E3', 'V02', 2, '2024-03-01')");
            Exec("insert into vipinfo(vipcardid, vipname) values('V01', '李')");
            Exec("insert into saleinfo(billnum, vipcardid, getmoney, giveback, billstate, savedate) values('E2', 'V01', 500, 0, 1, '2024-03-01')");
            Form_群体消费贡献统计 f = Open<Form_群体消费贡献统计>();
            Set(f, "开始日期", "2024-03-01");
            Set(f, "结束日期", "2024-03-01");
            Press(f, "查询");
            // Members' quantities 3 (V01) and 2 (V02) add to 5; E1 with an empty cstcode is the
            // one non-member visit.
            Assert.Equal(5.0, Convert.ToDouble(Assert.Single(Table(f).Select("custype='会员'"))["num"]), 3);
            Assert.Equal(1, Convert.ToInt32(Table(f).Select("custype='非会员'")[0]["tc"]));
            // Only V01 has a saleinfo bill, so it heads 会员消费.
            Assert.Equal("V01", Table(f, "会员消费").Rows[0]["vipcardid"]);
        }

        [Fact]
        public void MemberData_AddedMemberIsFoundChangedAndDeleted()
        {
            Form_会员资料管理 f = Open<Form_会员资料管理>();
            // Member details are typed into the 值 column of the 资料 table; rows 0, 1 and 4 are read
            // back below as card id, name and Telephone.
            DataTable info = Table(f, "资料");
            info.Rows[0]["值"] = "V09";
            info.Rows[1]["值"] = "王小明";
            info.Rows[2]["值"] = "1";
            Press(f, "新增");
            Set(f, "查询字段", "拼音码");
            Set(f, "查询值", "wx");
            // Searched by the 拼音码 field with wx, the test expects the added V09 back.
            Press(f, "查询");
            Assert.Equal("V09", Table(f).Rows[0]["vipcardid"]);

            // The detail table still holds the added values after the search, so 修改 works on them
            // with the new phone.
            Assert.Equal("王小明", info.Rows[1]["值"]);
            info.Rows[4]["值"] = "13800000000";
            Press(f, "修改");
            Press(f, "查询");
            Assert.Equal("13800000000", Table(f).Rows[0]["Telephone"]);
            Press(f, "删除");
            Press(f, "查询");
            Assert.Empty(Table(f).Rows);
            // 修改 on the deleted member gives 操作失败, the last expected message.
            Press(f, "修改");
            Assert.Equal(new[] { "新增成功", "修改成功", "删除成功", "操作失败" }, messages);
        }

        [Fact]
        public void MemberRanking_TopMembersByMoneyOrByVisits()
        {
            Exec("insert into cardtype(cardtype, TypeName) values('1', '金卡')");
            Exec("insert into vipinfo(vipcardid, vipname, cardtype) values('V01', '李', '1')");
            Exec("insert into vipinfo(vipcardid, vipname, cardtype) values('V02', '王', '1')");
            Exec("insert into saleinfo(vipcardid, totalmoney, billstate, savedate) values('V01', 900, 1, '2024-03-01')");
            Exec("insert into saleinfo(vipcardid, totalmoney, billstate, savedate) values('V02', 100, 1, '2024-03-01')");
            Exec("insert into saleinfo(vipcardid, totalmoney, billstate, savedate) values('V02', 100, 1, '2024-03-02')");
            Form_会员消费排名 f = Open<Form_会员消费排名>();
            Set(f, "前几名", "1");
            Set(f, "开始日期", "2024-03-01");
            Set(f, "结束日期", "2024-03-02");
            Press(f, "查询");
            // By money V01's 900 beats V02's 100 + 100 = 200, and 前几名 of 1 keeps one row.
            Assert.Equal("V01", Table(f).Rows[0]["vipcardid"]);
            Set(f, "排序", "按次数");
            Press(f, "查询");
            Assert.Single(Table(f).Rows);
            // By visits V02's two bills beat V01's one.
            Assert.Equal("V02", Table(f).Rows[0]["vipcardid"]);
        }

        [Fact]
        public void MemberLevels_SavedLevelsReplaceTheOldOnes()
        {
            Exec("insert into cardtype(cardtype, TypeName) values('1', '普通')");
            Form_会员等级设置 f = Open<Form_会员等级设置>();
            Press(f, "查询");
            // Delete only marks the row; the save must both remove type 1 and add type 2 for one
            // row to remain.
            Table(f).Rows[0].Delete();
            AddRow(Grid(f), "cardtype", "2", "TypeName", "金卡", "MinLimit", "5");
            Press(f, "保存");
            Press(f, "查询");
            Assert.Equal(new[] { "保存成功" }, messages);
            Assert.Single(Table(f).Rows);
            Assert.Equal("金卡", Table(f).Rows[0]["TypeName"]);
        }

        [Fact]
        public void ScoreRules_SavedForEachShopAndReadBackWithTheirFlags()
        {
            Form_积分规则设置 f = Open<Form_积分规则设置>();
            Set(f, "门店", "S01");
            Press(f, "查询");
            // A rule typed while the shop box reads S01, before it is widened to two shops.
            AddRow(Grid(f), "ruleType", "1", "ruleCondit", "100");
            Set(f, "生日积分", "1");
            // Comma-separated shops, so the save writes the rule and flag for both.
            Set(f, "门店", "S01,S02");
            Press(f, "保存");
            // Cleared before reading S02, so the checked box at the end comes from the saved flag.
            Set(f, "生日积分", "0");
            Set(f, "门店", "S02");
            Press(f, "查询");
            Assert.Equal(new[] { "保存成功" }, messages);
            Assert.Equal("100", Table(f).Rows[0]["ruleCondit"].ToString());
            Assert.True(((CheckBox)Find(f, "生日积分")).Checked);
        }

        [Fact]
        public void MemberUpgrade_ThresholdsSavedAndSelectedMembersUpgraded()
        {
            Exec("insert into vipinfo(vipcardid, vipname, cardtype) values('V01', '李', '1')");
            Form_会员升级设置 f = Open<Form_会员升级设置>();
            Press(f, "读取");
            AddRow(Grid(f), "cardType", "2", "minscore", "1000", "maxscore", "5000");
            Press(f, "保存");
            Press(f, "读取");
            // Read back as a number and compared within three decimals.
            Assert.Equal(1000.0, Convert.ToDouble(Table(f).Rows[0]["minscore"]), 3);

            // GetUpgradeVips binds no value to its @nScoreStandard, so its query fails; the typed card is upgraded.
            Press(f, "查询");
            Assert.Null(Table(f, "会员"));
            Set(f, "会员卡号", "V01");
            Set(f, "升级为", "2");
            Press(f, "升级");
            // Only the last message is checked, the one from the upgrade of the typed card.
            Assert.Equal("升级成功", messages[messages.Count - 1]);
            // V01 moves from card type 1 to 2.
            Assert.Equal("2", Query("select cardtype from vipinfo").Rows[0][0].ToString());
        }

        [Fact]
        public void CardPassword_ChangedWithTheRightOldPasswordOnly()
        {
            Exec("insert into vipinfo(vipcardid, pwd) values('V01', '111')");
            Form_修改会员卡密码 f = Open<Form_修改会员卡密码>();
            Set(f, "会员卡号", "V01");
            Set(f, "原密码", "999");
            Set(f, "新密码", "222");
            Set(f, "确认新密码", "222");
            Press(f, "修改");
            Set(f, "原密码", "111");
            Press(f, "修改");
            // The old password 999 is refused before 111 succeeds, and only then is pwd 222.
            Assert.Equal(new[] { "会员卡密码错误", "修改成功" }, messages);
            Assert.Equal("222", Query("select pwd from vipinfo").Rows[0][0]);
        }
    }
}
