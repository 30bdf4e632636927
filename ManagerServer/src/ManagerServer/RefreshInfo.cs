/*
 * Runs a background thread that wakes once a minute and calls form.RefreshDate. The loop ends once
 * the form is disposed.
 */
using System.Threading;

namespace ManagerServer
{
    /// <summary>
    /// 主窗口信息刷新线程：每分钟刷新状态栏日期
    /// </summary>
    public class RefreshInfo
    {
        private const int Interval = 60 * 1000;

        private readonly MainForm form;
        private Thread thread;

        public RefreshInfo(MainForm form)
        {
            this.form = form;
        }

        public void start()
        {
            thread = new Thread(Run);
            // Without IsBackground this loop could keep the process alive, because it only checks
            // for disposal once a minute.
            thread.IsBackground = true;
            thread.Start();
        }

        private void Run()
        {
            while (!form.IsDisposed)
            {
                Thread.Sleep(Interval);
                // The form may have closed during the sleep, or its handle may not exist yet. In
                // either case this round is skipped instead of calling into it.
                if (form.IsDisposed || !form.IsHandleCreated)
                {
                    continue;
                }
                // An InvalidOperationException from RefreshDate skips only this tick. The loop
                // keeps running.
                try
                {
                    form.RefreshDate();
                }
                catch (System.InvalidOperationException)
                {
                }
            }
        }
    }
}
