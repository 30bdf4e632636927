/*
 * Fetches an operator's discount rights from the business layer as a table, giving null and the
 * failure reason in msg when the query fails.
 */
using System.Data;
using LogicLayer;

namespace UIForm.Controller
{
    /// <summary>
    /// 员工优惠权限（LogicLayer.EmpRateRightSet）
    /// </summary>
    public static class EmpRateRightSetController
    {
        public static DataTable GetOpcodeRightV2(string opcode, out string msg)
        {
            EmpRateRightSet bl = new EmpRateRightSet();
            return LogicResult.Table(bl, bl.GetV2(opcode), out msg);
        }
    }
}
