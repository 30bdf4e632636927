/*
 * Fetches a ware's discount for a given price, weight, member card, shop and member class,
 * returning the business layer's text on success, or an empty string with the reason in msg.
 */
using LogicLayer;

namespace UIForm.Controller
{
    /// <summary>
    /// 商品、会员打折率（LogicLayer.SaleOffRate）
    /// </summary>
    public static class SaleOffRateController
    {
        /// <summary>
        /// 成功时为“扣率,打折方式,值”，失败时为空串（原因在 msg）
        /// </summary>
        public static string GetWareRate(string warecode, string saleprice, string weight, string vipcardid, string shopcode, string vipclassid, out string msg)
        {
            SaleOffRate bl = new SaleOffRate();
            bool ok = bl.GetWareRate(warecode, saleprice, weight, vipcardid, shopcode, vipclassid);
            msg = ok ? "" : bl.OutParameter;
            return ok ? bl.OutParameter : "";
        }
    }
}
