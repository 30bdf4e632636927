/*
 * Gives background code a static entry point to the business layer. InitServerProxy records
 * whether a server address is set and LocalRpcInvoker is loaded, and GetRPC forwards a named call
 * and its parameter string to LocalRpcInvoker.InvokeTable.
 */
using System;
using System.Data;
using Utility;

namespace RemoteClassAgent
{
    /// <summary>
    /// 后台（无界面）调用服务端的代理。服务端就是本机的业务逻辑层，调用在本进程中执行。
    /// </summary>
    public static class ServerRpcProxyerNoUI
    {
        public static bool bInit;
        public static string strServerIP = "";
        public static string strPort = "";

        /// <summary>
        /// 服务器地址已设置且业务逻辑层可用时初始化成功
        /// </summary>
        public static bool InitServerProxy()
        {
            bInit = !string.IsNullOrEmpty(strServerIP) && LocalRpcInvoker.Loaded;
            if (!bInit)
                Log.Error("RPC", "服务端代理初始化失败：" + strServerIP + ":" + strPort);
            return bInit;
        }

        public static DataTable GetRPC(string name, string param, out string msg, object extra = null)
        {
            // GetRPC does not look at bInit; a null table is logged with the returned message and
            // handed back, so callers must test for null.
            DataTable dt = LocalRpcInvoker.InvokeTable(name, param, out msg);
            if (dt == null)
                Log.Error("RPC", name + ": " + msg);
            return dt;
        }
    }
}
