/*
 * Keeps a key-to-value table whose keys remember the order they were first set in, and converts it
 * to and from XML with one child element per key under a body root. ToXml walks the ordered keys
 * and writes each value as text. FromXml empties the table and refills it through SetValue, so
 * every value it reads back is a string.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

namespace Utility
{
    /// <summary>
    /// 键值表与 XML 互转：&lt;body&gt;&lt;键&gt;值&lt;/键&gt;...&lt;/body&gt;
    /// </summary>
    public class Xml2Map
    {
        private readonly Dictionary<string, object> map = new Dictionary<string, object>();
        /// <summary>
        /// Holds each key of map once, in first-set order; SetValue adds to both and FromXml clears
        /// both, so the two hold the same keys.
        /// </summary>
        private readonly List<string> keys = new List<string>();

        public void SetValue(string key, object value)
        {
            if (key == null)
                return;
            // Setting an existing key again replaces its value but keeps its first position.
            if (!map.ContainsKey(key))
                keys.Add(key);
            map[key] = value;
        }

        /// <summary>
        /// 未设置的键返回 null
        /// </summary>
        public object GetValue(string key)
        {
            object value;
            if (key != null && map.TryGetValue(key, out value))
                return value;
            return null;
        }

        public bool IsSet(string key)
        {
            return key != null && map.ContainsKey(key);
        }

        public string ToXml()
        {
            StringBuilder sb = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.OmitXmlDeclaration = true;
            using (XmlWriter w = XmlWriter.Create(sb, settings))
            {
                w.WriteStartElement("body");
                foreach (string key in keys)
                {
                    // An empty key is written as "_", so it reads back as "_"; other invalid name
                    // characters are escaped, e.g. "1a" becomes "_x0031_a".
                    w.WriteStartElement(XmlConvert.EncodeLocalName(key.Length == 0 ? "_" : key));
                    object value = map[key];
                    // Null becomes an empty element and reads back as ""; Convert.ToString uses
                    // the current culture, so 1.5 may be written as "1,5".
                    w.WriteString(value == null ? "" : Convert.ToString(value));
                    w.WriteEndElement();
                }
                w.WriteEndElement();
            }
            return sb.ToString();
        }

        /// <summary>
        /// 读入根节点下的各子节点；XML 不合法时抛出异常
        /// </summary>
        public void FromXml(string xml)
        {
            map.Clear();
            keys.Clear();
            if (string.IsNullOrEmpty(xml))
                return;
            XmlDocument doc = new XmlDocument();
            // Malformed XML throws here after the table has already been emptied.
            doc.LoadXml(xml);
            foreach (XmlNode node in doc.DocumentElement.ChildNodes)
            {
                if (node.NodeType != XmlNodeType.Element)
                    continue;
                // The root's name is not checked; InnerText joins the text of nested elements, and
                // a repeated element name keeps the last value at its first position.
                SetValue(XmlConvert.DecodeName(node.LocalName), node.InnerText);
            }
        }
    }
}
