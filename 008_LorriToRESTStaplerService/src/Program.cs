using System.ServiceProcess;

namespace LorriTo.REST.Stapler.Service
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main()
        {
            ServiceBase[] servicesToRun;
            // Only one service is hosted in this process.
            servicesToRun = new ServiceBase[]{ 
                new StaplerService() 
            };
            ServiceBase.Run(servicesToRun);
        }
    }
}
