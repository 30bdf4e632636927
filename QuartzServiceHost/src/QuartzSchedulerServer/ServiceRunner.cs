using Quartz;
using Quartz.Impl;
using Topshelf;

namespace QuartzSchedulerServer
{
    /// <summary>
    /// The hosted service: runs the Quartz scheduler that StdSchedulerFactory builds from the
    /// program's settings (quartz.config or the quartz section of the .config file, Quartz's
    /// defaults otherwise). Pause and continue pause and resume all triggers.
    /// </summary>
    public class ServiceRunner : ServiceControl, ServiceSuspend
    {
        private readonly IScheduler scheduler;

        public ServiceRunner()
        {
            scheduler = StdSchedulerFactory.GetDefaultScheduler().GetAwaiter().GetResult();
        }

        //启动
        public bool Start(HostControl hostControl)
        {
            scheduler.Start().GetAwaiter().GetResult();
            return true;
        }

        //停止
        public bool Stop(HostControl hostControl)
        {
            scheduler.Shutdown(false).GetAwaiter().GetResult();
            return true;
        }

        //暂停
        public bool Pause(HostControl hostControl)
        {
            scheduler.PauseAll().GetAwaiter().GetResult();
            return true;
        }

        //继续
        public bool Continue(HostControl hostControl)
        {
            scheduler.ResumeAll().GetAwaiter().GetResult();
            return true;
        }
    }
}
