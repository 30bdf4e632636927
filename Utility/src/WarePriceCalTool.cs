/*
 * Does the price arithmetic for weighed goods: cost shares by weight, rates on a scale of ten,
 * fees charged per gram or per piece, and sale prices from weight and gold price. Several methods
 * come in pairs, one building a total and the other recovering the unit value. Every division by
 * an input is guarded, so a zero divisor returns 0 or skips the division.
 */
using System;

namespace Utility
{
    /// <summary>
    /// 商品价格计算。折扣、损耗按十分制（10 为不打折）；费用单位 0 为按克重，其他为按件。
    /// </summary>
    public static class WarePriceCalTool
    {
        /// <summary>
        /// 计价数量：按单据类型和单位换算后参与计价的数量（换算系数）
        /// </summary>
        public static double GetCalPriceAmount(int billType, int unit, double amount)
        {
            return amount;
        }

        /// <summary>
        /// 按新克重分摊成本：byWeight 时按新旧克重比例，再加上其他成本
        /// </summary>
        public static double GetPartCostPrice(double sumCost, double oldWeight, double newWeight, double stoneCost, double partCost, double otherCost, double extraCost, bool byWeight)
        {
            double cost = sumCost;
            if (byWeight)
                cost = oldWeight == 0 ? 0 : sumCost * newWeight / oldWeight;
            return cost + stoneCost + partCost + otherCost + extraCost;
        }

        /// <summary>
        /// 折扣 = 实收 / 标价 × 10
        /// </summary>
        public static double GetRate(double salePrice, double realMoney)
        {
            if (salePrice == 0)
                return 0;
            // Example: a marked price of 1000 and 850 received give 8.5.
            return realMoney * 10 / salePrice;
        }

        /// <summary>
        /// 总费用 = 单价 × 比率 / 10，按克重时再乘克重
        /// </summary>
        public static double GetTotalSaleFee(double price, double weight, int feeUnit, double rate)
        {
            double fee = price * rate / 10;
            // Example: price 20, rate 10, weight 5 and feeUnit 0 give 20 × 5 = 100, and
            // GetSaleFee(100, 5, 0) recovers 20.
            return feeUnit == 0 ? fee * weight : fee;
        }

        /// <summary>
        /// 按件费用 = 每件费用 × 件数
        /// </summary>
        public static double GetTotalSaleFee2(double fee, double amount)
        {
            return fee * amount;
        }

        /// <summary>
        /// 由总费用反算费用单价
        /// </summary>
        public static double GetSaleFee(double totalFee, double weight, int feeUnit)
        {
            if (feeUnit != 0)
                return totalFee;
            return weight == 0 ? 0 : totalFee / weight;
        }

        /// <summary>
        /// 费用单价占其他价格的比率（十分制）
        /// </summary>
        public static double GetSaleFeeRate(double feePrice, double otherPrice)
        {
            if (otherPrice == 0)
                return 0;
            return feePrice * 10 / otherPrice;
        }

        /// <summary>
        /// 售价 = 克重 × 金价 + 费用 + 按件费用
        /// </summary>
        public static double GetWarePrice(double weight, double goldPrice, double fee, double fee2)
        {
            return weight * goldPrice + fee + fee2;
        }

        /// <summary>
        /// 由售价反算金价
        /// </summary>
        public static double GetGoldPrice(double price, double fee, double fee2, double weight)
        {
            if (weight == 0)
                return 0;
            return (price - fee - fee2) / weight;
        }

        /// <summary>
        /// 按重量计价商品的单价：(克重 × 金价 + 其他价格 × 折扣) / 件数；rateUnit 不为 0 时其他价格不打折
        /// </summary>
        public static double GetSalePriceOneByWeight(double weight, double goldPrice, double otherPrice, double rate, int amount, int rateUnit, double scale)
        {
            // Example: weight 10, gold 400, other 500, rate 9, scale 10 and amount 2 give (4000 +
            // 450) / 2 = 2225; an amount of 0 or less returns the whole total.
            double other = rateUnit == 0 && scale != 0 ? otherPrice * rate / scale : otherPrice;
            double total = weight * goldPrice + other;
            return amount > 0 ? total / amount : total;
        }
    }
}
