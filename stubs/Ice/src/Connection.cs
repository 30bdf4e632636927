// Stand-in for the ZeroC Ice 3.5 runtime: Ice.Connection, one TCP connection that carries requests
// both ways (a client that sets an adapter on it is called back over it). Each frame is an int
// length and a BasicStream body: a request (0, id, identity, operation, parameters) or a reply
// (1, id, status, results or error text).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Ice;

namespace Ice
{
    public interface Connection
    {
        ObjectPrx createProxy(Identity id);
        void setAdapter(ObjectAdapter adapter);
        void close(bool force);
    }
}

namespace IceInternal
{
    internal sealed class TcpConnection : Connection
    {
        private const byte requestMsg = 0;
        private const byte replyMsg = 1;
        private const byte replyOK = 0;
        private const byte replyObjectNotExist = 1;
        private const byte replyOperationNotExist = 2;
        private const byte replyUnknown = 3;

        private sealed class Outgoing
        {
            public bool done;
            public BasicStream result;
            public Ice.Exception ex;
        }

        private readonly CommunicatorI _communicator;
        private readonly Socket _socket;
        private readonly NetworkStream _stream;
        private readonly object _writeLock = new object();
        private readonly Dictionary<int, Outgoing> _pending = new Dictionary<int, Outgoing>();
        private readonly Action<TcpConnection> _closed;
        private ObjectAdapterI _adapter;
        private int _nextId;
        private bool _isClosed;

        internal TcpConnection(CommunicatorI communicator, Socket socket, ObjectAdapterI adapter, Action<TcpConnection> closed)
        {
            _communicator = communicator;
            _socket = socket;
            _socket.NoDelay = true;
            _stream = new NetworkStream(socket, true);
            _adapter = adapter;
            _closed = closed;
        }

        internal void start()
        {
            Thread t = new Thread(run);
            t.IsBackground = true;
            t.Name = "Ice.Connection " + _socket.RemoteEndPoint;
            t.Start();
        }

        internal bool isClosed()
        {
            lock (_pending)
                return _isClosed;
        }

        public ObjectPrx createProxy(Identity id)
        {
            return new ObjectPrxHelperBase(new Reference(_communicator, id, this));
        }

        public void setAdapter(ObjectAdapter adapter)
        {
            _adapter = (ObjectAdapterI)adapter;
        }

        public void close(bool force)
        {
            // The force flag is ignored: the socket closes at once and pending calls fail with
            // ConnectionLostException, whereas Ice with force false waits for outstanding requests
            // and with force true raises ForcedCloseConnectionException.
            closeWith(new ConnectionLostException("closed"));
        }

        internal BasicStream invoke(Identity id, string operation, BasicStream args)
        {
            Outgoing og = new Outgoing();
            int requestId;
            lock (_pending)
            {
                if (_isClosed)
                    throw new ConnectionLostException("closed");
                requestId = ++_nextId;
                _pending[requestId] = og;
            }
            BasicStream frame = new BasicStream();
            frame.writeByte(requestMsg);
            frame.writeInt(requestId);
            id.write__(frame);
            frame.writeString(operation);
            frame.writeByteSeq(args.ToArray());
            send(frame);
            lock (og)
            {
                while (!og.done)
                    Monitor.Wait(og);
            }
            if (og.ex != null)
                throw og.ex;
            return og.result;
        }

        private void send(BasicStream frame)
        {
            byte[] data = frame.ToArray();
            byte[] len = BitConverter.GetBytes(data.Length);
            try
            {
                lock (_writeLock)
                {
                    // The framing is this stub's own: a four-byte length in the machine's byte
                    // order, then the body, with no Ice protocol header or validation message, so
                    // it only talks to peers running this stub.
                    _stream.Write(len, 0, 4);
                    _stream.Write(data, 0, data.Length);
                }
            }
            catch (System.Exception e) when (e is IOException || e is ObjectDisposedException || e is SocketException)
            {
                closeWith(new ConnectionLostException(e.Message));
            }
        }

