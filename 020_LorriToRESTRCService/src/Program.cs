using System.ServiceProcess;

namespace LorriTo.REST.RC.Service
{
    static class Program
    {
        /// <summary>
        /// Main entry point for the service.
        /// </summary>
        static void Main()
        {
            ServiceBase[] ServicesToRun;

            ServicesToRun = new ServiceBase[]
{
                      new RemoteCaptureService()
};

            // Blocks until the service stops; OnStart and OnStop are called by the service control
            // manager.
            ServiceBase.Run(ServicesToRun);
        }
    }
}
