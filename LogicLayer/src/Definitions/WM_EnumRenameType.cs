/*
 * Four rename modes take int values 0 to 3 in declaration order.
 */
namespace ApServer_AW_v2
{
    /// <summary>
    /// 商品别名的改名方式
    /// </summary>
    public enum WM_EnumRenameType
    {
        name,
        code,
        pinyin,
        barcode
    }
}
