using System;
using System.Data;
using System.Windows.Forms;
using UIForm.Controller;
using UIForm.对话框;
using Utility;

namespace UIForm.辅助功能
{
    /// <summary>
    /// 入库单冲单：按单号列出入库明细，确认后冲销该入库单
    /// </summary>
    public class Form_入库单冲单 : BaseForm
    {
        private readonly TextBox tb_billnum;
        private readonly DataGridView dgv_detail;

        public Form_入库单冲单()
        {
            Text = "入库单冲单";
            ClientSize = new System.Drawing.Size(760, 420);
            Panel top = new Panel { Dock = DockStyle.Top, Height = 34 };
            top.Controls.Add(new Label { Text = "入库单号", Location = new System.Drawing.Point(8, 10), AutoSize = true });
            tb_billnum = new TextBox { Location = new System.Drawing.Point(70, 6), Width = 200 };
            top.Controls.Add(tb_billnum);
            Button find = new Button { Text = "查询", Location = new System.Drawing.Point(280, 4) };
            find.Click += new EventHandler(find_Click);
            top.Controls.Add(find);
            Button red = new Button { Text = "冲单", Location = new System.Drawing.Point(360, 4) };
            red.Click += new EventHandler(red_Click);
            top.Controls.Add(red);
            dgv_detail = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false };
            Controls.Add(dgv_detail);
            Controls.Add(top);
            Load += new EventHandler(find_Click);
        }

        /// <summary>
        /// 要冲销的入库单号
        /// </summary>
        public string Billnum
        {
            get { return tb_billnum.Text.Trim(); }
            set { tb_billnum.Text = value; }
        }

        private void find_Click(object sender, EventArgs e)
        {
            if (Billnum.Length == 0)
                return;
            string msg;
            DataTable dt = WareInInfoController.GetWareInDetailBillData(Billnum, out msg);
            dgv_detail.DataSource = dt;
            if (dt == null && sender is Button)
                DialogUtil.Show("获取入库单明细出错:" + msg);
        }

        private void red_Click(object sender, EventArgs e)
        {
            if (Billnum.Length == 0)
            {
                DialogUtil.Show("请输入入库单号");
                return;
            }
            if (DialogUtil.Question("确定冲销入库单" + Billnum + "?", "提示信息") != DialogResult.Yes)
                return;
            string msg;
            if (WareInInfoController.RedBill(Billnum, out msg))
                DialogUtil.Show("入库单" + Billnum + "已冲单");
            else
                DialogUtil.Show("冲单失败:" + msg);
        }
    }
}
