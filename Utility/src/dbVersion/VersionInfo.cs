/*
 * Two writable static version strings, both starting at "9.35".
 */
namespace dbVersion
{
    /// <summary>
    /// 本程序的软件版本和所需的数据库版本
    /// </summary>
    public static class VersionInfo
    {
        public static string DbVer = "9.35";
        public static string SoftVer = "9.35";
    }
}
