/*
 * Turns one sale detail row into SQL statements and hands each one, with its parameters, to the
 * shared SqlDB through AddSQL. The sale way, gift flag and price-change type in the row decide
 * which tables and columns change. Sale ways 0, 1 and 5 edit RetailHistory, physical_table_List or
 * shop-cart rows, card-centre sales (4) edit physical_table_List and shop-cart rows, and wholesale
 * or credit sales (2, 3) insert one SaleHistory row. The only query run directly is the ApplyDate
 * lookup in the advanced edition. The method reads the class fields billSettings, receivAccount,
 * accountReceiv and currentOrderCode, and sets isSaved.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using System.Runtime.CompilerServices;
using Utility;
using Database;
using SystemConfignamespace;

namespace LogicLayer
{
    public partial class SaleHistoryInfo : BussLogicBase
    {

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool WareSearchstockwt(ref SqlDB sd, DataRow dr)
        {
            bool flag = false;
            string errInfo = null;

            byte AddGifts = StringConvert.str2int8(dr["AddGifts"].ToString());
            byte SaleWay = StringConvert.str2int8(dr["SaleWay"].ToString());      //销售方式 (1、零售 2、批发 3、赊欠4卡中心)
            // Read from settings slot 2 rather than from the row, so every row of one bill gets
            // the same value; it is only used as DataType in the SaleHistory insert.
            Int32 dataRelations128_1_256 = StringConvert.str2int8(string.Format("{0}", billSettings.GetValue(2)));  //数据类型
            // DiscType picks the price-change branch below: 1 sets a discount price, 2 changes
            // quantity only, 3 sets quantity and price, and any other value takes no price-change
            // branch.
            byte discType = StringConvert.str2int8(dr["DiscType"].ToString());
            byte isOther = StringConvert.str2int8(dr["IsOther"].ToString());      //是否为其它
            //销售方式 SaleWay	1=零售 2=批发 3=欠款 4=卡中心 5=送客户
            if (SaleWay == 0 || SaleWay == 1 || SaleWay == 5)
            {
                // Set for sale ways 0, 1 and 5 even when no branch below adds a statement, such as
                // AddGifts 3 or 4.
                isSaved = true;
                // Covers AddGifts 0, 1 and 5 or more; 2 has its own branch, and 3 and 4 add
                // nothing on this path.
                if (AddGifts <= 1 || AddGifts > 4)
                {
                    if (SystemConfig.AdvancedEdition())   //更改库存账龄时间为最远销售时间对应的进货时间
                    {
                        var strWareCode = string.Format("{0}", dr["WareCode"]);
                        var strProdCode = string.Format("{0}", dr["ProdCode"]);
                        // The row quantity is reused as the new Age value, clamped to at least 1,
                        // so Quantity "0" or a negative one writes Age 1.
                        var iAge = StringConvert.str2int32(dr["Quantity"].ToString());
                        if (iAge <= 0) iAge = 1;
                        var strSql = "SELECT max(ApplyDate) as ApplyDate from physical_table_List where WareCode = @WareCode and ProdCode = @ProdCode and Qty != 0 and IsOther = 0";
                        var queryParas = new SqlCeParameter[2] {
                            new SqlCeParameter("@WareCode", strWareCode),
                            new SqlCeParameter("@ProdCode", strProdCode)
                        };
                        // Runs now rather than through AddSQL, so its result is known before this
                        // row's other statements are added; errInfo receives any error text.
                        DataTable dt = sd.ExecQuerySqlLocalLong(strSql, queryParas, ref errInfo);
                        // An aggregate MAX with no GROUP BY gives one row even when nothing
                        // matches, so the update is normally added whenever the query succeeds;
                        // only products whose Age exceeds receivAccount and that are not deleted
                        // change.
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            string strApplyDate = dt.Rows[0]["ApplyDate"].ToString();
                            strSql = "update ProdInfo set Age = @Age where ProdCode= @ProdCode and DeleteFlag= 0 and Age > @AccountReceiv";
                            var paras = new SqlCeParameter[3] {
                                new SqlCeParameter("@ProdCode", strProdCode),
                                new SqlCeParameter("@AccountReceiv", receivAccount),
                                new SqlCeParameter("@Age", iAge),
                            };

                            sd.AddSQL(strSql, paras);
                        }

                    }
                    // The cast drops the fraction, so Quantity "2.7" becomes 2; this value feeds
                    // every price-change update below.
                    int quantity = (int)StringConvert.str2double(dr["Quantity"].ToString());
                    double accountSaleprice = StringConvert.str2double(dr["AccountSaleprice"].ToString());
                    byte isHaveRetail = StringConvert.str2int8(dr["IsHaveRetail"].ToString());
                    // IsHaveRetail 2 links the sale to a retail record: one RetailHistory row is
                    // added here, and the branches below zero quantity or price for it.
                    if (isHaveRetail == 2)
                    {
                        string strHsSql = "INSERT INTO RetailHistory (salecode,OrderCode,AccountReceiv,Code,CounterCode) " +
                            " VALUES(@salecode,@OrderCode,@AccountReceiv,@Code,@CounterCode)";
                        // Settings slot 8 supplies the bill code, the same value used as SaleBill
                        // in the SaleHistory insert.
                        var saleCode = string.Format("{0}", billSettings.GetValue(8));
                        var paras = new SqlCeParameter[5] {
                            new SqlCeParameter("@salecode",saleCode),
                            new SqlCeParameter("@OrderCode",dr["OrderCode"].ToString()),
                            new SqlCeParameter("@AccountReceiv",accountReceiv),
                            new SqlCeParameter("@Code",dr["Code"].ToString()),
                            new SqlCeParameter("@CounterCode",dr["CounterCode"].ToString())
                        };
                        sd.AddSQL(strHsSql, paras);
                    }

                    #region 按折扣改价
                    // Branch order matters: this case must be tried before discType 2 and 3, and
                    // the discType 1 case with IsOther set is checked last.
                    if (discType == 1 && isOther == 0)
                    {
                        double OldAccountSalePrice = StringConvert.str2double(dr["Sale"].ToString());
                        string strSql;

                        // Compares the new price with the row's original Sale price; a change
                        // writes both AccountSaleprice and Saleprice with the same new value.
                        if (accountSaleprice != (OldAccountSalePrice))
                        {
                            // PriceMode "0" keeps the change in RetailHistory; any other mode
                            // text, including empty, edits physical_table_List instead.
                            if (dr["PriceMode"].ToString() == "0")
                            {
                                strSql = @"update RetailHistory set AccountSaleprice=@AccountSaleprice,Saleprice=@Saleprice,Quantity=@Quantity where Code=@Code and CounterCode=@CounterCode";
                            }
                            else
                            {
                                strSql = @"update physical_table_List set AccountSaleprice=@AccountSaleprice,Saleprice=@Saleprice,Quantity=@Quantity where Code=@Code and CounterCode=@CounterCode";
                            }
                        }
                        else
                        {
                            // With an unchanged price and IsHaveRetail 2, both parameters become
                            // 0, so the update sets AccountSaleprice 0 only on rows whose
                            // Saleprice is already 0; for example, Sale 100 and AccountSaleprice
                            // 100 touch nothing priced 100.
                            if (isHaveRetail == 2)
                            {
                                accountSaleprice = 0;
                            }
                            strSql = @"update RetailHistory set AccountSaleprice=@AccountSaleprice,Quantity=@Quantity where Code=@Code and CounterCode=@CounterCode and Saleprice=@Saleprice";
                        }

                        // @Saleprice and @AccountSaleprice share one value, so the new value is
                        // written to both columns or, in the unchanged-price case, is also the
                        // match key.
                        var paras = new SqlCeParameter[5] {
                            new SqlCeParameter("@AccountSaleprice",accountSaleprice),
                            new SqlCeParameter("@Code",dr["Code"].ToString()),
                            new SqlCeParameter("@CounterCode",dr["CounterCode"].ToString()),
                            new SqlCeParameter("@Quantity",quantity),
                            new SqlCeParameter("@Saleprice",accountSaleprice)
                        };
                        sd.AddSQL(strSql, paras);
                        return true;
                    }
                    #endregion

                    #region 按照价格浮动改价
                    if (discType == 2)
                    {
                        if (isHaveRetail == 2)
                        {
                            // A retail-linked row has its quantity zeroed instead of updated from
                            // the sale row.
                            quantity = 0;
                        }
                        var sql1 = @"update RetailHistory set Quantity=@Quantity where Code=@Code and CounterCode=@CounterCode";
                        var paras = new SqlCeParameter[3] {
                            new SqlCeParameter("@Quantity", quantity),
                            new SqlCeParameter("@Code", dr["Code"].ToString()),
                            new SqlCeParameter("@CounterCode", dr["CounterCode"].ToString())
                        };
                        sd.AddSQL(sql1, paras);
                        return true;
                    }
                    #endregion

                    #region 主动指定改价
                    if (discType == 3)
                    {
                        if (isHaveRetail == 2)
                        {
                            // Retail-linked rows get both quantity and price zeroed, so the
                            // matched RetailHistory line keeps no amount.
                            quantity = 0;
                            accountSaleprice = 0;
                        }
                        var sql1 = @"update RetailHistory set Quantity=@Quantity,Saleprice=@Saleprice where Code=@Code and CounterCode=@CounterCode";
                        var paras = new SqlCeParameter[4] {
                            new SqlCeParameter("@Quantity", quantity),
                            new SqlCeParameter("@Saleprice", accountSaleprice),
                            new SqlCeParameter("@Code", dr["Code"].ToString()),
                            new SqlCeParameter("@CounterCode", dr["CounterCode"].ToString())
                        };
                        sd.AddSQL(sql1, paras);
                        return true;
                    }
                    #endregion

                    // Only the IsOther flag changes for discounted items marked as other; their
                    // prices and quantities are left alone.
                    if (discType == 1 && isOther != 0)
                    {
                        var sql1 = @"update RetailHistory set IsOther=1 where Code=@Code and CounterCode=@CounterCode";
                        var paras = new SqlCeParameter[2] {
                            new SqlCeParameter("@Code", dr["Code"].ToString()),
                            new SqlCeParameter("@CounterCode", dr["CounterCode"].ToString())
                        };
                        sd.AddSQL(sql1, paras);
                        return true;
                    }
                }
                else if (AddGifts == 2)
                {
                    // DeliverBill is matched against the row's Code, so every cart line for that
                    // delivery bill gets the same quantity.
                    var strSql = @"update tb_ShopCart set Quantity=@Quantity where DeliverBill=@DeliverBill";
                    var paras = new SqlCeParameter[2] {
                        new SqlCeParameter("@Quantity", StringConvert.str2int32(dr["Quantity"].ToString())),
                        new SqlCeParameter("@DeliverBill", dr["Code"].ToString())
                    };
                    sd.AddSQL(strSql, paras);
                }
            }
            else if (SaleWay == 4)
            {
                // Same gift split as the retail path, but here AddGifts 3 also has its own branch;
                // 4 adds nothing.
                if (AddGifts <= 1 || AddGifts > 4)
                {
                    var strCode = dr["Code"].ToString();
                    var strCounterCode = dr["CounterCode"].ToString();
                    var strOrderCode = dr["OrderCode"].ToString();
                    // The counter code comes back from a helper and is used only for the OrderCode
                    // update below; the later updates use the row's own CounterCode.
                    var strSaleCounterCode = GetSaleCountercode(strOrderCode, strCode);
                    CopyWareInfo(strCode, strCounterCode, strSaleCounterCode);
                    // An empty order code adds no OrderCode update, but the price-change branches
                    // below still run.
                    if (!string.IsNullOrEmpty(strOrderCode))
                    {
                        var strOrderSql = @"update RetailHistory set OrderCode=@OrderCode where Code=@Code and CounterCode=@CounterCode";
                        var orderParas = new SqlCeParameter[3] {
                            new SqlCeParameter("@OrderCode", strOrderCode),
                            new SqlCeParameter("@Code", strCode),
                            new SqlCeParameter("@CounterCode", strSaleCounterCode)
                        };
                        sd.AddSQL(strOrderSql, orderParas);
                    }

                    if (discType == 1 && isOther == 0)
                    {
                        // Unlike the retail path, the price is not compared with Sale; the
                        // discounted price and the truncated quantity are always written, and the
                        // cart line is then marked IsOther 3.
                        var strSql = @"update physical_table_List set Saleprice=@Saleprice,Quantity=@Quantity where Code=@Code and CounterCode=@CounterCode";
                        var paras = new SqlCeParameter[4] {
                            new SqlCeParameter("@Saleprice", StringConvert.str2double2(dr["AccountSaleprice"].ToString())),
                            new SqlCeParameter("@Code", dr["Code"].ToString()),
                            new SqlCeParameter("@CounterCode", dr["CounterCode"].ToString()),
                            new SqlCeParameter("@Quantity", (int)StringConvert.str2double2(dr["Quantity"].ToString()))
                        };
                        sd.AddSQL(strSql, paras);
                        // The second statement is built with the same Code and CounterCode, so
                        // both tables end up matched on one key pair.
                        strSql = @"update tb_ShopCart set IsOther=3 where Code=@Code and CounterCode=@CounterCode";
                        paras = new SqlCeParameter[2] {
                            new SqlCeParameter("@Code", dr["Code"].ToString()),
                            new SqlCeParameter("@CounterCode", dr["CounterCode"].ToString())
                        };
                        sd.AddSQL(strSql, paras);
                        return true;
                    }
                    if (discType == 2)
                    {
                        // Quantity goes through a double and is truncated, so "3.9" is stored as
                        // 3.
                        var strSql = @"update physical_table_List set Quantity=@Quantity where Code=@Code and CounterCode=@CounterCode";
                        var paras = new SqlCeParameter[3] {
                            new SqlCeParameter("@Quantity", (int)StringConvert.str2double(dr["Quantity"].ToString())),
                            new SqlCeParameter("@Code", dr["Code"].ToString()),
                            new SqlCeParameter("@CounterCode", dr["CounterCode"].ToString())
                        };
                        sd.AddSQL(strSql, paras);
                        return true;
                    }
                    if (discType == 3)
                    {
                        // Writes AccountSaleprice into Saleprice; no IsHaveRetail zeroing is done
                        // in the card path.
                        var strSql = @"update physical_table_List set Quantity=@Quantity,Saleprice=@Saleprice where Code=@Code and CounterCode=@CounterCode";
                        var paras = new SqlCeParameter[4] {
                            new SqlCeParameter("@Quantity", (int)StringConvert.str2double(dr["Quantity"].ToString())),
                            new SqlCeParameter("@Saleprice", StringConvert.str2double(dr["AccountSaleprice"].ToString())),
                            new SqlCeParameter("@Code", dr["Code"].ToString()),
                            new SqlCeParameter("@CounterCode", dr["CounterCode"].ToString())
                        };
                        sd.AddSQL(strSql, paras);
                        return true;
                    }
                    if (discType == 1 && isOther != 0)
                    {
                        var strSql = @"update physical_table_List set IsOther=1 where Code=@Code and CounterCode=@CounterCode";
                        var paras = new SqlCeParameter[2] {
                            new SqlCeParameter("@Code", dr["Code"].ToString()),
                            new SqlCeParameter("@CounterCode", dr["CounterCode"].ToString())
                        };
                        sd.AddSQL(strSql, paras);
                        return true;
                    }
                }
                else if (AddGifts == 2)
                {
                    // As in the retail gift branch, the row's Code is matched against DeliverBill,
                    // but in physical_table_List.
                    var strSql = @"update physical_table_List set Quantity=@Quantity where DeliverBill=@DeliverBill";
                    var paras = new SqlCeParameter[2] {
                        new SqlCeParameter("@Quantity", StringConvert.str2int32(dr["Quantity"].ToString())),
                        new SqlCeParameter("@DeliverBill", dr["Code"].ToString())
                    };
                    sd.AddSQL(strSql, paras);
                }
                else if (AddGifts == 3)
                {
                    // Moves the row to the row's own OrderCode, then marks its cart line IsOther
                    // 1.
                    var strSql = @"update physical_table_List set OrderCode=@OrderCode where Code=@Code and CounterCode=@CounterCode";
                    var paras = new SqlCeParameter[3] {
                        new SqlCeParameter("@OrderCode", dr["OrderCode"].ToString()),
                        new SqlCeParameter("@Code", dr["Code"].ToString()),
                        new SqlCeParameter("@CounterCode", dr["CounterCode"].ToString())
                    };
                    sd.AddSQL(strSql, paras);
                    strSql = @"update tb_ShopCart set IsOther=1 where Code=@Code and CounterCode=@CounterCode";
                    paras = new SqlCeParameter[2] {
                        new SqlCeParameter("@Code", dr["Code"].ToString()),
                        new SqlCeParameter("@CounterCode", dr["CounterCode"].ToString())
                    };
                    sd.AddSQL(strSql, paras);
                }
            }
            else if (SaleWay == 2 || SaleWay == 3)
            {
                // MarkType 1 with default remarks "0" is kept for sale way 3; sale way 2 switches
                // to MarkType 3 with default remarks "0;0".
                byte MarkType = 1;
                string strIds = "0";
                string strDefaultIds = "0";
                if (SaleWay == 2)
                {
                    MarkType = 3;
                    strDefaultIds = "0;0";
                }
                // Remarks may be absent from the table or empty; both cases fall back to the
                // default chosen above, so Remarks is never stored empty.
                if (dr.Table.Columns.Contains("Remarks"))
                {
                    strIds = dr["Remarks"].ToString();
                    if (strIds == "")
                    {
                        strIds = strDefaultIds;
                    }
                }
                else
                {
                    strIds = strDefaultIds;
                }

                var sql1 = @"insert into SaleHistory(Code,WareDate,Integral1,Integral2,WareCode,ProdClass,Quantity,Saleprice,GetCash,Discount,Qty,Retail,GetCharge,Balance,CounterCode,SaleBill,Sate,Cash,GetCheck,Total,OrderCode,MarkType,Remarks,Other,Sale,DiscountAmount,Num,AccountReceiv,Paid,Unpaid,DataType,CreateTime)" +
                    " values(@Code,@WareDate,@Integral1,@Integral2,@WareCode,@ProdClass,@Quantity,@Saleprice,@GetCash,@Discount,@Qty,@Retail,@GetCharge,@Balance,@CounterCode,@SaleBill,@Sate,@Cash,@GetCheck,@Total,@OrderCode,@MarkType,@Remarks,@Other,@Sale,@DiscountAmount,@Num,@AccountReceiv,@Paid,@Unpaid,@DataType,@CreateTime)";
                double sale = StringConvert.str2double(dr["Sale"].ToString());
                double accountSaleprice = StringConvert.str2double(dr["AccountSaleprice"].ToString());
                double discount = StringConvert.str2double(dr["Discount"].ToString());
                // Recomputes the discount on a ten-point scale when both prices are non-zero: Sale
                // 200 and AccountSaleprice 160 give 8; otherwise the row's own Discount is kept.
                if (sale != 0 && accountSaleprice != 0)
                {
                    discount = accountSaleprice / sale * 10;
                }
                double other = StringConvert.str2double(dr["Other"].ToString());
                // Comes after the discount step on purpose: a zero Sale becomes the account price,
                // so DiscountAmount works out to 0 and the row discount is not recomputed.
                if (sale == 0)
                {
                    sale = accountSaleprice;
                }
                // Balance and Unpaid are both Qty minus Retail, so Qty 500 and Retail 300 store
                // 200 in each; Paid repeats Retail, Cash repeats GetCash and Total repeats Qty.
                // OrderCode comes from currentOrderCode, not from the row.
                var paras = new SqlCeParameter[32] {
                    new SqlCeParameter("@Code", dr["Code"].ToString()),
                    new SqlCeParameter("@WareDate", dr["WareDate"].ToString()),
                    new SqlCeParameter("@Integral1", StringConvert.str2int16(dr["Integral1"].ToString())),
                    new SqlCeParameter("@Integral2", StringConvert.str2int16(dr["Integral2"].ToString())),
                    new SqlCeParameter("@WareCode", StringConvert.str2int16(dr["WareCode"].ToString())),
                    new SqlCeParameter("@ProdClass", StringConvert.str2int16(dr["ProdCode"].ToString())),
                    new SqlCeParameter("@Quantity", StringConvert.str2int32(dr["Quantity"].ToString())),
                    new SqlCeParameter("@Saleprice", StringConvert.str2double(dr["AccountSaleprice"].ToString())),
                    new SqlCeParameter("@GetCash", StringConvert.str2double(dr["GetCash"].ToString())),
                    new SqlCeParameter("@Discount", discount),
                    new SqlCeParameter("@Qty", StringConvert.str2double(dr["Qty"].ToString())),
                    new SqlCeParameter("@Retail", StringConvert.str2double(dr["Retail"].ToString())),
                    new SqlCeParameter("@GetCharge", StringConvert.str2double(dr["GetCharge"].ToString())),
                    new SqlCeParameter("@Balance", StringConvert.str2double(dr["Qty"].ToString()) - StringConvert.str2double(dr["Retail"].ToString())),
                    new SqlCeParameter("@CounterCode", dr["CounterCode"].ToString()),
                    new SqlCeParameter("@SaleBill", string.Format("{0}", billSettings.GetValue(8))),
                    new SqlCeParameter("@Sate", StringConvert.str2int8(dr["Sate"].ToString())),
                    new SqlCeParameter("@Cash", StringConvert.str2double(dr["GetCash"].ToString())),
                    new SqlCeParameter("@GetCheck", StringConvert.str2double(dr["GetCheck"].ToString())),
                    new SqlCeParameter("@Total", StringConvert.str2double(dr["Qty"].ToString())),
                    new SqlCeParameter("@OrderCode", currentOrderCode),
                    new SqlCeParameter("@MarkType", MarkType),
                    new SqlCeParameter("@Remarks", strIds),
                    new SqlCeParameter("@Other", other),
                    new SqlCeParameter("@Sale", sale),
                    new SqlCeParameter("@DiscountAmount", sale - accountSaleprice),
                    new SqlCeParameter("@Num", StringConvert.str2int32(dr["Quantity"].ToString())),
                    new SqlCeParameter("@AccountReceiv", receivAccount),
                    new SqlCeParameter("@Paid", StringConvert.str2double(dr["Retail"].ToString())),
                    new SqlCeParameter("@Unpaid", StringConvert.str2double(dr["Qty"].ToString()) - StringConvert.str2double(dr["Retail"].ToString())),
                    new SqlCeParameter("@DataType", dataRelations128_1_256),
                    new SqlCeParameter("@CreateTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"))
                };
                // The insert is added without an early return, so this path always ends with the
                // false from flag.
                sd.AddSQL(sql1, paras);
            }

            return flag;
        }
    }
}
