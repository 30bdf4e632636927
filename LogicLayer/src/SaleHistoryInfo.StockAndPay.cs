/*
 * Turns one sale bill into accounting rows added to a SqlDB. SaleAdd_Stock walks saleDetailTable
 * and gets the shop's discount type from CheckDisType and each line's rates from GetDiscountInfo.
 * It sums money and quantity totals, splits them across up to three people named in billHead, and
 * adds summary inserts into ds_goods_his_total. UpdateShopPayMode writes one deduction row per
 * non-zero payment in payModeTable, then calls crdit_cardOneUse to add a single Account_base row
 * for the deduction fee. The fields billNumber, billShopCode, saleDate and replaceOldRows are
 * shared by these writers, and statements are added to Sqldb in the order the calls make them.
 */
using System;
using System.Linq;
using System.Data.SqlServerCe;
using Utility;
using Database;
using System.Data;

namespace LogicLayer
{
    public partial class SaleHistoryInfo : BussLogicBase
    {
        /// <summary>
        /// 更新销售汇总表
        /// </summary>
        /// <param name="Sqldb"></param>
        private void SaleAdd_Stock(ref SqlDB Sqldb)
        {
            // The three people recorded on the bill head. SaleEmp1 always gets a summary row,
            // SaleEmp2 gets one only when non-empty, and SaleEmp3 only when SaleEmp2 is also
            // non-empty. Prefixing with an empty string turns a null value into an empty string.
            string empno = "";
            string namenum = "";
            string emptel = "";
            // Per-person totals: cntcash, cntcost and cntsaleold belong to SaleEmp1 and cover
            // every counted line, the cntmem set belongs to SaleEmp2 and the cntbank set to
            // SaleEmp3. cnt01, cnt02 and cnt03 are their respective money shares.
            int cntcash = 0, cntmem = 0, cntbank = 0;
            double cntcost = 0;
            double cntmemprice = 0;
            double cntbankprice = 0;
            double cntsaleold = 0;
            double cntmemsale = 0;
            double cntbanksale = 0;
            double cnt01 = 0;
            double cnt02 = 0;
            double cnt03 = 0;
            double cnt_money = 0;		// 累计单小计

            try
            {
                empno = "" + billHead.GetValue("SaleEmp1");
                namenum = "" + billHead.GetValue("SaleEmp2");
                emptel = "" + billHead.GetValue("SaleEmp3");

                // When the bill is saved again, its old summary rows are deleted first so the
                // inserts below do not add duplicates.
                if (replaceOldRows)
                {
                    string sql = "DELETE ds_goods_his_total WHERE SaleListNo=@SaleListNo";
                    Sqldb.AddSQL(sql, new SqlCeParameter[] { new SqlCeParameter("SaleListNo", billNumber) });
                }

                // The shop's discount type, with 1 as the fallback when none is set. Under type 1,
                // two or more detail lines with the fixed GCO value below promote the whole bill
                // to type 2, which changes which statuses are summed.
                byte disType = CheckDisType(ref Sqldb, billShopCode);
                if (disType == 1)
                {
                    System.Data.DataRow[] dr = saleDetailTable.Select("GCO = '9999999999999'");

                    if (dr.Length >= 2)
                    {
                        disType = 2;
                    }
                }


                for (int i = 0; i < saleDetailTable.Rows.Count; i++)
                {
                    byte status = StringConvert.str2int8(saleDetailTable.Rows[i]["GoodsStatus"].ToString());
                    // Status 4 lines are never summed. Instead, the total rows of this sale stored
                    // under their GCO are queued for deletion.
                    if (status == 4)
                    {

                        string goodsnoGP = saleDetailTable.Rows[i]["GCO"].ToString();

                        string sqlGifts = "Delete from ds_goods_his_total WHERE  gco=@gco and SaleListNo=@SaleListNo";
                        Sqldb.AddSQL(sqlGifts, new SqlCeParameter[] { new SqlCeParameter("gco", goodsnoGP), new SqlCeParameter("SaleListNo", billNumber) });
                        continue;
                    }

                    // Type 1 counts only status 0 and 1 lines. Any other type also counts status
                    // 2, which is later booked as a negative amount.
                    if (disType == 1)
                    {
                        if (status >= 2)
                            continue;
                    }
                    else if (status >= 3)
                    {
                        continue;
                    }

                    double discount = 0;		//折扣系数
                    double disPrice;		//计价方式
                    double cashRate, cardRate, extraRate, giftDiscount, bankRate;

                    string goodsType = saleDetailTable.Rows[i]["GoodsType"].ToString();
                    double nets = StringConvert.str2double(saleDetailTable.Rows[i]["NetS"].ToString());
                    double cost = StringConvert.str2double(saleDetailTable.Rows[i]["CostPrice"].ToString());
                    // Quantity is parsed as a double and truncated toward zero, so "2.7" counts as
                    // 2.
                    int cnt = (int)StringConvert.str2double(saleDetailTable.Rows[i]["Quantity"].ToString());
                    int cntGifts = StringConvert.str2int32(saleDetailTable.Rows[i]["QuantityGifts"].ToString());
                    double salePrice = StringConvert.str2double(saleDetailTable.Rows[i]["SalePrice"].ToString());

                    // Arguments are passed by position: the gift quantity is matched against the
                    // rule's gco column, nets goes into the salePrice slot and the line's
                    // SalePrice into noSalePrice. A line with no matching rule adds nothing to any
                    // total, not even its quantity.
                    bool blFind = GetDiscountInfo(ref Sqldb, cntGifts, billShopCode, nets, salePrice, out discount, out cashRate, out cardRate, out extraRate, out giftDiscount, out bankRate, out disPrice);

                    if (blFind)
                    {
                        double costPrice = 0;
                        double totalPrice = 0;

                        // Under type 1 a status 1 line is priced as its difference from the first
                        // status 0 line of the bill. If the bill has no such line, this line is
                        // skipped.
                        if (status == 1 && disType == 1)
                        {
                            System.Data.DataRow[] drMain = saleDetailTable.Select("GoodsStatus = '0'");
                            if (drMain.Length == 0)
                                continue;

                            string mainType = drMain[0]["GoodsType"].ToString();
                            double mainNets = StringConvert.str2double(drMain[0]["NetS"].ToString());
                            double mainCost = StringConvert.str2double(drMain[0]["CostPrice"].ToString());
                            int mainCnt = (int)StringConvert.str2double(drMain[0]["Quantity"].ToString());

                            // Example: this line has type "2" and NetS 120, the main line has type
                            // "1" and NetS 100, and extraRate is 5, giving 120 - 100 + 100 * 5 /
                            // 100 = 25. A negative difference skips the line before the extra is
                            // added.
                            if (!goodsType.Equals("1") && mainType.Equals("1"))
                            {
                                if (nets - mainNets < 0)
                                    continue;
                                costPrice = nets - mainNets + mainNets * (extraRate / 100);
                            }
                            else
                            {
                                costPrice = nets - mainNets;
                            }
                            if (costPrice < 0)
                                continue;

                            // Gift lines use giftDiscount rather than discount as the multiplier.
                            // The quantity, cost and NetS totals below also take only the
                            // difference from the main line.
                            totalPrice = costPrice * giftDiscount;
                            // Money split: with no second person, all of it goes to SaleEmp1. With
                            // two people, cashRate and cardRate act as weights, so 30 and 10 on
                            // 100 give 75 and 25. With three, each rate is a percent of the total,
                            // so 50, 30 and 20 on 100 give 50, 30 and 20.
                            if (string.IsNullOrEmpty(namenum))
                            {
                                cnt01 += totalPrice;
                            }
                            else if (string.IsNullOrEmpty(emptel))
                            {
                                double rateTotal = cashRate + cardRate;
                                cnt01 += totalPrice * cashRate / rateTotal;
                                cnt02 += totalPrice * cardRate / rateTotal;
                                cntmem += cnt - mainCnt;
                                cntmemprice += cost - mainCost;
                                cntmemsale += nets - mainNets;
                                cntbank += cnt - mainCnt;
                                cntbankprice += cost - mainCost;
                                cntbanksale += nets - mainNets;
                            }
                            else
                            {
                                cnt01 += totalPrice * cashRate / 100;
                                cnt02 += totalPrice * cardRate / 100;
                                cnt03 += totalPrice * bankRate / 100;
                                cntmem += cnt - mainCnt;
                                cntmemprice += cost - mainCost;
                                cntmemsale += nets - mainNets;
                                cntbank += cnt - mainCnt;
                                cntbankprice += cost - mainCost;
                                cntbanksale += nets - mainNets;
                            }

                            cntcash += cnt - mainCnt;
                            cntcost += cost - mainCost;
                            cntsaleold += nets - mainNets;
                        }
                        else
                        {
                            // Status 0 picks its base by the rule's price type: 1 uses CostPrice,
                            // 2 uses the quantity itself, and 0 or any other value uses NetS.
                            if (status == 0)
                            {
                                if (disPrice == 1)
                                {
                                    costPrice = cost;
                                }
                                else if (disPrice == 0)
                                {
                                    costPrice = nets;
                                }
                                else if (disPrice == 2)
                                {
                                    costPrice = cnt;
                                }
                                else
                                {
                                    costPrice = nets;
                                }
                            }
                            else if (status == 1)
                            {
                                costPrice = nets;
                            }
                            else
                            {
                                // Only status 2 reaches here. Its NetS is negated so it lowers the
                                // money totals, while its quantity, cost and NetS still add to the
                                // count totals below unchanged.
                                costPrice = 0 - nets;
                            }

                            totalPrice = costPrice * discount;
                            // Same three-way split as the gift branch. Here the cntbank counters
                            // are filled only when all three people are present.
                            if (string.IsNullOrEmpty(namenum))
                            {
                                cnt01 += totalPrice;
                            }
                            else if (string.IsNullOrEmpty(emptel))
                            {
                                double rateTotal = cashRate + cardRate;
                                cnt01 += totalPrice * cashRate / rateTotal;
                                cnt02 += totalPrice * cardRate / rateTotal;
                                cntmem += cnt;
                                cntmemprice += cost;
                                cntmemsale += nets;
                            }
                            else
                            {
                                cnt01 += totalPrice * cashRate / 100;
                                cnt02 += totalPrice * cardRate / 100;
                                cnt03 += totalPrice * bankRate / 100;
                                cntmem += cnt;
                                cntmemprice += cost;
                                cntmemsale += nets;
                                cntbank += cnt;
                                cntbankprice += cost;
                                cntbanksale += nets;
                            }

                            cntcash += cnt;
                            cntcost += cost;
                            cntsaleold += nets;
                        }

                        // cnt_money is the bill total across all counted lines and is written
                        // unchanged into the cntMoney column of every summary row.
                        cnt_money += totalPrice;
                    }
                }

                // Nothing is inserted when the total is zero or negative, for example when every
                // counted line is status 2 or has no matching rule.
                if (cnt_money > 0)
                {
                    string sqlIn = "INSERT INTO ds_goods_his_total (SaleListNo, empNo, cntCash, "
                        + "cntCostPrice, cntNetS, cntEmpMoney, cntMoney, InsteadItem, SaleDate) "
                        + "VALUES (@SaleListNo, @empNo, "
                        + "@cntCash, @cntCostPrice, @cntNetS, @cntEmpMoney, @cntMoney, "
                        + "@InsteadItem, @SaleDate)";

                    // SaleEmp1's row carries the counts over every counted line and cnt01 as its
                    // share. InsteadItem holds the shop code.
                    SqlCeParameter[] sqlParams = new SqlCeParameter[] {
                        new SqlCeParameter("SaleListNo", billNumber),
                        new SqlCeParameter("empNo", empno),
                        new SqlCeParameter("cntCash", cntcash),
                        new SqlCeParameter("cntCostPrice", cntcost),
                        new SqlCeParameter("cntNetS", cntsaleold),
                        new SqlCeParameter("cntEmpMoney", cnt01),
                        new SqlCeParameter("cntMoney", cnt_money),
                        new SqlCeParameter("InsteadItem", billShopCode),
                        new SqlCeParameter("SaleDate", saleDate),
                        };

                    Sqldb.AddSQL(sqlIn, sqlParams);

                    // SaleEmp2's row uses the cntmem totals and cnt02. SaleEmp3's row, nested
                    // inside, is added only when both of the later people are set.
                    if (!string.IsNullOrEmpty(namenum))
                    {
                        string sqlIn2 = "INSERT INTO ds_goods_his_total (SaleListNo, empNo, "
                            + "cntCash, cntCostPrice, cntNetS, cntEmpMoney, cntMoney, "
                            + "InsteadItem, SaleDate) "
                            + "VALUES (@SaleListNo, @namenum, "
                            + "@cntCash, @cntCostPrice, @cntNetS, @cntEmpMoney, @cntMoney, "
                            + "@InsteadItem, @SaleDate)";

                        SqlCeParameter[] sqlParams2 = new SqlCeParameter[] {
                            new SqlCeParameter("SaleListNo", billNumber),
                            new SqlCeParameter("namenum", namenum),
                            new SqlCeParameter("cntCash", cntmem),
                            new SqlCeParameter("cntCostPrice", cntmemprice),
                            new SqlCeParameter("cntNetS", cntmemsale),
                            new SqlCeParameter("cntEmpMoney", cnt02),
                            new SqlCeParameter("cntMoney", cnt_money),
                            new SqlCeParameter("InsteadItem", billShopCode),
                            new SqlCeParameter("SaleDate", saleDate),
                        };
                        Sqldb.AddSQL(sqlIn2, sqlParams2);

                        if (!string.IsNullOrEmpty(emptel))
                        {
                            string sqlIn3 = "INSERT INTO ds_goods_his_total (SaleListNo, empNo, "
                            + "cntCash, cntCostPrice, cntNetS, cntEmpMoney, cntMoney, "
                            + "InsteadItem, SaleDate) "
                            + "VALUES (@SaleListNo, @emptel, "
                            + "@cntCash, @cntCostPrice, @cntNetS, @cntEmpMoney, @cntMoney, "
                            + "@InsteadItem, @SaleDate)";

                            SqlCeParameter[] sqlParams3 = new SqlCeParameter[] {
                                new SqlCeParameter("SaleListNo", billNumber),
                                new SqlCeParameter("emptel", emptel),
                                new SqlCeParameter("cntCash", cntbank),
                                new SqlCeParameter("cntCostPrice", cntbankprice),
                                new SqlCeParameter("cntNetS", cntbanksale),
                                new SqlCeParameter("cntEmpMoney", cnt03),
                                new SqlCeParameter("cntMoney", cnt_money),
                                new SqlCeParameter("InsteadItem", billShopCode),
                                new SqlCeParameter("SaleDate", saleDate),
                                };
                            Sqldb.AddSQL(sqlIn3, sqlParams3);
                        }
                    }
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// 查找折扣类型, 未设置时按 1 处理
        /// </summary>
        /// <param name="sqldb"></param>
        /// <param name="optNo"></param>
        /// <returns></returns>
        private byte CheckDisType(ref SqlDB sqldb, string optNo)
        {
            // Reads the discount type for the given shop code from ds_discount_type.
            string sqlSelect = "select disType from ds_discount_type where optNo = @optNo";

            SqlCeParameter[] sqlParams = new SqlCeParameter[] {
                new SqlCeParameter("optNo", optNo)
            };
            string strExc = null;
            // The error text returned through strExc is not inspected, and a null result is
            // treated like an empty one.
            DataTable dtType = sqldb.ExecQuerySqlLocal(sqlSelect, sqlParams, ref strExc);
            if (dtType == null || dtType.Rows.Count == 0)
            {
                return 1;
            }

            // Only the first row is used. A stored 0 is mapped to 1, so callers never receive 0.
            byte disType = StringConvert.str2int8(dtType.Rows[0]["disType"].ToString());
            if (disType == 0)
            {
                disType = 1;
            }
            return disType;
        }

        /// <summary>
        /// 查找商品对应的折扣信息
        /// </summary>
        /// <param name="sqldb"></param>
        /// <param name="gcoGifts"></param>
        /// <param name="optNo"></param>
        /// <param name="salePrice"></param>
        /// <param name="noSalePrice"></param>
        /// <param name="discount"></param>
        /// <param name="cashRate"></param>
        /// <param name="cardRate"></param>
        /// <param name="extraRate"></param>
        /// <param name="giftDiscount"></param>
        /// <param name="bankRate"></param>
        /// <param name="disPrice"></param>
        /// <returns></returns>
        private bool GetDiscountInfo(ref SqlDB sqldb, int gcoGifts, string optNo, double salePrice, double noSalePrice, out double discount, out double cashRate, out double cardRate, out double extraRate, out double giftDiscount, out double bankRate, out double disPrice)
        {
            // The rule is looked up in ds_Goods_His_Total by gco and shop. It applies only where
            // both minimum price columns are at or below the given prices, and when several rows
            // match, the first returned is used.
            string sqlSelect = "select cntdis, cntRate1, cntRate2, cntAddRate, cntZSDIS, cntRate3, cntPriceType from ds_Goods_His_Total "
                    + " where gco = @gcoGifts and optNo = @optNo and minSalePrice <= @salePrice and minNoSalePrice <= @noSalePrice";

            SqlCeParameter[] sqlParams = new SqlCeParameter[] {
                new SqlCeParameter("gcoGifts", gcoGifts),
                new SqlCeParameter("optNo", optNo),
                new SqlCeParameter("salePrice", salePrice),
                new SqlCeParameter("noSalePrice", noSalePrice)
            };
            string strExc = null;
            DataTable dtDiscount = sqldb.ExecQuerySqlLocal(sqlSelect, sqlParams, ref strExc);
            // Every out value must be assigned, so all are zeroed when nothing matches. The false
            // result makes SaleAdd_Stock skip the line.
            if (dtDiscount == null || dtDiscount.Rows.Count == 0)
            {
                discount = 0;
                cashRate = 0;
                cardRate = 0;
                extraRate = 0;
                giftDiscount = 0;
                bankRate = 0;
                disPrice = 0;
                return false;
            }

            // Rates are returned as stored. SaleAdd_Stock treats cashRate and cardRate as weights
            // in the two-person split and as percents elsewhere.
            discount = StringConvert.str2double(dtDiscount.Rows[0]["cntdis"].ToString());
            cashRate = StringConvert.str2double(dtDiscount.Rows[0]["cntRate1"].ToString());
            cardRate = StringConvert.str2double(dtDiscount.Rows[0]["cntRate2"].ToString());
            extraRate = StringConvert.str2double(dtDiscount.Rows[0]["cntAddRate"].ToString());
            giftDiscount = StringConvert.str2double(dtDiscount.Rows[0]["cntZSDIS"].ToString());
            bankRate = StringConvert.str2double(dtDiscount.Rows[0]["cntRate3"].ToString());
            disPrice = StringConvert.str2double(dtDiscount.Rows[0]["cntPriceType"].ToString());

            return true;

        }

        /// <summary>
        /// 计算销售明细的扣点费用合计
        /// </summary>
        /// <returns></returns>
        private double GetReceiveTotal()
        {
            double d = 0;

            // A null payModeTable gives a total of 0.
            if (payModeTable == null)
                return d;
            for (int iRow = 0; iRow < payModeTable.Rows.Count; iRow++ )
            {
                // Each non-zero payment adds Amount times DeductRate over 10000, so Amount 500
                // with DeductRate 60 adds 3.
                double amount = StringConvert.str2double2(payModeTable.Rows[iRow]["Amount"].ToString());
                if (amount == 0)
                    continue;
                double rate = StringConvert.str2double(payModeTable.Rows[iRow]["DeductRate"].ToString());
                d += amount * rate / 10000;
            }
            return d;
        }

        /// <summary>
        /// 汇总销售额
        /// </summary>
        /// <returns></returns>
        private double GetPayTotal()
        {
            double d = 0;

            // A null sGTV8O3CsB gives 0. Otherwise every row's SalePrice is summed with no
            // filtering.
            if (sGTV8O3CsB == null)
                return d;
            for (int iRow = 0; iRow < sGTV8O3CsB.Rows.Count; iRow++)
            {
                d += StringConvert.str2double2(sGTV8O3CsB.Rows[iRow]["SalePrice"].ToString());
            }
            return d;
        }

        /// <summary>
        /// 写入扣点明细, 并生成扣点费用交易
        /// </summary>
        /// <param name="Sqldb"></param>
        private void UpdateShopPayMode(ref SqlDB Sqldb)
        {
            try
            {
                // Without payModeTable nothing is written, including the Account_base row that
                // crdit_cardOneUse would add at the end.
                if (payModeTable == null)
                    return;

                // Old deduction rows for this bill are deleted before they are rewritten, as with
                // the summary rows.
                if (replaceOldRows)
                {
                    string sql = "DELETE ds_salehis_discount WHERE SaleListNo=@billno";
                    Sqldb.AddSQL(sql, new SqlCeParameter[] { new SqlCeParameter("billno", billNumber) });
                }

                string strSQL = "insert ds_salehis_discount(SaleListNo, optNo, SaleDate, goodIndex, gco, "
                                + "cntQtyTotal, cntPointReduce) "
                            + "values(@billno, @optNo, @SaleDate, @goodIndex, @gco,  "
                                    + "@cntQtyTotal, @cntPointReduce)";

                for (int i = 0; i < payModeTable.Rows.Count; i++)
                {
                    double amount = StringConvert.str2double2(payModeTable.Rows[i]["Amount"].ToString());
                    if (amount == 0)
                        continue;

                    double rate = StringConvert.str2double(payModeTable.Rows[i]["DeductRate"].ToString());
                    double netAmount;
                    if (amount > 0)
                    {
                        // Positive amounts are reduced by the deduction rate: 500 at DeductRate 60
                        // becomes 500 * 9940 / 10000 = 497 in cntPointReduce. Negative amounts are
                        // stored unreduced.
                        netAmount = amount * (10000 - rate) / 10000;
                    }
                    else
                    {
                        netAmount = amount;
                    }

                    // cntQtyTotal holds the raw amount. cntPointReduce is rounded through decimal
                    // to two places, with midpoints rounded away from zero.
                    SqlCeParameter[] sqlParams = new SqlCeParameter[] {
                        new SqlCeParameter("optNo", billShopCode),
                        new SqlCeParameter("billno", billNumber),
                        new SqlCeParameter("goodIndex", StringConvert.str2int8(payModeTable.Rows[i]["goodIndex"].ToString())),
                        new SqlCeParameter("gco", payModeTable.Rows[i]["gco"]),
                        new SqlCeParameter("cntQtyTotal", amount),
                        new SqlCeParameter("cntPointReduce", Math.Round((decimal)netAmount, 2, MidpointRounding.AwayFromZero)),
                        new SqlCeParameter("SaleDate", saleDate)
                    };
                    Sqldb.AddSQL(strSQL, sqlParams);
                }

                // The fee booked comes from the deductionFeeTotal field, not from a sum of the
                // rows above. Math.Round without a mode rounds midpoints to even, unlike the
                // per-row rounding.
                crdit_cardOneUse(ref Sqldb, Math.Round(deductionFeeTotal, 2));
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// 扣点费用, 生成一笔总扣款交易
        /// </summary>
        /// <param name="Sqldb"></param>
        /// <param name="totalMoney"></param>
        private void crdit_cardOneUse(ref SqlDB Sqldb, double totalMoney)
        {
            try
            {
                // A zero or negative fee adds no transaction.
                if (totalMoney <= 0)
                    return;


                string strSQL = "insert Account_base(Item_id, BillNo, BillType, SaleDate, remark1, "
                    + "remark2, remark3, remark4, remark5, remark6, "
                    + "PosId, Items, OpAccount, MoneyTotal, MoneyCost, pos_operator, OpType) "
                    + "values (@Item_id, @BillNo, @BillType, @SaleDate, @remark1, "
                    + "@remark2, @remark3, @remark4, @remark5, @remark6, "
                    + "@PosId, @Items, @OpAccount, @MoneyTotal, @MoneyCost, @pos_operator, @OpType)";

                // The operator is the bill's SaleEmp1. Its display name is looked up by
                // GetNameByopcode and stored in remark4.
                string opCode = "" + billHead.GetValue("SaleEmp1");
                string opName = GetNameByopcode(opCode);
                string Items = AccountItem.扣点费用;
                string remark1 = "单笔扣点完毕";
                string remark2 = "BUSSINESS_SALE";
                double MoneyTotal = 0;
                // The fee is booked entirely as a cost: MoneyTotal stays 0 and MoneyCost carries
                // the amount. Both Item_id and OpAccount carry the bill number.
                double MoneyCost = totalMoney;

                SqlCeParameter[] parms = new SqlCeParameter[] {
					new SqlCeParameter("Item_id", billNumber),
					new SqlCeParameter("BillNo", SystemDicts.Account_bill_type.销售单),
					new SqlCeParameter("BillType", "SALE"),
					new SqlCeParameter("Items", Items),
					new SqlCeParameter("remark1", remark1),
					new SqlCeParameter("remark2", remark2),
					new SqlCeParameter("SaleDate", saleDate),
					new SqlCeParameter("remark3", "成功"),
					new SqlCeParameter("pos_operator", opCode),
					new SqlCeParameter("remark4", opName),
					new SqlCeParameter("remark5", billShopCode),
					new SqlCeParameter("remark6", ""),
					new SqlCeParameter("PosId", counterCode),
					new SqlCeParameter("MoneyCost", MoneyCost),
					new SqlCeParameter("MoneyTotal", MoneyTotal),
					new SqlCeParameter("OpAccount", billNumber),
					new SqlCeParameter("OpType", SystemDicts.Enum_BillType.扣点费用)
                };

                // Added to the same SqlDB after the deduction rows, so it follows them in
                // statement order.
                Sqldb.AddSQL(strSQL, parms);
            }
            catch
            {
                throw;
            }
        }

    }
}
