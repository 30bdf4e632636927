/*
 * Builds the main MDI window of a client for a licensed retail or membership system and adapts it
 * to the current license, edition and unit type. The constructor stores the logged-in user, then
 * calls RefreshLicenseView, which picks the demo or full layout and hides menus, and
 * UpdateStatusBar, which fills the bottom strip with dates and license-term warnings.
 * StartServices creates the main child window and starts the background workers and a sync server
 * whose callbacks, such as HandleServerCommand, react to pushed XML commands. VerifyLicense,
 * CheckTrialPeriod and FetchTryUseDate read license data from local files, a native API and RPC
 * calls, and keep SystemConfig.tryusedate current.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RemoteClassAgent;
using Utility;
using ApServer4Udp;
using UIForm;
using System.Data;
using Resource;
using WeifenLuo.WinFormsUI.Docking;
using ManagerServer.主界面;
using Win32API;
using SystemConfignamespace;
using UIForm.客户管理.短信中心;
using UIForm.日常业务.其他界面;

namespace ManagerServer
{
    public partial class MainForm : Form
    {
        public MainForm(string usercode, string username)
        {

            // Fields are set before InitializeComponent, and the view refresh runs after it,
            // because RefreshLicenseView and UpdateStatusBar write to designer-created controls
            // and would fail on null controls if called earlier.
            MachineCode = new MachineCode();
            isHidePhoneAndAddress = true;
            this.updataSmsTable = CommonUtil.CreateTable<En_提醒消息>();
            strUserCode = usercode;
            strUserName = username;
            InitializeComponent();
            SetFormIcon();
            // The machine code helper is started before the license view is built; VerifyLicense
            // later falls back to this instance when no cached machine id exists.
            MachineCode.start();
            RefreshLicenseView();
            UpdateStatusBar();
        }

        private void SetWindowTitle()
        {
            // A unittype of "0" selects the stock-buying product title; any other value, including
            // null, selects the member-management title.
            if (SystemConfig.unittype == "0")
            {
                this.Text = string.Format("{0}薪火系统--版本{1}", Resource.Properties.Resources.BrandName,
                    SystemConfig.Version);
            }
            else
            {
                this.Text = string.Format("{0}MC会员管理系统--版本{1}", Resource.Properties.Resources.BrandName,
                    SystemConfig.Version);
            }
        }
        private void SetScrollArea()
        {
            // Gives the form a minimum scrollable size of 3000 by 3000 pixels, so scrollbars
            // appear whenever the client area is smaller and auto-scroll is on.
            this.AutoScrollMinSize = new Size(3000, 3000);
        }
        private void StartServices()
        {
            try
            {
                Tag = "业务界面";
                // The form must be an MDI container before MainWindow is created with this form as
                // its parent and shown.
                IsMdiContainer = true;
                this._mainWindow = MainWindow.CreateInstance(this, false);

                if (SystemConfig.IsDockingMdi())
                {
                    _mainWindow.Show(dockPanel1);

                }
                else
                {
                    _mainWindow.Show();
                }

                // The shop-info worker runs only for initialised installs (initstate 1); the
                // refresh and SMS workers start in every case.
                if (SystemConfig.initstate == 1)
                {
                    shopInfoThread = new ShopInfo();
                    shopInfoThread.start();
                }

                refreshInfoThread = new RefreshInfo(this);
                refreshInfoThread.start();

                //短信提醒
                smsdealer = new SmsDealer();
                smsdealer.start();
                string ip;
                Int32 Port;
                // The unit type picks both the sync address and its port: "0" uses the stock
                // address on 8088, anything else uses the MC address on 8089.
                if (SystemConfig.unittype == "0")
                {
                    ip = SystemConfig.STOCKBUYSYSTEM_INTERNET;
                    Port = 8088;
                }
                else
                {
                    ip = SystemConfig.MCBUYSYSTEM_INTERNET;
                    Port = 8089;
                }
                apSycServer = new ApSycServer(Port, true, ip);
                // All three callbacks are attached before start(), so the sync server has its
                // handlers before it begins running.
                apSycServer.MsgNotify = new MsgNotifyDelegate(RefreshAllTip);

                apSycServer.ReloadBaseDataDic = new ReloadBaseDataDicDelegate(ReloadBaseDataDic);

                apSycServer.CommonDealer = new CommonDealerDelegate(HandleServerCommand);
                apSycServer.start();
            }
            catch (Exception e)
            {
                // Any exception at any step is shown in a dialog, and every later step is skipped;
                // for example, a failing SmsDealer leaves the sync server unstarted.
                DialogUtil.Show(e.Message);
            }
        }

        private void HandleServerCommand(string xml)
        {
            // Parses the pushed XML into a key/value map; the command type key is looked up by the
            // CommandType entry of MsgNotifyName. Command types that match no case fall through
            // and are ignored.
            Xml2Map map = new Xml2Map();
            map.FromXml(xml);;
            string CommandType = Convert.ToString(map.GetValue(RemoteClassAgent.RPCNameAlias.MsgNotifyName[RPCNameAlias.eMsgNotifyType.CommandType]));
            switch (CommandType)
            {
                case RPCNameAlias.WorkerSalePowerReloadTip:
                    UIForm.Controller.PowerController.RefreshPower();
                    break;
                case RPCNameAlias.SMSConfigReloadTip:
                    // The extra string that ReadSysConfig returns through its ref parameter is not
                    // used here; the call only reloads SystemConfig.
                    string externstr = null;

                    SystemConfig.ReadSysConfig(ref externstr);
                    break;
                case RPCNameAlias.WorkerSetCompanyName:
                    // The company name is read from the same map, keyed by the command-type
                    // constant itself, and passed to the form's name-setting delegate.
                    string companyname = Convert.ToString(map.GetValue(RemoteClassAgent.RPCNameAlias.WorkerSetCompanyName));
                    mySetCompanyNameDelegate(companyname);
                    break;
                case RPCNameAlias.ChangeSever:
                    // Only a network client reacts to a server-address change; a local install
                    // ignores the command.
                    if (LocalRPCProxyer.IsNetClient())
                    {
                        Log.Error("服务器地址已经修改", "请重启客户端登录");
                        DialogResult dg=DialogUtil.Question("服务器地址已经修改，请重启客户端登录","服务器地址已经修改");
                        if(dg==DialogResult.Yes)
                        { 
                            // The FormClosing handler is detached first so that
                            // MdiForm_FormClosing does not run while Application.Restart closes
                            // this form; the process then exits with code 88.
                            this.FormClosing -= new System.Windows.Forms.FormClosingEventHandler(this.MdiForm_FormClosing);
                            Application.Restart();
                            Environment.Exit(88);
                            
                        }
                    }
                    break;
            }
        }

        private void ShowGoldPriceReminder(bool start)
        {
            // The gold-price reminder child window opens only when displaygoldprice is 1.
            if (SystemConfig.displaygoldprice == 1)
            {
                this.ShowChildWindow<Form_当日金价提醒>(this, true);
            }
        }

        private bool SetFormIcon()
        {
            ImageManager.SetIcon(this, "App.ico");
            return true;
        }

        /// <summary>
        /// Editions nest: Standard hides the standard, professional and advanced menus;
        /// Professional hides professional and advanced; Advanced hides only the calculator entry;
        /// Custom hides nothing. When no edition check matches, a warning is shown and the
        /// application exits.
        /// </summary>
        private void ApplyEditionVisibility()
        {
            if (SystemConfig.StandardEdition())
            {
                HideStandardMenus();

                HideProfessionalMenus();

                HideAdvancedMenu();

                return;
            }

            if (SystemConfig.ProfessionalEdition())
            {
                HideProfessionalMenus();

                HideAdvancedMenu();

                return;
            }

            if (SystemConfig.AdvancedEdition())
            {
                HideAdvancedMenu();

                return;
            }

            if (SystemConfig.CustomEdition())
            {
                return;
            }

            DialogUtil.Warnning("请通过授权网站取得正确的授权码");
            Exit_App();
        }

        /// <summary>
        /// Hides the single menu entry reserved for editions above Advanced.
        /// </summary>
        private void HideAdvancedMenu()
        {
            this.tsCal.Visible = false;
        }

        /// <summary>
        /// Hides the production, weaving and printing entries that only Advanced and Custom
        /// editions keep.
        /// </summary>
        private void HideProfessionalMenus()
        {
            this.dingdanshengchan.Visible = false;
            this.dingdanshengchanhuizong.Visible = false;
            this.enumRuku.Visible = false;
            this.weaveroll.Visible = false;
            this.weaveroll1.Visible = false;
            this.generateProducts.Visible = false;
            this.toolbar.Visible = false;
            this.WFPrint.Visible = false;

        }

        /// <summary>
        /// Hides the sales, purchase, inventory and report entries that Standard editions do not
        /// have.
        /// </summary>
        private void HideStandardMenus()
        {
            this.sales.Visible = false;
            this.purchaseOdd.Visible = false;
            this.backGoldOdd.Visible = false;
            this.inventory.Visible = false;
            this.orderOdd.Visible = false;
            this.purchaseOrder.Visible = false;
            this.productSales.Visible = false;
            this.stockSales.Visible = false;
            this.recycleStockGoldOdd.Visible = false;
            this.lvgbreportforms.Visible = false;
            this.fanweaveroll.Visible = false;
            this.fansMonth.Visible = false;
            this.fanenumStock.Visible = false;
        }

        /// <summary>
        /// 根据授权状态刷新界面
        /// </summary>
        private void RefreshLicenseView()
        {
            // initstate 0 shows the demo panel and toolbar and hides the main ones; the title also
            // carries the product edition.
            if (SystemConfig.initstate == 0)
            {
                this.demoButton1.Image = ImageManager.LoadImage("Button01.png");
                this.demoButton2.Image = ImageManager.LoadImage("Button02.png");
                this.demoButton3.Image = ImageManager.LoadImage("Button03.png");
                this.demoButton4.Image = ImageManager.LoadImage("Button04.png");
                this.demoButton5.Image = ImageManager.LoadImage("Button05.png");
                this.demoButton6.Image = ImageManager.LoadImage("Button06.png");
                this.demoButton7.Image = ImageManager.LoadImage("Button07.png");
                this.demoButton8.Image = ImageManager.LoadImage("Button08.png");
                this.demoButton9.Image = ImageManager.LoadImage("Button09.png");
                this.demoPanel.Visible = true;
                this.demoToolStrip.Visible = true;
                this.demoToolStrip.Dock = DockStyle.Top;
                this.mainPanel.Visible = false;
                this.mainToolStrip.Visible = false;
                this.Text = string.Format("{0}--版本{1}--{2}", Resource.Properties.Resources.BrandName,
                    SystemConfig.Version, SystemConfig.GetProductEdition());
                this.quickLinkPanel.Visible = false;
            }
            else
            {
                this.mainButton1.Image = ImageManager.LoadImage("Button02.png");
                this.mainButton2.Image = ImageManager.LoadImage("Button10.png");
                this.mainButton3.Image = ImageManager.LoadImage("Button01.png");
                this.mainButton4.Image = ImageManager.LoadImage("Button09.png");
                this.mainButton5.Image = ImageManager.LoadImage("Button11.png");
                this.mainButton6.Image = ImageManager.LoadImage("Button09.png");
                this.mainButton7.Image = ImageManager.LoadImage("Button12.png");
                this.mainButton8.Image = ImageManager.LoadImage("Button13.png");
                this.mainButton9.Image = ImageManager.LoadImage("Button14.png");
                this.serviceTelLabel.Text = Resource.Properties.Resources.ServiceTel;
                this.websiteButton.Image = ImageManager.LoadImage("Website.png");
                this.serviceTelIcon.Image = ImageManager.LoadImage("Phone.png");
                this.supportQQIcon.Image = ImageManager.LoadImage("QQ.png");
                this.supportQQLabel.Text = Resource.Properties.Resources.SupportQQ;
                this.websiteButton.Cursor = Cursors.Hand;
                this.mainPanel.Visible = true;
                this.mainToolStrip.Visible = true;
                this.mainToolStrip.Dock = DockStyle.Top;
                this.demoPanel.Visible = false;
                this.demoToolStrip.Visible = false;
                SetWindowTitle();
                this.quickLinkPanel.Visible = true;
                // Pins the quick-link panel to the right edge of the primary screen's working
                // area, just below the main panel; for example, a 1920-pixel-wide working area and
                // a 200-pixel panel give x = 1720.
                this.quickLinkPanel.Location = new Point(Screen.PrimaryScreen.WorkingArea.Width - this.quickLinkPanel.Width, this.mainPanel.Height);
            }

            // validmonth 0 (service-term license) labels the license menu as renewal; every other
            // value labels it as authorization.
            if (SystemConfig.validmonth == 0)
            {
                this.licenseMenuItem.Text = "服务续费";
            }
            else
            {
                this.licenseMenuItem.Text = "软件授权";
            }

            // A permanent license (validmonth 1) hides the renew entry, but the unit-type block
            // below runs afterwards and shows it again for any unittype other than "0".
            if (SystemConfig.validmonth == 1)
            {
                this.renewMenuItem.Visible = false;
            }

            if (SystemConfig.IsTrialVersion())
            {
                this.registerMenuItem.Visible = false;
            }

            if (SystemConfig.unittype == "0")
            {
                this.customerMenuItem.Visible = false;
                this.memberLevelMenuItem.Visible = false;
                this.renewMenuItem.Visible = false;
                this.pointsRuleMenuItem.Visible = false;
                this.memberUpgradeMenuItem.Visible = false;
                this.memberCardPasswordMenuItem.Visible = false;
            }
            else
            {
                this.customerMenuItem.Visible = true;
                this.memberLevelMenuItem.Visible = true;
                this.renewMenuItem.Visible = true;
                this.pointsRuleMenuItem.Visible = true;
                this.memberUpgradeMenuItem.Visible = true;
                // On a network client of a member unit the license menu is hidden regardless of
                // the label chosen above.
                if (LocalRPCProxyer.IsNetClient())
                {
                    this.licenseMenuItem.Visible = false;
                }
                this.memberCardPasswordMenuItem.Visible = true;
            }

            // Edition-based hiding runs after the unit-type block, so edition rules can still hide
            // items that block made visible; it may also end the application when no edition
            // matches.
            ApplyEditionVisibility();

            if (LocalRPCProxyer.IsNetClient())
            {
                this.serverConfigMenuItem.Visible = false;
            }

            string webSite = Resource.Properties.Resources.WebSiteUrl;
            // The website menu caption depends only on whether the resource URL contains "www",
            // and then on whether the license is a service-term one.
            if (webSite.Contains("www"))
            {
                if (SystemConfig.validmonth != 0)
                {
                    this.websiteMenuItem.Text = "官方网站";
                }
                else
                {
                    this.websiteMenuItem.Text = "续费网站";
                }
            }
            else
            {
                this.websiteMenuItem.Text = "帮助网站";
            }

            string appStyle = null;
            bool success = OpNetConfigFile.ReadVisualStyles(ref appStyle);

            // When the visual-style setting cannot be read, the phone/address toggle keeps its
            // designer text and check state.
            if (success)
            {
                if (appStyle.Equals("Hide"))
                {
                    tsChangeStyle.Text = "显示[电话,详细地址]";
                    tsChangeStyle.Checked = false;
                }
                else
                {
                    tsChangeStyle.Text = "隐藏[电话,详细地址]";
                    tsChangeStyle.Checked = true;
                }
            }

            //设置用户帮助提示的check
            tsHelpTipCheckbox.Checked = LoginUser.HelpTip;
            if (LoginUser.HelpTip)
            {
                tsHelpTipCheckbox.Text = "帮助提示[已打开]";
            }
            else
            {
                tsHelpTipCheckbox.Text = "帮助提示[已关闭]";
            }

            string mdistlye = null;
            success = OpNetConfigFile.ReadMDIStyles(ref mdistlye);
            // When the MDI setting cannot be read, the dock panel style and SystemConfig.Docking
            // are left unchanged. The early return after "Hide" only skips the DockingMdi branch.
            if (success)
            {
                if (mdistlye.Equals("Hide"))
                {
                    tsmidctrl.Text = "关闭MDI界面呼出";
                    tsmidctrl.Checked = false;
                    dockPanel1.DocumentStyle = DocumentStyle.SystemMdi;
                    SystemConfig.Docking = 0;
                    return;
                }

                tsmidctrl.Text = "打开MDI界面呼出";
                tsmidctrl.Checked = true;
                dockPanel1.DocumentStyle = DocumentStyle.DockingMdi;
                SystemConfig.Docking = 1;
            }
        }

        private bool VerifyLicense()
        {
            string str = "";
            // Hashes App.exe.config from the application base directory; an empty hash or one
            // shorter than the 32 hex characters of an MD5 closes the form and fails the check.
            string filename = AppDomain.CurrentDomain.BaseDirectory.ToString() + "App.exe.config";
            str = FileMd5.MD5File(filename);
            AESCrypto.sxds();
            if (String.IsNullOrEmpty(str) || str.Length < 32)
            {
                AESCrypto.sxds();
                Close();
                return false;
            }

            string strMd5Code;
            // A cached static machine id is reused when present; otherwise this form's MachineCode
            // computes one.
            if (string.IsNullOrEmpty(Utility.MachineCode.strMd5MachineId))
            {
                strMd5Code = this.MachineCode.GetMachineCode();
            }
            else
            {
                strMd5Code = Utility.MachineCode.strMd5MachineId;
            }
            string keymi, keymw, ms;


            // Each native-API failure refreshes the trial date from the server before returning
            // false, so the later trial checks use current data.
            if (!UserAPI.getuk(out keymi, out keymw, out ms))
            {
                FetchTryUseDate();
                return false;
            }

            AESCrypto.sxds();
            if (UserAPI.DllIsError(str, keymw))
            {
                FetchTryUseDate();
                return false;
            }

            AESCrypto.sxds();
            string warename = "";
            if (!UserAPI.getwarename(out warename))
            {
                FetchTryUseDate();
                return false;
            }
            // The server receives the machine code, the ware name and an MD5 of the machine code
            // AES-encrypted with keymi, in that order.
            string prameEncrypt = AESCrypto.AESEncrypt(strMd5Code, keymi);

            RemoteClassAgent.RPCParam prame = new RPCParam();
            prame.Add(strMd5Code);
            prame.Add(warename);

            prameEncrypt = HashCode.StrToMD5(prameEncrypt);      //进行md5加密
            prame.Add(prameEncrypt);
            string result_msg = "";

            string prames = prame.ToString();
            DataTable dt = UIForm.Controller.SetErrorController.Amost(prames, ref result_msg);
            // With no rows, a successful query means no agent record exists and the check fails;
            // an unsuccessful query is only logged and the check passes. Any returned row also
            // passes.
            if (dt == null || dt.Rows.Count == 0)
            {

                if (StringDealer.SqlExecOk(result_msg))
                {
                    FetchTryUseDate();
                    return false;
                }
                else
                {
                    Log.Info("提示", "没有相关的代理商信息" + result_msg);
                    return true;
                }
            }
            return true;
        }


        /// <summary>
        /// 试用本地软件软件时到期检测
        /// </summary>
        private bool CheckTrialPeriod()
        {
            // Formatting and reparsing today's date drops the time of day, so the comparison is by
            // calendar day: the trial date itself still passes, and only the day after returns
            // false.
            DateTime curdate = StringConvert.Str2Date(System.DateTime.Now.ToString("yyyy/MM/dd"));
            DateTime tryusedate = StringConvert.Str2Date(SystemConfig.tryusedate);
            AESCrypto.sxds();
            if (DateTime.Compare(curdate, tryusedate) > 0)
            {
                AESCrypto.sxds();
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// 软件信息本地检测
        /// </summary>
        private bool FetchTryUseDate()
        {
            //从服务端得到试用日期
            string rundate = "";
            // The RPC result is returned as is; on failure SystemConfig.tryusedate keeps its
            // previous value.
            bool result = RemoteClassAgent.LocalRPCProxyer.DoRPC(RemoteClassAgent.RPCNameAlias.TryUseDateName, null, out rundate, null);
            if (result)
                SystemConfig.tryusedate = rundate;

            return result;
        }

        /// <summary>
        /// 显示界面
        /// </summary>
        private void UpdateStatusBar()
        {
            // The status strip named DockPanel is docked at the bottom, and it is filled from the
            // user fields stored by the constructor.
            DockPanel.Dock = DockStyle.Bottom;

            this.TimeBarLabel.Text = "日期:" + DateTime.Now.ToString("yyyy年MM月dd日");
            this.UserCodeBarLabel.Text = strUserCode;
            this.UserNameBarLabel.Text = strUserName;

            if (SystemConfig.initstate == 1)
            {

                if (SystemConfig.validmonth == (byte)0)
                {
                    this.CompanyNameBarLabel.Text = SystemConfig.companyname;
                    this.VersionTipBarLabel.Text = "服务期限:";
                    DateTime validday = StringConvert.Str2Date(SystemConfig.servicedate);
                    // TimeSpan.Days truncates toward zero, so half a day past the service date
                    // gives 0, not a negative count, and shows the "soon" text instead of
                    // "expired"; 10 days left gives the "soon" text, and 45 days clears the label.
                    TimeSpan dtDayDiff = validday.Subtract(DateTime.Now);
                    if (dtDayDiff.Days < 0)
                    {
                        this.RundateLabelLabel.Text = string.Format("服务已过期,请立即续交费(到期日:{0})",SystemConfig.servicedate);
                        this.RundateLabelLabel.ToolTipText = "点击查看详细信息";
                    }
                    else if (dtDayDiff.Days < 30)
                    {
                        this.RundateLabelLabel.Text = string.Format("服务快到期了,请及时续费(到期日:{0})",SystemConfig.servicedate);
                        this.RundateLabelLabel.ToolTipText = "点击查看详细信息";
                    }
                    else
                    {
                        this.RundateLabelLabel.Text = "";
                    }
                }
                else if (SystemConfig.validmonth == (byte)1)
                {
                    this.CompanyNameBarLabel.Text = SystemConfig.companyname;
                    this.VersionTipBarLabel.Text = "永久授权";
                    this.RundateLabelLabel.Text = "";
                }
                else
                {
                    // rundate is read as a tick count and turned into a DateTime, then compared
                    // with the parsed trial end date.
                    Int64 today =StringConvert.str2int64(SystemConfig.rundate);
                    DateTime cday = new DateTime(today);
                    DateTime _trydate = StringConvert.Str2Date(SystemConfig.tryusedate);
                    if (DateTime.Compare(cday,_trydate) < 0)
                    {
                        this.VersionTipBarLabel.Text = "软件试用到期日:";
                        TimeSpan dtDayDiff = _trydate - cday;
                        // A remaining span of zero days or fewer, or longer than the MaxTryDays
                        // resource, ends the process at once; int.Parse throws if that resource is
                        // not a whole number.
                        if (dtDayDiff.Days<=(int)0 || dtDayDiff.Days > int.Parse( Resource.Properties.Resources.MaxTryDays))
                        {
                            System.Environment.Exit(0);
                            return;
                        }
                        else
                        {
                            if (dtDayDiff.Days <= 7)
                            {
                                AESCrypto.sxds();
                                this.RundateLabelLabel.Text = "试用还剩" + dtDayDiff.Days + "天";
                            }
                            else
                            {
                                this.RundateLabelLabel.Text = "试用还剩" + dtDayDiff.Days + "天";
                            }

                        }

                    }
                    else
                    {
                        // Once the run date reaches the trial date, validmonth is set to 0xff, and
                        // the expiry text is shown both on the strip and in a message box.
                        SystemConfig.validmonth = 0xff;
                        this.VersionTipBarLabel.Text = "软件试用:";
                        this.RundateLabelLabel.Text = "已到期,请联系恒远服务热线商谈合作";

                        MessageBox.Show(this.RundateLabelLabel.Text);
                    }
                }

            }
            else //false  售前版
            {
                // Without initialisation, only a permanent license avoids the pre-sales label and
                // its message box.
                if (SystemConfig.validmonth == (byte)1)
                {
                    this.VersionTipBarLabel.Text = "永久授权";
                    this.RundateLabelLabel.Text = "";
                }
                else
                {
                    this.VersionTipBarLabel.Text = "软件试用到期日:";
                    RundateLabelLabel.Text = "售前版本";
                    string str = "售前版本";
                    MessageBox.Show(str);

                }

            }

            // Records the length of the right-hand date label's text after the branches above have
            // run.
            rundateTextLength = this.RundateBarLabel.Text.Length;
            // ToolStripItem.Alignment only takes effect with the HorizontalStackWithOverflow
            // layout, so the layout is set before the items are right-aligned.
            DockPanel.LayoutStyle = ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.RundateBarLabel.Alignment = ToolStripItemAlignment.Right;
            this.SeparatorBarLabel.Alignment = ToolStripItemAlignment.Right;
            this.UserNameTipBarLabel.Alignment = ToolStripItemAlignment.Right;
            this.UserNameBarLabel.Alignment = ToolStripItemAlignment.Right;
            this.UserCodeBarLabel.Alignment = ToolStripItemAlignment.Right;
            this.UserCodeTipBarLabel.Alignment = ToolStripItemAlignment.Right;
            this.ThankInfoBarLabel.Text = Resource.Properties.Resources.ThankInfo;
        }
    }
}
