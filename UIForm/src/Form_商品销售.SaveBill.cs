/*
 * Checks, builds and submits a sales bill from the form's grid and input controls. CheckBillData
 * checks the rows and clerk before a save. SaveBill and UpdateBill first reset some per-row cell
 * tags. They then join three XML parts with one separator string: the head from GetBillHeadXml,
 * the payment from GetPayInfoXml and the grid rows. They pass this, with the member code and
 * counter shop codes, to SaleHistoryInfoController. Both share SaleBillNum, UtbsJPE7XgH and
 * g6bsJaU3qFs, and both clear the last two in their finally blocks.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using System.Runtime.CompilerServices;
using UIForm.Controller;
using Utility;
using SystemDicts;
using System.Speech.Synthesis;
using SystemConfignamespace;
using System.Drawing.Printing;
using ApServer4Udp;
using library = JjbOHKXEKmIFRLQArK.gRbgL7erXs9OBJTntB;
namespace UIForm
{
    /// <summary>
    /// 商品销售单窗口
    /// </summary>
    public partial class Form_商品销售 : 对话框.BaseForm
    {
        #region 保存销售单
        /// <summary>
        /// Returns false after showing a dialog in any of these cases: the grid is empty, the clerk
        /// text is empty, a row of an ordinary sale type has a zero amount, or the special
        /// sale-type codes across rows are inconsistent. Otherwise returns true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CheckBillData()
        {
            if (dataGridView.Rows.Count == 0)
            {
                DialogUtil.Show(library.JkasadZj6aU(292266), library.JkasadZj6aU(14212));
                return false;
            }
            string saler = cboClerk.Text;
            if (string.IsNullOrEmpty(saler))
            {
                DialogUtil.Show(library.JkasadZj6aU(292292));
                cboClerk.Focus();
                return false;
            }
            byte saletypeflag = 0;
            byte dzflag = 0;
            // Set once before the loop, so a row with no tag on its sale-type cell is judged by
            // the previous row's code. The first row uses this initial value.
            string saleTypeCode = library.JkasadZj6aU(20034);
            for (int i = 0; i < dataGridView.Rows.Count; i++)
            {
                if (dataGridView.Rows[i].Cells[saletype.Index].Tag != null)
                {
                    saleTypeCode = dataGridView.Rows[i].Cells[saletype.Index].Tag.ToString();
                }

                // Rows with this code only raise saletypeflag, and the continue skips the
                // zero-amount check for them.
                if (saleTypeCode == library.JkasadZj6aU(12260))
                {
                    saletypeflag = 1;
                    continue;
                }

                // dzflag only records the last of the two matched codes: 1 or 2, with later rows
                // overwriting earlier ones. It is never reset to 0, so 0 means no row matched
                // either code.
                if (saleTypeCode == library.JkasadZj6aU(21340))
                    dzflag = 1;
                else if (saleTypeCode == library.JkasadZj6aU(24920))
                    dzflag = 2;
                else
                {
                    // The cast truncates toward zero, so an amount of 0.5 or -0.7 becomes 0 and is
                    // rejected just like an empty quantity.
                    int amount2 = (int)Utility.StringConvert.str2double(dataGridView.Rows[i].Cells[amount.Index].Value.ToString());
                    if (amount2 == 0)
                    {
                        // The message gets a 1-based row number, so the third grid row is reported
                        // as 3.
                        DialogUtil.Show(string.Format(library.JkasadZj6aU(292324), (i + 1)), library.JkasadZj6aU(14212));
                        return false;
                    }
                }
            }
            // A row of the first special code needs at least one row of either of the other two
            // codes.
            if (saletypeflag == 1 && dzflag == 0)
            {
                DialogUtil.Show(library.JkasadZj6aU(292570), library.JkasadZj6aU(14212));
                return false;
            }
            // Fails when no row has the first special code and the last matching code was the one
            // that sets dzflag to 1. When dzflag is 2, this check passes.
            if (saletypeflag == 0 && dzflag == 1)
            {
                DialogUtil.Show(library.JkasadZj6aU(292614), library.JkasadZj6aU(14212));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Fills an Xml2Map from config, login user, form controls and several form fields, then
        /// returns it as XML. As a side effect, it writes the computed detail amount back into
        /// VWTsJAxOfgF before that table is serialized into the same map.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetBillHeadXml(string guid)
        {
            Xml2Map map1 = new Xml2Map();
            map1.SetValue(library.JkasadZj6aU(14320), SystemConfig.shopcode);
            map1.SetValue(library.JkasadZj6aU(292644), dtpSaleDate.Value.ToString(library.JkasadZj6aU(19516)));
            map1.SetValue(library.JkasadZj6aU(292664), Utility.StringDealer.GetSubItemValue_sx(cboClerk.Text, 0));
            map1.SetValue(library.JkasadZj6aU(292682), txtAssistantClerk.Text);
            map1.SetValue(library.JkasadZj6aU(23422), Utility.LoginUser.UserCode);
            map1.SetValue(library.JkasadZj6aU(292700), txtTotalRealMoney.Text);
            map1.SetValue(library.JkasadZj6aU(292732), txtAssistantClerk2.Text);

            double totalMoney = Utility.StringConvert.str2double2(txtTotalRealMoney.Text);

            double detailMoney = 0;

            if (VWTsJAxOfgF != null)
            {
                DataRow[] rows = VWTsJAxOfgF.Select(library.JkasadZj6aU(292752));
                if (rows.Length > 0)
                {
                    // Only the first matching row is used, less JG4sJXNS2Tx. For example, a row
                    // value of 120 with JG4sJXNS2Tx at 20 gives 100.
                    detailMoney = Utility.StringConvert.str2double2(rows[0][library.JkasadZj6aU(112336)].ToString()) - JG4sJXNS2Tx;
                }
            }
            // The cap compares magnitudes. A detail of 150 against a total of 100 becomes 100,
            // while 80 against 100 is kept. A detail of 0 is never capped.
            if (detailMoney != 0 && Math.Abs(detailMoney) > Math.Abs(totalMoney))
            {
                detailMoney = totalMoney;
                Utility.DataGridViewToXml.ModifyByValue(VWTsJAxOfgF, library.JkasadZj6aU(292752), library.JkasadZj6aU(112336), detailMoney + "");
            }
            else
            {
                Utility.DataGridViewToXml.ModifyByValue(VWTsJAxOfgF, library.JkasadZj6aU(292752), library.JkasadZj6aU(112336), detailMoney + "");
            }

            map1.SetValue(library.JkasadZj6aU(292772), detailMoney);
            map1.SetValue(library.JkasadZj6aU(84956), totalMoney);
            map1.SetValue(library.JkasadZj6aU(292802), Utility.XMLDataSetConverter.DataTableToXML(VWTsJAxOfgF, false));
            map1.SetValue(library.JkasadZj6aU(292822), LU1sgKN5hmL.Tag + "");

            map1.SetValue(library.JkasadZj6aU(292848), SaleBillNum);
            // Stays 0 when SystemConfig.bcmode is off. For back entry, the radio button picks 1 or
            // 2. Otherwise GetShiftFlag decides from the current clock.
            int isbeforeday = 0;
            if (SystemConfig.bcmode)
            {
                if (chkBackEntry.Checked)
                {
                    isbeforeday = rbBeforeShiftChange.Checked ? 1 : 2;
                }
                else
                {
                    isbeforeday = GetShiftFlag();
                }
            }
            map1.SetValue(library.JkasadZj6aU(51404), isbeforeday);
            map1.SetValue(library.JkasadZj6aU(292872), NvQsCIf3LUw.Text);
            map1.SetValue(library.JkasadZj6aU(292896), hoCsJIvayCV);

            // A null or empty selection writes blank pay code and name. nymsJrFSyTE is written in
            // both branches.
            if (!string.IsNullOrEmpty(cboPayType.SelectedValue + ""))
            {
                map1.SetValue(library.JkasadZj6aU(292920), cboPayType.SelectedValue + "");
                map1.SetValue(library.JkasadZj6aU(292940), cboPayType.Text);
                map1.SetValue(library.JkasadZj6aU(83896), nymsJrFSyTE);
            }
            else
            {
                map1.SetValue(library.JkasadZj6aU(292920), "");
                map1.SetValue(library.JkasadZj6aU(292940), "");
                map1.SetValue(library.JkasadZj6aU(83896), nymsJrFSyTE);
            }
            map1.SetValue(library.JkasadZj6aU(292960), rWnsJH3x4ti);
            map1.SetValue(library.JkasadZj6aU(172480), suqsJNSssxB);
            map1.SetValue(library.JkasadZj6aU(292978), GGAsJKA34Hm);
            // The caller supplies the guid: SaveBill makes a new one and UpdateBill passes
            // billGuid.
            map1.SetValue(library.JkasadZj6aU(13632), guid);
            return map1.ToXml();
        }

        /// <summary>
        /// 判定当前时间是否在交班时间之前 1 为之前  2为之后
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int GetShiftFlag()
        {
            int iszr = 0;
            DateTime strat = Convert.ToDateTime(SystemConfig.jbtime);
            DateTime dtime = System.DateTime.Now;
            // Only the hour and minute of SystemConfig.jbtime are compared, so its date part and
            // the current seconds are ignored. With jbtime at 18:30, a time of 18:30:59 gives 1
            // and 18:31 gives 2.
            if (dtime.Hour < strat.Hour || (dtime.Hour == strat.Hour && dtime.Minute <= strat.Minute))
            {
                iszr = 1;
            }
            else
            {
                iszr = 2;
            }
            return iszr;
        }

        /// <summary>
        /// Collects payment control texts and two control Tags, then adds the numeric pay type from
        /// GetPayType.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetPayInfoXml()
        {
            Xml2Map map1 = new Xml2Map();
            map1.SetValue(library.JkasadZj6aU(120562), hxusgVRG0XO.Text);
            map1.SetValue(library.JkasadZj6aU(19778), iiZsgLWI8i1.Text);
            map1.SetValue(library.JkasadZj6aU(289932), Y5rsg3HdWn9.Text);
            map1.SetValue(library.JkasadZj6aU(150952), WUusglf09J7.Text);
            map1.SetValue(library.JkasadZj6aU(120584), iiZsgLWI8i1.Tag + "");
            map1.SetValue(library.JkasadZj6aU(99448), oUMsgN2tGb7.Text);
            map1.SetValue(library.JkasadZj6aU(293000), haIsgAtgsh1.Text);
            map1.SetValue(library.JkasadZj6aU(253708), LU1sgKN5hmL.Text);
            map1.SetValue(library.JkasadZj6aU(293020), zQnsgHaDQSg.Text);
            map1.SetValue(library.JkasadZj6aU(231548), fm0sgr8gvCP.Text);
            map1.SetValue(library.JkasadZj6aU(100696), MFUsgIvYKna.Text);
            map1.SetValue(library.JkasadZj6aU(293042), zQnsgHaDQSg.Tag?.ToString() ?? "");
            map1.SetValue(library.JkasadZj6aU(293072), zdfsC8wqk1a.Text);
            byte paytype = GetPayType();
            map1.SetValue(library.JkasadZj6aU(293090), paytype);
            return map1.ToXml();
        }

        /// <summary>
        /// Returns 0 when hxusgVRG0XO has text, which takes precedence over the combo. Returns 1
        /// when no pay type is selected, the combo's table is empty or no row matches. Otherwise
        /// returns 3 or 2, depending on one column of the first matching row.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private byte GetPayType()
        {
            string payway = hxusgVRG0XO.Text;
            if (!string.IsNullOrEmpty(payway))
                return 0;
            payway = cboPayType.SelectedValue + "";
            if (string.IsNullOrEmpty(payway))
                return 1;
            // Requires cboPayType.DataSource to be a DataTable or null. Any other source type
            // makes this cast throw InvalidCastException.
            DataTable dtpaytype = (DataTable)cboPayType.DataSource;
            if (dtpaytype == null || dtpaytype.Rows.Count == 0)
                return 1;
            string filter = string.Format(library.JkasadZj6aU(82624), payway);
            DataRow[] rows = dtpaytype.Select(filter);
            if (rows.Length >= 1)
            {
                if (rows[0][library.JkasadZj6aU(256334)].ToString() == library.JkasadZj6aU(12260))
                    return 3;
                else
                    return 2;
            }
            return 1;
        }

        /// <summary>
        /// 保存销售单
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool SaveBill()
        {
            // flag is only set by the controller call, so an exception after a successful save
            // still returns true.
            string msg = "";
            bool flag = false;
            try
            {
                //清空要修改datagridview中列的值
                for (int i = 0; i < dataGridView.Rows.Count; i++)
                {
                    // The first cell is looked up by column name and the others by column index.
                    // rowid keeps an existing tag and only defaults to 0 when it has none.
                    dataGridView.Rows[i].Cells[library.JkasadZj6aU(100716)].Tag = null;
                    dataGridView.Rows[i].Cells[cxnum.Index].Tag = null;
                    if (dataGridView.Rows[i].Cells[rowid.Index].Tag == null)
                    {
                        dataGridView.Rows[i].Cells[rowid.Index].Tag = 0;
                    }
                    dataGridView.Rows[i].Cells[warecode.Index].Tag = null;
                    dataGridView.Rows[i].Cells[fee.Index].Tag = null;
                    dataGridView.Rows[i].Cells[salecost.Index].Tag = null;
                }
                // A bill number is only made when none is set yet. For back entry, it comes from
                // g6bsJaU3qFs when UtbsJPE7XgH is set, or from MakeBillnum with the chosen sale
                // date. Otherwise it uses the current date.
                if (string.IsNullOrEmpty(SaleBillNum))
                {
                    if (chkBackEntry.Checked)
                    {
                        if (UtbsJPE7XgH == true)
                        {
                            SaleBillNum = g6bsJaU3qFs;
                            // suqsJNSssxB is filled from g6bsJaU3qFs and the shop code only when
                            // it is still empty, so an existing value is kept.
                            if (string.IsNullOrEmpty(suqsJNSssxB))
                            {
                                suqsJNSssxB = string.Format(library.JkasadZj6aU(293116), g6bsJaU3qFs, SystemConfig.shopcode);
                            }
                        }
                        else
                        {
                            SaleBillNum = UIForm.Controller.SysBillMakerController.MakeBillnum(BillType.SaleBill, dtpSaleDate.Value.ToString(library.JkasadZj6aU(19516)), out msg);
                        }
                    }
                    else
                    {
                        SaleBillNum = UIForm.Controller.SysBillMakerController.MakeBillnum(BillType.SaleBill, System.DateTime.Now.ToString(library.JkasadZj6aU(19516)), out msg);
                    }
                }
                // Catches an empty g6bsJaU3qFs as well as a failed MakeBillnum that returned no
                // number. The finally block still runs on this early return.
                if (string.IsNullOrEmpty(SaleBillNum))
                {
                    DialogUtil.Show(library.JkasadZj6aU(293154));
                    return false;
                }

                string guid = Guid.NewGuid().ToString();
                // The order is head, payment, then grid rows, joined by the same separator string.
                string xml1 = GetBillHeadXml(guid) + library.JkasadZj6aU(6) + GetPayInfoXml() + library.JkasadZj6aU(6) + Utility.DataGridViewToXml.GetDgvToXml(dataGridView);
                //取出专柜所属门店编号
                string counterShopCodes = GetCounterShopCodes();
                string facecode = txtVipCode.Tag + "";
                string vipcode = txtVipCode.Text.Trim();
                if (chkBackEntry.Checked && UtbsJPE7XgH)
                {
                    // Add4LocalShop is used only when back entry is checked and UtbsJPE7XgH is
                    // set. Both controller calls overwrite SaleBillNum through their out
                    // parameter, on success or failure.
                    flag = UIForm.Controller.SaleHistoryInfoController.Add4LocalShop(vipcode, facecode, counterShopCodes, xml1, out SaleBillNum, out msg, guid);
                }
                else
                {
                    flag = UIForm.Controller.SaleHistoryInfoController.Add(vipcode, facecode, counterShopCodes, xml1, out SaleBillNum, out msg, guid);
                }
                if (flag)
                {
                    //升级会员
                    if (!string.IsNullOrEmpty(vipcode))
                    {
                        string errmsg;
                        // The member code is passed with the separator appended. Only the first
                        // returned row is used, and only if it has the expected column.
                        DataTable vips = UIForm.Controller.CustomController.GetUpgradeVips(vipcode + library.JkasadZj6aU(6), out errmsg);
                        if (vips != null && vips.Rows.Count >= 1 && vips.Columns.Contains(library.JkasadZj6aU(150224)))
                        {
                            string vipflag = vips.Rows[0][library.JkasadZj6aU(150224)].ToString();
                            string upgradesql = string.Format(library.JkasadZj6aU(293178), vipcode, vipflag);
                            Controller.CustomController.UpgradeVip(upgradesql, out errmsg);
                        }
                    }
                    // Runs only after the controller reports success.
                    e7XstF46POq();
                }
                else
                {
                    DialogUtil.Show(library.JkasadZj6aU(293196) + msg, library.JkasadZj6aU(85100));
                }
            }
            catch (Exception ex)
            {
                // Exceptions are shown in a plain message box instead of DialogUtil, and flag
                // keeps whatever value it had when the exception was thrown.
                MessageBox.Show(ex.Message);
            }
            finally
            {
                if (UtbsJPE7XgH)
                {
                    UtbsJPE7XgH = false;
                    g6bsJaU3qFs = "";
                }
            }
            return flag;
        }

        /// <summary>
        /// Same flow as SaveBill for an existing bill. It never makes a number, reuses billGuid and
        /// calls Edit with SaleBillNum passed by value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool UpdateBill()
        {
            string msg = "";
            bool flag = false;
            try
            {
                //清空要修改datagridview中列的值
                for (int i = 0; i < dataGridView.Rows.Count; i++)
                {
                    dataGridView.Rows[i].Cells[library.JkasadZj6aU(100716)].Tag = null;
                    dataGridView.Rows[i].Cells[cxnum.Index].Tag = null;
                    if (dataGridView.Rows[i].Cells[rowid.Index].Tag == null)
                    {
                        dataGridView.Rows[i].Cells[rowid.Index].Tag = 0;
                    }
                    dataGridView.Rows[i].Cells[warecode.Index].Tag = null;
                    dataGridView.Rows[i].Cells[fee.Index].Tag = null;
                    dataGridView.Rows[i].Cells[salecost.Index].Tag = null;
                }
                // Editing requires a bill number that is already set. An empty one stops here with
                // a dialog.
                if (string.IsNullOrEmpty(SaleBillNum))
                {
                    DialogUtil.Show(library.JkasadZj6aU(293220));
                    return false;
                }

                // Reusing billGuid instead of a new Guid ties the edited head to the same guid as
                // the stored bill.
                string guid = billGuid;
                string xml1 = GetBillHeadXml(guid) + library.JkasadZj6aU(6) + GetPayInfoXml() + library.JkasadZj6aU(6) + Utility.DataGridViewToXml.GetDgvToXml(dataGridView);
                //取出专柜所属门店编号
                string counterShopCodes = GetCounterShopCodes();
                string facecode = txtVipCode.Tag + "";
                string vipcode = txtVipCode.Text.Trim();
                flag = UIForm.Controller.SaleHistoryInfoController.Edit(vipcode, facecode, counterShopCodes, xml1, SaleBillNum, out msg, guid);
                if (flag)
                {
                    //升级会员
                    if (!string.IsNullOrEmpty(vipcode))
                    {
                        string errmsg;
                        DataTable vips = UIForm.Controller.CustomController.GetUpgradeVips(vipcode + library.JkasadZj6aU(6), out errmsg);
                        if (vips != null && vips.Rows.Count >= 1 && vips.Columns.Contains(library.JkasadZj6aU(150224)))
                        {
                            string vipflag = vips.Rows[0][library.JkasadZj6aU(150224)].ToString();
                            string upgradesql = string.Format(library.JkasadZj6aU(293178), vipcode, vipflag);
                            Controller.CustomController.UpgradeVip(upgradesql, out errmsg);
                        }
                    }
                    e7XstF46POq();
                }
                else
                {
                    DialogUtil.Show(library.JkasadZj6aU(293246) + msg, library.JkasadZj6aU(85100));
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                // Same reset as in SaveBill, although UpdateBill reads neither field on its own
                // path.
                if (UtbsJPE7XgH)
                {
                    UtbsJPE7XgH = false;
                    g6bsJaU3qFs = "";
                }
            }
            return flag;
        }
        /// <summary>
        /// Returns "" unless SystemConfig.unittype matches one specific code and the grid has rows.
        /// Otherwise it builds a separator-delimited list of the shops that own each row's counter,
        /// leaving out the current shop.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetCounterShopCodes()
        {
            if (SystemConfig.unittype != library.JkasadZj6aU(12762))
            {
                return "";
            }
            if (dataGridView.Rows.Count == 0)
            {
                return "";
            }
            // The list starts with the separator, and each code added is followed by it. For
            // example, rows in shops A, B, A and the current shop give separator, A, separator, B,
            // separator.
            string codes = library.JkasadZj6aU(26412);
            for (int i = 0; i < dataGridView.Rows.Count; i++)
            {
                string counter = dataGridView.Rows[i].Cells[countername.Index].Tag + "";
                string errmsg;
                string shopcode3 = ShopInfoController.GetShopByCounter(counter, out errmsg);
                // Contains also treats an empty shop code as present, so a counter with no shop
                // adds nothing.
                if (codes.Contains(shopcode3))
                    continue;
                if (shopcode3 != SystemConfig.shopcode)
                {
                    codes = codes + shopcode3 + library.JkasadZj6aU(26412);
                }
            }
            // When only the leading separator remains, every row belonged to the current shop or
            // to no shop, and the current shop code is returned alone.
            if (codes.Equals(library.JkasadZj6aU(26412)))
            {
                codes = SystemConfig.shopcode;
            }
            return codes;
        }
        /// <summary>
        /// Creates a new synthesizer on each call. Speak is synchronous, so the caller waits until
        /// the text has been spoken.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SpeakText(string str)
        {
            SpeechSynthesizer synth = new SpeechSynthesizer();
            synth.Speak(str);
        }
        #endregion
    }
}
