/*
 * Tests the ICE command router that relays commands between logged-in clients. Each client opens
 * its own communicator and registers a Client servant on a nameless adapter tied to its
 * connection. It logs in with an identity whose category serves as its address, and the router
 * calls DoCmd back over that connection. One test boots the whole service through
 * MyService.Boot_test on its fixed port; the others host a bare CommandRouter on a port from
 * StartRouter. Communicators are gathered in a static list so DestroyClients can close them in the
 * finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using P2PCommandRouting;
using SystemDicts;
using UpCommandServer;
using Xunit;

namespace Backend.Tests
{
    public class ServiceLauncherTests
    {
        /// <summary>
        /// A callback servant that records each command as CMD,addr,state and answers with done
        /// plus the address. With Fails set it throws instead, as an offline client would.
        /// </summary>
        class Client : P2P.ClientP2PDisp_
        {
            public readonly List<string> Received = new List<string>();
            public bool Fails;

            public override bool DoCmd(string CMD, string addr, string state, out string message, Ice.Current current__)
            {
                if (Fails)
                    throw new InvalidOperationException("offline");
                // ICE may dispatch DoCmd on its own threads, so the list is locked while adding.
                lock (Received)
                    Received.Add(CMD + "," + addr + "," + state);
                message = "done " + addr;
                return true;
            }
        }

        /// <summary>
        /// Every communicator opened by LogIn is kept here so DestroyClients can destroy it later.
        /// </summary>
        static readonly List<Ice.Communicator> communicators = new List<Ice.Communicator>();

        // A client as the stores run it: a callback servant on the connection it logs in over.
        static P2P.ServerP2PPrx LogIn(int port, string name, string category, out Client client)
        {
            Ice.Communicator com = Ice.Util.initialize();
            communicators.Add(com);
            // uncheckedCast skips the remote type check, so no call reaches the router until
            // Login.
            var router = P2P.ServerP2PPrxHelper.uncheckedCast(com.stringToProxy("CommandRouter:tcp -h 127.0.0.1 -p " + port));
            // An adapter created with an empty name has no endpoints. It only serves callbacks
            // arriving on connections it is attached to, which is why setAdapter follows.
            Ice.ObjectAdapter adapter = com.createObjectAdapter("");
            var ident = new Ice.Identity(name, category);
            client = new Client();
            adapter.add(client, ident);
            adapter.activate();
            router.ice_getConnection().setAdapter(adapter);
            Assert.True(router.Login(ident));
            return router;
        }

        static void DestroyClients()
        {
            foreach (var com in communicators)
                com.destroy();
            communicators.Clear();
        }

        static int StartRouter(out Ice.Communicator server)
        {
            // Opening and closing a listener on port 0 finds a port the system treats as free for
            // the router to bind next.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            server = Ice.Util.initialize();
            var adapter = server.createObjectAdapterWithEndpoints("CommandRouter", "tcp -h 127.0.0.1 -p " + port);
            adapter.add(new CommandRouter(server), server.stringToIdentity("CommandRouter"));
            adapter.activate();
            return port;
        }

        [Fact]
        public void BootTestRoutesCommandsUntilServiceStops()
        {
            // The service listens on the fixed command-service port from Enum_ApServicePort, not
            // on a probed one.
            int port = (int)Enum_ApServicePort.命令服务端口;
            var service = new MyService();
            // Boot_test blocks until the service stops, so it runs on a background thread that
            // cannot keep the test process alive.
            var boot = new Thread(() => service.Boot_test(new string[0], false));
            boot.IsBackground = true;
            boot.Start();
            try
            {
                P2P.ServerP2PPrx router = null;
                Client shop1 = null, shop2;
                // The service needs time to open its port, so login is retried every 100 ms.
                // Failures while i is below 50 are swallowed, and the 51st failed attempt ends the
                // test.
                for (int i = 0; router == null; i++)
                {
                    try { router = LogIn(port, "s1", "shop01", out shop1); }
                    catch (Ice.ConnectFailedException) when (i < 50) { Thread.Sleep(100); }
                }
                var sender = LogIn(port, "s2", "shop02", out shop2);

                string message;
                // Address shop01 picks the client whose identity category is shop01. The reply
                // carries that client's message, and the sender's servant receives nothing.
                Assert.True(sender.SendCmd("调价", "shop01", "1", out message));
                Assert.Equal("done shop01", message);
                Assert.Equal(new[] { "调价,shop01,1" }, shop1.Received);
                Assert.Empty(shop2.Received);

                // After Stop the boot thread has to return within five seconds, and the port then
                // refuses new logins.
                service.Stop();
                Assert.True(boot.Join(5000));
                Assert.Throws<Ice.ConnectFailedException>(() => LogIn(port, "s3", "shop03", out shop2));
            }
            finally
            {
                DestroyClients();
            }
        }

        [Fact]
        public void BroadcastsReachTheirGroupAndUdpdSkipsTheSenderKey()
        {
            Ice.Communicator server;
            int port = StartRouter(out server);
            try
            {
                Client u1, u2, shop, dx;
                // u1 and u2 share category udpd, s1 is a store client and d1 uses dxpd.
                var sender = LogIn(port, "u1", "udpd", out u1);
                LogIn(port, "u2", "udpd", out u2);
                LogIn(port, "s1", "shop01", out shop);
                LogIn(port, "d1", "dxpd", out dx);

                string message;
                // u1 sends CMD u1 to udpd; it reaches u2 while u1 itself receives nothing. 全部
                // reaches only the store client and 短信 only the dxpd client, and each arrives with
                // an empty address.
                Assert.True(sender.SendCmd("u1", "udpd", "a", out message));
                Assert.True(sender.SendCmd("全部", "", "b", out message));
                Assert.True(sender.SendCmd("短信", "dxpd", "c", out message));

                Assert.Empty(u1.Received);
                Assert.Equal(new[] { "u1,,a" }, u2.Received);
                Assert.Equal(new[] { "全部,,b" }, shop.Received);
                Assert.Equal(new[] { "短信,,c" }, dx.Received);
            }
            finally
            {
                DestroyClients();
                server.destroy();
            }
        }

        [Fact]
        public void ABroadcastGoesOnPastAClientThatFails()
        {
            Ice.Communicator server;
            int port = StartRouter(out server);
            try
            {
                var shops = new List<Client>();
                P2P.ServerP2PPrx sender = null;
                foreach (string name in new[] { "shop01", "shop02", "shop03", "shop04" })
                {
                    Client shop;
                    // Each store logs in with its name as category. The last one, shop04, is the
                    // sender and is still expected to receive its own broadcast.
                    sender = LogIn(port, name, name, out shop);
                    shops.Add(shop);
                }
                // shop01 throws from DoCmd, yet SendCmd still returns true and the three other
                // stores each get the command once.
                shops[0].Fails = true;

                string message;
                Assert.True(sender.SendCmd("全部", "", "b", out message));

                for (int i = 1; i < shops.Count; i++)
                    Assert.Equal(new[] { "全部,,b" }, shops[i].Received);
            }
            finally
            {
                DestroyClients();
                server.destroy();
            }
        }

        [Fact]
        public void SendCmdToAddressesNotLoggedInDeliversNothing()
        {
            Ice.Communicator server;
            int port = StartRouter(out server);
            try
            {
                Client shop1, shop2;
                LogIn(port, "s1", "shop01", out shop1);
                var sender = LogIn(port, "s2", "shop02", out shop2);

                string message;
                // Two addresses joined by a pipe, neither logged in: the call still returns true
                // with an empty message, and no client receives it.
                Assert.True(sender.SendCmd("调价", "shop09|shop10", "1", out message));
                Assert.Equal("", message);
                Assert.Empty(shop1.Received);
                Assert.Empty(shop2.Received);
            }
            finally
            {
                DestroyClients();
                server.destroy();
            }
        }
    }
}
