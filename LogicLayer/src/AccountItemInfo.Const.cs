/*
 * Gives AccountItemInfo its private string constants: every part of the partial class can use them
 * and no other type can. As compile-time constants they are copied into each place that uses them.
 * Nothing reads them at run time, so a change takes effect only after recompiling. They can also
 * serve as case labels and attribute arguments.
 */
namespace LogicLayer
{
    // SQL texts and names of AccountItemInfo that the source does not carry: each is empty (see README).
    public partial class AccountItemInfo
    {
        private const string AddDataV2_1 = "";
        private const string AddData_1 = "";
        private const string AddData_2 = "";
        private const string BANKNUMBER = "";
        private const string COUNTRY = "";
        private const string CUSTOMCODE = "";
        private const string CUSTOMNAME = "";
        private const string DELETECBDATAVIEW = "";
        private const string Delete_1 = "";
        private const string EXCHANGERATE = "";
        private const string ExistCode_1 = "";
        private const string FOREIGNDESC = "";
        private const string GRADE = "";
        private const string GetInfo_1 = "";
        private const string GetInfo_2 = "";
        private const string GetItemsByType_1 = "";
        private const string GetJcItems_1 = "";
        private const string GetMoneyInfo_1 = "";
        private const string GetPayAccount2_1 = "";
        private const string GetPayAccount_1 = "";
        private const string Get_1 = "";
        private const string INFOFAULT = "";
        /// <summary>
        /// IN_ONLINE, OUT_ONLINE and OTHER_ONLINE each hold their own name as value. The matching
        /// _TYPES constants are separate values that are not built from them.
        /// </summary>
        private const string IN_ONLINE = "IN_ONLINE";
        private const string IN_ONLINE_TYPES = "";
        private const string IN_OUT_TYPES = "";
        private const string ISCOMPANY = "";
        private const string ISFOREIGN = "";
        private const string ISSHOW = "";
        private const string ITEMCODE = "";
        private const string ITEMCODECOLUMN = "";
        private const string ITEMNAME = "";
        private const string ITEMTYPE = "";
        private const string KEYITEMCODE = "";
        private const string NEWCUSTOMCODE = "";
        private const string NEWPRICE = "";
        private const string NEWPRICEDESC = "";
        private const string NEWPRICERATE = "";
        private const string NEWPRICERET = "";
        private const string OTHER_ONLINE = "OTHER_ONLINE";
        private const string OTHER_ONLINE_TYPES = "";
        private const string OUT_ONLINE = "OUT_ONLINE";
        private const string OUT_ONLINE_TYPES = "";
        private const string PARENTCODE = "";
        private const string PERIODBEGIN = "";
        private const string PERIODBEGINFORFN = "";
        private const string PERIODRATE = "";
        private const string PERIODRET = "";
        private const string REFRESHPAGE = "";
        private const string REMARK = "";
        private const string SHORTCODE = "";
        private const string SaveDisplayIndex_1 = "";
        private const string Update_1 = "";
        /// <summary>
        /// Names follow ordinal order, which ranks lowercase after uppercase and '_' after letters,
        /// so isCASH and isCUSTOM come after Update_1 and AddDataV2_1 comes before AddData_1.
        /// </summary>
        private const string isCASH = "";
        private const string isCUSTOM = "";
    }
}
