/*
 * Generates bill numbers and codes for the local shop code from SystemConfig, returning the
 * generated text, or an empty string with a message. Bill numbers pass on the business layer's
 * failure text, while the two code generators set fixed messages instead.
 */
using LogicLayer;
using SystemConfignamespace;
using SystemDicts;

namespace UIForm.Controller
{
    /// <summary>
    /// 单号与编码生成（LogicLayer.SysBillMaker / SysCodeMaker），按本店店号
    /// </summary>
    public static class SysBillMakerController
    {
        public static string MakeBillnum(BillType billType, string billdate, out string msg)
        {
            SysBillMaker bl = new SysBillMaker();
            // The BillType value is passed as its integer.
            return LogicResult.Text(bl, bl.MakeBillnum((int)billType, billdate, SystemConfig.shopcode), out msg);
        }

        public static string AutoMakeOldCode(out string msg)
        {
            SysCodeMaker bl = new SysCodeMaker();
            bool ok = bl.AutoMakeOldCode(SystemConfig.shopcode, 1);
            msg = ok ? "" : "生成旧料编码失败";
            return ok ? bl.OutParameter : "";
        }

        public static string AutoMakeOldHxCode(out string msg)
        {
            SysCodeMaker bl = new SysCodeMaker();
            bool ok = bl.AutoMakeOldHxCode(SystemConfig.shopcode, 1);
            msg = ok ? "" : "生成旧料核销编码失败";
            return ok ? bl.OutParameter : "";
        }
    }
}
