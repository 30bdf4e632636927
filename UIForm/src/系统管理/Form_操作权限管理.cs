/*
 * Operator maintenance screen built on GridScreen. The constructor lays out the filter boxes and
 * binds six buttons. Each handler creates a fresh EmployeeInfo or PowerInfo, passes its call
 * through LogicResult, and reports the outcome with ShowTable or ShowDone. Every handler reads the
 * operator code from the same text box, and the password hash also takes that code as input, so
 * the code must be entered before adding an operator or changing a password.
 */
using System;
using System.Windows.Forms;
using LogicLayer;
using UIForm.Controller;
using UIForm.对话框;
using Utility;

namespace UIForm.系统管理
{
    /// <summary>
    /// 操作权限管理：操作员的新增、修改、删除与改密码（密码按操作员编码加密保存，同登录时的校验）；
    /// 操作员列表（PosDBSqlString）与权限（PowerInfo 的参数名）取自源码没有其文本的字符串，查询显示其结果或失败消息
    /// </summary>
    public partial class Form_操作权限管理 : GridScreen
    {
        /// <summary>
        /// 主窗体的菜单，主窗体在显示前设置
        /// </summary>
        public MenuStrip menuStrip_normal;

        private readonly TextBox opcode;
        private readonly TextBox username;
        private readonly TextBox password;
        private readonly TextBox shop;

        public Form_操作权限管理()
        {
            opcode = AddText("操作员", "", 80);
            username = AddText("姓名", "", 80);
            password = AddText("密码", "", 80);
            password.UseSystemPasswordChar = true;
            shop = AddShop();
            AddButton("查询", Query_Click);
            AddButton("权限", Powers_Click);
            AddButton("新增", Add_Click);
            AddButton("修改", Update_Click);
            AddButton("删除", Delete_Click);
            AddButton("改密码", Password_Click);
        }

        private string Code
        {
            // Every handler keys on this trimmed value, and an empty box is passed on to the logic
            // layer as an empty string.
            get { return opcode.Text.Trim(); }
        }

        private string Password
        {
            // The hash takes the operator code as well as the typed text, so it depends on which
            // code is in the box when the button is clicked.
            get { return SystemConfigMd5.MakeValueMd5(Code, password.Text); }
        }

        private void Query_Click(object sender, EventArgs e)
        {
            // The query objects here and in Powers_Click set bWithSchema so a table is returned;
            // the objects used for writes leave it unset.
            EmployeeInfo bl = new EmployeeInfo { bWithSchema = true };
            string msg;
            ShowTable(grid, LogicResult.Table(bl, bl.GetOpCodeInfo(), out msg), msg);
        }

        private void Powers_Click(object sender, EventArgs e)
        {
            PowerInfo bl = new PowerInfo { bWithSchema = true };
            string msg;
            // Lists the powers of the operator whose code is currently in the box.
            ShowTable(grid, LogicResult.Table(bl, bl.GetPowers(Code), out msg), msg);
        }

        /// <summary>
        /// 新增：编码|密码|姓名|组|门店|POS|部门|区域|网点|权限|推荐人|电话|角色|五个备用项|启用|截至|备注|级别
        /// </summary>
        private void Add_Click(object sender, EventArgs e)
        {
            EmployeeInfo bl = new EmployeeInfo();
            // Builds 22 pipe-separated fields in the order given in the summary above. Only code,
            // hashed password, name and shop are filled, the other fields are empty, and the level
            // is "0".
            string info = string.Join("|", Code, Password, username.Text.Trim(), "", shop.Text.Trim(), "", "", "", "", "", "", "", "",
                "", "", "", "", "", "", "", "", "0");
            string msg;
            ShowDone(LogicResult.Done(bl, bl.Add(info), out msg), msg, "保存成功");
        }

        /// <summary>
        /// 修改：姓名|组|门店|POS|部门|权限|网点|区域|备用|电话|角色|推荐人|四个备用项|启用|截至|备注|级别
        /// </summary>
        private void Update_Click(object sender, EventArgs e)
        {
            EmployeeInfo bl = new EmployeeInfo();
            // Builds 20 fields with no code or password, because the code goes to Update as its
            // own argument and the password changes only through Password_Click. Every field
            // except name, shop and level is sent empty.
            string info = string.Join("|", username.Text.Trim(), "", shop.Text.Trim(), "", "", "", "", "", "", "", "", "",
                "", "", "", "", "", "", "", "0");
            string msg;
            ShowDone(LogicResult.Done(bl, bl.Update(Code, info), out msg), msg, "保存成功");
        }

        private void Delete_Click(object sender, EventArgs e)
        {
            EmployeeInfo bl = new EmployeeInfo();
            string msg;
            ShowDone(LogicResult.Done(bl, bl.Delete(Code), out msg), msg, "删除成功");
        }

        private void Password_Click(object sender, EventArgs e)
        {
            EmployeeInfo bl = new EmployeeInfo();
            string msg;
            // Stores a hash of the password box for the code in the box, so the box must hold the
            // new password.
            ShowDone(LogicResult.Done(bl, bl.UpdatePassword(Code, Password), out msg), msg, "修改成功");
        }
    }
}
