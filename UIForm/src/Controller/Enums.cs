/*
 * Two enums with explicit integer codes: special permissions, and goods bill types.
 */
using System.Windows.Forms;

namespace UIForm.Controller
{
    public enum Enum_SpecialPower
    {
        ShowCost = 1, //显示成本
        ShowMaoli = 2, //显示毛利
        ForbiddenUpdateSaleTime = 3, //销售补单档控制
        BuRuSaleBill = 4, //销售补录控制
        PifaRate = 5,
    }

    public enum Enum_cGoodsBillType
    {
        /// <summary>
        /// Each value is fixed from 1 to 7, so reordering members keeps stored codes unchanged.
        /// </summary>
        入库 = 1,//1
        调入 = 2,//2
        零退 = 3,//3
        调出 = 4,//4
        零售赠送 = 5,//5
        退厂 = 6,//6
        报损 = 7,//7
    }
}
