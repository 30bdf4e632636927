/*
 * Only writes an info log entry about automatic backup; no backup is started here.
 */
using Utility;

namespace UIForm.Controller
{
    public static class SystemConfigInfoController
    {
        /// <summary>
        /// 程序异常退出前记下自动备份通知
        /// </summary>
        public static void NotifyAutoBackup()
        {
            Log.Info("自动备份", "程序异常退出，需要自动备份");
        }
    }
}
