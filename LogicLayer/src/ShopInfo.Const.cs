/*
 * Declares the private string constants ShopInfo uses: a cd group of nine, and a cn group of ten
 * that repeats the same shop fields and adds cnOperCode.
 */
namespace LogicLayer
{
    // SQL texts and names of ShopInfo that the source does not carry: each is empty (see README).
    public partial class ShopInfo
    {
        /// <summary>
        /// Being const, these can appear in switch case labels and attribute arguments, and are
        /// folded into each use at compile time.
        /// </summary>
        private const string cdShopAddress = "";
        private const string cdShopCode = "";
        private const string cdShopEmail = "";
        private const string cdShopFax = "";
        private const string cdShopLeader = "";
        private const string cdShopLinkMan = "";
        private const string cdShopLinkTel = "";
        private const string cdShopName = "";
        private const string cdShopTelephone = "";
        private const string cnOperCode = "";
        private const string cnShopAddress = "";
        private const string cnShopCode = "";
        private const string cnShopEmail = "";
        private const string cnShopFax = "";
        private const string cnShopLeader = "";
        private const string cnShopLinkMan = "";
        private const string cnShopLinkTel = "";
        private const string cnShopName = "";
        private const string cnShopTelephone = "";
    }
}
