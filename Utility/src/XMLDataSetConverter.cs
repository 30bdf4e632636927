/*
 * Converts DataSets and DataTables to and from XML text through in-memory readers and writers, and
 * infers a schema on read when the text carries none.
 */
using System.Data;
using System.IO;

namespace Utility
{
    /// <summary>
    /// DataSet/DataTable 与 XML 文本互转（Database.SqlDB.ExecQuerySql 的 XML 结果由此解析）
    /// </summary>
    public static class XMLDataSetConverter
    {
        /// <summary>
        /// XML 文本（带或不带架构）转为 DataTable，取第一个表；没有表时返回空表
        /// </summary>
        public static DataTable XMLToDataTable(string xml)
        {
            DataSet ds = XMLToDataSet(xml);
            if (ds.Tables.Count == 0)
                return new DataTable();
            // The returned table still belongs to the DataSet built from the text.
            return ds.Tables[0];
        }

        public static DataSet XMLToDataSet(string xml)
        {
            DataSet ds = new DataSet();
            using (StringReader sr = new StringReader(xml))
                ds.ReadXml(sr, XmlReadMode.Auto);
            return ds;
        }

        public static string DataSetToXML(DataSet ds, bool bWithSchema)
        {
            using (StringWriter sw = new StringWriter())
            {
                ds.WriteXml(sw, bWithSchema ? XmlWriteMode.WriteSchema : XmlWriteMode.IgnoreSchema);
                return sw.ToString();
            }
        }

        public static string DataTableToXML(DataTable dt, bool bWithSchema)
        {
            DataSet ds = dt.DataSet;
            if (ds == null)
            {
                ds = new DataSet("NewDataSet");
                // A standalone table is put into a new set named NewDataSet, which is also the
                // root element name. The table stays in that set after the call, so it cannot be
                // added to another DataSet until it is removed first.
                ds.Tables.Add(dt);
            }
            return DataSetToXML(ds, bWithSchema);
        }
    }
}
