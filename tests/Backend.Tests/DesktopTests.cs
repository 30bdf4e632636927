/*
 * Tests the desktop program in two ways. The first runs it as a separate mono process from a
 * copied folder and watches its daily log file. The second runs it in-process behind the licence
 * gate: a class fixture signs in through the login form and builds one MainForm, which every test
 * in DesktopMainWindowTests shares. Those tests read the window's private fields by reflection to
 * check the signed-in name, which menus are available, that a screen opened from a menu is
 * uncovered, and that a UDP command changes the company name. The fixture sets static state first:
 * SqlDB's current database, SystemConfig and LoginUser.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ApServer4Udp;
using Database;
using ManagerServer;
using RemoteClassAgent;
using SystemConfignamespace;
using UIForm;
using Utility;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;

namespace Backend.Tests
{
    public class DesktopTests
    {
        [Fact]
        public void StartWithTheShippedDatabaseStopsAtTheLicenceGate()
        {
            // The program runs from a copy of its folder, so its database is created fresh from the schema.
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            string dir = Path.Combine(Path.GetTempPath(), "desktop_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "DBSet"));
            // Only .dll, .exe, .config and .ini files plus DBSet\SqlDB.ini are copied and no
            // database file is, so the run starts without one.
            foreach (string f in Directory.GetFiles(bin))
                if (f.EndsWith(".dll") || f.EndsWith(".exe") || f.EndsWith(".config") || f.EndsWith(".ini"))
                    File.Copy(f, Path.Combine(dir, Path.GetFileName(f)));
            File.Copy(Path.Combine(bin, "DBSet", "SqlDB.ini"), Path.Combine(dir, "DBSet", "SqlDB.ini"));

            // WorkingDirectory makes the program's relative paths resolve inside the copy.
            // MONO_IOMAP=all lets Mono match Windows-style paths regardless of case and
            // backslashes.
            ProcessStartInfo psi = new ProcessStartInfo("mono", "ManagerServer.exe") { WorkingDirectory = dir, UseShellExecute = false };
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            // The log is looked for under Log, named by today's date in yyyyMMdd form.
            string log = Path.Combine(dir, "Log", DateTime.Now.ToString("yyyyMMdd") + ".log");
            using (Process p = Process.Start(psi))
            {
                try
                {
                    // The key check finds no key: it logs the refusal, shows its message and exits.
                    string text = "";
                    // Polls at most 600 times at 100 ms, about a minute, and stops early if the
                    // process exits or an error line naming the copied folder appears.
                    for (int i = 0; i < 600 && !p.HasExited && !text.Contains("[ERROR] : " + dir); i++)
                    {
                        Thread.Sleep(100);
                        text = File.Exists(log) ? File.ReadAllText(log) : "";
                    }
                    Assert.Contains("[ERROR] : " + dir, text);
                    // The process must still be running after logging, which the refusal message
                    // keeps open.
                    Assert.False(p.HasExited);
                }
                finally
                {
                    // The process is killed if needed and awaited before deleting, since its files
                    // may still be open; a failed delete is ignored.
                    if (!p.HasExited)
                        p.Kill();
                    p.WaitForExit();
                    try { Directory.Delete(dir, true); } catch (IOException) { }
                }
            }
        }
    }

    /// <summary>
    /// Behind the licence gate: signs in as the schema's administrator and creates the main window once
    /// (its UDP server keeps its port for the rest of the run).
    /// </summary>
    public class DesktopMainWindowFixture : IDisposable
    {
        private readonly string dir;
        public readonly MainForm Form;

        public DesktopMainWindowFixture()
        {
            dir = Path.Combine(Path.GetTempPath(), "desktopdb_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // The database is switched to a new file in the temp folder, and the config read must
            // succeed or the assert reports its message.
            SqlDB.InitMainDB("");
            SqlDB.ChangeDatabase(Path.Combine(dir, "main.sdf"));
            string msg = "";
            Assert.True(SystemConfig.ReadSysConfig(ref msg), msg);
            // Edition 2 decides which menus the main window makes available, as the menu test
            // checks.
            SystemConfig.edition = 2;

            Form_登录界面 login = new Form_登录界面();
            // A wrong password must be refused before the correct one is accepted.
            Assert.False(login.Login("admin", "wrong"));
            Assert.True(login.Login("admin", "admin"));
            LoginUser.UserCode = login.UserCode;
            LoginUser.UserName = login.UserName;

            Form = new MainForm(LoginUser.UserCode, LoginUser.UserName);
            // Builds a delegate bound to this Form's MdiForm_FormClosing method by name. Delegates
            // with the same target and method compare equal, so this unsubscribes the window's own
            // closing handler.
            Form.FormClosing -= (FormClosingEventHandler)Delegate.CreateDelegate(typeof(FormClosingEventHandler), Form, "MdiForm_FormClosing");
            Form.Show();
            // Pumps pending messages so the window finishes showing before tests use it.
            Application.DoEvents();
        }

        public void Dispose()
        {
            // Hidden, not disposed: Mono's MDI client fails while disposing a main window with docked children.
            Form.Hide();
            try { Directory.Delete(dir, true); } catch (IOException) { }
        }
    }

    public class DesktopMainWindowTests : IClassFixture<DesktopMainWindowFixture>
    {
        private readonly MainForm form;

        public DesktopMainWindowTests(DesktopMainWindowFixture fixture)
        {
            form = fixture.Form;
        }

        /// <summary>
        /// Reads a private instance field by name; a wrong name makes GetField return null and the
        /// call throw.
        /// </summary>
        private static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        /// <summary>
        /// A control can be seen when it is shown and nothing in front of it, or of a container it sits in, covers it.
        /// </summary>
        private static bool CanBeSeen(Control c)
        {
            if (!c.Visible)
                return false;
            // Walks from the control up through its parents and compares each level against its
            // siblings.
            for (Control k = c; k.Parent != null; k = k.Parent)
            {
                // Siblings with a lower child index sit in front in the z-order. For example, if k
                // is at index 2 and a visible control at index 0 overlaps it, k is covered.
                for (int i = 0; i < k.Parent.Controls.GetChildIndex(k); i++)
                {
                    Control front = k.Parent.Controls[i];
                    if (front.Visible && front.Bounds.IntersectsWith(k.Bounds))
                        return false;
                }
            }
            return true;
        }

        [Fact]
        public void MainWindowShowsTheMenusOfItsEditionAndTheScreenAMenuOpensCanBeSeen()
        {
            Assert.Equal("管理员", Field<ToolStripStatusLabel>(form, "UserNameBarLabel").Text);
            Assert.True(Field<ToolStripMenuItem>(form, "sales").Available);
            Assert.False(Field<ToolStripMenuItem>(form, "dingdanshengchan").Available);
            Assert.False(Field<ToolStripMenuItem>(form, "tsCal").Available);

            // Clicking the menu item should open the stock screen; the messages are pumped so it
            // is laid out before the check.
            Field<ToolStripMenuItem>(form, "商品即时库存ToolStripMenuItem").PerformClick();
            Application.DoEvents();
            DockContent screen = SingletonForm<UIForm.库存查询.Form_商品即时库存>.CreateInstance(form, false);
            Assert.True(CanBeSeen(screen));
        }

        [Fact]
        public void CompanyNameCommandOverUdpUpdatesTheStatusBar()
        {
            Xml2Map map = new Xml2Map();
            // The command type key names WorkerSetCompanyName, and a second entry under that name
            // carries the new company name.
            map.SetValue(RPCNameAlias.MsgNotifyName[RPCNameAlias.eMsgNotifyType.CommandType], RPCNameAlias.WorkerSetCompanyName);
            map.SetValue(RPCNameAlias.WorkerSetCompanyName, "金店总公司");
            // Sent to port 8088, where the fixture's main window keeps its UDP server.
            Assert.True(new ApSycClient("UI_MANAGER_ADDRESS", 8088, true, 0).Send(map.ToXml()));

            ToolStripStatusLabel label = Field<ToolStripStatusLabel>(form, "CompanyNameBarLabel");
            // Waits up to 100 × 50 ms, about five seconds, pumping messages so the update can
            // reach the label on the UI thread.
            for (int i = 0; i < 100 && label.Text != "金店总公司"; i++)
            {
                Thread.Sleep(50);
                Application.DoEvents();
            }
            Assert.Equal("金店总公司", label.Text);
            // The static SystemConfig.companyname must change along with the label.
            Assert.Equal("金店总公司", SystemConfig.companyname);
        }
    }
}
