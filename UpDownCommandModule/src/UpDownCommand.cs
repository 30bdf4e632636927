namespace UpDownCommandModule
{
    // One queued command as the command queue (sendcmdtobasehall) keeps it: class, parameter
    // text and the id it carries between the sites.
    [System.CodeDom.Compiler.GeneratedCode("slice2cs", "3.5.0")]
    public partial class COMMANDINFO
    {
        public string cmdclass;
        public string cmdparam;
        public long lastid;

        public COMMANDINFO()
        {
        }

        public void write__(IceInternal.BasicStream os__)
        {
            os__.writeString(cmdclass);
            os__.writeString(cmdparam);
            os__.writeLong(lastid);
        }

        public void read__(IceInternal.BasicStream is__)
        {
            cmdclass = is__.readString();
            cmdparam = is__.readString();
            lastid = is__.readLong();
        }
    }

    // The answer for one command: its id, its direction (cmd_direct) and its result text
    // (cmd_result).
    [System.CodeDom.Compiler.GeneratedCode("slice2cs", "3.5.0")]
    public partial class COMMANDACK
    {
        public long lastid;
        public int cmddirect;
        public string cmdresult;

        public COMMANDACK()
        {
        }

        public void write__(IceInternal.BasicStream os__)
        {
            os__.writeLong(lastid);
            os__.writeInt(cmddirect);
            os__.writeString(cmdresult);
        }

        public void read__(IceInternal.BasicStream is__)
        {
            lastid = is__.readLong();
            cmddirect = is__.readInt();
            cmdresult = is__.readString();
        }
    }
}
