/*
 * Lists report names for sales slip printing: a single query button calls
 * ReportFieldsConfigController.GetReportNames, and ShowTable shows the table or the message it
 * returns.
 */
using System;
using UIForm.Controller;
using UIForm.对话框;

namespace UIForm.基础设置
{
    /// <summary>
    /// 销售单打印设置：销售单报表的列表，其 SQL 在 StringArray 中（源码没有其文本），查询显示其结果或失败消息
    /// </summary>
    public partial class Form_销售单打印设置 : GridScreen
    {
        public Form_销售单打印设置()
        {
            AddButton("查询", Query_Click);
        }

        private void Query_Click(object sender, EventArgs e)
        {
            string msg;
            ShowTable(grid, ReportFieldsConfigController.GetReportNames(out msg), msg);
        }
    }
}
