/*
 * Builds the stock-flow (sale-to-inventory) record for one sale detail row and appends the
 * statements to the caller's SqlDB through AddSQL. When asked, it first adds statements that clear
 * earlier flow rows for the row's keys. When a supplier cost adjustment applies, it adds a delete
 * and a re-insert of the cost difference. It then sets signs by sale type and resolves member,
 * point, promotion and discount values. Last, it adds one parameterised insert. Fields such as
 * pointsCounted, usedPoints, memberCardNo and memberName carry over between calls, so the order in
 * which detail rows are passed in decides which row carries the bill-level values.
 */
using System;
using Database;
using System.Data;
using System.Data.SqlServerCe;
using RemoteClassAgent;
using SystemDicts;
using SystemConfignamespace;
using StringPool;

namespace LogicLayer
{
    /// <summary>
    /// 销售单信息表
    /// </summary>
    public partial class SaleHistoryInfo : BussLogicBase
    {
        // 产生销售到库存流水
        [System.Runtime.CompilerServices.MethodImpl(
        System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Boolean AddToRecipientDetail(ref Database.SqlDB sqlDB,
            System.Data.DataRow ptsaledetailRow)
        {
            Boolean returnBool = false;
            Byte currIsProduce = 0;
            // currIsProduce becomes 1 when both billInfo values are empty, 0 when only the first
            // is empty, and otherwise the parsed first value. For example, "" and "" gives 1, ""
            // and "R1" gives 0, and "2" gives 2.
            String currFactorycode = Convert.ToString(billInfo.GetValue(Strings.Get(367794)));
            String currRetailcode = Convert.ToString(billInfo.GetValue(Strings.Get(352740)));
            if (String.IsNullOrEmpty(currFactorycode))
            {
                if (String.IsNullOrEmpty(currRetailcode))
                {
                    currIsProduce = 1;
                }
                else
                {
                    currIsProduce = 0;
                }
            }
            else
            {
                // Parses the same billInfo value that was already read into currFactorycode.
                currIsProduce = Utility.StringConvert.str2int8(Convert.ToString(billInfo.GetValue(Strings.Get(367794))));
            }
            Double reCalTaxmoney = 0;
            // Parsed from the same row column as currsaleType below; this copy only gates the
            // cost-adjustment branch.
            Byte CurrSaleType = Utility.StringConvert.str2int8(ptsaledetailRow[Strings.Get(353776)].ToString());
            // These member values go straight into the main insert; currCtmshopid and currBillcode
            // may also fill memberCardNo and memberName further down.
            Int32 CurrIntegralType = Utility.StringConvert.str2int32(Convert.ToString(memberInfo.GetValue(Strings.Get(364846))));
            string currSalepluno = Convert.ToString(memberInfo.GetValue(Strings.Get(364860)));
            string currCtmshopid = Convert.ToString(memberInfo.GetValue(Strings.Get(360186)));
            string currBillcode = Convert.ToString(memberInfo.GetValue(Strings.Get(360224)));
            Int32 IsEMembership = 0;
            // Flags an e-membership purely by whether currCtmshopid has text; any non-empty value
            // gives 1.
            if (!String.IsNullOrEmpty(currCtmshopid))
                IsEMembership = 1;
            // The clearing statements are added before any other statement for this row, so they
            // come ahead of the new inserts within sqlDB.
            if (needClearFlow)
            {
                // Both clearing statements are built by formatting the row's bill code, ware key
                // and shopCode into the statement text, not through parameters.
                string sqlDelGoodSaleTax = String.Format(Strings.Get(367820), ptsaledetailRow[Strings.Get(107706)], ptsaledetailRow[Strings.Get(308246)], shopCode);
                sqlDB.AddSQL(sqlDelGoodSaleTax, null);
                string sqlDelGoodSaleTax1 = String.Format(Strings.Get(368006), ptsaledetailRow[Strings.Get(107706)], ptsaledetailRow[Strings.Get(308246)], shopCode);
                sqlDB.AddSQL(sqlDelGoodSaleTax1, null);
            }
            // The cost-adjustment path runs only when the ware-type column equals the
            // Strings.Get(2608) value and the sale type is 0 or 1.
            if (Convert.ToString(ptsaledetailRow[Strings.Get(121916)]) == Strings.Get(2608))
            {
                // The inner test also needs the two cost columns to differ after str2double2
                // parsing and the column at Strings.Get(368220) to equal the same
                // Strings.Get(2608) value.
                if (CurrSaleType == 0 || CurrSaleType == 1)
                {
                    //如果供应商有调价记录
                    if (Utility.StringConvert.str2double2(ptsaledetailRow[Strings.Get(94362)].ToString()) != Utility.StringConvert.str2double2(ptsaledetailRow[Strings.Get(167302)].ToString()) && Convert.ToString(ptsaledetailRow[Strings.Get(368220)]) == Strings.Get(2608))
                    {
                        Double newallcost = Utility.StringConvert.str2double2(ptsaledetailRow[Strings.Get(167302)].ToString());
                        Double oldallcost = Utility.StringConvert.str2double2(ptsaledetailRow[Strings.Get(94362)].ToString());
                        Double returncount = Utility.StringConvert.str2double2(ptsaledetailRow[Strings.Get(368252)].ToString());
                        Double cost = Utility.StringConvert.str2double2(ptsaledetailRow[Strings.Get(186310)].ToString());

                        // reCalTaxmoney keeps the value from Diff here and is also written into
                        // the main insert below; on every other path it stays 0.
                        reCalTaxmoney = Utility.StringConvert.Diff(newallcost, oldallcost);
                        // Both totals scale the same difference by a row value. For example, a
                        // difference of 0.5 with a row value of 4 gives 2.
                        Double curalltotalbuy = reCalTaxmoney * returncount;
                        Double curalltotalcost = reCalTaxmoney * cost;
                        String str = String.Format(Strings.Get(368280), ptsaledetailRow[Strings.Get(107706)], ptsaledetailRow[Strings.Get(308246)]);
                        // The extra statement built from the same two keys is added only when the
                        // existence query finds a record for them.
                        if (CommonTool.IsExistRecord(str, null))
                        {
                            str = String.Format(Strings.Get(368478), ptsaledetailRow[Strings.Get(107706)], ptsaledetailRow[Strings.Get(308246)]);
                            sqlDB.AddSQL(str, null);
                        }
                        string deleteSQl = Strings.Get(368628);
                        SqlCeParameter[] deleteinp = {
                                                        new SqlCeParameter(Strings.Get(88248),ptsaledetailRow[Strings.Get(107706)].ToString()),
                                                       new SqlCeParameter(Strings.Get(88270),ptsaledetailRow[Strings.Get(308246)].ToString())
                                                     };
                        // The parameterised delete is added before the insert that follows, so the
                        // re-insert with the recalculated difference lands after the old row is
                        // removed.
                        sqlDB.AddSQL(deleteSQl, deleteinp);
                        string strDeleteIst = Strings.Get(369586);
                        // Several parameters here all receive curalltotalcost; machineCode,
                        // shopCode, CurrIntegralType and the current time complete the row.
                        SqlCeParameter[] deleteIstinp = {
                                                        new SqlCeParameter(Strings.Get(88248),ptsaledetailRow[Strings.Get(107706)].ToString()),
                                                       new SqlCeParameter(Strings.Get(88270),ptsaledetailRow[Strings.Get(308246)].ToString()),
                                                       new SqlCeParameter(Strings.Get(123362),reCalTaxmoney),
                                                       new SqlCeParameter(Strings.Get(287884),curalltotalbuy),
                                                       new SqlCeParameter(Strings.Get(287906),curalltotalcost),
                                                       new SqlCeParameter(Strings.Get(171704),curalltotalcost),
                                                       new SqlCeParameter(Strings.Get(22084),machineCode),
                                                       new SqlCeParameter(Strings.Get(21632),shopCode),
                                                       new SqlCeParameter(Strings.Get(285902),curalltotalcost),
                                                       new SqlCeParameter(Strings.Get(291670),curalltotalcost),
                                                       new SqlCeParameter(Strings.Get(367580),CurrIntegralType),
                                                       new SqlCeParameter(Strings.Get(21848),System.DateTime.Now)
                                                    };
                        sqlDB.AddSQL(strDeleteIst, deleteIstinp);
                    }
                }
            }
            String ininsertSQL = Strings.Get(370252);
            Byte currsaleType = Utility.StringConvert.str2int8(ptsaledetailRow[Strings.Get(353776)].ToString());
            // GetMatchType maps the numeric sale type to the match code written into the insert.
            String currmatchcode = GetMatchType(currsaleType);//根据单据类型找到匹配类型
            String currbillcode = ptsaledetailRow[Strings.Get(107706)].ToString();
            String currifreturn = ptsaledetailRow[Strings.Get(359850)].ToString();
            String factoryCode = "";
            // curreturnflag starts as the parsed return column; values above 1 pass through
            // unchanged, and values of 0 or 1 are replaced from the ware type below.
            Int32 curreturnflag = Utility.StringConvert.str2int8(currifreturn);
            if (curreturnflag <= 1)
            {
                // Ware type 0 gives flag 0, types 1 and 2 give flag 1, and any other value gives
                // flag 0.
                Int32 ivwaretype = Utility.StringConvert.str2int8(ptsaledetailRow[Strings.Get(121916)].ToString());
                if (ivwaretype == 0)//页面带过来的是商品
                {
                    curreturnflag = 0;
                }
                else if(ivwaretype == 1)//页面带过来的是物品
                {
                    curreturnflag = 1;
                }
                else if(ivwaretype == 2)//页面带过来的是赠品
                {
                    curreturnflag = 1;
                }
                else
                {
                    curreturnflag = 0;
                }
                // The factory code is looked up only in this branch; otherwise, or when
                // GetFactoryCode returns false, factoryCode stays empty.
                WareInInfo ware = new WareInInfo();
                if (ware.GetFactoryCode(currbillcode, ptsaledetailRow[Strings.Get(308246)].ToString()))
                {
                    factoryCode = ware.OutParameter;
                }
            }
            // A bill code is generated only for rows without one that are sale type 2 or 3, or
            // that carry the Strings.Get(42278) return marker.
            if (string.IsNullOrEmpty(currbillcode) || currbillcode.Length == 0)
            {
                if (currsaleType == 2 || currsaleType == 3 || currifreturn == Strings.Get(42278))
                {
                    // The generated code is written back into the row, not into currbillcode. The
                    // main insert reads the bill code from the row, so it picks up the new code.
                    ptsaledetailRow[Strings.Get(107706)] = SysCodeMaker.autocode(SysCodeMaker.CODE_TYPE.JL_CODE, 12, SystemConfig.shopcode);

                }
            }
            Double curwarecost = Utility.StringConvert.str2double2(ptsaledetailRow[Strings.Get(94346)].ToString());//单品成本单价
            Double curwareNoTaxCost = Utility.StringConvert.str2double2(ptsaledetailRow[Strings.Get(167302)].ToString());
            Double curinputcostprice = Utility.StringConvert.str2double2(ptsaledetailRow[Strings.Get(94362)].ToString());
            Double curinputAmount = Utility.StringConvert.str2double2(ptsaledetailRow[Strings.Get(171206)].ToString());
            Double curoutputAmount = Utility.StringConvert.str2double2(ptsaledetailRow[Strings.Get(353908)].ToString());
            Double curalldifferenceprice = Utility.StringConvert.str2double2(ptsaledetailRow[Strings.Get(359870)].ToString());
            Double curTaxRate = 10d;//获取进项税率
            curTaxRate = Utility.StringConvert.str2double2(ptsaledetailRow[Strings.Get(186250)].ToString());
            Int32 CurInv = Utility.StringConvert.str2int32(Convert.ToString(billInfo.GetValue(Strings.Get(363734))));
            Double curpromoportion = Utility.StringConvert.str2double(Convert.ToString(billInfo.GetValue(Strings.Get(364442))));
            // The two cost prices stand in for each other when one is zero; if both are zero, both
            // stay zero.
            if (curwareNoTaxCost == 0)
            {
                curwareNoTaxCost = curinputcostprice;
            }
            if (curinputcostprice == 0)
            {
                curinputcostprice = curwareNoTaxCost;
            }
            Double curPointRate = pointRate;
            Double curCost = Utility.StringConvert.str2double2(ptsaledetailRow[Strings.Get(186222)].ToString());
            Double curTotalCost = Utility.StringConvert.str2double2(ptsaledetailRow[Strings.Get(186262)].ToString());
            // Sale types 2 and 3, and type 4 without the return marker, negate all these amounts.
            // The output amount is forced negative through Math.Abs, so 5 and -5 both become -5.
            if (currsaleType == 2 || currsaleType == 3 || (currsaleType == 4 && currifreturn != Strings.Get(42278)))
            {
                curwarecost = 0 - curwarecost;
                curalldifferenceprice = 0 - curalldifferenceprice;
                curwareNoTaxCost = 0 - curwareNoTaxCost;
                curinputcostprice = 0 - curinputcostprice;
                curinputAmount = 0 - curinputAmount;
                curoutputAmount = 0 - Math.Abs(curoutputAmount);
                // In this branch curCost keeps its sign for types 2 and 3 but is negated for type
                // 4.
                if (currsaleType == 2 || currsaleType == 3)//配货单
                {
                    curCost = 0 + curCost;
                }
                else//退货单
                {
                    curCost = 0 - curCost;
                }
                curTotalCost = 0 - curTotalCost;
            }
            else if (currsaleType == 4 && currifreturn == Strings.Get(42278))
            {
                curalldifferenceprice = 0 - curalldifferenceprice;
                curCost = 0 - curCost;
                curTotalCost = 0 - curTotalCost;
            }
            // Computed after the sign changes. For example, an output of 100 and a difference of
            // 20 give 80; for type 2 they give -100 and -20, which gives -80.
            Double InputNoTaxAmount = curoutputAmount - curalldifferenceprice;
            // The tax difference is input minus output, so for type 2 an input of -110 and an
            // output of -100 give -10.
            Double curTaxDiff = curinputAmount - curoutputAmount;
            Double curinputCalcAmount = Utility.StringConvert.str2double2(ptsaledetailRow[Strings.Get(186310)].ToString());
            Double curtaxAmount = Utility.StringConvert.str2double2(ptsaledetailRow[Strings.Get(368252)].ToString());
            Double POMedthodType = pointBase;
            // Read from the same column as curTaxRate; it feeds the insert once as a rate and once
            // as a flag that is 0 only when the rate is exactly 10.
            float curreturnMoneyTaxRate = (float)Utility.StringConvert.str2double2(ptsaledetailRow[Strings.Get(186250)].ToString());
            Byte curIsTax = 0;
            // curIsTax is 2 for sale type 4 and 0 for every other type.
            if (currsaleType == 4)
            {
                curIsTax = 2;//退货
            }
            Double outputNoTaxTotalCost = 0;
            // curQty reads the same row column as curCost, before any sign change.
            Double curQty = Utility.StringConvert.str2double2(ptsaledetailRow[Strings.Get(186222)].ToString());
            Double curAmount = Utility.StringConvert.str2double2(ptsaledetailRow[Strings.Get(373506)].ToString());
            // The zero check avoids dividing by zero. Otherwise, for example, 3 / 6 * 10 gives 5.
            if (curAmount == 0)
            {
                outputNoTaxTotalCost = 0;
            }
            else
            {
                outputNoTaxTotalCost = curQty / curAmount * 10;
            }
            String needDiscountName = Strings.Get(367228);
            String needRetailDiscountName = Strings.Get(367292);
            // The first promotion name and all three amounts come from class fields; the second
            // and third names come from fixed strings.
            String curPromoName1 = firstPromoName;
            String curPromoName2 = Strings.Get(367418);
            String curPromoName3 = Strings.Get(367480);
            Double curPromoAmount1 = firstPromoAmount;
            Double curPromoAmount2 = secondPromoAmount;
            Double curPromoAmount3 = thirdPromoAmount;

            // Bill-level totals: the sum of the three promotion amounts, and the sum of the two
            // discount amounts from GetDiscountAmount.
            Double outputNoTaxTotalCost1 = curPromoAmount1 + curPromoAmount2 + curPromoAmount3;
            Double needDiscountCost = GetDiscountAmount(Strings.Get(2620));
            Double needRetailDiscountCost = GetDiscountAmount(Strings.Get(42278));
            Double needDiscountCost1 = needDiscountCost + needRetailDiscountCost;
            Double curbudget = Utility.StringConvert.str2double(Convert.ToString(memberInfo.GetValue(Strings.Get(364884))));

            // These three start at zero and are filled only when this row takes the bill-level
            // point values.
            Double curPromPrice1 = 0;
            Double curpatchType = 0;
            Double curSaleNumber = 0;
            // When the member record has a shop id but no card number is set yet, the shop id and
            // currBillcode fill the card number and name fields. These persist for later rows.
            if (!String.IsNullOrEmpty(currCtmshopid) && String.IsNullOrEmpty(memberCardNo))
            {
                memberCardNo = currCtmshopid;
                memberName = currBillcode;
            }
            // Bill-level point, promotion, discount and coupon values are written on one row only.
            // The first call with pointsMode 1 sets pointsCounted, so later rows get zeros.
            if (!pointsCounted)
            {
                if (pointsMode == 1)
                {
                    pointsCounted = true;
                    curPointRate = pointRate;
                    // These re-reads give the same values as the earlier reads of billInfo and
                    // memberInfo; the new values here are curPromPrice1 and the two coupon values.
                    CurInv = Utility.StringConvert.str2int32(Convert.ToString(billInfo.GetValue(Strings.Get(363734))));
                    curpromoportion = Utility.StringConvert.str2double(Convert.ToString(billInfo.GetValue(Strings.Get(364442))));
                    POMedthodType = pointBase;
                    outputNoTaxTotalCost1 = curPromoAmount1 + curPromoAmount2 + curPromoAmount3;
                    needDiscountCost1 = needDiscountCost + needRetailDiscountCost;
                    curbudget = Utility.StringConvert.str2double(Convert.ToString(memberInfo.GetValue(Strings.Get(364884))));
                    curPromPrice1 = Utility.StringConvert.str2double(Convert.ToString(memberInfo.GetValue(Strings.Get(360206))));
                    curpatchType = couponAmount;
                    curSaleNumber = couponPoints;
                }
                else
                {
                    // When pointsMode is not 1, pointsCounted stays false, so every row is written
                    // with these zeros and empty names.
                    curPointRate = 0;
                    CurInv = 0;
                    curpromoportion = 0;
                    POMedthodType = 0;
                    outputNoTaxTotalCost1 = 0;
                    needDiscountCost1 = 0;
                    // usedPoints is a field, so zeroing it here also clears it for every later
                    // call in this object.
                    usedPoints = 0;
                    curPromoName3 = "";
                    curPromoName2 = "";
                    curPromoName1 = "";
                    curPromoAmount3 = 0;
                    curPromoAmount2 = 0;
                    curPromoAmount1 = 0;
                    needDiscountCost = 0;
                    needRetailDiscountCost = 0;
                    needDiscountName = "";
                    needRetailDiscountName = "";
                    curbudget = 0;
                    curPromPrice1 = 0;
                    curpatchType = 0;
                    curSaleNumber = 0;
                }
            }
            else
            {
                // Rows after the one that took the points get the same zeros and empty names.
                curPointRate = 0;
                CurInv = 0;
                curpromoportion = 0;
                POMedthodType = 0;
                outputNoTaxTotalCost1 = 0;
                needDiscountCost1 = 0;
                usedPoints = 0;
                curPromoName3 = "";
                curPromoName2 = "";
                curPromoName1 = "";
                curPromoAmount3 = 0;
                curPromoAmount2 = 0;
                curPromoAmount1 = 0;
                needDiscountCost = 0;
                needRetailDiscountCost = 0;
                needDiscountName = "";
                needRetailDiscountName = "";
                curbudget = 0;
                curPromPrice1 = 0;
                curpatchType = 0;
                curSaleNumber = 0;
            }

            String curCardNoGetMobile = Convert.ToString(memberInfo.GetValue(Strings.Get(353598)));
            // GetMobile looks up the phone from the ware key, the card number in memberInfo and
            // memberTable.
            String CurMobileFirst = GetMobile(ptsaledetailRow[Strings.Get(308246)].ToString(), curCardNoGetMobile, memberTable);
            // The price source is the product of two row columns, one parsed as a double and one
            // as an int32. For example, 2.5 and 4 give 10.
            Double curpricesource = Utility.StringConvert.str2double2(ptsaledetailRow[Strings.Get(373522)].ToString())*Utility.StringConvert.str2int32(ptsaledetailRow[Strings.Get(373546)].ToString());
            Byte CurWareFirstQtyType = 0;
            // An empty result from GetPriceSourceType leaves CurWareFirstQtyType at 0.
            String curPriceSourceType = GetPriceSourceType(ptsaledetailRow[Strings.Get(167108)].ToString());
            if (!String.IsNullOrEmpty(curPriceSourceType))
            {
                CurWareFirstQtyType = Utility.StringConvert.str2int8(curPriceSourceType);
            }
            else
            {
                CurWareFirstQtyType = 0;
            }
            String retailPromPlanID = "";
            // The column is checked first, so rows from tables without it still work and get an
            // empty plan id.
            if (ptsaledetailRow.Table.Columns.Contains(Strings.Get(21652))) retailPromPlanID = ptsaledetailRow[Strings.Get(21652)].ToString();

            // Each parameter name must match a placeholder in ininsertSQL. Several row columns are
            // converted with str2int16 or str2int8 before binding.
            SqlCeParameter[] inp =  {
                                new SqlCeParameter(Strings.Get(21632), shopCode),   //(门店编号)
                                new SqlCeParameter(Strings.Get(88248),ptsaledetailRow[Strings.Get(107706)].ToString()),//(单据号)
                                new SqlCeParameter(Strings.Get(180390),ptsaledetailRow[Strings.Get(180412)].ToString()),
                                new SqlCeParameter(Strings.Get(174960),Utility.StringConvert.str2int16(ptsaledetailRow[Strings.Get(185986)].ToString())),
                                new SqlCeParameter(Strings.Get(175106),Utility.StringConvert.str2int16(ptsaledetailRow[Strings.Get(186006)].ToString())),
                                new SqlCeParameter(Strings.Get(164332),Utility.StringConvert.str2int16(ptsaledetailRow[Strings.Get(167074)].ToString())),
                                new SqlCeParameter(Strings.Get(164380),Utility.StringConvert.str2int16(ptsaledetailRow[Strings.Get(167108)].ToString())),
                                new SqlCeParameter(Strings.Get(88270),ptsaledetailRow[Strings.Get(308246)].ToString()),
                                new SqlCeParameter(Strings.Get(174820),Utility.StringConvert.str2int16(ptsaledetailRow[Strings.Get(186028)].ToString())),
                                new SqlCeParameter(Strings.Get(123344),curwarecost),
                                new SqlCeParameter(Strings.Get(123362),curwareNoTaxCost),
                                new SqlCeParameter(Strings.Get(147348),curinputcostprice),
                                new SqlCeParameter(Strings.Get(189730),curCost),
                                new SqlCeParameter(Strings.Get(189756),curTotalCost),
                                new SqlCeParameter(Strings.Get(373560),currmatchcode),
                                new SqlCeParameter(Strings.Get(367772),currsaleType),
                                new SqlCeParameter(Strings.Get(287884),curinputAmount),
                                new SqlCeParameter(Strings.Get(357198),curoutputAmount),
                                new SqlCeParameter(Strings.Get(373582),curalldifferenceprice),
                                new SqlCeParameter(Strings.Get(373604),InputNoTaxAmount),
                                new SqlCeParameter(Strings.Get(367190),curPointRate),
                                new SqlCeParameter(Strings.Get(367532),outputNoTaxTotalCost1),
                                new SqlCeParameter(Strings.Get(357220),curreturnMoneyTaxRate),
                                new SqlCeParameter(Strings.Get(373620),curreturnMoneyTaxRate == 10d ? 0 : 1),
                                new SqlCeParameter(Strings.Get(21848),operateTime),
                                new SqlCeParameter(Strings.Get(367516),memberCardNo),
                                new SqlCeParameter(Strings.Get(359288),memberName),
                                new SqlCeParameter(Strings.Get(359308),memberLevel),
                                new SqlCeParameter(Strings.Get(359330),Convert.ToString(billInfo.GetValue(Strings.Get(373642)))),
                                new SqlCeParameter(Strings.Get(367092),Convert.ToString(memberInfo.GetValue(Strings.Get(353598)))),
                                new SqlCeParameter(Strings.Get(367116),Convert.ToString(memberInfo.GetValue(Strings.Get(353616)))),
                                new SqlCeParameter(Strings.Get(367140),Convert.ToString(memberInfo.GetValue(Strings.Get(353634)))),
                                new SqlCeParameter(Strings.Get(367166),curTaxDiff),
                                new SqlCeParameter(Strings.Get(13502),CurMobileFirst),
                                new SqlCeParameter(Strings.Get(373660),curinputCalcAmount),
                                new SqlCeParameter(Strings.Get(373692),curtaxAmount),
                                new SqlCeParameter(Strings.Get(22084),machineCode),
                                new SqlCeParameter(Strings.Get(6532),ptsaledetailRow[Strings.Get(22118)].ToString()),
                                new SqlCeParameter(Strings.Get(367332),POMedthodType),
                                new SqlCeParameter(Strings.Get(189872),Utility.StringConvert.str2double2(ptsaledetailRow[Strings.Get(186404)].ToString())),
                                new SqlCeParameter(Strings.Get(373722),outputNoTaxTotalCost),
                                new SqlCeParameter(Strings.Get(373742),curreturnflag),
                                new SqlCeParameter(Strings.Get(180486),Utility.StringConvert.str2int8(ptsaledetailRow[Strings.Get(89352)].ToString())),
                                new SqlCeParameter(Strings.Get(373764),Utility.StringConvert.str2int8(ptsaledetailRow[Strings.Get(368220)].ToString())),
                                new SqlCeParameter(Strings.Get(373798),Utility.StringConvert.str2double2(ptsaledetailRow[Strings.Get(373832)].ToString())),
                                new SqlCeParameter(Strings.Get(22134),curIsTax),
                                new SqlCeParameter(Strings.Get(373864),currIsProduce),
                                new SqlCeParameter(Strings.Get(367550),needDiscountCost1),
                                new SqlCeParameter(Strings.Get(373892),ptsaledetailRow[Strings.Get(373910)].ToString()),
                                new SqlCeParameter(Strings.Get(373926),ptsaledetailRow[Strings.Get(373910)].ToString() == "" ? 0 : 1),
                                new SqlCeParameter(Strings.Get(373944),curpricesource),
                                new SqlCeParameter(Strings.Get(373972),curpromoportion),
                                new SqlCeParameter(Strings.Get(361812),CurInv),
                                new SqlCeParameter(Strings.Get(374000),curTaxRate),
                                new SqlCeParameter(Strings.Get(291670),curoutputAmount),
                                new SqlCeParameter(Strings.Get(180510),Utility.StringConvert.str2int8(ptsaledetailRow[Strings.Get(89324)].ToString())),
                                new SqlCeParameter(Strings.Get(374022),reCalTaxmoney),
                                new SqlCeParameter(Strings.Get(374048),CurWareFirstQtyType),
                                new SqlCeParameter(Strings.Get(361840),usedPoints),
                                new SqlCeParameter(Strings.Get(367344),curPromoName1),
                                new SqlCeParameter(Strings.Get(367394),curPromoName2),
                                new SqlCeParameter(Strings.Get(367456),curPromoName3),
                                new SqlCeParameter(Strings.Get(367368),curPromoAmount1),
                                new SqlCeParameter(Strings.Get(367430),curPromoAmount2),
                                new SqlCeParameter(Strings.Get(367490),curPromoAmount3),
                                new SqlCeParameter(Strings.Get(367204),needDiscountName),
                                new SqlCeParameter(Strings.Get(367268),needRetailDiscountName),
                                new SqlCeParameter(Strings.Get(367238),needDiscountCost),
                                new SqlCeParameter(Strings.Get(367302),needRetailDiscountCost),
                                new SqlCeParameter(Strings.Get(22030),factoryCode),
                                new SqlCeParameter(Strings.Get(367580),CurrIntegralType),
                                new SqlCeParameter(Strings.Get(367596),currSalepluno),
                                new SqlCeParameter(Strings.Get(367640),curbudget),
                                new SqlCeParameter(Strings.Get(367622),IsEMembership),
                                new SqlCeParameter(Strings.Get(24798),retailPromPlanID),
                                new SqlCeParameter(Strings.Get(367686),curPromPrice1),
                                new SqlCeParameter(Strings.Get(374070),curpatchType),
                                new SqlCeParameter(Strings.Get(374088),curSaleNumber)
                             };
            // The insert is added last, so any clearing and cost-adjustment statements for this
            // row come before it within sqlDB.
            sqlDB.AddSQL(ininsertSQL, inp);
            return returnBool;
        }
    }
}
