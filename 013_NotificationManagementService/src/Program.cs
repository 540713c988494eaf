using System;
using System.Runtime.CompilerServices;
using System.ServiceProcess;

[assembly: InternalsVisibleTo("LorriTo.Tests")]

namespace NotificationManagementService
{
    static class Program
    {
        /// <summary>
        /// Runs as a service under the service host, and as a console program when a user starts it.
        /// </summary>
        static void Main(string[] args)
        {
            // Mono always reports Environment.UserInteractive as false; there, any start other than
            // by mono-service is a console start.
            bool interactive = Type.GetType("Mono.Runtime") == null ? Environment.UserInteractive
                : !Environment.GetCommandLineArgs()[0].EndsWith("mono-service.exe", StringComparison.OrdinalIgnoreCase);

            NotificationService service = new NotificationService();
            if (!interactive)
            {
                ServiceBase.Run(new ServiceBase[] { service });
                return;
            }

            Interactions.UserInteractive = true;
            service.Start(args);
            Interactions.WriteScreen("Press Enter to stop the service.", ConsoleColor.Yellow);
            Interactions.GetInput();
            service.Shutdown();
        }
    }
}
