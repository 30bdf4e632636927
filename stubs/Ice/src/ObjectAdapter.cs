// Stand-in for the ZeroC Ice 3.5 runtime: Ice.ObjectAdapter, the servants of a communicator and the
// TCP endpoint they are reached at; an adapter without endpoints serves callbacks over the
// connections it is set on.
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Ice;

namespace Ice
{
    public interface ObjectAdapter
    {
        ObjectPrx add(Ice.Object servant, Identity id);
        void activate();
        void deactivate();
        void destroy();
    }
}

namespace IceInternal
{
    internal sealed class ObjectAdapterI : ObjectAdapter
    {
        private readonly CommunicatorI _communicator;
        private readonly string _name;
        private readonly Endpoint _endpoint;
        private readonly Dictionary<Identity, Ice.Object> _servants = new Dictionary<Identity, Ice.Object>();
        private readonly List<TcpConnection> _incoming = new List<TcpConnection>();
        private TcpListener _listener;
        private volatile bool _deactivated;

        internal ObjectAdapterI(CommunicatorI communicator, string name, Endpoint endpoint)
        {
            _communicator = communicator;
            _name = name;
            _endpoint = endpoint;
            if (endpoint != null)
            {
                IPAddress address = endpoint.host == null || endpoint.host == "*" ? IPAddress.Any : Dns.GetHostAddresses(endpoint.host)[0];
                _listener = new TcpListener(address, endpoint.port);
                _listener.Start();
            }
        }

        /// <summary>
        /// Registering an identity twice overwrites the servant, where Ice throws
        /// AlreadyRegisteredException; and an adapter without endpoints returns null here rather
        /// than a proxy.
        /// </summary>
        public ObjectPrx add(Ice.Object servant, Identity id)
        {
            lock (_servants)
                _servants[id] = servant;
            return _endpoint == null ? null : new ObjectPrxHelperBase(new Reference(_communicator, id, _endpoint));
        }

        internal Ice.Object find(Identity id)
        {
            lock (_servants)
            {
                Ice.Object servant;
                return !_deactivated && _servants.TryGetValue(id, out servant) ? servant : null;
            }
        }

        public void activate()
        {
            if (_listener == null)
                return;
            Thread t = new Thread(accept);
            t.IsBackground = true;
            t.Name = "Ice.ObjectAdapter " + _name;
            t.Start();
        }

        private void accept()
        {
            while (true)
            {
                Socket s;
                try
                {
                    s = _listener.AcceptSocket();
                }
                catch (System.Exception)
                {
                    return;
                }
                TcpConnection c = new TcpConnection(_communicator, s, this, closed => { lock (_incoming) _incoming.Remove(closed); });
                lock (_incoming)
                {
                    if (_deactivated)
                    {
                        s.Close();
                        continue;
                    }
                    _incoming.Add(c);
                }
                c.start();
            }
        }

        public void deactivate()
        {
            List<TcpConnection> incoming;
            lock (_incoming)
            {
                if (_deactivated)
                    return;
                _deactivated = true;
                incoming = new List<TcpConnection>(_incoming);
            }
            if (_listener != null)
                _listener.Stop();
            foreach (TcpConnection c in incoming)
                c.close(true);
        }

        public void destroy()
        {
            deactivate();
            _communicator.removeAdapter(this);
        }
    }
}
