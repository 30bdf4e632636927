using System;
using System.Windows.Forms;
using LogicLayer;
using UIForm.Controller;
using UIForm.对话框;
using Utility;

namespace UIForm.销售查询
{
    /// <summary>
    /// 营业员业绩统计：时段内销售数量前 N 名的营业员（tblsaleitem、tblhands）
    /// </summary>
    public partial class Form_营业员业绩统计 : GridScreen
    {
        private readonly TextBox topn;
        private readonly TextBox shop;
        private readonly DateTimePicker start;
        private readonly DateTimePicker end;
        private readonly TextBox employee;

        public Form_营业员业绩统计()
        {
            topn = AddText("前N名", "10", 40);
            shop = AddShop();
            start = AddDate("开始日期");
            end = AddDate("结束日期");
            employee = AddText("营业员", "", 80);
            AddButton("查询", Query_Click);
        }

        private void Query_Click(object sender, EventArgs e)
        {
            Xml2Map map = new Xml2Map();
            map.SetValue("topn", topn.Text.Trim());
            map.SetValue("shopcode", shop.Text.Trim());
            map.SetValue("startTime", start.Value.ToString("yyyy-MM-dd"));
            map.SetValue("endTime", end.Value.ToString("yyyy-MM-dd 23:59:59"));
            map.SetValue("factorycode", employee.Text.Trim());
            SaleHistoryInfo bl = new SaleHistoryInfo { bWithSchema = true };
            string msg;
            ShowTable(grid, LogicResult.Table(bl, bl.GetEmployeeSaleTopN(map.ToXml()), out msg), msg);
        }
    }
}
