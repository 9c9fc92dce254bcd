/*
 * Checks UpdateDeviceDetector against a fake list of pointing devices whose path is passed through
 * POINTING_DEVICES_FILE. Adding a mouse to that list is what the detector reacts to. Helper runs
 * are counted from PelvoVia.log, reading only the lines appended after the test object was built.
 * Each test starts the detector itself, and Dispose stops it again and disposes the device list.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using BrisaTia;
using Microsoft.Win32;
using TelreTro;
using Xunit;

namespace MouseManager.Tests
{
    /// <summary>
    /// The detector runs PelvoVia.exe from its own folder, here the tests' output folder, where the
    /// helper logs each run to PelvoVia.log. PelvoVia needs a display: run the tests under xvfb-run.
    /// </summary>
    public class TelreTroTests : RegistryTest, IDisposable
    {
        private static readonly string HelperLog = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PelvoVia.log");
        private static readonly string RebootFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "reboot.dat");
        private readonly DevicesFile devices = new DevicesFile();
        private readonly UpdateDeviceDetector detector = new UpdateDeviceDetector();
        /// <summary>
        /// The log's length at construction time is kept so that HelperRuns reads only past it,
        /// which ignores runs from earlier tests.
        /// </summary>
        private readonly long logLength = File.Exists(HelperLog) ? new FileInfo(HelperLog).Length : 0;

        public TelreTroTests()
        {
            // The helper's path ends in \PelvoVia.exe, which Mono resolves only with MONO_IOMAP; it
            // then looks for the helper's libraries beside the tests' working folder, or on MONO_PATH.
            Environment.SetEnvironmentVariable("MONO_PATH", AppDomain.CurrentDomain.BaseDirectory);
            Environment.SetEnvironmentVariable("POINTING_DEVICES_FILE", devices.Path);
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(MouseKey))
                key.SetValue("InstallFolder", RunningProgram.InstallFolder);
            // The first-plugin flag starts as true so a test can see whether a helper run clears
            // it.
            RegistryUtils.SetIsFirstPluginToRegistry(true);
        }

        private string[] HelperRuns()
        {
            if (!File.Exists(HelperLog))
                return new string[0];
            using (FileStream log = File.OpenRead(HelperLog))
            {
                log.Seek(logLength, SeekOrigin.Begin);
                // Only lines containing isFirstPlugin count as runs. An empty result means the
                // helper never ran during this test.
                return new StreamReader(log).ReadToEnd().Split('\n').Where(line => line.Contains("isFirstPlugin")).ToArray();
            }
        }

        [Fact]
        public void ASupportedMouseRunsTheHelperOnceEvenAfterASecondStartThenClearsTheRebootFile()
        {
            // An empty reboot file is written so the test can check that the supported mouse's run
            // deletes it.
            File.WriteAllText(RebootFile, "");
            detector.Start();
            detector.Start();
            devices.AddMouse("1a7c", "0192", "Rentador VerticalMouse 4 (left handed)", 0);

            // Waits until model 4 is stored, then gives the helper time, so that a second run
            // caused by the repeated Start would also appear in the log.
            RunningProgram.WaitFor(() => RegistryUtils.GetVersionFromRegistry() == 4);
            Thread.Sleep(3000);
            Assert.EndsWith("isFirstPlugin True Rentador VerticalMouse 4 (left handed)", Assert.Single(HelperRuns()));
            Assert.False(RegistryUtils.GetIsFirstPluginFromRegistry());
            Assert.False(File.Exists(RebootFile));
        }

        [Fact]
        public void AnUnsupportedMouseRunsNothingAndStopEndsTheWatching()
        {
            detector.Start();
            devices.AddMouse("046d", "0192", "Other mouse", 0);
            Thread.Sleep(3000);
            // The mouse added after Stop must start no helper, and the first-plugin flag must stay
            // true.
            detector.Stop();
            devices.AddMouse("1a7c", "0197", "Rentador VerticalMouse Detent", 1);
            Thread.Sleep(3000);

            Assert.Empty(HelperRuns());
            SyncRegistry();
            Assert.True(RegistryUtils.GetIsFirstPluginFromRegistry());
        }

        public void Dispose()
        {
            detector.Stop();
            devices.Dispose();
        }
    }
}
