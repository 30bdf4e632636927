/*
 * Combines two tasks on one screen. The upper grid holds the level upgrade thresholds, read and
 * saved as a whole through VipInfo. The lower grid lists members found by card number and name.
 * Upgrade takes the members selected in the lower grid, or the typed card when none is selected,
 * pairs each with the typed level, and sends them to UpgradeVip in one string. Each button builds
 * its own VipInfo, so the calls share no state beyond the controls.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using LogicLayer;
using UIForm.Controller;
using UIForm.对话框;

namespace UIForm.客户管理
{
    /// <summary>
    /// 会员升级设置：各等级的积分上下限（VipInfo.GetVipUpgrade / SaveVipUpgrade，整表保存）；
    /// 查询可升级的会员（GetUpgradeVips：其积分标准参数 @nScoreStandard 无处赋值，查询失败），
    /// 把选中的会员（未选时为所填卡号的会员）升为所填等级（UpgradeVip）
    /// </summary>
    public partial class Form_会员升级设置 : GridScreen
    {
        private readonly TextBox card;
        private readonly TextBox name;
        private readonly TextBox level;
        /// <summary>
        /// The member grid stays read-only as NewGrid made it; MultiSelect lets several rows be
        /// upgraded in one call.
        /// </summary>
        private readonly DataGridView vips = NewGrid("会员");

        public Form_会员升级设置()
        {
            AddButton("读取", Read_Click);
            AddButton("保存", Save_Click);
            card = AddText("会员卡号");
            name = AddText("姓名", "", 80);
            AddButton("查询", Query_Click);
            level = AddText("升级为", "", 40);
            AddButton("升级", Upgrade_Click);
            grid.ReadOnly = false;
            grid.AllowUserToAddRows = true;
            vips.Dock = DockStyle.Bottom;
            vips.Height = 200;
            vips.MultiSelect = true;
            Controls.Add(vips);
        }

        private void Read_Click(object sender, EventArgs e)
        {
            VipInfo bl = new VipInfo { bWithSchema = true };
            string msg;
            ShowTable(grid, LogicResult.Table(bl, bl.GetVipUpgrade(), out msg), msg);
        }

        private void Save_Click(object sender, EventArgs e)
        {
            VipInfo bl = new VipInfo();
            string msg;
            ShowDone(LogicResult.Done(bl, bl.SaveVipUpgrade(GridXml(grid)), out msg), msg, "保存成功");
        }

        private void Query_Click(object sender, EventArgs e)
        {
            VipInfo bl = new VipInfo { bWithSchema = true };
            string msg;
            ShowTable(vips, LogicResult.Table(bl, bl.GetUpgradeVips(card.Text.Trim(), name.Text.Trim()), out msg), msg);
        }

        /// <summary>
        /// 选中的会员（未选时为所填卡号）以“卡号#等级”分号相连交给 UpgradeVip
        /// </summary>
        private void Upgrade_Click(object sender, EventArgs e)
        {
            // Example: with rows for cards A1 and A2 selected and level 3 typed, the string is
            // A1#3;A2#3. With no row selected and card B7 typed, it is B7#3.
            List<string> items = new List<string>();
            foreach (DataGridViewRow row in vips.SelectedRows)
                items.Add(row.Cells["vipcardid"].Value + "#" + level.Text.Trim());
            // With nothing selected the typed card is used even if it is empty, which gives just
            // #3 for level 3.
            if (items.Count == 0)
                items.Add(card.Text.Trim() + "#" + level.Text.Trim());
            VipInfo bl = new VipInfo();
            string msg;
            ShowDone(LogicResult.Done(bl, bl.UpgradeVip(string.Join(";", items.ToArray())), out msg), msg, "升级成功");
        }
    }
}
