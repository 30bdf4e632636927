/*
 * Sends one text message per call as a UDP datagram. The target address is looked up by addrKey in
 * the network settings file each time Send runs, falling back to 127.0.0.1. The text is encoded
 * with the same UTF-8 or code page 936 choice that ApSycServer uses.
 */
using System;
using System.Net.Sockets;
using System.Text;
using Utility;

namespace ApServer4Udp
{
    /// <summary>
    /// 向界面程序发 UDP 消息。地址取网络设置文件中 addrKey 项（没有则为本机 127.0.0.1）。
    /// </summary>
    public class ApSycClient
    {
        private readonly string addrKey;
        private readonly int port;
        private readonly Encoding encoding;
        private readonly int localPort;

        /// <summary>
        /// bUtf8：消息按 UTF-8 编码，否则按 GB2312；localPort 为 0 时由系统分配本地端口
        /// </summary>
        public ApSycClient(string addrKey, int port, bool bUtf8, int localPort)
        {
            this.addrKey = addrKey;
            this.port = port;
            this.encoding = ApSycServer.GetEncoding(bUtf8);
            this.localPort = localPort;
        }

        /// <summary>
        /// This value is read on every send, so a changed settings entry takes effect without
        /// building a new client.
        /// </summary>
        private string Address
        {
            get
            {
                string ip = OpNetConfigFile.ReadValue(addrKey);
                return string.IsNullOrEmpty(ip) ? "127.0.0.1" : ip;
            }
        }

        public bool Send(string msg)
        {
            try
            {
                // A socket is bound and closed for each message. If a nonzero localPort is already
                // in use, the constructor throws, and Send logs the error and returns false.
                using (UdpClient client = new UdpClient(localPort))
                {
                    byte[] data = encoding.GetBytes(msg ?? "");
                    // True means the whole datagram was handed to the socket, not that anyone
                    // received it, because UDP gives no delivery confirmation.
                    return client.Send(data, data.Length, Address, port) == data.Length;
                }
            }
            catch (Exception ex)
            {
                Log.Error("ApSycClient", addrKey + ":" + port + " " + ex.Message);
                return false;
            }
        }
    }
}
