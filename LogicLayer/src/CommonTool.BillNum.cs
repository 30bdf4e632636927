/*
 * Holds refresh message names, a table check that answers true for any tableName including null,
 * and a bill number taken from the millisecond clock.
 */
using System;

namespace LogicLayer
{
    public partial class CommonTool
    {
        /// <summary>
        /// 门店资料变动后通知界面刷新的消息
        /// </summary>
        public const string UiToSetCXOldPage = "UiToSetCXOldPage";
        public const string UiToSetCXShopMain = "UiToSetCXShopMain";
        public const string UiToSetCXBillMain = "UiToSetCXBillMain";

        /// <summary>
        /// 本单位是否维护该项基础资料
        /// </summary>
        public static bool UnitMarkFlag(string tableName)
        {
            return true;
        }

        /// <summary>
        /// 取一个新的单据号
        /// </summary>
        public static string GetBillNum()
        {
            // 17 digits of local time; calls within the same millisecond get equal numbers.
            return DateTime.Now.ToString("yyyyMMddHHmmssfff");
        }
    }
}
