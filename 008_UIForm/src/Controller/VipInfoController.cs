using System.Data;
using LogicLayer;

namespace UIForm.Controller
{
    /// <summary>
    /// 会员资料（LogicLayer.VipInfo）
    /// </summary>
    public static class VipInfoController
    {
        public static DataTable GetVipInfo(string queryType, string value, out string msg)
        {
            VipInfo bl = new VipInfo();
            return LogicResult.Table(bl, bl.Get(queryType, value), out msg);
        }
    }
}
