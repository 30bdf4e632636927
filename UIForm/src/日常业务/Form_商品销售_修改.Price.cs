/*
 * Edits the current row of the owning sale form's grid from this dialog. The row is edited in one
 * of three ways, chosen by m_专柜标记: 0 for gold, 1 for ornaments, and any other value for F2F.
 * ChangePriceonfee (case 0) and ChangePriceonfee2 (case 1) recalculate the linked dialog fields
 * whenever one input changes. ModifyPrice then writes those fields into the grid row and hands the
 * old amount to m_SaleForm.ReCalPrice. The F-key handlers run the OK handler before moving to
 * another row, so the current row is applied first. Approval swaps m_SaleForm.cur_right_dt to the
 * signer's table before fetching rates.
 */
using System;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using UIForm.对话框;
using Utility;
using Business;
using UIForm.Controller;
using SystemConfignamespace;

namespace UIForm.日常业务
{
    /// <summary>
    /// 修改零售信息界面
    /// </summary>
    public partial class Form_商品销售_修改 : BaseForm
    {

        #region 私有函数模块
        //更改零售价格
        private void ModifyPrice()
        {
            if( m_SaleForm.CheckRightV2( Resourcesimpl.GetString( 6880 ), false ) )
            {
                if( m_SaleForm.DataGrid.CurrentCell == null)
                {
                    return;
                }
                // Read before any cell is written, so the fee already in the row is added back
                // into each new real-money amount below.
                double beforeprice = StringConvert.str2double2(m_SaleForm.GetLostFee());         //改之前的鉴定费（为了不改鉴定费）
                double oldrealmoney = 0;
                int i = m_SaleForm.DataGrid.CurrentCell.RowIndex;
                //1.金料时
                if (m_专柜标记 == 0)
                {
                    // dj_oldrealmoney holds the row's amount before the edit. It is subtracted
                    // below so that only the change in price enters realmoney.
                    oldrealmoney = StringConvert.str2double2(dj_oldrealmoney.Text);
                    string twaretype = m_SaleForm.DataGrid.Rows[i].Cells[m_SaleForm.waretype.Index].Value.ToString();
                    //如果新重量不等于老重量
                    if (dj_newweight.Text.Trim() != dj_weight.Text.Trim())
                    {
                        if (twaretype == Resourcesimpl.GetString( 12260 ) || twaretype == Resourcesimpl.GetString( 20034 ))
                        {
                            // A prompt appears only when the weight changed, the ware type matches
                            // one of the two resource values, and leftweightflag is non-zero. A
                            // Yes or No answer sets the row's leftweightflag cell to one of those
                            // two values.
                            if (SystemConfig.leftweightflag == 0)
                            {
                                object lv = m_SaleForm.DataGrid.Rows[i].Cells[m_SaleForm.leftweightflag.Index].Value;
                            }
                            else
                            {
                                if (MessageBox.Show(Resourcesimpl.GetString( 271848 ), Resourcesimpl.GetString( 135098 ), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                                {
                                    m_SaleForm.DataGrid.Rows[i].Cells[m_SaleForm.leftweightflag.Index].Value = Resourcesimpl.GetString( 12260 );
                                }
                                else
                                {
                                    m_SaleForm.DataGrid.Rows[i].Cells[m_SaleForm.leftweightflag.Index].Value = Resourcesimpl.GetString( 20034 );
                                }
                            }
                        }
                    }
                    //更新重量
                    m_SaleForm.DataGrid.Rows[i].Cells[m_SaleForm.weight.Index].Value = dj_newweight.Text;//新重量
                    m_SaleForm.DataGrid.Rows[i].Cells[m_SaleForm.oldweight.Index].Value = dj_weight.Text;//老重量
                    m_SaleForm.DataGrid.Rows[i].Cells[m_SaleForm.salegoldprice.Index].Value = dj_salegoldperzhi.Text;    //新折后金价
                    m_SaleForm.DataGrid.Rows[i].Cells[m_SaleForm.oldgoldprice.Index].Value = dj_oldgoldperzhi.Text;  //老折后金价
                    m_SaleForm.DataGrid.Rows[i].Cells[m_SaleForm.fee.Index].Value = tb_fee.Text;          //费用
                    // tb_fee2.Tag is filled by ChangePriceonfee from GetTotalSaleFee2. It stays
                    // empty unless that method has run.
                    m_SaleForm.DataGrid.Rows[i].Cells[m_SaleForm.fee2.Index].Value = Convert.ToString(tb_fee2.Tag);          //费用
                    //更新成本
                    //新成本
                    double pweight = 0;
                    //老重量
                    double pgoldprice = StringConvert.str2double(dj_weight.Text);
                    //旧成本
                    double sumcost = StringConvert.str2double(Convert.ToString(m_SaleForm.DataGrid.Rows[i].Cells[m_SaleForm.salecost.Index].Tag));
                    //新克重
                    double w2 = StringConvert.str2double(dj_newweight.Text);

                    //按新克重计算成本
                    pweight = WarePriceCalTool.GetPartCostPrice(sumcost, pgoldprice, w2, 0, 0, 0, 0, true);
                    // When the helper returns 0, the salecost cell keeps its earlier value.
                    if (pweight != 0)//成本不为0时更新
                    {                        
                        m_SaleForm.DataGrid.Rows[i].Cells[m_SaleForm.salecost.Index].Value = pweight.ToString(Resourcesimpl.GetString( 47690 ));
                    }
                    //更新升水、其他价格
                    double realmoney = StringConvert.str2double2(tb_warefcprice.Text) + beforeprice - oldrealmoney;
                    m_SaleForm.DataGrid.Rows[i].Cells[m_SaleForm.realmoney.Index].Value = realmoney.ToString(Resourcesimpl.GetString( 47690 ));
                    m_SaleForm.DataGrid.Rows[i].Cells[m_SaleForm.salepriceone.Index].Value = dj_unitprice.Text;   //饰品单价
                    double saleprice = StringConvert.str2double(dj_unitprice.Text);
                    double sumrealmoney = StringConvert.str2double(tb_warefcprice.Text);
                    m_SaleForm.DataGrid.Rows[i].Cells[m_SaleForm.rate.Index].Value = WarePriceCalTool.GetRate(saleprice, sumrealmoney).ToString(Resourcesimpl.GetString( 47690 ));//折扣

                    //更新数量

                    int num = StringConvert.str2int32(dj_amount.Text);
                    //如果数量为空则设置为1
                    if (num == 0)
                    {
                        num = 1;
                    }
                    m_SaleForm.DataGrid.Rows[i].Cells[m_SaleForm.amount.Index].Value = num;
                    // The Tag keeps the selected fee-unit index, not its text.
                    m_SaleForm.DataGrid.Rows[i].Cells[m_SaleForm.salefeeunit.Index].Tag = txfeeunit.SelectedIndex;
                    m_SaleForm.DataGrid.Rows[i].Cells[m_SaleForm.remark.Index].Value = dj_memo.Text;
                }
                //2.饰品时
                else if (m_专柜标记 == 1)
                {
                    //更改升水费用
                    oldrealmoney = StringConvert.str2double2(sp_salefee.Text);
                    //更改数量
                    int num = StringConvert.str2int32(sp_salenum.Text);
                    if (num == 0)
                    {
                        num = 1;
                    }
                    m_SaleForm.DataGrid.Rows[i].Cells[m_SaleForm.amount.Index].Value = num;
                    //金条散
                    if (Convert.ToString(m_SaleForm.DataGrid.Rows[i].Cells[m_SaleForm.multiflag.Index].Value) == Resourcesimpl.GetString( 21340 ) && Convert.ToString(m_SaleForm.DataGrid.Rows[i].Cells[m_SaleForm.saletype.Index].Value) == Resourcesimpl.GetString( 271924 ))
                    {
                        m_SaleForm.DataGrid.Rows[i].Cells[m_SaleForm.salecost.Index].Value = (StringConvert.str2double2(Convert.ToString(m_SaleForm.DataGrid.Rows[i].Cells[m_SaleForm.salecost.Index].Tag)) * StringConvert.str2double(sp_salenum.Text)).ToString();
                    }
                    m_SaleForm.DataGrid.Rows[i].Cells[m_SaleForm.rate.Index].Value = sp_rate.Text;
                    m_SaleForm.DataGrid.Rows[i].Cells[m_SaleForm.salepriceone.Index].Value = sp_unitprice.Text;
                    //更新升水
                    double realmoney = StringConvert.str2double2(sp_warefcprice.Text) + beforeprice - oldrealmoney;
                    m_SaleForm.DataGrid.Rows[i].Cells[m_SaleForm.realmoney.Index].Value = realmoney.ToString(Resourcesimpl.GetString( 47690 ));
                    m_SaleForm.DataGrid.Rows[i].Cells[m_SaleForm.remark.Index].Value = sp_remark.Text;
                }
                //3.F2F时
                else
                {
                    // In the F2F case the old amount comes from xs_warefcprice. The new F2F price
                    // plus the prior fee, minus that amount, becomes the fcsaleprice cell.
                    oldrealmoney = StringConvert.str2double2( xs_warefcprice.Text );
                    m_SaleForm.DataGrid.Rows[i].Cells[m_SaleForm.salegoldprice.Index].Value = f2f_salegoldperzhi.Text;    //新折后金价
                    m_SaleForm.DataGrid.Rows[i].Cells[m_SaleForm.oldgoldprice.Index].Value = f2f_oldgoldperzhi.Text;   //老折后金价
                    double saleprice = StringConvert.str2double2(f2f_xs_warefcprice.Text) + beforeprice - oldrealmoney;
                    m_SaleForm.DataGrid.Rows[i].Cells[m_SaleForm.fcsaleprice.Index].Value = saleprice.ToString( Resourcesimpl.GetString( 47690 ) );    //升水销售价单价
                    m_SaleForm.DataGrid.Rows[i].Cells[m_SaleForm.oldfcsaleprice.Index].Value = oldxs_salepriceone.Text;   //升水原始单价

                    double fee = 0;
                    // Fee is recomputed from the fee input, the total and the fee unit, with 10 as
                    // the last argument. The result replaces the fee cell rather than copying
                    // f2f_fee.
                    fee = WarePriceCalTool.GetTotalSaleFee( StringConvert.str2double( f2f_fee.Text ), StringConvert.str2double( f2f_totalsale.Text ), f2f_feeunit.SelectedIndex, 10 );              //重新计算费用


                    m_SaleForm.DataGrid.Rows[i].Cells[m_SaleForm.fee.Index].Value = fee.ToString( Resourcesimpl.GetString( 47690 ) );    //费用
                    // The fee cell's Tag carries the txremark2 text alongside the numeric fee.
                    m_SaleForm.DataGrid.Rows[i].Cells[m_SaleForm.fee.Index].Tag = txremark2.Text;    //一口价折扣

                    m_SaleForm.DataGrid.Rows[i].Cells[m_SaleForm.realmoney.Index].Value = f2f_realmoney.Text;    //实收金额
                    m_SaleForm.DataGrid.Rows[i].Cells[m_SaleForm.salepriceone.Index].Value = f2f_sumprice.Text;    //饰品单价
                    double totalacc = StringConvert.str2double( f2f_sumprice.Text );
                    // The rate is real money over the sum price on a scale of 10. For example, 900
                    // / 1000 × 10 = 9. A sum of 0 takes the resource value instead, which avoids
                    // dividing by zero.
                    if( totalacc != 0 )
                    {
                        m_SaleForm.DataGrid.Rows[i].Cells[m_SaleForm.rate.Index].Value = ( StringConvert.str2double( f2f_realmoney.Text ) / totalacc * 10 ).ToString( Resourcesimpl.GetString( 47690 ) );  //折扣
                    }
                    else
                    {
                        m_SaleForm.DataGrid.Rows[i].Cells[m_SaleForm.rate.Index].Value = Resourcesimpl.GetString( 149002 );  //折扣
                    }
                    double f2fAmount = StringConvert.str2double( f2f_amount.Text );
                    // As in the other cases, a zero or unparsable amount becomes 1.
                    if( f2fAmount == 0 )
                    {
                        f2fAmount = 1;
                    }
                    m_SaleForm.DataGrid.Rows[i].Cells[m_SaleForm.amount.Index].Value = f2fAmount.ToString( Resourcesimpl.GetString( 181970 ) );    //数量
                    m_SaleForm.DataGrid.Rows[i].Cells[m_SaleForm.remark.Index].Value = f2f_remark.Text;    //备注

                    m_SaleForm.DataGrid.Rows[i].Cells[m_SaleForm.lostrate.Index].Value = f2f_lostrate.Text;//损耗                   
                    m_SaleForm.DataGrid.Rows[i].Cells[m_SaleForm.totalotherprice.Index].Value = f2f_totalotherprice.Text;//其他费用
                    m_SaleForm.DataGrid.Rows[i].Cells[m_SaleForm.salefeeunit.Index].Tag = f2f_feeunit.SelectedIndex;//费用单位类型

                }
                //实收金额为0的自动设置为赠送       
                double sum = StringConvert.str2double( m_SaleForm.DataGrid.Rows[i].Cells[m_SaleForm.realmoney.Index].Value.ToString());
                // A zero amount switches the row to the resource 25958 sale type with Tag 5 and
                // overwrites its price and fee cells with resource 81594.
                if (sum == 0)
                {
                    m_SaleForm.DataGrid.Rows[i].Cells[m_SaleForm.saletype.Index].Value = Resourcesimpl.GetString( 25958 );
                    m_SaleForm.DataGrid.Rows[i].Cells[m_SaleForm.saletype.Index].Tag = 5;
                    m_SaleForm.DataGrid.Rows[i].Cells[m_SaleForm.salegoldprice.Index].Value = Resourcesimpl.GetString( 81594 );
                    m_SaleForm.DataGrid.Rows[i].Cells[m_SaleForm.fcsaleprice.Index].Value = Resourcesimpl.GetString( 81594 );
                    m_SaleForm.DataGrid.Rows[i].Cells[m_SaleForm.fee.Index].Value = Resourcesimpl.GetString( 81594 );
                    m_SaleForm.DataGrid.Rows[i].Cells[m_SaleForm.fee2.Index].Value = Resourcesimpl.GetString( 81594 );
                }
                //如果设置为特殊这里要复原
                if (tb_saletype.Text == Resourcesimpl.GetString( 25958 ) && sum != 0)
                {
                    m_SaleForm.DataGrid.Rows[i].Cells[m_SaleForm.saletype.Index].Value = Resourcesimpl.GetString( 271924 );
                    m_SaleForm.DataGrid.Rows[i].Cells[m_SaleForm.saletype.Index].Tag = 0;
                }
                //4.修改鉴定费
                m_SaleForm.ReCalPrice(oldrealmoney);
                // Bit value 8 of SalebilldetailPrint suppresses formatDisplayData. For example, 12
                // & 8 = 8 skips it, while 4 & 8 = 0 calls it for row i.
                if( ( SystemConfig.SalebilldetailPrint & 8 ) == 0 )
                {
                    //计算显示小计
                    m_SaleForm.formatDisplayData(i);
                }
            }
        }



        #endregion

        #region 全局快捷键
        //按上一条记录
        private void glkey_updataprice(object sender, EventArgs e)
        {
            if( m_SaleForm.DataGrid.CurrentCell == null
                || m_SaleForm.DataGrid.CurrentCell.RowIndex <= 0 )
            {
                return;
            }
            // Must run before the cell moves, because the OK handler works on whichever row is
            // current.
            btn_ok_Click( btn_ok, EventArgs.Empty );
            int i = m_SaleForm.DataGrid.CurrentCell.RowIndex;
            m_SaleForm.DataGrid.CurrentCell = m_SaleForm.DataGrid.Rows[i - 1].Cells[0];
            ShowCurrentRow( false );
        }//按下一条记录
        /// <summary>
        /// Mirrors glkey_updataprice, but stops on the last row and moves one row down.
        /// </summary>
        private void glkey_downprice( object sender, EventArgs e )
        {
            if( m_SaleForm.DataGrid.CurrentCell == null
                || m_SaleForm.DataGrid.CurrentCell.RowIndex >= (m_SaleForm.DataGrid.Rows.Count - 1) )
            {
                return;
            }
            btn_ok_Click( btn_ok, EventArgs.Empty );
            int i = m_SaleForm.DataGrid.CurrentCell.RowIndex;
            m_SaleForm.DataGrid.CurrentCell = m_SaleForm.DataGrid.Rows[i + 1].Cells[0];
            ShowCurrentRow( false );
        }

        /// <summary>
        /// Maps function keys to this dialog's actions. F3, F6 and F9 to F11 do nothing. F7 passes
        /// null arguments, which glkey_updataprice does not read.
        /// </summary>
        private void Form_Key_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.F2:
                    bornts_Click(null, null);
                    break;
                case Keys.F3:

                    break;
                case Keys.F4:
                    bornspts_Click(null, null);   //按F4切换折扣签批
                    break;
                case Keys.F5:
                    truncateToTens_Click(null, null);
                    break;
                case Keys.F6:

                    break;
                case Keys.F7:
                    glkey_updataprice(null, null);
                    break;
                case Keys.F8:
                    glkey_downprice(this, EventArgs.Empty);
                    break;
                case Keys.F9:
                    break;
                case Keys.F10:

                    break;
                case Keys.F11:

                    break;
                case Keys.F12:
                    btn_ok_Click(this, EventArgs.Empty);
                    break;
                default:
                    break;
            }
        }

