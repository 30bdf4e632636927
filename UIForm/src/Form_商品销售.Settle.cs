/*
 * Runs the settlement side of the sales form. Changing the bottom mode combo relabels the commit
 * button and checks withdrawal rights for mode 5. It then switches between the credit and sale tab
 * views and restyles the tab buttons, using cur_index as the shared record of the highlighted tab.
 * RefreshSettleInputs zeroes the settlement amounts and sets which fields are editable from
 * comboBox1's index. SumSaleRows scans grid rows marked as sales to report a price mode, an amount
 * and a total weight.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using UIForm.对话框;
using Utility;

namespace UIForm
{
    public partial class Form_商品销售 : BaseForm
    {
        /// <summary>
        /// Indices 1, 2 and 3 get identical button labels. Index 5 goes ahead only when the first
        /// row of cur_right_dt has a storerights value other than "F".
        /// </summary>
        private void BottomComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            int tSIndex = bottomComboBox.SelectedIndex;
            switch (tSIndex)
            {
                case 0:
                    commitButton.Text = ("提交销售(F3)");
                    break;
                case 1:
                    lossReportButton.Text = ("条码挂失(Ctrl+S)");
                    commitButton.Text = ("提交挂账(F3)");
                    break;
                case 3:
                    lossReportButton.Text = ("条码挂失(Ctrl+S)");
                    commitButton.Text = ("提交挂账(F3)");
                    break;
                case 2:
                    lossReportButton.Text = ("条码挂失(Ctrl+S)");
                    commitButton.Text = ("提交挂账(F3)");
                    break;
                case 4:
                    commitButton.Text = ("提交订单(F3)");
                    break;
                case 5:
                    {
                        // A null table counts as having no rights. A non-null table is assumed to
                        // have at least one row, because Rows[0] is read directly.
                        if (cur_right_dt == null || cur_right_dt.Rows[0]["storerights"].ToString() == "F")
                        {
                            if (SystemConfignamespace.SystemConfig.unittype == "22")
                            {
                                DialogUtil.Show("网点积存商品没有提金权限,请检查", "系统提示");
                            }
                            else
                            {
                                DialogUtil.Show("网点没有提金权限,请检查", "系统提示");
                            }
                            // Setting SelectedIndex back to 0 raises this handler again for index
                            // 0, which does the tab switch and styling. Returning here stops that
                            // work from also running for index 5.
                            bottomComboBox.SelectedIndex = 0;
                            toggleButton3.Focus();
                            return;
                        }
                        commitButton.Text = ("提交提金(F3)");
                    }
                    break;
            }
            barcodeScanText.Focus();
            // Only indices 2 and 3 show the credit tab; all other indices, including 0, 1, 4 and
            // 5, show the sale tab.
            if (tSIndex == 2 || tSIndex == 3)
            {
                ShowCreditTab(tSIndex);
            }
            else
            {
                ShowSaleTab(tSIndex);
            }
            // The previously highlighted button is reset before the new one is coloured. Storing
            // tSIndex in cur_index lets the next change undo it. tableTagButtons needs an entry
            // for every index the combo can produce.
            var old_index = cur_index;
            Button oldButton = tableTagButtons[old_index];
            Button newButton = tableTagButtons[tSIndex];
            oldButton.BackColor = SystemColors.ButtonFace;
            oldButton.Font = normalTabFont;
            oldButton.UseVisualStyleBackColor = true;
            newButton.BackColor = Color.FromArgb(255, 175, 222, 248);
            newButton.Font = selectedTabFont;
            cur_index = tSIndex;
            barcodeScanText.Focus();
        }

        private void RefreshSettleInputs()
        {
            // The chained assignment resets all five amount boxes to "0.00" before the enable
            // rules run.
            textBox12.Text = textBox13.Text = textBox17.Text = textBox15.Text = textBox16.Text = ("0.00");

            if (comboBox1.SelectedIndex == 0)
            {
                checkButton.Enabled = false;
                label10.Text = ("往来:");
                // Under index 0, bottom mode 2 makes textBox19 and textBox15 editable; any other
                // mode makes textBox11 and textBox12 editable instead, never both pairs.
                if (bottomComboBox.SelectedIndex == 2)
                {
                    textBox19.Enabled = true;
                    textBox15.Enabled = true;
                    textBox11.Enabled = false;
                    textBox12.Enabled = false;
                }
                else
                {
                    textBox11.Enabled = true;
                    textBox12.Enabled = true;
                    textBox19.Enabled = false;
                    textBox15.Enabled = false;
                }
                textBox20.Enabled = true;
                textBox13.Enabled = true;
                textBox14.Enabled = false;
            }
            else if (comboBox1.SelectedIndex == 1)
            {
                checkButton.Enabled = true;
                label10.Text = ("配镜:");
                textBox11.Enabled = false;
                textBox12.Enabled = false;
                textBox19.Enabled = false;
                textBox15.Enabled = false;
                textBox20.Enabled = true;
                textBox13.Enabled = true;
                textBox14.Enabled = true;
            }
            else
            {
                // Any index other than 0 or 1 enables only checkButton and textBox14; every other
                // field keeps its previous Enabled state.
                checkButton.Enabled = true;
                textBox14.Enabled = true;
                label10.Text = ("配镜:");
            }
        }

        private void inputCheckDate_comboxDateChange(object sender, EventArgs e)
        {
            RefreshSettleInputs();
        }

        private void settle_type_comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // String.Concat turns a null SelectedValue into an empty string, so having no
            // selection returns early.
            var value = String.Concat(settle_type_comboBox1.SelectedValue);
            if (String.IsNullOrEmpty(value))
            {
                return;
            }
            var iType = GetSettleModeIndex(value);
            // Only results 0 and 1 are copied to comboBox1; a negative or larger index leaves it
            // unchanged.
            if (iType >= 0 && iType < 2)
            {
                comboBox1.SelectedIndex = iType;
            }
        }

        /// <summary>
        /// Only rows whose saletype cell Tag is "0" count. The return value and saleMoney come from
        /// the last such row rather than a sum, while weightlimit adds up weight for every row with
        /// price mode 0. If no row qualifies, the method returns 99 and leaves saleMoney unchanged.
        /// For example, two mode-0 rows weighing 2.5 and 1.5 give a weightlimit of 4.0 and a return
        /// of 0, with saleMoney taken from the second row's salegoldprice.
        /// </summary>
        private Byte SumSaleRows(ref double saleMoney, ref double weightlimit)
        {
            Byte unitTag = 99;
            weightlimit = 0;
            for (int i = 0; i < dataGridView.Rows.Count; i++)
            {
                if (String.Concat(dataGridView.Rows[i].Cells[saletype.Index].Tag) == ("0"))
                {
                    unitTag = Utility.StringConvert.str2int8(String.Concat(dataGridView.Rows[i].Cells[salepricemode.Index].Value));
                    if (unitTag == 1)
                    {
                        // Price mode 1 takes the row's realmoney; every other mode takes
                        // salegoldprice.
                        saleMoney = Utility.StringConvert.str2double(String.Concat(dataGridView.Rows[i].Cells[realmoney.Index].Value));
                    }
                    else
                    {
                        saleMoney = Utility.StringConvert.str2double(String.Concat(dataGridView.Rows[i].Cells[salegoldprice.Index].Value));
                    }
                    if (unitTag == 0)
                    {
                        weightlimit += Utility.StringConvert.str2double(String.Concat(dataGridView.Rows[i].Cells[weight.Index].Value));
                    }
                }
            }
            return unitTag;
        }
    }
}
