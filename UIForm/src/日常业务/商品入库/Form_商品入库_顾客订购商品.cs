/*
 * Modal list of customer orders. On Load it calls OrderInfo.GetOrderInfo with an empty argument,
 * converts the XML returned in OutParameter into dt, and binds dt to a read-only, multi-select
 * grid. The caller reads dt or CurSelectedRows after OK.
 */
using System;
using System.Data;
using System.Windows.Forms;
using LogicLayer;
using Utility;

namespace UIForm.日常业务
{
    /// <summary>
    /// 顾客订购商品：列出顾客订单（LogicLayer.OrderInfo.GetOrderInfo），选定的行交回入库界面
    /// </summary>
    public class Form_商品入库_顾客订购商品 : Form
    {
        /// <summary>
        /// 订单表
        /// </summary>
        public DataTable dt;

        private readonly DataGridView dgv_order;

        public Form_商品入库_顾客订购商品()
        {
            Text = "顾客订购商品";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(760, 420);
            dgv_order = new DataGridView
            {
                Dock = DockStyle.Fill,
                ReadOnly = true,
                AllowUserToAddRows = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                MultiSelect = true
            };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            Button cancel = new Button { Text = "取消", DialogResult = DialogResult.Cancel };
            Button ok = new Button { Text = "确定", DialogResult = DialogResult.OK };
            // The right-to-left flow puts cancel, added first, at the right edge and ok just to
            // its left.
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            Controls.Add(dgv_order);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
            Load += new EventHandler(Form_商品入库_顾客订购商品_Load);
        }

        /// <summary>
        /// 选定的订单行
        /// </summary>
        public DataGridViewSelectedRowCollection CurSelectedRows
        {
            get { return dgv_order.SelectedRows; }
        }

        private void Form_商品入库_顾客订购商品_Load(object sender, EventArgs e)
        {
            OrderInfo bl = new OrderInfo();
            // On failure OutParameter holds the message, which is shown; dt stays null and the
            // grid stays empty.
            if (!bl.GetOrderInfo(""))
            {
                DialogUtil.Show("获取顾客订单失败:" + bl.OutParameter);
                return;
            }
            // On success OutParameter carries the order table as XML.
            dt = XMLDataSetConverter.XMLToDataTable(bl.OutParameter);
            dgv_order.DataSource = dt;
        }
    }
}
