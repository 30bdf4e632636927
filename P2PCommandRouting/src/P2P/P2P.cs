// The P2P interfaces of the command router: ServerP2P (Login, SendCmd), served by the router, and
// ClientP2P (DoCmd), served by each client and called back over the connection it logged in on.
namespace P2P
{
    [System.CodeDom.Compiler.GeneratedCode("slice2cs", "3.5.0")]
    public interface ServerP2PPrx : Ice.ObjectPrx
    {
        bool Login(Ice.Identity ident);
        bool SendCmd(string CMD, string destaddr, string state, out string message);
    }

    [System.CodeDom.Compiler.GeneratedCode("slice2cs", "3.5.0")]
    public interface ClientP2PPrx : Ice.ObjectPrx
    {
        bool DoCmd(string CMD, string addr, string state, out string message);
    }

    [System.CodeDom.Compiler.GeneratedCode("slice2cs", "3.5.0")]
    public abstract class ServerP2PDisp_ : Ice.ObjectImpl
    {
        public abstract bool Login(Ice.Identity ident, Ice.Current current__);

        public abstract bool SendCmd(string CMD, string destaddr, string state, out string message, Ice.Current current__);

        public override Ice.DispatchStatus dispatch__(IceInternal.Incoming inS__, Ice.Current current__)
        {
            IceInternal.BasicStream is__ = inS__.istr();
            IceInternal.BasicStream os__ = inS__.ostr();
            switch (current__.operation)
            {
                case "Login":
                {
                    Ice.Identity ident = new Ice.Identity();
                    ident.read__(is__);
                    os__.writeBool(Login(ident, current__));
                    return Ice.DispatchStatus.DispatchOK;
                }
                case "SendCmd":
                {
                    string CMD = is__.readString();
                    string destaddr = is__.readString();
                    string state = is__.readString();
                    string message;
                    bool ret__ = SendCmd(CMD, destaddr, state, out message, current__);
                    os__.writeString(message);
                    os__.writeBool(ret__);
                    return Ice.DispatchStatus.DispatchOK;
                }
            }
            throw new Ice.OperationNotExistException();
        }
    }

    [System.CodeDom.Compiler.GeneratedCode("slice2cs", "3.5.0")]
    public abstract class ClientP2PDisp_ : Ice.ObjectImpl
    {
        public abstract bool DoCmd(string CMD, string addr, string state, out string message, Ice.Current current__);

        public override Ice.DispatchStatus dispatch__(IceInternal.Incoming inS__, Ice.Current current__)
        {
            IceInternal.BasicStream is__ = inS__.istr();
            IceInternal.BasicStream os__ = inS__.ostr();
            if (current__.operation == "DoCmd")
            {
                string CMD = is__.readString();
                string addr = is__.readString();
                string state = is__.readString();
                string message;
                bool ret__ = DoCmd(CMD, addr, state, out message, current__);
                os__.writeString(message);
                os__.writeBool(ret__);
                return Ice.DispatchStatus.DispatchOK;
            }
            throw new Ice.OperationNotExistException();
        }
    }

    [System.CodeDom.Compiler.GeneratedCode("slice2cs", "3.5.0")]
    public sealed class ServerP2PPrxHelper : Ice.ObjectPrxHelperBase, ServerP2PPrx
    {
        public bool Login(Ice.Identity ident)
        {
            IceInternal.BasicStream os__ = new IceInternal.BasicStream();
            ident.write__(os__);
            return invoke__("Login", os__).readBool();
        }

        public bool SendCmd(string CMD, string destaddr, string state, out string message)
        {
            IceInternal.BasicStream os__ = new IceInternal.BasicStream();
            os__.writeString(CMD);
            os__.writeString(destaddr);
            os__.writeString(state);
            IceInternal.BasicStream is__ = invoke__("SendCmd", os__);
            message = is__.readString();
            return is__.readBool();
        }

        public static ServerP2PPrx uncheckedCast(Ice.ObjectPrx b)
        {
            if (b == null)
                return null;
            ServerP2PPrx r = b as ServerP2PPrx;
            if (r == null)
            {
                ServerP2PPrxHelper h = new ServerP2PPrxHelper();
                h.copyFrom__(b);
                r = h;
            }
            return r;
        }
    }

    [System.CodeDom.Compiler.GeneratedCode("slice2cs", "3.5.0")]
    public sealed class ClientP2PPrxHelper : Ice.ObjectPrxHelperBase, ClientP2PPrx
    {
        public bool DoCmd(string CMD, string addr, string state, out string message)
        {
            IceInternal.BasicStream os__ = new IceInternal.BasicStream();
            os__.writeString(CMD);
            os__.writeString(addr);
            os__.writeString(state);
            IceInternal.BasicStream is__ = invoke__("DoCmd", os__);
            message = is__.readString();
            return is__.readBool();
        }

        public static ClientP2PPrx uncheckedCast(Ice.ObjectPrx b)
        {
            if (b == null)
                return null;
            ClientP2PPrx r = b as ClientP2PPrx;
            if (r == null)
            {
                ClientP2PPrxHelper h = new ClientP2PPrxHelper();
                h.copyFrom__(b);
                r = h;
            }
            return r;
        }
    }
}
