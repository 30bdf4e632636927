using System;
using System.Data;
using System.Data.SqlServerCe;
using System.IO;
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
        private readonly string dbFile;

        public LogicLayerTests()
        {
            dbFile = Path.Combine(Path.GetTempPath(), "logic_" + Guid.NewGuid().ToString("N") + ".sdf");
            SqlDB.InitMainDB("");
            SqlDB.ChangeDatabase(dbFile);
        }

        public void Dispose()
        {
            try { File.Delete(dbFile); } catch (IOException) { }
        }

        private static void Exec(string sql, params SqlCeParameter[] ps)
        {
            string err = "";
            Assert.True(new SqlDB().ExecNonQuerySql(sql, ps, ref err) >= 0, err);
        }

        private static DataTable Rows(BussLogicBase logic)
        {
            return XMLDataSetConverter.XMLToDataTable(logic.OutParameter);
        }

        [Fact]
        public void StockIn_AddedWareShowsInTheShopQuery()
        {
            Exec("insert into Counter(CounterCode, ShopCode) values(@c, @s)",
                new SqlCeParameter("@c", "C01"), new SqlCeParameter("@s", "S01"));
            WareInInfo wareIn = new WareInInfo();
            Assert.True(wareIn.Add(1, "RK001", "B0001", "足金戒指", 1, 0, 2, 0, 3, 1, 1m, 5.2m, 1500m, 288m,
                20m, 320m, "C01", new DateTime(2024, 5, 6), "op1", "F01", "M01", ""));

            WareInInfo query = new WareInInfo { bWithSchema = true };
            Assert.True(query.GetByShop("S01"), query.OutParameter);
            DataTable dt = Rows(query);
            Assert.Single(dt.Rows);
            Assert.Equal("B0001", dt.Rows[0]["BarCode"].ToString());
            Assert.Equal(5.2, Convert.ToDouble(dt.Rows[0]["GoldWeight"]), 3);

            Assert.True(query.GetByShop("S02"));
            DataTable other = Rows(query);
            Assert.True(other == null || other.Rows.Count == 0);
        }

        [Fact]
        public void SaleBill_LoadSaleBillDataReadsTheLinesOfThatBillOnly()
        {
            foreach (string[] line in new[] { new[] { "XS01", "W1", "100" }, new[] { "XS01", "W2", "50" }, new[] { "XS02", "W3", "70" } })
                Exec("insert into shangping(salebillnum, warecode, salemoney, quantity) values(@b, @w, @m, 1)",
                    new SqlCeParameter("@b", line[0]), new SqlCeParameter("@w", line[1]), new SqlCeParameter("@m", double.Parse(line[2])));

            SaleHistoryInfo sale = new SaleHistoryInfo("true", "true");
            Assert.True(sale.LoadSaleBillData("XS01"), sale.OutParameter);
            DataTable dt = Rows(sale);
            Assert.Equal(2, dt.Rows.Count);
            Assert.Equal(150.0, Convert.ToDouble(dt.Compute("sum(salemoney)", "")), 3);
        }

        [Fact]
        public void Member_ClearVipScoreResetsTheScoreAndLogsIt()
        {
            Exec("insert into cardtype(cardtype, cardname) values('1', 'gold')");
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
            DataTable log = new SqlDB().ExecQuerySqlLocal("select vipcardid, totalscore from scorechange", null, ref err);
            Assert.Single(log.Rows);
            Assert.Equal("V01", log.Rows[0]["vipcardid"].ToString());
        }

        [Fact]
        public void WareClass_AddedClassIsFoundAndADuplicateNameRefused()
        {
            WareClassInfo cls = new WareClassInfo("true", "true");
            Assert.True(cls.Add("戒指", "首饰", "不拆零商品"), cls.OutParameter);
            Assert.False(cls.Add("戒指", "首饰", "不拆零商品"));

            Assert.True(cls.Get("戒指"), cls.OutParameter);
            DataTable dt = Rows(cls);
            Assert.Single(dt.Rows);
            Assert.Equal("首饰", dt.Rows[0]["classify"].ToString());
        }

        [Fact]
        public void ConditionHelper_TurnsAConditionIntoWhereAndParameters()
        {
            string where;
            SqlCeParameter[] ps = ConditionHelper.GetParameters(
                "shopcode#=#S01;state#in#1, '2';billdate#>=#2024-01-02#DateTime;memo#=#", out where);

            Assert.Equal(" where shopcode = @shopcode0 AND state in (@inValue1,@inValue2) AND billdate >= @billdate3 AND  memo IS NULL OR memo =''", where);
            Assert.Equal(5, ps.Length);
            Assert.Equal("@shopcode0", ps[0].ParameterName);
            Assert.Equal("2", ps[2].Value);
            Assert.Equal(new DateTime(2024, 1, 2), ps[3].Value);
            Assert.Equal("@memo4", ps[4].ParameterName);

            Assert.Null(ConditionHelper.GetParameters("", out where));
            Assert.Equal("", where);
        }

        [Fact]
        public void BatchPageSql_SkipsTheEarlierPages()
        {
            string sql = CommonTool.GetBatchPageSql("select * from WareIn", 3, 20, "InDate");
            Assert.Contains("row_number() over(order by InDate)", sql);
            Assert.Contains("from     (select * from WareIn) cc", sql);
            Assert.Contains("limit 40,20", sql);
            Assert.Contains("Total = count(0) OVER()", sql);
            Assert.DoesNotContain("Total", CommonTool.GetBatchPageSql("select 1", 1, 10, "x", false));
        }
    }
}
