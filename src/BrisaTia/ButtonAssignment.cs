using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;

namespace BrisaTia
{
    /// <summary>
    /// Maps button indexes between model numbers 3 to 6 and writes button settings under each
    /// model's subkey in HKCU.
    /// </summary>
    public class ButtonAssignment
    {
        /// <summary>
        /// Markers in the conversion tables. In KeepButtonFunctions both are skipped alike, so that
        /// target index keeps the target model's default.
        /// </summary>
        private enum MigrationType
        {
            AddDefault = -1,
            Delete = -2
        };

        // Zalrevia3-to-4: Old index = new index (e.g. old button index = 0, new = 0)
        private static int[] Zalrevia3to4 = { 0, 1, 2, 3, 4, -1, -1, -1, -1, -1 };

        // Zalrevia3-to-5: -2 for no functions
        private static int[] Zalrevia3to5 = { 0, 1, 2, -2, 3, -2, -2, -2, -2, -2 };

        /// <summary>
        /// Each table has 10 entries, one per source index 0-9 in ButtonFunctionRegkeys order. The
        /// value is the target index, or a negative marker.
        /// </summary>
        private static int[] Zalrevia4to3 = { 0, 1, 2, 3, 4, -2, -2, -2, -2, -2 };

        /// <summary>
        /// Example: entry 4 is 3, so source button 4 lands at target index 3. No entry holds 5, so
        /// target index 5 keeps its default.
        /// </summary>
        private static int[] Zalrevia4to5 = { 0, 1, 2, -2, 3, 4, 6, 7, 8, 9 };

        // Zalrevia4-to-6: index = new index
        // Zalrevia6-to-4: index = new index
        private static int[] Zalrevia4to6and6to4 = { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 };

        /// <summary>
        /// Entry 3 is 4: source button 3 moves to target index 4. Source index 4 has no
        /// counterpart.
        /// </summary>
        private static int[] Zalrevia5to3 = { 0, 1, 2, 4, -2, -2, -2, -2, -2, -2 };

        private static int[] Zalrevia5to4 = { 0, 1, 2, 4, 5, -2, 6, 7, 8, 9 };

        private static int[] ZalreviaUnknownTo3 = { 0, 1, 2, -1, 3, -2, -2, -2, -2, -2 };



        // ************ To resolve button indexing within Unknown Zalrevia Registry ***************************
        // if returned value = -1, use the default binding
        public static Dictionary<Tuple<int, int>, int[]> ButtonAssignmentRules = new Dictionary<Tuple<int, int>, int[]>
        {
            { new Tuple<int, int>(3,4), Zalrevia3to4 }, { new Tuple<int, int>(3,5), Zalrevia3to5 }, { new Tuple<int, int>(3,6), Zalrevia3to4 },
            { new Tuple<int, int>(4,3), Zalrevia4to3 }, { new Tuple<int, int>(4,5), Zalrevia4to5 }, { new Tuple<int, int>(4,6), Zalrevia4to6and6to4 },
            { new Tuple<int, int>(5,3), Zalrevia5to3 }, { new Tuple<int, int>(5,4), Zalrevia5to4 }, { new Tuple<int, int>(5,6), Zalrevia5to4 },
            { new Tuple<int, int>(6,3), Zalrevia4to3 }, { new Tuple<int, int>(6,4), Zalrevia4to6and6to4 }, { new Tuple<int, int>(6,5), Zalrevia4to5 }
        };

        /// <summary>
        /// Tuple compares by value, so a newly built pair with the same numbers matches a rule key.
        /// </summary>
        private Tuple<int, int> versionsToFind;

        public ButtonAssignment(int oldVersion, int newVersion)
        {
            versionsToFind = new Tuple<int, int>(oldVersion, newVersion);
        }

