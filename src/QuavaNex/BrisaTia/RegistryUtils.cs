/*
 * Reads and writes this product's settings in the Windows registry. Install-wide values live under
 * HKLM, per-user preferences and per-application overrides live under HKCU, and one lookup reads
 * the system App Paths key. Every call opens its own key, acts on it and releases it, so calls
 * share no state and need no order beyond a key existing before the methods that only open it. The
 * install, version and flag methods catch every exception and return a default, but the option,
 * per-application and property accessors do not. Flags are written as string values "0"/"1" and
 * read back through Convert, so a missing value converts to 0.
 */
using Microsoft.Win32;
using System;
using System.IO;

namespace BrisaTia
{
    /// <summary>
    /// Settings live under HKCU and HKLM "SOFTWARE\Rentador\Rentador Mouse Manager". Per-application
    /// overrides use two layouts: "&lt;productVersion&gt;\App\&lt;name&gt;" and, for the
    /// ForMouseExec methods and CheckAppName, "App\&lt;name&gt;" directly under the root key.
    /// </summary>
    public class RegistryUtils
    {
        // Returns true if the program was installed for current user
        public static bool IsApplicationInstalledForCurrentUser()
        {
            try
            {
                // Only checks whether a subkey named 6 exists under the HKCU root, which opens
                // "...\Rentador Mouse Manager\6"; no values are read. A security or access failure
                // is caught and reported as not installed.
                using (RegistryKey registryKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Rentador\\Rentador Mouse Manager\\" + 6))
                    return registryKey != null;
            }
            catch (Exception)
            {
                return false;
            }
        }

        // Returns the installation directory of Rentador Mouse Manager
        public static string GetInstallFolder()
        {
            try
            {
                using (RegistryKey registryKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Rentador\\Rentador Mouse Manager"))
                {
                    // If InstallFolder is absent, GetValue returns null and ToString throws; the
                    // catch below turns that into an empty result.
                    if (registryKey != null)
                        return registryKey.GetValue("InstallFolder").ToString();
                }
            }
            catch (Exception)
            {
            }
            // Reached when the key is missing or any step threw, so callers cannot tell "not
            // installed" from "unreadable".
            return string.Empty;
        }

        // Returns the product version number (can be used for old version dectection)
        public static int GetVersionFromRegistry()
        {
            try
            {
                using (RegistryKey registryKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Rentador\\Rentador Mouse Manager"))
                {
                    // Convert.ToInt32 maps a missing (null) value to 0 and parses string values,
                    // so a non-numeric string throws and falls through to 0.
                    if (registryKey != null)
                        return Convert.ToInt32(registryKey.GetValue("Version"));
                }
            }
            catch (Exception)
            {
            }
            return 0;
        }

        /// <summary>
        /// Writes Version and ProductCode together under HKLM, creating the root key if needed;
        /// this usually needs elevated rights, and a denied write returns false instead of
        /// throwing.
        /// </summary>
        public static bool SetVersionToRegistry(int version, string productCode)
        {
            try
            {
                using (RegistryKey registryKey = Registry.LocalMachine.CreateSubKey("SOFTWARE\\Rentador\\Rentador Mouse Manager"))
                {
                    if (registryKey != null)
                    {
                        // Stored as a DWORD because an int is passed without an explicit kind;
                        // GetVersionFromRegistry reads it back with Convert.
                        registryKey.SetValue("Version", version);
                        registryKey.SetValue("ProductCode", productCode);
                        return true;
                    }
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        public static int GetVersionFromRegistryLocal()
        {
            try
            {
                using (RegistryKey registryKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Rentador\\Rentador Mouse Manager"))
                {
                    if (registryKey != null)
                    {
                        int version = Convert.ToInt32(registryKey.GetValue("Version"));
                        // Under HKCU, a missing or zero Version maps to the ZALREVIA4 model code. A
                        // result of 0 therefore means only that the key itself is absent or
                        // unreadable.
                        if (version == 0)
                            return Constants.ModelCodes[Constants.MouseType.ZALREVIA4];
                        return version;
                    }
                }
            }
            catch (Exception)
            {
            }
            return 0;
        }

        public static bool SetVersionToRegistryLocal(int version)
        {
            try
            {
                // The HKCU copy of Version is kept apart from the HKLM one written by
                // SetVersionToRegistry; ReadWriteSubTree keeps the returned handle writable.
                using (RegistryKey registryKey = Registry.CurrentUser.CreateSubKey("SOFTWARE\\Rentador\\Rentador Mouse Manager", RegistryKeyPermissionCheck.ReadWriteSubTree))
                {
                    if (registryKey != null)
                    {
                        registryKey.SetValue("Version", version);
                        return true;
                    }
                }
            }
            catch (Exception)
            {
            }
            return false;
        }


        public static bool GetIsFirstPluginFromRegistry()
        {
            try
            {
                using (RegistryKey registryKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Rentador\\Rentador Mouse Manager"))
                {
                    // Any nonzero number counts as true, so the "1" written by
                    // SetIsFirstPluginToRegistry reads back as true and a missing value as false.
                    if (registryKey != null)
                        return Convert.ToInt32(registryKey.GetValue("IsFirstPlugin")) != 0;
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        public static bool SetIsFirstPluginToRegistry(bool value)
        {
            try
            {
                using (RegistryKey registryKey = Registry.LocalMachine.CreateSubKey("SOFTWARE\\Rentador\\Rentador Mouse Manager"))
                {
                    if (registryKey != null)
                    {
                        // Written as a string, not a DWORD; the getter's Convert.ToInt32 parses
                        // "0" or "1".
                        registryKey.SetValue("IsFirstPlugin", !value ? "0" : "1");
                        return true;
                    }
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        public static bool GetIsMigrationDone()
        {
            try
            {
                using (RegistryKey registryKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Rentador\\Rentador Mouse Manager"))
                {
                    // Same read rule as the HKLM first-plugin flag, but per user, so each Windows
                    // account tracks its own migration state.
                    if (registryKey != null)
                        return Convert.ToInt32(registryKey.GetValue("IsMigrationDone")) != 0;
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        public static bool SetIsMigrationDone(bool value)
        {
            try
            {
                using (RegistryKey registryKey = Registry.CurrentUser.CreateSubKey("SOFTWARE\\Rentador\\Rentador Mouse Manager"))
                {
                    if (registryKey != null)
                    {
                        registryKey.SetValue("IsMigrationDone", !value ? "0" : "1");
                        return true;
                    }
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        public static string GetProductCodeFromRegistry()
        {
            try
            {
                using (RegistryKey registryKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Rentador\\Rentador Mouse Manager"))
                {
                    if (registryKey != null)
                    {
                        // Unlike GetInstallFolder, a missing value is handled here without relying
                        // on the exception.
                        object val = registryKey.GetValue("ProductCode");
                        return val == null ? string.Empty : val.ToString();
                    }
                }
            }
            catch (Exception)
            {
            }
            return string.Empty;
        }

        // Reset the mouse button swap setting in registry
        public static bool SetMouseButtoSwapToRegistry()
        {
            try
            {
                // Always writes the string "0", creating the HKCU root key if it does not exist
                // yet.
                using (RegistryKey registryKey = Registry.CurrentUser.CreateSubKey("SOFTWARE\\Rentador\\Rentador Mouse Manager"))
                {
                    if (registryKey != null)
                    {
                        registryKey.SetValue("SwapMouseButtons", "0");
                        return true;
                    }
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        // Delete all product version data from registry
        public static bool DeleteVersionFromRegistry()
        {
            try
            {
                // The parent key is opened writable because deletion is done through it.
                using (RegistryKey registryKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Rentador", true))
                {
                    if (registryKey != null)
                    {
                        // With throwOnMissing false an absent key still returns true; a key that
                        // still has subkeys makes DeleteSubKey throw, which the catch turns into
                        // false.
                        registryKey.DeleteSubKey("Rentador Mouse Manager", false);
                        return true;
                    }
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        // Get mouse button option from current user registry
        public static string GetMouseButtonOption(int productVersion, string optionName, string subPath = "")
        {
            // subPath is appended with no separator, so it must start with a backslash: version 3
            // with subPath "\\App\\tool.exe" opens "...\Rentador Mouse Manager\3\App\tool.exe". No
            // exceptions are caught here.
            string name = "SOFTWARE\\Rentador\\Rentador Mouse Manager\\" + productVersion + subPath;
            using (RegistryKey registryKey = Registry.CurrentUser.OpenSubKey(name))
            {
                if (registryKey == null)
                    return string.Empty;
                object val = registryKey.GetValue(optionName);
                if (val == null)
                    return string.Empty;
                return val.ToString();
            }
        }

        // Set mouse button option
        public static void SetMouseButtonOption(int productVersion, string optionName, string value, string forApplication = "")
        {
            // With no application the value goes on the version key; otherwise it goes on
            // "<version>\App\<name>".
            string name = "SOFTWARE\\Rentador\\Rentador Mouse Manager\\" + productVersion;
            if (forApplication.Length != 0)
                name = name + "\\App\\" + forApplication;
            // The key is only opened, never created, so writing to an application that has no
            // subkey yet is silently skipped.
            using (RegistryKey registryKey = Registry.CurrentUser.OpenSubKey(name, true))
            {
                if (registryKey == null)
                    return;
                registryKey.SetValue(optionName, value);
            }
        }

        public static void SetMouseButtonOptionForMouseExec(string optionName, string value, string forApplication = "")
        {
            // This variant uses the root key with no version segment, and the root must already
            // exist.
            RegistryKey registryKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Rentador\\Rentador Mouse Manager", true);
            if (registryKey == null)
                return;
            if (forApplication.Length != 0)
            {
                // Unlike SetMouseButtonOption, the "App\<name>" subkey is created when missing.
                string name = "App\\" + forApplication;
                RegistryKey baseKey = registryKey;
                registryKey = baseKey.CreateSubKey(name);
                // The root handle is released right after the child is obtained; from here
                // registryKey refers to the child.
                baseKey.Close();
            }
            // Disposes whichever key was finally used: the root when no application was given, or
            // the created child.
            using (registryKey)
            {
                if (registryKey == null)
                    return;
                registryKey.SetValue(optionName, value);
            }
        }

        // Get a list of specific application name that has been overrode, the names are application names not application path
        public static string[] GetSpecificApplications(int productVersion)
        {
            // Returns the raw subkey names, which are the application names used as keys by the
            // other per-application methods; a missing App key gives an empty array.
            string name = "SOFTWARE\\Rentador\\Rentador Mouse Manager\\" + productVersion + "\\App\\";
            using (RegistryKey registryKey = Registry.CurrentUser.OpenSubKey(name))
            {
                if (registryKey == null)
                    return new string[0];
                return registryKey.GetSubKeyNames();
            }
        }

        public static void DeleteAllSpecificApplications(int productVersion)
        {
            // appKey is opened only to confirm that App exists before the delete, so a missing
            // version key or App key is a silent no-op.
            using (RegistryKey registryKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Rentador\\Rentador Mouse Manager\\" + productVersion, true))
            using (RegistryKey appKey = registryKey == null ? null : registryKey.OpenSubKey("App", true))
            {
                if (appKey == null)
                    return;
                // Removes App and every application subkey under it for this version, leaving the
                // other version values in place.
                registryKey.DeleteSubKeyTree("App");
            }
        }

        public static void DeleteAllSpecificApplicationsForMouseExec()
        {
            using (RegistryKey registryKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Rentador\\Rentador Mouse Manager", true))
            using (RegistryKey appKey = registryKey == null ? null : registryKey.OpenSubKey("App", true))
            {
                if (appKey == null)
                    return;
                // Same as the versioned delete, but for the root-level App layout used by the
                // ForMouseExec methods.
                registryKey.DeleteSubKeyTree("App");
            }
        }

        public static void DeleteSpecificApplicationForMouseExec(string applicationName)
        {
            // Targets the root-level App key; if it is missing the call returns without deleting.
            RegistryKey registryKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Rentador\\Rentador Mouse Manager\\App\\", true);
            if (registryKey == null)
                return;
            // No catch is used here, so an exception from DeleteSubKeyTree, for example for a name
            // that is not present, reaches the caller.
            registryKey.DeleteSubKeyTree(applicationName);
        }

        public static void DeleteSpecificApplication(int productVersion, string applicationName)
        {
            // Versioned counterpart of DeleteSpecificApplicationForMouseExec, with the same rule
            // that exceptions reach the caller.
            RegistryKey registryKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Rentador\\Rentador Mouse Manager\\" + productVersion + "\\App\\", true);
            if (registryKey == null)
                return;
            registryKey.DeleteSubKeyTree(applicationName);
        }

        // Get specific application exe full path
        public static string GetSpecificApplicationFullPath(int productVersion, string applicationName)
        {
            // Reads AppFullPath, which SetSpecificApplicationFullPath writes; a missing key or
            // value gives an empty string.
            string name = "SOFTWARE\\Rentador\\Rentador Mouse Manager\\" + productVersion + "\\App\\" + applicationName;
            using (RegistryKey registryKey = Registry.CurrentUser.OpenSubKey(name))
            {
                if (registryKey == null)
                    return string.Empty;
                object val = registryKey.GetValue("AppFullPath");
                if (val == null)
                    return string.Empty;
                return val.ToString();
            }
        }

        /// <summary>
        /// An application with no subkey counts as disabled, but one whose subkey lacks Enabled
        /// counts as enabled.
        /// </summary>
        public static bool GetSpecificApplicationEnableStatus(int productVersion, string applicationName)
        {
            string name = "SOFTWARE\\Rentador\\Rentador Mouse Manager\\" + productVersion + "\\App\\" + applicationName;
            using (RegistryKey registryKey = Registry.CurrentUser.OpenSubKey(name))
            {
                if (registryKey == null)
                    return false;
                object val = registryKey.GetValue("Enabled");
                if (val != null)
                    return Convert.ToInt32(val) != 0;
                // This is the default for an override that exists but was never toggled.
                return true;
            }
        }

        public static void SetSpecificApplicationEnableStatus(int productVersion, string applicationName, bool value)
        {
            RegistryKey registryKey;
            // A productVersion of 0 selects the root-level App layout shared with the ForMouseExec
            // methods; any other value selects "<version>\App".
            if (productVersion == 0)
            {
                registryKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Rentador\\Rentador Mouse Manager\\", true);
            }
            else
            {
                registryKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Rentador\\Rentador Mouse Manager\\" + productVersion, true);
            }
                
            // The base key is only opened, so it must already exist; App and the application
            // subkey below are created on demand.
            if (registryKey == null)
                return;
            using (registryKey)
            using (RegistryKey appKey = registryKey.CreateSubKey("App"))
            using (RegistryKey applicationKey = appKey.CreateSubKey(applicationName))
            {
                if (applicationKey == null)
                    return;
                // Stored as "0"/"1"; GetSpecificApplicationEnableStatus parses it with
                // Convert.ToInt32.
                applicationKey.SetValue("Enabled", !value ? "0" : "1");
            }
        }

        public static void SetSpecificApplicationFullPath(int productVersion, string applicationName, string value)
        {
            RegistryKey registryKey;
            // Uses the same version-0 rule as SetSpecificApplicationEnableStatus, so the path
            // lands where CheckAppName or GetSpecificApplicationFullPath will look for it.
            if (productVersion == 0)
            {
                registryKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Rentador\\Rentador Mouse Manager\\", true);
            }
            else
            {
                registryKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Rentador\\Rentador Mouse Manager\\" + productVersion, true);
            }
            if (registryKey == null)
                return;
            using (registryKey)
            using (RegistryKey appKey = registryKey.CreateSubKey("App"))
            using (RegistryKey applicationKey = appKey.CreateSubKey(applicationName))
            {
                if (applicationKey == null)
                    return;
                applicationKey.SetValue("AppFullPath", value);
            }
        }

        public static int EyeComfortSettings
        {
            get
            {
                using (RegistryKey registryKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Rentador\\Rentador Mouse Manager", false))
                {
                    // 255 is the default both when the root key is missing and when the value is
                    // absent.
                    if (registryKey == null)
                        return 255;
                    object val = registryKey.GetValue("EyeComfort");
                    if (val != null)
                        return Convert.ToInt32(val);
                }
                return 255;
            }
            set
            {
                // Unlike the other property setters, this one only opens the key and does not
                // create it, so nothing is written before the root exists.
                using (RegistryKey registryKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Rentador\\Rentador Mouse Manager", true))
                {
                    if (registryKey == null)
                        return;
                    // Forced to DWORD; the getter's Convert.ToInt32 reads it back unchanged.
                    registryKey.SetValue("EyeComfort", value, RegistryValueKind.DWord);
                }
            }
        }

        public static bool EyeComfortHidePopupsRegistry
        {
            get
            {
                using (RegistryKey registryKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Rentador\\Rentador Mouse Manager"))
                {
                    // Missing key or value reads as false; any nonzero number reads as true.
                    if (registryKey == null)
                        return false;
                    object val = registryKey.GetValue("EyeComfortHidePopups");
                    if (val != null)
                        return Convert.ToInt32(val) != 0;
                }
                return false;
            }
            set
            {
                using (RegistryKey registryKey = Registry.CurrentUser.CreateSubKey("SOFTWARE\\Rentador\\Rentador Mouse Manager"))
                {
                    if (registryKey == null)
                        return;
                    registryKey.SetValue("EyeComfortHidePopups", !value ? "0" : "1");
                }
            }
        }

        public static int EyeComfortColorRegistry
        {
            get
            {
                using (RegistryKey registryKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Rentador\\Rentador Mouse Manager"))
                {
                    if (registryKey == null)
                        return 0;
                    object val = registryKey.GetValue("EyeComfortColor");
                    if (val != null)
                        return Convert.ToInt32(val);
                }
                return 0;
            }
            set
            {
                using (RegistryKey registryKey = Registry.CurrentUser.CreateSubKey("SOFTWARE\\Rentador\\Rentador Mouse Manager"))
                {
                    if (registryKey == null)
                        return;
                    // The int is stored as a REG_SZ string, for example 3 becomes "3", and the
                    // getter parses it back with Convert.ToInt32, so a non-numeric string edited
                    // in by hand throws here.
                    registryKey.SetValue("EyeComfortColor", value, RegistryValueKind.String);
                }
            }
        }

        /// <summary>
        /// Stored as text in the same way as the color value; Convert.ToUInt32 throws on a negative
        /// or non-numeric string, and no catch is used.
        /// </summary>
        public static uint ScrollAccelerationLimit
        {
            get
            {
                using (RegistryKey registryKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Rentador\\Rentador Mouse Manager"))
                {
                    if (registryKey == null)
                        return 0U;
                    object val = registryKey.GetValue("ScrollAccelerationLimit");
                    if (val != null)
                        return Convert.ToUInt32(val);
                }
                return 0U;
            }
            set
            {
                using (RegistryKey registryKey = Registry.CurrentUser.CreateSubKey("SOFTWARE\\Rentador\\Rentador Mouse Manager"))
                {
                    if (registryKey == null)
                        return;
                    registryKey.SetValue("ScrollAccelerationLimit", value, RegistryValueKind.String);
                }
            }
        }

        /// <summary>
        /// Determine if should display button customization section, default is false
        /// Registry can be edited to override this if there is need
        /// </summary>
        public static bool CustomizeButtonsRegistry
        {
            get
            {
                using (RegistryKey registryKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Rentador\\Rentador Mouse Manager"))
                {
                    if (registryKey == null)
                        return false;
                    object val = registryKey.GetValue("CheckCustomizeButtons");
                    if (val != null)
                        return Convert.ToInt32(val) > 0;
                }
                return false;
            }
            set
            {
                using (RegistryKey registryKey = Registry.CurrentUser.CreateSubKey("SOFTWARE\\Rentador\\Rentador Mouse Manager"))
                {
                    if (registryKey == null)
                        return;
                    // The value 1 or 0 is written as the string "1" or "0" because the kind is
                    // String.
                    registryKey.SetValue("CheckCustomizeButtons", value ? 1 : 0, RegistryValueKind.String);
                }
            }      
        }

        /// <summary>
        /// Determine if current mouse support horizontal scroll, default is false
        /// Registry can be edited to override this if there is need
        /// </summary>
        public static bool HorizontalScrollRegistry
        {
            get
            {
                using (RegistryKey registryKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Rentador\\Rentador Mouse Manager"))
                {
                    if (registryKey == null)
                        return false;
                    object val = registryKey.GetValue("CheckHorizontalScroll");
                    // Same rule as CustomizeButtonsRegistry: only values above zero count as true.
                    if (val != null)
                        return Convert.ToInt32(val) > 0;
                }
                return false;
            }
            set
            {
                using (RegistryKey registryKey = Registry.CurrentUser.CreateSubKey("SOFTWARE\\Rentador\\Rentador Mouse Manager"))
                {
                    if (registryKey == null)
                        return;
                    registryKey.SetValue("CheckHorizontalScroll", value ? 1 : 0, RegistryValueKind.String);
                }
            }
        }

        /// <summary>
        /// This is the system App Paths key, where each executable name is a subkey whose default
        /// value holds its full path.
        /// </summary>
        private const string keyBase = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\App Paths";

        public static string GetPathForExe(string fileName)
        {
            // For example, "tool.exe" opens "...\App Paths\tool.exe" under HKLM.
            RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(string.Format("{0}\\{1}", keyBase, fileName));
            object val = null;
            if (registryKey != null)
            {
                // The empty name reads the key's default value, where App Paths stores the path.
                val = registryKey.GetValue(string.Empty);
                registryKey.Close();
            }
            // Null means the executable has no App Paths entry or no default value.
            if (val == null)
                return null;
            // The cast requires a string value, and GetFullPath normalizes it into an absolute
            // path.
            return Path.GetFullPath((string)val);
        }

        public static bool CheckAppName(string fileName)
        {
            // Only the root-level App layout is searched; versioned "<version>\App" overrides are
            // not.
            using (RegistryKey registryKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Rentador\\Rentador Mouse Manager\\App"))
            {
                if (registryKey == null)
                    return false;
                // Each override subkey is opened in turn, and its stored full path is compared
                // with fileName.
                foreach (string subKeyName in registryKey.GetSubKeyNames())
                {
                    string fullPath;
                    using (RegistryKey subKey = registryKey.OpenSubKey(subKeyName))
                        fullPath = (string)subKey.GetValue("AppFullPath");
                    // This is a case-insensitive substring match, not an exact name match, so
                    // fileName "calc" matches "C:\Tools\Calc.exe"; an entry without AppFullPath is
                    // skipped.
                    if (fullPath != null && fullPath.IndexOf(fileName, 0, StringComparison.CurrentCultureIgnoreCase) != -1)
                        return true;
                }
                // Also returned when App exists but has no subkeys.
                return false;
            }
        }
    }
}
