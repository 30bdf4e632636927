namespace LicenseStartup
{
    internal static class LicenseGuard
    {
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static bool CheckLicense()
		{
			if (Lookups.StringTable.C9B2EGaLSB(64)) { } else { if (SystemConfignamespace.SystemConfig.licensemode && !RemoteClassAgent.LocalRPCProxyer.IsNetClient()) { string errmsg = null; System.Data.DataTable dt = UIForm.Controller.SetErrorController.CheckMachineIsMatch(Utility.MachineCode.GetLocalMachineCode(), ref errmsg); if (dt == null || dt.Rows.Count == 0) { if (Utility.StringDealer.SqlExecOk(errmsg)) { FetchTrialDeadline(); IsTrialValid(); return false; } Utility.Log.Info(Lookups.StringTable.MXM2z0FZDJ(31260), Lookups.StringTable.MXM2z0FZDJ(2038) + errmsg); return false; } return true; }
Win32API.UserAPI.MyModule();
string strmachinecode = string.Empty;
string appPath = System.AppDomain.CurrentDomain.BaseDirectory + Lookups.StringTable.MXM2z0FZDJ(2000);
strmachinecode = Utility.FileMd5.MD5File(appPath);
Utility.AESCrypto.sxds();
if (string.IsNullOrEmpty(strmachinecode) || strmachinecode.Length < 32) { Utility.AESCrypto.sxds(); Utility.Log.Error(Lookups.StringTable.MXM2z0FZDJ(31260), Lookups.StringTable.MXM2z0FZDJ(31272) + appPath); System.Windows.Forms.MessageBox.Show(Lookups.StringTable.MXM2z0FZDJ(31272) + appPath); System.Environment.Exit(0); return false; }
string awarename;
string amacheinecode, akey;
string AESPwd;
Utility.AESCrypto.sxds();
//check uk status . 
if (!Win32API.UserAPI.getuk(out AESPwd, out amacheinecode, out akey)) { return false; }
if (SystemConfignamespace.SystemConfig.licensemode == true) { return true; }
Utility.AESCrypto.sxds();
Utility.AESCrypto.sxds();
string machineid;
Utility.MachineCode machineCode = new Utility.MachineCode();
if (string.IsNullOrEmpty(Utility.MachineCode.strMd5MachineId)) { machineid = machineCode.GetMachineCode(); } else { machineid = Utility.MachineCode.strMd5MachineId; }
if (!Win32API.UserAPI.getwarename(out awarename)) return false;
string cpmenccode = Utility.AESCrypto.AESEncrypt(machineid, AESPwd);
RemoteClassAgent.RPCParam p = new RemoteClassAgent.RPCParam();
p.Add(machineid, false); p.Add(awarename, false); cpmenccode = Utility.HashCode.StrToMD5(cpmenccode); p.Add(cpmenccode, false);
string retmsg = ""; string reqstr = p.ToString();
System.Data.DataTable dt2 = UIForm.Controller.SetErrorController.Amost(reqstr, ref retmsg);
if (dt2 == null || dt2.Rows.Count == 0) { if (Utility.StringDealer.SqlExecOk(retmsg)) { FetchTrialDeadline(); IsTrialValid(); return false; } Utility.Log.Info(Lookups.StringTable.MXM2z0FZDJ(31260), Lookups.StringTable.MXM2z0FZDJ(2038) + retmsg); return true; } return true; } return false; }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static bool IsTrialValid() { System.DateTime dtcurrentDate2 = Utility.StringConvert.Str2Date(System.DateTime.Now.ToString(Lookups.StringTable.MXM2z0FZDJ(2056))); System.DateTime dtDeadTime2 = Utility.StringConvert.Str2Date(SystemConfignamespace.SystemConfig.tryusedate); Utility.AESCrypto.sxds(); if (System.DateTime.Compare(dtcurrentDate2, dtDeadTime2) > 0) { Utility.AESCrypto.sxds(); return false; } return true; }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static bool FetchTrialDeadline() { string errmsg = ""; bool bret = RemoteClassAgent.LocalRPCProxyer.DoRPC(Lookups.StringTable.MXM2z0FZDJ(2080), null, out errmsg, null); if (bret) { SystemConfignamespace.SystemConfig.tryusedate = errmsg; } return bret; }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static void SaveRunDate(long ticks) { string errmsg; string sticks = ticks.ToString(); RemoteClassAgent.LocalRPCProxyer.DoRPC(Lookups.StringTable.MXM2z0FZDJ(31144), sticks, out errmsg, null); }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static bool CheckRunPermission() { long lrundate = 0; long ltick = 0; System.DateTime dtDeadTime = default(System.DateTime); System.DateTime dtcurrentDate = default(System.DateTime);
if (Lookups.StringTable.C9B2EGaLSB(68)) { } else { if (SystemConfignamespace.SystemConfig.initstate != 1) { return true; } 
if (SystemConfignamespace.SystemConfig.validmonth == 0) { if (RemoteClassAgent.LocalRPCProxyer.IsNetClient()) { if (SystemConfignamespace.SystemConfig.licensemode) { if (CheckLicense()) { return true; } else { return false; } } else { return true; } } int nTryCount, nConfTryCount; nConfTryCount = 3; nTryCount = 0; for (nTryCount = 0; nTryCount < nConfTryCount; nTryCount++)
{
if (CheckLicense()) { return true; }
}

System.Windows.Forms.MessageBox.Show(Lookups.StringTable.MXM2z0FZDJ(31288), Lookups.StringTable.MXM2z0FZDJ(2202));
Utility.AESCrypto.sxds(); string errmsg = ""; RemoteClassAgent.LocalRPCProxyer.GetRPC(Lookups.StringTable.MXM2z0FZDJ(30990), null, out errmsg, null);
Utility.AESCrypto.sxds(); Utility.MachineCode machineCode = new Utility.MachineCode(); if (string.IsNullOrEmpty(Utility.MachineCode.strMd5MachineId)) { machineCode.GetMachineCode(); }
UIForm.其他界面.Form_产品注册 frminput = new UIForm.其他界面.Form_产品注册(); frminput.machineid = Utility.MachineCode.strMd5MachineId;
frminput.ShowDialog(); if (frminput.bRegOk) { return true; }
System.Environment.Exit(0); Utility.AESCrypto.sxds(); return false; }
Win32API.UserAPI.MyModule(); lrundate = Utility.StringConvert.str2int64(SystemConfignamespace.SystemConfig.rundate); System.DateTime rundate = new System.DateTime(@lrundate); dtDeadTime = Utility.StringConvert.Str2Date(SystemConfignamespace.SystemConfig.tryusedate);
if (System.DateTime.Compare(rundate, dtDeadTime) > 0) { ShowExpiredNotice(); return false; }
dtcurrentDate = System.DateTime.Now;
ltick = lrundate + System.Math.Abs(dtcurrentDate.Ticks - lrundate); }
if (ltick == lrundate) { ltick = lrundate + 24 * 3600; }
System.DateTime ldt = new System.DateTime(ltick);
SystemConfignamespace.SystemConfig.systemtime = dtcurrentDate.ToString(Lookups.StringTable.MXM2z0FZDJ(31218));
SystemConfignamespace.SystemConfig.rundate = ltick.ToString();
SaveRunDate(ltick);
if (System.DateTime.Compare(ldt, dtDeadTime) < 0) { System.TimeSpan struse = dtDeadTime - ldt; Utility.AESCrypto.sxds(); string sHeader = Utility.AESCrypto.AESDecrypt(Lookups.StringTable.MXM2z0FZDJ(31350), Lookups.StringTable.MXM2z0FZDJ(31402)); string sHeader2 = Utility.AESCrypto.AESDecrypt(Lookups.StringTable.MXM2z0FZDJ(31436), Lookups.StringTable.MXM2z0FZDJ(31402));
if (struse.Days > 0 && struse.Days <= System.Int32.Parse(Resource.Properties.Resources.MaxTryDays)) { if (struse.Days <= 7) { Utility.AESCrypto.sxds(); for (int i = 0; i < struse.Days; i++) { Utility.AESCrypto.sxds(); System.Windows.Forms.MessageBox.Show(sHeader + struse.Days + sHeader2); Utility.AESCrypto.sxds(); } } else if (SystemConfignamespace.SystemConfig.validmonth != 1) { System.Windows.Forms.MessageBox.Show(sHeader + struse.Days + sHeader2); } } else { return ShowExpiredNotice(); } } else { string s3 = ""; string sWebSiteUrl = Resource.Properties.Resources.WebSiteUrl; if (sWebSiteUrl.Contains(Lookups.StringTable.MXM2z0FZDJ(1774))) { s3 = string.Format(Lookups.StringTable.MXM2z0FZDJ(31616), sWebSiteUrl); } else { s3 = string.Format(Lookups.StringTable.MXM2z0FZDJ(31636), sWebSiteUrl); } string msgStr = string.Format(Lookups.StringTable.MXM2z0FZDJ(31656), Resource.Properties.Resources.ServiceTel, s3); System.Windows.Forms.MessageBox.Show(msgStr); string opUserCode = Lookups.StringTable.MXM2z0FZDJ(31734); string sEnResult = Utility.AESCrypto.AESEncrypt(opUserCode, Lookups.StringTable.MXM2z0FZDJ(31402)); Utility.AESCrypto.AESDecrypt(sEnResult, Lookups.StringTable.MXM2z0FZDJ(31402)); return ShowRegisterForm(); } return true; }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static bool ShowRegisterForm() { UIForm.其他界面.Form_产品注册 frminput = new UIForm.其他界面.Form_产品注册(); frminput.machineid = Utility.MachineCode.strMd5MachineId; frminput.ShowDialog(); if (frminput.bRegOk) { return true; } System.Environment.Exit(0); return false; }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static bool ShowExpiredNotice() { string s3 = ""; string sWebSiteUrl = Resource.Properties.Resources.WebSiteUrl; if (sWebSiteUrl.Contains(Lookups.StringTable.MXM2z0FZDJ(1774))) { s3 = string.Format(Lookups.StringTable.MXM2z0FZDJ(31616), sWebSiteUrl); } else { s3 = string.Format(Lookups.StringTable.MXM2z0FZDJ(31636), sWebSiteUrl); } string msgStr = string.Format(Lookups.StringTable.MXM2z0FZDJ(31656), Resource.Properties.Resources.ServiceTel, s3); System.Windows.Forms.MessageBox.Show(msgStr);  string opUserCode = Lookups.StringTable.MXM2z0FZDJ(31734); string sEnResult = Utility.AESCrypto.AESEncrypt(opUserCode, Lookups.StringTable.MXM2z0FZDJ(31402)); Utility.AESCrypto.AESDecrypt(sEnResult, Lookups.StringTable.MXM2z0FZDJ(31402)); return ShowRegisterForm(); }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static int ReadIntFromFile(string file) { int nRet = 100; if (!System.IO.File.Exists(file)) { nRet = 1;  return nRet; } System.IO.StreamReader sr = null; try { sr = new System.IO.StreamReader(file, System.Text.Encoding.UTF8); string line; while ((line = sr.ReadLine()) != null) { nRet = Utility.StringConvert.str2int16(line); break; } } catch (System.Exception e) { System.Console.WriteLine(e.Message); } finally { if (sr != null) sr.Close(); }  return nRet; }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[System.STAThread()]
		private static void Main() { if (Lookups.StringTable.C9B2EGaLSB(72)) { } else { try { 
bool createNew;
System.Threading.Mutex appmutex = new System.Threading.Mutex(true, Lookups.StringTable.MXM2z0FZDJ(31808) + System.Windows.Forms.Application.ProductName, out createNew);
if (!createNew) { System.Windows.Forms.MessageBox.Show(Lookups.StringTable.MXM2z0FZDJ(31826), Lookups.StringTable.MXM2z0FZDJ(31872)); System.Environment.Exit(0); }
System.Windows.Forms.Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(OnThreadException);
System.AppDomain.CurrentDomain.UnhandledException += new System.UnhandledExceptionEventHandler(OnUnhandledException); string strVer = null;
Utility.OpNetConfigFile.ReadVisualStyles(ref strVer); if (strVer == Lookups.StringTable.MXM2z0FZDJ(4268)) { System.Windows.Forms.Application.EnableVisualStyles(); } else { System.Windows.Forms.Application.VisualStyleState = System.Windows.Forms.VisualStyles.VisualStyleState.NoneEnabled; }
System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false); Bootstrap.Initializer.jxPpV45zPN9J8();
UIForm.报表.ReportRegister.RegisterGridppReport();
string sMsg = ""; Database.SqlDB.InitMainDB(Lookups.StringTable.MXM2z0FZDJ(31888));
if (SystemConfignamespace.SystemConfig.ReadSysConfig(ref sMsg) == false) { System.Windows.Forms.MessageBox.Show(Lookups.StringTable.MXM2z0FZDJ(31956) + sMsg); return; } if (SystemConfignamespace.SoftFuncConfig.GetFuncConfig(ref sMsg) == false) { Utility.Log.Error(Lookups.StringTable.MXM2z0FZDJ(32050), Lookups.StringTable.MXM2z0FZDJ(32064) + sMsg); }

Utility.MachineCode machineCode = new Utility.MachineCode(); machineCode.start(System.Threading.ThreadPriority.Normal, true); if (SystemConfignamespace.SystemConfig.IsTrialVersion() == true) { string filepath = Lookups.StringTable.MXM2z0FZDJ(32160); int ntryinitcount = ReadIntFromFile(filepath); if (ntryinitcount > 3) { if (string.IsNullOrEmpty(Utility.MachineCode.strMd5MachineId)) { machineCode.GetMachineCode(); } UIForm.其他界面.Form_产品注册 frminput = new UIForm.其他界面.Form_产品注册(); frminput.machineid = Utility.MachineCode.strMd5MachineId;
Utility.AESCrypto.sxds(); string awarename; if (!Win32API.UserAPI.getwarename(out awarename)) { System.Windows.Forms.MessageBox.Show(Lookups.StringTable.MXM2z0FZDJ(32198)); return; }  frminput.warename = awarename; frminput.ShowDialog(); if (frminput.bRegOk == false) { System.Environment.Exit(0); } } } if (SystemConfignamespace.SystemConfig.unittype == Lookups.StringTable.MXM2z0FZDJ(0) && SystemConfignamespace.SystemConfig.dbversion != dbVersion.VersionInfo.DbVer) { Utility.Log.Error(Lookups.StringTable.MXM2z0FZDJ(32238), Lookups.StringTable.MXM2z0FZDJ(32272)); string strCmdline = System.AppDomain.CurrentDomain.BaseDirectory + Lookups.StringTable.MXM2z0FZDJ(32310); int nRet = Utility.CommonMethod.StartProcess(strCmdline, Lookups.StringTable.MXM2z0FZDJ(32338), false, true, false); if (nRet != 0) { Utility.Log.Error(Lookups.StringTable.MXM2z0FZDJ(32238), Lookups.StringTable.MXM2z0FZDJ(32356)); } else { Utility.Log.Error(Lookups.StringTable.MXM2z0FZDJ(32238), Lookups.StringTable.MXM2z0FZDJ(32392)); if (SystemConfignamespace.SystemConfig.ReadSysConfig(ref sMsg) == false) { System.Windows.Forms.MessageBox.Show(Lookups.StringTable.MXM2z0FZDJ(31956) + sMsg); return; } } } if (SystemConfignamespace.SystemConfig.unittype == Lookups.StringTable.MXM2z0FZDJ(32412)) { Utility.DialogUtil.Show(Lookups.StringTable.MXM2z0FZDJ(32424)); return; } SystemConfignamespace.SystemConfig.localip = Utility.NetInfo.GetLocalIPV4(); if (SystemConfignamespace.PrinterConfig.ReadPrinterNameConfig() == false) { System.Windows.Forms.MessageBox.Show(Lookups.StringTable.MXM2z0FZDJ(32472)); return; }

string ipadd = null;
string ipport = null;
string fileport = null;
if (Utility.OpNetConfigFile.ReadNetAddress(ref ipadd, ref ipport, ref fileport) == false) { System.Environment.Exit(0); } if (!ipadd.Equals(Lookups.StringTable.MXM2z0FZDJ(32546))) { SystemConfignamespace.SystemConfig.serverip = ipadd; SystemConfignamespace.SystemConfig.serverport = ipport; SystemConfignamespace.SystemConfig.fileserverport = fileport; }
Utility.AESCrypto.sxds(); if (!CheckRunPermission()) {
Utility.AESCrypto.sxds(); Utility.AESCrypto.sxds();

Utility.DialogUtil.Show(Lookups.StringTable.MXM2z0FZDJ(32568)); return; }
if (SystemConfignamespace.SystemConfig.unittype == Lookups.StringTable.MXM2z0FZDJ(156))
{ if (string.IsNullOrEmpty(Utility.MachineCode.strMd5MachineId)) { machineCode.GetMachineCode(); } string rtn = RemoteClassAgent.LocalRPCProxyer.GetStringRPC(Lookups.StringTable.MXM2z0FZDJ(30652), Utility.MachineCode.strMd5MachineId, out sMsg, null);
if (rtn.Equals(Lookups.StringTable.MXM2z0FZDJ(30742))) { UIForm.帮助.Form_获取机器识别码 form = new UIForm.帮助.Form_获取机器识别码(Utility.MachineCode.strMd5MachineId); form.unittype = SystemConfignamespace.SystemConfig.unittype; form.ShowDialog(); if (!form.bRegisterOK) { ManagerServer.ShopInfo.NoReg(); return; } }
else if (string.IsNullOrEmpty(rtn)) { if (!RemoteClassAgent.LocalRPCProxyer.bInit) { Utility.DialogUtil.Show(Lookups.StringTable.MXM2z0FZDJ(32590)); return; } Utility.DialogUtil.Show(Lookups.StringTable.MXM2z0FZDJ(32610)); return; } }
else if (SystemConfignamespace.SystemConfig.unittype == Lookups.StringTable.MXM2z0FZDJ(0) && !ipadd.Equals(Lookups.StringTable.MXM2z0FZDJ(32546))) { Utility.Log.Error(Lookups.StringTable.MXM2z0FZDJ(32632), Lookups.StringTable.MXM2z0FZDJ(32662)); System.Environment.Exit(0); }
RemoteClassAgent.LocalRPCProxyer.strFilePath = SystemConfignamespace.SystemConfig.imagesavepath;

//软件升级。
System.Windows.Forms.DialogResult dlg = System.Windows.Forms.DialogResult.Cancel; bool bret = RemoteClassAgent.LocalRPCProxyer.DoRPC(Lookups.StringTable.MXM2z0FZDJ(32770), Utility.MachineCode.strMd5MachineId, out sMsg, null);
if (bret) { string newexepath; string downloadflag;
string p = System.AppDomain.CurrentDomain.BaseDirectory + Lookups.StringTable.MXM2z0FZDJ(32836); newexepath = p + Lookups.StringTable.MXM2z0FZDJ(32854); downloadflag = newexepath + Lookups.StringTable.MXM2z0FZDJ(32878);
if (!System.IO.File.Exists(newexepath) && System.IO.File.Exists(downloadflag)) { System.IO.File.Delete(downloadflag); }

//下载最新升级包。
if (!System.IO.File.Exists(newexepath) || System.IO.File.Exists(downloadflag)) {
UIForm.日常业务.其他界面.Form_软件升级包下载 frmDown = new UIForm.日常业务.其他界面.Form_软件升级包下载(SystemConfignamespace.SystemConfig.updatepackagename, p, newexepath); frmDown.FileServerIp = SystemConfignamespace.SystemConfig.serverip;
dlg = frmDown.ShowDialog();
if (dlg == System.Windows.Forms.DialogResult.OK) { if (!RemoteClassAgent.LocalRPCProxyer.IsNetClient()) { UIForm.Controller.ServiceManagerController.StopManagerService(); } 

Utility.CommonMethod.StartProcess(newexepath, null, true, false, false);

UIForm.Controller.MachineInfoController.SetUpdateFinish(Utility.MachineCode.strMd5MachineId); System.Environment.Exit(0); } else { int nRetState = frmDown.errcode; if (nRetState == -12) { UIForm.Controller.MachineInfoController.SetUpdateFinish(Utility.MachineCode.strMd5MachineId); } if (!string.IsNullOrEmpty(frmDown.ErrMsg)) { System.Windows.Forms.MessageBox.Show(frmDown.ErrMsg); } } }
else {
System.Windows.Forms.MessageBox.Show(Lookups.StringTable.MXM2z0FZDJ(32890), Lookups.StringTable.MXM2z0FZDJ(32936));
string p1 = newexepath;

Utility.CommonMethod.StartProcess(p1, null, true, false, false);

UIForm.Controller.MachineInfoController.SetUpdateFinish(Utility.MachineCode.strMd5MachineId); System.Environment.Exit(0); } }

System.Data.DataTable dt = UIForm.Controller.SmsConfigController.GetSmsConfig(ref sMsg); if (dt != null && dt.Rows.Count > 0) { SMSClient.JianZhouSmsClientbyHttpPost.AccountName = dt.Rows[0][Lookups.StringTable.MXM2z0FZDJ(32950)].ToString(); SMSClient.JianZhouSmsClientbyHttpPost.PassWord = dt.Rows[0][Lookups.StringTable.MXM2z0FZDJ(32976)].ToString(); SMSClient.JianZhouSmsClientbyHttpPost.SmsPlatformSignName = dt.Rows[0][Lookups.StringTable.MXM2z0FZDJ(33004)].ToString(); SMSClient.JianZhouSmsClientbyHttpPost.SmsSignName = dt.Rows[0][Lookups.StringTable.MXM2z0FZDJ(33036)].ToString(); } else { SMSClient.JianZhouSmsClientbyHttpPost.AccountName = ""; SMSClient.JianZhouSmsClientbyHttpPost.PassWord = ""; SMSClient.JianZhouSmsClientbyHttpPost.SmsPlatformSignName = ""; SMSClient.JianZhouSmsClientbyHttpPost.SmsSignName = ""; } if (SystemConfignamespace.SystemConfig.initstate == 0 && SystemConfignamespace.SystemConfig.initflag == false && SystemConfignamespace.SystemConfig.validmonth == 1) { UIForm.日常业务.其他界面.Form_用户注册 register = new UIForm.日常业务.其他界面.Form_用户注册(); if (register.ShowDialog() == System.Windows.Forms.DialogResult.Abort) { System.Environment.Exit(0); return; } }
UIForm.Form_登录界面 frmLogin1 = new UIForm.Form_登录界面(); if (frmLogin1.ShowDialog() == System.Windows.Forms.DialogResult.OK) { Utility.LoginUser.UserCode = frmLogin1.UserCode; Utility.LoginUser.UserName = frmLogin1.UserName; Utility.LoginUser.CounterCode = frmLogin1.CounterCode; Utility.LoginUser.RoleId = frmLogin1.OpFlag; Utility.LoginUser.RightMode = frmLogin1.RightMode; Utility.LoginUser.HelpTip = frmLogin1.HelpTip == Lookups.StringTable.MXM2z0FZDJ(1822) ? false : true; frmLogin1.Close(); if (SystemConfignamespace.SystemConfig.initstate == 0 && SystemConfignamespace.SystemConfig.initflag == false) { UIForm.其他界面.Form_强制修改管理员密码 fce = new UIForm.其他界面.Form_强制修改管理员密码(); fce.admin = Utility.LoginUser.UserCode; if (fce.ShowDialog() != System.Windows.Forms.DialogResult.OK) { System.Environment.Exit(0); return; } }
ManagerServer.MainForm form = new ManagerServer.MainForm(Utility.LoginUser.UserCode, Utility.LoginUser.UserName); form.mutex = appmutex; System.Windows.Forms.Application.Run(form); if (form.mutex != null) { form.mutex.ReleaseMutex(); form.mutex.Dispose(); } }
else { string s2 = Lookups.StringTable.MXM2z0FZDJ(33068); if (frmLogin1.CurStatus.Equals(Lookups.StringTable.MXM2z0FZDJ(33122))) { UIForm.其他界面.Form_强制修改管理员密码 fce = new UIForm.其他界面.Form_强制修改管理员密码(); fce.admin = Utility.AESCrypto.AESDecrypt(s2.Substring(1), Lookups.StringTable.MXM2z0FZDJ(33138)); if (fce.ShowDialog() == System.Windows.Forms.DialogResult.OK) { Utility.DialogUtil.Show(Lookups.StringTable.MXM2z0FZDJ(33166)); } } appmutex.ReleaseMutex(); appmutex.Dispose();  System.Environment.Exit(0); } }
catch (System.Exception ex) { string s = ex.Message; if (s.Contains(Lookups.StringTable.MXM2z0FZDJ(30332)) && s.Contains(Lookups.StringTable.MXM2z0FZDJ(30346))) { System.Environment.Exit(0); } else { System.Windows.Forms.MessageBox.Show(ex.Message); System.Environment.Exit(0); } } } }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static void OnThreadException(object sender, System.Threading.ThreadExceptionEventArgs e) { if (Lookups.StringTable.C9B2EGaLSB(76)) { string s = e.Exception.Message; if (s.Contains(Lookups.StringTable.MXM2z0FZDJ(30332)) && s.Contains(Lookups.StringTable.MXM2z0FZDJ(30346))) { System.Environment.Exit(0); }  RemoteClassAgent.LocalRPCProxyer.WriteErrorLog(e.Exception.Source + e.Exception.Message + e.Exception.StackTrace); string strOut = string.Format(Lookups.StringTable.MXM2z0FZDJ(33202), e.Exception.Message, e.Exception.Source, e.Exception.StackTrace + System.Environment.NewLine); if (System.Windows.Forms.DialogResult.Yes == System.Windows.Forms.MessageBox.Show(strOut, Lookups.StringTable.MXM2z0FZDJ(2906), System.Windows.Forms.MessageBoxButtons.YesNo)) { UIForm.Controller.SystemConfigInfoController.NotifyAutoBackup(); System.Environment.Exit(0); } } }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static void OnUnhandledException(object sender, System.UnhandledExceptionEventArgs e) { System.Exception ex = (System.Exception)e.ExceptionObject; string s = ex.Message; if (s.Contains(Lookups.StringTable.MXM2z0FZDJ(30332)) && s.Contains(Lookups.StringTable.MXM2z0FZDJ(30346))) { System.Environment.Exit(0); } UIForm.Controller.SystemConfigInfoController.NotifyAutoBackup(); System.Windows.Forms.MessageBox.Show(Lookups.StringTable.MXM2z0FZDJ(33264) + ex.Message + ex.StackTrace); RemoteClassAgent.LocalRPCProxyer.WriteErrorLog(ex.Message + ex.StackTrace); }
	}
}
