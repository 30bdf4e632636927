/*
 * Holds the sales form's shared helpers and event handlers. ReCalPrice totals the detail grid into
 * the three total boxes, and formatDisplayData reformats one row for display. BindGridInfo,
 * FillVipInfo and GetRealtimeRate move data picked in dialogs, or returned by controllers, into
 * the grid or the member boxes. Grid edits such as the sale-type buttons write the cell Tag that
 * ReCalPrice reads, then call it so the totals stay in step with the rows. ReCalPrice also keeps
 * its deduction in m_LostFee, which the edit window reads back through GetLostFee. Many
 * designer-bound handlers only forward to another handler of the form.
 */
using System;
using System.Data;
using System.Windows.Forms;
using SystemConfignamespace;
using UIForm.Controller;
using Utility;

namespace UIForm
{
    /// <summary>
    /// 商品销售：各段调用、未见定义的方法
    /// </summary>
    public partial class Form_商品销售
    {
        /// <summary>
        /// 隐藏字符串的解码（本段代码各处调用）：不解码，返回空串
        /// </summary>
        private string Analysis(string text)
        {
            return string.Empty;
        }

        /// <summary>
        /// 按明细重算单据合计：实收（退货行减去）、工费、改价后工费，再减抹零与 offMoney
        /// </summary>
        internal void ReCalPrice(double offMoney)
        {
            // Stored before the totals are built, so GetLostFee reports the deduction of the
            // latest recalculation, including the 0 passed by the reset and sale-type paths.
            m_LostFee = offMoney;
            double total = 0.0;
            double totalFee = 0.0;
            double totalFee2 = 0.0;
            // Every grid row is visited, and the totals start from zero on each call, so nothing
            // carries over from an earlier recalculation.
            for (int i = 0; i < dataGridView.Rows.Count; i++)
            {
                DataGridViewRow r = dataGridView.Rows[i];
                double money = StringConvert.str2double2(r.Cells[realmoney.Index].Value + "");
                // A row counts negative only when its sale-type Tag is "4" and its ware type is
                // not "3". Tag and Value become strings through + "", so a null reads as an empty
                // string and matches neither code. Example: rows of 1000 and a type-4 row of 300
                // give 700.
                if (r.Cells[saletype.Index].Tag + "" == "4" && r.Cells[waretype.Index].Value + "" != "3")
                    total -= money;
                else
                    total += money;
                // Fees are summed without sign, so a row that reduces the real-money total still
                // adds its fee and adjusted fee.
                totalFee += StringConvert.str2double2(r.Cells[fee.Index].Value + "");
                totalFee2 += StringConvert.str2double2(r.Cells[fee2.Index].Value + "");
            }
            // Round-off and offMoney are subtracted once, after the loop. Continuing the example,
            // 700 minus a round-off of 0.5 and an offMoney of 10 gives 689.5.
            total = total - StringConvert.str2double2(txtRoundOff.Text) - offMoney;
            // The real-money total goes through SystemConfig.ToMoney4Yuan, while both fee totals
            // use plain N2 formatting.
            txtTotalRealMoney.Text = SystemConfig.ToMoney4Yuan(total, "N2");
            txtTotalFee.Text = totalFee.ToString("N2");
            txtTotalFee2.Text = totalFee2.ToString("N2");
        }

        /// <summary>
        /// 一行的金额按两位小数、重量按重量格式显示（非数字如“空”不动）
        /// </summary>
        internal void formatDisplayData(int rowIndex)
        {
            DataGridViewRow r = dataGridView.Rows[rowIndex];
            // Each money cell that parses as a number is rewritten with N2 under the current
            // culture, e.g. 1234.5 becomes "1,234.50". TryParse accepts group separators, so
            // formatting the same row again gives the same text. Text that does not parse is left
            // as it is.
            foreach (DataGridViewTextBoxColumn c in new DataGridViewTextBoxColumn[] { realmoney, fee, fee2, salepriceone, fcsaleprice })
            {
                double d;
                if (double.TryParse(r.Cells[c.Index].Value + "", out d))
                    r.Cells[c.Index].Value = d.ToString("N2");
            }
            double w;
            // Weight uses SystemConfig.WeightFormat rather than N2, so its decimal places follow
            // the configured format.
            if (double.TryParse(r.Cells[weight.Index].Value + "", out w))
                r.Cells[weight.Index].Value = w.ToString(SystemConfig.WeightFormat);
        }

        /// <summary>
        /// 1：商品未登记（无编码）；0：可加入
        /// </summary>
        private byte CheckWare(DataTable table, DataRow row, int addMode)
        {
            // Returns 1 both when the table has no warecode column and when the row's code is
            // empty; any other row gives 0.
            if (!table.Columns.Contains("warecode") || string.IsNullOrEmpty(row["warecode"].ToString()))
                return 1;
            return 0;
        }

