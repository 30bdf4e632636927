/*
 * Process-wide mutable fields holding the signed-in operator; PopedomUtil.Check treats an empty
 * UserCode as nobody signed in.
 */
using System;

namespace Utility
{
    /// <summary>
    /// 当前登录用户
    /// </summary>
    public static class LoginUser
    {
        public static string UserCode = "";
        public static string UserName = "";
        public static string CounterCode = "";
        public static string ShopCode = "";
        public static int RoleId;
        public static int RightMode;
        public static bool HelpTip;
    }
}
