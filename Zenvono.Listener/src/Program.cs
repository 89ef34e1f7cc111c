using System.ServiceProcess;

namespace Zenvono.Listener
{
  static class Program
  {
    /// <summary>
    /// The main entry point for the application.
    /// </summary>
    static void Main()
    {
      ServiceBase[] ServicesToRun;

      ServicesToRun = new ServiceBase[] { new ListenerService() };
      
      // Blocks until the service stops, and works only when started by the service control
      // manager.
      ServiceBase.Run(ServicesToRun);   
    }
  }
}
