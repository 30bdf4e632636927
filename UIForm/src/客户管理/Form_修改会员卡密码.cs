/*
 * Changes or resets a member card password, with no grid in use. Both buttons first require the
 * two new-password boxes to match. Change then passes the card, old and new password to
 * UpdateVipPwd, while Reset passes only the card and the new password to ResetVipPwd.
 */
using System;
using System.Windows.Forms;
using LogicLayer;
using UIForm.Controller;
using UIForm.对话框;
using Utility;

namespace UIForm.客户管理
{
    /// <summary>
    /// 修改会员卡密码：原密码相符时改为新密码（VipInfo.UpdateVipPwd）；重置不问原密码（ResetVipPwd）
    /// </summary>
    public partial class Form_修改会员卡密码 : GridScreen
    {
        private readonly TextBox card;
        private readonly TextBox oldPwd;
        private readonly TextBox newPwd;
        private readonly TextBox newPwd2;

        public Form_修改会员卡密码()
        {
            card = AddText("会员卡号");
            oldPwd = AddText("原密码");
            newPwd = AddText("新密码");
            newPwd2 = AddText("确认新密码");
            oldPwd.UseSystemPasswordChar = newPwd.UseSystemPasswordChar = newPwd2.UseSystemPasswordChar = true;
            AddButton("修改", Change_Click);
            AddButton("重置", Reset_Click);
            // The inherited grid is hidden because this screen only sends inputs.
            grid.Visible = false;
        }

        private bool SameNew()
        {
            // The comparison is exact, without trimming, so a trailing space in one box counts as
            // a mismatch. The password texts are also passed on untrimmed, while the card number
            // is trimmed.
            if (newPwd.Text == newPwd2.Text)
                return true;
            DialogUtil.Show("两次输入的新密码不一致");
            return false;
        }

        private void Change_Click(object sender, EventArgs e)
        {
            if (!SameNew())
                return;
            VipInfo bl = new VipInfo();
            string msg;
            ShowDone(LogicResult.Done(bl, bl.UpdateVipPwd(card.Text.Trim(), oldPwd.Text, newPwd.Text), out msg), msg, "修改成功");
        }

        private void Reset_Click(object sender, EventArgs e)
        {
            if (!SameNew())
                return;
            VipInfo bl = new VipInfo();
            string msg;
            ShowDone(LogicResult.Done(bl, bl.ResetVipPwd(card.Text.Trim(), newPwd.Text), out msg), msg, "重置成功");
        }
    }
}
