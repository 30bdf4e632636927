/*
 * Builds the sales form for a given role module and user, and provides ShowMsg, which appends a
 * line to printText from any thread.
 */
using System;
using System.Windows.Forms;
using Basic.Framework.Web;
using UIControls;
using Basic.Framework.Common;

using System.Runtime.CompilerServices;

namespace UIForm
{
    public partial class Form_商品销售 : 对话框.BaseForm
    {
        MyModel.P_SysRoleModule module;
        MyModel.P_UserModel user;
        // 当前用户
        public Form_商品销售(MyModel.P_SysRoleModule module, MyModel.P_UserModel user)
        {

            InitializeComponent();
            this.user = user;
            this.module = module;

        }

        public delegate void deleShowMsg(string msg);
        private void ShowMsg(string msg)
        {
            if (this.InvokeRequired)
            {
                // Posts the same call to the UI thread without waiting; the return keeps the
                // worker thread from touching printText.
                BeginInvoke(new deleShowMsg(ShowMsg), msg);

                return;
            }

            this.printText.AppendText(msg + Environment.NewLine);
        }

        private delegate void delePrintReport(string curReportName);
       
    }
}
