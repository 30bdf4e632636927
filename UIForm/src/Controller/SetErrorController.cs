/*
 * Runs machine authorization queries and returns a table, or null on failure. The ref err argument
 * is passed on as out, so the caller's value is always overwritten, with an empty string on
 * success.
 */
using System.Data;
using LogicLayer;

namespace UIForm.Controller
{
    /// <summary>
    /// 机器授权查询（LogicLayer.SetError）：查询出错时 err 为出错原因，否则为空串
    /// </summary>
    public static class SetErrorController
    {
        public static DataTable CheckMachineIsMatch(string machinecode, ref string err)
        {
            SetError bl = new SetError();
            return LogicResult.Table(bl, bl.CheckMachineIsMatch(machinecode), out err);
        }

        public static DataTable Amost(string reginfo, ref string err)
        {
            SetError bl = new SetError();
            return LogicResult.Table(bl, bl.amost(reginfo), out err);
        }
    }
}