        private bool readFully(byte[] buf)
        {
            int got = 0;
            while (got < buf.Length)
            {
                int n = _stream.Read(buf, got, buf.Length - got);
                if (n <= 0)
                    return false;
                got += n;
            }
            return true;
        }

        private void run()
        {
            try
            {
                byte[] len = new byte[4];
                while (readFully(len))
                {
                    byte[] body = new byte[BitConverter.ToInt32(len, 0)];
                    if (!readFully(body))
                        break;
                    BasicStream msg = new BasicStream(body);
                    byte kind = msg.readByte();
                    int requestId = msg.readInt();
                    if (kind == requestMsg)
                    {
                        Identity id = new Identity();
                        id.read__(msg);
                        string operation = msg.readString();
                        BasicStream args = new BasicStream(msg.readByteSeq());
                        // Each request runs on a .NET thread-pool thread, so requests on one
                        // connection may dispatch concurrently and out of order, unlike Ice, whose
                        // default server thread pool has a single thread.
                        ThreadPool.QueueUserWorkItem(_ => dispatch(requestId, id, operation, args));
                    }
                    else
                    {
                        reply(requestId, msg);
                    }
                }
                closeWith(new ConnectionLostException("peer closed the connection"));
            }
            catch (System.Exception e)
            {
                closeWith(new ConnectionLostException(e.Message));
            }
        }

        private void reply(int requestId, BasicStream msg)
        {
            Outgoing og;
            lock (_pending)
            {
                if (!_pending.TryGetValue(requestId, out og))
                    return;
                _pending.Remove(requestId);
            }
            byte status = msg.readByte();
            if (status == replyOK)
                og.result = new BasicStream(msg.readByteSeq());
            else if (status == replyObjectNotExist)
                og.ex = new ObjectNotExistException();
            else if (status == replyOperationNotExist)
                og.ex = new OperationNotExistException();
            else
                og.ex = new UnknownException(msg.readString());
            complete(og);
        }

        private static void complete(Outgoing og)
        {
            lock (og)
            {
                og.done = true;
                Monitor.PulseAll(og);
            }
        }

        private void dispatch(int requestId, Identity id, string operation, BasicStream args)
        {
            BasicStream frame = new BasicStream();
            frame.writeByte(replyMsg);
            frame.writeInt(requestId);
            ObjectAdapterI adapter = _adapter;
            Ice.Object servant = adapter == null ? null : adapter.find(id);
            if (servant == null)
            {
                frame.writeByte(replyObjectNotExist);
            }
            else
            {
                try
                {
                    Incoming inS = new Incoming(args);
                    Current current = new Current();
                    current.adapter = adapter;
                    current.con = this;
                    current.id = id;
                    current.operation = operation;
                    current.requestId = requestId;
                    servant.dispatch__(inS, current);
                    frame.writeByte(replyOK);
                    frame.writeByteSeq(inS.ostr().ToArray());
                }
                catch (OperationNotExistException)
                {
                    frame.writeByte(replyOperationNotExist);
                }
                catch (System.Exception e)
                {
                    // Every other exception, user exceptions included, goes back as
                    // UnknownException text; Ice would marshal user exceptions and send local ones
                    // as UnknownLocalException.
                    frame.writeByte(replyUnknown);
                    frame.writeString(e.ToString());
                }
            }
            send(frame);
        }

        private void closeWith(Ice.Exception ex)
        {
            List<Outgoing> failed;
            lock (_pending)
            {
                if (_isClosed)
                    return;
                _isClosed = true;
                failed = new List<Outgoing>(_pending.Values);
                _pending.Clear();
            }
            try
            {
                _socket.Shutdown(SocketShutdown.Both);
            }
            catch (System.Exception)
            {
            }
            _stream.Close();
            foreach (Outgoing og in failed)
            {
                og.ex = ex;
                complete(og);
            }
            if (_closed != null)
                _closed(this);
        }
    }
}
