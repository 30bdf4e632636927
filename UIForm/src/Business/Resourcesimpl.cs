/*
 * Supplies interface text by number; GetString returns an empty string for every id.
 */
namespace Business
{
    /// <summary>
    /// 界面文字表（按编号取文字）。文字内容不在代码中，不解码：取值为空串。
    /// </summary>
    public static class Resourcesimpl
    {
        public static string GetString(int id)
        {
            return string.Empty;
        }
    }
}
