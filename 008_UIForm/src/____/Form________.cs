using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using UIForm.对话框;

namespace UIForm.日常业务
{
    /// <summary>
    /// 更改已有的卖出商品的参数
    /// </summary>
    public partial class Form_商品销售_修改 : BaseForm
    {
        #region     界面切换事件 和显示类型判定事件
        /// <summary>
        /// 首次载入窗体加载到显示窗体
        /// </summary>
        void clickload(bool a = false)
        {
            // When a is true the method returns before reading the row, so no fields are filled.
            // The caller still sets the panel visibility and title.
            if (a)
            {
                return;
            }

            // The promotion text and total are filled only when the row has a promotion code.
            // Otherwise the label keeps whatever it showed before.
            if (!string.IsNullOrEmpty(Convert.ToString(N9UssjZ2IRo.DataGrid.Rows[gU2ssp2OLDk].Cells[N9UssjZ2IRo.cxcode.Index].Value)))
            {
                smeswPANnMr.Text = N9UssjZ2IRo.DataGrid.Rows[gU2ssp2OLDk].Cells[N9UssjZ2IRo.cxnum.Index].Value + "件 " + N9UssjZ2IRo.DataGrid.Rows[gU2ssp2OLDk].Cells[N9UssjZ2IRo.cxname.Index].Value;
                int cishu = Utility.StringConvert.str2int32(Convert.ToString(N9UssjZ2IRo.DataGrid.Rows[gU2ssp2OLDk].Cells[N9UssjZ2IRo.cxnum.Index].Value));
                double youhuijia = Utility.StringConvert.str2double(Convert.ToString(N9UssjZ2IRo.DataGrid.Rows[gU2ssp2OLDk].Cells[N9UssjZ2IRo.cxoffprice.Index].Value));
                double zong = cishu * youhuijia;
                // The promotion total is count times the offer price, kept as text in Tag. For
                // example, 2 pieces at 15.5 give "31.00".
                smeswPANnMr.Tag = zong.ToString("0.00");
            }

            OvUswd0T93v.Text = Convert.ToString(N9UssjZ2IRo.DataGrid.Rows[gU2ssp2OLDk].Cells[N9UssjZ2IRo.countername.Index].Value);
            uE9swXa5YjC.Text = Convert.ToString(N9UssjZ2IRo.DataGrid.Rows[gU2ssp2OLDk].Cells[N9UssjZ2IRo.warecode.Index].Value);
            dB6swAh29OP.Text = Convert.ToString(N9UssjZ2IRo.DataGrid.Rows[gU2ssp2OLDk].Cells[N9UssjZ2IRo.warename.Index].Value);
            HJTswE4kbF2.Text = Convert.ToString(N9UssjZ2IRo.DataGrid.Rows[gU2ssp2OLDk].Cells[N9UssjZ2IRo.rate.Index].Value);
            fEPswp4yAW1.Text = Convert.ToString(N9UssjZ2IRo.DataGrid.Rows[gU2ssp2OLDk].Cells[N9UssjZ2IRo.salepriceone.Index].Value);
            u0LswvPTgn9.Text = Convert.ToString(N9UssjZ2IRo.DataGrid.Rows[gU2ssp2OLDk].Cells[N9UssjZ2IRo.amount.Index].Value);
            u0LswvPTgn9.Tag = Convert.ToString(N9UssjZ2IRo.DataGrid.Rows[gU2ssp2OLDk].Cells[N9UssjZ2IRo.oldamount.Index].Value);
            // The per-unit price is kept in Tag as a double. For example, 1200 over an amount of 3
            // gives 400.
            fEPswp4yAW1.Tag = Utility.StringConvert.str2double(fEPswp4yAW1.Text) / Utility.StringConvert.str2double(u0LswvPTgn9.Text);
            jfysw6v2nnG.Text = Convert.ToString(N9UssjZ2IRo.DataGrid.Rows[gU2ssp2OLDk].Cells[N9UssjZ2IRo.rate.Index].Value);
            //计算机应收
            dvjswgD1MFL.Text = Convert.ToString(N9UssjZ2IRo.DataGrid.Rows[gU2ssp2OLDk].Cells[N9UssjZ2IRo.realmoney.Index].Value);

            R9WswuoYGyy.Text = Convert.ToString(N9UssjZ2IRo.DataGrid.Rows[gU2ssp2OLDk].Cells[N9UssjZ2IRo.remark.Index].Value);
        }

