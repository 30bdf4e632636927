namespace Utility
{
    /// <summary>
    /// SQL 语句表。语句内容不在源码中，这里为空串。
    /// </summary>
    public static class SqlSentence
    {
        public static readonly string Wares_InStock = string.Empty;
    }
}
