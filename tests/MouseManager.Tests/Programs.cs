using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace MouseManager.Tests
{
    /// <summary>
    /// Runs the suite's programs from bin/, the install folder, with the pointing devices in a file
    /// of the test's own, and collects what they print.
    /// </summary>
    internal sealed class RunningProgram : IDisposable
    {
        internal static readonly string InstallFolder = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "bin"));
        private readonly Process process = new Process();
        private readonly BlockingCollection<string> lines = new BlockingCollection<string>();

        internal RunningProgram(string program, string devicesFile, string arguments = "")
        {
            process.StartInfo = new ProcessStartInfo(Path.Combine(InstallFolder, program), arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            process.StartInfo.EnvironmentVariables["POINTING_DEVICES_FILE"] = devicesFile;
            process.OutputDataReceived += (sender, e) => { if (e.Data != null) lines.Add(e.Data); };
            process.Start();
            process.BeginOutputReadLine();
        }

        /// <summary>
        /// Returns the first printed line that contains text, failing after 20 seconds.
        /// </summary>
        internal string WaitForLine(string text)
        {
            string line;
            while (lines.TryTake(out line, TimeSpan.FromSeconds(20)))
            {
                if (line.Contains(text))
                    return line;
            }
            throw new TimeoutException("No line with: " + text);
        }

        /// <summary>
        /// Re-reads the registry files until condition holds, failing after 20 seconds.
        /// </summary>
        internal static void WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 100; i++)
            {
                RegistryTest.SyncRegistry();
                if (condition())
                    return;
                Thread.Sleep(200);
            }
            Assert.True(condition());
        }

        public void Dispose()
        {
            if (!process.HasExited)
                process.Kill();
            process.Dispose();
        }
    }

    /// <summary>
    /// A file in the format of /proc/bus/input/devices.
    /// </summary>
    internal sealed class DevicesFile : IDisposable
    {
        internal readonly string Path = System.IO.Path.GetTempFileName();

        internal void AddMouse(string vendor, string product, string name, int number)
        {
            File.AppendAllText(Path, string.Format("I: Bus=0003 Vendor={0} Product={1} Version=0111\nN: Name=\"{2}\"\nP: Phys=usb-0000:00:14.0-{3}/input0\nH: Handlers=mouse{3} event{3}\nB: EV=17\n\n", vendor, product, name, number));
        }

        internal void AddKeyboard()
        {
            File.AppendAllText(Path, "I: Bus=0011 Vendor=0001 Product=0001 Version=ab41\nN: Name=\"AT Translated Set 2 keyboard\"\nH: Handlers=sysrq kbd event0 leds\nB: EV=120013\n\n");
        }

        public void Dispose()
        {
            File.Delete(Path);
        }
    }
}
