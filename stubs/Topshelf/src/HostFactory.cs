// Stand-in for Topshelf (service hosting library, not served by the package registry):
// HostFactory.Run and the configurator members the service host calls. With no verb (or "run")
// the service runs in this console; there is no service manager here, so "install", "uninstall",
// "start" and "stop" only say so.
using System;

namespace Topshelf
{
    /// <summary>Settings of the hosted service, filled by the configure callback.</summary>
    public sealed class HostConfigurator
    {
        internal Func<ServiceControl> ServiceFactory;
        internal string DisplayName;
        internal string ServiceName;
        internal bool CanPauseAndContinue;

        internal HostConfigurator()
        {
        }

        public void Service<T>() where T : class, ServiceControl, new()
        {
            ServiceFactory = () => new T();
        }

        /// <summary>The description goes to a service manager; there is none here.</summary>
        public void SetDescription(string description)
        {
        }

        public void SetDisplayName(string displayName)
        {
            DisplayName = displayName;
        }

        public void SetServiceName(string serviceName)
        {
            ServiceName = serviceName;
        }

        /// <summary>Start-up mode of an installed service; there is no service manager here.</summary>
        public void StartAutomaticallyDelayed()
        {
        }

        public void EnablePauseAndContinue()
        {
            CanPauseAndContinue = true;
        }
    }

    public static class HostFactory
    {
        /// <summary>
        /// Configures the service, then acts on the first command-line argument. The exit code is
        /// also set as the process exit code.
        /// </summary>
        public static TopshelfExitCode Run(Action<HostConfigurator> configureCallback)
        {
            TopshelfExitCode exitCode;
            try
            {
                HostConfigurator configurator = new HostConfigurator();
                configureCallback(configurator);
                if (configurator.ServiceFactory == null)
                {
                    throw new InvalidOperationException("No service was configured.");
                }

                string[] args = Environment.GetCommandLineArgs();
                string verb = args.Length > 1 ? args[1].ToLowerInvariant() : "run";
                switch (verb)
                {
                    case "run":
                        exitCode = new ConsoleRunHost(configurator).Run(Console.In);
                        break;
                    case "install":
                    case "uninstall":
                    case "start":
                    case "stop":
                        Console.Error.WriteLine("{0}: no service manager is available on this machine; the service \"{1}\" ({2}) was not changed. Run the program without arguments to run the service in this console.",
                            verb, configurator.ServiceName, configurator.DisplayName ?? configurator.ServiceName);
                        exitCode = TopshelfExitCode.NotRunningOnWindows;
                        break;
                    default:
                        Console.Error.WriteLine("Unknown command: {0}. Commands: run (default), install, uninstall, start, stop.", args[1]);
                        exitCode = TopshelfExitCode.AbnormalExit;
                        break;
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("The service host failed: " + ex);
                exitCode = TopshelfExitCode.AbnormalExit;
            }

            Environment.ExitCode = (int)exitCode;
            return exitCode;
        }
    }
}