        //验单签名
        private void bornspts_Click(object sender, EventArgs e)
        {
            if( m_SaleForm.CheckRightV2( Resourcesimpl.GetString( 6884 ), false ) )
            {
                Form_商品销售_打折签批 f = new Form_商品销售_打折签批();
                if (f.ShowDialog() == DialogResult.OK)
                {
                    string err;
                    m_SaleForm.signer_right_dt = EmpRateRightSetController.GetOpcodeRightV2(f.OpCode, out err);
                    if (m_SaleForm.signer_right_dt == null)
                    {
                        // No rights table was found for the entered code, so nothing is swapped
                        // and RateSigner is left unchanged.
                        DialogUtil.Show(Resourcesimpl.GetString( 271932 ), Resourcesimpl.GetString( 14212 ));
                        return;
                    }
                    RateSigner = f.OpCode;  //暂时记录最后一次折扣签批的工号     
                    DataTable cur_dt = m_SaleForm.cur_right_dt;           //记录当前用户
                    m_SaleForm.cur_right_dt = m_SaleForm.signer_right_dt;  //使用签批人权限
                    // GetWareRate runs while cur_right_dt is the signer's table. On success the
                    // signer's table remains current; only the null path below puts the user's
                    // table back.
                    dt_spare = m_SaleForm.GetWareRate(wzbh.Text.Trim()); 
                    if (dt_spare == null)
                    {
                        m_SaleForm.cur_right_dt = cur_dt;                     //还原权限
                        DialogUtil.Show(Resourcesimpl.GetString( 271988 ), Resourcesimpl.GetString( 113180 ));
                        return;
                    }
                    // RebuildRate receives the table just fetched, which is also kept in dt_spare.
                    RebuildRate(dt_spare);

                }

            }
        }
        //金额抹零到十位
        private void truncateToTens_Click(object sender, EventArgs e)
        {
            if( m_SaleForm.CheckRightV2( Resourcesimpl.GetString( 6888 ), false ) )
            {
                double recost;
                if (m_专柜标记 == 0)
                {
                    // The int cast drops the fraction and integer division drops the units. For
                    // example, 1237.8 → 1237 → 123 → 1230. Negative values move toward zero:
                    // -1237.8 → -1230.
                    recost = (int)StringConvert.str2double(tb_warefcprice.Text) / 10 * 10;
                    tb_warefcprice.Text = recost.ToString( Resourcesimpl.GetString( 47690 ));
                    bornts_Click(tb_warefcprice, EventArgs.Empty);
                }
                else if (m_专柜标记 == 1)
                {
                    recost = (int)StringConvert.str2double(sp_warefcprice.Text) / 10 * 10;
                    sp_warefcprice.Text = recost.ToString( Resourcesimpl.GetString( 47690 ));
                    bornts_Click(sp_warefcprice, EventArgs.Empty);
                }
                else
                {
                    recost = (int)StringConvert.str2double(f2f_realmoney.Text) / 10 * 10;
                    f2f_realmoney.Text = recost.ToString( Resourcesimpl.GetString( 47690 ));
                    bornts_Click(f2f_realmoney, EventArgs.Empty);
                }
            }
        }
        #endregion


