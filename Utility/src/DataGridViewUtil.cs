/*
 * Applies one shared look to a grid: full-row selection, no user-added or resized rows, a white
 * background, light blue-grey alternate rows and centred column headers.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Utility
{
    /// <summary>
    /// 表格统一样式
    /// </summary>
    public static class DataGridViewUtil
    {
        /// <summary>
        /// 整行选择、不许用户加行、隔行底色；showRowHeader 决定是否显示行头
        /// </summary>
        public static void SetDataGridStyle<T>(DataGridView dgv, bool showRowHeader)
        {
            // Turning off AllowUserToAddRows also removes the blank new row at the bottom, so the
            // grid's row count matches the data.
            dgv.AllowUserToAddRows = false;
            dgv.AllowUserToResizeRows = false;
            dgv.RowHeadersVisible = showRowHeader;
            dgv.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgv.BackgroundColor = Color.White;
            dgv.AlternatingRowsDefaultCellStyle.BackColor = Color.FromArgb(240, 245, 250);
            dgv.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
        }
    }
}
