namespace UpDownCommandModule
{
    [System.CodeDom.Compiler.GeneratedCode("slice2cs", "3.5.0")]
    public sealed class COMMANDLISTHelper
    {
        public static void write(IceInternal.BasicStream os__, COMMANDINFO[] v__)
        {
            if (v__ == null)
            {
                os__.writeSize(0);
            }
            else
            {
                os__.writeSize(v__.Length);
                for (int ix__ = 0; ix__ < v__.Length; ++ix__)
                {
                    (v__[ix__] == null ? new COMMANDINFO() : v__[ix__]).write__(os__);
                }
            }
        }

        public static COMMANDINFO[] read(IceInternal.BasicStream is__)
        {
            COMMANDINFO[] v__;
            int szx__ = is__.readAndCheckSeqSize(10);
            v__ = new COMMANDINFO[szx__];
            for (int ix__ = 0; ix__ < szx__; ++ix__)
            {
                v__[ix__] = new COMMANDINFO();
                v__[ix__].read__(is__);
            }
            return v__;
        }
    }

    [System.CodeDom.Compiler.GeneratedCode("slice2cs", "3.5.0")]
    public sealed class COMMANDACKLISTHelper
    {
        public static void write(IceInternal.BasicStream os__, COMMANDACK[] v__)
        {
            if (v__ == null)
            {
                os__.writeSize(0);
            }
            else
            {
                os__.writeSize(v__.Length);
                for (int ix__ = 0; ix__ < v__.Length; ++ix__)
                {
                    (v__[ix__] == null ? new COMMANDACK() : v__[ix__]).write__(os__);
                }
            }
        }

        public static COMMANDACK[] read(IceInternal.BasicStream is__)
        {
            COMMANDACK[] v__;
            int szx__ = is__.readAndCheckSeqSize(13);
            v__ = new COMMANDACK[szx__];
            for (int ix__ = 0; ix__ < szx__; ++ix__)
            {
                v__[ix__] = new COMMANDACK();
                v__[ix__].read__(is__);
            }
            return v__;
        }
    }
}
