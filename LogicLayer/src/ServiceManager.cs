/*
 * Starts or stops helper services by running .cmd scripts from the application's base directory
 * through Utility.CommonMethod.StartProcess, with the same fixed arguments in each method. Every
 * method returns true once StartProcess returns, so the result does not show whether the script
 * worked. No exception from StartProcess is caught here.
 */
using System;

namespace LogicLayer
{
    public class ServiceManager
    {
        public bool RestartShopAgent()
        {
            // The path is built by plain concatenation, so the script must sit directly in
            // BaseDirectory.
            Utility.CommonMethod.StartProcess(AppDomain.CurrentDomain.BaseDirectory + "ts_reStartService.cmd", null, true, false, false);
            return true;
        }

        public bool RestartManagerService()
        {
            Utility.CommonMethod.StartProcess(AppDomain.CurrentDomain.BaseDirectory + "manageservereload.cmd", null, true, false, false);
            return true;
        }
        public bool RestartFileTransfer()
        {
            Utility.CommonMethod.StartProcess(AppDomain.CurrentDomain.BaseDirectory + "filetransferreload.cmd", null, true, false, false);
            return true;
        }

        public bool StopManagerService()
        {
            Utility.CommonMethod.StartProcess(AppDomain.CurrentDomain.BaseDirectory + "ts_stopManagerSvr.cmd", null, true, false, false);
            return true;
        }

        public bool StopShopService()
        {
            Utility.CommonMethod.StartProcess(AppDomain.CurrentDomain.BaseDirectory + "ts_stopService.cmd", null, true, false, false);
            return true;
        }

        public bool StartOrayDDNS()
        {
            Utility.CommonMethod.StartProcess(AppDomain.CurrentDomain.BaseDirectory + "oraydds_run.cmd", null, true, false, false);
            return true;
        }

        public bool StopOrayDDNS()
        {
            Utility.CommonMethod.StartProcess(AppDomain.CurrentDomain.BaseDirectory + "orayddsstop.cmd", null, true, false, false);
            return true;
        }
    }
}
