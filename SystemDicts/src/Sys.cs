namespace SystemDicts
{
    /// <summary>
    /// 重要的系统枚举数据类型定义
    /// </summary>
    public enum HideSaleType
    {
        /// <summary>
        /// 不显示当天数据
        /// </summary>
        HideNotToday = 1,
        /// <summary>
        /// 不显示全部数据
        /// </summary>
        HideAllTime = 2,
        /// <summary>
        /// 不显示前月数据
        /// </summary>
        HideNotPreMonth = 3
    }
    /// <summary>
    /// 显示前月或全部数据
    /// </summary>
    public enum ShowSaleType
    {
        /// <summary>
        /// Values 1 and 2 overlap HideSaleType numbers but mean different things; do not cast
        /// between the two enums.
        /// </summary>
        ShowAll = 1,
        ShowPreMonth = 2
    }
    /// <summary>
    /// 用户身份角色
    /// </summary>
    public enum UserRoleType
    {
        /// <summary>
        /// Admin is 1; later roles count up implicitly (Saler 2 through Other 10), so inserting a
        /// member renumbers every role after it.
        /// </summary>
        Admin = 1,
        Saler, Cashier, Manager,
        DCenter, FDepartment, Hr, ServiceDep,
        Statistician, Other,
    }

    /// <summary>
    /// 角色及用户权限类型
    /// </summary>
    public enum RightModeType
    {
        /// <summary>
        /// 按角色定义菜单权限
        /// </summary>
        AsRole = 0,
        /// <summary>
        /// 按用户设定菜单权限
        /// </summary>
        AsUser = 1,
        /// <summary>
        /// 按用户列办合并菜单权限
        /// </summary>
        AsUnion = 2,
        /// <summary>
        /// 按用户列办交集菜单权限
        /// </summary>
        AsInter = 3
    }
 
}
