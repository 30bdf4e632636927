namespace UIForm.报表
{
    /// <summary>
    /// 报表组件注册
    /// </summary>
    public static class ReportRegister
    {
        /// <summary>
        /// 注册 Grid++Report 报表组件。本机所用的报表组件无需注册，此处无事可做。
        /// </summary>
        public static void RegisterGridppReport()
        {
        }
    }
}