        /// <summary>
        /// 实时折扣（业务层按商品、会员打折表）：返回扣率（10 为原价），rateFlag 为打折方式，fee 为减现金的每克金额
        /// </summary>
        private string GetRealtimeRate(string warecode, string saleprice, string weight, out byte rateFlag, out string fee)
        {
            string msg;
            // The member code and its Tag go to the controller together with the shop code; the
            // message returned in msg is not shown.
            string result = SaleOffRateController.GetWareRate(warecode, saleprice, weight, txtVipCode.Text.Trim(), SystemConfig.shopcode, txtVipCode.Tag + "", out msg);
            // The result is read as comma-separated rate, flag and fee: "8.5,1,0.5" gives rate
            // "8.5", rateFlag 1 and fee "0.5". A null result splits into one empty part, giving
            // rate "0", rateFlag 0 and fee "-1". A missing flag or fee falls back the same way.
            string[] parts = (result ?? "").Split(',');
            rateFlag = parts.Length > 1 ? StringConvert.str2int8(parts[1]) : (byte)0;
            fee = parts.Length > 2 ? parts[2] : "-1";
            return parts[0].Length > 0 ? parts[0] : "0";
        }

        /// <summary>
        /// Returns the cpzk list index of an exact name match, or -1 when no item matches.
        /// </summary>
        private int GetSaleTypeIndex(string saletypename)
        {
            return cpzk.FindStringExact(saletypename);
        }

        /// <summary>
        /// The default sale type is whatever text cpzk shows at the moment of the call.
        /// </summary>
        private string getdefaultsaletype()
        {
            return cpzk.Text;
        }

        private string getTypeName()
        {
            return cboEntrySaleType.Text;
        }

        /// <summary>
        /// Sums the weight cell of every row without regard to sale type, so rows that ReCalPrice
        /// subtracts still add to the total weight.
        /// </summary>
        private double GetTotalWeight()
        {
            double total = 0.0;
            for (int i = 0; i < dataGridView.Rows.Count; i++)
                total += StringConvert.str2double2(dataGridView.Rows[i].Cells[weight.Index].Value + "");
            return total;
        }

        /// <summary>
        /// 明细有行时单据按钮可用
        /// </summary>
        private void BtnEnabled()
        {
            // One assignment chain sets the confirm, quick-save and save buttons together; they
            // are enabled only while the grid has at least one row.
            btnConfirm.Enabled = btnQuickSave.Enabled = btnSaveBill.Enabled = dataGridView.Rows.Count > 0;
        }

        private void ClearWareInput()
        {
            salewarecode.Text = "";
        }

        private void 已挂单数量重置为零()
        {
            // The hang-bill counter is reset only when the hang-bill table is empty; otherwise it
            // keeps its count.
            if (dt_GuaDan.Rows.Count == 0)
                GuaDan_num = 0;
        }

        /// <summary>
        /// 选中的多行（对话框表格绑定的数据行）逐行加入销售明细
        /// </summary>
        private void BindGridInfo(DataTable table, DataGridViewSelectedRowCollection rows, bool flag, int addMode)
        {
            // A null selection adds nothing.
            if (rows == null)
                return;
            // Walks the selection from its last entry to its first, so rows are added in reverse
            // of the collection order. Entries not bound to a DataRowView are skipped, and each
            // row is added with 1 as the third argument and the caller's addMode.
            for (int i = rows.Count - 1; i >= 0; i--)
            {
                DataRowView view = rows[i].DataBoundItem as DataRowView;
                if (view != null)
                    AddWareToGrid(table, view.Row, 1, addMode);
            }
        }

        private void FillVipInfo(DataTable table, DataRow row)
        {
            // The row's first column is taken as the member code. Name and phone are filled only
            // when the table has those columns; otherwise those boxes keep their old text.
            txtVipCode.Text = row[0].ToString();
            if (table.Columns.Contains("mediatorname"))
                tbqVipName.Text = row["mediatorname"].ToString();
            if (table.Columns.Contains("mediatortel"))
                txtVTel.Text = row["mediatortel"].ToString();
        }

        private void cbReport_SelectedIndexChanged(object sender, EventArgs e)
        {
            SaveToDefaulSaletBillPage();
        }

        /// <summary>
        /// 打开窗体：按权限初始化
        /// </summary>
        private void Form_商品销售_Load(object sender, EventArgs e)
        {
            InitSaleForm();
        }

        private void 重置所有项ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The rows are cleared before ReCalPrice(0), so the totals are rebuilt from an empty
            // grid. With no rows, the real-money total becomes minus the round-off box value.
            dataGridView.Rows.Clear();
            ClearWareInput();
            ReCalPrice(0);
        }

