using System;
using System.IO;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MouseManager.Tests
{
    /// <summary>
    /// Mono keeps the registry in files: test.runsettings points HKCU ($HOME) and HKLM
    /// ($MONO_REGISTRY_PATH) at a test folder, emptied once per run, and each test starts without
    /// the product's keys.
    /// </summary>
    public abstract class RegistryTest
    {
        internal const string MouseKey = @"SOFTWARE\Rentador\Rentador Mouse Manager";

        static RegistryTest()
        {
            foreach (string folder in new[] { Path.Combine(Environment.GetEnvironmentVariable("HOME"), ".mono"), Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH") })
            {
                if (Directory.Exists(folder))
                    Directory.Delete(folder, true);
            }
        }

        protected RegistryTest()
        {
            SyncRegistry();
            Registry.CurrentUser.DeleteSubKeyTree(@"SOFTWARE\Rentador", false);
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Rentador", false);
        }

        /// <summary>
        /// Mono caches each key per process and writes it out up to 3 s after a change. Closing every
        /// key of the product writes it now, and the next read comes from the files, as other
        /// processes left them.
        /// </summary>
        internal static void SyncRegistry()
        {
            Sync(Registry.CurrentUser, @"SOFTWARE\Rentador");
            Sync(Registry.LocalMachine, @"SOFTWARE\Rentador");
        }

        private static void Sync(RegistryKey parent, string name)
        {
            RegistryKey key = parent.OpenSubKey(name);
            if (key == null)
                return;
            foreach (string subKey in key.GetSubKeyNames())
                Sync(key, subKey);
            key.Close();
        }

        internal static RegistryKey User(string subPath = "")
        {
            return Registry.CurrentUser.OpenSubKey(MouseKey + subPath);
        }
    }
}
