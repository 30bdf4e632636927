/*
 * Holds shared static strings, each filled once from fSf9C9e17L with its own fixed argument when
 * the class is first used. The fields are public and not readonly, so any code can reassign them
 * for the rest of the process.
 */
namespace LogicLayer
{
    public class AccountItem
    {

        /// <summary>
        /// Static initializers run in declaration order, and the arguments rise from 0 to 114.
        /// </summary>
        public static string 收款账户 = rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(0);
        public static string 收入类型 = rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(10);
        public static string 费用类型 = rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(20);

        public static string 应付款合计 = rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(30);

        public static string 应收款合计 = rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(40);

        public static string 销售收入 = rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(50);
        public static string 销售成本 = rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(60);
        public static string 商品类收入 = rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(70);
        public static string 进货类支出 = rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(80);
        public static string 进货退货差价 = rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(90);

        public static string 商品报损 = rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(102);

        public static string 扣点费用 = rvOgsZAno94uIAYO2S.vPRSCC6E8TNqP7Wa8r.fSf9C9e17L(114);
    }
}