        // 以下各方法只见调用、不见其作用（名称与调用处都不说明要做什么），空置
        private void InitControls() { }
        private void LoadRateRight() { }
        private void InitSaleEmployee() { }
        private void cbReport_SelectedIndexChanged2(object sender, EventArgs e) { }
        private void 编码等检查() { }
        private void e7XstF46POq() { }
        private void NotLink() { }
        private void getCounterGoldPrice() { }
        private void _mtdToFittingTab(Control ctrl, EventArgs e) { }
        private void ClearSealTagWhiteList() { }
        private void InputRepCard() { }
        private void InitFormOffSetinfo(double bfororderMinOff, double bfororderMaxOff, double avgMinOff, double avgMaxOff) { }
        private void button清空_Click(object sender, EventArgs e) { }

        // 以下为设计器 InitializeComponent 绑定、未见定义的事件处理，各调用做同一件事的可读方法

        /// <summary>
        /// 商品编码框回车：按编码录入，框空时按销售记录录入
        /// </summary>
        private void txtWareCode_KeyDown(object sender, KeyEventArgs e)
        {
            // Only Enter starts the entry; other keys pass through untouched.
            if (e.KeyCode == Keys.Enter)
                InputBySaleRecord();
        }

        /// <summary>
        /// 商品编码框双击：同回车
        /// </summary>
        private void txtWareCode_DoubleClick(object sender, EventArgs e)
        {
            InputBySaleRecord();
        }

        /// <summary>
        /// 会员编号框回车：按编号查会员并填入（同 LoadSaleBill）
        /// </summary>
        private void txtVipCode_KeyDown(object sender, KeyEventArgs e)
        {
            // Returns quietly for keys other than Enter and for a blank code, so no lookup is made
            // for an empty box.
            if (e.KeyCode != Keys.Enter || string.IsNullOrEmpty(txtVipCode.Text.Trim()))
                return;
            string vipmessage;
            DataTable mediatormessage = VipInfoController.GetVipInfo("by_c_mediator_code", txtVipCode.Text.Trim(), out vipmessage);
            // Only the first matching row is used. When the lookup returns null or no rows, the
            // member boxes keep their current text.
            if (mediatormessage != null && mediatormessage.Rows.Count > 0)
                FillVipInfo(mediatormessage, mediatormessage.Rows[0]);
        }

        /// <summary>
        /// 销售类型按钮（六个）：当前行的销售类型取按钮的 Tag（CheckBillData 比较的类型码），再重算合计
        /// </summary>
        private void SaleTypeButton_Click(object sender, EventArgs e)
        {
            // Without a current row the click changes nothing, and the totals are not
            // recalculated.
            if (dataGridView.CurrentRow == null)
                return;
            // The button's Tag becomes the cell Tag that ReCalPrice reads. A button tagged "4"
            // makes the current row count negative, unless its ware type is "3".
            dataGridView.CurrentRow.Cells[saletype.Index].Tag = ((Control)sender).Tag;
            // Passing 0 also resets m_LostFee to 0.
            ReCalPrice(0);
        }

        /// <summary>
        /// 补录框：勾选时补录选项可用（InitSaleForm 为 cbBuRu 写的同一规则）
        /// </summary>
        private void chkBackEntry_CheckedChanged(object sender, EventArgs e)
        {
            // The three options follow the check box together: all are enabled when it is checked
            // and all are disabled when it is not.
            rbBeforeShiftChange.Enabled = rbAfterShiftChange.Enabled = hNJsuZLpHyc.Enabled = chkBackEntry.Checked;
        }

        /// <summary>
        /// 营业员旁的按钮：选择副推营业员
        /// </summary>
        private void btnSelectAssistantClerk_Click(object sender, EventArgs e)
        {
            SelectAssistantClerk(sender, e);
        }

        /// <summary>
        /// 旧料录入栏：确认
        /// </summary>
        private void btnEntryConfirm_Click(object sender, EventArgs e)
        {
            button确认销售_Click(sender, e);
        }

        /// <summary>
        /// 旧料录入栏：重置
        /// </summary>
        private void btnEntryReset_Click(object sender, EventArgs e)
        {
            button重置_Click(sender, e);
        }

        /// <summary>
        /// 四个下拉框：不接受键入
        /// </summary>
        private void DropDownCombo_KeyPress(object sender, KeyPressEventArgs e)
        {
            Form_商品销售_KeyPress(sender, e);
        }

        /// <summary>
        /// 四个下拉框：单击即展开列表
        /// </summary>
        private void DropDownCombo_Click(object sender, EventArgs e)
        {
            CboBillSource_DropDown(sender, e);
        }

        /// <summary>
        /// 底栏：挂单
        /// </summary>
        private void btnHangBill_Click(object sender, EventArgs e)
        {
            HangBill_Click(sender, e);
        }

        /// <summary>
        /// 底栏：调单
        /// </summary>
        private void btnRecallBill_Click(object sender, EventArgs e)
        {
            _mtdTabChange(sender, e);
        }

        /// <summary>
        /// 计重商品的计算：作用不明，返回 2 时调用处按净含量乘折扣计算
        /// </summary>
        private byte Tv5sqOAAK0b(ref double visualAmount, ref double actualWeight)
        {
            // Always returns 2 and leaves both ref arguments unchanged.
            return 2;
        }
    }
}
