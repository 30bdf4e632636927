/*
 * Turns a DataGridView's data into dataset XML by copying it into a DataTable of string columns,
 * and edits the DataTable rows that match a filter expression.
 */
using System.Data;
using System.IO;
using System.Windows.Forms;

namespace Utility
{
    /// <summary>
    /// 表格数据转 XML
    /// </summary>
    public static class DataGridViewToXml
    {
        /// <summary>
        /// 表格各行（不含新增行）按列名输出为 &lt;NewDataSet&gt;&lt;Table&gt;&lt;列名&gt;值&lt;/列名&gt;...&lt;/Table&gt;&lt;/NewDataSet&gt;
        /// </summary>
        public static string GetDgvToXml(DataGridView dgv)
        {
            DataSet ds = new DataSet("NewDataSet");
            DataTable dt = ds.Tables.Add("Table");
            foreach (DataGridViewColumn col in dgv.Columns)
            {
                // Every grid column, hidden ones included, becomes a string column named after the
                // column's Name, and those names become the XML element names.
                dt.Columns.Add(col.Name, typeof(string));
            }
            foreach (DataGridViewRow row in dgv.Rows)
            {
                if (row.IsNewRow)
                    continue;
                DataRow dr = dt.NewRow();
                foreach (DataGridViewColumn col in dgv.Columns)
                {
                    // Concatenating with an empty string turns null cells into empty strings
                    // rather than DBNull, so each cell is written as an element, even when it is
                    // empty.
                    dr[col.Name] = row.Cells[col.Index].Value + "";
                }
                dt.Rows.Add(dr);
            }
            using (StringWriter sw = new StringWriter())
            {
                // IgnoreSchema writes the data only, so a reader of the XML gets every value back
                // as text.
                ds.WriteXml(sw, XmlWriteMode.IgnoreSchema);
                return sw.ToString();
            }
        }

        /// <summary>
        /// 把符合条件的行的某列改为指定值
        /// </summary>
        public static void ModifyByValue(DataTable dt, string filter, string columnName, string value)
        {
            // The filter uses DataTable.Select expression syntax. An empty filter selects every
            // row, and an invalid expression throws.
            foreach (DataRow row in dt.Select(filter))
            {
                row[columnName] = value;
            }
        }
    }
}
