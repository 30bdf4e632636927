/*
 * Polls store information on a background thread once a minute through LogicLayer.ShopInfo.Get,
 * logging its OutParameter whenever Get fails. Each call to start launches another polling loop.
 * NoReg only logs that this machine is unregistered.
 */
using System.Threading;
using Utility;

namespace ManagerServer
{
    /// <summary>
    /// 门店信息线程：定时读取门店信息
    /// </summary>
    public class ShopInfo
    {
        private const int Interval = 60 * 1000;

        private Thread thread;

        public void start()
        {
            thread = new Thread(Run);
            // As a background thread, the endless loop never keeps the process alive at exit.
            thread.IsBackground = true;
            thread.Start();
        }

        private void Run()
        {
            while (true)
            {
                // A new LogicLayer.ShopInfo is created on each pass, so nothing carries over
                // between attempts.
                LogicLayer.ShopInfo shop = new LogicLayer.ShopInfo();
                if (!shop.Get())
                {
                    Log.Error("门店信息", shop.OutParameter);
                }
                Thread.Sleep(Interval);
            }
        }

        /// <summary>
        /// 本机未注册
        /// </summary>
        public static void NoReg()
        {
            Log.Info("门店信息", "本机未注册");
        }
    }
}
