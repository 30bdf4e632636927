/*
 * Reads the logged-in user's last saved value for a feature id.
 */
using System.Data;
using LogicLayer;
using Utility;

namespace UIForm.Controller
{
    /// <summary>
    /// 当前用户各功能上次的选择（LogicLayer.UserOpStatusInfo）
    /// </summary>
    public static class UserOpStatusController
    {
        /// <summary>
        /// 当前用户该项上次的值，没有时为空串
        /// </summary>
        public static string Get(int projectid)
        {
            UserOpStatusInfo bl = new UserOpStatusInfo();
            string msg;
            DataTable dt = LogicResult.Table(bl, bl.Get(LoginUser.UserCode, projectid), out msg);
            // The result is empty when the query fails, returns no rows or has no lastvalue
            // column; otherwise it is the first row's value.
            return dt != null && dt.Rows.Count > 0 && dt.Columns.Contains("lastvalue") ? dt.Rows[0]["lastvalue"].ToString() : "";
        }
    }
}
