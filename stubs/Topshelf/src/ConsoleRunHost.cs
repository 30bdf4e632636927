// Stand-in for Topshelf (service hosting library, not served by the package registry):
// runs the service in the console. It starts the service, then reads lines from the input:
// "pause" and "continue" (when pause and continue are enabled) go to the service; Control+C or
// the end of the input stops the service and ends the run.
using System;
using System.IO;
using System.Threading;

namespace Topshelf
{
    internal sealed class ConsoleRunHost : HostControl
    {
        readonly HostConfigurator settings;
        readonly ManualResetEvent exit = new ManualResetEvent(false);
        readonly object gate = new object();
        bool paused;
        bool stopping;

        internal ConsoleRunHost(HostConfigurator settings)
        {
            this.settings = settings;
        }

        string Name
        {
            get { return settings.ServiceName ?? settings.DisplayName ?? "service"; }
        }

        public void Stop()
        {
            exit.Set();
        }

        internal TopshelfExitCode Run(TextReader input)
        {
            ServiceControl service = settings.ServiceFactory();
            Console.WriteLine("Starting the {0} service.", Name);
            if (!service.Start(this))
            {
                Console.Error.WriteLine("The {0} service did not start.", Name);
                return TopshelfExitCode.AbnormalExit;
            }

            Console.WriteLine(settings.CanPauseAndContinue
                ? "The {0} service is now running. Type \"pause\" or \"continue\"; press Control+C or end the input to stop."
                : "The {0} service is now running; press Control+C or end the input to stop.", Name);

            ConsoleCancelEventHandler onCancel = (sender, e) =>
            {
                e.Cancel = true;
                exit.Set();
            };
            Console.CancelKeyPress += onCancel;
            Thread reader = new Thread(() => ReadCommands(input, service));
            reader.IsBackground = true;
            reader.Start();

            exit.WaitOne();
            Console.CancelKeyPress -= onCancel;
            lock (gate)
            {
                stopping = true;
                Console.WriteLine("Stopping the {0} service.", Name);
                if (!service.Stop(this))
                {
                    Console.Error.WriteLine("The {0} service did not stop.", Name);
                    return TopshelfExitCode.AbnormalExit;
                }
            }
            Console.WriteLine("The {0} service has stopped.", Name);
            return TopshelfExitCode.Ok;
        }

        /// <summary>
        /// Reading pause and continue from the input, and stopping when the input ends, belong to
        /// this stub; Topshelf's console host takes no typed commands and stops on Control+C.
        /// </summary>
        void ReadCommands(TextReader input, ServiceControl service)
        {
            string line;
            while ((line = input.ReadLine()) != null)
            {
                string command = line.Trim().ToLowerInvariant();
                if (command.Length == 0)
                {
                    continue;
                }

                ServiceSuspend suspendable = service as ServiceSuspend;
                if ((command != "pause" && command != "continue") || !settings.CanPauseAndContinue || suspendable == null)
                {
                    Console.WriteLine(settings.CanPauseAndContinue && suspendable != null
                        ? "Unknown command \"{0}\": type \"pause\" or \"continue\"."
                        : "Unknown command \"{0}\": this service cannot be paused.", command);
                    continue;
                }

                lock (gate)
                {
                    if (stopping)
                    {
                        return;
                    }
                    if (paused == (command == "pause"))
                    {
                        Console.WriteLine("The {0} service is already {1}.", Name, paused ? "paused" : "running");
                    }
                    else if (command == "pause" ? suspendable.Pause(this) : suspendable.Continue(this))
                    {
                        paused = command == "pause";
                        Console.WriteLine("The {0} service is {1}.", Name, paused ? "paused" : "running");
                    }
                    else
                    {
                        Console.Error.WriteLine("The {0} service did not {1}.", Name, command);
                    }
                }
            }
            exit.Set();
        }
    }
}
