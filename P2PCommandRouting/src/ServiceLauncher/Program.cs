/*
 * Initializes the main database, then checks the command line: an install switch starts the
 * installutil helper and exits, a console switch runs the service in the foreground, and with no
 * recognized switch the service control manager runs it.
 */
using System;
using System.ServiceProcess;
using System.IO;
using System.Diagnostics;
using Database;
using UpCommandServer;


namespace ServiceLauncher
{
    static class Launcher
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // Called outside the try block, so a failure here is not logged by the handler below.
            SqlDB.InitMainDB("2");

            try
            {
                Uri codeBase = new Uri(typeof(Launcher).Assembly.CodeBase);
                String codePath = Path.GetDirectoryName(codeBase.LocalPath);
                // installutil is expected in the directory of this assembly, found from its code
                // base URI.
                string instPath = Path.Combine(codePath, "installutil");
                string Pathstr = Process.GetCurrentProcess().MainModule.FileName;

                // The first recognized switch returns, so any later switches are ignored.
                foreach (string arg in Environment.GetCommandLineArgs())
                {
                    if (arg == "/install")
                    {
                        Process.Start(instPath, @"/w3p " + Pathstr + @" /w3p ");
                        return;
                    }
                    if (arg == "/install_x64")
                    {
                        Process.Start(instPath, @"/w3p /x64 " + Pathstr + @" /w3p ");
                        return;
                    }
                    else if (arg == "/uninstall")
                    {
                        return;
                    }
                    else if (arg == "/console")
                    {
                        Console.WriteLine("Running Console Mode... ({0})", Utility.DotNetPlatform.IsSys64Bit() ? "x64" : "x86");
                        var service = new MyService();
                        service.Boot_test(args, false);
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                Utility.Log.Error("main.error", ex.Message);
                // On error the process exits without starting the service.
                return;
            }
            ServiceBase.Run(new MyService());
        }
    }
}
