/*
 * Serves resource strings by two routes: AppResource looks one up by name through GetString, and
 * SaleHistoryInfoRes exposes each as a numbered static read-only property. Neither class holds
 * state, so calls need no setup and can come in any order.
 */
namespace LogicLayer.Resources
{
    // Resource texts (SQL and messages) that the source does not carry: each is empty (see README).
    public static class AppResource
    {
        /// <summary>
        /// The name argument is never read. Any name, null included, yields string.Empty, so
        /// callers meet no missing-key case and no exception here.
        /// </summary>
        public static string GetString(string name)
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Each value is a getter, not a field, so it is evaluated on every read. The 45 properties run
    /// from _0018 to _0065 with _0023, _0024 and _0025 absent, so code naming those does not
    /// compile.
    /// </summary>
    public static class SaleHistoryInfoRes
    {
        public static string _0018 { get { return string.Empty; } }
        public static string _0019 { get { return string.Empty; } }
        public static string _0020 { get { return string.Empty; } }
        public static string _0021 { get { return string.Empty; } }
        public static string _0022 { get { return string.Empty; } }
        public static string _0026 { get { return string.Empty; } }
        public static string _0027 { get { return string.Empty; } }
        public static string _0028 { get { return string.Empty; } }
        public static string _0029 { get { return string.Empty; } }
        public static string _0030 { get { return string.Empty; } }
        public static string _0031 { get { return string.Empty; } }
        /// <summary>
        /// _0026 resumes the numbering after the gap that follows _0022.
        /// </summary>
        public static string _0032 { get { return string.Empty; } }
        public static string _0033 { get { return string.Empty; } }
        public static string _0034 { get { return string.Empty; } }
        public static string _0035 { get { return string.Empty; } }
        public static string _0036 { get { return string.Empty; } }
        public static string _0037 { get { return string.Empty; } }
        public static string _0038 { get { return string.Empty; } }
        public static string _0039 { get { return string.Empty; } }
        public static string _0040 { get { return string.Empty; } }
        public static string _0041 { get { return string.Empty; } }
        public static string _0042 { get { return string.Empty; } }
        public static string _0043 { get { return string.Empty; } }
        public static string _0044 { get { return string.Empty; } }
        public static string _0045 { get { return string.Empty; } }
        public static string _0046 { get { return string.Empty; } }
        public static string _0047 { get { return string.Empty; } }
        public static string _0048 { get { return string.Empty; } }
        public static string _0049 { get { return string.Empty; } }
        public static string _0050 { get { return string.Empty; } }
        public static string _0051 { get { return string.Empty; } }
        public static string _0052 { get { return string.Empty; } }
        public static string _0053 { get { return string.Empty; } }
        public static string _0054 { get { return string.Empty; } }
        public static string _0055 { get { return string.Empty; } }
        public static string _0056 { get { return string.Empty; } }
        public static string _0057 { get { return string.Empty; } }
        public static string _0058 { get { return string.Empty; } }
        public static string _0059 { get { return string.Empty; } }
        public static string _0060 { get { return string.Empty; } }
        public static string _0061 { get { return string.Empty; } }
        public static string _0062 { get { return string.Empty; } }
        public static string _0063 { get { return string.Empty; } }
        public static string _0064 { get { return string.Empty; } }
        /// <summary>
        /// This is the highest number in the set. A new text has to be added here as a property,
        /// since this class offers no lookup by name.
        /// </summary>
        public static string _0065 { get { return string.Empty; } }
    }
}
