using System;
using System.ServiceProcess;
using P2PCommandRouting;
using SystemDicts;
using UpCmdLogicLayer;
using Utility;

namespace UpCommandServer
{
    /// <summary>
    /// The command server: the P2P command router on the command-service port and the command
    /// queue, started by the service control manager (OnStart) or in console mode (Boot_test).
    /// </summary>
    public class MyService : ServiceBase
    {
        private const string regionname = "UpCommandServer";

        Ice.Communicator _communicator;
        TempCmdBackup _cmdBackup;

        public MyService()
        {
            ServiceName = regionname;
        }

        protected override void OnStart(string[] args)
        {
            Boot_test(args, true);
        }

        protected override void OnStop()
        {
            if (_communicator != null)
            {
                _communicator.destroy();
                _communicator = null;
            }
            _cmdBackup = null;
            Log.Info(regionname, "命令服务已停止");
        }

        // bService false (console mode) keeps the caller here until the service stops.
        public void Boot_test(string[] args, bool bService)
        {
            _cmdBackup = new TempCmdBackup();
            if (!_cmdBackup.ReDocmd())
                Log.Error(regionname, "指令队列不可用:" + _cmdBackup.OutParameter);

            Ice.Communicator communicator = Ice.Util.initialize(ref args);
            string endpoints = string.Format("tcp -h {0} -p {1}", Properties.Settings.Default.ServerIP, (int)Enum_ApServicePort.命令服务端口);
            Ice.ObjectAdapter adapter = communicator.createObjectAdapterWithEndpoints("CommandRouter", endpoints);
            adapter.add(new CommandRouter(communicator), communicator.stringToIdentity("CommandRouter"));
            adapter.activate();
            _communicator = communicator;
            Log.Info(regionname, "命令服务已启动:" + endpoints);

            if (!bService)
                communicator.waitForShutdown();
        }
    }
}
