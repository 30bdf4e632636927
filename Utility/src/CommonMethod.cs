/*
 * Starts an external program with the application's base directory as its working directory. It
 * returns 0, the program's exit code, or -1 after logging a start failure.
 */
using System;
using System.Diagnostics;

namespace Utility
{
    public static class CommonMethod
    {
        /// <summary>
        /// 启动程序。bNoWait 为 true 时启动后立即返回 0；bWait 为 true 时等待退出并返回退出码。
        /// 启动失败返回 -1。
        /// </summary>
        public static int StartProcess(string fileName, string arguments, bool bNoWait, bool bWait, bool bHideWindow)
        {
            try
            {
                ProcessStartInfo psi = new ProcessStartInfo(fileName, arguments ?? "");
                // With UseShellExecute false, CreateNoWindow takes effect, and fileName must be an
                // executable rather than a document.
                psi.UseShellExecute = false;
                psi.CreateNoWindow = bHideWindow;
                psi.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
                using (Process p = Process.Start(psi))
                {
                    // The method waits only when bNoWait is false and bWait is true. Every other
                    // pair of flags returns 0 as soon as the program starts.
                    if (bNoWait || !bWait || p == null)
                        return 0;
                    p.WaitForExit();
                    return p.ExitCode;
                }
            }
            catch (Exception ex)
            {
                Log.Error("StartProcess", fileName + " " + ex.Message);
                return -1;
            }
        }
    }
}
