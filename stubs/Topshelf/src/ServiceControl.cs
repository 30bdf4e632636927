// Stand-in for Topshelf (service hosting library, not served by the package registry):
// the service control interfaces a hosted service implements.
using System;

namespace Topshelf
{
    /// <summary>What the host offers a running service.</summary>
    public interface HostControl
    {
        /// <summary>Asks the host to stop the service and end.</summary>
        void Stop();
    }

    /// <summary>A service the host starts and stops.</summary>
    public interface ServiceControl
    {
        bool Start(HostControl hostControl);
        bool Stop(HostControl hostControl);
    }

    /// <summary>A service that can also be paused and continued.</summary>
    public interface ServiceSuspend
    {
        bool Pause(HostControl hostControl);
        bool Continue(HostControl hostControl);
    }

    public enum TopshelfExitCode
    {
        Ok = 0,
        AbnormalExit = 1,
        NotRunningOnWindows = 11,
    }
}
