using System.Windows.Forms;
using UIForm.基础设置.促销管理;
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
            Press(f, "查询");
            AddRow(Grid(f), "pbm", "W01", "category", "1", "typeid", "2", "minvalue", "0", "maxvalue", "10", "status", "1");
            Press(f, "保存");
            Assert.Equal(new[] { "保存成功" }, messages);

            Set(f, "门店", "S02");
            Press(f, "查询");
            Assert.Empty(Table(f).Rows);
            Set(f, "门店", "S01");
            Press(f, "查询");
            Assert.Equal("W01", Table(f).Rows[0]["pbm"]);
        }
    }
}
