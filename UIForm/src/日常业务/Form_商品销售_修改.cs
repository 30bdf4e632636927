/*
 * Fills this edit form from the selected row of the owning sale form's grid so that a sold item's
 * parameters can be changed. ShowCurrentRow is the entry point: it reads the row's pricing mode,
 * shows the matching panel, and hands off to LoadMaterialPriceRow for mode 0, clickload for mode 1
 * or clickload2 for mode 2. It passes each of them a flag that makes clickload and clickload2 skip
 * their work when true. The loaders read the shared rowIndex field and m_SaleForm's column
 * objects, copy cell values into text boxes and keep derived figures in control Tags. Last, the
 * row's class code is looked up as a rate row, which feeds SetRateUnit and the window title built
 * by autoname.
 */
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
            // Fills the mode 1 panel, the sp_ controls, from the grid row at rowIndex; passing
            // true returns at once and leaves every control as it was.
            if (a)
            {
                return;
            }

            // The promotion text and total are filled only when the row carries a promotion code;
            // otherwise sp_promotion keeps whatever it already held.
            if (!string.IsNullOrEmpty(Convert.ToString(m_SaleForm.DataGrid.Rows[rowIndex].Cells[m_SaleForm.cxcode.Index].Value)))
            {
                sp_promotion.Text = m_SaleForm.DataGrid.Rows[rowIndex].Cells[m_SaleForm.cxnum.Index].Value + "件 " + m_SaleForm.DataGrid.Rows[rowIndex].Cells[m_SaleForm.cxname.Index].Value;
                int cishu = Utility.StringConvert.str2int32(Convert.ToString(m_SaleForm.DataGrid.Rows[rowIndex].Cells[m_SaleForm.cxnum.Index].Value));
                double youhuijia = Utility.StringConvert.str2double(Convert.ToString(m_SaleForm.DataGrid.Rows[rowIndex].Cells[m_SaleForm.cxoffprice.Index].Value));
                double zong = cishu * youhuijia;
                // The Tag holds the promotion total as count times per-item discount, e.g. 2 items
                // at 15.5 off give "31.00".
                sp_promotion.Tag = zong.ToString("0.00");
            }

            sp_countername.Text = Convert.ToString(m_SaleForm.DataGrid.Rows[rowIndex].Cells[m_SaleForm.countername.Index].Value);
            sp_warecode.Text = Convert.ToString(m_SaleForm.DataGrid.Rows[rowIndex].Cells[m_SaleForm.warecode.Index].Value);
            sp_warename.Text = Convert.ToString(m_SaleForm.DataGrid.Rows[rowIndex].Cells[m_SaleForm.warename.Index].Value);
            sp_oldrate.Text = Convert.ToString(m_SaleForm.DataGrid.Rows[rowIndex].Cells[m_SaleForm.rate.Index].Value);
            sp_unitprice.Text = Convert.ToString(m_SaleForm.DataGrid.Rows[rowIndex].Cells[m_SaleForm.salepriceone.Index].Value);
            sp_salenum.Text = Convert.ToString(m_SaleForm.DataGrid.Rows[rowIndex].Cells[m_SaleForm.amount.Index].Value);
            sp_salenum.Tag = Convert.ToString(m_SaleForm.DataGrid.Rows[rowIndex].Cells[m_SaleForm.oldamount.Index].Value);
            // The Tag gets the price text divided by the count, e.g. 300 / 3 = 100; the division
            // is on doubles, so a count that parses to zero gives Infinity or NaN rather than an
            // exception.
            sp_unitprice.Tag = Utility.StringConvert.str2double(sp_unitprice.Text) / Utility.StringConvert.str2double(sp_salenum.Text);
            // sp_oldrate and sp_rate are both read from the same rate cell, so they show equal
            // values until the user edits one.
            sp_rate.Text = Convert.ToString(m_SaleForm.DataGrid.Rows[rowIndex].Cells[m_SaleForm.rate.Index].Value);
            //计算机应收
            sp_warefcprice.Text = Convert.ToString(m_SaleForm.DataGrid.Rows[rowIndex].Cells[m_SaleForm.realmoney.Index].Value);

            sp_remark.Text = Convert.ToString(m_SaleForm.DataGrid.Rows[rowIndex].Cells[m_SaleForm.remark.Index].Value);
        }

        void clickload2(bool a = false)
        {
            // Fills the mode 2 panel, the f2f_ controls; as in clickload, passing true skips all
            // of it.
            if (a)
            {
                return;
            }
            if (!string.IsNullOrEmpty(Convert.ToString(m_SaleForm.DataGrid.Rows[rowIndex].Cells[m_SaleForm.cxcode.Index].Value)))
            {
                f2f_promotion.Text = m_SaleForm.DataGrid.Rows[rowIndex].Cells[m_SaleForm.cxnum.Index].Value + "件 " + m_SaleForm.DataGrid.Rows[rowIndex].Cells[m_SaleForm.cxname.Index].Value;
                int cishu = Utility.StringConvert.str2int32(Convert.ToString(m_SaleForm.DataGrid.Rows[rowIndex].Cells[m_SaleForm.cxnum.Index].Value));
                double youhuijia = Utility.StringConvert.str2double(Convert.ToString(m_SaleForm.DataGrid.Rows[rowIndex].Cells[m_SaleForm.cxoffprice.Index].Value));
                double zong = cishu * youhuijia;
                f2f_promotion.Tag = zong.ToString("0.00");
            }
            f2f_lostrate.Text = Convert.ToString(m_SaleForm.DataGrid.Rows[rowIndex].Cells[m_SaleForm.lostrate.Index].Value);
            f2f_totalotherprice.Text = Convert.ToString(m_SaleForm.DataGrid.Rows[rowIndex].Cells[m_SaleForm.totalotherprice.Index].Value);
            f2f_countername.Text = Convert.ToString(m_SaleForm.DataGrid.Rows[rowIndex].Cells[m_SaleForm.countername.Index].Value);
            f2f_warecode.Text = Convert.ToString(m_SaleForm.DataGrid.Rows[rowIndex].Cells[m_SaleForm.warecode.Index].Value);
            f2f_warename.Text = Convert.ToString(m_SaleForm.DataGrid.Rows[rowIndex].Cells[m_SaleForm.warename.Index].Value);
            // For weight, gold price, fee and total price, the "old" cell is preferred and the
            // current cell is used only when the old cell is null, so a row that has never been
            // changed shows its current values as the originals.
            if (m_SaleForm.DataGrid.Rows[rowIndex].Cells[m_SaleForm.oldweight.Index].Value == null)
            {
                f2f_oldweight.Text = Convert.ToString(m_SaleForm.DataGrid.Rows[rowIndex].Cells[m_SaleForm.weight.Index].Value);
            }
            else
            {
                f2f_oldweight.Text = Convert.ToString(m_SaleForm.DataGrid.Rows[rowIndex].Cells[m_SaleForm.oldweight.Index].Value);
            }
            if (m_SaleForm.DataGrid.Rows[rowIndex].Cells[m_SaleForm.oldgoldprice.Index].Value == null)
            {
                f2f_oldgoldperzhi.Text = Convert.ToString(m_SaleForm.DataGrid.Rows[rowIndex].Cells[m_SaleForm.salegoldprice.Index].Value);
            }
            else
            {
                f2f_oldgoldperzhi.Text = Convert.ToString(m_SaleForm.DataGrid.Rows[rowIndex].Cells[m_SaleForm.oldgoldprice.Index].Value);
            }

            // Here the order is the other way round: salepriceone is shown when present and
            // realmoney only when salepriceone is null.
            if (m_SaleForm.DataGrid.Rows[rowIndex].Cells[m_SaleForm.salepriceone.Index].Value == null)
            {
                f2f_sumprice.Text = Convert.ToString(m_SaleForm.DataGrid.Rows[rowIndex].Cells[m_SaleForm.realmoney.Index].Value);
            }
            else
            {
                f2f_sumprice.Text = Convert.ToString(m_SaleForm.DataGrid.Rows[rowIndex].Cells[m_SaleForm.salepriceone.Index].Value);
            }

            oldxs_salepriceone.Text = Convert.ToString(m_SaleForm.DataGrid.Rows[rowIndex].Cells[m_SaleForm.oldfcsaleprice.Index].Value);
            //折扣比例
            double fcsaleprice = Utility.StringConvert.str2double(Convert.ToString(m_SaleForm.DataGrid.Rows[rowIndex].Cells[m_SaleForm.fcsaleprice.Index].Value));
            // The rate is the current price over the original price on a scale of ten, e.g. 800 /
            // 1000 * 10 = "8.00"; an original price of zero shows "0.00" instead of dividing.
            if (Utility.StringConvert.str2double(oldxs_salepriceone.Text) != 0)
            {
                f2f_rate.Text = (fcsaleprice / Utility.StringConvert.str2double(oldxs_salepriceone.Text) * 10).ToString("0.00");
            }
            else
            {
                f2f_rate.Text = "0.00";
            }
            double weighttemp = Utility.StringConvert.str2double(f2f_oldweight.Text);
            //工费计算
            double feetemp = 0;
            // feetemp is the total fee for the line, taken from the old fee when there is one, and
            // is turned into a per-gram figure below when the unit is by weight.
            if (m_SaleForm.DataGrid.Rows[rowIndex].Cells[m_SaleForm.oldfee.Index].Value == null)
            {
                feetemp = Utility.StringConvert.str2double(Convert.ToString(m_SaleForm.DataGrid.Rows[rowIndex].Cells[m_SaleForm.fee.Index].Value));
            }
            else
            {
                feetemp = Utility.StringConvert.str2double(Convert.ToString(m_SaleForm.DataGrid.Rows[rowIndex].Cells[m_SaleForm.oldfee.Index].Value));
            }

            // The label follows the cell's Value: "0" means a per-piece fee shown as is; any other
            // value means per gram, e.g. a fee of 120 on 4 g gives "30.00", and a zero weight
            // gives "0.00".
            if (Convert.ToString(m_SaleForm.DataGrid.Rows[rowIndex].Cells[m_SaleForm.salefeeunit.Index].Value) == "0")
            {
                lbOldFeeUnit.Text = "工费:按件";
                lbOldFeeUnit.Tag = "0";
                f2f_oldfee.Text = feetemp.ToString("0.00");
            }
            else
            {
                lbOldFeeUnit.Text = "工费:按克";
                lbOldFeeUnit.Tag = "1";
                if (weighttemp != 0)
                {
                    f2f_oldfee.Text = (feetemp / weighttemp).ToString("0.00");
                }
                else
                {
                    f2f_oldfee.Text = 0.ToString("0.00");
                }
            }
            // The cell Tag is seeded from its Value only when it is still null, so a Tag that is
            // already set is kept and takes precedence over the Value from here on.
            if (m_SaleForm.DataGrid.Rows[rowIndex].Cells[m_SaleForm.salefeeunit.Index].Tag == null)
            {
                m_SaleForm.DataGrid.Rows[rowIndex].Cells[m_SaleForm.salefeeunit.Index].Tag = m_SaleForm.DataGrid.Rows[rowIndex].Cells[m_SaleForm.salefeeunit.Index].Value;
            }

            // The fee unit combo box index comes from the Tag, so "0" selects the first entry and
            // "1" the second.
            f2f_feeunit.SelectedIndex = Utility.StringConvert.str2int8(Convert.ToString(m_SaleForm.DataGrid.Rows[rowIndex].Cells[m_SaleForm.salefeeunit.Index].Tag));

            // This recomputes f2f_oldfee from the Tag and overwrites the figure set just above,
            // while lbOldFeeUnit still reflects the Value, so the two can disagree when Tag and
            // Value differ.
            if (Convert.ToString(m_SaleForm.DataGrid.Rows[rowIndex].Cells[m_SaleForm.salefeeunit.Index].Tag) == "0")
            {
                f2f_oldfee.Text = feetemp.ToString("0.00");
            }
            else
            {
                if (weighttemp != 0)
                {
                    f2f_oldfee.Text = (feetemp / weighttemp).ToString("0.00");
                }
                else
                {
                    f2f_oldfee.Text = 0.ToString("0.00");
                }
            }
            //数量和件数
            f2f_amount.Text = Convert.ToString(m_SaleForm.DataGrid.Rows[rowIndex].Cells[m_SaleForm.amount.Index].Value);
            f2f_totalsale.Text = Convert.ToString(m_SaleForm.DataGrid.Rows[rowIndex].Cells[m_SaleForm.weight.Index].Value);
            f2f_salegoldperzhi.Text = Convert.ToString(m_SaleForm.DataGrid.Rows[rowIndex].Cells[m_SaleForm.salegoldprice.Index].Value);
            f2f_xs_warefcprice.Text = Convert.ToString(m_SaleForm.DataGrid.Rows[rowIndex].Cells[m_SaleForm.fcsaleprice.Index].Value);

            #region 回填克工费计算
            // Unlike the old fee above, this uses the current fee cell and the current weight
            // shown in f2f_totalsale.
            double fee = Utility.StringConvert.str2double(Convert.ToString(m_SaleForm.DataGrid.Rows[rowIndex].Cells[m_SaleForm.fee.Index].Value));
            double weight = Utility.StringConvert.str2double(f2f_totalsale.Text);
            double temp = 1;
            // temp is the fee cell's Tag divided by ten, falling back to 1 when the Tag is empty
            // or parses to zero; it is used only for txremark2.
            if (!string.IsNullOrEmpty(Convert.ToString(m_SaleForm.DataGrid.Rows[rowIndex].Cells[m_SaleForm.fee.Index].Tag)))
            {
                temp = Utility.StringConvert.str2double(Convert.ToString(m_SaleForm.DataGrid.Rows[rowIndex].Cells[m_SaleForm.fee.Index].Tag)) / 10;
            }
            if (temp == 0)
            {
                temp = 1;
            }
            // A Tag of "8" gives temp 0.8 and shows "8.00"; an empty Tag shows "10.00".
            txremark2.Text = (temp * 10).ToString("0.00");
            // Same per-piece or per-gram split as the old fee, decided by the salefeeunit Tag; a
            // zero weight shows "0.00" rather than dividing.
            if (Convert.ToString(m_SaleForm.DataGrid.Rows[rowIndex].Cells[m_SaleForm.salefeeunit.Index].Tag) == "0")
            {
                f2f_fee.Text = fee.ToString("0.00");
            }
            else
            {
                if (weight != 0)
                {
                    f2f_fee.Text = (fee / weight).ToString("0.00");
                }
                else
                {
                    f2f_fee.Text = 0.ToString("0.00");
                }
            }
            #endregion

            f2f_realmoney.Text = Convert.ToString(m_SaleForm.DataGrid.Rows[rowIndex].Cells[m_SaleForm.realmoney.Index].Value);
            f2f_remark.Text = Convert.ToString(m_SaleForm.DataGrid.Rows[rowIndex].Cells[m_SaleForm.remark.Index].Value);
        }

        private void ShowCurrentRow(bool a = false)
        {
            // With no current cell there is no row to edit, so the form's controls are left
            // unchanged.
            if (m_SaleForm.DataGrid.CurrentCell == null)
            {
                return;
            }
            //显示输入对话框
            try
            {
                // The row index is stored in a field that clickload, LoadMaterialPriceRow and clickload2
                // all read. It must be set before any of them runs.
                rowIndex = m_SaleForm.DataGrid.CurrentCell.RowIndex;
                // A row whose sale type cell is null is refused with a warning before any mode or
                // field is read.
                if (m_SaleForm.DataGrid.Rows[rowIndex].Cells[m_SaleForm.saletype.Index].Value == null)
                {
                    Utility.DialogUtil.Show("当前记录销售类型被删,不能修改,请撤销记录!", "警告");
                    return;
                }

                //判定销售方式
                lbWareTypeCode.Text = Convert.ToString(m_SaleForm.DataGrid.Rows[rowIndex].Cells[m_SaleForm.waretypecode.Index].Value);
                // The mode is read from the salepricemode cell: 0, 1 and 2 each pick a panel and a
                // loader; a mode that indexes pricingModeNames but is none of these leaves the
                // panels and fields as they were.
                m_专柜标记 = Utility.StringConvert.str2int8(Convert.ToString(m_SaleForm.DataGrid.Rows[rowIndex].Cells[m_SaleForm.salepricemode.Index].Value));

                // The mode indexes pricingModeNames directly. A mode outside that array throws, and the
                // catch below shows only the exception message.
                this.lbPricingMode.Text = pricingModeNames[m_专柜标记];
                this.lbPricingMode.Tag = m_专柜标记;
                tb_saletype.Text = Convert.ToString(m_SaleForm.DataGrid.Rows[rowIndex].Cells[m_SaleForm.saletype.Index].Value);
                //销售查询方式 一口价
                if (m_专柜标记 == 0)
                {
                    //显示
                    panelMode0.Visible = true;
                    panelMode1.Visible = false;
                    panelMode2.Visible = false;
                    // The appraisal fee controls are switched only for the "销售" sale type; in
                    // every mode exactly one of the three fee boxes is shown and filled from
                    // GetLostFee, and other sale types keep their earlier visibility.
                    if (tb_saletype.Text == "销售")
                    {
                        lbAppraisalFee0.Visible = true;
                        dj_oldrealmoney.Visible = true;
                        dj_oldrealmoney.Text = m_SaleForm.GetLostFee();

                        lbAppraisalFee1.Visible = false;
                        sp_salefee.Visible = false;
                        lbAppraisalFee2.Visible = false;
                        xs_warefcprice.Visible = false;
                    }
                    LoadMaterialPriceRow(a);
                }
                else if (m_专柜标记 == 1)
                {
                    //显示
                    panelMode0.Visible = false;
                    panelMode1.Visible = true;
                    panelMode2.Visible = false;
                    if (tb_saletype.Text == "销售")
                    {
                        lbAppraisalFee0.Visible = false;
                        dj_oldrealmoney.Visible = false;

                        lbAppraisalFee1.Visible = true;
                        sp_salefee.Visible = true;
                        sp_salefee.Text = m_SaleForm.GetLostFee();
                        lbAppraisalFee2.Visible = false;
                        xs_warefcprice.Visible = false;
                    }
                    clickload(a);
                }
                else if (m_专柜标记 == 2)
                {
                    //显示
                    panelMode0.Visible = false;
                    panelMode1.Visible = false;
                    panelMode2.Visible = true;
                    if (tb_saletype.Text == "销售")
                    {
                        lbAppraisalFee0.Visible = false;
                        dj_oldrealmoney.Visible = false;

                        lbAppraisalFee1.Visible = false;
                        sp_salefee.Visible = false;
                        lbAppraisalFee2.Visible = true;
                        xs_warefcprice.Visible = true;
                        xs_warefcprice.Text = m_SaleForm.GetLostFee();
                    }
                    clickload2(a);
                }

                // This runs for every mode, after the mode-specific loader, and looks up the rate
                // row by the trimmed class code.
                wzbh.Text = Convert.ToString(this.m_SaleForm.DataGrid.Rows[rowIndex].Cells[m_SaleForm.classcode.Index].Value);
                wareRateRow = m_SaleForm.GetWareRate(wzbh.Text.Trim());
                // When no rate row is found, the title becomes an error message, and SetRateUnit
                // and autoname are skipped.
                if (wareRateRow == null)
                {
                    this.Text = "款账号未找到!";
                }
                else
                {
                    SetRateUnit();
                    autoname(wareRateRow);
                }

            }
            catch (Exception ee)
            {
                // Any exception in loading, including an out-of-range mode index, is reported only
                // by its message, and the form keeps whatever fields were filled before the
                // failure.
                MessageBox.Show(ee.Message);
            }
        }

        /// <summary>
        /// //组合窗体标题
        /// </summary>
        void autoname(DataRow assay)
        {
            // With a null rate row the title is left unchanged.
            if (assay == null)
            {
                return;
            }
            StringBuilder sb = new StringBuilder();
            // The title begins with a permission word that depends only on whether signer_right_dt
            // is non-null.
            if (m_SaleForm.signer_right_dt != null)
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
            // Two different columns decide the suffix: a label pricing type of "0" means normal
            // pricing; otherwise a price-list pricing type of "1" appends the ratio as "%牌价", e.g.
            // "90%牌价", and any other value appends it as "%标签".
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

            // The built text replaces the whole window title, including any error text set earlier
            // by ShowCurrentRow.
            this.Text = sb.ToString();
        }
        #endregion
    }
}
