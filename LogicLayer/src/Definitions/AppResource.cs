/*
 * GetString ignores the name and returns an empty string for any name, including null.
 */
namespace AllocationMargin
{
    /// <summary>
    /// 提示文本资源（内容未随源码提供，取不到文本时为空串）
    /// </summary>
    public static class AppResource
    {
        public static class StringManager
        {
            public static string GetString(string name)
            {
                return string.Empty;
            }
        }
    }
}
