/*
 * Watches WMI for newly created pointing devices. When a device matches known hardware IDs, it
 * runs PelvoVia.exe from this assembly's folder with a driver-update argument and then deletes
 * reboot.dat there. Start replaces any running watcher with a new one, and each arrival is handled
 * under a lock. The handler waits for the helper process to exit, so helpers run one at a time.
 * Stop unsubscribes, stops and disposes the watcher; because Start calls Stop first, calling Start
 * twice leaves only one watcher.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.ServiceProcess;
using System.Diagnostics;
using System.Management;

using CustomLogger;
using System.Reflection;

using System.IO;

using BrisaTia;

namespace TelreTro
{
    class UpdateDeviceDetector
    {
        private static ILogger m_logger = MyLogFactory.GetInstance(LoggerType.Console).GetLogger(Assembly.GetExecutingAssembly(), typeof(UpdateDeviceDetector));
        /// <summary>
        /// Null before Start and again after Stop.
        /// </summary>
        private ManagementEventWatcher m_Watcher = null;
        /// <summary>
        /// Directory of this assembly, set once in the static constructor.
        /// PelvoVia.exe is launched from this directory.
        /// </summary>
        private static readonly string m_AppPath = string.Empty;
        /// <summary>
        /// Serializes event handling, so two devices plugged in together cannot start two helpers
        /// at once; WMI can deliver events on different threads.
        /// </summary>
        private object m_objCustomInstallerSync = new object();

        static UpdateDeviceDetector()
        {
            // Location is the full path of the loaded assembly file, and GetDirectoryName strips
            // the file name. Example: C:\Program\Tool.exe gives C:\Program.
            m_AppPath = Assembly.GetExecutingAssembly().Location;
            m_AppPath = Path.GetDirectoryName(m_AppPath);
        }

        public void Start()
        {
            Stop();

            m_Watcher = new ManagementEventWatcher();
            // WITHIN 2 makes WMI poll for new instances, so a newly plugged device can be reported
            // up to about 2 seconds late.
            WqlEventQuery query = new WqlEventQuery("SELECT * FROM __InstanceCreationEvent " + 
                                                    "WITHIN 2 " + // Query in 2sec cycle
                                                    "WHERE TargetInstance ISA 'Win32_PointingDevice'");

            // The handler is attached before Start so that the first arrival is not missed.
            m_Watcher.EventArrived += new EventArrivedEventHandler(m_Watcher_EventArrived);
            m_Watcher.Query = query;
            m_Watcher.Start();
            m_logger.Debug("UpdateDeviceDetector - Watcher ready");

        }

        private void m_Watcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            try
            {
                // Allow one at a time
                lock (m_objCustomInstallerSync)
                {
                    // NewEvent is the creation event. Its TargetInstance holds the new
                    // Win32_PointingDevice as an embedded object, which the loop finds by its type
                    // rather than by its property name.
                    ManagementBaseObject eventObject = e.NewEvent;
                    string deviceID = null;
                    string deviceDesc = string.Empty;

                    foreach (PropertyData pd in eventObject.Properties)
                    {
                        if (pd.Value is ManagementBaseObject)
                        {
                            foreach (PropertyData ob in ((ManagementBaseObject)pd.Value).Properties)
                            {
                                if (ob.Name == "DeviceID")
                                {
                                    deviceID = ob.Value.ToString();
                                }
                                else if (ob.Name == "Description")
                                {
                                    deviceDesc = ob.Value.ToString();
                                }
                            }
                        }
                    }

                    // Without a DeviceID there is nothing to match against, so the event is
                    // dropped.
                    if (deviceID == null)
                        return;

                    // Example: a DeviceID containing USB\VID_1A7C&PID_0192 gives ZALREVIA4, and an
                    // unlisted PID gives Other.
                    Constants.MouseType deviceType = GetPointingDeviceType(deviceID);
                    m_logger.Debug("PluggedIN", deviceID, deviceDesc, deviceType);

                    if (deviceType == Constants.MouseType.Other)
                    {
                        // Not Our Pointing Device
                        return;
                    }

                    // The description is wrapped in quotes so that a description with spaces
                    // reaches the helper as one argument, as in -DriverUpdate "Some Mouse". The
                    // helper's exit code is not used.
                    InvokeServiceHelper("\"" + deviceDesc + "\"");
                    // Runs only after the helper has exited, because InvokeServiceHelper waits for
                    // it.
                    ClearRebootTmpFile();
                }

            }
            catch (Exception exp)
            {
                // Exceptions are logged here so that a failure in one event does not escape the
                // WMI callback.
                m_logger.Error(exp);
            }

        }

        /// <summary>
        /// The groups are tested in order and the first match wins; an ID matching no group gives
        /// Other. Contains is case-sensitive, so an ID written in another letter case also gives
        /// Other.
        /// </summary>
        private Constants.MouseType GetPointingDeviceType(string deviceHWId)
        {
            Constants.MouseType deviceType = Constants.MouseType.Other;

            if (deviceHWId.Contains(@"USB\VID_1A7C&PID_0068") ||    // Zalrevia3(Legacy)
                deviceHWId.Contains(@"USB\VID_1A7C&PID_0169") ||    // Zalrevia3 - Firmware Upgrade 
                deviceHWId.Contains(@"USB\VID_1A7C&PID_0168"))      // Zalrevia3 - Boot Image
                deviceType = Constants.MouseType.ZALREVIA3;
            else if (deviceHWId.Contains(@"USB\VID_1A7C&PID_0192") ||   // Zalrevia4
                        deviceHWId.Contains(@"USB\VID_1A7C&PID_0191"))      // Zalrevia4 - Firmware v1.21 - 2011.04 
                deviceType = Constants.MouseType.ZALREVIA4;
            else if (deviceHWId.Contains(@"USB\VID_1A7C&PID_0196") ||   // Zalrevia5
                        deviceHWId.Contains(@"USB\VID_1A7C&PID_0195"))      // Zalrevia5 - HH Boot
                deviceType = Constants.MouseType.ZALREVIA5;
            else if (deviceHWId.Contains(@"USB\VID_1A7C&PID_0197"))     // Zalrevia6 - Freescale Boot
            {
                deviceType = Constants.MouseType.ZALREVIA6;
            }

            return deviceType;
        }


        /// <summary>
        /// Returns the helper's exit code, or -1 when Process.Start returns false. It blocks the
        /// caller, and the lock that caller holds, until the helper exits. A missing executable
        /// makes Start throw a Win32Exception, which the event handler's catch logs.
        /// </summary>
        private int InvokeServiceHelper(string deviceDescription)
        {
            using (Process p = new Process())
            {
                ProcessStartInfo pI = new ProcessStartInfo(m_AppPath + @"\" + "PelvoVia.exe");
                pI.Arguments = "-DriverUpdate" + " " + deviceDescription;

                p.StartInfo = pI;

                if (p.Start())
                {
                    p.WaitForExit();
                    return p.ExitCode;
                }
            }

            return -1;
        }

        /// <summary>
        /// Static and depends only on m_AppPath, so it can be called without an instance.
        /// </summary>
        public static void ClearRebootTmpFile()
        {
            string path = m_AppPath + @"\reboot.dat";
            if (File.Exists(path))
                File.Delete(path);
        }

        

#pragma warning disable 0414
        /// <summary>
        /// Queries all current Win32_PointingDevice instances and copies three properties of each.
        /// A missing value casts to a null string.
        /// </summary>
        private List<PointingDeviceInfo> GetPointingevices()
        {
            List<PointingDeviceInfo> devicesInfo = new List<PointingDeviceInfo>();

            ManagementObjectCollection collection;
            using (var searcher = new ManagementObjectSearcher("Select * From  Win32_PointingDevice"))
                collection = searcher.Get();

            foreach (var device in collection)
            {
                devicesInfo.Add(new PointingDeviceInfo(
                (string)device.GetPropertyValue("DeviceID"),
                (string)device.GetPropertyValue("PNPDeviceID"),
                (string)device.GetPropertyValue("Description")
                ));
            }

            // Disposed only after every value has been copied into the list.
            collection.Dispose();
            return devicesInfo;
        }
#pragma warning restore 0414

        public void Stop()
        {
            if (m_Watcher != null)
            {
                // A new delegate instance removes the handler because delegates with the same
                // target and method compare equal.
                m_Watcher.EventArrived -= new EventArrivedEventHandler(m_Watcher_EventArrived);
                m_Watcher.Stop();
                m_Watcher.Dispose();
                // Clearing the field lets Stop run again harmlessly and lets Start create a new
                // watcher.
                m_Watcher = null;
            }
        }


    }


    /// <summary>
    /// Immutable holder: its properties are set only by the constructor.
    /// </summary>
    class PointingDeviceInfo
    {
        public PointingDeviceInfo(string deviceID, string pnpDeviceID, string description)
        {
            DeviceID = deviceID;
            PnpDeviceID = pnpDeviceID;
            Description = description;
        }
        public string DeviceID { get; private set; }
        public string PnpDeviceID { get; private set; }
        public string Description { get; private set; }
    }
}
