using System;
using System.Net;
using System.Net.Sockets;

namespace Utility
{
    public static class NetInfo
    {
        /// <summary>
        /// 主机名或 IP 解析为 IPv4 地址，解析不到返回空串
        /// </summary>
        public static string DnsParseIp(string host)
        {
            if (string.IsNullOrEmpty(host))
                return "";
            try
            {
                IPAddress ip;
                // A literal address is returned in its normalized form without a DNS lookup; IPv6
                // literals also pass here.
                if (IPAddress.TryParse(host, out ip))
                    return ip.ToString();
                // DNS results are scanned in the order returned, and the first IPv4 entry wins;
                // IPv6-only hosts yield "".
                foreach (IPAddress a in Dns.GetHostAddresses(host))
                {
                    if (a.AddressFamily == AddressFamily.InterNetwork)
                        return a.ToString();
                }
            }
            catch (Exception ex)
            {
                Log.Error("NetInfo", ex.Message);
            }
            return "";
        }

        /// <summary>
        /// 本机第一个非回环 IPv4 地址，没有则为 127.0.0.1
        /// </summary>
        public static string GetLocalIPV4()
        {
            try
            {
                foreach (IPAddress a in Dns.GetHostAddresses(Dns.GetHostName()))
                {
                    if (a.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(a))
                        return a.ToString();
                }
            }
            catch (Exception)
            {
            }
            return "127.0.0.1";
        }
    }
}
