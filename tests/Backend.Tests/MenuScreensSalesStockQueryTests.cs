/*
 * Exercises the sales-query and stock-query screens by seeding tables directly, filling a screen's
 * inputs, pressing its buttons and reading back the form's tables. Most tests seed rows that each
 * differ from a matching row in one respect, so each row left out shows one filter at work. Column
 * turns a result column into strings in row order, so whole result lists can be compared at once.
 * Sale writes one sale row into shangping with a fixed amount.
 */
using System;
using System.Data;
using System.Linq;
using dbVersion;
using LogicLayer;
using SystemConfignamespace;
using UIForm.库存查询;
using UIForm.销售查询;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// Menu screens of 销售查询 and 库存查询, each on a fresh database.
    /// </summary>
    public class MenuScreensSalesStockQueryTests : MenuScreenTestBase
    {
        private static string[] Column(DataTable dt, string column)
        {
            // Values follow the table's row order, and a DBNull cell yields an empty string.
            return dt.Rows.Cast<DataRow>().Select(r => r[column].ToString()).ToArray();
        }

        private static void Sale(string bill, string day, string shop, string flag, string ware)
        {
            // Each argument goes between single quotes as it stands, so none may contain a quote;
            // salemoney is always 100.
            Exec("insert into shangping(salebillnum, datetime, ShopCode, Sellflag, warecode, salemoney) values('"
                + bill + "', '" + day + "', '" + shop + "', '" + flag + "', '" + ware + "', 100)");
        }

        [Fact]
        public void SaleRecords_DayShopAndFlagChooseTheRowsAndTheBillLinesFollow()
        {
            // B2 differs from B1 only in its flag, B3 only in its store and B4 only in its day, so
            // only B1 passes all three filters.
            Sale("B1", "2024-03-05 10:00:00", "S01", "W_", "W1");
            Sale("B2", "2024-03-05 11:00:00", "S01", "R_", "W2");
            Sale("B3", "2024-03-05 12:00:00", "S02", "W_", "W3");
            Sale("B4", "2024-03-06 10:00:00", "S01", "W_", "W4");
            Form_商品销售记录查询 f = Open<Form_商品销售记录查询>();
            Set(f, "日期", "2024-03-05");
            Set(f, "门店", "S01");
            Set(f, "卖出标记", "W_");
            Press(f, "查询");
            Assert.Equal(new[] { "B1" }, Column(Table(f), "salebillnum"));

            // 明细 lists the lines of the bill shown in the main table, here B1, whose only line is
            // ware W1.
            Press(f, "明细");
            Assert.Equal(new[] { "W1" }, Column(Table(f, "单据明细"), "warecode"));
        }

        [Fact]
        public void DailyAndMonthlyReport_TypeChoosesTheDayOrTheWholeMonth()
        {
            // B1 and B2 fall in the same month and B3 in the next. The form's initial Type shows
            // only B1's day, and Type 1 widens the range to the month, taking B2 but not B3.
            Sale("B1", "2024-03-05 10:00:00", "S01", "W_", "W1");
            Sale("B2", "2024-03-20 10:00:00", "S01", "W_", "W2");
            Sale("B3", "2024-04-01 10:00:00", "S01", "W_", "W3");
            Form_销售日报 f = Open<Form_销售日报>();
            Set(f, "日期", "2024-03-05");
            Press(f, "查询");
            Assert.Equal(new[] { "B1" }, Column(Table(f), "salebillnum"));

            f.Type = 1;
            Press(f, "查询");
            Assert.Equal(new[] { "B1", "B2" }, Column(Table(f), "salebillnum"));
        }

        [Fact]
        public void PeriodSummary_SalesLessReturnsPerPeriod()
        {
            // In the first month the W_ row of 300 less the R_ row of 100 gives the expected 200.
            // The later month forms its own row.
            Exec("insert into shangping_se(sale_time, sellflag, salecount, Salemoney) values('2024-03', 'W_', 2, 300)");
            Exec("insert into shangping_se(sale_time, sellflag, salecount, Salemoney) values('2024-03', 'R_', 1, 100)");
            Exec("insert into shangping_se(sale_time, sellflag, salecount, Salemoney) values('2024-04', 'W_', 1, 50)");
            // The database is at the version the program upgrades it to; the summary then adds the raw-material revenue.
            SystemConfig.dbversion = VersionInfo.DbVer;
            Form_时段销售汇总表 f = Open<Form_时段销售汇总表>();
            Set(f, "汇总方式", "月");
            Press(f, "查询");
            Assert.Equal(new[] { "2024-03", "2024-04" }, Column(Table(f), "sale_time"));
            Assert.Equal(200.0, Convert.ToDouble(Table(f).Rows[0]["salemoney"]), 3);
        }

        [Fact]
        public void RecycleSummary_GroupsWeightsByShopOrByGoldKind()
        {
            // Recycled weights reach a store only through their counter: O1 sits on C1 of S01 and
            // O2 on C2 of S02.
            Exec("insert into bck_counter(code, name, shopcode) values('C1', '一柜', 'S01')");
            Exec("insert into bck_counter(code, name, shopcode) values('C2', '二柜', 'S02')");
            Exec("insert into bas_gold_base(code, name) values('G1', '足金')");
            Exec("insert into bck_principal(warecode, counter, goldcode, goldweight, totalprincipal) values('O1', 'C1', 'G1', 5, 5)");
            Exec("insert into bck_principal(warecode, counter, goldcode, goldweight, totalprincipal) values('O2', 'C2', 'G1', 3, 3)");
            Form_商品回收汇总 f = Open<Form_商品回收汇总>();
            Set(f, "门店", "");
            Press(f, "查询");
            Assert.Equal(new[] { "S01", "S02" }, Column(Table(f), "showroomcode"));

            // By gold kind both rows share G1, so they merge into one 足金 row weighing 5 + 3 = 8.
            Set(f, "汇总方式", "按金种");
            Press(f, "查询");
            Assert.Equal(new[] { "足金" }, Column(Table(f), "goldname"));
            Assert.Equal(8.0, Convert.ToDouble(Table(f).Rows[0]["goldweight"]), 3);
        }

        [Fact]
        public void OldMaterialDetail_ListsWhatIsLeftAndOneWareOfACounter()
        {
            // O2's totalprincipal of 0 keeps it off the list, leaving O1 alone.
            Exec("insert into bck_principal(warecode, counter, totalprincipal) values('O1', 'C1', 5)");
            Exec("insert into bck_principal(warecode, counter, totalprincipal) values('O2', 'C1', 0)");
            Exec("insert into bck_realstock(warecode, counter, totalprincipal) values('O1', 'C1', 5)");
            Form_旧料回收明细 f = Open<Form_旧料回收明细>();
            Press(f, "查询");
            Assert.Equal(new[] { "O1" }, Column(Table(f), "warecode"));

            Set(f, "商品编码", "O1");
            // 单品明细 needs both the ware and its counter to match: O1 on C2 finds nothing, while O1
            // on C1 finds the row.
            Set(f, "柜组", "C2");
            Press(f, "单品明细");
            Assert.Empty(Table(f).Rows);
            Set(f, "柜组", "C1");
            Press(f, "单品明细");
            Assert.Equal(new[] { "O1" }, Column(Table(f), "warecode"));
        }

        [Fact]
        public void StaffPerformance_TopClerksBySoldQuantityInTheRange()
        {
            Exec("insert into tblhands(handscode, handsname) values('E1', '张三')");
            Exec("insert into tblhands(handscode, handsname) values('E2', '李四')");
            // E1 sells 1 inside the range and 5 just after its end. E2 sells 3 in the evening of
            // the end date, so the end date counts as a whole day. E2 leads with 3 against 1, and
            // with 前N名 at 1 only E2's name is returned.
            Exec("insert into tblsaleitem(billid, factorycode, salenum, occurtime, opcode) values('B1', 'E1', 1, '2024-03-05 10:00:00', 'S01')");
            Exec("insert into tblsaleitem(billid, factorycode, salenum, occurtime, opcode) values('B2', 'E2', 3, '2024-03-31 18:00:00', 'S01')");
            Exec("insert into tblsaleitem(billid, factorycode, salenum, occurtime, opcode) values('B3', 'E1', 5, '2024-04-01 10:00:00', 'S01')");
            Form_营业员业绩统计 f = Open<Form_营业员业绩统计>();
            Set(f, "前N名", "1");
            Set(f, "门店", "S01");
            Set(f, "开始日期", "2024-03-01");
            Set(f, "结束日期", "2024-03-31");
            Press(f, "查询");
            Assert.Equal(new[] { "李四" }, Column(Table(f), "handsname"));
        }

        [Fact]
        public void RealTimeStock_ListsTheShopsStockIn()
        {
            // The stock-in row is tied to counter C01, and this counter row links it to store S01,
            // which the query filters by.
            Exec("insert into Counter(CounterCode, ShopCode) values('C01', 'S01')");
            Assert.True(new WareInInfo().Add(1, "RK001", "B0001", "足金戒指", 1, 0, 2, 0, 3, 1, 1m, 5.2m, 1500m, 288m,
                20m, 320m, "C01", new DateTime(2024, 5, 6), "op1", "F01", "M01", ""));
            Form_商品即时库存 f = Open<Form_商品即时库存>();
            Set(f, "门店", "S01");
            Press(f, "查询");
            Assert.Equal(new[] { "B0001" }, Column(Table(f), "BarCode"));
        }

        [Fact]
        public void WareInfoQuery_EmptyBoxesAddNoCondition()
        {
            // Only W1 has a class row, and its code 01 becomes the class name 戒指 in the 商品类别
            // column.
            Exec("insert into T_Dict_WareClass(wareclasscode, sjwareclasscode, wareclassname) values('01', '0', '戒指')");
            Exec("insert into t_dict_ware(warecode, wareshortname, wareclasscode, wareclass_sjclasscode, brand, isbejsp) values('W1', '金戒', '01', '0', 'A', 0)");
            Exec("insert into t_dict_ware(warecode, wareshortname, wareclasscode, brand, isbejsp) values('W2', '银链', '02', 'B', 0)");
            Form_商品资料查询 f = Open<Form_商品资料查询>();
            // With every box empty no condition is added, so both wares come back, W2 included,
            // though its class has no row.
            Press(f, "查询");
            Assert.Equal(2, Table(f).Rows.Count);

            Set(f, "品牌", "A");
            Press(f, "查询");
            Assert.Equal(new[] { "W1" }, Column(Table(f), "商品编号"));
            Assert.Equal("戒指", Table(f).Rows[0]["商品类别"]);
        }

        [Fact]
        public void StockWarningSettings_SavedLevelsGetAnIdAndDeleteRemovesTheChosenOneOnly()
        {
            Form_库存预警设置 f = Open<Form_库存预警设置>();
            Press(f, "查询");
            // The two levels are saved and then queried again, showing both came back from
            // storage.
            AddRow(Grid(f), "spmc", "足金戒指", "Amount", "5", "MinAmount", "2", "MaxAmount", "20");
            AddRow(Grid(f), "spmc", "足金手链", "Amount", "3", "MinAmount", "1", "MaxAmount", "10");
            Press(f, "保存");
            Press(f, "查询");
            Assert.Equal(new[] { "足金戒指", "足金手链" }, Column(Table(f), "spmc"));

            // The cell selected in row 0 decides which level 删除 removes; the other stays.
            Grid(f).CurrentCell = Grid(f).Rows[0].Cells[0];
            Press(f, "删除");
            Assert.Equal(new[] { "足金手链" }, Column(Table(f), "spmc"));

            // 足金项链 is added to the grid but never saved, so deleting it is expected to end with
            // 操作失败.
            AddRow(Grid(f), "spmc", "足金项链", "Amount", "50");
            Grid(f).CurrentCell = Grid(f).Rows[1].Cells[0];
            Press(f, "删除");
            Assert.Equal(new[] { "保存成功", "删除成功", "操作失败" }, messages);
        }
    }
}
