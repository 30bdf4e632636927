namespace Utility
{
    /// <summary>
    /// 操作前的权限检查
    /// </summary>
    public static class PopedomUtil
    {
        /// <summary>
        /// 须有已登录的操作员
        /// </summary>
        public static bool Check()
        {
            return !string.IsNullOrEmpty(LoginUser.UserCode);
        }
    }
}
