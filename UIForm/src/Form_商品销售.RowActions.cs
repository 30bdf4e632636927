/*
 * Handles the row-level actions of the sales grid: filling the detail inputs from an old-material
 * pick, adding wares from a sale record or a typed code, editing and deleting rows, and parking
 * ("hanging") the whole grid so it can be brought back later. Rows leave and re-enter the grid
 * through shared form state. HangBill_Click copies every grid row into dt_GuaDan, tagged with the
 * current guadan_current_seqno, and then clears the grid. RestoreHangBill feeds every parked row
 * back through AddWareToGrid and then empties dt_GuaDan. Deleting a row renumbers the rows below
 * it and calls ReCalPrice(0), so the totals follow the grid contents.
 */
#pragma warning disable 1591

namespace UIForm
{
    partial class Form_商品销售
    {
        /// <summary>
        /// 绑定详情书签中的数据
        /// </summary>
        private void BindOldMaterialDetail(System.Windows.Forms.DataGridViewSelectedRowCollection selectedRows)
        {
            // Any failure while reading cells or setting controls is caught below and shown in a
            // message box, so a bad row never leaves this method with an exception.
            try
            {
                // A null selection, such as from a dialog that selected nothing, leaves every
                // input unchanged.
                if (selectedRows == null)
                {
                    return;
                }

                // Only the first selected row is used. Any other selected rows are ignored.
                System.Windows.Forms.DataGridViewRow s = selectedRows[0];

                //设置编码名称

                this.cmbClassCode.SelectedValue = s.Cells[Analysis("AA4DAwA0GQ==")].Tag + "";
                // The ware-type index comes from the cell's Tag, converted with str2int8. A null
                // Tag selects index 0 instead.
                if (s.Cells[Analysis("AA4EEx8CEA==")].Tag != null)
                {
                    this.cmbWareTypeCode.SelectedIndex = Utility.StringConvert.str2int8(s.Cells[Analysis("AA4EEx8CEA==")].Tag.ToString());
                }
                else
                {
                    cmbWareTypeCode.SelectedIndex = 0;//珠宝新增加 表类型与货品类型
                }

                // The counter combo is set from the cell's Tag, while the next three combos are
                // set from each cell's Value.
                this.countercode.SelectedValue = s.Cells[Analysis("AA4DAwArHg==")].Tag + "";
                this.goldshopcode.SelectedValue = s.Cells[Analysis("AA4DAwA2Gg==")].Value + "";
                this.jeweliercode.SelectedValue = s.Cells[Analysis("AA4DAwA5HQ==")].Value + "";
                this.cmbStyleCode.SelectedValue = s.Cells[Analysis("AA4DAwA8Gg==")].Value + "";
                this.colorName.Text = s.Cells[Analysis("AA4EDxgTGVUEBwEVFw==")].Value + "";
                // The date range is copied only when salestyle is at index 2 or 3. For any other
                // sale style, startdate and enddate keep whatever they already held.
                if (this.salestyle.SelectedIndex == 2)
                {
                    this.startdate.Text = s.Cells[Analysis("AA4EDxsTFBZO")].Value + "";
                    this.enddate.Text = s.Cells[Analysis("AA4EDxoCGh8=")].Value + "";
                }
                else if (this.salestyle.SelectedIndex == 3)
                {
                    this.startdate.Text = s.Cells[Analysis("AA4EDxsTFBZO")].Value + "";
                    this.enddate.Text = s.Cells[Analysis("AA4EDxoCGh8=")].Value + "";
                }

                // The fee is parsed to a double and re-formatted with the format string from
                // Analysis, so an empty or non-numeric cell still gives a formatted number instead
                // of raw text.
                this.txtFee.Text = Utility.StringConvert.str2double(s.Cells[Analysis("IhsTHBcS")].Value + "").ToString(Analysis("BA0DDw=="));


                // The pricing-kind cell is compared as text. A match sets jzlx and selects index 0
                // of comboBox2. Any other value sets the other jzlx text and tag, copies the fee
                // into txtFee2 and selects index 1.
                if (s.Cells[Analysis("AA4EGBo3GRs6FA==")].Value + "" == Analysis("UQ=="))
                {
                    this.jzlx.Text = Analysis("EQY=");

                    this.jzlx.Tag = Analysis("UQ==");

                    comboBox2.SelectedIndex = 0;
                }
                else
                {
                    this.jzlx.Text = Analysis("FQI=");

                    this.jzlx.Tag = Analysis("VVA=");

                    this.txtFee2.Text = this.txtFee.Text;

                    comboBox2.SelectedIndex = 1;
                }

                // The unit tag is kept on unitRmb.Tag rather than shown, so later code can read it
                // from there. A null Tag is stored as "".
                string unitTag = s.Cells[Analysis("AA4zGQYPHBIISAQDCxZI")].Tag + "";

                this.unitRmb.Tag = unitTag;

            }
            catch (System.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }

        }


