/*
 * Reads and writes the mouse manager's settings in the Windows registry under
 * SOFTWARE\Rentador\Rentador Mouse Manager. The settings are split between a machine-wide key in
 * HKLM (install folder, version, product code, first-plugin flag) and a per-user key in HKCU
 * (migration flag, eye comfort, scrolling and button options). Per-application overrides live in
 * App\<name> subkeys, either below a numbered version subkey or, for the mouse-exec variants,
 * directly below the per-user root. Each method opens the keys it needs for one read or write, and
 * no state is kept between calls. The methods before the App region catch every exception and
 * report failure as false, 0 or an empty string; the later ones let registry exceptions reach the
 * caller.
 */
using Microsoft.Win32;
using System;
using System.IO;
using System.Windows.Forms;

namespace BrisaTia
{
    /// <summary>
    /// Boolean flags are written as the strings "1" and "0" and read back through Convert.ToInt32.
    /// That call parses those strings and turns a missing value (null) into 0, so an unset flag
    /// reads as false.
    /// </summary>
    public class RegistryUtils
    {
        public static bool IsApplicationInstalledForCurrentUser()
        {
            try
            {
                // The test is only whether the per-user subkey named 6 exists below the product
                // key; none of its values are read. Any exception, such as a denied open, gives
                // the same false as a missing key.
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Rentador\Rentador Mouse Manager\" + 6))
                {
                    if (key != null)
                    {
                        return true;
                    }
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        public static string GetInstallFolder()
        {
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Rentador\Rentador Mouse Manager"))
                {
                    if (key != null)
                    {
                        // A key without an InstallFolder value makes GetValue return null, so
                        // ToString throws; the catch below turns that into the empty-string
                        // result.
                        return key.GetValue("InstallFolder").ToString();
                    }
                }
            }
            catch (Exception)
            {
                
            }
            return string.Empty;
        }

        public static int GetVersionFromRegistry()
        {
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Rentador\Rentador Mouse Manager"))
                {
                    if (key != null)
                    {
                        // Convert.ToInt32 maps a missing value (null) to 0 and parses a string
                        // value. A non-numeric string throws and also ends in 0 through the catch.
                        return Convert.ToInt32(key.GetValue("Version"));
                    }
                }
            } 
            catch (Exception)
            {
            }
            return 0;
        }

        public static bool SetVersionToRegistry(int version, string productCode)
        {
            try
            {
                // CreateSubKey opens the key for writing and creates it if absent; an exception,
                // such as refused access to HKLM, is caught and reported as false.
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Rentador\Rentador Mouse Manager"))
                {
                    if (key != null)
                    {
                        // Version and ProductCode are written one after the other. If the second
                        // write throws, the first stays in place and false is returned.
                        key.SetValue("Version", version);
                        key.SetValue("ProductCode", productCode);
                        return true;
                    }
                }
            }
            catch (Exception)
            {}
            return false;
        }

        public static int GetVersionFromRegistryLocal()
        {
            try
            {
                // Same value name as GetVersionFromRegistry, but read from the per-user hive, so
                // the two results can differ.
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Rentador\Rentador Mouse Manager"))
                {
                    if (key != null)
                    {
                        int version = Convert.ToInt32(key.GetValue("Version"));
                        // A per-user key whose Version is 0 or missing maps to the ZALREVIA4 model
                        // code. Only a missing key or a failed read returns 0.
                        if (version == 0)
                            return Constants.ModelCodes[Constants.MouseType.ZALREVIA4];
                        else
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
                // Writes only the per-user Version; the machine-wide Version and ProductCode set
                // by SetVersionToRegistry are left unchanged.
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Rentador\Rentador Mouse Manager", RegistryKeyPermissionCheck.ReadWriteSubTree))
                {
                    if (key != null)
                    {
                        key.SetValue("Version", version);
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
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Rentador\Rentador Mouse Manager"))
                {
                    if (key != null)
                    {
                        // The "1" or "0" string written by SetIsFirstPluginToRegistry parses to 1
                        // or 0; a missing value reads as false.
                        return Convert.ToInt32(key.GetValue("IsFirstPlugin")) != 0;
                    }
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
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Rentador\Rentador Mouse Manager"))
                {
                    if (key != null)
                    {
                        key.SetValue("IsFirstPlugin", value ? "1" : "0");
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
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Rentador\Rentador Mouse Manager"))
                {
                    if (key != null)
                    {
                        // Read from HKCU, the hive SetIsMigrationDone writes to; a missing key or
                        // value reads as not done.
                        return Convert.ToInt32(key.GetValue("IsMigrationDone")) != 0;
                    }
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
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Rentador\Rentador Mouse Manager"))
                {
                    if (key != null)
                    {
                        key.SetValue("IsMigrationDone", value ? "1" : "0");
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
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Rentador\Rentador Mouse Manager"))
                {
                    if (key != null)
                    {
                        object value = key.GetValue("ProductCode");
                        // A missing ProductCode value gives an empty string instead of throwing,
                        // the same result as a missing key.
                        return (value == null) ? string.Empty : value.ToString();
                    }
                }
            }
            catch (Exception)
            {
            }
            return string.Empty;
        }

        public static bool SetMouseButtoSwapToRegistry()
        {
            try
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Rentador\Rentador Mouse Manager"))
                {
                    if (key != null)
                    {
                        // Always writes "0" to SwapMouseButtons in the per-user key; the method
                        // takes no argument to choose the value.
                        key.SetValue("SwapMouseButtons", "0");
                        return true;
                    }
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        public static bool DeleteVersionFromRegistry()
        {
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Rentador", true))
                {
                    if (key != null)
                    {
                        // Passing false means a missing product key is not an error. DeleteSubKey
                        // throws InvalidOperationException when the key still has subkeys, and the
                        // catch turns that into false. True means the parent opened and the call
                        // did not throw, even if there was nothing to delete.
                        key.DeleteSubKey(@"Rentador Mouse Manager", false);
                        return true;
                    }
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        #region App Registry Utilities

        public static string GetMouseButtonOption(int productVersion, string optionName, string subPath = "")
        {
            // subPath is appended as it is, so it must start with a backslash to name a child key:
            // version 6 with subPath "\App\x.exe" gives ...\Rentador Mouse Manager\6\App\x.exe.
            // The empty default reads from the version key itself.
            string productVersionKeyPath = @"SOFTWARE\Rentador\Rentador Mouse Manager\" + productVersion + subPath;

            // There is no try/catch here, so registry exceptions reach the caller; only a missing
            // key or value yields an empty string.
            using (RegistryKey productVersionKey = Registry.CurrentUser.OpenSubKey(productVersionKeyPath))
            {
                if (productVersionKey == null)
                {
                    return string.Empty;
                }

                object value = productVersionKey.GetValue(optionName);

                if (value == null)
                {
                    return string.Empty;
                }

                return value.ToString();
            }
        }

        public static void SetMouseButtonOption(int productVersion, string optionName, string value, string forApplication = "")
        {
            string productVersionKeyPath = @"SOFTWARE\Rentador\Rentador Mouse Manager\" + productVersion;

            // A non-empty forApplication sends the write to that version's App\<name> subkey
            // instead of the version key.
            if(forApplication.Length > 0)
            {
                productVersionKeyPath += @"\App\" + forApplication;
            }

            // OpenSubKey does not create keys, so if the version key or its App\<name> key does
            // not exist yet, nothing is written and no error is raised.
            using (RegistryKey productVersionKey = Registry.CurrentUser.OpenSubKey(productVersionKeyPath, true))
            {
                if (productVersionKey != null)
                {
                    productVersionKey.SetValue(optionName, value);
                }
            }
        }

        public static void SetMouseButtonOptionForMouseExec(string optionName, string value, string forApplication = "")
        {
            // Works on the per-user root key itself, with no version number in the path.
            string productVersionKeyPath = @"SOFTWARE\Rentador\Rentador Mouse Manager";

            RegistryKey productVersionKey = Registry.CurrentUser.OpenSubKey(productVersionKeyPath, true);

            if (productVersionKey == null)
            {
                return;
            }

            if (forApplication.Length > 0)
            {
                string specProductVersionKeyPath = @"App\" + forApplication;
                RegistryKey baseKey = productVersionKey;
                // Unlike SetMouseButtonOption, the App\<name> subkey is created when missing. The
                // root handle is closed once the child handle is obtained, and the using below
                // disposes the child.
                productVersionKey = baseKey.CreateSubKey(specProductVersionKeyPath);
                baseKey.Close();
            }

            using (productVersionKey)
            {
                if(productVersionKey != null)
                {
                    productVersionKey.SetValue(optionName, value);
                }
            }
        }

        public static string[] GetSpecificApplications(int productVersion) 
        {
            string productVersionKeyPath = @"SOFTWARE\Rentador\Rentador Mouse Manager\" + productVersion + @"\App\";
            using (RegistryKey productVersionKey = Registry.CurrentUser.OpenSubKey(productVersionKeyPath))
            {
                if (productVersionKey == null)
                {
                    // An empty array rather than null, so callers can enumerate the result without
                    // a null check.
                    return new string[0];
                }
                // These names are the applicationName values that the set methods passed to
                // CreateSubKey.
                return productVersionKey.GetSubKeyNames();
            }
        }

        public static void DeleteAllSpecificApplications(int productVersion) 
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Rentador\Rentador Mouse Manager\" + productVersion, true))
            // A missing version key, like a missing App key, leaves nothing to delete.
            using (RegistryKey appKey = key == null ? null : key.OpenSubKey("App", true))
            {
                if (appKey != null) 
                {
                    // The App handle above only shows that the subkey exists. DeleteSubKeyTree on
                    // the parent removes App together with every application subkey under it.
                    key.DeleteSubKeyTree("App");
                }
            }
        }

        //Specific app for mouse exe 
        public static void DeleteAllSpecificApplicationsForMouseExec()
        {
            // Same steps as DeleteAllSpecificApplications, but for the App key directly under the
            // per-user root.
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Rentador\Rentador Mouse Manager", true))
            using (RegistryKey appKey = key == null ? null : key.OpenSubKey("App", true))
            {
                if (appKey != null)
                {
                    key.DeleteSubKeyTree("App");
                }
            }
        }

        public static void DeleteSpecificApplicationForMouseExec(string applicationName)
        {
            // Opened writable because deleting a child key needs it; a missing App key returns
            // without doing anything.
            RegistryKey productVersionKey = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Rentador\Rentador Mouse Manager\App\", true);
            if (productVersionKey != null)
            {
                // DeleteSubKeyTree throws ArgumentException when applicationName has no subkey,
                // and nothing here catches it.
                productVersionKey.DeleteSubKeyTree(applicationName);
            }
        }

        public static void DeleteSpecificApplication(int productVersion, string applicationName) 
        {
            // Version-specific counterpart of DeleteSpecificApplicationForMouseExec, with the same
            // behaviour when the App key or the named subkey is missing.
            RegistryKey productVersionKey = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Rentador\Rentador Mouse Manager\" + productVersion + @"\App\", true);
            if (productVersionKey != null) 
            {
                productVersionKey.DeleteSubKeyTree(applicationName);
            }
        }

        public static string GetSpecificApplicationFullPath(int productVersion, string applicationName)
        {
            // Returns the AppFullPath value written by SetSpecificApplicationFullPath, or an empty
            // string when either the application key or the value is absent.
            string productVersionKeyPath = @"SOFTWARE\Rentador\Rentador Mouse Manager\" + productVersion + @"\App\" + applicationName;
            using (RegistryKey productVersionKey = Registry.CurrentUser.OpenSubKey(productVersionKeyPath))
            {
                if (productVersionKey == null)
                {
                    return string.Empty;
                }
                object value = productVersionKey.GetValue("AppFullPath");
                if (value == null)
                {
                    return string.Empty;
                }
                return value.ToString();
            }
        }

        /// <summary>
        /// There are three outcomes. No application key gives false, and a key without an Enabled
        /// value gives true. Otherwise the stored string is parsed, so "0" gives false and "1"
        /// gives true.
        /// </summary>
        public static bool GetSpecificApplicationEnableStatus(int productVersion, string applicationName)
        {
            string productVersionKeyPath = @"SOFTWARE\Rentador\Rentador Mouse Manager\" + productVersion + @"\App\" + applicationName;
            using (RegistryKey productVersionKey = Registry.CurrentUser.OpenSubKey(productVersionKeyPath))
            {
                if (productVersionKey == null)
                {
                    return false;
                }
                object regValue = productVersionKey.GetValue("Enabled");
                if (regValue != null)
                {
                    return (Convert.ToInt32(regValue) != 0);
                }
                return true;
            }
        }

        public static void SetSpecificApplicationEnableStatus(int productVersion, string applicationName, bool value)
        {
            RegistryKey productVersionKey;
            // Version 0 selects the per-user root, the same layout that CheckAppName and the
            // MouseExec methods use; any other number selects that version's subkey.
            if(productVersion == 0){
                productVersionKey = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Rentador\Rentador Mouse Manager\", true);
            }else{
                productVersionKey = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Rentador\Rentador Mouse Manager\" + productVersion, true);
            }
            // The version or root key must already exist; only App and the application subkey
            // below it are created.
            if (productVersionKey == null)
            {
                return;
            }
            using (productVersionKey)
            using (RegistryKey appKey = productVersionKey.CreateSubKey("App"))
            using (RegistryKey applicationKey = appKey.CreateSubKey(applicationName))
            {
                if (applicationKey != null)
                {
                    // Stored as the string "1" or "0", which GetSpecificApplicationEnableStatus
                    // parses with Convert.ToInt32.
                    applicationKey.SetValue("Enabled", value ? "1" : "0");
                }
            }
        }

        public static void SetSpecificApplicationFullPath(int productVersion, string applicationName, string value)
        {
            RegistryKey productVersionKey;
            // Same key selection as SetSpecificApplicationEnableStatus: 0 targets the per-user
            // root, any other number its version subkey.
            if (productVersion == 0)
            {
                productVersionKey = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Rentador\Rentador Mouse Manager\", true);
            }
            else
            {
                productVersionKey = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Rentador\Rentador Mouse Manager\" + productVersion, true);
            }
            if (productVersionKey == null)
            {
                return;
            }
            using (productVersionKey)
            using (RegistryKey appKey = productVersionKey.CreateSubKey("App"))
            using (RegistryKey applicationKey = appKey.CreateSubKey(applicationName))
            {
                if (applicationKey != null)
                {
                    // CheckAppName and GetSpecificApplicationFullPath read this value back.
                    applicationKey.SetValue("AppFullPath", value);
                }
            }
        }

        #endregion

        #region Eye Comfort Registry

        /// <summary>
        /// Same per-user root path that the earlier methods spell out literally; all eye comfort
        /// and scrolling properties below use it.
        /// </summary>
        private const string ZALREVIA_MM_PATH = @"SOFTWARE\Rentador\Rentador Mouse Manager";
        private const string EYE_COMFORT_REGISTRY = @"EyeComfort";
        private const string EYE_COMFORT_HIDE_POPUPS = @"EyeComfortHidePopups";
        private const string EYE_COMFORT_COLOR = @"EyeComfortColor";

        /// <summary>
        /// Reads 0xFF when the per-user key or the EyeComfort value is missing, so 0xFF, not 0, is
        /// what an unset setting returns.
        /// </summary>
        public static int EyeComfortSettings
        {
            get
            {
                using (RegistryKey keySubValue = Registry.CurrentUser.OpenSubKey(ZALREVIA_MM_PATH))
                {
                    if (keySubValue == null)
                    {                    
                        return 0xFF;
                    }
                    object value = keySubValue.GetValue(EYE_COMFORT_REGISTRY);
                    if (value != null)
                    {
                        return Convert.ToInt32(value);
                    }
                }
                return 0xFF;
            }

            set
            {
                // The setter opens the key without creating it, so if the per-user root does not
                // exist yet the value is not saved. The value is stored as a DWORD, which
                // Convert.ToInt32 reads back directly.
                using (RegistryKey keySubValue = Registry.CurrentUser.OpenSubKey(ZALREVIA_MM_PATH, true))
                {
                    if (keySubValue != null)
                    {
                        keySubValue.SetValue(EYE_COMFORT_REGISTRY, value, RegistryValueKind.DWord);
                    }
                }
            }
        }

        public static bool EyeComfortHidePopupsRegistry
        {
            get
            {
                using (RegistryKey keySubValue = Registry.CurrentUser.OpenSubKey(ZALREVIA_MM_PATH))
                {
                    if (keySubValue != null)
                    {
                        // A missing key or value reads as false; the "1" or "0" string from the
                        // setter is parsed by Convert.ToInt32.
                        object regValue = keySubValue.GetValue(EYE_COMFORT_HIDE_POPUPS);
                        if (regValue != null)
                        {
                            return Convert.ToInt32(regValue) != 0;
                        }
                    }
                }
                return  false;
            }
            set
            {
                using (RegistryKey keySubValue = Registry.CurrentUser.CreateSubKey(ZALREVIA_MM_PATH))
                {
                    if (keySubValue != null)
                    {
                        keySubValue.SetValue(EYE_COMFORT_HIDE_POPUPS, value ? "1" : "0");
                    }
                }
            }
        }

        public static int EyeComfortColorRegistry
        {
            get
            {
                using (RegistryKey keySubValue = Registry.CurrentUser.OpenSubKey(ZALREVIA_MM_PATH))
                {
                    if (keySubValue != null)
                    {
                        object value = keySubValue.GetValue(EYE_COMFORT_COLOR);
                        if (value != null)
                        {
                            // There is no try/catch, so a stored value that is not a number makes
                            // Convert.ToInt32 throw to the caller; an unset colour reads as 0.
                            return Convert.ToInt32(value);
                        }
                    }
                }
                return 0;
            }

            set
            {
                using (RegistryKey keySubValue = Registry.CurrentUser.CreateSubKey(ZALREVIA_MM_PATH))
                {
                    if (keySubValue != null)
                    {
                        // Stored as a string value, so 5 becomes "5"; the getter parses it back.
                        keySubValue.SetValue(EYE_COMFORT_COLOR, value, RegistryValueKind.String);
                    }
                }
            }
        }

        #endregion

        #region Scrolling Registry

        private const string SCROLL_ACC_LIMIT_REGISTRY = @"ScrollAccelerationLimit";

        public static uint ScrollAccelerationLimit
        {
            get
            {
                using (RegistryKey keySubValue = Registry.CurrentUser.OpenSubKey(ZALREVIA_MM_PATH))
                {
                    if (keySubValue != null)
                    {
                        object value = keySubValue.GetValue(SCROLL_ACC_LIMIT_REGISTRY);
                        if (value != null)
                        {
                            // Convert.ToUInt32 parses the string written by the setter. A stored
                            // negative or non-numeric string throws OverflowException or
                            // FormatException to the caller.
                            return Convert.ToUInt32(value);
                        }
                    }
                }
                return 0;
            }

            set
            {
                using (RegistryKey keySubValue = Registry.CurrentUser.CreateSubKey(ZALREVIA_MM_PATH))
                {
                    if (keySubValue != null)
                    {
                        // A uint is written with RegistryValueKind.String, so 300 is stored as
                        // "300".
                        keySubValue.SetValue(SCROLL_ACC_LIMIT_REGISTRY, value, RegistryValueKind.String);
                    }
                }
            }
        }

        public static bool CustomizeButtonsRegistry
        {
            get 
            {
                using (RegistryKey keySubValue = Registry.CurrentUser.OpenSubKey(ZALREVIA_MM_PATH))
                {
                    if (keySubValue != null)
                    {
                        object value = keySubValue.GetValue("CheckCustomizeButtons");
                        if (value != null)
                        {
                            // Tested with > 0, so a stored negative number reads as false, as do 0
                            // and a missing value.
                            return Convert.ToInt32(value) > 0;
                        }
                    }
                }
                return false;
            }
            set 
            {
                using (RegistryKey keySubValue = Registry.CurrentUser.CreateSubKey(ZALREVIA_MM_PATH))
                {
                    if (keySubValue != null)
                    {
                        // The int 1 or 0 is written as the string "1" or "0", which the getter
                        // parses.
                        keySubValue.SetValue("CheckCustomizeButtons", value ? 1 : 0, RegistryValueKind.String);
                    }
                }
            }
        }

        public static bool HorizontalScrollRegistry
        {
            get
            {
                using (RegistryKey keySubValue = Registry.CurrentUser.OpenSubKey(ZALREVIA_MM_PATH))
                {
                    if (keySubValue != null)
                    {
                        object value = keySubValue.GetValue("CheckHorizontalScroll");
                        if (value != null)
                        {
                            // Same encoding as CustomizeButtonsRegistry: a "1" or "0" string, read
                            // back with > 0.
                            return Convert.ToInt32(value) > 0;
                        }
                    }
                }
                return false;
            }
            set
            {
                using (RegistryKey keySubValue = Registry.CurrentUser.CreateSubKey(ZALREVIA_MM_PATH))
                {
                    if (keySubValue != null)
                    {
                        keySubValue.SetValue("CheckHorizontalScroll", value ? 1 : 0, RegistryValueKind.String);
                    }
                }
            }
        }

        #endregion

        #region Utilities

        /// <summary>
        /// The Windows App Paths key under HKLM, where each registered executable has a subkey
        /// named after its file name.
        /// </summary>
        private const string keyBase = @"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths";

        public static string GetPathForExe(string fileName)
        {
            // fileName is the executable's file name, so "foo.exe" opens App Paths\foo.exe.
            RegistryKey key = Registry.LocalMachine.OpenSubKey(string.Format(@"{0}\{1}", keyBase, fileName));

            object value = null;
            if (key != null)
            {
                // The unnamed default value of that subkey holds the executable's path.
                value = key.GetValue(string.Empty);
                key.Close();
            }
            // A missing subkey and a missing default value both give null, not an empty string.
            if (value == null)
                return null;

            // The cast needs a string value; GetFullPath turns the stored path into an absolute
            // one.
            return Path.GetFullPath((string)value);
        }

        #endregion

        #region CheckApps 

        public static bool CheckAppName(string fileName)
        {
            // Only App subkeys directly under the per-user root are searched, the ones written
            // with version 0 or by the MouseExec setters; version-numbered App keys are not looked
            // at.
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Rentador\Rentador Mouse Manager\App"))
            {
                if (key == null)
                    return false;

                string[] subKeys = key.GetSubKeyNames();

                foreach (string productVersionName in subKeys)
                {
                    string filePathName;
                    // The cast throws InvalidCastException if AppFullPath is not a string kind;
                    // the set methods write it as a string.
                    using (RegistryKey applicationKey = key.OpenSubKey(productVersionName))
                        filePathName = (string)applicationKey.GetValue("AppFullPath");
                    // This is a case-insensitive substring test under the current culture, not an
                    // equality test: fileName "edit" matches an AppFullPath ending in
                    // "TextEditor.exe". Subkeys without AppFullPath are skipped.
                    if (filePathName != null && filePathName.IndexOf(fileName, 0, StringComparison.CurrentCultureIgnoreCase) != (-1))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        #endregion
    }
}
