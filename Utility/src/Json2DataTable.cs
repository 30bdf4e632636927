using System.Data;
using Newtonsoft.Json;

namespace Utility
{
    /// <summary>
    /// JSON 文本（行对象数组）转为 DataTable（Database.SqlDB.ExecQuerySql 的 JSON 结果由此解析）
    /// </summary>
    public static class Json2DataTable
    {
        public static DataTable JsonToDataTableWithJsonNet(string json)
        {
            DataTable dt = JsonConvert.DeserializeObject<DataTable>(json);
            return dt ?? new DataTable();
        }
    }
}
