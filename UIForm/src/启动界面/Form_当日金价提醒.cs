/*
 * Lists the current gold prices in a read-only grid that is filled once, when the form loads.
 */
using System;
using System.Data;
using System.Windows.Forms;
using UIForm.Controller;
using UIForm.对话框;

namespace UIForm.日常业务.其他界面
{
    /// <summary>
    /// 当日金价提醒：列出当前金价
    /// </summary>
    public partial class Form_当日金价提醒 : BaseForm
    {
        private readonly DataGridView dataGridView;

        public Form_当日金价提醒()
        {
            Name = "Form_当日金价提醒";
            Text = "当日金价";
            // Users cannot add or edit rows, so the grid only shows the loaded prices.
            dataGridView = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false };
            Controls.Add(dataGridView);
            Load += new EventHandler(Form_当日金价提醒_Load);
        }

        private void Form_当日金价提醒_Load(object sender, EventArgs e)
        {
            // Asks DataSourceUtil for the GoldPrice source, passing true as the second argument. A
            // null table shows an error and leaves the grid without a data source.
            DataTable dt = new DataSourceUtil().GetDataSourceHelper(DataSourceUtil.GoldPrice, true).SourceTable;
            if (dt == null)
            {
                MessageBox.Show("读取金价失败");
                return;
            }
            dataGridView.DataSource = dt;
        }
    }
}