        /* To prepare the registry settings in HKCU for Per App */
        public static void PopulateRegistryWithDefaults(bool force)
        {
            // Walks model numbers 3, 4, 5 and 6, the keys of the default bindings table.
            foreach (int version in Constants.ZalreviaMouseButtonsDefaultBindings.Keys)
            {
                // Spells out the same path as Constants.MOUSE_REGKEY, so the two must stay equal.
                string subKeyPath = @"SOFTWARE\Rentador\Rentador Mouse Manager\" + version;

                // Check for existing mouse version
                RegistryKey mouseKey = Registry.CurrentUser.OpenSubKey(subKeyPath);
                if (mouseKey != null)
                    mouseKey.Close();

                // Without force, an existing model key is left as it is, even if some of its
                // values are absent. With force, all 30 values are reset.
                if (mouseKey == null || force)
                {
                    mouseKey = Registry.CurrentUser.CreateSubKey(subKeyPath);
                    int[] defaultBinding;
                    // This lookup cannot miss, because the version comes from this same
                    // dictionary's keys.
                    Constants.ZalreviaMouseButtonsDefaultBindings.TryGetValue(version, out defaultBinding);

                    for (int index = 0; index < Constants.ButtonFunctionRegkeys.Length; index++)
                    {
                        // Stored as decimal strings, e.g. FI_COPY is written as "9".
                        mouseKey.SetValue(Constants.ButtonFunctionRegkeys[index], defaultBinding[index].ToString());
                    }

                    // Keystroke and launch values start empty rather than absent.
                    for (int index = 0; index < Constants.ButtonKeyStrokeRegkeys.Length; index++)
                    {
                        mouseKey.SetValue(Constants.ButtonKeyStrokeRegkeys[index], String.Empty);
                    }

                    for (int index = 0; index < Constants.ButtonKeyLaunchRegkeys.Length; index++)
                    {
                        mouseKey.SetValue(Constants.ButtonKeyLaunchRegkeys[index], String.Empty);
                    }
                    mouseKey.Close();
                }
            }
        }

