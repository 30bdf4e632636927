/*
 * Listens for UDP text messages on a background thread and routes each one to a delegate the owner
 * assigns. start binds the socket and launches Receive, which loops reading datagrams and passes
 * each decoded text to Deal. Text starting with < goes to CommonDealer. Text starting with key= is
 * cut at the first & and its name either triggers MsgNotify(true) or is handed to
 * ReloadBaseDataDic; other text is only logged. The delegates are invoked on the receive thread,
 * not on the UI thread.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Utility;

namespace ApServer4Udp
{
    /// <summary>
    /// 界面程序的 UDP 消息服务：在后台线程中接收消息并交给委托处理。
    /// XML 消息交给 CommonDealer；"key=名称&amp;value=..." 形式的消息，名称为消息通知时调用 MsgNotify，
    /// 其他名称交给 ReloadBaseDataDic 刷新对应的基础资料。
    /// </summary>
    public class ApSycServer
    {
        /// <summary>
        /// These are public fields that may be assigned before or after start. A null delegate
        /// turns the matching kind of message into a no-op.
        /// </summary>
        public MsgNotifyDelegate MsgNotify;
        public ReloadBaseDataDicDelegate ReloadBaseDataDic;
        public CommonDealerDelegate CommonDealer;

        private readonly int port;
        private readonly Encoding encoding;
        private readonly string ip;
        private UdpClient server;
        private Thread thread;

        /// <summary>
        /// bUtf8：消息按 UTF-8 解码，否则按 GB2312；ip 为空时在本机所有地址上接收
        /// </summary>
        public ApSycServer(int port, bool bUtf8, string ip)
        {
            this.port = port;
            this.encoding = GetEncoding(bUtf8);
            this.ip = ip;
        }

        /// <summary>
        /// Code page 936 is the GBK page that covers GB2312 text. If the runtime cannot supply it,
        /// the exception is swallowed and UTF-8 is used without notice.
        /// </summary>
        internal static Encoding GetEncoding(bool bUtf8)
        {
            if (!bUtf8)
            {
                try
                {
                    return Encoding.GetEncoding(936);
                }
                catch (Exception)
                {
                }
            }
            return Encoding.UTF8;
        }

        public void start()
        {
            IPAddress address;
            // An ip that is empty or does not parse makes the server listen on every local address
            // rather than fail.
            if (string.IsNullOrEmpty(ip) || !IPAddress.TryParse(ip, out address))
                address = IPAddress.Any;
            // Binding throws if the port is taken. start does not catch this, so the caller sees
            // the exception and no thread is started.
            server = new UdpClient(new IPEndPoint(address, port));
            thread = new Thread(Receive);
            // As a background thread it does not keep the process alive when the application
            // exits.
            thread.IsBackground = true;
            thread.Start();
        }

        private void Receive()
        {
            while (true)
            {
                string msg;
                try
                {
                    IPEndPoint remote = new IPEndPoint(IPAddress.Any, 0);
                    // This call blocks until a datagram arrives. remote receives the sender's
                    // address, which is not used.
                    byte[] data = server.Receive(ref remote);
                    msg = encoding.GetString(data);
                }
                catch (Exception ex)
                {
                    Log.Error("ApSycServer", ex.Message);
                    // A receive or decode error ends the loop for good: the thread returns and no
                    // further messages are read.
                    return;
                }
                try
                {
                    Deal(msg);
                }
                catch (Exception ex)
                {
                    // A failing handler is only logged, so one bad message does not stop the loop.
                    Log.Error("ApSycServer", ex.Message);
                }
            }
        }

        private void Deal(string msg)
        {
            string text = msg.Trim();
            if (text.StartsWith("<"))
            {
                if (CommonDealer != null)
                    CommonDealer(text);
                return;
            }
            if (text.StartsWith("key="))
            {
                int end = text.IndexOf('&');
                // In key=商品&value=1 the & is at index 6, so Substring(4, 2) gives 商品. Without an
                // &, everything after key= is the name. The part after & is never read.
                string key = end < 0 ? text.Substring(4) : text.Substring(4, end - 4);
                if (key == SystemConfignamespace.SystemConfig.SendMsgType.消息通知)
                {
                    if (MsgNotify != null)
                        MsgNotify(true);
                }
                else if (ReloadBaseDataDic != null)
                {
                    ReloadBaseDataDic(key);
                }
                return;
            }
            // Messages that match neither form are dropped after a debug log entry.
            Log.Debug("ApSycServer", "未处理的消息：" + text);
        }
    }
}
