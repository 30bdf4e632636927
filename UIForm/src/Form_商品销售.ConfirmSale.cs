/*
 * Builds or rewrites one row of the sale grid from the entry controls, after checking those
 * controls. button确认销售_Click validates the inputs in a fixed order, calls 添加商品, then runs
 * ReCalPrice(0) and resets the sale type, the wYMsgPeGUFL tag and editingWareCode. 添加商品 either
 * appends a row or, when editingWareCode is set, reuses the row holding that code. It fills the
 * shared columns, then computes weight, fee, discount amount and rate for sale types 2 and 3. Type
 * 2 in gram mode can also append a second row for the extra weight. editingWareCode and
 * wYMsgPeGUFL.Tag carry state from one confirm to the next, so the resets at the end of the click
 * handler matter.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using UIForm.Controller;
using Utility;
using SystemConfignamespace;

namespace UIForm
{
    public partial class Form_商品销售 : UIForm.对话框.BaseForm
    {
        #region 添加商品()
        /// <summary>
        /// Writes the entry controls into one grid row whose index is held in count. When
        /// editingWareCode is empty, count starts as the current row count, so it is the index of
        /// the row appended next. Otherwise count becomes the index of the matching existing row.
        /// For sale types other than 2 and 3, only the shared columns, the rate tag and the remark
        /// are written here.
        /// </summary>
        private void 添加商品()
        {
            // Rows.Count is read before any Add, so after an append this value is the new row's
            // index; for example, 4 existing rows give index 4 and row number 5.
            int count = dataGridView.Rows.Count;
            if (string.IsNullOrEmpty(editingWareCode))
            {
                dataGridView.Rows.Add();//先添加列
                this.dataGridView.Rows[count].DefaultCellStyle.ForeColor = System.Drawing.Color.Red;
                this.dataGridView.Rows[count].Cells[this.rowid.Index].Value = count + 1;
            }
            else
            {
                // i is declared outside the loop so it can be compared with count after the loop
                // ends.
                int i = 0;
                for (i = 0; i < dataGridView.Rows.Count; i++)
                {
                    // Concatenating with "" turns a null cell value into an empty string. The loop
                    // does not break, so if several rows share the code, the last match wins.
                    if (dataGridView.Rows[i].Cells[warecode.Index].Value + "" == editingWareCode)
                    {
                        count = i;
                    }
                }
                // After the loop, i always equals Rows.Count. This branch runs only when no row
                // matched, because count then keeps its starting value of Rows.Count; the message
                // is shown and nothing is written.
                if (i == count)
                {
                    DialogUtil.Show("商品编码重复");
                    return;
                }
            }

            string msg;
            string code;
            // An empty code box means a code is generated: index 2 uses AutoMakeOldHxCode and
            // other types use AutoMakeOldCode. When editing, the row keeps editingWareCode instead
            // of getting a new code.
            if (string.IsNullOrEmpty(txtWareCode.Text.Trim()))
            {
                if (cboEntrySaleType.SelectedIndex == 2)
                {
                    if (string.IsNullOrEmpty(editingWareCode))
                    {
                        code = SysBillMakerController.AutoMakeOldHxCode(out msg);
                    }
                    else
                    {
                        code = editingWareCode;
                    }
                }
                else
                {
                    if (string.IsNullOrEmpty(editingWareCode))
                    {
                        code = SysBillMakerController.AutoMakeOldCode(out msg);
                    }
                    else
                    {
                        code = editingWareCode;
                    }
                }
                dataGridView.Rows[count].Cells[this.warecode.Index].Value = code;
            }
            else
            {
                dataGridView.Rows[count].Cells[this.warecode.Index].Value = this.txtWareCode.Text.Trim();
            }
            dataGridView.Rows[count].Cells[this.warename.Index].Value = cboEntryGoldCode.Text + cboEntryStoneCode.Text + cboEntryStyleCode.Text;
            // The amount is parsed as an integer and shown with one decimal, so an entry of 3 is
            // stored as "3.0".
            dataGridView.Rows[count].Cells[this.amount.Index].Value = Utility.StringConvert.str2int32(txtEntryAmount.Text).ToString("0.0");
            dataGridView.Rows[count].Cells[this.saletype.Index].Value = getTypeName();
            // The cell shows the name from getTypeName, while the Tag keeps the numeric index that
            // later code can compare.
            dataGridView.Rows[count].Cells[this.saletype.Index].Tag = cboEntrySaleType.SelectedIndex;
            dataGridView.Rows[count].Cells[this.waretype.Index].Value = "商";
            dataGridView.Rows[count].Cells[this.salepricemode.Index].Value = cboEntryPriceMode.SelectedIndex;
            //计价类型
            string countersaleno = dataGridView.Rows[count].Cells[this.salepricemode.Index].Value + "";
            // Price-mode indices map to names: 0 to 克价, 1 to 称重克价, 2 to 单件价. Any other index,
            // including -1 when nothing is selected, also gets 称重克价.
            if (countersaleno == "0") dataGridView.Rows[count].Cells[this.salepricemodename.Index].Value = "克价";
            else if (countersaleno == "1") dataGridView.Rows[count].Cells[this.salepricemodename.Index].Value = "称重克价";
            else if (countersaleno == "2") dataGridView.Rows[count].Cells[this.salepricemodename.Index].Value = "单件价";
            else dataGridView.Rows[count].Cells[this.salepricemodename.Index].Value = "称重克价";
            dataGridView.Rows[count].Cells[this.countername.Index].Value = cboEntryCounter.Text;
            // Each SelectedValue has "" appended, so the Tag and code cells hold strings, and an
            // empty selection gives "" rather than null.
            dataGridView.Rows[count].Cells[this.countername.Index].Tag = cboEntryCounter.SelectedValue + "";
            dataGridView.Rows[count].Cells[this.classcode.Index].Value = cboEntryClassCode.SelectedValue + "";
            dataGridView.Rows[count].Cells[this.goldcode.Index].Value = cboEntryGoldCode.SelectedValue + "";
            dataGridView.Rows[count].Cells[this.stonecode.Index].Value = cboEntryStoneCode.SelectedValue + "";
            dataGridView.Rows[count].Cells[this.stylecode.Index].Value = cboEntryStyleCode.SelectedValue + "";
            dataGridView.Rows[count].Cells[this.salefeeunit.Index].Value = cboEntryFeeUnit.SelectedIndex;

            // This value comes from txtFlowDiscount and is used as a divisor over 10 when
            // converting weights below; a zero leaves the weight unconverted.
            double goldprice = Utility.StringConvert.str2double(txtFlowDiscount.Text);
            if (cboEntrySaleType.SelectedIndex == 2)//旧货类型
            {
                if (cboEntryPriceMode.SelectedIndex == 0)
                {
                    // Gram-price mode on a type 2 row stores multiflag "1" and takes the weight
                    // and gram price straight from the entry boxes.
                    dataGridView.Rows[count].Cells[this.multiflag.Index].Value = "1";
                    dataGridView.Rows[count].Cells[this.weight.Index].Value = txtEntryWeight.Text;
                    dataGridView.Rows[count].Cells[this.salegoldprice.Index].Value = txtEntryGramPrice.Text;

                    double realweight = Utility.StringConvert.str2double(txtEntryWeight.Text);
                    if (goldprice != 0)
                    {
                        // Example: weight 10 with txtFlowDiscount 8 gives 10 / (8 / 10) = 12.5.
                        realweight = realweight / (goldprice / 10);//按金价折算一下实际重量
                    }
                    dataGridView.Rows[count].Cells[this.oldweight.Index].Value = realweight.ToString(SystemConfig.WeightFormat);//旧货折算重量
                    double goldbackweight = Utility.StringConvert.str2double(txtExtraWeight.Text);
                    // The base amount is entry weight times gram price; for example, 10 × 300 =
                    // 3000.
                    double selloldmoney = Utility.StringConvert.str2double(txtEntryWeight.Text) * Utility.StringConvert.str2double(txtEntryGramPrice.Text);
                    dataGridView.Rows[count].Cells[this.salepriceone.Index].Value = SystemConfig.ToMoney4Yuan(selloldmoney);//旧成本
                    double canuseprice = 0;
                    // When the tag is "0", the whole fee goes to this row. Otherwise the fee is
                    // split by this row's share of entry plus extra weight, and the extra-weight
                    // row below gets the rest.
                    if (wYMsgPeGUFL.Tag + "" == "0")
                    {
                        canuseprice = Utility.StringConvert.str2double(txtEntryFee.Text);
                    }
                    else
                    {
                        double allweight = Utility.StringConvert.str2double(txtEntryWeight.Text) + Utility.StringConvert.str2double(txtExtraWeight.Text);
                        // A zero total weight would make the share divide by zero, so the whole
                        // fee is used instead.
                        if (allweight == 0)
                        {
                            canuseprice = Utility.StringConvert.str2double(txtEntryFee.Text);
                        }
                        else
                        {
                            // Example: entry weight 10, extra weight 5 and fee 150 give 10 / 15 ×
                            // 150 = 100 here, and the extra row gets 5 / 15 × 150 = 50.
                            canuseprice = Utility.StringConvert.str2double(txtEntryWeight.Text) / allweight * Utility.StringConvert.str2double(txtEntryFee.Text);
                        }
                        
                        
                    }
                    // Continuing the example: 3000 − 100 = 2900.
                    double realmoney = (selloldmoney - canuseprice);
                    dataGridView.Rows[count].Cells[this.realmoney.Index].Value = SystemConfig.ToMoney4Yuan(realmoney);//旧货折扣
                    // This local rate hides the rate column field inside this block, which is why
                    // the column is reached through this.rate.
                    double rate = 0;

                    if(selloldmoney!= 0)
                    {
                        // The rate is on a 10 scale; for example, 2900 / 3000 × 10 = 9.67, stored
                        // as "9.7". A zero base amount leaves it at 0.
                        rate= realmoney / selloldmoney * 10;
                    }
                    dataGridView.Rows[count].Cells[this.rate.Index].Value = rate.ToString("0.0");

                    dataGridView.Rows[count].Cells[this.fcsaleprice.Index].Value = "0";
                    dataGridView.Rows[count].Cells[this.fee.Index].Value = canuseprice.ToString(SystemConfig.SaleMoney4yuanFormat);
                    dataGridView.Rows[count].Cells[this.fee2.Index].Value = txtEntryFee2.Text;

                    //如果附加克重
                    if (goldbackweight > 0)
                    {
                        // As with count, the index is read before Add, so it points at the row
                        // about to be appended.
                        int row2 = dataGridView.Rows.Count;
                        dataGridView.Rows.Add();//先添加列
                        for (int j = 0; j < dataGridView.ColumnCount; j++)
                        {
                            // Every cell is blanked first so no column of the new row is left
                            // null.
                            dataGridView.Rows[row2].Cells[j].Value = "";
                        }
                        this.dataGridView.Rows[row2].DefaultCellStyle.ForeColor = System.Drawing.Color.Red;
                        this.dataGridView.Rows[row2].Cells[this.rowid.Index].Value = row2 + 1;
                        // The extra row always gets a fresh code from AutoMakeOldCode, whatever
                        // was typed in the code box.
                        this.dataGridView.Rows[row2].Cells[this.warecode.Index].Value = SysBillMakerController.AutoMakeOldCode(out string ss1);
                        this.dataGridView.Rows[row2].Cells[this.warename.Index].Value = cboEntryGoldCode.Text + cboEntryStoneCode.Text + cboEntryStyleCode.Text;
                        this.dataGridView.Rows[row2].Cells[this.amount.Index].Value = "1";
                        this.dataGridView.Rows[row2].Cells[this.saletype.Index].Value = "长回克重";
                        // Tag 3 matches the index of the type-3 branch below and the numbering in
                        // the comment there.
                        this.dataGridView.Rows[row2].Cells[this.saletype.Index].Tag = 3;
                        this.dataGridView.Rows[row2].Cells[this.waretype.Index].Value = "商";


                        // The rate value written here is replaced at the end of this block; only
                        // the Tag keeps the raw discount text.
                        this.dataGridView.Rows[row2].Cells[this.rate.Index].Value = txtFlowDiscount.Text;
                        this.dataGridView.Rows[row2].Cells[this.rate.Index].Tag = txtFlowDiscount.Text;
                        this.dataGridView.Rows[row2].Cells[this.salepricemode.Index].Value = cboEntryPriceMode.SelectedIndex;
                        //计价类型
                        string countersaleno2 = dataGridView.Rows[row2].Cells[this.salepricemode.Index].Value + "";
                        if (countersaleno2 == "0") dataGridView.Rows[row2].Cells[this.salepricemodename.Index].Value = "克价";
                        else if (countersaleno2 == "1") dataGridView.Rows[row2].Cells[this.salepricemodename.Index].Value = "称重克价";
                        else if (countersaleno2 == "2") dataGridView.Rows[row2].Cells[this.salepricemodename.Index].Value = "单件价";
                        else dataGridView.Rows[row2].Cells[this.salepricemodename.Index].Value = "称重克价";

                        this.dataGridView.Rows[row2].Cells[this.countername.Index].Value = cboEntryCounter.Text;
                        // Unlike the main row, these cells get the SelectedValue objects
                        // themselves, with no "" appended.
                        this.dataGridView.Rows[row2].Cells[this.countername.Index].Tag = cboEntryCounter.SelectedValue;
                        this.dataGridView.Rows[row2].Cells[this.goldcode.Index].Value = cboEntryGoldCode.SelectedValue;
                        this.dataGridView.Rows[row2].Cells[this.stonecode.Index].Value = cboEntryStoneCode.SelectedValue;
                        this.dataGridView.Rows[row2].Cells[this.stylecode.Index].Value = cboEntryStyleCode.SelectedValue;
                        this.dataGridView.Rows[row2].Cells[this.classcode.Index].Value = cboEntryClassCode.SelectedValue;
                        // This oldweight value is replaced by the converted weight at the end of
                        // this block.
                        this.dataGridView.Rows[row2].Cells[this.oldweight.Index].Value = aCAsgzCjXrS.Text;
                        this.dataGridView.Rows[row2].Cells[this.weight.Index].Value = txtExtraWeight.Text;
                        this.dataGridView.Rows[row2].Cells[this.salegoldprice.Index].Value = txtExtraGramPrice.Text;



                        double leftweight = Utility.StringConvert.str2double(txtExtraWeight.Text);
                        double leftgoldprice = Utility.StringConvert.str2double(txtExtraGramPrice.Text);
                        double leftoldmoney = leftweight * leftgoldprice;
                        this.dataGridView.Rows[row2].Cells[this.salepriceone.Index].Value = leftoldmoney.ToString(SystemConfig.SaleMoney4yuanFormat);
                        canuseprice = 0;
                        if (wYMsgPeGUFL.Tag + "" == "0")
                        {
                            // With tag "0" the main row already took the whole fee, so this row's
                            // fee is 0.
                            canuseprice = 0;
                        }
                        else
                        {
                            double allweight2 = Utility.StringConvert.str2double(txtEntryWeight.Text) + Utility.StringConvert.str2double(txtExtraWeight.Text);
                            if (allweight2 == 0)
                            {
                                canuseprice = 0;
                            }
                            else
                            {
                                // The extra row's share uses the same denominator as the main row,
                                // so the two shares add up to the whole fee.
                                canuseprice = Utility.StringConvert.str2double(txtExtraWeight.Text) / allweight2 * Utility.StringConvert.str2double(txtEntryFee.Text);
                            }
                        }
                        realmoney = (leftoldmoney - canuseprice);
                        this.dataGridView.Rows[row2].Cells[this.realmoney.Index].Value = SystemConfig.ToMoney4Yuan(realmoney);//旧货折扣

                        rate = 0;
                        if (leftoldmoney != 0)
                        {
                            // Same 10-scale rate as the main row, based on extra weight times
                            // extra gram price.
                            rate = realmoney / leftoldmoney * 10;
                        }
                        dataGridView.Rows[row2].Cells[this.rate.Index].Value = rate.ToString("0.0");

                        dataGridView.Rows[row2].Cells[this.fcsaleprice.Index].Value = "0";
                        dataGridView.Rows[row2].Cells[this.fee.Index].Value = canuseprice.ToString(SystemConfig.SaleMoney4yuanFormat);
                        dataGridView.Rows[row2].Cells[this.fee2.Index].Value = txtEntryFee2.Text;

                        // The extra row sets its cost here because the cost copy after this
                        // if/else only touches the main row.
                        this.dataGridView.Rows[row2].Cells[this.salecost.Index].Value = realmoney.ToString(SystemConfig.SaleMoney4yuanFormat);//成本金额

                        double xg = Utility.StringConvert.str2double(txtExtraWeight.Text);

                        if (goldprice != 0)
                        {
                            // The extra weight is converted by the same flow-discount divisor as
                            // the main row's weight.
                            xg = xg / (goldprice / 10);//按金价折算一下实际重量
                        }
                        this.dataGridView.Rows[row2].Cells[this.oldweight.Index].Value = xg.ToString(SystemConfig.WeightFormat);//旧货折算重量
                    }
                }
                else
                {
                    // Modes other than gram price store multiflag "2", a gold price of 0, weight
                    // from JvUsCmFIAue and the base amount from aCAsgzCjXrS.
                    dataGridView.Rows[count].Cells[this.multiflag.Index].Value = "2";
                    dataGridView.Rows[count].Cells[this.weight.Index].Value = JvUsCmFIAue.Text;
                    dataGridView.Rows[count].Cells[this.salegoldprice.Index].Value = "0";
                    dataGridView.Rows[count].Cells[this.salepriceone.Index].Value = aCAsgzCjXrS.Text;
                    double str旧现价克重 = Utility.StringConvert.str2double(aCAsgzCjXrS.Text);
                    double str旧货成本金额 = Utility.StringConvert.str2double(IjPsCwLV1uI.Text);
                    double str旧货折价金额2 = Utility.StringConvert.str2double2(txtEntryFee2.Text);
                    double str旧货折价减免金额 = Utility.StringConvert.str2double2(txtEntryFee.Text);
                    // The discount amount comes from StringConvert.Diff, applied to the cost
                    // parsed from IjPsCwLV1uI and the two fee boxes.
                    double str旧货折价金额 = Utility.StringConvert.Diff(str旧货成本金额, str旧货折价金额2, str旧货折价减免金额);
                    double str旧货折扣 = 10;
                    // The rate defaults to 10 when the aCAsgzCjXrS value is zero; otherwise, for
                    // example, 900 / 1000 × 10 = 9.0.
                    if (str旧现价克重 != 0) str旧货折扣 = str旧货折价金额 / str旧现价克重 * 10;
                    dataGridView.Rows[count].Cells[this.rate.Index].Value = str旧货折扣.ToString("0.0");
                    dataGridView.Rows[count].Cells[this.realmoney.Index].Value = str旧货折价金额.ToString(SystemConfig.SaleMoney4yuanFormat);//旧货折扣
                    dataGridView.Rows[count].Cells[this.fcsaleprice.Index].Value = "0";
                    dataGridView.Rows[count].Cells[this.fee.Index].Value = txtEntryFee.Text;
                    dataGridView.Rows[count].Cells[this.fee2.Index].Value = txtEntryFee2.Text;

                }
                // For both pricing modes of type 2, the cost column copies whatever was stored in
                // realmoney.
                dataGridView.Rows[count].Cells[this.salecost.Index].Value = dataGridView.Rows[count].Cells[this.realmoney.Index].Value;
            }
            else if (cboEntrySaleType.SelectedIndex == 3)
            {
                //0,普通1，赠品2，回收 3 回收时的长回克重
                if (cboEntryPriceMode.SelectedIndex == 0)
                {
                    // In gram-price mode a type-3 row takes its weight and gram price from the
                    // extra-weight boxes rather than the entry boxes.
                    dataGridView.Rows[count].Cells[this.multiflag.Index].Value = "1";
                    dataGridView.Rows[count].Cells[this.weight.Index].Value = txtExtraWeight.Text;
                    dataGridView.Rows[count].Cells[this.salegoldprice.Index].Value = txtExtraGramPrice.Text;

                    double weighttest = Utility.StringConvert.str2double(txtExtraWeight.Text);
                    double goldpricetest = Utility.StringConvert.str2double(txtExtraGramPrice.Text);
                    // Example: extra weight 5 at 300 gives a base amount of 1500.
                    dataGridView.Rows[count].Cells[this.salepriceone.Index].Value = SystemConfig.ToMoney4Yuan(weighttest * goldpricetest);
                    dataGridView.Rows[count].Cells[this.oldweight.Index].Value = aCAsgzCjXrS.Text;

                    double str工费 = Utility.StringConvert.str2double2(txtEntryFee.Text);
                    double str成本金额 = Utility.StringConvert.str2double2(IjPsCwLV1uI.Text);
                    // realmoney comes from Diff applied to the cost from IjPsCwLV1uI and the fee
                    // from txtEntryFee only; txtEntryFee2 is not used on this path.
                    dataGridView.Rows[count].Cells[this.realmoney.Index].Value = Utility.StringConvert.Diff(str成本金额, str工费).ToString(SystemConfig.SaleMoney4yuanFormat);

                    //10 此处为现金比例
                    double rate = 10;

                    if (str成本金额 != 0)
                    {
                        // The rate is the Diff result over the cost, on a 10 scale, and stays at
                        // 10 when the cost is zero.
                        rate = Utility.StringConvert.Diff(str成本金额, str工费) / str成本金额 * 10;
                    }

                    dataGridView.Rows[count].Cells[this.rate.Index].Value = rate.ToString("0.0");
                }
                else
                {
                    // The non-gram type-3 path matches type 2's non-gram path, including Diff over
                    // the cost and both fee boxes.
                    dataGridView.Rows[count].Cells[this.multiflag.Index].Value = "2";
                    dataGridView.Rows[count].Cells[this.weight.Index].Value = JvUsCmFIAue.Text;
                    dataGridView.Rows[count].Cells[this.salegoldprice.Index].Value = "0";
                    dataGridView.Rows[count].Cells[this.salepriceone.Index].Value = aCAsgzCjXrS.Text;

                    double str现价克重 = Utility.StringConvert.str2double(aCAsgzCjXrS.Text);
                    double str成本金额 = Utility.StringConvert.str2double(IjPsCwLV1uI.Text);
                    double str工费费用 = Utility.StringConvert.str2double2(txtEntryFee2.Text);
                    double str工费 = Utility.StringConvert.str2double2(txtEntryFee.Text);
                    double str折价金额 = Utility.StringConvert.Diff(str成本金额, str工费费用, str工费);
                    double str折扣 = 10;
                    if (str现价克重 != 0) str折扣 = str折价金额 / str现价克重 * 10;

                    dataGridView.Rows[count].Cells[this.rate.Index].Value = str折扣.ToString("0.0");
                    dataGridView.Rows[count].Cells[this.realmoney.Index].Value = str折价金额.ToString(SystemConfig.SaleMoney4yuanFormat);
                }
                // These lines run for both pricing modes of type 3, so the fee cells hold the raw
                // box text and the cost copies realmoney.
                dataGridView.Rows[count].Cells[this.fcsaleprice.Index].Value = "0";
                dataGridView.Rows[count].Cells[this.fee.Index].Value = txtEntryFee.Text;
                dataGridView.Rows[count].Cells[this.fee2.Index].Value = txtEntryFee2.Text;
                dataGridView.Rows[count].Cells[this.salecost.Index].Value = dataGridView.Rows[count].Cells[this.realmoney.Index].Value;
            }

            // Outside the blocks above, rate refers to the column again. On every path the row's
            // rate Tag keeps the trimmed flow-discount text.
            dataGridView.Rows[count].Cells[rate.Index].Tag = txtFlowDiscount.Text.Trim();
            dataGridView.Rows[count].Cells[this.remark.Index].Value = txtRemark.Text.Trim();
        }

        /// <summary>
        /// Each check below shows a message, focuses the offending control where one is given, and
        /// returns before anything is written, so the checks run in the order shown.
        /// </summary>
        private void button确认销售_Click(object sender, EventArgs e)
        {
            //判断是否输入
            if (Utility.StringConvert.str2double2(this.txtEntryAmount.Text) <= 0)
            {
                DialogUtil.Show("商品数量不能为0!", "提示");
                this.txtEntryAmount.Focus();
                return;
            }
            // Appending "" turns a null SelectedValue into "", so both no selection and an empty
            // value are rejected.
            if (string.IsNullOrEmpty(this.cboEntryCounter.SelectedValue + ""))
            {
                DialogUtil.Show("商品柜台名称不能为空!", "提示");
                this.cboEntryCounter.Focus();
                return;
            }
            if (string.IsNullOrEmpty(this.cboEntryClassCode.SelectedValue + ""))
            {
                DialogUtil.Show("商品类别不能为空!", "提示");
                this.cboEntryClassCode.Focus();
                return;
            }
            if (Utility.StringConvert.str2double(this.aCAsgzCjXrS.Text.Trim()) == 0)
            {
                DialogUtil.Show("商品成本金额不能为0!", "提示");
                this.aCAsgzCjXrS.Focus();
                return;
            }
            if (this.cboEntryGoldCode.Text.Length == 0)
            {
                DialogUtil.Show("请输入成色!", "提示");
                this.cboEntryGoldCode.Focus();
                return;
            }
            if (this.cboEntryStyleCode.Text.Length == 0)
            {
                DialogUtil.Show("请输入粒度!", "提示");
                this.cboEntryStyleCode.Focus();
                return;
            }
            // A weight is allowed only with a positive gram price; a zero weight skips this check.
            if (Utility.StringConvert.str2double(this.txtEntryWeight.Text) > 0 && Utility.StringConvert.str2double(this.txtEntryGramPrice.Text) <= 0)
            {
                DialogUtil.Show("请输入克重金额!", "提示");
                this.txtEntryGramPrice.Focus();
                return;
            }
            // The same pairing rule applies to the extra weight and its gram price.
            if (Utility.StringConvert.str2double(this.txtExtraWeight.Text) > 0 && Utility.StringConvert.str2double(this.txtExtraGramPrice.Text) <= 0)
            {
                DialogUtil.Show("请输入现价金额!", "提示");
                this.txtExtraGramPrice.Focus();
                return;
            }
            // The limit is checked after trimming, so surrounding spaces do not count toward the
            // 50 characters.
            if (this.txtRemark.Text.Trim().Length > 50)
            {
                DialogUtil.Show("备注不能超过 50 个字符!");
                return;
            }
            //商品销售
            if (Utility.StringConvert.str2double(this.txtFlowDiscount.Text) == 0)
            {
                // A zero flow discount needs confirmation; any answer other than Yes cancels.
                DialogResult ret = DialogUtil.Question("流水折扣为0,确定销售！", "提示");
                if (ret != DialogResult.Yes) return;
            }

            // These zero-weight confirmations run only while wYMsgPeGUFL shows 设为旧货. Here only an
            // explicit No cancels, unlike the check above.
            if (this.wYMsgPeGUFL.Text == "设为旧货")
            {
                if (this.cboEntryPriceMode.SelectedIndex == 0)
                {
                    if (Utility.StringConvert.str2double2(this.txtEntryWeight.Text) == 0)
                    {
                        DialogResult ret = DialogUtil.Question("普通货克重输入为0, 确定销售！", "提示");
                        if (ret == DialogResult.No)
                        {
                            this.txtEntryWeight.Focus();
                            return;
                        }
                    }
                }
                else
                {
                    if (Utility.StringConvert.str2double2(this.IjPsCwLV1uI.Text) == 0)
                    {
                        DialogResult ret = DialogUtil.Question("现价货现价克重输入为0,确定销售！", "提示");
                        if (ret == DialogResult.No)
                        {
                            this.IjPsCwLV1uI.Focus();
                            return;
                        }
                    }
                }
            }
            // The row is written first, and then ReCalPrice(0) runs over the grid.
            添加商品();

            ReCalPrice(0);
            // The controls are reset so the next entry starts as sale type 0 with tag "0", meaning
            // the whole-fee path. Clearing editingWareCode makes the next 添加商品 call append a row
            // instead of rewriting one.
            cboEntrySaleType.SelectedIndex = 0;
            wYMsgPeGUFL.Tag = "0";
            editingWareCode = string.Empty;
            this.I1NsCU57C2R.Text = "设为旧货";
        }

        //清空操作
        private void button重置_Click(object sender, EventArgs e)
        {
            // The reset button does the same work as the clear button by calling its handler.
            button清空_Click(sender, e);
        }


        #endregion
    }
}
