/*
 * Runs as a long-lived background process, one per logon session. It waits for the WMI service and
 * looks for a plugged Rentador pointing device by its USB hardware ID. When the detected model
 * differs from the per-user Version in the registry, it stops the manager processes, stores the
 * new model code and clones button settings. It then launches ZalreviaMouseExec and subscribes to
 * WMI pointing-device events. Each matching insertion repeats the model check and the launch.
 */
using System;
using System.IO;
using System.ServiceProcess;
using System.Threading;
using System.Management;
using System.Reflection;
using System.Diagnostics;

using BrisaTia;
using CustomLogger;

namespace JalleTo
{
    static class Program
    {
        /// <summary>
        /// Created once when the class is initialized and shared by every method, including the WMI
        /// event callbacks.
        /// </summary>
        static CustomLogger.ILogger m_logger = 
            CustomLogger.MyLogFactory.GetInstance(LoggerType.CustomNLog).GetLogger(Assembly.GetExecutingAssembly(), typeof(JalleTo.Program));
        
        /// <summary>
        /// Held in a static field so the mutex stays referenced, and owned, for the whole life of
        /// the process.
        /// </summary>
        static Mutex singleInstMutex = null;

        static void Main()
        {
            m_logger.Info("Starting JalleTo at " + Assembly.GetExecutingAssembly().FullName);

            Process currProc = Process.GetCurrentProcess();

            // check for a single instance for this Proc before continueing ...
            singleInstMutex = new Mutex(false, "JalleTo_SingleInstance_Session=" + currProc.SessionId);
            // The mutex name includes the session ID, so each logon session can run one copy. A
            // zero timeout makes a second copy in the same session return at once instead of
            // waiting.
            if(!singleInstMutex.WaitOne(TimeSpan.Zero, true))
            {
                return;
            }

            // the WMI service must be running before devices can be queried
            WaitForServiceStart();

            // if something changed during reboot, it will try to refresh again
            m_logger.Info("Searching Rentador device ...");
            Constants.MouseType mouseType = EnumeratePluggedRentadorDevices();
            if(mouseType != Constants.MouseType.Other)
            {
                m_logger.Info("Found Rentador device " + mouseType);
                // Runs before the launch below, so the per-user Version and the cloned settings
                // are already updated when ZalreviaMouseExec starts.
                ProcessZalreviaDevice(mouseType);
            } else
            {
                m_logger.Info("Not found");
            }

            // Runs whether or not a device was found.
            LaunchZalreviaExec();

            // Nothing in this file signals the event, so Main blocks here, and the WMI watcher
            // callbacks do all further work.
            ManualResetEvent manEvent = new ManualResetEvent(false);

            Subscribe();

            // stick around
            manEvent.WaitOne();
        }

        static void WaitForServiceStart()
        {
            // Winmgmt is the WMI service that the device queries depend on. WaitForStatus is
            // called without a timeout, so startup blocks until the service is running.
            ServiceController ctlr = new ServiceController("Winmgmt");
            if (ctlr.Status == ServiceControllerStatus.Running)
                return;

            ctlr.WaitForStatus(ServiceControllerStatus.Running);
        }

        static void Subscribe()
        {
            // WITHIN 2 makes WMI poll for new Win32_PointingDevice instances every two seconds, so
            // an insertion is reported up to about two seconds late.
            ManagementEventWatcher deviceInsertedWatcher = new ManagementEventWatcher(
                new WqlEventQuery("SELECT * FROM __InstanceCreationEvent WITHIN 2 " + @"WHERE TargetInstance ISA 'Win32_PointingDevice'"));

            deviceInsertedWatcher.EventArrived += new EventArrivedEventHandler(DeviceInsertedEvent);
            deviceInsertedWatcher.Start();

            // Watch for device removal 
            ManagementEventWatcher deviceRemovedWatcher = new ManagementEventWatcher(
                new WqlEventQuery("SELECT * FROM __InstanceDeletionEvent WITHIN 2 " + @"WHERE TargetInstance ISA 'Win32_PointingDevice'"));

            deviceRemovedWatcher.EventArrived += new EventArrivedEventHandler(DeviceRemovedEvent);
            deviceRemovedWatcher.Start();
        }

        /// <summary>
        /// Returns the first matching device in the order WMI lists them. When several supported
        /// models are plugged in, only that first one is processed.
        /// </summary>
        static Constants.MouseType EnumeratePluggedRentadorDevices()
        {
            ManagementObjectSearcher searcher = new ManagementObjectSearcher(@"SELECT * FROM Win32_PointingDevice");

            if (searcher != null)
            {
                foreach (ManagementObject queryObj in searcher.Get())
                {
                    if (queryObj != null)
                    {
                        string deviceID = queryObj.GetPropertyValue("DeviceID").ToString();
                        string description = queryObj.GetPropertyValue("Description").ToString();
                        Constants.MouseType mouseType = GetPointingDeviceType(deviceID);

                        if (mouseType != Constants.MouseType.Other)
                        {
                            m_logger.Debug("Found", deviceID, description, mouseType);
                            return mouseType;
                        }
                    }
                }
            }

            return Constants.MouseType.Other;
        }

