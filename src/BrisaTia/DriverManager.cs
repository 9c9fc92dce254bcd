using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.IO;

namespace BrisaTia
{
    public class DriverManager
    {
        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern IntPtr SendMessage(IntPtr hwnd, uint Msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", EntryPoint = "FindWindow")]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        /// <summary>
        /// Sends WM_CLOSE (0x0010) to one window per running process, then to the tray window. Any
        /// exception is swallowed.
        /// </summary>
        public static void KillRentadorManagerAndExec()
        {
            // Closing Zalrevia main window to save all the settings before OTA
            try
            {
                Process[] zalreviaExecProcesses = Process.GetProcessesByName(Constants.ZALREVIA_EXE_PROCESS_NAME);
                // Window names are numbered from 1, one per process found. With three processes
                // the names end in 1, 2 and 3.
                int count = 1;
                foreach (Process zalreviaExecProcess in zalreviaExecProcesses)
                {
                    string zalreviaMouseWindowName = Constants.EME_PUBLIC_MAIN_WINDOW_NAME_PREFIX + count.ToString();
                    // SendMessage waits until the window has handled the message before the next
                    // window is closed.
                    SendMessage(FindWindow(null, zalreviaMouseWindowName), 0x0010, IntPtr.Zero, IntPtr.Zero);
                    count++;
                }

                // Close Systray
                SendMessage(FindWindow(null, Constants.MOUSE_MANAGER_WIN_TITLE), 0x0010, IntPtr.Zero, IntPtr.Zero);
            }
            catch (Exception) { }
        }

        // Wraps a single command-line argument in quotes so it cannot split into further arguments
        private static string QuoteArgument(string value)
        {
            // Embedded quotes are removed rather than escaped, and null becomes an empty quoted
            // argument.
            return "\"" + (value ?? String.Empty).Replace("\"", String.Empty) + "\"";
        }

        //Function to run process (such as Install/Uninstall/History saving)
        public static int RunProcess(String filename, String arguments, bool waitForExit)
        {
            // Stays -1 when waitForExit is false, because the exit code is unknown then.
            int exitCode = -1;
            Process process = new Process();
            process.StartInfo.FileName = filename;
            process.StartInfo.Arguments = arguments;
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.CreateNoWindow = true;
            process.StartInfo.RedirectStandardOutput = true;
            process.Start();

            if (waitForExit)
            {
                // The output is read to its end first, so that a child filling the pipe does not
                // block before it exits.
                process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                exitCode = process.ExitCode;
                // ExitCode is read before Close, since it is unavailable after Close.
                process.Close();
            }

            return exitCode;
        }

        public static int InstallDriver(String dpinstPath, String infFilePath, bool isquietmode)
        {
            String arguments;
            infFilePath = QuoteArgument(infFilePath);
            // The trailing space separates the switches from the quoted path appended next.
            string switches = "/a /f /lm /sw /path ";

            if (isquietmode == true)
            {
                switches = "/a /f /lm /sw /q /path ";
            }

            arguments = switches + infFilePath;
            return RunProcess(dpinstPath, arguments, true);
        }

        /// <summary>
        /// Installs the driver package in the install folder's Drivers folder with the dpinst.exe
        /// beside it. DPInst's exit code reads 0xWWXXYYZZ: WW holds 0x80 when a package could not be
        /// installed and 0x40 when a reboot is needed, XX counts the packages that failed, YY those
        /// only copied to the driver store, ZZ those installed on a device. Success means no failure
        /// and at least one package installed or copied.
        /// </summary>
        public static bool InstallDrivers(int productCode, bool isquietmode, out bool rebootRequired)
        {
            string installFolder = RegistryUtils.GetInstallFolder();
            uint exitCode = (uint)InstallDriver(Path.Combine(installFolder, "dpinst.exe"), Path.Combine(installFolder, "Drivers"), isquietmode);

            rebootRequired = (exitCode & 0x40000000) != 0;
            return (exitCode & 0x80000000) == 0 && (exitCode & 0xFFFF) != 0;
        }

        public static int UninstallDriver(String dpinstPath, String infFilePath)
        {
            string arguments = "";
            infFilePath = QuoteArgument(infFilePath);

            arguments = "/q /u ";
            arguments = arguments + infFilePath + " /d";

            return RunProcess(dpinstPath, arguments, true);
        }

        public static bool CreateDeviceNode(string hardwareID, string devconPath, string infFilePath)
        {
            infFilePath = QuoteArgument(infFilePath);

            string arguments = "install " + infFilePath + " " + QuoteArgument(hardwareID);
            // devcon exits with 0 on success and with 1 when a reboot is needed to finish.
            int exitCode = RunProcess(devconPath, arguments, true);
            return exitCode == 0 || exitCode == 1;
        }

        public static bool DeleteDeviceNode(string devconPath, string hardwareID)
        {
            string arguments = "remove " + QuoteArgument(hardwareID);
            int exitCode = RunProcess(devconPath, arguments, true);
            return exitCode == 0 || exitCode == 1;
        }

        /// <summary>
        /// Collects matching inf files from two folders under the system directory. Missing folders
        /// are skipped, so the result may be empty.
        /// </summary>
        public static string[] GetInstalledDriverFiles()
        {
            List<string> infFiles = new List<string>();

            string driverStoreFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.System);
            driverStoreFolder = driverStoreFolder + "\\DriverStore";
            if (Directory.Exists(driverStoreFolder))
            {
                string[] files = Directory.GetFiles(driverStoreFolder, "evomouse*.inf", SearchOption.AllDirectories);
                if (files != null && files.Length > 0)
                {
                    infFiles.AddRange(files);
                }
            }


            driverStoreFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.System);
            driverStoreFolder = driverStoreFolder + "\\DRVStore";
            if (Directory.Exists(driverStoreFolder))
            {
                string[] files = Directory.GetFiles(driverStoreFolder, "evomouse*.inf", SearchOption.AllDirectories);
                if (files != null && files.Length > 0)
                {
                    infFiles.AddRange(files);
                }
            }

            return infFiles.ToArray();
        }
    }
}
