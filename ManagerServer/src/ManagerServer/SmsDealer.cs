/*
 * Sends queued text messages from a background loop. Run binds a loopback UDP socket whose receive
 * timeout equals the 30-second interval, then alternates SendAll with a blocking Receive. Any
 * incoming datagram starts the next pass early, and a timeout gives the periodic pass. If the
 * socket cannot be bound, the loop falls back to plain sleeping. SendAll reads pending rows
 * through SmsHistoryInfo, submits each through JianZhouSmsClientbyHttpPost and writes back the
 * status and the platform's return value.
 */
using System;
using System.Data;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using LogicLayer;
using SMSClient;
using Utility;

namespace ManagerServer
{
    /// <summary>
    /// 短信发送线程：取出短信历史中待发送（status = 0）的短信，经短信平台发出，并记下结果：
    /// 平台接受为已发送（1），平台拒绝为发送失败（2，failmessage 记平台返回值）；serverid 记平台返回值。
    /// 平台连不上时短信留待下次再发。CommonTool.NotifySendSms 发到本机 UDP 8087 的通知立即唤醒它，否则每 30 秒查一次。
    /// </summary>
    public class SmsDealer
    {
        public const int 已发送 = 1;
        public const int 发送失败 = 2;
        private const int NotifyPort = 8087;
        private const int Interval = 30000;

        private Thread thread;
        private UdpClient notify;

        public void start()
        {
            thread = new Thread(Run);
            thread.IsBackground = true;
            thread.Start();
        }

        private void Run()
        {
            try
            {
                // Because the socket is bound to IPAddress.Loopback, only processes on this
                // machine can reach it. If the port is taken, the constructor throws and notify
                // stays null.
                notify = new UdpClient(new IPEndPoint(IPAddress.Loopback, NotifyPort));
                // Receive blocks for at most Interval milliseconds, so an idle loop still runs
                // SendAll every 30 seconds.
                notify.Client.ReceiveTimeout = Interval;
            }
            catch (Exception ex)
            {
                Log.Error("SmsDealer", ex.Message);
                notify = null;
            }
            while (true)
            {
                try
                {
                    // Errors from SendAll are logged and never end the thread.
                    SendAll();
                }
                catch (Exception ex)
                {
                    Log.Error("SmsDealer", ex.Message);
                }
                if (notify == null)
                {
                    Thread.Sleep(Interval);
                    continue;
                }
                try
                {
                    IPEndPoint from = null;
                    // The datagram's content is ignored; its arrival only ends the wait.
                    notify.Receive(ref from);
                }
                catch (SocketException)
                {
                    // 超时：到了定时查询的时候
                }
            }
        }

        /// <summary>
        /// 发送全部待发送的短信，返回平台接受的条数
        /// </summary>
        public int SendAll()
        {
            SmsHistoryInfo history = new SmsHistoryInfo();
            DataTable dt = history.GetNeedSendSmsInfo(true);
            int sent = 0;
            if (dt == null)
            {
                return sent;
            }
            foreach (DataRow row in dt.Rows)
            {
                int ret;
                try
                {
                    ret = JianZhouSmsClientbyHttpPost.sendTimelyMessage(row["telephone"].ToString(), row["message"].ToString(), "");
                }
                catch (Exception ex)
                {
                    Log.Error("SmsDealer", ex.Message);
                    // The loop breaks instead of continuing, so one failed call ends the pass.
                    // This row and the rows after it stay unchanged for the next pass.
                    break;
                }
                long smsid = Convert.ToInt64(row["smsid"]);
                // For example, a return of 1234 marks the row 已发送 and records 1234. A return of 0
                // or -5 marks it 发送失败, with the code in the message.
                if (ret > 0)
                {
                    history.SetSmsSendStatus(smsid, 已发送, ret, "");
                    sent++;
                }
                else
                {
                    history.SetSmsSendStatus(smsid, 发送失败, ret, "短信平台拒绝发送，返回 " + ret);
                }
            }
            return sent;
        }
    }
}
