/*
 * Runs the SMS send path end to end against an in-process PlatformServer on a free loopback port,
 * which writes each delivered message as a line in a temp outbox file. Each instance builds its
 * own database file and then points the SMS client's static service URL and account fields at that
 * server. Each test queues one history row through SmsHistoryInfo, runs SmsDealer.SendAll, and
 * then checks both the outbox and the status of that history row.
 */
using System;
using System.Data;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Database;
using LogicLayer;
using ManagerServer;
using SMSClient;
using SmsPlatform;
using Utility;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// SMS: messages queued in the SMS history are sent by SmsDealer through the platform client to the
    /// platform stand-in (in-process, on a free port), on a fresh database made from the schema.
    /// </summary>
    public class SmsTests : IDisposable
    {
        private readonly PlatformServer platform;
        private readonly string outbox = Path.GetTempFileName();
        private readonly string dbFile = Path.Combine(Path.GetTempPath(), "sms_" + Guid.NewGuid().ToString("N") + ".sdf");
        private readonly string[] account;
        private readonly int port;

        public SmsTests()
        {
            // InitMainDB runs before ChangeDatabase, and the Guid in dbFile gives each instance
            // its own empty database.
            SqlDB.InitMainDB("");
            SqlDB.ChangeDatabase(dbFile);
            // Binding to port 0 lets the OS choose a free loopback port. The listener is stopped
            // only to release that port for PlatformServer.
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            platform = new PlatformServer("http://127.0.0.1:" + port + "/", outbox);
            platform.Start();
            // Redirects the client's web service setting to the local server, so its calls never
            // reach a configured remote address.
            SMSClient.Properties.Settings.Default["SMSClient_JianzhouWebservice_BusinessService"] = "http://127.0.0.1:" + port + "/";
            // the stand-in's first account, from its config file
            account = PlatformServer.ReadSettings().AppSettings.Settings["accounts"].Value.Split(';')[0].Split(':');
            // Entries are separated by ';' and name from password by ':'. For example,
            // "u1:p1;u2:p2" gives account = {"u1", "p1"}.
            JianZhouSmsClientbyHttpPost.AccountName = account[0];
            JianZhouSmsClientbyHttpPost.PassWord = account[1];
            // These sign names are appended after the message body, shop sign first, as the
            // assertion on line[5] expects.
            JianZhouSmsClientbyHttpPost.SmsSignName = "【东街店】";
            JianZhouSmsClientbyHttpPost.SmsPlatformSignName = "【金店】";
        }

        public void Dispose()
        {
            platform.Stop();
            File.Delete(outbox);
            // An IOException while deleting the database file is ignored so that cleanup cannot
            // fail a test.
            try { File.Delete(dbFile); } catch (IOException) { }
        }

        /// <summary>
        /// Save returning false fails the test at once, so a later SendAll count of 0 cannot come
        /// from an empty queue.
        /// </summary>
        private static void Queue(string telephone, string message)
        {
            Xml2Map x = new Xml2Map();
            x.SetValue("shopcode", "S01");
            x.SetValue("telephone", telephone);
            x.SetValue("message", message);
            Assert.True(new SmsHistoryInfo().Save(x.ToXml()));
        }

        private static DataRow History()
        {
            // Reading with the schema included lets XMLToDataTable rebuild typed columns. Row 0 is
            // the single message each test queued.
            SmsHistoryInfo h = new SmsHistoryInfo { bWithSchema = true };
            Assert.True(h.GetSmsInfo(""), h.OutParameter);
            return XMLDataSetConverter.XMLToDataTable(h.OutParameter).Rows[0];
        }

        [Fact]
        public void QueuedMessageArrivesInTheOutboxWithItsSignNamesAndIsRecordedAsSent()
        {
            // A positive result means the platform accepted the account.
            Assert.True(JianZhouSmsClientbyHttpPost.validateUser() > 0);
            Queue("13800000001", "您的积分为 114 分");
            Assert.Equal(1, new SmsDealer().SendAll());

            // Outbox lines are tab-separated, with field 3 holding the number and field 5 the text
            // as sent.
            string[] line = File.ReadAllLines(outbox)[0].Split('\t');
            Assert.Equal("13800000001", line[3]);
            Assert.Equal("您的积分为 114 分【东街店】【金店】", line[5]);
            DataRow row = History();
            Assert.Equal(SmsDealer.已发送, Convert.ToInt32(row["status"]));
            // A second pass sends nothing, so a row marked as sent is not picked up again.
            Assert.Equal(0, new SmsDealer().SendAll());
        }

        [Fact]
        public void WrongPasswordIsRefusedAndRecordedAsFailed()
        {
            // Appending "x" spoils the password, so the server answers with its WrongAccount code.
            JianZhouSmsClientbyHttpPost.PassWord = account[1] + "x";
            Assert.Equal(PlatformServer.WrongAccount, JianZhouSmsClientbyHttpPost.validateUser());
            Queue("13800000001", "test");
            Assert.Equal(0, new SmsDealer().SendAll());

            // An empty outbox proves the refused message never reached delivery.
            Assert.Equal(0, new FileInfo(outbox).Length);
            DataRow row = History();
            Assert.Equal(SmsDealer.发送失败, Convert.ToInt32(row["status"]));
            Assert.Contains(PlatformServer.WrongAccount.ToString(), row["failmessage"].ToString());
        }

        [Fact]
        public void MessageStaysQueuedWhileThePlatformIsUnreachable()
        {
            platform.Stop();
            Queue("13800000001", "test");
            Assert.Equal(0, new SmsDealer().SendAll());
            // Status 0 means the message is still waiting, so the dealer can retry it once the
            // platform is back.
            Assert.Equal(0, Convert.ToInt32(History()["status"]));
        }
    }
}
