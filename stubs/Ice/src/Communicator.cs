// Stand-in for the ZeroC Ice 3.5 runtime: Ice.Util.initialize and Ice.Communicator (object adapters,
// proxies from strings, one outgoing connection per endpoint, shutdown).
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using IceInternal;

namespace Ice
{
    public interface Communicator
    {
        ObjectAdapter createObjectAdapter(string name);
        ObjectAdapter createObjectAdapterWithEndpoints(string name, string endpoints);
        ObjectPrx stringToProxy(string str);
        Identity stringToIdentity(string str);
        void shutdown();
        void waitForShutdown();
        void destroy();
    }

    public static class Util
    {
        public static Communicator initialize()
        {
            return new CommunicatorI();
        }

        /// <summary>
        /// Unlike Ice, which takes the Ice options it recognizes out of args and uses them as
        /// properties, this stub ignores args entirely.
        /// </summary>
        public static Communicator initialize(ref string[] args)
        {
            return new CommunicatorI();
        }

        public static Identity stringToIdentity(string str)
        {
            int slash = str.IndexOf('/');
            // Splits at the first slash without processing backslash escapes or rejecting
            // malformed strings, where Ice would throw IdentityParseException.
            return slash < 0 ? new Identity(str, "") : new Identity(str.Substring(slash + 1), str.Substring(0, slash));
        }
    }
}

namespace IceInternal
{
    // "tcp -h host -p port", optionally with "-t timeout" (ignored).
    internal sealed class Endpoint
    {
        internal string host;
        internal int port;

        internal static Endpoint parse(string str)
        {
            string[] words = str.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || (words[0] != "tcp" && words[0] != "default"))
                throw new Ice.EndpointParseException(str);
            Endpoint e = new Endpoint();
            for (int i = 1; i + 1 < words.Length; i += 2)
            {
                if (words[i] == "-h")
                    e.host = words[i + 1];
                else if (words[i] == "-p" && !int.TryParse(words[i + 1], out e.port))
                    throw new Ice.EndpointParseException(str);
            }
            return e;
        }

        public override string ToString()
        {
            return "tcp -h " + (host ?? "*") + " -p " + port;
        }
    }

    internal sealed class CommunicatorI : Ice.Communicator
    {
        private readonly List<ObjectAdapterI> _adapters = new List<ObjectAdapterI>();
        private readonly Dictionary<string, TcpConnection> _connections = new Dictionary<string, TcpConnection>();
        private readonly ManualResetEvent _shutdown = new ManualResetEvent(false);
        private bool _destroyed;

        public Ice.ObjectAdapter createObjectAdapter(string name)
        {
            // Ice reads the adapter's endpoints from the name.Endpoints property; this stub never
            // reads properties, so the adapter it creates has no endpoints and serves only
            // callbacks.
            return addAdapter(new ObjectAdapterI(this, name, null));
        }

        public Ice.ObjectAdapter createObjectAdapterWithEndpoints(string name, string endpoints)
        {
            return addAdapter(new ObjectAdapterI(this, name, Endpoint.parse(endpoints)));
        }

        private Ice.ObjectAdapter addAdapter(ObjectAdapterI adapter)
        {
            lock (this)
            {
                if (_destroyed)
                {
                    adapter.destroy();
                    throw new Ice.CommunicatorDestroyedException();
                }
                _adapters.Add(adapter);
            }
            return adapter;
        }

        internal void removeAdapter(ObjectAdapterI adapter)
        {
            lock (this)
                _adapters.Remove(adapter);
        }

        public Ice.ObjectPrx stringToProxy(string str)
        {
            // Ice accepts a string without endpoints as an indirect proxy; this stub throws
            // EndpointParseException instead and parses everything after the first colon as a
            // single TCP endpoint.
            int colon = str.IndexOf(':');
            if (colon < 0)
                throw new Ice.EndpointParseException(str);
            Ice.Identity id = stringToIdentity(str.Substring(0, colon).Trim());
            return new Ice.ObjectPrxHelperBase(new Reference(this, id, Endpoint.parse(str.Substring(colon + 1))));
        }

        public Ice.Identity stringToIdentity(string str)
        {
            return Ice.Util.stringToIdentity(str);
        }

        internal TcpConnection getConnection(Endpoint endpoint)
        {
            string key = endpoint.ToString();
            lock (this)
            {
                if (_destroyed)
                    throw new Ice.CommunicatorDestroyedException();
                TcpConnection c;
                if (_connections.TryGetValue(key, out c) && !c.isClosed())
                    return c;
                Socket s = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                try
                {
                    s.Connect(endpoint.host ?? "127.0.0.1", endpoint.port);
                }
                catch (SocketException ex)
                {
                    s.Close();
                    throw new Ice.ConnectFailedException(ex.Message);
                }
                c = new TcpConnection(this, s, null, closed => { lock (this) { TcpConnection cur; if (_connections.TryGetValue(key, out cur) && cur == closed) _connections.Remove(key); } });
                _connections[key] = c;
                c.start();
                return c;
            }
        }

        public void shutdown()
        {
            List<ObjectAdapterI> adapters;
            lock (this)
                adapters = new List<ObjectAdapterI>(_adapters);
            foreach (ObjectAdapterI a in adapters)
                a.deactivate();
            _shutdown.Set();
        }

        public void waitForShutdown()
        {
            _shutdown.WaitOne();
        }

        public void destroy()
        {
            shutdown();
            List<TcpConnection> connections;
            lock (this)
            {
                _destroyed = true;
                connections = new List<TcpConnection>(_connections.Values);
                _connections.Clear();
            }
            foreach (TcpConnection c in connections)
                c.close(true);
        }
    }
}
