/*
 * Queries member records by a field name and a value, returning a table, or null with the reason
 * in msg.
 */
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
            // Any queryType other than the one mapped below is passed through unchanged.
            VipInfo bl = new VipInfo();
            // 销售单按会员编号（即会员卡号）查；业务层只认 Vip_Query_Type 的字段名，其他名称不加条件
            return LogicResult.Table(bl, bl.Get(queryType == "by_c_mediator_code" ? Vip_Query_Type.TM : queryType, value), out msg);
        }
    }
}
