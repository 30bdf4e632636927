/*
 * Looks up the shop a counter belongs to through the business layer.
 */
using System.Data;
using LogicLayer;

namespace UIForm.Controller
{
    /// <summary>
    /// 门店（柜组所属门店，LogicLayer.CounterInfo）
    /// </summary>
    public static class ShopInfoController
    {
        /// <summary>
        /// 柜组所属门店的店号，查不到时为空串
        /// </summary>
        public static string GetShopByCounter(string countercode, out string msg)
        {
            CounterInfo bl = new CounterInfo();
            DataTable dt = LogicResult.Table(bl, bl.GetShopByCounter(countercode), out msg);
            // Takes the first column of the first row; a failed query or an empty table gives an
            // empty string.
            return dt != null && dt.Rows.Count > 0 ? dt.Rows[0][0].ToString() : "";
        }
    }
}
