/*
 * Reads and writes the mouse manager's settings in the Windows registry. Machine-wide values
 * (install folder, version, product code, first-plugin flag) live under HKLM. Per-user values
 * (detected model, migration flag, button options, per-application overrides, eye comfort and
 * scroll settings) live under the same path in HKCU. Per-user button data sits in two trees: a
 * numbered subkey per product version, and the base key itself, which the ForMouseExec methods and
 * a productVersion of 0 use. Each tree keeps per-application entries under App\<name>. Flags are
 * written as "0"/"1" strings and read back through Convert.ToInt32, so string and DWORD values
 * both read correctly.
 */
using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;
using CustomLogger;

namespace BrisaTia
{
    /// <summary>
    /// Every member is static, and each call opens and disposes its own key, so no registry handle
    /// is held between calls. Only the install, version, plugin, migration, product code, swap and
    /// delete methods catch exceptions. They write the message to debug output and return false, 0
    /// or an empty string. All other members let exceptions reach the caller.
    /// </summary>
    public class RegistryUtils
    {
        /// <summary>
        /// Under HKLM, each subkey of this key is named after an executable, and its unnamed
        /// default value holds that executable's path. Only GetPathForExe reads it.
        /// </summary>
        const string keyBase = @"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths";
        /// <summary>
        /// True only when the per-user subkey named 6 under the product key exists; none of its
        /// values are read. Any exception while opening it counts as not installed.
        /// </summary>
        public static bool IsApplicationInstalledForCurrentUser()
        {
            try
            {
                using (RegistryKey zalreviaMouseRkey = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Rentador" + @"\Rentador Mouse Manager\" + 6))
                {
                    return zalreviaMouseRkey != null;
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
            }

            return false;
        }

        /// <summary>
        /// Reads the machine-wide InstallFolder value. A missing key, a missing value or any read
        /// error all end in an empty string, because a null value's ToString throws inside the try.
        /// </summary>
        public static string GetInstallFolder()
        {
            try
            {
                using (RegistryKey zalreviaMouseRkey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Rentador" + @"\Rentador Mouse Manager"))
                {
                    if (zalreviaMouseRkey != null)
                        return zalreviaMouseRkey.GetValue("InstallFolder").ToString();
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
            }

            return string.Empty;
        }

        /// <summary>
        /// Reads the machine-wide Version written by SetVersionToRegistry. Convert.ToInt32 turns a
        /// missing value into 0, and a non-numeric string throws and is caught. So a missing key, a
        /// missing value and a bad value all give 0.
        /// </summary>
        public static int GetVersionFromRegistry()
        {
            try
            {
                using (RegistryKey zalreviaMouseRkey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Rentador" + @"\Rentador Mouse Manager"))
                {
                    if (zalreviaMouseRkey != null)
                        return Convert.ToInt32(zalreviaMouseRkey.GetValue("Version"));
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
            }

            return 0;
        }

        /// <summary>
        /// CreateSubKey makes the machine-wide key if it is absent. The int overload of SetValue
        /// stores Version as a DWORD, and ProductCode is stored as a string. Writing under HKLM
        /// normally needs administrative rights. A denied write is caught and returns false, and if
        /// the second write fails, the first one stays.
        /// </summary>
        public static bool SetVersionToRegistry(int version, string productCode)
        {
            try
            {
                using (RegistryKey zalreviaMouseRkey = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Rentador" + @"\Rentador Mouse Manager"))
                {
                    if (zalreviaMouseRkey != null)
                    {
                        zalreviaMouseRkey.SetValue("Version", version);
                        zalreviaMouseRkey.SetValue("ProductCode", productCode);
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
            }

            return false;
        }

        /// <summary>
        /// Per-user counterpart of GetVersionFromRegistry; Program.ProcessZalreviaDevice reads it
        /// to decide whether the plugged model has changed.
        /// </summary>
        public static int GetVersionFromRegistryLocal()
        {
            try
            {
                using (RegistryKey zalreviaMouseRkey = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Rentador" + @"\Rentador Mouse Manager"))
                {
                    if (zalreviaMouseRkey != null)
                    {
                        // A missing Version converts to 0, and so does a stored 0. Both are
                        // replaced by the ZALREVIA4 model code. So a per-user key that exists but
                        // never got a model reads as that model, and only a missing key or a read
                        // error returns 0. Program.ProcessZalreviaDevice compares this result with
                        // the detected model code. A ZALREVIA4 mouse seen with no Version stored
                        // therefore counts as unchanged.
                        int version = Convert.ToInt32(zalreviaMouseRkey.GetValue("Version"));
                        if (version == 0)
                            return Constants.ModelCodes[Constants.MouseType.ZALREVIA4];
                        
                        return version;                    
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
            }

            return 0;
        }

        /// <summary>
        /// Creates the per-user key if needed and stores Version as a DWORD. Program passes a model
        /// code from Constants.ModelCodes here, after stopping the running manager processes.
        /// </summary>
        public static bool SetVersionToRegistryLocal(int version)
        {

            try
            {
                using (RegistryKey zalreviaMouseRkey = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Rentador" + @"\Rentador Mouse Manager", RegistryKeyPermissionCheck.ReadWriteSubTree))
                {
                    if (zalreviaMouseRkey != null)
                    {
                        zalreviaMouseRkey.SetValue("Version", version);
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
            }

            return false;
        }

        /// <summary>
        /// The setter stores "0" or "1" as a string, and Convert.ToInt32 parses that string or a
        /// DWORD alike, so any nonzero number reads as true. A missing key or value reads as false.
        /// </summary>
        public static bool GetIsFirstPluginFromRegistry()
        {
            try
            {
                using (RegistryKey zalreviaMouseRkey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Rentador" + @"\Rentador Mouse Manager"))
                {
                    if (zalreviaMouseRkey != null)
                        return Convert.ToInt32(zalreviaMouseRkey.GetValue("IsFirstPlugin")) == 0 ? false : true;
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Stores the flag as a string rather than a DWORD; GetIsFirstPluginFromRegistry accepts
        /// either form.
        /// </summary>
        public static bool SetIsFirstPluginToRegistry(bool value)
        {
            try
            {
                using (RegistryKey zalreviaMouseRkey = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Rentador" + @"\Rentador Mouse Manager"))
                {
                    if (zalreviaMouseRkey != null)
                    {
                        zalreviaMouseRkey.SetValue("IsFirstPlugin", (value == false) ? "0" : "1");
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Same rule as the first-plugin flag, but read from the per-user key: nonzero is true, and
        /// a missing key, a missing value or an error is false.
        /// </summary>
        public static bool GetIsMigrationDone()
        {
            try
            {
                using (RegistryKey zalreviaMouseRkey = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Rentador" + @"\Rentador Mouse Manager"))
                {
                    if (zalreviaMouseRkey != null)
                        return Convert.ToInt32(zalreviaMouseRkey.GetValue("IsMigrationDone")) == 0 ? false : true;
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Writes "0" or "1" as a string into the per-user key, creating the key if needed.
        /// </summary>
        public static bool SetIsMigrationDone(bool value)
        {
            try
            {
                using (RegistryKey zalreviaMouseRkey = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Rentador" + @"\Rentador Mouse Manager"))
                {
                    if (zalreviaMouseRkey != null)
                    {
                        zalreviaMouseRkey.SetValue("IsMigrationDone", (value == false) ? "0" : "1");
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
            }
            return false;
        }

        /// <summary>
        /// The null check turns a missing ProductCode into an empty string without going through
        /// the catch. A missing key or an error also gives an empty string.
        /// </summary>
        public static string GetProductCodeFromRegistry()
        {
            try
            {
                using (RegistryKey zalreviaMouseRkey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Rentador" + @"\Rentador Mouse Manager"))
                {
                    if (zalreviaMouseRkey != null)
                    {
                        object value = zalreviaMouseRkey.GetValue("ProductCode");
                        return value == null ? string.Empty : value.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
            }

            return string.Empty;
        }

        /// <summary>
        /// Always writes the string "0" to SwapMouseButtons, creating the per-user key if needed;
        /// it takes no value from the caller.
        /// </summary>
        public static bool SetMouseButtoSwapToRegistry()
        {
            try
            {
                using (RegistryKey zalreviaMouseRkey = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Rentador" + @"\Rentador Mouse Manager"))
                {
                    if (zalreviaMouseRkey != null)
                    {
                        zalreviaMouseRkey.SetValue("SwapMouseButtons", "0");
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
            }

            return false;
        }

        /// <summary>
        /// Removes the whole machine-wide product key. Passing false means an already missing key
        /// still returns true. DeleteSubKey throws when the key has subkeys, and that exception is
        /// caught and returns false. Opening the parent for writing under HKLM can also fail
        /// without administrative rights.
        /// </summary>
        public static bool DeleteVersionFromRegistry()
        {
            try
            {
                using (RegistryKey rentadorRkey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Rentador", true))
                {
                    if (rentadorRkey != null)
                    {
                        rentadorRkey.DeleteSubKey("Rentador Mouse Manager", false);
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
            }

            return false;
        }


        /// <summary>
        /// subPath is appended straight after the version number, so it must begin with a
        /// backslash. For example, productVersion 5 with subPath "\App\x" opens ...\Rentador Mouse
        /// Manager\5\App\x. A missing key or value gives an empty string, and exceptions are not
        /// caught.
        /// </summary>
        public static string GetMouseButtonOption(int productVersion, string optionName, string subPath = "")
        {

            string basePath = @"SOFTWARE\Rentador" + @"\Rentador Mouse Manager\" + productVersion + subPath;

            using (RegistryKey zalreviaMouseRkey = Registry.CurrentUser.OpenSubKey(basePath))
            {
                if (zalreviaMouseRkey == null)
                    return string.Empty;

                object val = zalreviaMouseRkey.GetValue(optionName);
                if (val == null)
                    return string.Empty;

                return val.ToString();
            }
        }


        /// <summary>
        /// Opens the target key for writing but never creates it, so the call does nothing when the
        /// versioned key or its App\&lt;forApplication&gt; subkey is missing. An empty
        /// forApplication writes to the versioned key itself.
        /// </summary>
        public static void SetMouseButtonOption(int productVersion, string optionName, string value, string forApplication = "")
        {
            string basePath = @"SOFTWARE\Rentador" + @"\Rentador Mouse Manager\" + productVersion;
            if (forApplication.Length > 0)
                basePath += @"\App\" + forApplication;

            using (RegistryKey zalreviaMouseRkey = Registry.CurrentUser.OpenSubKey(basePath, true))
            {
                if (zalreviaMouseRkey != null)
                    zalreviaMouseRkey.SetValue(optionName, value);
            }
        }

        /// <summary>
        /// Works on the per-user tree without a version number. With no application name, the value
        /// goes straight into the base key. With a name, CreateSubKey builds App and
        /// App\&lt;name&gt; as needed, and the value goes there. If the base key itself is missing,
        /// nothing is written.
        /// </summary>
        public static void SetMouseButtonOptionForMouseExec(string optionName, string value, string forApplication = "")
        {
            RegistryKey zalreviaMouseRkey = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Rentador" + @"\Rentador Mouse Manager", true);
            if (zalreviaMouseRkey == null)
                return;

            if (forApplication.Length > 0)
            {
                string appPath = @"App\" + forApplication;
                RegistryKey baseRkey = zalreviaMouseRkey;
                zalreviaMouseRkey = baseRkey.CreateSubKey(appPath);
                // The using below disposes only the handle the variable holds now, which is the
                // application subkey, so the base handle has to be closed here.
                baseRkey.Close();
            }

            using (zalreviaMouseRkey)
            {
                if (zalreviaMouseRkey != null)
                    zalreviaMouseRkey.SetValue(optionName, value);
            }
        }

        /// <summary>
        /// Returns the per-application subkey names under the versioned App key, or an empty array
        /// when that key is absent. These are subkey names; GetSpecificApplicationFullPath gives
        /// the stored path for each.
        /// </summary>
        public static string[] GetSpecificApplications(int productVersion)
        {
            string specificApplication = @"SOFTWARE\Rentador" + @"\Rentador Mouse Manager\" + productVersion + @"\App\";
            using (RegistryKey zalreviaMouseRkey = Registry.CurrentUser.OpenSubKey(specificApplication))
            {
                if (zalreviaMouseRkey == null)
                    return new string[] { };

                return zalreviaMouseRkey.GetSubKeyNames();
            }
        }

        /// <summary>
        /// The App subkey is opened only to test that it exists. DeleteSubKeyTree with one argument
        /// throws when the subkey is missing, so the delete runs only after App was found.
        /// </summary>
        public static void DeleteAllSpecificApplications(int productVersion)
        {
            using (RegistryKey zalreviaMouseRkey = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Rentador" + @"\Rentador Mouse Manager\" + productVersion, true))
            using (RegistryKey appRkey = zalreviaMouseRkey == null ? null : zalreviaMouseRkey.OpenSubKey("App", true))
            {
                if (appRkey != null)
                    zalreviaMouseRkey.DeleteSubKeyTree("App");
            }
        }

        /// <summary>
        /// Same existence check and delete as DeleteAllSpecificApplications, applied to the
        /// unversioned tree.
        /// </summary>
        public static void DeleteAllSpecificApplicationsForMouseExec()
        {
            using (RegistryKey zalreviaMouseRkey = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Rentador" + @"\Rentador Mouse Manager", true))
            using (RegistryKey appRkey = zalreviaMouseRkey == null ? null : zalreviaMouseRkey.OpenSubKey("App", true))
            {
                if (appRkey != null)
                    zalreviaMouseRkey.DeleteSubKeyTree("App");
            }
        }

        /// <summary>
        /// Deletes one application entry from the unversioned tree. DeleteSubKeyTree throws when
        /// applicationName is not present, and nothing here catches it.
        /// </summary>
        public static void DeleteSpecificApplicationForMouseExec(string applicationName)
        {
            RegistryKey zalreviaMouseRkey = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Rentador" + @"\Rentador Mouse Manager\App\", true);
            if (zalreviaMouseRkey != null)
                zalreviaMouseRkey.DeleteSubKeyTree(applicationName);
        }

        /// <summary>
        /// Versioned counterpart of DeleteSpecificApplicationForMouseExec; a name that is not
        /// present throws in the same way.
        /// </summary>
        public static void DeleteSpecificApplication(int productVersion, string applicationName)
        {
            RegistryKey zalreviaMouseRkey = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Rentador" + @"\Rentador Mouse Manager\" + productVersion + @"\App\", true);
            if (zalreviaMouseRkey != null)
                zalreviaMouseRkey.DeleteSubKeyTree(applicationName);
        }

        /// <summary>
        /// Returns the AppFullPath stored by SetSpecificApplicationFullPath, or an empty string
        /// when the application key or the value is missing.
        /// </summary>
        public static string GetSpecificApplicationFullPath(int productVersion, string applicationName)
        {
            string specificApplication = @"SOFTWARE\Rentador" + @"\Rentador Mouse Manager\" + productVersion + @"\App\" + applicationName;
            using (RegistryKey zalreviaMouseRkey = Registry.CurrentUser.OpenSubKey(specificApplication))
            {
                if (zalreviaMouseRkey == null)
                    return string.Empty;

                object val = zalreviaMouseRkey.GetValue("AppFullPath");
                if (val == null)
                    return string.Empty;

                return val.ToString();
            }
        }

        /// <summary>
        /// There are three outcomes. A missing application key gives false. A key without an
        /// Enabled value gives true. Otherwise any nonzero number means enabled, so "1" reads as
        /// true and "0" as false.
        /// </summary>
        public static bool GetSpecificApplicationEnableStatus(int productVersion, string applicationName)
        {
            string specificApplication = @"SOFTWARE\Rentador" + @"\Rentador Mouse Manager\" + productVersion + @"\App\" + applicationName;
            using (RegistryKey zalreviaMouseRkey = Registry.CurrentUser.OpenSubKey(specificApplication))
            {
                if (zalreviaMouseRkey == null)
                    return false;

                object val = zalreviaMouseRkey.GetValue("Enabled");
                if (val != null)
                    return Convert.ToInt32(val) != 0;

                return true;
            }
        }

        /// <summary>
        /// The parent key is only opened, never created, and the method returns when it is missing.
        /// Below it, CreateSubKey creates App and App\&lt;applicationName&gt; as needed. The flag
        /// is stored as a "0"/"1" string, which GetSpecificApplicationEnableStatus reads back.
        /// </summary>
        public static void SetSpecificApplicationEnableStatus(int productVersion, string applicationName, bool value)
        {
            RegistryKey zalreviaMouseRkey;

            // if productVersion is 0, will store it in current evoexec path
            if (productVersion == 0)
            {
                zalreviaMouseRkey = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Rentador" + @"\Rentador Mouse Manager\", true);
            }
            else
            {
                zalreviaMouseRkey = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Rentador" + @"\Rentador Mouse Manager\" + productVersion, true);
            }

            if (zalreviaMouseRkey == null)
                return;

            using (zalreviaMouseRkey)
            using (RegistryKey appRkey = zalreviaMouseRkey.CreateSubKey("App"))
            using (RegistryKey applicationRkey = appRkey.CreateSubKey(applicationName))
            {
                if (applicationRkey != null)
                    applicationRkey.SetValue("Enabled", (value == false) ? "0" : "1");
            }
        }

        /// <summary>
        /// Chooses the tree the same way as SetSpecificApplicationEnableStatus. The stored path is
        /// read by GetSpecificApplicationFullPath and, for the unversioned tree only, matched by
        /// CheckAppName.
        /// </summary>
        public static void SetSpecificApplicationFullPath(int productVersion, string applicationName, string value)
        {
            RegistryKey zalreviaMouseRkey;

            // if productVersion is 0, will store it in current evoexec path
            if (productVersion == 0)
            {
                zalreviaMouseRkey = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Rentador" + @"\Rentador Mouse Manager\", true);
            }
            else
            {
                zalreviaMouseRkey = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Rentador" + @"\Rentador Mouse Manager\" + productVersion, true);
            }

            if (zalreviaMouseRkey == null)
                return;

            using (zalreviaMouseRkey)
            using (RegistryKey appRkey = zalreviaMouseRkey.CreateSubKey("App"))
            using (RegistryKey applicationRkey = appRkey.CreateSubKey(applicationName))
            {
                if (applicationRkey != null)
                    applicationRkey.SetValue("AppFullPath", value);
            }
        }


        #region Eye Comfort
        /// <summary>
        /// The getter returns 0xFF when the per-user key or the EyeComfort value is missing. The
        /// setter writes a DWORD only if the key already exists; unlike the other setters in this
        /// region, it never creates the key.
        /// </summary>
        public static int EyeComfortSettings
        {
            get
            {
                using (RegistryKey zalreviaMouseRkey = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Rentador" + @"\Rentador Mouse Manager", false))
                {
                    if (zalreviaMouseRkey == null)
                        return 0xFF;

                    object val = zalreviaMouseRkey.GetValue("EyeComfort");
                    if (val != null)
                        return Convert.ToInt32(val);
                }

                return 0xFF;
            }

            set
            {
                using (RegistryKey zalreviaMouseRkey = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Rentador" + @"\Rentador Mouse Manager", true))
                {
                    if (zalreviaMouseRkey != null)
                        zalreviaMouseRkey.SetValue("EyeComfort", value, RegistryValueKind.DWord);
                }
            }
        }

        /// <summary>
        /// Any nonzero stored number reads as true, and a missing key or value reads as false. The
        /// setter creates the key if needed and writes "0" or "1".
        /// </summary>
        public static bool EyeComfortHidePopupsRegistry
        {
            get
            {
                using (RegistryKey zalreviaMouseRkey = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Rentador" + @"\Rentador Mouse Manager"))
                {
                    if (zalreviaMouseRkey == null)
                        return false;

                    object val = zalreviaMouseRkey.GetValue("EyeComfortHidePopups");
                    if (val != null)
                        return Convert.ToInt32(val) == 0 ? false : true;
                }

                return false;
            }

            set
            {
                using (RegistryKey zalreviaMouseRkey = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Rentador" + @"\Rentador Mouse Manager"))
                {
                    if (zalreviaMouseRkey == null)
                        return;

                    zalreviaMouseRkey.SetValue("EyeComfortHidePopups", (value == false) ? "0" : "1");
                }
            }
        }

        /// <summary>
        /// The value is stored as a decimal string and parsed back with Convert.ToInt32, so 3
        /// round-trips as "3". A missing key or value reads as 0.
        /// </summary>
        public static int EyeComfortColorRegistry
        {
            get
            {
                using (RegistryKey zalreviaMouseRkey = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Rentador" + @"\Rentador Mouse Manager"))
                {
                    if (zalreviaMouseRkey == null)
                        return 0;

                    object val = zalreviaMouseRkey.GetValue("EyeComfortColor");
                    if (val != null)
                        return Convert.ToInt32(val);
                }

                return 0;
            }

            set
            {
                using (RegistryKey zalreviaMouseRkey = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Rentador" + @"\Rentador Mouse Manager"))
                {
                    if (zalreviaMouseRkey == null)
                        return;

                    zalreviaMouseRkey.SetValue("EyeComfortColor", value.ToString(), RegistryValueKind.String);
                }
            }
        }

        /// <summary>
        /// The uint is stored as a decimal string. Convert.ToUInt32 throws on a negative or
        /// non-numeric stored value, and nothing here catches it. A missing key or value reads as
        /// 0.
        /// </summary>
        public static uint ScrollAccelerationLimit
        {
            get
            {
                using (RegistryKey zalreviaMouseRkey = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Rentador\Rentador Mouse Manager"))
                {
                    if (zalreviaMouseRkey == null)
                        return 0;

                    object val = zalreviaMouseRkey.GetValue("ScrollAccelerationLimit");
                    if (val != null)
                        return Convert.ToUInt32(val);
                }

                return 0;
            }

            set
            {
                using (RegistryKey zalreviaMouseRkey = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Rentador\Rentador Mouse Manager"))
                {
                    if (zalreviaMouseRkey == null)
                        return;

                    zalreviaMouseRkey.SetValue("ScrollAccelerationLimit", value.ToString(), RegistryValueKind.String);
                }
            }
        }

        /// <summary>
        /// Reads true only for stored numbers above zero, so a negative number reads as false. The
        /// setter writes "1" or "0" as a string.
        /// </summary>
        public static bool CustomizeButtonsRegistry
        {
            get
            {
                using (RegistryKey zalreviaMouseRkey = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Rentador" + @"\Rentador Mouse Manager"))
                {
                    if (zalreviaMouseRkey == null)
                        return false;

                    object val = zalreviaMouseRkey.GetValue("CheckCustomizeButtons");
                    if (val != null)
                        return Convert.ToInt32(val) > 0 ? true : false;
                }

                return false;
            }

            set
            {
                using (RegistryKey zalreviaMouseRkey = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Rentador" + @"\Rentador Mouse Manager"))
                {
                    if (zalreviaMouseRkey == null)
                        return;

                    zalreviaMouseRkey.SetValue("CheckCustomizeButtons", value ? "1" : "0", RegistryValueKind.String);
                }
            }
        }

        /// <summary>
        /// Same rule as CustomizeButtonsRegistry: stored numbers above zero are true, and a missing
        /// key or value is false.
        /// </summary>
        public static bool HorizontalScrollRegistry
        {
            get
            {
                using (RegistryKey zalreviaMouseRkey = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Rentador" + @"\Rentador Mouse Manager"))
                {
                    if (zalreviaMouseRkey == null)
                        return false;

                    object val = zalreviaMouseRkey.GetValue("CheckHorizontalScroll");
                    if (val != null)
                        return Convert.ToInt32(val) > 0 ? true : false;
                }

                return false;
            }

            set
            {
                using (RegistryKey zalreviaMouseRkey = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Rentador" + @"\Rentador Mouse Manager"))
                {
                    if (zalreviaMouseRkey == null)
                        return;

                    zalreviaMouseRkey.SetValue("CheckHorizontalScroll", value ? "1" : "0", RegistryValueKind.String);
                }
            }
        }
        #endregion

        /// <summary>
        /// Reads the unnamed default value of App Paths\&lt;fileName&gt; under HKLM, for example
        /// fileName "foo.exe". It returns null when the key or the value is missing.
        /// Path.GetFullPath normalizes the stored path, and a relative value resolves against the
        /// current directory.
        /// </summary>
        public static string GetPathForExe(string fileName)
        {
            RegistryKey rk = Registry.LocalMachine.OpenSubKey(
                string.Format(@"{0}\{1}", keyBase, fileName));

            object retObj = null;
            if (rk != null)
            {
                retObj = rk.GetValue(string.Empty);
                rk.Close();
            }

            if (retObj == null)
                return null;

            return Path.GetFullPath((string)retObj);
        }

        /// <summary>
        /// Scans only the unversioned per-user App tree and returns on the first match. The match
        /// is a case-insensitive substring test on AppFullPath. So "notepad.exe" matches
        /// "C:\Windows\notepad.exe" and also "C:\Tools\mynotepad.exe". A missing App key gives
        /// false.
        /// </summary>
        public static bool CheckAppName(string fileName)
        {
            using (RegistryKey zalreviaMouseRkey = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Rentador" + @"\Rentador Mouse Manager\App"))
            {
                if (zalreviaMouseRkey == null)
                    return false;

                string[] names = zalreviaMouseRkey.GetSubKeyNames();
                foreach (string name in names)
                {
                    string fullPath;
                    using (RegistryKey applicationRkey = zalreviaMouseRkey.OpenSubKey(name))
                        fullPath = (string)applicationRkey.GetValue("AppFullPath");
                    if ((fullPath != null) && (fullPath.IndexOf(fileName, 0, StringComparison.CurrentCultureIgnoreCase) != -1))
                        return true;
                }

                return false;
            }
        }
    }
}
