/*
 * Looks up sale report data by the trimmed name through ReportFieldsConfigInfo.GetSaleReportData,
 * and shows the result table or the failure message in the grid.
 */
using System;
using System.Windows.Forms;
using LogicLayer;
using UIForm.Controller;
using UIForm.对话框;

namespace UIForm.报表设计器
{
    /// <summary>
    /// 销售单编辑器：按名称取销售单报表的模板数据，其 SQL 在 StringArray 中（源码没有其文本），查询显示其结果或失败消息
    /// </summary>
    public partial class Form_销售单编辑器 : GridScreen
    {
        private readonly TextBox name;

        public Form_销售单编辑器()
        {
            name = AddText("名称");
            AddButton("查询", Query_Click);
        }

        private void Query_Click(object sender, EventArgs e)
        {
            ReportFieldsConfigInfo bl = new ReportFieldsConfigInfo { bWithSchema = true };
            string msg;
            ShowTable(grid, LogicResult.Table(bl, bl.GetSaleReportData(name.Text.Trim()), out msg), msg);
        }
    }
}
