using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using LogicLayer;
using RemoteClassAgent;
using UIForm.Controller;
using UIForm.对话框;

namespace UIForm
{
    /// <summary>
    /// 会员资料管理：按卡号、姓名、拼音码或等级查询会员（VipInfo.Get）；右侧“资料”表按 VipInfo.Update 注释的
    /// 字段顺序列出选中会员的资料，改后新增（Add）或修改（Update）；删除选中的会员（Delete）
    /// </summary>
    public partial class Form_会员资料管理 : GridScreen
    {
        /// <summary>
        /// 资料各项：标题与 vipinfo 的列（没有对应列的为空）
        /// </summary>
        private static readonly string[,] fields =
        {
            { "卡号", "vipcardid" }, { "姓名", "vipname" }, { "等级", "cardtype" }, { "储值", "money" },
            { "电话", "Telephone" }, { "地址", "Address" }, { "生日", "birthday" }, { "免打扰日", "noinfoDay" },
            { "结婚纪念日", "marrayday" }, { "密码", "pwd" }, { "充值", "charge" }, { "操作员", "opcode" },
            { "门店", "ShopCode" }, { "邮箱", "Email" }, { "积分", "convert2Money" }, { "备注", "remark" },
            { "已用金额", "" }
        };

        /// <summary>
        /// The order must match the query-field combo, because the selected index picks the query
        /// type. A combo item without an entry here throws IndexOutOfRangeException.
        /// </summary>
        private static readonly string[] queryFields = { Vip_Query_Type.TM, Vip_Query_Type.NAME, Vip_Query_Type.PYM, Vip_Query_Type.CARDYTPE };

        private readonly ComboBox field;
        private readonly TextBox value;
        private readonly DataGridView info = NewGrid("资料");
        private readonly DataTable infoTable = new DataTable();

        public Form_会员资料管理()
        {
            field = AddCombo("查询字段", "卡号", "姓名", "拼音码", "等级");
            value = AddText("查询值");
            AddButton("查询", Query_Click);
            AddButton("新增", Add_Click);
            AddButton("修改", Update_Click);
            AddButton("删除", Delete_Click);
            // MultiSelect lets several members be deleted at once. The info panel follows only the
            // current row.
            grid.MultiSelect = true;
            grid.SelectionChanged += Grid_SelectionChanged;

            // There is one row per fields entry, in the same order, so row i always matches
            // fields[i]. InfoParam depends on this order.
            infoTable.Columns.Add("项目");
            infoTable.Columns.Add("值");
            for (int i = 0; i < fields.GetLength(0); i++)
                infoTable.Rows.Add(fields[i, 0], "");
            info.DataSource = infoTable;
            info.ReadOnly = false;
            info.Dock = DockStyle.Right;
            info.Width = 280;
            Controls.Add(info);
            Controls.SetChildIndex(info, 1);
        }

        private void Query_Click(object sender, EventArgs e)
        {
            VipInfo bl = new VipInfo { bWithSchema = true };
            string msg;
            ShowTable(grid, LogicResult.Table(bl, bl.Get(queryFields[field.SelectedIndex], value.Text.Trim()), out msg), msg);
        }

        /// <summary>
        /// 选中的会员填入资料表
        /// </summary>
        private void Grid_SelectionChanged(object sender, EventArgs e)
        {
            // With no current row, or a row not bound to a DataRowView, the panel keeps its
            // previous values.
            DataRowView current = grid.CurrentRow == null ? null : grid.CurrentRow.DataBoundItem as DataRowView;
            if (current == null)
                return;
            for (int i = 0; i < fields.GetLength(0); i++)
            {
                string column = fields[i, 1];
                // Columns missing from the query result, and the entry with no column, show as
                // empty.
                object v = column.Length > 0 && current.Row.Table.Columns.Contains(column) ? current.Row[column] : "";
                // Appending "" turns DBNull into an empty string. Dates are shown as yyyy-MM-dd.
                infoTable.Rows[i]["值"] = v is DateTime ? ((DateTime)v).ToString("yyyy-MM-dd") : v + "";
            }
        }

        /// <summary>
        /// 资料各项以竖线相连，即 Add/Update 所拆的参数串
        /// </summary>
        private string InfoParam()
        {
            // EndEdit commits a cell still being edited so its value is in infoTable before it is
            // read.
            info.EndEdit();
            RPCParam p = new RPCParam();
            // Every row is sent, trimmed, in fields order, including ones left empty, because Add
            // and Update take the values by position.
            foreach (DataRow row in infoTable.Rows)
                p.Add(row["值"].ToString().Trim());
            return p.ToString();
        }

        private void Add_Click(object sender, EventArgs e)
        {
            VipInfo bl = new VipInfo();
            string msg;
            ShowDone(LogicResult.Done(bl, bl.Add(InfoParam()), out msg), msg, "新增成功");
        }

        private void Update_Click(object sender, EventArgs e)
        {
            VipInfo bl = new VipInfo();
            string msg;
            ShowDone(LogicResult.Done(bl, bl.Update(InfoParam()), out msg), msg, "修改成功");
        }

        private void Delete_Click(object sender, EventArgs e)
        {
            List<string> cards = new List<string>();
            // Each selected row contributes its vipcardid. The ids are joined with ";". With
            // nothing selected an empty string is sent.
            foreach (DataGridViewRow row in grid.SelectedRows)
                cards.Add(row.Cells["vipcardid"].Value + "");
            VipInfo bl = new VipInfo();
            string msg;
            ShowDone(LogicResult.Done(bl, bl.Delete(string.Join(";", cards.ToArray())), out msg), msg, "删除成功");
        }
    }
}
