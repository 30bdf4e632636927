/*
 * Drives the gift-stock, product-setting and operator screens through the base class helpers, then
 * checks the database tables and the message boxes collected in messages. Most gift tests first
 * save a stock-in bill with StockIn, run another bill screen against that stock, and read the
 * shop's Amount back with Stock. Each test gets a new instance and so its own database file, which
 * keeps the counts and first rows predictable.
 */
using System.Data;
using System.Linq;
using LogicLayer;
using UIForm.基础设置;
using UIForm.系统管理;
using UIForm.赠品管理;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// Menu screens of 赠品管理, 基础设置 and 系统管理, each on a fresh database.
    /// </summary>
    public class MenuScreensGiftSettingsSystemTests : MenuScreenTestBase
    {
        /// <summary>
        /// A gift stock-in bill typed into 赠品入库 and saved.
        /// </summary>
        private void StockIn(string shop, string date, params string[] giftQty)
        {
            // Open shows the form and pumps pending events once, so the screen's load code has run
            // before any input is set.
            Form_赠品入库 f = Open<Form_赠品入库>();
            Set(f, "门店", shop);
            Set(f, "日期", date);
            Set(f, "单号", "RK1");
            // giftQty holds code and value pairs; the value goes into the InPrice column, and the
            // tests expect it back as the quantity added to Amount (typing 5 gives Amount 5.0). An
            // odd count throws IndexOutOfRangeException on the missing value.
            for (int i = 0; i < giftQty.Length; i += 2)
                AddRow(Grid(f), "GiftCode", giftQty[i], "InPrice", giftQty[i + 1], "Memo", "0");
            // Saving raises one 保存成功 box, which the base class timer records; later tests count it
            // among their messages.
            Press(f, "保存");
        }

        private static object Stock(string shop, string gift)
        {
            // Reads the first matching row, so a shop and gift pair with no row throws instead of
            // giving zero; both codes are pasted into the SQL text.
            return Query("select Amount from gift_fullinfo where ShopCode = '" + shop + "' and GiftCode = '" + gift + "'").Rows[0][0];
        }

        [Fact]
        public void GiftStockIn_BillIsWrittenAndAddedToTheShopsStock()
        {
            StockIn("S01", "2024-01-10", "G1", "5");

            Assert.Equal(new[] { "保存成功" }, messages);
            // Amount comes back as a double, hence 5.0 and not 5.
            Assert.Equal(5.0, Stock("S01", "G1"));
            DataRow move = Query("select * from gift_inout").Rows[0];
            Assert.Equal("RK1", move["InOutBillID"]);
            Assert.Equal("入库", move["ActionType"]);
        }

        [Fact]
        public void GiftTransfer_MovesStockToTheReceivingShop()
        {
            StockIn("S01", "2024-01-10", "G1", "5");
            Form_赠品调拨 f = Open<Form_赠品调拨>();
            Set(f, "门店", "S01");
            Set(f, "调入门店", "S02");
            AddRow(Grid(f), "GiftCode", "G1", "InPrice", "2", "Memo", "0");
            Press(f, "保存");

            // One 保存成功 comes from StockIn and one from the transfer; stock goes from 5 to 3 at S01
            // and from 0 to 2 at S02, and the outgoing gift_inout row names S02 in Checkin.
            Assert.Equal(new[] { "保存成功", "保存成功" }, messages);
            Assert.Equal(3.0, Stock("S01", "G1"));
            Assert.Equal(2.0, Stock("S02", "G1"));
            Assert.Equal("S02", Query("select Checkin from gift_inout where ActionType = '出库'").Rows[0][0]);
        }

        [Fact]
        public void GiftWriteOff_TakesTheLostQuantityOffStock()
        {
            StockIn("S01", "2024-01-10", "G1", "5");
            Form_赠品报损 f = Open<Form_赠品报损>();
            Set(f, "门店", "S01");
            AddRow(Grid(f), "GiftCode", "G1", "InPrice", "1");
            Press(f, "保存");

            Assert.Equal(new[] { "保存成功", "保存成功" }, messages);
            // The value 1 typed into InPrice is taken off: 5 − 1 = 4.
            Assert.Equal(4.0, Stock("S01", "G1"));
        }

        [Fact]
        public void GiftReturn_SavesTheBillAndTakesTheQuantityOffStock()
        {
            StockIn("S01", "2024-01-10", "G1", "5");
            Form_赠品退厂 f = Open<Form_赠品退厂>();
            Set(f, "门店", "S01");
            AddRow(Grid(f), "GiftCode", "G1", "InPrice", "2");
            Press(f, "保存");

            Assert.Equal(new[] { "保存成功", "保存成功" }, messages);
            // The returned 2 is taken off: 5 − 2 = 3.
            Assert.Equal(3.0, Stock("S01", "G1"));
        }

        [Fact]
        public void GiftStockQuery_OnlyInStockLeavesOutEmptyAndDeletedGifts_AlarmListsLowStock()
        {
            Exec("insert into gift_fullinfo(GiftCode, ShopCode, Amount, SmallAmount, IsDeleted) values ('G1', 'S01', 5, 2, 0)");
            Exec("insert into gift_fullinfo(GiftCode, ShopCode, Amount, SmallAmount, IsDeleted) values ('G2', 'S01', 0, 2, 0)");
            Exec("insert into gift_fullinfo(GiftCode, ShopCode, Amount, SmallAmount, IsDeleted) values ('G3', 'S01', 4, 2, 1)");
            Form_赠品库存查询 f = Open<Form_赠品库存查询>();
            Set(f, "门店", "S01");
            Press(f, "查询");
            // Without the filter all three seeded rows show, the empty G2 and the deleted G3
            // included.
            Assert.Equal(3, Table(f).Rows.Count);

            // The CheckBox branch of Set: "1" checks the box.
            Set(f, "仅有库存", "1");
            Press(f, "查询");
            // Only G1 has an Amount above zero and is not deleted.
            Assert.Equal("G1", Assert.Single(Table(f).Rows.Cast<DataRow>())["GiftCode"]);
            Press(f, "库存报警");
            // G2's Amount 0 is under its SmallAmount 2; G1 (5 against 2) is not low and G3 is
            // deleted.
            Assert.Equal("G2", Assert.Single(Table(f).Rows.Cast<DataRow>())["GiftCode"]);
        }

        [Fact]
        public void GiftMovementQuery_ListsMovementsFromTheStartDate()
        {
            StockIn("S01", "2024-01-10", "G1", "5", "G2", "3");
            Form_赠品进出情况查询 f = Open<Form_赠品进出情况查询>();
            Set(f, "门店", "S01");
            Set(f, "开始日期", "2024-02-01");
            Press(f, "查询");
            // The bill dated 2024-01-10 falls before a 2024-02-01 start, so nothing is listed.
            Assert.Empty(Table(f).Rows);

            Set(f, "开始日期", "2024-01-01");
            Set(f, "赠品", "G2");
            Press(f, "查询");
            // Of the two lines on RK1 only G2 passes the gift filter, with its quantity 3.
            DataRow row = Assert.Single(Table(f).Rows.Cast<DataRow>());
            Assert.Equal("3", row["Amount"].ToString());
            Assert.Equal("入库", row["ActionType"]);
        }

        [Fact]
        public void ProductAttributes_AddRenameAndDelete_ADuplicateNameIsRefused()
        {
            Form_商品附属资料设置 f = Open<Form_商品附属资料设置>();
            Set(f, "名称", "足金");
            Press(f, "新增");
            // Pressed again with the same name: the second add is refused, giving the second of
            // the five expected messages.
            Press(f, "新增");
            // Switching 资料 changes the table the grid shows; its first column is 名称 here, GoldName
            // for 金属 and goldpricename for 金价.
            Set(f, "资料", "款式");
            Set(f, "名称", "圆形");
            Set(f, "单位年龄", "10");
            Press(f, "新增");
            Assert.Equal("圆形", Table(f).Rows[0]["名称"]);

            Set(f, "资料", "金属");
            // Selecting the row makes it the one 修改 and 删除 act on.
            Grid(f).CurrentCell = Grid(f).Rows[0].Cells[0];
            Set(f, "名称", "千足金");
            Press(f, "修改");
            Assert.Equal("千足金", Table(f).Rows[0]["GoldName"]);
            Press(f, "删除");
            Assert.Empty(Table(f).Rows);
            Assert.Equal(new[] { "添加成功", "数据已经存在，无需添加！", "添加成功", "修改成功", "删除成功" }, messages);

            Set(f, "资料", "金价");
            Set(f, "名称", "足金价");
            Set(f, "单价", "400");
            Press(f, "新增");
            Assert.Equal("足金价", Table(f).Rows[0]["goldpricename"]);
        }

        [Fact]
        public void ServiceChargeItems_TypedRowIsSavedWithTheListedOnes()
        {
            Exec("insert into t_dict_servicefeesetting(servicecode, servicename, fservicefeevalue, bstopflag) values ('F01', '清洗', 20, 0)");
            Form_服务收费项目 f = Open<Form_服务收费项目>();
            Press(f, "查询");
            // The typed row sits in the grid's DataTable beside the listed F01, and one 保存 writes
            // both.
            AddRow(Grid(f), "servicecode", "F02", "servicename", "抛光", "fservicefeevalue", "30", "bstopflag", "0");
            Press(f, "保存");

            Assert.Equal(new[] { "保存成功" }, messages);
            DataTable saved = Query("select servicecode, fservicefeevalue from t_dict_servicefeesetting order by servicecode");
            // F01 still present shows the save kept the listed row as well as adding F02.
            Assert.Equal(new object[] { "F01", "F02" }, new[] { saved.Rows[0][0], saved.Rows[1][0] });
            Assert.Equal("30", saved.Rows[1][1].ToString());
        }

        [Fact]
        public void BankCards_TypedRowIsSavedWithTheListedOnes()
        {
            Exec("insert into BankInfo(CardIndex, CardName) values (1, '工商银行')");
            Form_银行卡设置 f = Open<Form_银行卡设置>();
            Press(f, "查询");
            AddRow(Grid(f), "CardIndex", "2", "CardName", "建设银行");
            Press(f, "保存");

            Assert.Equal(new[] { "保存成功" }, messages);
            Press(f, "查询");
            // Re-querying reads from the database; the new card follows card 1 as the second row.
            Assert.Equal("建设银行", Table(f).Rows[1]["CardName"]);
        }

        [Fact]
        public void OperatorPermissions_AddedOperatorSignsInWithItsPassword_UntilDeleted()
        {
            Form_操作权限管理 f = Open<Form_操作权限管理>();
            Set(f, "操作员", "u01");
            Set(f, "姓名", "张三");
            Set(f, "密码", "123");
            Press(f, "新增");
            // Login is checked through EmployeeInfo, so the password typed on the screen is the
            // one stored.
            Assert.True(new EmployeeInfo().Login("u01", "123"));
            Set(f, "姓名", "李四");
            Press(f, "修改");
            Assert.Equal("李四", Query("select Username from CF_OpRight where OpCODE = 'u01'").Rows[0][0]);
            // Renaming the operator leaves its password as it was.
            Assert.True(new EmployeeInfo().Login("u01", "123"));

            Set(f, "密码", "456");
            Press(f, "改密码");
            Assert.True(new EmployeeInfo().Login("u01", "456"));
            Press(f, "删除");
            Assert.Empty(Query("select * from CF_OpRight where OpCODE = 'u01'").Rows);
            // 新增 and 修改 both report 保存成功, while 改密码 reports 修改成功.
            Assert.Equal(new[] { "保存成功", "保存成功", "修改成功", "删除成功" }, messages);
        }
    }
}
