// Stand-in for the SMS platform's web service: console program that runs PlatformServer on this
// machine until Enter is pressed (or until killed). Usage: mono SmsPlatform.exe [prefix]
using System;
using System.IO;
using System.Threading;

namespace SmsPlatform
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var settings = PlatformServer.ReadSettings().AppSettings.Settings;
            string prefix = args.Length > 0 ? args[0] : settings["prefix"].Value;
            string outbox = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, settings["outbox"].Value);
            PlatformServer server = new PlatformServer(prefix, outbox);
            server.Start();
            Console.WriteLine("SMS platform stand-in on {0}, outbox {1}", prefix, outbox);
            if (Console.In.ReadLine() == null)
                Thread.Sleep(Timeout.Infinite);
            server.Stop();
            return 0;
        }
    }
}
