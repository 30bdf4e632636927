/*
 * Handles ware-in bills: reading head and detail tables, checking whether ware codes, wares or
 * bill numbers already exist, saving a new bill, and reversing one. Each call makes its own
 * business-layer objects, so no state carries over between calls. Reversal chains two objects,
 * feeding the reversible detail read by one into the other.
 */
using System.Data;
using LogicLayer;

namespace UIForm.Controller
{
    /// <summary>
    /// 商品入库（LogicLayer.WareInInfo）
    /// </summary>
    public static class WareInInfoController
    {
        public static DataTable GetWareInSumBill(string billnum, out string msg)
        {
            WareInInfo bl = new WareInInfo();
            return LogicResult.Table(bl, bl.GetWareInSumBill(billnum), out msg);
        }

        public static DataTable GetWareInDetailBillData(string billnum, out string msg)
        {
            WareInInfo bl = new WareInInfo();
            return LogicResult.Table(bl, bl.GetWareInDetailBillData(billnum), out msg);
        }

        /// <summary>
        /// xml 为“单头^明细”，单头与明细交业务层入库；成功时 billnum 为入库单号
        /// </summary>
        public static bool AddWare(bool isEdit, string countercode, string xml, out string billnum, out string msg, string seqid, bool manualBillnum)
        {
            // Splits at the first caret, so "H^D^X" gives the head "H" and the detail "D^X"; with
            // no caret, sep is -1 and Substring throws.
            int sep = xml.IndexOf('^');
            WareInInfo bl = new WareInInfo();
            bool ok = bl.Add(xml.Substring(0, sep), xml.Substring(sep + 1));
            billnum = LogicResult.Text(bl, ok, out msg);
            return ok;
        }

        public static DataTable IsExistWarecode(string warecode, out string status)
        {
            WareInInfo bl = new WareInInfo();
            return LogicResult.Table(bl, bl.IsExistWarecode(warecode), out status);
        }

        public static bool IsAlreadyExistWare(string xml, out string msg)
        {
            WareInInfo bl = new WareInInfo();
            return LogicResult.Done(bl, bl.IsAlreadyExistWare(xml), out msg);
        }

        /// <summary>
        /// 该入库单号已有单据
        /// </summary>
        public static bool IsExistBillnum(string billnum)
        {
            WareInInfo bl = new WareInInfo();
            string msg;
            DataTable dt = LogicResult.Table(bl, bl.IsExistBillnum(billnum), out msg);
            // A failed query also gives false, so it cannot be told apart from a bill number that
            // is not yet used.
            return dt != null && dt.Rows.Count > 0;
        }

        /// <summary>
        /// 冲销入库单：取该单可冲的明细（WareInBillInfo.GetRedableDetail）后生成红冲单（WareInRed.Red）
        /// </summary>
        public static bool RedBill(string billnum, out string msg)
        {
            WareInBillInfo wb = new WareInBillInfo();
            // If no reversible detail can be read, its reason is returned and no reversal is
            // attempted.
            if (!wb.GetRedableDetail(billnum))
            {
                msg = wb.OutParameter;
                return false;
            }
            WareInRed bl = new WareInRed();
            // The detail XML from the first step, the logged-in user and the local shop code all
            // go into the reversal.
            return LogicResult.Done(bl, bl.Red(billnum, wb.OutParameter, Utility.LoginUser.UserCode, SystemConfignamespace.SystemConfig.shopcode), out msg);
        }
    }
}
