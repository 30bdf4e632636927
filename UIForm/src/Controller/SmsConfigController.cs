/*
 * Reads the SMS platform settings as a table; the caller's msg is overwritten, empty on success
 * and holding the reason on failure.
 */
using System.Data;
using LogicLayer;

namespace UIForm.Controller
{
    /// <summary>
    /// 短信平台配置（LogicLayer.SmsPlatformConfig）
    /// </summary>
    public static class SmsConfigController
    {
        public static DataTable GetSmsConfig(ref string msg)
        {
            SmsPlatformConfig bl = new SmsPlatformConfig();
            return LogicResult.Table(bl, bl.GetSmsConfig(), out msg);
        }
    }
}
