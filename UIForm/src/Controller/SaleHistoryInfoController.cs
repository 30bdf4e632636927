/*
 * Loads, adds and edits sale bills. The form's bill XML is split into top-level elements, the
 * first is passed on as the head and the last as the detail, and the member card number is wrapped
 * in its own XML. Add returns the new bill number through billnum. Edit writes the given bill
 * number into the head before saving. Supplementary bills take the same Add path.
 */
using System.Collections.Generic;
using System.Data;
using LogicLayer;
using Utility;

namespace UIForm.Controller
{
    /// <summary>
    /// 销售单（LogicLayer.SaleHistoryInfo）
    /// </summary>
    public static class SaleHistoryInfoController
    {
        public static DataTable LoadSaleBillData(string billnum)
        {
            SaleHistoryInfo bl = new SaleHistoryInfo();
            string msg;
            // The failure reason is dropped here, so a null result is the only sign of failure.
            return LogicResult.Table(bl, bl.LoadSaleBillData(billnum), out msg);
        }

        /// <summary>
        /// xml 为单头、付款、明细三段；单头与明细交业务层，会员卡号随会员信息
        /// </summary>
        public static bool Add(string vipcode, string facecode, string shopcodes, string xml, out string billnum, out string msg, string guid)
        {
            // The xml must hold at least one element; an empty list makes parts[0] throw.
            List<string> parts = LogicResult.SplitXml(xml);
            SaleHistoryInfo bl = new SaleHistoryInfo();
            bool ok = bl.Add(parts[0], VipXml(vipcode), parts[parts.Count - 1]);
            billnum = LogicResult.Text(bl, ok, out msg);
            return ok;
        }

        /// <summary>
        /// 补录单：与 Add 同入账
        /// </summary>
        public static bool Add4LocalShop(string vipcode, string facecode, string shopcodes, string xml, out string billnum, out string msg, string guid)
        {
            return Add(vipcode, facecode, shopcodes, xml, out billnum, out msg, guid);
        }

        public static bool Edit(string vipcode, string facecode, string shopcodes, string xml, string billnum, out string msg, string guid)
        {
            List<string> parts = LogicResult.SplitXml(xml);
            Xml2Map head = new Xml2Map();
            head.FromXml(parts[0]);
            // Overwrites Billnum in the parsed head, so the saved bill keeps the number it is
            // edited under, whatever the form put there.
            head.SetValue("Billnum", billnum);
            SaleHistoryInfo bl = new SaleHistoryInfo();
            bool ok = bl.Edit(head.ToXml(), VipXml(vipcode), parts[parts.Count - 1]);
            LogicResult.Text(bl, ok, out msg);
            return ok;
        }

        /// <summary>
        /// customInfo 为“姓名|电话|地址”
        /// </summary>
        public static bool UpdateCustomInfo(string shopcode, string billno, string customInfo, out string msg)
        {
            SaleHistoryInfo bl = new SaleHistoryInfo();
            return LogicResult.Done(bl, bl.UpdateCustomInfo(billno, customInfo), out msg);
        }

        private static string VipXml(string vipcode)
        {
            Xml2Map vip = new Xml2Map();
            vip.SetValue("VIPNO", vipcode);
            return vip.ToXml();
        }
    }
}
