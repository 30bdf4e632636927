// Stand-in for the ZeroC Ice 3.5 runtime: the exceptions its stream and connections raise.
namespace Ice
{
    public abstract class Exception : System.Exception
    {
        private readonly string _detail;
        protected Exception() { }
        protected Exception(string message) { _detail = message; }
        public abstract string ice_name();
        public override string Message
        {
            get { return _detail == null ? ice_name() : ice_name() + ": " + _detail; }
        }
    }

    public abstract class LocalException : Exception
    {
        protected LocalException() { }
        protected LocalException(string message) : base(message) { }
    }

    public class UnmarshalOutOfBoundsException : LocalException
    {
        public override string ice_name() { return "Ice::UnmarshalOutOfBoundsException"; }
    }
}

namespace Ice
{
    public class ConnectFailedException : LocalException
    {
        public ConnectFailedException(string message) : base(message) { }
        public override string ice_name() { return "Ice::ConnectFailedException"; }
    }

    public class ConnectionLostException : LocalException
    {
        public ConnectionLostException() { }
        public ConnectionLostException(string message) : base(message) { }
        public override string ice_name() { return "Ice::ConnectionLostException"; }
    }

    /// <summary>
    /// Unlike Ice, whose ObjectNotExistException carries the identity, facet and operation of the
    /// failed request, this stub's has no fields, so callers learn only the exception name.
    /// </summary>
    public class ObjectNotExistException : LocalException
    {
        public override string ice_name() { return "Ice::ObjectNotExistException"; }
    }

    public class OperationNotExistException : LocalException
    {
        public override string ice_name() { return "Ice::OperationNotExistException"; }
    }

    public class UnknownException : LocalException
    {
        public string unknown;
        public UnknownException(string unknown) : base(unknown) { this.unknown = unknown; }
        public override string ice_name() { return "Ice::UnknownException"; }
    }

    public class CommunicatorDestroyedException : LocalException
    {
        public override string ice_name() { return "Ice::CommunicatorDestroyedException"; }
    }

    public class EndpointParseException : LocalException
    {
        public EndpointParseException(string str) : base(str) { }
        public override string ice_name() { return "Ice::EndpointParseException"; }
    }
}