        /// <summary>
        /// In a creation event, the new device is an embedded object (TargetInstance). The loop
        /// reads DeviceID and Description from every embedded object among the event's properties.
        /// An event that yields no DeviceID is ignored.
        /// </summary>
        static void DeviceInsertedEvent(object sender, EventArrivedEventArgs e)
        {
            ManagementBaseObject eventEx = e.NewEvent;
            string deviceId = null;
            string description = string.Empty;

            foreach (PropertyData pdata in eventEx.Properties)
            {
                if (pdata.Value is ManagementBaseObject)
                {
                    foreach (PropertyData pdataInner in ((ManagementBaseObject)(pdata.Value)).Properties)
                    {
                        if (pdataInner.Name == "DeviceID")
                            deviceId = pdataInner.Value.ToString();
                        else if (pdataInner.Name == "Description")
                            description = pdataInner.Value.ToString();
                    }
                }
            }

            if (deviceId == null)
                return;

            // inserted mouse
            try
            {
                Constants.MouseType mouseType = GetPointingDeviceType(deviceId);
                m_logger.Debug("PluggedIN", deviceId, description, mouseType);

                if (mouseType != Constants.MouseType.Other)
                {
                    // need restart the Process "ZalreviaMouseExec" and "ZalreviaManager"
                    ProcessZalreviaDevice(mouseType);

                    LaunchZalreviaExec();
                }

            }
            catch (Exception exc)
            {
                // Errors are logged and not rethrown, so one failing insertion is not passed on to
                // the watcher.
                m_logger.Error(exc);
            }
        }

        static void DeviceRemovedEvent(object sender, EventArrivedEventArgs e)
        {
            ManagementBaseObject removedDevice = ((ManagementBaseObject)e.NewEvent["TargetInstance"]);
        }

        /// <summary>
        /// Matches by substring anywhere in the hardware ID, comparing USB vendor and product IDs.
        /// For example, "USB\VID_1A7C&amp;PID_0192&amp;MI_00\..." contains the PID_0192 pattern and
        /// gives ZALREVIA4. Any ID without a listed pattern gives Other.
        /// </summary>
        static Constants.MouseType GetPointingDeviceType(string deviceHWId)
        {
            // FOR ZALREVIA3, since PIDs of some was changed, had added more constraints
            if (deviceHWId.Contains(@"USB\VID_1A7C&PID_0068") || 
                deviceHWId.Contains(@"USB\VID_1A7C&PID_0169") ||
                deviceHWId.Contains(@"USB\VID_1A7C&PID_0168")) // device ids in 2 forms
                return Constants.MouseType.ZALREVIA3;

            if (deviceHWId.Contains(@"USB\VID_1A7C&PID_0192") || deviceHWId.Contains(@"USB\VID_1A7C&PID_0191"))
                return Constants.MouseType.ZALREVIA4;

            if (deviceHWId.Contains(@"USB\VID_1A7C&PID_0196") || deviceHWId.Contains(@"USB\VID_1A7C&PID_0195"))
                return Constants.MouseType.ZALREVIA5;

            if (deviceHWId.Contains(@"USB\VID_1A7C&PID_0197"))
                return Constants.MouseType.ZALREVIA6;

            return Constants.MouseType.Other;
        }

        static void ProcessZalreviaDevice(Constants.MouseType mouseType)
        {
            int iProductCode = 0;

            try
            {
                // Throws when the model is missing from Constants.ModelCodes, which the catch
                // below logs before returning without changing anything.
                iProductCode = Constants.ModelCodes[mouseType];
            }
            catch (Exception exc)
            {
                m_logger.Error(exc);
                return;
            }

            // in case of FW upgrade causing reboot and changes on the device between sessions...
            // on the other hand, ApplicationUpgrade could require killing running processes, devices unplugged etc.
            if (RegistryUtils.GetVersionFromRegistryLocal() != iProductCode)
            {
                m_logger.Debug("KillRentadorProcesses");
                // Runs before the registry writes, so the manager and exec processes are not
                // running while their per-user settings change.
                DriverManager.KillRentadorManagerAndExec();

                RegistryUtils.SetVersionToRegistryLocal(iProductCode);

                m_logger.Info("Will clone button settings from Application registry");
                ButtonAssignment.CloneSystrayRegistryKeysToMouseExecTree(iProductCode);
            }

        }

        /// <summary>
        /// Starts ZalreviaMouseExec.exe from the folder of the running assembly, passing
        /// NO_START_SYSTRAY. It returns false, after logging, when the file is absent or when Start
        /// reports that no new process was started. Nothing here checks whether a copy is already
        /// running before starting another.
        /// </summary>
        static bool LaunchZalreviaExec()
        {
            string zalreviaExecPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)
               + @"\ZalreviaMouseExec.exe";

            m_logger.Debug("Launch ZalreviaExec: " + zalreviaExecPath);
            using (Process zalreviaPrc = new Process())
            {
                ProcessStartInfo startZalreviaExecProc = new ProcessStartInfo(zalreviaExecPath);
                startZalreviaExecProc.Arguments = "NO_START_SYSTRAY";
                zalreviaPrc.StartInfo = startZalreviaExecProc;

                if (System.IO.File.Exists(zalreviaExecPath) == false)
                {
                    m_logger.Error("Not exists: " + zalreviaExecPath);
                    return false;
                }

                if (zalreviaPrc.Start()) 
                    return true;
            }

            m_logger.Error("Failed to launch: " + zalreviaExecPath);
            return false;
        }




    }
}
