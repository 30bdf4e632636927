/*
 * Declares several enums whose members take int values 0, 1, 2 and so on in declaration order, the
 * Vip_Query_Type field names, and fixed fallbacks. GetStatusCondition returns an empty string
 * whatever the status and flag, both LogicSettings switches return false, the Global flags start
 * as false, and FlagChecker does nothing.
 */
namespace LogicLayer
{
    /// <summary>
    /// 业务类型
    /// </summary>
    public enum EBusinessType
    {
        /// <summary>
        /// 采购 is 0 and 取货 is 9. Inserting or reordering members changes the number of every later
        /// member, which breaks any value already stored as a number.
        /// </summary>
        采购,
        采购退货,
        采购入库,
        首饰零售,
        首饰零售退货,
        调拨,
        调出,
        商品盘点及调整,
        订单,
        取货
    }

    /// <summary>
    /// 商品状态
    /// </summary>
    public enum EWareStatus
    {
        入库,
        出库
    }

    /// <summary>
    /// 图片命名方式
    /// </summary>
    public enum EImageformat
    {
        以商品编号命名,
        以证书编号命名
    }

    /// <summary>
    /// 往来款状态
    /// </summary>
    public enum AccountFactortStatus
    {
        Lending,
        Repayments
    }

    /// <summary>
    /// 操作员类型
    /// </summary>
    public enum POSOpCodeType
    {
        CASHIER_LS,
        BACKSTAGE
    }

    /// <summary>
    /// 会员查询字段
    /// </summary>
    public static class Vip_Query_Type
    {
        /// <summary>
        /// TM holds vipCardid, text unrelated to the member name, so look values up by their text
        /// and not by member name.
        /// </summary>
        public const string TM = "vipCardid";
        public const string NAME = "vipname";
        public const string PYM = "pym";
        public const string CARDYTPE = "cardtype";
    }

    public static class PosEnum
    {
        /// <summary>
        /// 单据标记状态
        /// </summary>
        public enum BillTagStatus
        {
            ReceiveGoods
        }
    }

    public static class PosEnumAdapter
    {
        /// <summary>
        /// 单据状态的查询条件（条件文本未随源码提供）
        /// </summary>
        public static string GetStatusCondition(PosEnum.BillTagStatus status, bool bInclude)
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// 业务开关，未配置时关闭
    /// </summary>
    public static class LogicSettings
    {
        public static bool AutoVerifyWare()
        {
            return false;
        }

        public static bool AllowImportNoExistWare()
        {
            return false;
        }
    }

    public static class Global
    {
        public static bool IntegralOn;
        public static bool IsIntegratedConsumption;
    }

    public static class RemotingChecker
    {
        public static void FlagChecker()
        {
        }
    }
}