        void clickload2(bool a = false)
        {
            // When a is true nothing is read from the row, as in clickload.
            if (a)
            {
                return;
            }
            if (!string.IsNullOrEmpty(Convert.ToString(N9UssjZ2IRo.DataGrid.Rows[gU2ssp2OLDk].Cells[N9UssjZ2IRo.cxcode.Index].Value)))
            {
                YMos0uGLcp1.Text = N9UssjZ2IRo.DataGrid.Rows[gU2ssp2OLDk].Cells[N9UssjZ2IRo.cxnum.Index].Value + "件 " + N9UssjZ2IRo.DataGrid.Rows[gU2ssp2OLDk].Cells[N9UssjZ2IRo.cxname.Index].Value;
                int cishu = Utility.StringConvert.str2int32(Convert.ToString(N9UssjZ2IRo.DataGrid.Rows[gU2ssp2OLDk].Cells[N9UssjZ2IRo.cxnum.Index].Value));
                double youhuijia = Utility.StringConvert.str2double(Convert.ToString(N9UssjZ2IRo.DataGrid.Rows[gU2ssp2OLDk].Cells[N9UssjZ2IRo.cxoffprice.Index].Value));
                double zong = cishu * youhuijia;
                YMos0uGLcp1.Tag = zong.ToString("0.00");
            }
            TL1s0AW5hix.Text = Convert.ToString(N9UssjZ2IRo.DataGrid.Rows[gU2ssp2OLDk].Cells[N9UssjZ2IRo.lostrate.Index].Value);
            jVUs0NWrK7E.Text = Convert.ToString(N9UssjZ2IRo.DataGrid.Rows[gU2ssp2OLDk].Cells[N9UssjZ2IRo.totalotherprice.Index].Value);
            L7Ms0O4qSvr.Text = Convert.ToString(N9UssjZ2IRo.DataGrid.Rows[gU2ssp2OLDk].Cells[N9UssjZ2IRo.countername.Index].Value);
            R8Js0yWfhwO.Text = Convert.ToString(N9UssjZ2IRo.DataGrid.Rows[gU2ssp2OLDk].Cells[N9UssjZ2IRo.warecode.Index].Value);
            R7Xs0JLGTQD.Text = Convert.ToString(N9UssjZ2IRo.DataGrid.Rows[gU2ssp2OLDk].Cells[N9UssjZ2IRo.warename.Index].Value);
            // The old* cells are preferred when they are set. The current weight, gold price and
            // fee are the fallback when a row has no saved original.
            if (N9UssjZ2IRo.DataGrid.Rows[gU2ssp2OLDk].Cells[N9UssjZ2IRo.oldweight.Index].Value == null)
            {
                aP6s05s0xOk.Text = Convert.ToString(N9UssjZ2IRo.DataGrid.Rows[gU2ssp2OLDk].Cells[N9UssjZ2IRo.weight.Index].Value);
            }
            else
            {
                aP6s05s0xOk.Text = Convert.ToString(N9UssjZ2IRo.DataGrid.Rows[gU2ssp2OLDk].Cells[N9UssjZ2IRo.oldweight.Index].Value);
            }
            if (N9UssjZ2IRo.DataGrid.Rows[gU2ssp2OLDk].Cells[N9UssjZ2IRo.oldgoldprice.Index].Value == null)
            {
                aAXs0o7pBr8.Text = Convert.ToString(N9UssjZ2IRo.DataGrid.Rows[gU2ssp2OLDk].Cells[N9UssjZ2IRo.salegoldprice.Index].Value);
            }
            else
            {
                aAXs0o7pBr8.Text = Convert.ToString(N9UssjZ2IRo.DataGrid.Rows[gU2ssp2OLDk].Cells[N9UssjZ2IRo.oldgoldprice.Index].Value);
            }

            // When there is no per-piece sale price, the received money is shown in its place.
            if (N9UssjZ2IRo.DataGrid.Rows[gU2ssp2OLDk].Cells[N9UssjZ2IRo.salepriceone.Index].Value == null)
            {
                F8Vs0LANVSo.Text = Convert.ToString(N9UssjZ2IRo.DataGrid.Rows[gU2ssp2OLDk].Cells[N9UssjZ2IRo.realmoney.Index].Value);
            }
            else
            {
                F8Vs0LANVSo.Text = Convert.ToString(N9UssjZ2IRo.DataGrid.Rows[gU2ssp2OLDk].Cells[N9UssjZ2IRo.salepriceone.Index].Value);
            }

            S4Es0bvcud6.Text = Convert.ToString(N9UssjZ2IRo.DataGrid.Rows[gU2ssp2OLDk].Cells[N9UssjZ2IRo.oldfcsaleprice.Index].Value);
            //折扣比例
            double fcsaleprice = Utility.StringConvert.str2double(Convert.ToString(N9UssjZ2IRo.DataGrid.Rows[gU2ssp2OLDk].Cells[N9UssjZ2IRo.fcsaleprice.Index].Value));
            // The discount is shown on a ten-point scale. For example, 900 over an original of
            // 1000 gives 9.00. A zero original shows 0.00 so that nothing is divided by zero.
            if (Utility.StringConvert.str2double(S4Es0bvcud6.Text) != 0)
            {
                iWSs0DkAc9q.Text = (fcsaleprice / Utility.StringConvert.str2double(S4Es0bvcud6.Text) * 10).ToString("0.00");
            }
            else
            {
                iWSs0DkAc9q.Text = "0.00";
            }
            double weighttemp = Utility.StringConvert.str2double(aP6s05s0xOk.Text);
            //工费计算
            double feetemp = 0;
            if (N9UssjZ2IRo.DataGrid.Rows[gU2ssp2OLDk].Cells[N9UssjZ2IRo.oldfee.Index].Value == null)
            {
                feetemp = Utility.StringConvert.str2double(Convert.ToString(N9UssjZ2IRo.DataGrid.Rows[gU2ssp2OLDk].Cells[N9UssjZ2IRo.fee.Index].Value));
            }
            else
            {
                feetemp = Utility.StringConvert.str2double(Convert.ToString(N9UssjZ2IRo.DataGrid.Rows[gU2ssp2OLDk].Cells[N9UssjZ2IRo.oldfee.Index].Value));
            }

            // A fee unit of "0" means the fee is per piece. Any other value means per gram, and
            // the stored fee total is then divided by the weight. For example, a fee of 120 over 4
            // g gives 30.00. A zero weight shows 0.00.
            if (Convert.ToString(N9UssjZ2IRo.DataGrid.Rows[gU2ssp2OLDk].Cells[N9UssjZ2IRo.salefeeunit.Index].Value) == "0")
            {
                E04s0f855t1.Text = "工费:按件";
                E04s0f855t1.Tag = "0";
                gkjs0le61FC.Text = feetemp.ToString("0.00");
            }
            else
            {
                E04s0f855t1.Text = "工费:按克";
                E04s0f855t1.Tag = "1";
                if (weighttemp != 0)
                {
                    gkjs0le61FC.Text = (feetemp / weighttemp).ToString("0.00");
                }
                else
                {
                    gkjs0le61FC.Text = 0.ToString("0.00");
                }
            }
            // The cell Tag records the fee unit only the first time this row is loaded. Later
            // loads read the unit from Tag, so a unit changed in the dialog and written back into
            // Tag survives a reload.
            if (N9UssjZ2IRo.DataGrid.Rows[gU2ssp2OLDk].Cells[N9UssjZ2IRo.salefeeunit.Index].Tag == null)
            {
                N9UssjZ2IRo.DataGrid.Rows[gU2ssp2OLDk].Cells[N9UssjZ2IRo.salefeeunit.Index].Tag = N9UssjZ2IRo.DataGrid.Rows[gU2ssp2OLDk].Cells[N9UssjZ2IRo.salefeeunit.Index].Value;
            }

            // The combo index comes from the stored Tag, not the current Value, so it matches the
            // unit recorded for this row.
            ud0s0iEfd6B.SelectedIndex = Utility.StringConvert.str2int8(Convert.ToString(N9UssjZ2IRo.DataGrid.Rows[gU2ssp2OLDk].Cells[N9UssjZ2IRo.salefeeunit.Index].Tag));

            // The fee text is filled again from the Tag unit. This overrides the value set from
            // the Value unit just above whenever the two differ.
            if (Convert.ToString(N9UssjZ2IRo.DataGrid.Rows[gU2ssp2OLDk].Cells[N9UssjZ2IRo.salefeeunit.Index].Tag) == "0")
            {
                gkjs0le61FC.Text = feetemp.ToString("0.00");
            }
            else
            {
                if (weighttemp != 0)
                {
                    gkjs0le61FC.Text = (feetemp / weighttemp).ToString("0.00");
                }
                else
                {
                    gkjs0le61FC.Text = 0.ToString("0.00");
                }
            }
            //数量和件数
            XuEs0VdhFXG.Text = Convert.ToString(N9UssjZ2IRo.DataGrid.Rows[gU2ssp2OLDk].Cells[N9UssjZ2IRo.amount.Index].Value);
            // These fields hold the current weight, gold price and sale price. The fields filled
            // above hold the old* originals.
            TuJs0Fc2s37.Text = Convert.ToString(N9UssjZ2IRo.DataGrid.Rows[gU2ssp2OLDk].Cells[N9UssjZ2IRo.weight.Index].Value);
            uKos0SO9eh1.Text = Convert.ToString(N9UssjZ2IRo.DataGrid.Rows[gU2ssp2OLDk].Cells[N9UssjZ2IRo.salegoldprice.Index].Value);
            Ip2s0nXkkIO.Text = Convert.ToString(N9UssjZ2IRo.DataGrid.Rows[gU2ssp2OLDk].Cells[N9UssjZ2IRo.fcsaleprice.Index].Value);

            #region 回填克工费计算
            double fee = Utility.StringConvert.str2double(Convert.ToString(N9UssjZ2IRo.DataGrid.Rows[gU2ssp2OLDk].Cells[N9UssjZ2IRo.fee.Index].Value));
            double weight = Utility.StringConvert.str2double(TuJs0Fc2s37.Text);
            double temp = 1;
            // The fee cell Tag holds a rate. It is divided by 10 here and multiplied by 10 for
            // display. An empty or zero Tag falls back to 1, which shows as 10.00.
            if (!string.IsNullOrEmpty(Convert.ToString(N9UssjZ2IRo.DataGrid.Rows[gU2ssp2OLDk].Cells[N9UssjZ2IRo.fee.Index].Tag)))
            {
                temp = Utility.StringConvert.str2double(Convert.ToString(N9UssjZ2IRo.DataGrid.Rows[gU2ssp2OLDk].Cells[N9UssjZ2IRo.fee.Index].Tag)) / 10;
            }
            if (temp == 0)
            {
                temp = 1;
            }
            QUcs0ZCBBDj.Text = (temp * 10).ToString("0.00");
            // The fee per unit comes from the current fee and weight, using the same Tag unit rule
            // as above.
            if (Convert.ToString(N9UssjZ2IRo.DataGrid.Rows[gU2ssp2OLDk].Cells[N9UssjZ2IRo.salefeeunit.Index].Tag) == "0")
            {
                FUss01mbi98.Text = fee.ToString("0.00");
            }
            else
            {
                if (weight != 0)
                {
                    FUss01mbi98.Text = (fee / weight).ToString("0.00");
                }
                else
                {
                    FUss01mbi98.Text = 0.ToString("0.00");
                }
            }
            #endregion

            OT9s0w0INFA.Text = Convert.ToString(N9UssjZ2IRo.DataGrid.Rows[gU2ssp2OLDk].Cells[N9UssjZ2IRo.realmoney.Index].Value);
            F3Pswz8E4Fl.Text = Convert.ToString(N9UssjZ2IRo.DataGrid.Rows[gU2ssp2OLDk].Cells[N9UssjZ2IRo.remark.Index].Value);
        }

