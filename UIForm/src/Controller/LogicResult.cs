/*
 * Turns a business-layer object's success flag and OutParameter into what forms use: a table
 * parsed from XML, a result string or a bare flag, each with a message. OutParameter holds the
 * payload on success and the reason on failure, so the business call must have finished before
 * these helpers read it. SplitXml breaks one string of concatenated XML sections into its
 * top-level elements.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Xml;
using LogicLayer;
using Utility;

namespace UIForm.Controller
{
    /// <summary>
    /// 业务层结果（成功与否 + OutParameter）转为界面所需的形式
    /// </summary>
    internal static class LogicResult
    {
        /// <summary>
        /// 成功时 OutParameter 中的行，失败时 null（原因在 msg）
        /// </summary>
        public static DataTable Table(BussLogicBase bl, bool ok, out string msg)
        {
            if (!ok)
            {
                msg = bl.OutParameter;
                return null;
            }
            msg = "";
            // The XML parse runs only after success, so failure text is never parsed as XML.
            return XMLDataSetConverter.XMLToDataTable(bl.OutParameter);
        }

        /// <summary>
        /// 成功时 OutParameter 为结果文字，失败时为空串（原因在 msg）
        /// </summary>
        public static string Text(BussLogicBase bl, bool ok, out string msg)
        {
            msg = ok ? "" : bl.OutParameter;
            return ok ? bl.OutParameter : "";
        }

        public static bool Done(BussLogicBase bl, bool ok, out string msg)
        {
            // msg gets OutParameter even on success, so any success text reaches the caller too.
            msg = bl.OutParameter;
            return ok;
        }

        /// <summary>
        /// 几段 XML 首尾相连（中间或有分隔符）时，按顶层元素拆开
        /// </summary>
        public static List<string> SplitXml(string xml)
        {
            List<string> parts = new List<string>();
            XmlReaderSettings settings = new XmlReaderSettings { ConformanceLevel = ConformanceLevel.Fragment };
            // A null xml is read as empty input and gives an empty list.
            using (XmlReader reader = XmlReader.Create(new StringReader(xml ?? ""), settings))
            {
                reader.MoveToContent();
                while (!reader.EOF)
                {
                    // ReadOuterXml returns the whole element and moves past it, while text between
                    // elements is stepped over one node at a time; for example, "<h/>^<d/>" gives
                    // two parts.
                    if (reader.NodeType == XmlNodeType.Element)
                        parts.Add(reader.ReadOuterXml());
                    else
                        reader.Read();
                }
            }
            return parts;
        }
    }
}
