namespace Definition
{
    /// <summary>
    /// 界面通知消息
    /// </summary>
    public static class UiDefiniens
    {
        public const string UI_Agent = "UI_Agent";
    }

    /// <summary>
    /// 单位版本
    /// </summary>
    public static class UnitEdition
    {
        public const string SERVICE = "SERVICE";
    }
}
