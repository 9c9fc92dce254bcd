/*
 * Windows service whose lifetime wraps an UpdateDeviceDetector: OnStart creates and starts one,
 * and OnStop stops it. Exceptions from either step are logged and not rethrown, so a failed start
 * still returns normally to ServiceBase.
 */
using System;
using System.ServiceProcess;
using CustomLogger;
using System.Management;
using System.Reflection;


namespace TelreTro
{
    public partial class ZalreviaDriverUpdater : ServiceBase
    {
        private static ILogger m_logger = MyLogFactory.GetInstance(LoggerType.Console).GetLogger(Assembly.GetExecutingAssembly(), typeof(ZalreviaDriverUpdater));
        private UpdateDeviceDetector m_UpdateDeviceDetector;

        public ZalreviaDriverUpdater()
        {
            InitializeComponent();
        }


        protected override void OnStart(string[] args)
        {
            try
            {
                m_UpdateDeviceDetector = new UpdateDeviceDetector();
                m_UpdateDeviceDetector.Start();
            }
            catch (Exception e)
            {
                m_logger.Error(e);
            }
        }

        protected override void OnStop()
        {
            try
            {
                // Stays null when the constructor in OnStart threw, leaving nothing to stop.
                if (m_UpdateDeviceDetector != null)
                    m_UpdateDeviceDetector.Stop();
            }
            catch (Exception e)
            {
                m_logger.Error(e);
            }
        }

#pragma warning disable 0414
        /// <summary>
        /// Disposes the designer container when one was created, then lets ServiceBase release its
        /// own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
#pragma warning restore 0414
 
    }
}
