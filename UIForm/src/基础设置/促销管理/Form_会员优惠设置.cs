/*
 * Edits member discounts for one shop and one member level. On load the level combo is filled from
 * VipInfo.GetVipClass. Query shows VipSaleOffSet.Get for the shop and the chosen level, and Save
 * sends the whole grid for that shop, that level and the logged-in user.
 */
using System;
using System.Data;
using System.Windows.Forms;
using LogicLayer;
using UIForm.Controller;
using UIForm.对话框;
using Utility;

namespace UIForm.基础设置.促销管理
{
    /// <summary>
    /// 会员优惠设置：门店某会员等级的折扣（VipSaleOffSet），按等级整体保存。
    /// 读取用 Get（本店该等级的行，正是保存所替换的行）；GetAll 带等级时其条件列 vipclassid 有歧义，查询失败
    /// </summary>
    public partial class Form_会员优惠设置 : GridScreen
    {
        private readonly TextBox shop;
        private readonly ComboBox level;

        public Form_会员优惠设置()
        {
            shop = AddShop();
            level = AddCombo("会员等级");
            AddButton("查询", Query_Click);
            AddButton("保存", Save_Click);
            grid.ReadOnly = false;
            grid.AllowUserToAddRows = true;
        }

        /// <summary>
        /// 等级列表（VipInfo.GetVipClass）在显示时读取
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            // The level list is loaded after base OnLoad. On failure the message is shown and the
            // combo stays empty, so level.Text is an empty string for later queries and saves.
            base.OnLoad(e);
            VipInfo bl = new VipInfo { bWithSchema = true };
            string msg;
            DataTable dt = LogicResult.Table(bl, bl.GetVipClass(), out msg);
            if (dt == null)
            {
                DialogUtil.Show(msg);
                return;
            }
            foreach (DataRow row in dt.Rows)
                level.Items.Add(row["cardtype"].ToString());
            // Selecting item 0 gives Query and Save a level without the user choosing one; with
            // zero levels nothing is selected.
            if (level.Items.Count > 0)
                level.SelectedIndex = 0;
        }

        private void Query_Click(object sender, EventArgs e)
        {
            VipSaleOffSet bl = new VipSaleOffSet { bWithSchema = true };
            string msg;
            // IsUsePer is added when the result lacks it, so rows entered in the grid can carry
            // that value to Save.
            ShowTable(grid, LogicResult.Table(bl, bl.Get(shop.Text.Trim(), level.Text), out msg), msg, "IsUsePer");
        }

        private void Save_Click(object sender, EventArgs e)
        {
            VipSaleOffSet bl = new VipSaleOffSet();
            string msg;
            ShowDone(LogicResult.Done(bl, bl.Save(shop.Text.Trim(), level.Text, LoginUser.UserCode, GridXml(grid)), out msg), msg, "保存成功");
        }
    }
}
