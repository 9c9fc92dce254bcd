/*
 * Reads and writes the application's settings in the Windows registry as static helpers that share
 * no state. Machine-wide install data (install folder, version, product code, first-plugin flag)
 * lives under HKEY_LOCAL_MACHINE, and per-user options and per-application entries live under
 * HKEY_CURRENT_USER. Per-application entries use either a versioned layout, "<product
 * key>\<version>\App\<name>", or the version-less "<product key>\App\<name>" used by the
 * ForMouseExec methods and by version 0 in the setters. The methods from
 * IsApplicationInstalledForCurrentUser through DeleteVersionFromRegistry catch every exception and
 * fall back to false, 0 or an empty string. The per-application methods and the static properties
 * let registry errors reach the caller. Flags are stored as "0"/"1" strings and read back through
 * Convert.ToInt32, so writes and reads round-trip.
 */
using System;
using System.Linq;
using Microsoft.Win32;
using System.Windows.Forms;
using System.IO;

namespace BrisaTia
{
    public class RegistryUtils
    {
        /// <summary>
        /// GetPathForExe appends a file name to this path and opens it under HKEY_LOCAL_MACHINE.
        /// </summary>
        private const string keyBase = @"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths";

        /// <summary>
        /// Reports only whether the per-user key for version 6 exists; its values are never
        /// inspected, and any exception, such as denied access, yields false.
        /// </summary>
        public static bool IsApplicationInstalledForCurrentUser()
        {
            try
            {
                // The int 6 is concatenated as text, giving "...\Rentador Mouse Manager\6".
                using (RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Rentador\Rentador Mouse Manager\" + 6))
                {
                    return (key != null);
                }

            }
            catch (Exception)
            {            }
            return false;
        }

        /// <summary>
        /// Returns the InstallFolder value from the machine-wide key as text, or an empty string
        /// when the key is missing.
        /// </summary>
        public static string GetInstallFolder()
        {
            try
            {
                using (RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Rentador\Rentador Mouse Manager"))
                {
                    if(key != null)
                    {
                        // When the key exists but InstallFolder does not, GetValue returns null
                        // and ToString throws; the catch below turns that into the same empty
                        // string.
                        return key.GetValue("InstallFolder").ToString();
                    }
                }
            }
            catch(Exception)
            {}
            return string.Empty;
        }

        /// <summary>
        /// Convert.ToInt32 maps a missing value (null) to 0 and parses a string such as "6" to 6,
        /// so a missing key, a missing value and an unreadable value all give 0.
        /// </summary>
        public static int GetVersionFromRegistry()
        {
            try
            {
                using (RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Rentador\Rentador Mouse Manager"))
                {
                    if (key != null)
                    {
                        return Convert.ToInt32(key.GetValue("Version"));
    }
                }
            }
            catch (Exception) { }
            return 0;
        }

        /// <summary>
        /// Creates the machine-wide key if needed, then writes Version as a DWORD and ProductCode
        /// as a string. Writing under HKEY_LOCAL_MACHINE normally needs administrative rights, and
        /// a refusal is caught and reported as false.
        /// </summary>
        public static bool SetVersionToRegistry(int version, string productCode)
        {
            try
            {
                using (RegistryKey key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Rentador\Rentador Mouse Manager"))
                {
                    if (key != null)
                    {
                        key.SetValue("Version", version);
                        key.SetValue("ProductCode", productCode);
                        return true;
                    }
                }
            }
            catch (Exception) { }
            return false;
        }

        /// <summary>
        /// Per-user version. If the key exists but Version is absent or 0, the ZALREVIA4 model code
        /// is returned instead. Only a missing key, or an error, gives 0.
        /// </summary>
        public static int GetVersionFromRegistryLocal()
        {
            try
            {
                // Read from CurrentUser as a default registry
                using (RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Rentador\Rentador Mouse Manager"))
                {
                    if (key != null)
                    {
                        int version = Convert.ToInt32(key.GetValue("Version"));
                        return version == 0 ? Constants.ModelCodes[Constants.MouseType.ZALREVIA4] : version; // For backward compatibility
                    }
                }
            }
            catch (Exception) { }
            return 0;
        }

        /// <summary>
        /// Writes only Version to the per-user key, creating the key with read/write access to its
        /// subtree when it is absent; no product code is stored per user.
        /// </summary>
        public static bool SetVersionToRegistryLocal(int version)
        {
            try
            {
                // Write to HKEY_CURRENT_USER
                using (RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Rentador\Rentador Mouse Manager", RegistryKeyPermissionCheck.ReadWriteSubTree))
                {
                    if (key != null)
                    {
                        key.SetValue("Version", version);
                        return true;
                    }
                }
            }
            catch (Exception) { }
            return false;
        }

        /// <summary>
        /// True when IsFirstPlugin parses to any non-zero number, e.g. "1" or 2. A missing value
        /// converts to 0 and gives false, and non-numeric text throws inside the try and also gives
        /// false.
        /// </summary>
        public static bool GetIsFirstPluginFromRegistry()
        {
            try
            {
                using (RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Rentador\Rentador Mouse Manager"))
                {
                    if (key != null)
                    {
                        return Convert.ToInt32(key.GetValue("IsFirstPlugin")) != 0 ? true : false;
                    }
                }
            } 
            catch(Exception)
            {}
            return false;
        }

        public static bool SetIsFirstPluginToRegistry(bool value)
        {
            try
            {
                using (RegistryKey key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Rentador\Rentador Mouse Manager"))
                {
                    if (key != null)
                    {
                        // Stored as the strings "0" and "1" rather than a DWORD;
                        // GetIsFirstPluginFromRegistry parses them back through Convert.ToInt32.
                        key.SetValue("IsFirstPlugin", value == false ? "0" : "1");
                        return true;
                    }
                }
            }
            catch (Exception)
            { }
            return false;
        }

        /// <summary>
        /// Same parsing as GetIsFirstPluginFromRegistry, but read from the per-user key, so each
        /// Windows user has a separate migration flag.
        /// </summary>
        public static bool GetIsMigrationDone()
        {
            try
            {
                using (RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Rentador\Rentador Mouse Manager"))
                {
                    if (key != null)
                    {
                        return Convert.ToInt32(key.GetValue("IsMigrationDone")) != 0 ? true : false;
                    }
                }
            } 
            catch(Exception)
            {}
            return false;
        }

        public static bool SetIsMigrationDone(bool value)
        {
            try
            {
                // CreateSubKey makes the per-user key when it is absent, so the flag can be
                // recorded before any other per-user setting exists.
                using (RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Rentador\Rentador Mouse Manager"))
                {
                    if (key != null)
                    {
                        key.SetValue("IsMigrationDone", value == false ? "0" : "1");
                        return true;
                    }
                }
            }
            catch (Exception)
            { }
            return false;
        }

        /// <summary>
        /// Returns the ProductCode written by SetVersionToRegistry, or an empty string when the key
        /// or value is missing. Unlike GetInstallFolder, a missing value is handled by the null
        /// check rather than by the catch.
        /// </summary>
        public static string GetProductCodeFromRegistry()
        {
            try
            {
                using (RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Rentador\Rentador Mouse Manager"))
                {
                    if (key != null)
                    {
                        object obj = key.GetValue("ProductCode");
                        if (obj == null)
                        {
                            return string.Empty;
    }
                        return obj.ToString();
                    }
                }
            }
            catch (Exception) { }
            return string.Empty;
        }

        /// <summary>
        /// Takes no argument and always writes SwapMouseButtons as the string "0" in the per-user
        /// key, creating the key if needed.
        /// </summary>
        public static bool SetMouseButtoSwapToRegistry()
        {
            try
            {
                using (RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Rentador\Rentador Mouse Manager"))
                {
                    if (key != null)
                    {
                        key.SetValue("SwapMouseButtons", "0");
                        return true;
                    }
                }
            }
            catch (Exception) { }
            return false;
        }

        /// <summary>
        /// Deletes the machine-wide product key through its writable parent. Passing false means an
        /// already missing key still reports true. If the key still has subkeys, DeleteSubKey
        /// throws InvalidOperationException, the catch returns false, and the key stays in place. A
        /// missing parent key also gives false.
        /// </summary>
        public static bool DeleteVersionFromRegistry()
        {
            try
            {
                using (RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Rentador", true))
                {
                    if (key != null)
                    {
                        key.DeleteSubKey(@"Rentador Mouse Manager", false);
                        return true;
                    }
                }
            }
            catch (Exception) { }
            return false;
        }


        /// <summary>
        /// subPath is appended directly, so it must begin with a backslash. For example, version 6
        /// with @"\App\foo.exe" opens "...\Rentador Mouse Manager\6\App\foo.exe". A missing key or
        /// value returns an empty string.
        /// </summary>
        public static string GetMouseButtonOption(int productVersion, string optionName, string subPath="") // For Exec
        {
            string subKey = @"SOFTWARE\Rentador\Rentador Mouse Manager\" + productVersion + subPath;
            // There is no try/catch here, so a security or I/O error from OpenSubKey reaches the
            // caller instead of becoming an empty string.
            using (RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(subKey))
            {
                if (key == null)
                    return string.Empty;

                var result = key.GetValue(optionName);
                if (result == null)
                    return string.Empty;

                return result.ToString();
            }
        }

        /// <summary>
        /// Writes a string option into the versioned key, or into
        /// "&lt;version&gt;\App\&lt;forApplication&gt;" when forApplication is non-empty; e.g. 6
        /// and "foo.exe" target "...\6\App\foo.exe". forApplication must not be null. The key is
        /// opened, not created, so nothing is written when it does not exist yet.
        /// </summary>
        public static void SetMouseButtonOption(int productVersion, string optionName, string value, string forApplication = "") // For Exec
        {
            string subKey = @"SOFTWARE\Rentador\Rentador Mouse Manager\" + productVersion;
            if (forApplication.Length > 0)
            {
                subKey += @"\App\" + forApplication;
            }

            using (RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(subKey, true))
            {
                if (key != null)
                {
                    key.SetValue(optionName, value);
                }
            }
        }

        /// <summary>
        /// Version-less counterpart of SetMouseButtonOption. The product key must already exist,
        /// but here the App\&lt;forApplication&gt; subkey is created on demand.
        /// </summary>
        public static void SetMouseButtonOptionForMouseExec(string optionName, string value, string forApplication = "")
        {
            string subKey = @"SOFTWARE\Rentador\Rentador Mouse Manager";
            // Not wrapped in a using, because this handle is either disposed by the using below or
            // replaced by its child and closed as soon as that child is created.
            RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(subKey, true);
            if (key == null) return;

            if (forApplication.Length > 0)
            {
                string app = @"App\" + forApplication;
                // The parent handle is kept only long enough to create the child. The child then
                // takes over the variable and is what the using below disposes.
                RegistryKey productKey = key;
                key = productKey.CreateSubKey(app);
                productKey.Close();
            }
             
            using (key)
            {
                if (key != null)
                {
                    key.SetValue(optionName, value);
                }
            }
        }

        /// <summary>
        /// Returns only the direct subkey names under the versioned App key, one per application. A
        /// missing key gives an empty array, never null.
        /// </summary>
        public static string[] GetSpecificApplications(int productVersion)
        {
            string subKey = @"SOFTWARE\Rentador\Rentador Mouse Manager\" + productVersion + @"\App\";
            using (RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(subKey))
            {
                if (key == null)
                    return new string[0];

                return key.GetSubKeyNames();
            }
        }

        /// <summary>
        /// A missing version key, like a missing App key, leaves nothing to delete.
        /// </summary>
        public static void DeleteAllSpecificApplications(int productVersion)
        {
            string subKey = @"SOFTWARE\Rentador\Rentador Mouse Manager\" + productVersion + @"\App\";
            // The App key is opened only to test that it exists. The whole tree, including every
            // application subkey and its values, is then removed through the parent, which is why
            // the parent is opened writable.
            using (RegistryKey productKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Rentador\Rentador Mouse Manager\" + productVersion, true))
            using (RegistryKey key = productKey == null ? null : productKey.OpenSubKey(@"App", true))
            {
                if (key != null)
                    productKey.DeleteSubKeyTree(@"App");
            }
        }

        /// <summary>
        /// Same as DeleteAllSpecificApplications for the version-less layout.
        /// </summary>
        public static void DeleteAllSpecificApplicationsForMouseExec()
        {
            string subKey = @"SOFTWARE\Rentador\Rentador Mouse Manager";
            // Only the version-less App tree is removed; App trees under numbered version subkeys
            // are left alone.
            using (RegistryKey productKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(subKey, true))
            using (RegistryKey key = productKey == null ? null : productKey.OpenSubKey(@"App", true))
            {
                if (key != null)
                    productKey.DeleteSubKeyTree(@"App");
            }
        }

        /// <summary>
        /// Removes one application's subtree from the version-less App key. A missing App key does
        /// nothing, but DeleteSubKeyTree throws ArgumentException when applicationName has no
        /// subkey, and nothing here catches it.
        /// </summary>
        public static void DeleteSpecificApplicationForMouseExec(string applicationName)
        {
            string subKey = @"SOFTWARE\Rentador\Rentador Mouse Manager\App\";
            RegistryKey productKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(subKey, true);
            if (productKey != null)
                productKey.DeleteSubKeyTree(applicationName);
        }

        /// <summary>
        /// Versioned counterpart of DeleteSpecificApplicationForMouseExec, with the same behaviour
        /// for a missing App key or application name.
        /// </summary>
        public static void DeleteSpecificApplication(int productVersion, string applicationName)
        {
            string subKey = @"SOFTWARE\Rentador\Rentador Mouse Manager\" + productVersion + @"\App\";
            RegistryKey productKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(subKey, true);
            if (productKey != null) 
                productKey.DeleteSubKeyTree(applicationName);
        }

        /// <summary>
        /// Reads AppFullPath as stored by SetSpecificApplicationFullPath. A missing application key
        /// and a missing value both give an empty string.
        /// </summary>
        public static string GetSpecificApplicationFullPath(int productVersion, string applicationName)
        {
            string subKey = @"SOFTWARE\Rentador\Rentador Mouse Manager\" + productVersion + @"\App\" + applicationName;
            using (RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(subKey))
            {
                if (key == null)
                    return string.Empty;

                var result = key.GetValue("AppFullPath");
                if (result == null)
                    return string.Empty;

                return result.ToString();
            }
        }

        /// <summary>
        /// A missing application key gives false, but an existing key without an Enabled value
        /// gives true. Otherwise the stored "0"/"1" text is parsed, so "1" gives true and "0"
        /// false.
        /// </summary>
        public static bool GetSpecificApplicationEnableStatus(int productVersion, string applicationName)
        {
            bool defaultValue = true;
            string subKey = @"SOFTWARE\Rentador\Rentador Mouse Manager\" + productVersion + @"\App\" + applicationName;
            using (RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(subKey))
            {
                if (key == null)
                    return false;

                var result = key.GetValue("Enabled");
                if (result == null)
                    return defaultValue;

                return (Convert.ToInt32(result)) != 0;
            }
        }
        /// <summary>
        /// productVersion 0 selects the version-less product key; any other value selects its
        /// numbered subkey, e.g. 6 gives "...\6". That base key must already exist or the call does
        /// nothing. The App and application subkeys are created when absent.
        /// </summary>
        public static void SetSpecificApplicationEnableStatus(int productVersion, string applicationName, bool value)
        {
            RegistryKey key;
            if (productVersion == 0)
            {
                key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Rentador\Rentador Mouse Manager\", true);
            }
            else
            {
                string subKey = @"SOFTWARE\Rentador\Rentador Mouse Manager\" + productVersion;
                key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(subKey, true);
            }
            if (key == null)
                return;

            // Stacked usings dispose in reverse order, so the application, App and base keys are
            // all closed even if SetValue throws.
            using (key)
            using (RegistryKey appKey = key.CreateSubKey("App"))
            using (RegistryKey applicationKey = appKey.CreateSubKey(applicationName))
            {
                if (applicationKey != null)
                {
                    applicationKey.SetValue("Enabled", value == false ? "0" : "1");
                }
            }
        }
        /// <summary>
        /// Uses the same key selection and creation rules as SetSpecificApplicationEnableStatus.
        /// The path is stored exactly as given, and CheckAppName later matches against this text.
        /// </summary>
        public static void SetSpecificApplicationFullPath(int productVersion, string applicationName, string value)
        {
            RegistryKey key;
            if (productVersion == 0)
            {
                key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Rentador\Rentador Mouse Manager\", true);
            }
            else 
            {
                string subKey = @"SOFTWARE\Rentador\Rentador Mouse Manager\" + productVersion;
                key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(subKey, true);
            }
            if (key == null)
                return;

            using (key)
            using (RegistryKey appKey = key.CreateSubKey("App"))
            using (RegistryKey applicationKey = appKey.CreateSubKey(applicationName))
            {
                if (applicationKey != null)
                {
                    applicationKey.SetValue("AppFullPath", value);
                }
            }
        }


        /// <summary>
        /// The getter falls back to 0xff, not 0, when the per-user key or the EyeComfort value is
        /// missing. The stored value is a DWORD.
        /// </summary>
        public static int EyeComfortSettings
        {
            get
            {
                string subKey = @"SOFTWARE\Rentador\Rentador Mouse Manager";
                using (RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(subKey,false))
                {
                    if (key == null)
                        return 0xff;

                    var result = key.GetValue("EyeComfort");
                    if (result == null)
                        return 0xff;

                    return (Convert.ToInt32(result));
                }
            }
            set
            {
                // The key is opened rather than created, so when the per-user key does not exist
                // the assignment is dropped without error, unlike the other property setters.
                string subKey = @"SOFTWARE\Rentador\Rentador Mouse Manager";
                using (RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(subKey, true))
                {
                    if (key != null)
                    {
                        key.SetValue("EyeComfort", value, RegistryValueKind.DWord);
                    }
                }
            }
        }

        /// <summary>
        /// Stored as "0"/"1" text. Any non-zero number reads as true, and non-numeric text makes
        /// Convert.ToInt32 throw FormatException to the caller, since there is no try/catch.
        /// </summary>
        public static bool EyeComfortHidePopupsRegistry
        {
            get
            {
                using (RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Rentador\Rentador Mouse Manager"))
                {
                    if (key == null)
                        return false;

                    var result = key.GetValue("EyeComfortHidePopups");
                    if (result != null)
                        return Convert.ToInt32(result) != 0 ? true : false;
                }
                return false;
            }
            set
            {

                using (RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Rentador\Rentador Mouse Manager"))
                {
                    if (key == null) return;
                    key.SetValue("EyeComfortHidePopups", value == false ? "0" : "1");
                }
            }
        }

        /// <summary>
        /// The integer is stored as registry string text, e.g. 3 becomes "3", and the getter parses
        /// it back with Convert.ToInt32. A missing key or value gives 0.
        /// </summary>
        public static int EyeComfortColorRegistry
        {
            get
            {
                using (RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Rentador\Rentador Mouse Manager"))
                {
                    if (key == null)
                        return 0;

                    var result = key.GetValue("EyeComfortColor");
                    if (result != null)
                        return Convert.ToInt32(result);
                }
                return 0;
            }
            set
            {

                using (RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Rentador\Rentador Mouse Manager"))
                {
                    if (key == null) return;
                    key.SetValue("EyeComfortColor", value, RegistryValueKind.String);
                }
            }
        }

        /// <summary>
        /// Uses the same string storage as EyeComfortColorRegistry but reads back as unsigned.
        /// Stored text that is negative or out of range makes Convert.ToUInt32 throw
        /// OverflowException to the caller.
        /// </summary>
        public static uint ScrollAccelerationLimit
        {
            get
            {
                using (RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Rentador\Rentador Mouse Manager"))
                {
                    if (key == null)
                        return 0;

                    var result = key.GetValue("ScrollAccelerationLimit");
                    if (result != null)
                        return Convert.ToUInt32(result);
                }
                return 0;
            }
            set
            {

                using (RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Rentador\Rentador Mouse Manager"))
                {
                    if (key == null) return;
                    key.SetValue("ScrollAccelerationLimit", value, RegistryValueKind.String);
                }
            }
        }

        /// <summary>
        /// Any stored number above 0, including 2, reads as true. The setter writes only 1 or 0 as
        /// text, so assigning true replaces a stored 2 with 1.
        /// </summary>
        public static bool CustomizeButtonsRegistry
        {
            get
            {
                using (RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Rentador\Rentador Mouse Manager"))
                {
                    if (key == null)
                        return false;

                    var result = key.GetValue("CheckCustomizeButtons");
                    if (result != null)
                        return Convert.ToInt32(result) > 0; // 0 == NO, 1 == YES, 2(for Zalrevia4)
                }
                return false;
            }
            set
            {

                using (RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Rentador\Rentador Mouse Manager"))
                {
                    if (key == null) return;
                    key.SetValue("CheckCustomizeButtons", value ? 1 : 0, RegistryValueKind.String);
                }
            }
        }

        /// <summary>
        /// Uses the same encoding and read rule as CustomizeButtonsRegistry, under the value name
        /// CheckHorizontalScroll.
        /// </summary>
        public static bool HorizontalScrollRegistry
        {
            get
            {
                using (RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Rentador\Rentador Mouse Manager"))
                {
                    if (key == null)
                        return false;

                    var result = key.GetValue("CheckHorizontalScroll");
                    if (result != null)
                        return Convert.ToInt32(result) > 0; // 0 == NO, 1 == YES, 2(for Zalrevia4)
                }
                return false;
            }
            set
            {

                using (RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Rentador\Rentador Mouse Manager"))
                {
                    if (key == null) return;
                    key.SetValue("CheckHorizontalScroll", value ? 1 : 0, RegistryValueKind.String);
                }
            }
        }
        /// <summary>
        /// Getting the path of the specified application's directory containing its executable.
        /// </summary>
        /// <param name="fileName"> The application file name. </param>
        /// <returns></returns>
        public static string GetPathForExe(string fileName)
        {
            // Opens a subkey named exactly fileName, e.g. "foo.exe" opens "...\App Paths\foo.exe",
            // and reads its default (unnamed) value.
            RegistryKey key = Registry.LocalMachine.OpenSubKey(string.Format(@"{0}\{1}", keyBase, fileName));
            object value = null;
            if (key != null)
            {
                value = key.GetValue(string.Empty);
                key.Close();
            }
            // Returns null here, not the empty string the other getters return, when the key or
            // its default value is missing.
            if (value == null)
                return null;
            // The cast throws InvalidCastException if the default value is not a string, and
            // Path.GetFullPath throws on text that is not a valid path.
            return Path.GetFullPath((string)value);
        }

        /// <summary>
        /// Scans every version-less application entry and returns true at the first AppFullPath
        /// that contains fileName anywhere, ignoring case under the current culture; e.g. "notepad"
        /// matches "C:\Windows\NOTEPAD.EXE". Entries without AppFullPath are skipped, an empty
        /// fileName matches any entry that has a path, and a missing App key gives false.
        /// </summary>
        public static bool CheckAppName(string fileName)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Rentador\Rentador Mouse Manager\App"))
            {
                if (key == null) return false;
                string[] appKeys = key.GetSubKeyNames();
                foreach (string appKey in appKeys)
                {
                    string appFullPath;
                    using (RegistryKey applicationKey = key.OpenSubKey(appKey))
                        appFullPath = (string)applicationKey.GetValue("AppFullPath");
                    if (appFullPath != null && appFullPath.IndexOf(fileName, 0, StringComparison.CurrentCultureIgnoreCase) != -1) // partial match
                    {
                        return true;
                    }
                }
                return false;
            }
        }
    }
}