        private void loadselectrow(bool a = false)
        {
            // Nothing is loaded unless a grid cell is selected.
            if (N9UssjZ2IRo.DataGrid.CurrentCell == null)
            {
                return;
            }
            //显示输入对话框
            try
            {
                // The row index is stored in a field that clickload, yAasstqJefW and clickload2
                // all read. It must be set before any of them runs.
                gU2ssp2OLDk = N9UssjZ2IRo.DataGrid.CurrentCell.RowIndex;
                // A row whose sale type is empty cannot be edited. The user is told to cancel it,
                // and no panel is changed.
                if (N9UssjZ2IRo.DataGrid.Rows[gU2ssp2OLDk].Cells[N9UssjZ2IRo.saletype.Index].Value == null)
                {
                    Utility.DialogUtil.Show("当前记录销售类型被删,不能修改,请撤销记录!", "警告");
                    return;
                }

                //判定销售方式
                IE6s0cLmeHR.Text = Convert.ToString(N9UssjZ2IRo.DataGrid.Rows[gU2ssp2OLDk].Cells[N9UssjZ2IRo.waretypecode.Index].Value);
                // The pricing mode picks the panel: 0 is fixed price, 1 is tag price and 2 is
                // price by weight.
                IowssR0vjrS = Utility.StringConvert.str2int8(Convert.ToString(N9UssjZ2IRo.DataGrid.Rows[gU2ssp2OLDk].Cells[N9UssjZ2IRo.salepricemode.Index].Value));

                // The mode indexes TS1ssXIWMRb directly. A mode outside that array throws, and the
                // catch below shows only the exception message.
                this.hdhss9ZGYxC.Text = TS1ssXIWMRb[IowssR0vjrS];
                this.hdhss9ZGYxC.Tag = IowssR0vjrS;
                vNSss6hCDbb.Text = Convert.ToString(N9UssjZ2IRo.DataGrid.Rows[gU2ssp2OLDk].Cells[N9UssjZ2IRo.saletype.Index].Value);
                //销售查询方式 一口价
                if (IowssR0vjrS == 0)
                {
                    //显示
                    weysw3RaKoN.Visible = true;
                    hA4swLqKekB.Visible = false;
                    siJswm9CvqM.Visible = false;
                    // The loss-fee controls are switched only for the sale type "销售". For other
                    // types they keep their earlier visibility and text.
                    if (vNSss6hCDbb.Text == "销售")
                    {
                        NrYs07ilrub.Visible = true;
                        qY1s0ERSU7V.Visible = true;
                        qY1s0ERSU7V.Text = N9UssjZ2IRo.GetLostFee();

                        pMXs0IwTSBU.Visible = false;
                        H8Ps08WprbH.Visible = false;
                        Gces0HCJBmO.Visible = false;
                        i0Ss0rOoSjL.Visible = false;
                    }
                    yAasstqJefW(a);
                }
                else if (IowssR0vjrS == 1)
                {
                    //显示
                    weysw3RaKoN.Visible = false;
                    hA4swLqKekB.Visible = true;
                    siJswm9CvqM.Visible = false;
                    if (vNSss6hCDbb.Text == "销售")
                    {
                        NrYs07ilrub.Visible = false;
                        qY1s0ERSU7V.Visible = false;

                        pMXs0IwTSBU.Visible = true;
                        H8Ps08WprbH.Visible = true;
                        H8Ps08WprbH.Text = N9UssjZ2IRo.GetLostFee();
                        Gces0HCJBmO.Visible = false;
                        i0Ss0rOoSjL.Visible = false;
                    }
                    clickload(a);
                }
                else if (IowssR0vjrS == 2)
                {
                    //显示
                    weysw3RaKoN.Visible = false;
                    hA4swLqKekB.Visible = false;
                    siJswm9CvqM.Visible = true;
                    if (vNSss6hCDbb.Text == "销售")
                    {
                        NrYs07ilrub.Visible = false;
                        qY1s0ERSU7V.Visible = false;

                        pMXs0IwTSBU.Visible = false;
                        H8Ps08WprbH.Visible = false;
                        Gces0HCJBmO.Visible = true;
                        i0Ss0rOoSjL.Visible = true;
                        i0Ss0rOoSjL.Text = N9UssjZ2IRo.GetLostFee();
                    }
                    clickload2(a);
                }

                // The class code looks up the item's rate row. When it is not found, the title
                // shows an error and the title-building steps are skipped.
                q5dswc6cK4t.Text = Convert.ToString(this.N9UssjZ2IRo.DataGrid.Rows[gU2ssp2OLDk].Cells[N9UssjZ2IRo.classcode.Index].Value);
                F0MssirxyAZ = N9UssjZ2IRo.GetWareRate(q5dswc6cK4t.Text.Trim());
                if (F0MssirxyAZ == null)
                {
                    this.Text = "款账号未找到!";
                }
                else
                {
                    TVPss52PGNe();
                    autoname(F0MssirxyAZ);
                }

            }
            catch (Exception ee)
            {
                // Any exception during loading is only shown to the user. Fields already filled
                // stay as they are.
                MessageBox.Show(ee.Message);
            }
        }

