/*
 * Facade used by UI code for remote-style calls, which run in this process through
 * LocalRpcInvoker. Each call refreshes bInit from whether the logic layer was found and logs
 * failures. GetStringRPC and GetRPC reshape DoRPC and table results for callers.
 */
using System;
using System.Data;
using Utility;

namespace RemoteClassAgent
{
    /// <summary>
    /// 界面程序的远程调用代理。本机模式（网络设置中服务器地址为空）下调用在本进程中执行。
    /// </summary>
    public static class LocalRPCProxyer
    {
        /// <summary>
        /// Updated after each call, so it stays false until a call has found the logic layer.
        /// </summary>
        public static bool bInit;
        public static string strServerIP = "";
        public static string strFilePath = "";

        /// <summary>
        /// 网络设置中填了服务器地址即为网络客户端
        /// </summary>
        public static bool IsNetClient()
        {
            string address = "", port = "", filePort = "";
            if (!OpNetConfigFile.ReadNetAddress(ref address, ref port, ref filePort))
                return false;
            // True only when the file exists, has a ServerIP line and its value is non-empty.
            return !string.IsNullOrEmpty(address);
        }

        public static bool DoRPC(string name, string param, out string result, object extra)
        {
            bool ok = LocalRpcInvoker.Invoke(name, param, out result);
            bInit = LocalRpcInvoker.Loaded;
            if (!ok)
                WriteErrorLog(name + ": " + result);
            return ok;
        }

        public static DataTable GetRPC(string name, string param, out string msg, object extra = null)
        {
            DataTable dt = LocalRpcInvoker.InvokeTable(name, param, out msg);
            bInit = LocalRpcInvoker.Loaded;
            // A null table means either the call failed or its result could not be converted, and
            // msg says which.
            if (dt == null)
                WriteErrorLog(name + ": " + msg);
            return dt;
        }

        /// <summary>
        /// 成功时返回结果文本，失败时返回空串，msg 为错误信息
        /// </summary>
        public static string GetStringRPC(string name, string param, out string msg, object extra)
        {
            string result;
            // For example, a successful call returning "OK" gives "OK" with msg empty; a failure
            // gives "" with msg set to the error text.
            if (DoRPC(name, param, out result, extra))
            {
                msg = "";
                return result;
            }
            msg = result;
            return "";
        }

        public static void WriteLog(string msg)
        {
            Log.Info("RPC", msg);
        }

        public static void WriteErrorLog(string msg)
        {
            Log.Error("RPC", msg);
        }
    }
}
