/*
 * Queues a file download by parsing a query-style parameter string and recording it with
 * DownFileCmd.WriteFileInfo. Success and the message are returned through LogicResult.Done.
 */
using System.Collections.Generic;
using LogicLayer;

namespace UIForm.Controller
{
    /// <summary>
    /// 下发命令：文件下发排队（LogicLayer.DownFileCmd）
    /// </summary>
    public static class CmdController
    {
        public enum PackageTypeDefine
        {
            OTHERCMD_IMGTOCLIENT = 1,
        }

        /// <summary>
        /// param 为“imgtype=..&amp;warecode=..&amp;file=..”；按包类型记入文件下发表，由服务下发到门店
        /// </summary>
        public static bool SendFileCmd(PackageTypeDefine packageType, string param, string shopcode, int sendMode, out string msg)
        {
            // The defaults let a missing warecode or file pass as an empty string.
            Dictionary<string, string> values = new Dictionary<string, string> { { "warecode", "" }, { "file", "" } };
            foreach (string pair in param.Split('&'))
            {
                // Splitting happens at the first '=', so "file=a=b" gives "a=b". A pair with no
                // key or no '=' is skipped, and a repeated key keeps its last value.
                int eq = pair.IndexOf('=');
                if (eq > 0)
                    values[pair.Substring(0, eq)] = pair.Substring(eq + 1);
            }
            DownFileCmd bl = new DownFileCmd();
            return LogicResult.Done(bl, bl.WriteFileInfo((int)packageType, values["warecode"], values["file"]), out msg);
        }
    }
}