        /// <summary>
        /// //组合窗体标题
        /// </summary>
        void autoname(DataRow assay)
        {
            // The title is built only when a rate row exists.
            if (assay == null)
            {
                return;
            }
            StringBuilder sb = new StringBuilder();
            // The title starts with the permission state: "enough" when signer_right_dt is set,
            // otherwise "not enough".
            if (N9UssjZ2IRo.signer_right_dt != null)
            {
                sb.Append("权限足够");
            }
            else
            {
                sb.Append("权限不够");
            }
            sb.Append(assay["款号"].ToString());
            sb.Append(" 标签:");
            sb.Append(assay["标签"].ToString());
            sb.Append(" ");
            // A 标签计价类型 of "0" is checked first and wins over the other branches. Otherwise 牌价计价类型
            // "1" shows the ratio as a percent of the list price, and any other value shows it as
            // a percent of the tag.
            if (assay["标签计价类型"].ToString() == "0")
            {
                sb.Append("正常计价");
            }
            else if (assay["牌价计价类型"].ToString() == "1")
            {
                sb.Append(assay["标签牌价比"].ToString() + "%牌价");
            }
            else
            {
                sb.Append(assay["标签牌价比"].ToString() + "%标签");
            }

            this.Text = sb.ToString();
        }
        #endregion
    }
}