        /// <summary>
        /// Copies the flat values and the App subtree from the root key into every model subkey.
        /// The model subkeys must already exist, which is why MigrateButtonBindings runs
        /// PopulateRegistryWithDefaults first.
        /// </summary>
        public static void MigrateMouseExecRegistryKeysToSystrayTree()
        {
            // 30 names laid end to end: 10 function, then 10 keystroke, then 10 launch names.
            string[] regkeysToBeMigrated = new string[Constants.ButtonFunctionRegkeys.Length + Constants.ButtonKeyStrokeRegkeys.Length + Constants.ButtonKeyLaunchRegkeys.Length];
            Constants.ButtonFunctionRegkeys.CopyTo(regkeysToBeMigrated, 0);
            Constants.ButtonKeyStrokeRegkeys.CopyTo(regkeysToBeMigrated, Constants.ButtonFunctionRegkeys.Length);
            Constants.ButtonKeyLaunchRegkeys.CopyTo(regkeysToBeMigrated, Constants.ButtonFunctionRegkeys.Length + Constants.ButtonKeyStrokeRegkeys.Length);

            foreach (int version in Constants.ZalreviaMouseButtonsDefaultBindings.Keys)
            {
                // Source key.
                RegistryKey sourceKey = Registry.CurrentUser.OpenSubKey(Constants.MOUSE_REGKEY);

                // Destination key.
                RegistryKey destinationKey = Registry.CurrentUser.OpenSubKey(Constants.MOUSE_REGKEY + @"\" + version, true);

                // Only names present in the root are copied. Any other name keeps the value the
                // model key already holds.
                foreach (string key in regkeysToBeMigrated)
                {
                    object value = sourceKey.GetValue(key);
                    if (value != null)
                        destinationKey.SetValue(key, value);
                }
                sourceKey.Close();
                destinationKey.Close();

                /* Migrate (or create) App subkey */
                sourceKey = Registry.CurrentUser.OpenSubKey(Constants.MOUSE_REGKEY + @"\App");
                // CreateSubKey opens the key if it exists, so every model ends up with an App
                // subkey even when the root has none.
                destinationKey = Registry.CurrentUser.CreateSubKey(Constants.MOUSE_REGKEY + @"\" + version + @"\App");
                if (sourceKey != null)
                {
                    RecursiveCopyKey(sourceKey, destinationKey);
                    sourceKey.Close();
                }
                destinationKey.Close();
            }
        }

        /// <summary>
        /// The reverse direction: one model's values and subkeys are written over the root key.
        /// Root values with other names remain. An unknown model leaves the root unchanged.
        /// </summary>
        public static void CloneSystrayRegistryKeysToMouseExecTree(int productVersion)
        {
            // Source key.
            using (RegistryKey sourceKey = Registry.CurrentUser.OpenSubKey(Constants.MOUSE_REGKEY + @"\" + productVersion))
            // Destination key.
            using (RegistryKey destinationKey = Registry.CurrentUser.OpenSubKey(Constants.MOUSE_REGKEY, true))
            {
                // If version doesnt exist, just return;
                if (sourceKey == null || destinationKey == null)
                    return;

                // Clone keys/apps
                RecursiveCopyKey(sourceKey, destinationKey);
            }
        }

        /// <summary>
        /// Depth-first copy of values, then subkeys. The destination keeps anything the source does
        /// not hold.
        /// </summary>
        private static void RecursiveCopyKey(RegistryKey sourceKey, RegistryKey destinationKey)
        {
            // Copy Values.
            foreach (string name in sourceKey.GetValueNames())
            {
                object objValue = sourceKey.GetValue(name);
                RegistryValueKind valKind = sourceKey.GetValueKind(name);

                // Passing the kind keeps a DWORD a DWORD instead of storing it as a string.
                destinationKey.SetValue(name, objValue, valKind);
            }

            // Copy sub keys (recursive).
            foreach (string sourceSubKeyName in sourceKey.GetSubKeyNames())
            {
                // Read access is enough for the source side, and the destination is created or
                // opened writable.
                using (RegistryKey sourceSubKey = sourceKey.OpenSubKey(sourceSubKeyName))
                using (RegistryKey destSubKey = destinationKey.CreateSubKey(sourceSubKeyName))
                {
                    RecursiveCopyKey(sourceSubKey, destSubKey);
                }
            }
        }

        /* To Migrate from all version to new ones */
        public static void MigrateButtonBindings()
        {
            // If somehow registry doesnt exist in HKCU
            PopulateRegistryWithDefaults(false);

            // If registry was exists in the FS tree
            MigrateMouseExecRegistryKeysToSystrayTree();
        }

        // ************* For Setting and Getting from the ButtonFunction.cs  ***************
        /* To keep button function when migrating from older to newer version */
        public static void KeepButtonFunctions(int currentProductVersion, List<ButtonFunction> btnFunctionList, string forApplication = "")
        {
            // Expects btnFunctionList to hold one entry per ButtonFunctionRegkeys name (10). The
            // conversion and write loops index into it up to that length.
            List<ButtonFunction> modifiedBtnFunctionList = btnFunctionList;

            // For the current model the list is written as is. For every other model, that model's
            // defaults are overlaid with the converted buttons.
            foreach (int targetedProductVersion in Constants.ZalreviaMouseButtonsDefaultBindings.Keys)
            {
                // No migration required: To ingest from updated regkeys instead of ZalreviaMouseExec's registry 
                if (targetedProductVersion != currentProductVersion)
                {
                    int[] convertIndex;
                    // A pair with no rule, such as current model 0, yields null. That model is
                    // then skipped entirely and nothing is written for it.
                    ButtonAssignmentRules.TryGetValue(new Tuple<int, int>(currentProductVersion, targetedProductVersion), out convertIndex);

                    if (convertIndex == null || convertIndex.Length == 0)
                        continue;

                    // Make sure the newly targeted versioned registry gets default Function values from the primary Boot Mouse
                    // Also override with renamed/relinked ButtonFunction from the primary Boot Mouse
                    int[] defaultFunctions = Constants.ZalreviaMouseButtonsDefaultBindings[targetedProductVersion];
                    // Starts from that model's defaults so that unmapped target indexes keep them.
                    modifiedBtnFunctionList = new List<ButtonFunction>();
                    for (int index = 0; index < Constants.ButtonFunctionRegkeys.Length; index++)
                    {
                        // A new ButtonFunction has empty keystroke and launch strings, so
                        // defaulted slots clear those values.
                        ButtonFunction newButtonFunction = new ButtonFunction();
                        newButtonFunction.Function = defaultFunctions[index];
                        modifiedBtnFunctionList.Add(newButtonFunction);
                    }

                    // Migrate ButtonFunction from the primary boot mouse index to new boot mouse index
                    // Write functions for new index only
                    for (int index = 0; index < Constants.ButtonFunctionRegkeys.Length; index++)
                    {
                        int newIndex = convertIndex[index];

                        // Negative markers are skipped. The same ButtonFunction object is placed
                        // in the target slot, not a copy.
                        if (convertIndex[index] >= 0)
                        {
                            // Example with rule 4-to-5: btnFunctionList[5] goes to slot 4, and
                            // slot 5 keeps FI_DISABLED.
                            modifiedBtnFunctionList[newIndex] = btnFunctionList[index];
                        }
                    }
                }
                // Just a simple overwrite
                else
                {
                    modifiedBtnFunctionList = btnFunctionList;

                    // Migrate App subkey nodes for the primary Product Version
                    for (int index = 0; index < btnFunctionList.Count; index++)
                    {
                        // Only the current model's settings are also written to the root key tree.
                        KeepButtonFunctionForMouseExec(index, modifiedBtnFunctionList[index], forApplication);
                    }
                }

                // In the event when modifiedButtonFunction = Launch/KeyStroke
                // Function value in the registry is still overwritten to keep track of the button function.
                // KeyStroke and Launch functions are only requested by EME2 or InteractionManager when Function = 31 or 32
                for (int index = 0; index < btnFunctionList.Count; index++)
                {
                    // The function number is written even for keystroke and launch entries, so the
                    // three values per button stay in step.
                    KeepButtonFunction(targetedProductVersion, index, modifiedBtnFunctionList[index], forApplication);
                }
            }
        }

        /// <summary>
        /// Writes function, keystroke and launch for one button index of one model.
        /// </summary>
        private static void KeepButtonFunction(int productVersion, int buttonIndex, ButtonFunction btnFunction, string forApplication = "")
        {
            RegistryUtils.SetMouseButtonOption(productVersion, Constants.ButtonFunctionRegkeys[buttonIndex], btnFunction.Function.ToString(), forApplication);
            RegistryUtils.SetMouseButtonOption(productVersion, Constants.ButtonKeyStrokeRegkeys[buttonIndex], btnFunction.KeyStrokeRecordReg, forApplication);
            RegistryUtils.SetMouseButtonOption(productVersion, Constants.ButtonKeyLaunchRegkeys[buttonIndex], btnFunction.LaunchApplication, forApplication);
        }

        private static void KeepButtonFunctionForMouseExec(int buttonIndex, ButtonFunction btnFunction, string forApplication = "")
        {
            RegistryUtils.SetMouseButtonOptionForMouseExec(Constants.ButtonFunctionRegkeys[buttonIndex], btnFunction.Function.ToString(), forApplication);
            RegistryUtils.SetMouseButtonOptionForMouseExec(Constants.ButtonKeyStrokeRegkeys[buttonIndex], btnFunction.KeyStrokeRecordReg, forApplication);
            RegistryUtils.SetMouseButtonOptionForMouseExec(Constants.ButtonKeyLaunchRegkeys[buttonIndex], btnFunction.LaunchApplication, forApplication);
        }

        /* To Add applications in the Per Apps List */
        public static void AddSpecificApplicationFullpath(string applicationName, string fullPath)
        {
            // Also writes under product version 0, the code ModelCodes gives MouseType.Other.
            foreach (int version in Constants.ZalreviaMouseButtonsDefaultBindings.Keys)
            {
                RegistryUtils.SetSpecificApplicationFullPath(version, applicationName, fullPath);
            }
            RegistryUtils.SetSpecificApplicationFullPath(0, applicationName, fullPath);
        }

        /* To set the status of the applications when added in the Per Apps List */
        public static void AddSpecificApplicationEnabledStatus(string applicationName, bool status)
        {
            foreach (int version in Constants.ZalreviaMouseButtonsDefaultBindings.Keys)
            {
                RegistryUtils.SetSpecificApplicationEnableStatus(version, applicationName, status);
            }
            RegistryUtils.SetSpecificApplicationEnableStatus(0, applicationName, status);
        }

        /* To delete a particular application from the per apps list */
        public static void DeleteSpecificApplication(string applicationName)
        {
            foreach (int version in Constants.ZalreviaMouseButtonsDefaultBindings.Keys)
            {
                RegistryUtils.DeleteSpecificApplication(version, applicationName);
            }
            // Removal covers every model plus the root key tree, which the add methods reach as
            // version 0.
            RegistryUtils.DeleteSpecificApplicationForMouseExec(applicationName);
        }

        /* If user chose to delete all applications, clean up HCU from all mouse versions */
        public static void DeleteAllSpecificApplications()
        {
            foreach (int version in Constants.ZalreviaMouseButtonsDefaultBindings.Keys)
            {
                RegistryUtils.DeleteAllSpecificApplications(version);
            }
            RegistryUtils.DeleteAllSpecificApplicationsForMouseExec();
        }
    }
}
