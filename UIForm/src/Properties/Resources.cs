/*
 * Reads the embedded label-designer template out of the assembly manifest each time the property
 * is read.
 */
using System.IO;
using System.Reflection;

namespace UIForm.Properties
{
    /// <summary>
    /// 程序集内嵌资源
    /// </summary>
    internal class Resources
    {
        /// <summary>
        /// 标签设计器的默认（空白）报表模板
        /// </summary>
        internal static byte[] 标签设计报表模版文件
        {
            get
            {
                // Each read opens the manifest stream again and returns a new array, so callers
                // can change their copy. If the resource name is not found, the stream is null and
                // the CopyTo call throws.
                using (Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream("UIForm.Resources.标签设计报表模版文件.grf"))
                using (MemoryStream ms = new MemoryStream())
                {
                    s.CopyTo(ms);
                    return ms.ToArray();
                }
            }
        }
    }
}