        /// <summary>
        /// Fixes the dialog size and border and centres it on screen. It then loads the current row
        /// through ShowCurrentRow(true).
        /// </summary>
        private void InitFormLayout()
        {
            Size = new System.Drawing.Size(632, 380);

            FormBorderStyle = FormBorderStyle.FixedDialog;
            // lbtag1 and lbtag2 are both placed at lb1's location, so the three labels overlap.
            lbtag1.Location = this.lb1.Location;
            lbtag2.Location = this.lb1.Location;
            StartPosition = FormStartPosition.CenterScreen;
            ShowCurrentRow( true );
        }

        //窗见加载
        private void Form_Alter_Load( object sender, EventArgs e )
        {
            InitFormLayout();
        }

        #region 单件修改
        //费用变化时重新计算升水
        private void ChangePriceonfee( object obj )
        {
            if( m_SaleForm.CheckRightV2( Resourcesimpl.GetString( 6892 ), false ) )
            {
                try
                {
                    TextBox newTextBox = null;

                    if (obj is TextBox)
                    {
                        //拿到引用
                        newTextBox = obj as TextBox;
                        // Rewrites the changed box as a parsed, formatted number first, so
                        // non-numeric input is normalised before the other boxes are read.
                        newTextBox.Text = StringConvert.str2double(newTextBox.Text).ToString( Resourcesimpl.GetString( 47690 ));
                    }

                    //新重量
                    double oldsale = StringConvert.str2double(dj_newweight.Text);
                    //原重量
                    double weight = StringConvert.str2double(dj_weight.Text);
                    //新折后金价
                    double salegoldperzhi = StringConvert.str2double(dj_salegoldperzhi.Text);
                    //老折后金价
                    double oldgoldperzhi = StringConvert.str2double(dj_oldgoldperzhi.Text);
                    double goldprice = StringConvert.str2double(dj_unitprice.Text);
                    double price = StringConvert.str2double(tb_warefcprice.Text);
                    //费用单价
                    double feeprice = StringConvert.str2double(tb_goldprice.Text);
                    //其他价格
                    double otherprice = StringConvert.str2double(dj_otherprice.Text);
                    //损耗
                    double fascia = StringConvert.str2double(tb_lostrate.Text);
                    //费用
                    double fee = StringConvert.str2double(tb_fee.Text);
                    //数量 
                    double amount = StringConvert.str2double(dj_amount.Text);
                    // A quantity of 0 or less is treated as 1, and the box is reset to the
                    // resource text.
                    if (amount <= 0)
                    {
                        amount = 1;
                        dj_amount.Text = Resourcesimpl.GetString( 7736 );
                    }
                    //折扣
                    double rate = StringConvert.str2double(tb_fee2.Text??"");
                    //费用单位
                    byte feeunit = 0;
                    byte rateUnit = 0;
                    double fee2 = 0;
                    // fee2 is derived from the tb_fee2 rate and the amount. It is stored in
                    // tb_fee2.Tag, where ModifyPrice reads it.
                    fee2 = WarePriceCalTool.GetTotalSaleFee2(rate, amount);
                    tb_fee2.Tag = fee2.ToString( Resourcesimpl.GetString( 47690 ));
                    //重量或数量改变，联动更改单价
                    if (newTextBox == dj_newweight || newTextBox == dj_amount)
                    {
                        rateUnit = StringConvert.str2int8(Convert.ToString(cbSaleRateOne.Tag));
                        goldprice = WarePriceCalTool.GetSalePriceOneByWeight(oldsale, oldgoldperzhi, otherprice, rate, (int)amount, rateUnit, 10);                    
                        dj_unitprice.Text = goldprice.ToString( Resourcesimpl.GetString( 47690 ));
                    }

                    //得到费用单位
                    feeunit = (byte)txfeeunit.SelectedIndex;
                    //新重量不能大于当前重量
                    if (oldsale > weight)
                    {
                        DialogUtil.Show(Resourcesimpl.GetString( 272080 ), Resourcesimpl.GetString( 14212 ));
                        dj_newweight.Text = dj_weight.Text;
                        return;
                    }

                    // A negative loss rate is reported and clamped to 0 before it is written back.
                    if (fascia < 0)
                    {
                        DialogUtil.Show(Resourcesimpl.GetString( 272102 ), Resourcesimpl.GetString( 14212 ));
                        fascia = 0;
                    }
                    tb_lostrate.Text = fascia.ToString( Resourcesimpl.GetString( 47690 ));
                    //修改售价的时候，反算金价
                    if (newTextBox == tb_warefcprice)
                    {
                        fee = WarePriceCalTool.GetTotalSaleFee(otherprice, oldsale, feeunit, fascia);
                        if (fee == 0)
                        {
                            fee = StringConvert.str2double(tb_fee.Text);
                        }             
                        //计算金价
                        salegoldperzhi = WarePriceCalTool.GetGoldPrice(price, fee, fee2, oldsale);
                        tb_fee.Text = fee.ToString( Resourcesimpl.GetString( 47690 ));
                        dj_salegoldperzhi.Text = salegoldperzhi.ToString( Resourcesimpl.GetString( 47690 ));
                    }
                    else
                    {
                        //修改费用单价
                        if (newTextBox == tb_goldprice)
                        {
                            // When the fee unit price is edited, the total fee is computed from it
                            // with 10 as the rate argument, and the loss rate is derived from the
                            // fee price and the other price.
                            fee = WarePriceCalTool.GetTotalSaleFee(feeprice, oldsale, feeunit, 10);
                            fascia = WarePriceCalTool.GetSaleFeeRate(feeprice, otherprice);
                            tb_lostrate.Text = fascia.ToString( Resourcesimpl.GetString( 47690 ));
                        }
                        //修改费用时反算费用单价和比率
                        else if (newTextBox == tb_fee)
                        {
                            // When the total fee is edited, the method works back to the unit
                            // price and the loss rate, so the three boxes stay consistent.
                            feeprice = WarePriceCalTool.GetSaleFee(fee, oldsale, feeunit);
                            fascia = WarePriceCalTool.GetSaleFeeRate(feeprice, otherprice);
                            tb_goldprice.Text = feeprice.ToString( Resourcesimpl.GetString( 47690 ));
                            tb_lostrate.Text = fascia.ToString( Resourcesimpl.GetString( 47690 ));
                        }
                        //费用发生变化则用更改后的费用来计算升水                     
                        else
                        {
                            // Any other box, or a null sender, rebuilds the fee from the other
                            // price and the loss rate. A result of 0 keeps the typed fee.
                            fee = WarePriceCalTool.GetTotalSaleFee(otherprice, oldsale, feeunit, fascia);
                            if (fee == 0)
                            {
                                fee = StringConvert.str2double(tb_fee.Text);
                            }
                        }
                        //计算升水
                        price = WarePriceCalTool.GetWarePrice(oldsale, salegoldperzhi, fee, fee2);
                        tb_fee.Text = fee.ToString( Resourcesimpl.GetString( 47690 ));
                        tb_warefcprice.Text = SystemConfig.ToMoney4Yuan(price, Resourcesimpl.GetString( 47690 ));
                        //损耗变化时更新费用单价
                        if (newTextBox == tb_lostrate)
                        {
                            // For example, other price 300 and loss rate 2 give 300 × 2 / 10 = 60
                            // as the new fee unit price.
                            tb_goldprice.Text = (otherprice * fascia / 10).ToString( Resourcesimpl.GetString( 47690 ));
                        }
                    }
                }
                catch( Exception er )
                {
                    MessageBox.Show( er.Message );
                }
            }
        }

