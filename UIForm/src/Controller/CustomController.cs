/*
 * Wraps VipInfo calls for member upgrades. Each result is turned into a table or a bool plus
 * message through LogicResult.
 */
using System.Data;
using LogicLayer;
using Utility;

namespace UIForm.Controller
{
    /// <summary>
    /// 会员升级（LogicLayer.VipInfo）
    /// </summary>
    public static class CustomController
    {
        /// <summary>
        /// vipinfo 为“卡号|姓名”，取够升级积分的会员
        /// </summary>
        public static DataTable GetUpgradeVips(string vipinfo, out string msg)
        {
            VipInfo bl = new VipInfo();
            // Sub-items 0 and 1 are taken with StringDealer.GetSubItemValue_sx and passed as two
            // separate arguments.
            return LogicResult.Table(bl, bl.GetUpgradeVips(StringDealer.GetSubItemValue_sx(vipinfo, 0), StringDealer.GetSubItemValue_sx(vipinfo, 1)), out msg);
        }

        /// <summary>
        /// vipinfos 为“升级记录#会员卡号#会员升级类型”，多条以分号隔开
        /// </summary>
        public static bool UpgradeVip(string vipinfos, out string msg)
        {
            VipInfo bl = new VipInfo();
            // The multi-record string is passed to UpgradeVip as it is.
            return LogicResult.Done(bl, bl.UpgradeVip(vipinfos), out msg);
        }
    }
}
