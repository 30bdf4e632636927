/*
 * Gives OpLogInfo its private compile-time string constants, which every part of the partial class
 * can use and which are inlined wherever they are used.
 */
namespace LogicLayer
{
    // SQL texts and names of OpLogInfo that the source does not carry: each is empty (see README).
    public partial class OpLogInfo
    {
        /// <summary>
        /// Column entries come before SQL entries because g_strCol sorts before g_strSql. Within
        /// each group, the numeric suffixes sort as text, so g_strCol_22084 follows g_strCol_2119
        /// and g_strSql_9 comes last.
        /// </summary>
        private const string g_strCol_1000 = "";
        private const string g_strCol_2108_1 = "";
        private const string g_strCol_2108_2 = "";
        private const string g_strCol_2111_1 = "";
        private const string g_strCol_2119 = "";
        private const string g_strCol_22084 = "";
        private const string g_strSql_2106_1 = "";
        private const string g_strSql_2109 = "";
        private const string g_strSql_2110 = "";
        private const string g_strSql_2111 = "";
        private const string g_strSql_2112 = "";
        private const string g_strSql_2113 = "";
        private const string g_strSql_2114 = "";
        private const string g_strSql_2115 = "";
        private const string g_strSql_2116 = "";
        private const string g_strSql_2117 = "";
        private const string g_strSql_2118 = "";
        private const string g_strSql_2120 = "";
        private const string g_strSql_2121 = "";
        private const string g_strSql_9 = "";
    }
}
