/*
 * Always returns no table and an empty message, whatever sale type or shop code is passed in.
 */
using System.Data;

namespace UIForm.Controller
{
    /// <summary>
    /// 批发折扣上下限：业务层与数据库中都没有这张设置表，无行可取（调用处按默认上下限处理）
    /// </summary>
    public static class PifaSaleOffSetController
    {
        public static DataTable Get(string saletype, string shopcode, out string msg)
        {
            msg = "";
            return null;
        }
    }
}
