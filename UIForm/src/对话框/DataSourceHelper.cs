/*
 * Groups a DataTable with two column names, one for values and one for display text, as plain
 * settable properties with no logic of their own.
 */
using System.Data;

namespace UIForm.对话框
{
    /// <summary>
    /// 一个下拉选择表：数据、值列、显示列
    /// </summary>
    public class DataSourceHelper
    {
        public DataTable SourceTable { get; set; }
        public string ValueMember { get; set; }
        public string DisplayMember { get; set; }
    }
}
