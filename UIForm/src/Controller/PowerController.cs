/*
 * Answers permission checks for the logged-in user from a cached table of their rights. The table
 * is read on first use, again when the login user changes, and again on RefreshPower. A right
 * matches when a row's number equals the enum's integer value and its category matches normal or
 * special.
 */
using System.Data;
using LogicLayer;
using Utility;

namespace UIForm.Controller
{
    /// <summary>
    /// 当前登录用户的操作权限（LogicLayer.PowerInfo，表 t_csrypriority：quxian 为权限编号，qxlb 为权限类别）。
    /// 首次查询时读入，RefreshPower 重读。
    /// </summary>
    public static class PowerController
    {
        /// <summary>
        /// qxlb：普通权限（Enum_Power）与特殊权限（Enum_SpecialPower）分开编号
        /// </summary>
        private const string NormalPower = "0";
        private const string SpecialPower = "1";

        private static DataTable powers;
        private static string powersOf;

        public static bool IsHasPower(Enum_Power power)
        {
            return Has(NormalPower, (int)power);
        }

        public static bool IsHasSpecialPower(Enum_SpecialPower power)
        {
            return Has(SpecialPower, (int)power);
        }

        /// <summary>
        /// 重读当前用户的权限（服务端改了权限后调用）
        /// </summary>
        public static void RefreshPower()
        {
            PowerInfo bl = new PowerInfo();
            string msg;
            powers = LogicResult.Table(bl, bl.GetPowers(LoginUser.UserCode), out msg);
            powersOf = LoginUser.UserCode;
        }

        private static bool Has(string kind, int code)
        {
            // The powersOf comparison catches a change of user; if the last load failed, powers
            // stays null and each check queries again.
            if (powers == null || powersOf != LoginUser.UserCode)
                RefreshPower();
            if (powers == null || !powers.Columns.Contains("quxian"))
                return false;
            foreach (DataRow row in powers.Rows)
            {
                // For example, IsHasPower with an enum value of 5 needs a row whose quxian is "5"
                // and whose qxlb is "0".
                if (row["quxian"].ToString() == code.ToString() && row["qxlb"].ToString() == kind)
                    return true;
            }
            return false;
        }
    }
}
