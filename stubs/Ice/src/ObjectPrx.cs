// Stand-in for the ZeroC Ice 3.5 runtime: Ice.ObjectPrx, a proxy to an object either at an endpoint
// ("name:tcp -h host -p port") or on a fixed connection (Connection.createProxy).
using Ice;

namespace Ice
{
    public interface ObjectPrx
    {
        Connection ice_getConnection();
    }

    public class ObjectPrxHelperBase : ObjectPrx
    {
        private IceInternal.Reference _reference;

        public ObjectPrxHelperBase()
        {
        }

        internal ObjectPrxHelperBase(IceInternal.Reference reference)
        {
            _reference = reference;
        }

        public Connection ice_getConnection()
        {
            return _reference.getConnection();
        }

        public void copyFrom__(ObjectPrx from)
        {
            _reference = ((ObjectPrxHelperBase)from)._reference;
        }

        // Sends the operation with its marshalled parameters and returns the stream of results.
        protected IceInternal.BasicStream invoke__(string operation, IceInternal.BasicStream os__)
        {
            return _reference.getConnection().invoke(_reference.identity, operation, os__);
        }
    }
}

namespace IceInternal
{
    internal sealed class Reference
    {
        internal readonly CommunicatorI communicator;
        internal readonly Identity identity;
        private readonly TcpConnection _fixed;
        private readonly Endpoint _endpoint;

        internal Reference(CommunicatorI communicator, Identity identity, TcpConnection fixedConnection)
        {
            this.communicator = communicator;
            this.identity = identity;
            _fixed = fixedConnection;
        }

        internal Reference(CommunicatorI communicator, Identity identity, Endpoint endpoint)
        {
            this.communicator = communicator;
            this.identity = identity;
            _endpoint = endpoint;
        }

        internal TcpConnection getConnection()
        {
            if (_fixed != null)
                return _fixed;
            return communicator.getConnection(_endpoint);
        }
    }
}
