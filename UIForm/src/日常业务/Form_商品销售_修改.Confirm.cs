/*
 * Part of the sale-line edit form. It loads one detail row of the sales form's grid into the edit
 * boxes, keeps the discount permission row, and sends edits and confirmation to the form's price
 * methods. rowIndex picks the row and must be set before LoadMaterialPriceRow runs. m_专柜标记 decides
 * which recalculation bornts_Click triggers.
 */
using System;
using System.Data;
using System.Windows.Forms;
using UIForm.对话框;
using Utility;

namespace UIForm.日常业务
{
    public partial class Form_商品销售_修改 : BaseForm
    {
        /// <summary>计价方式名称（按 salepricemode：0 料价，1 定价，2 金料，与销售窗口的取值一致）</summary>
        private readonly string[] pricingModeNames = { "料价", "定价", "金料" };
        /// <summary>所改明细行</summary>
        private int rowIndex;
        /// <summary>计价方式：0 料价，1 定价，其他 金料</summary>
        private byte m_专柜标记;
        /// <summary>款号的折扣权限行</summary>
        private DataRow wareRateRow;
        /// <summary>签批人权限下的折扣权限行</summary>
        private DataRow dt_spare;

        /// <summary>
        /// 料价：明细行载入重量、金价、费用各项
        /// </summary>
        void LoadMaterialPriceRow(bool a = false)
        {
            // 与 clickload 相同：a 为 true 时不读行
            if (a)
            {
                return;
            }
            // Cells are read by the sales form's column indexes, so a rowIndex outside the grid
            // throws.
            DataGridViewRow row = m_SaleForm.DataGrid.Rows[rowIndex];
            dj_newweight.Text = Convert.ToString(row.Cells[m_SaleForm.weight.Index].Value);
            // Old weight and old gold price fall back to the current values when their cells are
            // null, so an untouched row shows the same number in both boxes.
            dj_weight.Text = Convert.ToString(row.Cells[m_SaleForm.oldweight.Index].Value ?? row.Cells[m_SaleForm.weight.Index].Value);
            dj_salegoldperzhi.Text = Convert.ToString(row.Cells[m_SaleForm.salegoldprice.Index].Value);
            dj_oldgoldperzhi.Text = Convert.ToString(row.Cells[m_SaleForm.oldgoldprice.Index].Value ?? row.Cells[m_SaleForm.salegoldprice.Index].Value);
            dj_otherprice.Text = Convert.ToString(row.Cells[m_SaleForm.totalotherprice.Index].Value);
            tb_lostrate.Text = Convert.ToString(row.Cells[m_SaleForm.lostrate.Index].Value);
            tb_fee.Text = Convert.ToString(row.Cells[m_SaleForm.fee.Index].Value);
            dj_unitprice.Text = Convert.ToString(row.Cells[m_SaleForm.salepriceone.Index].Value);
            dj_amount.Text = Convert.ToString(row.Cells[m_SaleForm.amount.Index].Value);
            tb_warefcprice.Text = Convert.ToString(row.Cells[m_SaleForm.realmoney.Index].Value);
            dj_memo.Text = Convert.ToString(row.Cells[m_SaleForm.remark.Index].Value);
            // 按件费用：框里是每件的，Tag 是合计
            double amount = StringConvert.str2double(dj_amount.Text);
            double fee2 = StringConvert.str2double(Convert.ToString(row.Cells[m_SaleForm.fee2.Index].Value));
            tb_fee2.Tag = Convert.ToString(row.Cells[m_SaleForm.fee2.Index].Value);
            // The row holds the fee2 total, and the box shows that total divided by quantity. For
            // example, 30 over an amount of 3 shows 10.00, and an amount of 0 or less shows the
            // total as it is.
            tb_fee2.Text = (amount > 0 ? fee2 / amount : fee2).ToString("0.00");
            // 费用单位与费用单价，同 clickload2
            if (row.Cells[m_SaleForm.salefeeunit.Index].Tag == null)
            {
                row.Cells[m_SaleForm.salefeeunit.Index].Tag = row.Cells[m_SaleForm.salefeeunit.Index].Value;
            }
            // A unit of 0 selects item 0; every other value selects item 1.
            txfeeunit.SelectedIndex = StringConvert.str2int8(Convert.ToString(row.Cells[m_SaleForm.salefeeunit.Index].Tag)) == 0 ? 0 : 1;
            double fee = StringConvert.str2double(tb_fee.Text);
            double weight = StringConvert.str2double(dj_newweight.Text);
            // The tb_goldprice box is recomputed from the fee, the new weight and the chosen unit
            // index through WarePriceCalTool.GetSaleFee, shown to two decimals.
            tb_goldprice.Text = WarePriceCalTool.GetSaleFee(fee, weight, txfeeunit.SelectedIndex).ToString("0.00");
        }

        /// <summary>
        /// 折扣权限行载入后：计价单位取其标签计价类型
        /// </summary>
        void SetRateUnit()
        {
            // Leaves the Tag unchanged when there is no permission row or its table lacks the
            // column.
            if (wareRateRow != null && wareRateRow.Table.Columns.Contains("标签计价类型"))
            {
                cbSaleRateOne.Tag = wareRateRow["标签计价类型"].ToString();
            }
        }

        /// <summary>
        /// 签批后按签批人的折扣权限重组
        /// </summary>
        void RebuildRate(DataRow rateRow)
        {
            // SetRateUnit reads this field, so the new row must be stored before it runs.
            wareRateRow = rateRow;
            SetRateUnit();
            autoname(wareRateRow);
        }

        /// <summary>
        /// 确定：改动写回销售明细
        /// </summary>
        private void btn_ok_Click(object sender, EventArgs e)
        {
            ModifyPrice();
        }

        /// <summary>
        /// 按计价方式重算联动各项（sender 为改动的输入框）
        /// </summary>
        private void bornts_Click(object sender, EventArgs e)
        {
            // Flag 0 recalculates through ChangePriceonfee and flag 1 through ChangePriceonfee2.
            // Any other value triggers no recalculation here.
            if (m_专柜标记 == 0)
            {
                ChangePriceonfee(sender);
            }
            else if (m_专柜标记 == 1)
            {
                ChangePriceonfee2(sender);
            }
        }
    }
}
