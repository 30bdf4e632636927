/*
 * Checks that ServiceRunner's Start, Pause, Continue and Stop each return true and move the
 * default Quartz scheduler through started, paused triggers, resumed triggers and shutdown. The
 * test reaches that scheduler through StdSchedulerFactory.GetDefaultScheduler.
 */
using System;
using System.Threading.Tasks;
using Quartz;
using Quartz.Impl;
using QuartzSchedulerServer;
using Xunit;

namespace Backend.Tests
{
    public class QuartzServiceHostTests
    {
        /// <summary>
        /// A job that does nothing, needed only so a trigger can be scheduled.
        /// </summary>
        class IdleJob : IJob
        {
            public Task Execute(IJobExecutionContext context)
            {
                return Task.CompletedTask;
            }
        }

        [Fact]
        public async Task ServiceRunnerStartsPausesContinuesAndStopsTheScheduler()
        {
            ServiceRunner runner = new ServiceRunner();
            IScheduler scheduler = await StdSchedulerFactory.GetDefaultScheduler();
            // The trigger first fires a day from now, so the job never runs during the test and
            // the trigger state reflects only pause and resume.
            ITrigger trigger = TriggerBuilder.Create().WithIdentity("t", "g").StartAt(DateTimeOffset.UtcNow.AddDays(1)).Build();
            await scheduler.ScheduleJob(JobBuilder.Create<IdleJob>().WithIdentity("j", "g").Build(), trigger);

            // The calls must come in this order, since each check reads the state the previous
            // call left.
            Assert.True(runner.Start(null));
            Assert.True(scheduler.IsStarted);
            Assert.False(scheduler.InStandbyMode);

            Assert.True(runner.Pause(null));
            Assert.Equal(TriggerState.Paused, await scheduler.GetTriggerState(trigger.Key));

            Assert.True(runner.Continue(null));
            Assert.Equal(TriggerState.Normal, await scheduler.GetTriggerState(trigger.Key));

            Assert.True(runner.Stop(null));
            Assert.True(scheduler.IsShutdown);
        }
    }
}
