/*
 * Print window for a stock-in bill. The caller sets the header fields and dataGrid before showing
 * it. Load builds the header line and copies the visible columns and real rows of dataGrid into a
 * local grid. Print starts a PrintDocument whose PrintPage handler draws the header on the first
 * page, then one text line per row, with printRow carrying the position across pages.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace UIForm.日常业务
{
    /// <summary>
    /// 入库单据打印：单头（单号、柜台、厂名、日期）与入库明细，打印到默认打印机
    /// </summary>
    public class Form_入库单据打印 : Form
    {
        /// <summary>
        /// The caller sets these header values before the form loads; Load reads them once into the
        /// header label.
        /// </summary>
        public string billno;
        public string countername;
        public string factoryname;
        public string indate;
        /// <summary>
        /// Source grid whose visible columns are copied on Load; null leaves the local grid empty.
        /// </summary>
        public DataGridView dataGrid;

        private readonly Label lb_head;
        private readonly DataGridView dgv_lines;
        /// <summary>
        /// Index of the next row to print, carried between PrintPage calls so each page continues
        /// where the last one stopped.
        /// </summary>
        private int printRow;

        public Form_入库单据打印(Form owner, string billno)
        {
            Owner = owner;
            this.billno = billno;
            Text = "入库单据打印";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(760, 420);
            lb_head = new Label { Dock = DockStyle.Top, Height = 30 };
            dgv_lines = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, RowHeadersVisible = false };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            Button close = new Button { Text = "关闭", DialogResult = DialogResult.Cancel };
            Button print = new Button { Text = "打印" };
            print.Click += new EventHandler(print_Click);
            buttons.Controls.Add(close);
            buttons.Controls.Add(print);
            // The Fill grid is added before the Top and Bottom docked controls, so it is laid out
            // last and takes the space they leave.
            Controls.Add(dgv_lines);
            Controls.Add(lb_head);
            Controls.Add(buttons);
            CancelButton = close;
            Load += new EventHandler(Form_入库单据打印_Load);
        }

        private void Form_入库单据打印_Load(object sender, EventArgs e)
        {
            lb_head.Text = string.Format("入库单号:{0}  柜台:{1}  厂名:{2}  日期:{3}", billno, countername, factoryname, indate);
            if (dataGrid == null)
                return;
            // Only visible columns are copied, each keyed by its source name, so the row loop
            // below reads cells by the same name.
            foreach (DataGridViewColumn col in dataGrid.Columns)
            {
                if (col.Visible)
                    dgv_lines.Columns.Add(col.Name, col.HeaderText);
            }
            foreach (DataGridViewRow row in dataGrid.Rows)
            {
                // Skips the blank new-row placeholder of an editable source grid.
                if (row.IsNewRow)
                    continue;
                int i = dgv_lines.Rows.Add();
                foreach (DataGridViewColumn col in dgv_lines.Columns)
                    dgv_lines.Rows[i].Cells[col.Name].Value = row.Cells[col.Name].Value;
            }
        }

        private void print_Click(object sender, EventArgs e)
        {
            PrintDocument doc = new PrintDocument { DocumentName = billno };
            doc.PrintPage += new PrintPageEventHandler(doc_PrintPage);
            // Reset before each job, since the last job leaves it at the row count.
            printRow = 0;
            try
            {
                doc.Print();
            }
            catch (Exception ex)
            {
                // A print failure shows a message box instead of throwing.
                MessageBox.Show("打印失败:" + ex.Message);
            }
        }

        /// <summary>
        /// 每行一条明细，列间以两个空格分隔
        /// </summary>
        private void doc_PrintPage(object sender, PrintPageEventArgs e)
        {
            using (Font font = new Font(FontFamily.GenericSansSerif, 9f))
            {
                float y = e.MarginBounds.Top;
                float lineHeight = font.GetHeight(e.Graphics);
                // The header prints only on the first page and is followed by a blank line.
                if (printRow == 0)
                {
                    e.Graphics.DrawString(lb_head.Text, font, Brushes.Black, e.MarginBounds.Left, y);
                    y += lineHeight * 2;
                }
                // A row is drawn only if its full line height fits above the bottom margin;
                // otherwise it moves to the next page.
                while (printRow < dgv_lines.Rows.Count && y + lineHeight < e.MarginBounds.Bottom)
                {
                    string[] cells = new string[dgv_lines.Columns.Count];
                    for (int c = 0; c < cells.Length; c++)
                        cells[c] = dgv_lines.Rows[printRow].Cells[c].Value + "";
                    e.Graphics.DrawString(string.Join("  ", cells), font, Brushes.Black, e.MarginBounds.Left, y);
                    y += lineHeight;
                    printRow++;
                }
                // A true value makes printing call this handler again for a new page, starting at
                // printRow.
                e.HasMorePages = printRow < dgv_lines.Rows.Count;
            }
        }
    }
}