        /// <summary>
        /// Case 1 recalculation, gated by CheckRightV2. As in ChangePriceonfee, the changed box is
        /// reformatted first and identified by reference. Unlike ChangePriceonfee, no exception is
        /// caught here.
        /// </summary>
        private void ChangePriceonfee2( object obj )
        {
            if( m_SaleForm.CheckRightV2( Resourcesimpl.GetString( 6896 ), false ) )
            {
            //拿到引用
            TextBox newTextBox = null;
            if (obj is TextBox)
            {
                //拿到引用
                newTextBox = obj as TextBox;
                newTextBox.Text = StringConvert.str2double(newTextBox.Text).ToString( Resourcesimpl.GetString( 47690 ));
            }

            //销售价单价
            double dj_salepriceone = StringConvert.str2double(sp_unitprice.Text);
            //数量
            double num = StringConvert.str2double(sp_salenum.Text);
            if (num <= 0)
            {
                num = 1;
                sp_salenum.Text = Resourcesimpl.GetString( 7736 );
            }
            //原数量
            double oldnum = StringConvert.str2double(Convert.ToString(sp_salenum.Tag));
            //销售价折扣
            double rate = StringConvert.str2double(sp_rate.Text);
            //原销售价
            double oldprice = StringConvert.str2double(sp_warefcprice.Text);
            //销售价单价原价
            double newprice = (double)sp_unitprice.Tag;

            string issale = tb_saletype.Text;
            // With the resource 271488 sale type, the quantity may not rise above the original. It
            // is reset to the original and the method returns without further recalculation.
            if (issale == Resourcesimpl.GetString( 271488 ) && num > oldnum)
            {
                DialogUtil.Show(Resourcesimpl.GetString( 272130 ), Resourcesimpl.GetString( 14212 ));
                num = oldnum;
                sp_salenum.Text = oldnum.ToString();
                return;
            }
            //修改了数量
            if (newTextBox == sp_salenum)
            {
                // The unit price follows the quantity. For example, 3 items at a base of 200 give
                // 600.
                dj_salepriceone = num * newprice;
                sp_unitprice.Text = dj_salepriceone.ToString( Resourcesimpl.GetString( 47690 ));
            }
            //修改了销售价
            if (newTextBox == sp_warefcprice)
            {
                // A typed sale price only updates the rate. For example, 850 / 1000 × 10 = 8.5.
                // The early return keeps the typed price from being overwritten below.
                if (dj_salepriceone != 0 && num != 0)
                {
                    rate = (oldprice / dj_salepriceone) * 10;
                    sp_rate.Text = rate.ToString( Resourcesimpl.GetString( 47690 ));
                }
                return;
            }
            // For rate, unit price or quantity edits, the price is rebuilt as unit price × rate /
            // 10. For example, 1000 × 8.5 / 10 = 850, which is then formatted with ToMoney4Yuan.
            oldprice = dj_salepriceone * rate / 10;
            sp_warefcprice.Text = SystemConfig.ToMoney4Yuan(oldprice, Resourcesimpl.GetString( 47690 ));
            }
        }

        #endregion
    }
}
