// Stand-in for the ZeroC Ice 3.5 runtime: Ice.Identity (name and category of an object), Ice.Current
// (what a servant learns about the request it serves) and the servant side (Ice.Object).
using IceInternal;

namespace Ice
{
    public class Identity
    {
        public string name;
        public string category;

        public Identity()
        {
            name = "";
            category = "";
        }

        public Identity(string name, string category)
        {
            this.name = name;
            this.category = category;
        }

        public override bool Equals(object other)
        {
            Identity o = other as Identity;
            return o != null && name == o.name && category == o.category;
        }

        public override int GetHashCode()
        {
            return (name ?? "").GetHashCode() * 31 + (category ?? "").GetHashCode();
        }

        public void write__(BasicStream os__)
        {
            os__.writeString(name);
            os__.writeString(category);
        }

        public void read__(BasicStream is__)
        {
            name = is__.readString();
            category = is__.readString();
        }
    }

    public class Current
    {
        public ObjectAdapter adapter;
        public Connection con;
        public Identity id;
        public string operation;
        public int requestId;
    }

    public enum DispatchStatus
    {
        DispatchOK
    }

    public interface Object
    {
        DispatchStatus dispatch__(Incoming inS__, Current current__);
    }

    public abstract class ObjectImpl : Object
    {
        public abstract DispatchStatus dispatch__(Incoming inS__, Current current__);
    }
}

namespace IceInternal
{
    // The parameters of one request and the stream its results go to.
    public sealed class Incoming
    {
        private readonly BasicStream _is;
        private readonly BasicStream _os = new BasicStream();

        internal Incoming(BasicStream is__)
        {
            _is = is__;
        }

        public BasicStream istr()
        {
            return _is;
        }

        public BasicStream ostr()
        {
            return _os;
        }
    }
}
