/*
 * Passes payment text to AccountMoneyInfo.PayMoney and turns the result into a bool and message
 * through LogicResult.Done.
 */
using LogicLayer;

namespace UIForm.Controller
{
    /// <summary>
    /// 往来账（LogicLayer.AccountMoneyInfo）
    /// </summary>
    public static class AccountController
    {
        public static bool PayMoney(string countercode, string payInfo, out string msg)
        {
            AccountMoneyInfo bl = new AccountMoneyInfo();
            return LogicResult.Done(bl, bl.PayMoney(payInfo), out msg);
        }
    }
}
