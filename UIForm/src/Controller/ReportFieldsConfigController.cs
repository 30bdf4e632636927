/*
 * Lists sale-bill print templates as a table and marks one of them as the default, each through a
 * new business-layer object, with failure text in msg.
 */
using System.Data;
using LogicLayer;

namespace UIForm.Controller
{
    /// <summary>
    /// 销售单打印模板（LogicLayer.ReportFieldsConfigInfo）
    /// </summary>
    public static class ReportFieldsConfigController
    {
        public static DataTable GetReportNames(out string msg)
        {
            ReportFieldsConfigInfo bl = new ReportFieldsConfigInfo();
            return LogicResult.Table(bl, bl.GetSaleReportList(), out msg);
        }

        public static bool SetDefaultSaleBill(string reportname, out string msg)
        {
            ReportFieldsConfigInfo bl = new ReportFieldsConfigInfo();
            // msg is set from OutParameter whether or not the call succeeds.
            return LogicResult.Done(bl, bl.SetDefaultSaleBill(reportname), out msg);
        }
    }
}
