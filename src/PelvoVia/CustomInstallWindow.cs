/*
 * Runs the installer's driver-update step from a form that does its work on Load, then closes and
 * ends its message loop without user interaction. For the argument pair -DriverUpdate <model
 * name>, the name is mapped through Constants.ModelNames and Constants.ModelCodes to a product
 * code, which is left at 0 when the name is unknown. DriverManager installs drivers when the
 * registry's first-plugin flag is set or the code is 0. If the install reports that a reboot is
 * needed, RebootApp.exe from the startup folder is launched.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using System.Management;

using CustomLogger;
using System.ServiceProcess;
using Microsoft.Win32;
using BrisaTia;

namespace PelvoVia
{
    public partial class CustomInstallWindow : Form
    {
        static ILogger m_logger = MyLogFactory.GetInstance(LoggerType.LogFile).GetLogger(
                                  System.Reflection.Assembly.GetExecutingAssembly(),
                                  typeof(CustomInstallWindow));

        #region Constructors and Destructors

        private const string ZALREVIA_3_DEV_DESCRIPTION = "Rentador VerticalMouse 3";
        private const string ZALREVIA_4_DEV_DESCRIPTION = "Rentador VerticalMouse 4";
        private const string ZALREVIA_5_DEV_DESCRIPTION = "Rentador VerticalMouse 5";
        private const string ZALREVIA_SERVICE_FILE = "TelreTro.exe";
        private const string ZALREVIA_SERVICE_NAME = "ZalreviaDriverUpdater";

        public CustomInstallWindow()
        {
            InitializeComponent();
            Load += new EventHandler(CustomInstallWindow_Load);
        }

        private void CustomInstallWindow_Load(object sender, EventArgs e)
        {
            ProcessArgument();

            // Close and ExitThread run after ProcessArgument returns, but an exception it rethrows
            // skips both.
            Close();
            Application.ExitThread();
        }

        public static void ProcessArgument()
        {
            try
            {
                bool rebootRequired = false;
                m_logger.Debug("Start");
                if (Program.Arguments.Length > 0)
                {
                    // The match is exact and case-sensitive after trimming; any other first
                    // argument does nothing.
                    if(Program.Arguments[0].Trim().Equals(@"-DriverUpdate"))
                    {
                        // Without the model-name argument, the method returns before any registry
                        // read or reboot check.
                        if (Program.Arguments.Length < 2)
                        {
                            return;
                        }

                        #region DriverUpdate
                        bool isFirstPlugin = BrisaTia.RegistryUtils.GetIsFirstPluginFromRegistry();
                        m_logger.Debug("isFirstPlugin", isFirstPlugin, Program.Arguments[1]);

                        int productcode = 0;
                        BrisaTia.Constants.MouseType type = BrisaTia.Constants.MouseType.Other;
                        try
                        {
                            string paramValue = Program.Arguments[1].Trim();
                            // An unknown name leaves type at Other and productcode at 0, which
                            // then takes the install path below.
                            if (BrisaTia.Constants.ModelNames.TryGetValue(paramValue, out type))
                            {
                                productcode = BrisaTia.Constants.ModelCodes[type];
                            }
                        }
                        catch (Exception ex)
                        {
                            m_logger.Error(ex);
                            return;
                        }

                        // Drivers are only installed on the first plug-in or for a non supported device.
                        if (isFirstPlugin || productcode == 0)
                        {
                            Program.StartKillProccTimer();

                            if (DriverManager.InstallDrivers(productcode, true, out rebootRequired))
                            {
                                // The flag is cleared only when InstallDrivers reports success, so
                                // after a failed install the next run still sees it set.
                                BrisaTia.RegistryUtils.SetIsFirstPluginToRegistry(false);
                            }
                            m_logger.Debug(@"------------------------------DriverUpdate--------------------------------");
                            // Written whether or not the install succeeded, with an empty product
                            // code.
                            BrisaTia.RegistryUtils.SetVersionToRegistry(productcode, "");
                        }

                        #endregion
                    }
                    // Only InstallDrivers sets rebootRequired, so it stays false unless the
                    // install branch ran.
                    if (rebootRequired)
                    {
                        m_logger.Info("Reboot is required");
                        DriverManager.RunProcess(Application.StartupPath + @"\RebootApp.exe", string.Empty, false);
                    }
                }
            }
            catch (Exception ex)
            {
                m_logger.Error(ex);
                throw;
            }
        }

        private static void LogPointingDevices()
        {
            try
            {
                ManagementObjectCollection collection;
                // The searcher is disposed right after Get, and the returned collection is
                // disposed separately below; any WMI failure is swallowed.
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("Select * From  Win32_PointingDevice")) collection = searcher.Get();

                foreach (ManagementObject device in collection)
                {
                    m_logger.Debug("Connected Pointing Devices=", (string)device.GetPropertyValue("DeviceID"), (string)device.GetPropertyValue("PNPDeviceID"), (string)device.GetPropertyValue("Description"));
                }

                collection.Dispose();
            }
            catch (Exception)
            {
            }
        }
        #endregion
    }
}
