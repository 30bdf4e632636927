/*
 * Sends the fixed text SetEvent as one UTF-8 UDP datagram to a host and port fixed at
 * construction. An empty host is replaced by 127.0.0.1.
 */
using System;
using System.Net.Sockets;
using System.Text;
using Utility;

namespace ApServer4Udp
{
    /// <summary>
    /// 通知事件：向 ip:port 发一个 UDP 通知（ip 为空时发往本机）
    /// </summary>
    public class NotifyEvent
    {
        public const string EventMessage = "SetEvent";

        private readonly string ip;
        private readonly int port;

        public NotifyEvent(string ip, int port)
        {
            this.ip = string.IsNullOrEmpty(ip) ? "127.0.0.1" : ip;
            this.port = port;
        }

        public void SetEvent()
        {
            // Unlike ApSycClient.Send, this method catches no errors, so a failure to resolve the
            // host or to send reaches the caller.
            using (UdpClient client = new UdpClient())
            {
                byte[] data = Encoding.UTF8.GetBytes(EventMessage);
                client.Send(data, data.Length, ip, port);
            }
        }
    }
}
