using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using SMSClient;
using SmsPlatform;
using Xunit;

namespace Backend.Tests
{
    public class SmsTests : IDisposable
    {
        private readonly PlatformServer platform;
        private readonly string outbox = Path.GetTempFileName();
        private readonly string[] account;

        public SmsTests()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            platform = new PlatformServer("http://127.0.0.1:" + port + "/", outbox);
            platform.Start();
            SMSClient.Properties.Settings.Default["SMSClient_JianzhouWebservice_BusinessService"] = "http://127.0.0.1:" + port + "/";
            // the stand-in's first account, from its config file
            account = PlatformServer.ReadSettings().AppSettings.Settings["accounts"].Value.Split(';')[0].Split(':');
            JianZhouSmsClientbyHttpPost.AccountName = account[0];
            JianZhouSmsClientbyHttpPost.PassWord = account[1];
            JianZhouSmsClientbyHttpPost.SmsSignName = "【东街店】";
            JianZhouSmsClientbyHttpPost.SmsPlatformSignName = "【金店】";
        }

        public void Dispose()
        {
            platform.Stop();
            File.Delete(outbox);
        }

        [Fact]
        public void MessageSentThroughTheClientArrivesInTheOutboxWithItsSignNames()
        {
            Assert.True(JianZhouSmsClientbyHttpPost.validateUser() > 0);
            int id = JianZhouSmsClientbyHttpPost.sendTimelyMessage("13800000001", "您的积分为 114 分", "");
            Assert.True(id > 0);
            string[] line = File.ReadAllLines(outbox)[0].Split('\t');
            Assert.Equal(id.ToString(), line[0]);
            Assert.Equal("13800000001", line[3]);
            Assert.Equal("您的积分为 114 分【东街店】【金店】", line[5]);
        }

        [Fact]
        public void WrongPasswordIsRefused()
        {
            JianZhouSmsClientbyHttpPost.PassWord = account[1] + "x";
            Assert.Equal(PlatformServer.WrongAccount, JianZhouSmsClientbyHttpPost.validateUser());
            Assert.Equal(PlatformServer.WrongAccount, JianZhouSmsClientbyHttpPost.sendTimelyMessage("13800000001", "test", ""));
            Assert.Equal(0, new FileInfo(outbox).Length);
        }
    }
}
