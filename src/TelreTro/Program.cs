/*
 * Service host entry point: Main hands one ZalreviaDriverUpdater to ServiceBase.Run, which blocks
 * while the service control manager drives it. Any exception thrown while starting the host is
 * logged to the console logger rather than rethrown.
 */
using System;
using System.ServiceProcess;
using CustomLogger;
using System.Reflection;


namespace TelreTro
{
    static class Program
    {
        private static ILogger m_logger = MyLogFactory.GetInstance(LoggerType.Console).GetLogger(Assembly.GetExecutingAssembly(), typeof(Program));

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main()
        {

            try
            {

                ServiceBase[] ServicesToRun;
                ServicesToRun = new ServiceBase[] 
			{ 
				new ZalreviaDriverUpdater() 
			};
                ServiceBase.Run(ServicesToRun);

            }
            catch (Exception e)
            {
                m_logger.Error(e);
            }
        }
    }
}