        /// <summary>
        /// 常用旧料按钮
        /// </summary>
        private void OpenCommonOldMaterialList()
        {
            // The code check runs before the dialog opens.
            编码等检查();

            UIForm.日常业务.Form_常用旧料列表查询 form = new UIForm.日常业务.Form_常用旧料列表查询(this.MainForm);
            // Detail inputs are filled only when the dialog closes with OK. A cancelled dialog
            // changes nothing here.
            if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                BindOldMaterialDetail(form.CurSelectedRows);

            }

            // Dirty is checked whether or not the user confirmed a row. If the dialog reports
            // changes, the com_OldSaleProc list is reloaded, so the combo reflects edits made
            // inside the dialog even after a cancel.
            if (form.Dirty)
            {
                sourceUtil.SetList(com_OldSaleProc, Analysis("Eh4RCwArHj8="), -1, false, false);
            }


        }


        /// <summary>
        /// 按查询销售记录录入，按条码两种方式
        /// </summary>
        private void InputBySaleRecord()
        {
            // An empty (after trimming) sale ware code opens the sale-record search dialog.
            // Otherwise the typed code is looked up directly through InputBySaleWareCode.
            if (this.salewarecode.Text.Trim().Length == 0)
            {
                UIForm.日常业务.Form_商品退货_查询销售记录 form = new UIForm.日常业务.Form_商品退货_查询销售记录(this);
                // On OK the dialog's table and selected rows are replayed into the grid.
                // isSaveAllFee and iszk are then reset to false, so fee and discount state from
                // earlier input does not carry over to these rows.
                if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    //销售数据回放处理
                    BindGridInfo(form.dt, form.CurSelectedRows, true, 1);
                    isSaveAllFee = false;
                    iszk = false;
                }
            }
            else
            {
                InputBySaleWareCode();
            }
        }

        /// <summary>
        /// 按査询销售记录录入
        /// </summary>
        private void InputBySaleWareCode()
        {
            // Guard: with no code entered, focus returns to the code box and a message is shown
            // before any remote query is built.
            if (this.salewarecode.Text.Trim().Length == 0)
            {
                this.salewarecode.Focus();
                Utility.DialogUtil.Show(Analysis("zYyz1LaUwY+0zaqM0p+j"), Analysis("yo+Fyo6Q"));
                return;
            }

            string errMsg = "";
            // The query text is a prefix from Analysis followed directly by the trimmed code the
            // user typed.
            string selectStr = Analysis("EhwJCQAwGTsSMD8XAwEXPBI/JwkLCQYCCwu7uQ==") + this.salewarecode.Text.Trim();

            // GetRPC runs the query and returns a DataTable. The error text goes to errMsg, and
            // the result is judged only by whether rows came back.
            System.Data.DataTable dt = RemoteClassAgent.LocalRPCProxyer.GetRPC(Analysis("QxsWAAE0FjICLzMVBwYAHC8=")
                   , selectStr, out errMsg);
            // A null table or zero rows counts as not found. When several rows match, only the
            // first is added to the grid.
            if (dt != null && dt.Rows.Count >= 1)
            {
                AddWareToGrid(dt, dt.Rows[0], 1, 1);
                // The code box is cleared on success and on failure, so the next scan or entry
                // starts from an empty box.
                this.salewarecode.Text = "";

            }
            else
            {
                this.salewarecode.Text = "";
                Utility.DialogUtil.Show(Analysis("zY2z1pCwwqGVxY2s05ad0b+xwLq03I+SxKKV"), Analysis("yo+Fyo6Q"));
                return;
            }

        }
        /// <summary>
        /// 编辑行单击行
        /// </summary>
        private void EditRow_Click(object sender, System.EventArgs e)
        {
            // Editing is delegated to _mtbxgClick, passed null for both sender and event
            // arguments.
            _mtbxgClick(null, null);

        }

        /// <summary>
        /// 编辑行删除
        /// </summary>
        private void DeleteRow_Click(object sender, System.EventArgs e)
        {
            try
            {
                // With no current cell there is no row to delete, so a message is shown and
                // nothing is removed.
                if (dataGridView.CurrentCell == null)
                {
                    Utility.DialogUtil.Show(Analysis("zY6+1q2Y0oKOwKWw06659aCU07C/1q6rxYCD"), Analysis("yo+Fyo6Q"));
                    return;
                }
                int rowIndex = 0;
                rowIndex = dataGridView.CurrentCell.RowIndex;
                string wareCode = "";

                // The ware code is read only for the confirmation text. A null cell leaves it as
                // "", and the prompt still appears.
                if (dataGridView.Rows[rowIndex].Cells[this.warecode.Index].Value != null)
                {
                    wareCode = dataGridView.Rows[rowIndex].Cells[this.warecode.Index].Value.ToString();
                }

                if (System.Windows.Forms.MessageBox.Show(Analysis("zovE1qONwb6kxZyk0J6F1pyX1a2s1oub0J+d27C0com0zYeV0LGAHNOBnQ=="), Analysis("wo+612Kg0pyX1baX072R0p+d0KC7") + wareCode + Analysis("ILGinduzow==")
                    , System.Windows.Forms.MessageBoxButtons.YesNo
                    , System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.No)
                {
                    return;
                }
                // The count is taken before removal, so it equals the row count after removal.
                // Example: 5 rows and rowIndex 1 give rowCount 4. After RemoveAt the rows are
                // 0..3, and the loop sets column 0 of rows 1, 2 and 3 to 2, 3 and 4.
                int rowCount = dataGridView.Rows.Count - 1;

                dataGridView.Rows.RemoveAt(rowIndex);

                // Only rows from the deleted position downward are renumbered. The rows above keep
                // their 1-based numbers.
                for (int i = rowIndex; i < rowCount; i++)
                {
                    dataGridView.Rows[i].Cells[0].Value = i + 1;
                }

                // When the last row is gone, the ware inputs are cleared and the product picture
                // falls back to the image loaded by the key from Analysis.
                if (dataGridView.Rows.Count == 0)
                {
                    ClearWareInput();
                    PbqShopimg.Image = Resource.ImageManager.LoadImage(Analysis("FQIGCRQVASMEDRUCGCkQ"));

                }
                // Totals are recalculated after every deletion, including one that empties the
                // grid.
                ReCalPrice(0);
            }
            catch (System.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// 挂单
        /// </summary>
        private void HangBill_Click(object sender, System.EventArgs e)
        {
            // An empty grid cannot be parked, so a message is shown and no sequence number is used
            // up.
            if (dataGridView.Rows.Count == 0)
            {
                Utility.DialogUtil.Show(Analysis("zY6+1q2Y0LK80rK84rGZ0Lyyyo24wLm00p+d0Zyf3Zy1aOWImuCyt966v9S2sRPQnp/algLYm7TljIvbhJY="), Analysis("yo+Fyo6Q"));
                return;
            }
            // The user must confirm the hang. Answering No returns before any state changes.
            if (System.Windows.Forms.MessageBox.Show(Analysis("zovE1qONwb6kxZyk0J6F1pyX1a2s1oub0J+d253UpI/RqYk="), Analysis("yo+Fyo6Q"), System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.No)
            {
                return;
            }

            // This reset runs before the sequence number is advanced and before any row is copied.
            已挂单数量重置为零();

            // The sequence number is advanced once per hang, and every row copied in this call
            // stores that same value. This groups one parked bill's rows within dt_GuaDan.
            guadan_current_seqno++;

            for (int i = 0; i < dataGridView.Rows.Count; i++)
            {
                System.Data.DataRow dataRow = dt_GuaDan.NewRow();
                dataRow[Analysis("DA0dEBcXFQ==")] = guadan_current_seqno.ToString();
                dataRow[Analysis("AgYIBxY=")] = dataGridView.Rows[i].Cells[this.warecode.Index].Value + "";
                dataRow[Analysis("AgYIBxU=")] = dataGridView.Rows[i].Cells[this.warename.Index].Value + "";
                // Columns guarded only by a null check are left unset in the new DataRow when the
                // cell is empty. Other columns further down get an explicit default instead.
                if (dataGridView.Rows[i].Cells[this.amount.Index].Value != null)
                {
                    dataRow[Analysis("AgYJAwc=")] = dataGridView.Rows[i].Cells[this.amount.Index].Value.ToString();

                }
                // Weight prefers the cell's Tag and falls back to its Value. The "" append turns a
                // null into an empty string.
                if (dataGridView.Rows[i].Cells[this.weight.Index].Tag != null)
                {
                    dataRow[Analysis("AgYJAwo=")] = dataGridView.Rows[i].Cells[this.weight.Index].Tag + "";

                }
                else
                {
                    dataRow[Analysis("AgYJAwo=")] = dataGridView.Rows[i].Cells[this.weight.Index].Value + "";

                }
                if (dataGridView.Rows[i].Cells[this.salegoldprice.Index].Value != null)
                {
                    dataRow[Analysis("AgYWAQ8=")] = dataGridView.Rows[i].Cells[this.salegoldprice.Index].Value.ToString();

                }
                if (dataGridView.Rows[i].Cells[this.fcsaleprice.Index].Value != null)
                {
                    dataRow[Analysis("AgYIAQ4=")] = dataGridView.Rows[i].Cells[this.fcsaleprice.Index].Value.ToString();

                }
                if (dataGridView.Rows[i].Cells[this.fee.Index].Value != null)
                {
                    dataRow[Analysis("IhsTHBcS")] = dataGridView.Rows[i].Cells[this.fee.Index].Value.ToString();

                }
                if (dataGridView.Rows[i].Cells[this.fee2.Index].Value != null)
                {
                    dataRow[Analysis("AgYGAwo=")] = dataGridView.Rows[i].Cells[this.fee2.Index].Value.ToString();

                }

                if (dataGridView.Rows[i].Cells[this.salepriceone.Index].Value != null)
                {
                    dataRow[Analysis("AgYIBRg=")] = dataGridView.Rows[i].Cells[this.salepriceone.Index].Value.ToString();

                }


                // Rate follows the same order as weight: Tag first, then Value.
                if (dataGridView.Rows[i].Cells[this.rate.Index].Tag != null)
                {
                    dataRow[Analysis("AgYIBBE=")] = dataGridView.Rows[i].Cells[this.rate.Index].Tag + "";

                }
                else
                {
                    dataRow[Analysis("AgYIBBE=")] = dataGridView.Rows[i].Cells[this.rate.Index].Value + "";

                }

                if (dataGridView.Rows[i].Cells[this.realmoney.Index].Value != null)
                {
                    dataRow[Analysis("AgYWEhk=")] = dataGridView.Rows[i].Cells[this.realmoney.Index].Value.ToString();

                }

                if (dataGridView.Rows[i].Cells[this.saletype.Index].Value != null)
                {//销售单类型1零售，2批发，3翻新，4批修
                    dataRow[Analysis("AgYWFBA=")] = dataGridView.Rows[i].Cells[this.saletype.Index].Value.ToString();

                }
                if (dataGridView.Rows[i].Cells[this.countername.Index].Value != null)
                {
                    dataRow[Analysis("AgYEFggVHA==")] = dataGridView.Rows[i].Cells[this.countername.Index].Value.ToString();

                }
                // The counter code comes from the counter-name cell's Tag. A null Tag stores a
                // fixed text from Analysis instead.
                if (dataGridView.Rows[i].Cells[this.countername.Index].Tag != null)
                {
                    dataRow[Analysis("AA4DAwArHg==")] = dataGridView.Rows[i].Cells[this.countername.Index].Tag.ToString();

                }
                else
                {
                    dataRow[Analysis("AA4DAwArHg==")] = Analysis("yo+F");

                }
                // Unlike the columns around it, the price-mode cell has no null fallback, so every
                // row must hold a value in this column.
                dataRow[Analysis("AgYSAQ8HKA==")] = dataGridView.Rows[i].Cells[this.salepricemode.Index].Value.ToString();
                // Cost and sale fee units default to the same text from Analysis when the cell is
                // empty, so these columns are never left unset.
                if (dataGridView.Rows[i].Cells[this.costfeeunit.Index].Value != null)
                {
                    dataRow[Analysis("Ax4TBBUtKBA=")] = dataGridView.Rows[i].Cells[this.costfeeunit.Index].Value.ToString();

                }
                else
                {
                    dataRow[Analysis("Ax4TBBUtKBA=")] = Analysis("UQ==");

                }
                if (dataGridView.Rows[i].Cells[this.salefeeunit.Index].Value != null)
                {
                    dataRow[Analysis("Bgs6ASIEKBA=")] = dataGridView.Rows[i].Cells[this.salefeeunit.Index].Value.ToString();

                }
                else
                {
                    dataRow[Analysis("Bgs6ASIEKBA=")] = Analysis("UQ==");

                }
                if (dataGridView.Rows[i].Cells[this.classcode.Index].Value != null)
                {
                    dataRow[Analysis("AA4DAwA0GQ==")] = dataGridView.Rows[i].Cells[this.classcode.Index].Value.ToString();

                }
                else
                {
                    dataRow[Analysis("AA4DAwA0GQ==")] = Analysis("ug==");

                }
                // An empty old amount gets its own default text. The old weight, old gold price
                // and old fee columns below share a different default.
                if (dataGridView.Rows[i].Cells[this.oldamount.Index].Value != null)
                {
                    dataRow[Analysis("Ax4dKCwi")] = dataGridView.Rows[i].Cells[this.oldamount.Index].Value.ToString();

                }
                else
                {
                    dataRow[Analysis("Ax4dKCwi")] = Analysis("UA==");

                }
                if (dataGridView.Rows[i].Cells[this.oldweight.Index].Value != null)
                {
                    dataRow[Analysis("AgYXEQ==")] = dataGridView.Rows[i].Cells[this.oldweight.Index].Value.ToString();

                }
                else
                {
                    dataRow[Analysis("AgYXEQ==")] = Analysis("zbbRy8aQ0a2i");

                }

                if (dataGridView.Rows[i].Cells[this.oldgoldprice.Index].Value != null)
                {
                    dataRow[Analysis("AA8SFB4KHC4XIhcW")] = dataGridView.Rows[i].Cells[this.oldgoldprice.Index].Value.ToString();

                }
                else
                {
                    dataRow[Analysis("AA8SFB4KHC4XIhcW")] = Analysis("zbbRy8aQ0a2i");

                }


                if (dataGridView.Rows[i].Cells[this.oldfee.Index].Value != null)
                {
                    dataRow[Analysis("AgYGABAo")] = dataGridView.Rows[i].Cells[this.oldfee.Index].Value.ToString();

                }
                else
                {
                    dataRow[Analysis("AgYGABAo")] = Analysis("zbbRy8aQ0a2i");

                }
                if (dataGridView.Rows[i].Cells[this.oldfee2.Index].Value != null)
                {
                    dataRow[Analysis("AgYGAAY=")] = dataGridView.Rows[i].Cells[this.oldfee2.Index].Value.ToString();

                }
                else
                {
                    dataRow[Analysis("AgYGAAY=")] = Analysis("zbbRy8aQ0a2i");

                }
                if (dataGridView.Rows[i].Cells[this.waretypecode.Index].Value != null)
                {//货品种类
                    dataRow[Analysis("AhMAESIEKBA=")] = dataGridView.Rows[i].Cells[this.waretypecode.Index].Value.ToString();

                }
                else
                {
                    dataRow[Analysis("AhMAESIEKBA=")] = Analysis("UQ==");

                }
                if (dataGridView.Rows[i].Cells[this.multiflag.Index].Value != null)
                {//是否套装
                    dataRow[Analysis("AA8ZARIEKBA=")] = dataGridView.Rows[i].Cells[this.multiflag.Index].Value.ToString();

                }
                else
                {
                    dataRow[Analysis("AA8ZARIEKBA=")] = Analysis("VVA=");

                }
                if (dataGridView.Rows[i].Cells[this.goldcode.Index].Value != null)
                {//金料编码码
                    dataRow[Analysis("AA4DAwA2Gg==")] = dataGridView.Rows[i].Cells[this.goldcode.Index].Value.ToString();

                }
                if (dataGridView.Rows[i].Cells[this.stonecode.Index].Value != null)
                {//石料编码
                    dataRow[Analysis("AA4DAwA5HQ==")] = dataGridView.Rows[i].Cells[this.stonecode.Index].Value.ToString();

                }
                if (dataGridView.Rows[i].Cells[this.stylecode.Index].Value != null)
                {//款式编码
                    dataRow[Analysis("AA4DAwA8Gg==")] = dataGridView.Rows[i].Cells[this.stylecode.Index].Value.ToString();

                }
                if (dataGridView.Rows[i].Cells[this.brandcode.Index].Value != null)
                {
                    dataRow[Analysis("CAwbAhYTCA==")] = dataGridView.Rows[i].Cells[this.brandcode.Index].Value.ToString();

                }
                else
                {
                    dataRow[Analysis("CAwbAhYTCA==")] = Analysis("ug==");

                }
                if (dataGridView.Rows[i].Cells[this.waretype.Index].Value != null)
                {//货品种类
                    dataRow[Analysis("Eh4RHRYA")] = dataGridView.Rows[i].Cells[this.waretype.Index].Value.ToString();

                }
                if (dataGridView.Rows[i].Cells[this.salecost.Index].Value != null)
                {//销售成本
                    dataRow[Analysis("AhkTABo=")] = dataGridView.Rows[i].Cells[this.salecost.Index].Value.ToString();

                }
                else
                {
                    dataRow[Analysis("AhkTABo=")] = Analysis("ug==");

                }
                if (dataGridView.Rows[i].Cells[this.remark.Index].Value != null)
                {//销售备注
                    dataRow[Analysis("AxkQABw=")] = dataGridView.Rows[i].Cells[this.remark.Index].Value.ToString();

                }
                else
                {
                    dataRow[Analysis("AxkQABw=")] = Analysis("ug==");

                }
                // An empty old foreign-currency price falls back to the row's single sale price,
                // so the parked row always carries a value here. The fallback cell must then
                // itself be non-null.
                if (dataGridView.Rows[i].Cells[this.oldfcsaleprice.Index].Value != null)
                {
                    dataRow[Analysis("AA8SFB4KHC4XKh8I")] = dataGridView.Rows[i].Cells[this.oldfcsaleprice.Index].Value.ToString();

                }
                else
                {
                    dataRow[Analysis("AA8SFB4KHC4XKh8I")] = dataGridView.Rows[i].Cells[this.salepriceone.Index].Value.ToString();

                }

                if (dataGridView.Rows[i].Cells[this.leftweightflag.Index].Value != null)
                {
                    dataRow[Analysis("Ax4TBB8dLiMEICcDEjw=")] = dataGridView.Rows[i].Cells[this.leftweightflag.Index].Value.ToString();

                }
                else
                {
                    dataRow[Analysis("Ax4TBB8dLiMEICcDEjw=")] = Analysis("UQ==");

                }
                if (dataGridView.Rows[i].Cells[this.billnum.Index].Value != null)
                {
                    dataRow[Analysis("CB4IGBEA")] = dataGridView.Rows[i].Cells[this.billnum.Index].Value.ToString();

                }
                else
                {
                    dataRow[Analysis("CB4IGBEA")] = Analysis("ug==");

                }

                // The three cx text columns default to the same short text as brand and remark. cx
                // off-price and cx count default to the text used for the fee units.
                if (dataGridView.Rows[i].Cells[this.cxcode.Index].Value != null)
                {
                    dataRow[Analysis("Ck8AGwswLCwXJzI=")] = dataGridView.Rows[i].Cells[this.cxcode.Index].Value.ToString();

                }
                else
                {
                    dataRow[Analysis("Ck8AGwswLCwXJzI=")] = Analysis("ug==");

                }

                if (dataGridView.Rows[i].Cells[this.cxname.Index].Value != null)
                {
                    dataRow[Analysis("Ck8AGwswLCwXLSs5JygaIw==")] = dataGridView.Rows[i].Cells[this.cxname.Index].Value.ToString();

                }
                else
                {
                    dataRow[Analysis("Ck8AGwswLCwXLSs5JygaIw==")] = Analysis("ug==");

                }
                if (dataGridView.Rows[i].Cells[this.cxoffprice.Index].Value != null)
                {
                    dataRow[Analysis("Ck8AGwswLCwXOzsrJw==")] = dataGridView.Rows[i].Cells[this.cxoffprice.Index].Value.ToString();

                }
                else
                {
                    dataRow[Analysis("Ck8AGwswLCwXOzsrJw==")] = Analysis("UQ==");

                }
                if (dataGridView.Rows[i].Cells[this.cxnum.Index].Value != null)
                {
                    dataRow[Analysis("Ck8AGwswLCwX")] = dataGridView.Rows[i].Cells[this.cxnum.Index].Value.ToString();

                }
                else
                {
                    dataRow[Analysis("Ck8AGwswLCwX")] = Analysis("UQ==");

                }
                if (dataGridView.Rows[i].Cells[this.imagesavepath.Index].Value != null)
                {
                    dataRow[Analysis("DxkRGBscByw=")] = dataGridView.Rows[i].Cells[this.imagesavepath.Index].Value.ToString();

                }
                else
                {
                    dataRow[Analysis("DxkRGBscByw=")] = Analysis("ug==");

                }
                // Lost rate is stored as text via "" concatenation, so an empty cell becomes ""
                // rather than staying unset.
                dataRow[Analysis("AhYzGBYXMSISBzELCA==")] = dataGridView.Rows[i].Cells[this.lostrate.Index].Value + "";//耗损率传递

                // The total of other prices is copied the same way, as text, with null becoming
                // "".
                dataRow[Analysis("Ax4iERwhLCM2ICg6GC0tIg==")] = dataGridView.Rows[i].Cells[this.totalotherprice.Index].Value + "";
                // Each row is added to dt_GuaDan inside the loop. A failure partway through leaves
                // the earlier rows of this hang already in the table.
                this.dt_GuaDan.Rows.Add(dataRow);
            }

            // The grid is cleared only after all its rows have been copied, so the parked table is
            // the only remaining copy of this bill.
            dataGridView.Rows.Clear();

            // GuaDan_num counts hangs. The same formatted count is written to both the label and
            // the restore button.
            GuaDan_num++;
            lblHangBillCount.Text = string.Format(Analysis("zovE1b2l0JKP0bqj0Y6v"), GuaDan_num);
            btn_GuaDan_begin.Text = string.Format(Analysis("zovE1b2l0JKP0bqj0Y6v"), GuaDan_num);

            // After parking, the inputs and product picture are reset as for an emptied grid, and
            // BtnEnabled updates the buttons for the new state.
            ClearWareInput();
            PbqShopimg.Image = Resource.ImageManager.LoadImage(Analysis("FQIGCRQVASMEDRUCGCkQ"));

            BtnEnabled();
        }
        /// <summary>
        /// 恢复挂单
        /// </summary>
        private void RestoreHangBill()
        {
            // Every parked row is restored, whatever its sequence number, so all hung bills come
            // back into the grid together through AddWareToGrid with dt_GuaDan as the source
            // table.
            foreach (System.Data.DataRow dataRow in this.dt_GuaDan.Rows)
            {
                AddWareToGrid(this.dt_GuaDan, dataRow, 1, 1);


            }
            // The table is cleared after the loop rather than inside it, because removing rows
            // while enumerating them with foreach throws InvalidOperationException.
            this.dt_GuaDan.Rows.Clear();
            // The first row's row-id cell becomes current. This needs at least one row to be in
            // the grid after restoring.
            this.dataGridView.CurrentCell = this.dataGridView.Rows[0].Cells[this.rowid.Index];

        }
    }
}

#pragma warning restore 1591
