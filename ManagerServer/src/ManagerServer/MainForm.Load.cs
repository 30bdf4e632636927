/*
 * Sets up the main window when it loads and opens child windows, which either dock in dockPanel1
 * or float. Loading builds the company-name delegate, calls StartServices, then calls
 * ShowGoldPriceReminder(true). The status-bar and tip updaters may be called from any thread,
 * because each one re-posts itself to the UI thread with BeginInvoke before touching controls.
 * Exit_App removes the exit confirmation and releases the mutex before it ends the process.
 */
using System;
using System.Data;
using System.Windows.Forms;
using ApServer4Udp;
using ManagerServer.主界面;
using SystemConfignamespace;
using Utility;
using WeifenLuo.WinFormsUI.Docking;

namespace ManagerServer
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Lets SetCompanyName queue itself onto the UI thread through BeginInvoke.
        /// </summary>
        private delegate void SetCompanyNameDelegate(string companyname);

        /// <summary>
        /// Exit_App releases and disposes this mutex, then sets it to null, so a later call skips
        /// the release.
        /// </summary>
        public System.Threading.Mutex mutex;

        private Utility.MachineCode MachineCode;
        private bool isHidePhoneAndAddress;
        private DataTable updataSmsTable;
        private string strUserCode;
        private string strUserName;
        private MainWindow _mainWindow;
        private ShopInfo shopInfoThread;
        private RefreshInfo refreshInfoThread;
        private SmsDealer smsdealer;
        private ApSycServer apSycServer;
        private SetCompanyNameDelegate mySetCompanyNameDelegate;
        private int rundateTextLength;

        private void MainForm_Load(object sender, EventArgs e)
        {
            mySetCompanyNameDelegate = new SetCompanyNameDelegate(SetCompanyName);
            StartServices();
            ShowGoldPriceReminder(true);
        }

        /// <summary>
        /// 打开子窗口：停靠模式下停靠在dockPanel1中，否则（或固定对话框）浮动显示
        /// </summary>
        public T ShowChildWindow<T>(Form owner, bool bActivate) where T : DockContent, new()
        {
            T f = SingletonForm<T>.CreateInstance(owner, bActivate);
            // The window floats when docking MDI is off or when it is a fixed dialog; otherwise it
            // docks.
            if (!SystemConfig.IsDockingMdi() || f.FormBorderStyle == System.Windows.Forms.FormBorderStyle.FixedDialog)
            {
                f.Show();
                f.Activate();
            }
            else
            {
                f.Show(dockPanel1);
            }
            return f;
        }

        /// <summary>
        /// 商品销售
        /// </summary>
        internal void OpenSales(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.Form_商品销售>(this, true);
        }

        /// <summary>
        /// 商品入库
        /// </summary>
        internal void OpenPurchase(object sender, EventArgs e)
        {
            this.ShowChildWindow<UIForm.Form_商品入库>(this, true);
        }

        private void SetCompanyName(string companyname)
        {
            // On a worker thread, BeginInvoke queues the same call on the UI thread and returns at
            // once, so the caller may continue before the label changes.
            if (InvokeRequired)
            {
                BeginInvoke(new SetCompanyNameDelegate(SetCompanyName), companyname);
                return;
            }
            // The shared setting and the label are both written only on the UI thread.
            SystemConfig.companyname = companyname;
            this.CompanyNameBarLabel.Text = companyname;
        }

        /// <summary>
        /// 消息提示：刷新日期栏，需要时把主界面提到前面
        /// </summary>
        private void RefreshAllTip(bool bPopTipWindow)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MsgNotifyDelegate(RefreshAllTip), bPopTipWindow);
                return;
            }
            RefreshDate();
            // The main window is activated only when asked, and only if it exists and has not been
            // disposed.
            if (bPopTipWindow && _mainWindow != null && !_mainWindow.IsDisposed)
            {
                _mainWindow.Activate();
            }
        }

        /// <summary>
        /// 刷新状态栏日期
        /// </summary>
        internal void RefreshDate()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(RefreshDate));
                return;
            }
            // Month and day are zero-padded, so month 3 shows as "03".
            this.TimeBarLabel.Text = "日期:" + DateTime.Now.ToString("yyyy年MM月dd日");
        }

        /// <summary>
        /// 刷新基础数据缓存
        /// </summary>
        private void ReloadBaseDataDic(string key)
        {
            new UIForm.Controller.DataSourceUtil().GetDataSourceHelper(key, true);
        }

        private void MdiForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Any answer other than Yes, including closing the dialog, cancels the close.
            if (DialogUtil.Question("确定要退出系统吗?", "退出系统") != DialogResult.Yes)
            {
                e.Cancel = true;
            }
        }

        private void Exit_App()
        {
            // The handler is removed first so that Application.Exit does not ask for confirmation
            // again.
            this.FormClosing -= new System.Windows.Forms.FormClosingEventHandler(this.MdiForm_FormClosing);
            if (mutex != null)
            {
                mutex.ReleaseMutex();
                mutex.Dispose();
                mutex = null;
            }
            Application.Exit();
            // Ends the process even if foreground threads are still running after
            // Application.Exit.
            Environment.Exit(0);
        }
    }
}
