/*
 * Drives the daily-business menu screens the way a user would and checks what they leave behind.
 * Each test seeds rows with Exec or through logic-layer classes, opens a form with Open, fills
 * named inputs with Set, adds grid rows with AddRow and triggers buttons with Press. It then
 * compares the messages list, the form's bound table and follow-up queries with expected values.
 * The helpers and the messages list come from MenuScreenTestBase, so each test depends only on its
 * own seeds.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using LogicLayer;
using UIForm;
using UIForm.日常业务;
using UIForm.日常业务.商品价格管理;
using UIForm.日常业务.日常盘点;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// Menu screens of 日常业务, 商品价格管理 and 日常盘点, each on a fresh database.
    /// </summary>
    public class MenuScreensDailyBusinessTests : MenuScreenTestBase
    {
        private static double Number(string sql)
        {
            return Convert.ToDouble(Query(sql).Rows[0][0]);
        }

        [Fact]
        public void CostAdjustment_RefusesAnEmptyBillAndSavesTheNewCost()
        {
            Exec("insert into T_Warestock(WareId, publish_price) values('W1', 100)");
            Exec("insert into T_Productstock(PsID) values('P7')");
            Form_商品成本调整 f = Open<Form_商品成本调整>();
            Set(f, "单号", "CB01");
            Set(f, "供应商", "P7");
            // This first save runs before any grid row exists, and the test expects it to be
            // refused with the first message. The second save, after the row is added, succeeds.
            Press(f, "保存");
            AddRow(Grid(f), "ware_id", "W1", "useNum", "2", "cost", "55", "uWareUprice", "30", "uWarePrice", "60");
            Press(f, "保存");

            Assert.Equal(new[] { "操作失败，未接收到要调整的商品。", "保存成功" }, messages);
            // After the save, the ware's CostPrice takes the uWarePrice of 60. The supplier row
            // gets PsCost 55 from the cost cell and PsCostMoney 60, and the bill number lands in
            // A_Assetsadjust.
            Assert.Equal(60.0, Number("select CostPrice from T_Warestock"), 3);
            Assert.Equal(55.0, Number("select PsCost from T_Productstock"), 3);
            Assert.Equal(60.0, Number("select PsCostMoney from T_Productstock"), 3);
            Assert.Equal("CB01", Query("select AuNum from A_Assetsadjust").Rows[0][0]);
        }

        [Fact]
        public void ImageImport_MovesEachPictureToItsWare()
        {
            // A Guid in N format (hex, no hyphens) gives each run its own folder. The save folder
            // is the same path with _new appended.
            string dir = Path.Combine(Path.GetTempPath(), "pics_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // The picture is named after the ware code W1, which matches the ware row seeded next;
            // its content is never checked.
            File.WriteAllText(Path.Combine(dir, "W1.jpg"), "x");
            Exec("insert into ware(warecode) values('W1')");
            Form_图片导入 f = Open<Form_图片导入>();
            Set(f, "图片目录", dir);
            Set(f, "保存目录", dir + "_new");
            Press(f, "导入");

            // The import moves rather than copies: the source file is gone, the file sits in the
            // save folder, and the ware's imagesavepath ends with its name.
            Assert.Equal("成功", Table(f).Rows[0]["结果"]);
            Assert.False(File.Exists(Path.Combine(dir, "W1.jpg")));
            Assert.True(File.Exists(Path.Combine(dir + "_new", "W1.jpg")));
            Assert.EndsWith("W1.jpg", Query("select imagesavepath from ware").Rows[0][0].ToString());
            // The test never creates the save folder, so it exists here only because the import
            // made it; both folders are removed.
            Directory.Delete(dir, true);
            Directory.Delete(dir + "_new", true);
        }

        [Fact]
        public void LabelPrinting_PreviewsTheListedWaresWithTheChosenTemplate()
        {
            Exec("insert into t_dict_ware(warecode, warename) values('W1', '足金戒指')");
            Exec("insert into t_dict_ware(warecode, warename) values('W2', '银手镯')");
            // The template is registered as a name and a report layout separated by a pipe. The
            // screen then preselects L1 in its template box.
            Assert.True(new LabelModelDesign().AddLable("L1|<Report Version=\"6\"><DetailGrid><Recordset><Field Name=\"warename\" /></Recordset></DetailGrid></Report>"));
            Form_标签打印 f = Open<Form_标签打印>();
            Assert.Equal("L1", Find(f, "标签模板").Text);
            // Only W1 is listed, so the preview holds one row even though W2 exists too. Its
            // warename comes from t_dict_ware, not from the grid.
            AddRow(Grid(f), "warecode", "W1");
            Press(f, "预览");

            Assert.Single(Table(f).Rows);
            Assert.Equal("足金戒指", Table(f).Rows[0]["warename"]);
            // Exactly one message is expected from the preview; its text is not checked.
            Assert.Single(messages);
        }

        [Fact]
        public void RepairIssue_SavesTheBillAndReleasesItsWares()
        {
            // W1 is held by S1 in wCheckWare, while W2 has no seed rows at all; the bill still
            // records both wares.
            Exec("insert into wCheckWare(wareid, secobjid) values('W1', 'S1')");
            Exec("insert into wArmyWare(wareid) values('W1')");
            Form_商品维修出库 f = Open<Form_商品维修出库>();
            Set(f, "单号", "WX01");
            Set(f, "部门", "D1");
            AddRow(Grid(f), "WareId", "W1", "SecObjId", "S1");
            AddRow(Grid(f), "WareId", "W2", "SecObjId", "S2");
            Press(f, "保存");

            Assert.Equal(new[] { "保存成功" }, messages);
            DataRow bill = Query("select deptcode, wrepaireflag from wWareRepaire where billnum = 'WX01'").Rows[0];
            Assert.Equal("D1", bill["deptcode"]);
            Assert.Equal("待进", bill["wrepaireflag"]);
            Assert.Equal(2, Query("select WareId from wWareRepaireRecord where billnum = 'WX01'").Rows.Count);
            // Saving releases W1 from its check object: secobjid becomes NULL, which the query
            // returns as DBNull.Value.
            Assert.Equal(DBNull.Value, Query("select secobjid from wCheckWare").Rows[0][0]);
        }

        [Fact]
        public void SinglePriceAdjustment_SavesTheNewPrice()
        {
            Exec("insert into T_Warestock(WareId, publish_price) values('W1', 100)");
            Form_单品金价工费调整 f = Open<Form_单品金价工费调整>();
            Set(f, "单号", "TJ01");
            // The grid's uWarePrice of 120 replaces the stored publish_price of 100 when the bill
            // is saved.
            AddRow(Grid(f), "ware_id", "W1", "uWarePrice", "120");
            Press(f, "保存");

            Assert.Equal(new[] { "保存成功" }, messages);
            Assert.Equal(120.0, Number("select publish_price from T_Warestock"), 3);
        }

        [Fact]
        public void DailyCounting_SavesNewRowsUnderTheChosenRange()
        {
            // A count saved earlier for store S02 shows that the query filters by store, since
            // asking for S01 returns nothing.
            new CheckRangeSet2.CheckRecordInfo().SaveCheck("op", "S02", LogicLayerTests.Xml("PDRANGE,AMOUNT,REALAMOUNT,ZAMOUNT", new[] { "B区", "5", "5", "0" }));
            Form_日常点数 f = Open<Form_日常点数>();
            Set(f, "门店", "S01");
            Press(f, "查询");
            Assert.Empty(Table(f).Rows);
            // The new row takes its range from the 盘点区域 box and its store from the 门店 box; the
            // grid row supplies neither.
            Set(f, "盘点区域", "A区");
            AddRow(Grid(f), "AMOUNT", "10", "REALAMOUNT", "9", "ZAMOUNT", "1");
            Press(f, "保存");

            Assert.Equal(new[] { "保存成功" }, messages);
            DataRow row = Table(f).Rows[0];
            Assert.Equal("A区", row["PDRANGE"]);
            Assert.Equal("S01", row["DEPTCODE"]);
            Assert.Equal(9.0, Convert.ToDouble(row["REALAMOUNT"]), 3);
        }

        [Fact]
        public void CountPreparation_AreaIsSavedAndDeletedAndStockIsSnapshot()
        {
            // vi_Inv supplies the stock of 3 that the preparation step later copies into
            // CheckOldStockTmp.
            Exec("insert into vi_Inv(ShopCode, GoldCode, Stock, Cost) values('S01', 'G1', 3, 10)");
            Form_商品盘点准备 f = Open<Form_商品盘点准备>();
            Set(f, "门店", "S01");
            Set(f, "选区", "A");
            Press(f, "查询");
            // Saving the area under store S01 adds A to the 选区 choices. 删除 then removes the saved
            // rows and leaves the table empty.
            AddRow(Grid(f), "CounterCode", "C01", "Stocks", "1");
            Press(f, "保存");
            Assert.Equal("S01", Table(f).Rows[0]["ShopCode"]);
            Assert.Equal("A", ((ComboBox)Find(f, "选区")).Items[0]);
            Press(f, "删除");
            Assert.Empty(Table(f).Rows);

            // Only for all counters (no shop) and type 其他 does the snapshot run.
            Set(f, "门店", "");
            Set(f, "类型", "其他");
            Press(f, "准备");
            Assert.Equal(new[] { "保存成功", "删除成功", "准备完成" }, messages);
            Assert.Equal(3.0, Number("select Stock from CheckOldStockTmp"), 3);
        }

        [Fact]
        public void ScannerCounting_CountsRepeatedScansAndSavesThem()
        {
            Form_使用扫描枪进行盘点 f = Open<Form_使用扫描枪进行盘点>();
            Set(f, "门店", "S01");
            // G1 is scanned twice and G2 once, so the save stores two rows. The first row by
            // Serial is expected to count 2, matching the repeated G1.
            foreach (string code in new[] { "G1", "G2", "G1" })
            {
                Set(f, "条码", code);
                Press(f, "添加");
            }
            Press(f, "保存");

            Assert.Equal(new[] { "保存成功" }, messages);
            DataTable dt = Query("select ShopCode, GoldCode, CheckNum from SaleCheckRecordSet order by Serial");
            Assert.Equal(2, dt.Rows.Count);
            Assert.Equal("S01", dt.Rows[0]["ShopCode"]);
            Assert.Equal(2.0, Convert.ToDouble(dt.Rows[0]["CheckNum"]), 3);
        }

        [Fact]
        public void CountDataImport_ReadsTheFileAndImportsTheBill()
        {
            string file = Path.GetTempFileName();
            // The file is comma-separated with a header line. Its two data rows give bsumc 5 and
            // 3, and W1 has issumc 4 against bsumc 5.
            File.WriteAllLines(file, new[] { "id_warecode,id_deptsum,bsumc,issumc,id_totalnum,hwithjsje,hgetjsje", "W1,D1,5,4,4,100,80", "W2,D1,3,3,3,60,60" });
            Form_盘点数据导入 f = Open<Form_盘点数据导入>();
            Set(f, "文件", file);
            Press(f, "打开");
            // 打开 loads both data rows into the form's table before the bill number is set and 导入
            // runs.
            Assert.Equal(2, Table(f).Rows.Count);
            Set(f, "单号", "PD01");
            Press(f, "导入");
            File.Delete(file);

            Assert.Equal(new[] { "导入成功" }, messages);
            // The summary TOTALNUM of 8 matches 5 + 3 from the bsumc column. W1's ZAMOUNT of -1
            // matches issumc 4 minus bsumc 5, and the ware code is looked up in the DEPTCODE
            // column.
            Assert.Equal(8.0, Number("select TOTALNUM from ccDeptPdRangeSet3 where BPCODE = 'PD01' and OPCODE is not null"), 3);
            Assert.Equal(-1.0, Number("select ZAMOUNT from ccDeptPdRangeSet2 where DEPTCODE = 'W1'"), 3);
        }

        [Fact]
        public void DifferenceSheet_ListsCountedAndUncountedWaresOfTheDay()
        {
            // G1 was counted on the chosen day and G2 on the day before. G2 should therefore
            // appear under the 未盘 table rather than the main one.
            Exec("insert into SaleCheckDataShow(GoldCode, ShopCode, Stock, CheckNum, DiffNum, CheckDate) values('G1', 'S01', 5, 4, -1, '2024-06-01 10:00:00')");
            Exec("insert into SaleCheckDataShow(GoldCode, ShopCode, Stock, CheckNum, DiffNum, CheckDate) values('G2', 'S01', 2, 2, 0, '2024-05-31 10:00:00')");
            Form_生成差额盘点表 f = Open<Form_生成差额盘点表>();
            Set(f, "盘点日期", "2024-06-01");
            Press(f, "生成");

            Assert.Single(Table(f).Rows);
            Assert.Equal("G1", Table(f).Rows[0]["柜台商品编码"]);
            // 盘盈亏数量 carries G1's DiffNum of -1.
            Assert.Equal(-1.0, Convert.ToDouble(Table(f).Rows[0]["盘盈亏数量"]), 3);
            Assert.Equal("G2", Table(f, "未盘").Rows[0]["柜台商品编码"]);

            // Narrowing to store S01, which both rows belong to, gives the same split and raises
            // no message.
            Set(f, "门店", "S01");
            Press(f, "生成");
            Assert.Empty(messages);
            Assert.Equal("G1", Table(f).Rows[0]["柜台商品编码"]);
            Assert.Equal("G2", Table(f, "未盘").Rows[0]["柜台商品编码"]);
        }

        [Fact]
        public void CountRecordQuery_ShowsTheShopsAreasAndTheCounts()
        {
            // Area A for store S01 is saved with Stocks 2 and Cost 10, and the query is expected
            // to report Cost 20 for it.
            new CheckRangeSet().SaveRangeDatas("A", LogicLayerTests.Xml("ID,RangeName,ShopCode,Stocks,Cost", new[] { "1", "A", "S01", "2", "10" }));
            new CheckRangeSet2.CheckRecordInfo().SaveCheck("op", "S01", LogicLayerTests.Xml("PDRANGE,AMOUNT,REALAMOUNT,ZAMOUNT", new[] { "A", "3", "2", "1" }));
            // A count for S02 lets the 点数 table show the store filter: only S01's row, with AMOUNT
            // 3, remains.
            new CheckRangeSet2.CheckRecordInfo().SaveCheck("op", "S02", LogicLayerTests.Xml("PDRANGE,AMOUNT,REALAMOUNT,ZAMOUNT", new[] { "A", "7", "7", "0" }));
            Form_盘点记录查询 f = Open<Form_盘点记录查询>();
            Set(f, "门店", "S01");
            Set(f, "开始", DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd"));
            Press(f, "查询");

            DataRow area = Table(f).Rows[0];
            Assert.Equal("A", area["RangeName"]);
            Assert.Equal(20.0, Convert.ToDouble(area["Cost"]), 3);
            Assert.Single(Table(f, "点数").Rows);
            Assert.Equal(3.0, Convert.ToDouble(Table(f, "点数").Rows[0]["AMOUNT"]), 3);
        }
    }
}
