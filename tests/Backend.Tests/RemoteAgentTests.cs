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
            p.Add("a|b", true);
            string[] items = StringDealer.ParseStringParam_sx(p.ToString());
            Assert.Equal(3, items.Length);
            Assert.Equal("M01", items[0]);
            Assert.Equal("ware", items[1]);
            Assert.Equal("a|b", Base64Code.Base64Decode(items[2]));
        }

        [Fact]
        public void CallThatNoCodeAnswersFailsWithAMessage()
        {
            string msg;
            Assert.False(LocalRPCProxyer.DoRPC("2304299", null, out msg, null));
            Assert.Contains("2304299", msg);
            Assert.Null(LocalRPCProxyer.GetRPC("32222", null, out msg, null));
            Assert.Contains("32222", msg);
        }

        [Fact]
        public void ShippedNetSettingsAreLocalMode()
        {
            string addr = null, port = null, filePort = null;
            Assert.True(OpNetConfigFile.ReadNetAddress(ref addr, ref port, ref filePort));
            Assert.Equal("", addr);
            Assert.False(LocalRPCProxyer.IsNetClient());
            Assert.Equal("127.0.0.1", new ApSycClient("UI_SHOP_ADDRESS", 1, true, 0).Address);
        }

        private static int FreeUdpPort()
        {
            using (UdpClient c = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
                return ((IPEndPoint)c.Client.LocalEndPoint).Port;
        }

        [Fact]
        public void UdpMessagesReachTheServerDelegates()
        {
            int port = FreeUdpPort();
            string xml = null, key = null;
            bool notified = false;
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
            Assert.False(Win32API.UserAPI.getuk(out a, out b, out c));
            Assert.False(Win32API.UserAPI.getwarename(out a));
            Assert.True(Win32API.UserAPI.DllIsError("", ""));
        }
    }
}
