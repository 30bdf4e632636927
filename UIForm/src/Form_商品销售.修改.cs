/*
 * Exposes to the sales-detail edit window the detail grid, checks against the current right table,
 * and the last deduction from ReCalPrice. CheckRightV2 and GetWareRate both read cur_right_dt, so
 * their answers change whenever that table is replaced.
 */
using System.Data;
using System.Windows.Forms;
using Utility;

namespace UIForm
{
    /// <summary>
    /// 商品销售：销售明细修改窗口（Form_商品销售_修改）用到的成员
    /// </summary>
    public partial class Form_商品销售
    {
        /// <summary>打折签批人的折扣权限</summary>
        internal DataTable signer_right_dt;

        /// <summary>上次重算合计时的鉴定费</summary>
        private double m_LostFee;

        /// <summary>销售明细表格</summary>
        internal DataGridView DataGrid
        {
            get { return dataGridView; }
        }

        /// <summary>
        /// 当前权限（本人或签批人）是否允许该项：权限表中该项标为 N 或 F 为不允许，没有权限表也不允许
        /// </summary>
        internal bool CheckRightV2(string right, bool showMsg)
        {
            // Allowing requires a right table with at least one row. If that table lacks the
            // column, the item counts as allowed. Otherwise only the first row's value decides:
            // any value but "N" or "F", such as "Y" or an empty value, allows it.
            bool ok = cur_right_dt != null && cur_right_dt.Rows.Count > 0;
            if (ok && cur_right_dt.Columns.Contains(right))
            {
                string flag = cur_right_dt.Rows[0][right].ToString();
                ok = flag != "N" && flag != "F";
            }
            if (!ok && showMsg)
            {
                // The message appears only when showMsg is true; the returned result is the same
                // either way.
                DialogUtil.Show("权限不够！", "提示");
            }
            return ok;
        }

        /// <summary>
        /// 当前权限中该款（类别编码）的折扣权限行，没有则为 null
        /// </summary>
        internal DataRow GetWareRate(string classcode)
        {
            // Without a table or a CLASSCODE column there is nothing to match, so null is
            // returned.
            if (cur_right_dt == null || !cur_right_dt.Columns.Contains("CLASSCODE"))
            {
                return null;
            }
            foreach (DataRow row in cur_right_dt.Rows)
            {
                // The first row whose CLASSCODE text equals classcode exactly is returned, and
                // later duplicates are never reached.
                if (row["CLASSCODE"].ToString() == classcode)
                {
                    return row;
                }
            }
            return null;
        }

        /// <summary>
        /// 鉴定费（上次重算合计时计入的）
        /// </summary>
        internal string GetLostFee()
        {
            // Formatted with "0.00", so 1234.5 gives "1234.50", without the group separator used
            // by the N2 totals. The value is the offMoney of the last ReCalPrice call.
            return m_LostFee.ToString("0.00");
        }
    }
}
