/*
 * Covers the remote-call layer: how RPCParam builds a parameter string, and how LocalRPCProxyer
 * runs a logic-layer method by name or reports an unknown one. It also checks how UDP messages
 * from ApSycClient reach the delegates of ApSycServer, and what the Win32API.UserAPI calls return
 * here.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ApServer4Udp;
using RemoteClassAgent;
using Utility;
using Xunit;

namespace Backend.Tests
{
    public class RemoteAgentTests
    {
        [Fact]
        public void RpcParamIsParsedBackByTheCallee()
        {
            RPCParam p = new RPCParam();
            p.Add("M01");
            p.Add("ware", false);
            // The true flag marks a value to be encoded, so the parsed third item must be
            // Base64-decoded to give back a|b, with its pipe intact.
            p.Add("a|b", true);
            string[] items = StringDealer.ParseStringParam_sx(p.ToString());
            Assert.Equal(3, items.Length);
            Assert.Equal("M01", items[0]);
            Assert.Equal("ware", items[1]);
            Assert.Equal("a|b", Base64Code.Base64Decode(items[2]));
        }

        [Fact]
        public void LocalCallRunsTheLogicLayerMethodOfThatName()
        {
            string dbFile = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "rpc_" + Guid.NewGuid().ToString("N") + ".sdf");
            // InitMainDB runs first, then ChangeDatabase points the connection at a new temporary
            // .sdf file, so the call below sees only the rows this test inserts.
            Database.SqlDB.InitMainDB("");
            Database.SqlDB.ChangeDatabase(dbFile);
            try
            {
                string err = "";
                new Database.SqlDB().ExecNonQuerySql("insert into Counter(CounterCode, ShopCode) values(@c, @s)",
                    new[] { new System.Data.SqlServerCe.SqlCeParameter("@c", "C01"), new System.Data.SqlServerCe.SqlCeParameter("@s", "S01") }, ref err);
                Assert.True(new LogicLayer.WareInInfo().Add(1, "RK001", "B0001", "足金戒指", 1, 0, 2, 0, 3, 1, 1m, 5.2m, 1500m, 288m,
                    20m, 320m, "C01", new DateTime(2024, 5, 6), "op1", "F01", "M01", ""));

                string msg;
                // GetByShop is found by name and given S01. It returns the stock-in row through
                // counter C01 of that store, and on failure msg explains why.
                System.Data.DataTable dt = LocalRPCProxyer.GetRPC("GetByShop", "S01", out msg);
                Assert.True(dt != null, msg);
                Assert.Single(dt.Rows);
                Assert.Equal("B0001", dt.Rows[0]["BarCode"].ToString());
                Assert.True(LocalRPCProxyer.bInit);
            }
            finally
            {
                // Deleting the file can fail with an IOException while it is still open. That
                // failure is ignored so cleanup does not replace the test's own outcome.
                try { System.IO.File.Delete(dbFile); } catch (System.IO.IOException) { }
            }
        }

        [Fact]
        public void CallThatNoCodeAnswersFailsWithAMessage()
        {
            string msg;
            // A code that no method answers makes DoRPC return false and GetRPC return null; in
            // both cases the message names the code.
            Assert.False(LocalRPCProxyer.DoRPC("2304299", null, out msg, null));
            Assert.Contains("2304299", msg);
            Assert.Null(LocalRPCProxyer.GetRPC("32222", null, out msg, null));
            Assert.Contains("32222", msg);
        }

        private static int FreeUdpPort()
        {
            // Binding to port 0 lets the system choose a free port, which is read and then
            // released when the client is disposed.
            using (UdpClient c = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
                return ((IPEndPoint)c.Client.LocalEndPoint).Port;
        }

        [Fact]
        public void UdpMessagesReachTheServerDelegates()
        {
            int port = FreeUdpPort();
            string xml = null, key = null;
            bool notified = false;
            // One signal per delegate. Waiting on the countdown before reading xml, key and
            // notified also makes their writes visible to the test thread.
            CountdownEvent done = new CountdownEvent(3);
            ApSycServer server = new ApSycServer(port, true, "127.0.0.1");
            server.CommonDealer = s => { xml = s; done.Signal(); };
            server.ReloadBaseDataDic = k => { key = k; done.Signal(); };
            server.MsgNotify = b => { notified = b; done.Signal(); };
            server.start();

            ApSycClient client = new ApSycClient("UI_SHOP_ADDRESS", port, true, 0);
            Xml2Map map = new Xml2Map();
            map.SetValue("configname", "fulluicfg");
            Assert.True(client.Send(map.ToXml()));
            // A key naming a reload goes to ReloadBaseDataDic with that key, and the 消息通知 key goes
            // to MsgNotify with true. The XML map reaches CommonDealer whole.
            Assert.True(client.Send("key=刷新柜组信息&value={}"));
            Assert.True(client.Send("key=" + SystemConfignamespace.SystemConfig.SendMsgType.消息通知 + "&value={}"));

            Assert.True(done.Wait(5000));
            Xml2Map back = new Xml2Map();
            back.FromXml(xml);
            Assert.Equal("fulluicfg", back.GetValue("configname"));
            Assert.Equal("刷新柜组信息", key);
            Assert.True(notified);
        }

        [Fact]
        public void UsbLicenceKeyStandInRefuses()
        {
            string a, b, c;
            // getuk and getwarename report failure, and DllIsError reports an error for empty
            // arguments.
            Assert.False(Win32API.UserAPI.getuk(out a, out b, out c));
            Assert.False(Win32API.UserAPI.getwarename(out a));
            Assert.True(Win32API.UserAPI.DllIsError("", ""));
        }
    }
}
