using System;
using System.IO;
using BrisaTia;
using Microsoft.Win32;
using PelvoVia;
using Xunit;

namespace MouseManager.Tests
{
    public class PelvoViaTests : RegistryTest, IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test has its own folder, and Dispose
        /// deletes it.
        /// </summary>
        private readonly string installFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        /// <summary>
        /// An install folder with the dpinst stand-in and a driver package, valid or not.
        /// </summary>
        private void Install(bool validPackage, bool firstPlugin)
        {
            Directory.CreateDirectory(Path.Combine(installFolder, "Drivers"));
            File.Copy(Path.Combine(RunningProgram.InstallFolder, "dpinst.exe"), Path.Combine(installFolder, "dpinst.exe"));
            File.WriteAllText(Path.Combine(installFolder, "Drivers", "evomouse.inf"), validPackage ? "[Version]\nClass=Mouse\n" : "; no sections\n");
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(MouseKey))
                key.SetValue("InstallFolder", installFolder);
            RegistryUtils.SetIsFirstPluginToRegistry(firstPlugin);
        }

        private static object Machine(string name)
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(MouseKey))
                return key.GetValue(name);
        }

        private static void DriverUpdate(params string[] arguments)
        {
            // Program.Arguments is static, so it has to be set before ProcessArgument reads it.
            Program.Arguments = arguments;
            CustomInstallWindow.ProcessArgument();
        }

        [Fact]
        public void TheFirstPluginOfAKnownModelInstallsTheDriversAndStoresTheModel()
        {
            Install(true, true);
            // A name with a suffix, "(left handed)", still gives model 5.
            DriverUpdate("-DriverUpdate", "Rentador VerticalMouse 5 (left handed)");

            // After a successful install, the first-plugin flag is cleared.
            Assert.False(RegistryUtils.GetIsFirstPluginFromRegistry());
            Assert.Equal(5, RegistryUtils.GetVersionFromRegistry());
        }

        [Fact]
        public void AKnownModelAfterTheFirstPluginOrNoModelNameWritesNothing()
        {
            Install(true, false);
            DriverUpdate("-DriverUpdate", "Rentador VerticalMouse 4");
            DriverUpdate("-DriverUpdate");
            // A first argument other than -DriverUpdate leads to no action.
            DriverUpdate("-Other", "Rentador VerticalMouse 4");

            // None of the three calls writes Version or ProductCode.
            Assert.Null(Machine("Version"));
            Assert.Null(Machine("ProductCode"));
        }

        [Fact]
        public void AnUnknownModelInstallsTheDriversAndStoresModelZero()
        {
            Install(true, false);
            // Stores model 4 and a product code beforehand, so the asserts show that an unknown
            // model overwrites them.
            RegistryUtils.SetVersionToRegistry(4, "code");
            DriverUpdate("-DriverUpdate", "Another Mouse");

            // An unknown model is stored as 0, with an empty product code.
            Assert.Equal(0, Machine("Version"));
            Assert.Equal("", Machine("ProductCode"));
        }

        [Fact]
        public void AFailedInstallKeepsTheFirstPluginFlag()
        {
            Install(false, true);
            DriverUpdate("-DriverUpdate", "Rentador VerticalMouse 3");

            // The install failed, so the flag stays set, yet model 3 is still stored.
            Assert.True(RegistryUtils.GetIsFirstPluginFromRegistry());
            Assert.Equal(3, RegistryUtils.GetVersionFromRegistry());
        }

        public void Dispose()
        {
            Directory.Delete(installFolder, true);
        }
    }
}
