// Stand-in for the ZeroC Ice 3.5 runtime: the exceptions its stream and connections raise.
namespace Ice
{
    public abstract class Exception : System.Exception
    {
        protected Exception() { }
        protected Exception(string message) : base(message) { }
        public abstract string ice_name();
        public override string Message
        {
            get { return string.IsNullOrEmpty(base.Message) || base.Message.StartsWith("Exception of type") ? ice_name() : ice_name() + ": " + base.Message; }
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
