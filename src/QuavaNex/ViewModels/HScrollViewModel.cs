/*
 * Keeps the horizontal-scroll on/off flag and an in-memory list of per-application button entries
 * for Excel, which SaveButtonSettings writes to the registry. LoadData and CheckBox_Click each
 * start that list over as an empty one and then fill it. Add and DisableHScroll go through
 * FetchAppRegistration, which appends an entry read from the registry and returns its index so
 * they can edit it. Has6Buttons is set by MakeVersionChanges from Classes.Constants.AppVersion. It
 * decides whether slot 5 or slot 4 of an entry, and MButton6 or MButton5 in the registry, carries
 * the horizontal-scroll function. SaveChanges writes only the flag.
 */
using Caliburn.Micro;
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using Rentador.Logger;
using QuavaNex.Classes;
using QuavaNex.Helper;
using QuavaNex.ViewModels.Base;
using QuavaNex.ViewModels.Interfaces;
using QuavaNex.Properties;
using BrisaTia;
using Newtonsoft.Json;

namespace QuavaNex.ViewModels
{
    public sealed class HScrollViewModel : BaseViewModel, ITabItem
    {
        /// <summary>
        /// Prefix joined with an application name to form the registry subkey of its button
        /// settings, giving \App\Microsoft Excel in FetchAppRegistration and
        /// VerifyHorisontalScrollSetting.
        /// </summary>
        private const string Appkey = "\\App\\";

        private bool _horizontalScroll;
        /// <summary>
        /// Null until LoadData or CheckBox_Click calls InitializeCollection; the public
        /// SaveButtonSettings skips the write while it is null.
        /// </summary>
        private List<CustomButtonFunction> _buttonFunctionList;
        /// <summary>
        /// Starts true, so until MakeVersionChanges runs the sixth slot (index 5) is the one used.
        /// </summary>
        private bool _has6Buttons = true;

        public HScrollViewModel()
        {
            DisplayName = "Horizontal Scroll";
        }


        #region Public Methods
        /// <summary>
        /// make VersionChanges
        /// </summary>
        public void MakeVersionChanges()
        {
            // Versions 6 and 4 use the sixth button, while version 5 and any other value use the
            // fifth; for example, AppVersion 4 sets Has6Buttons to true.
            switch (Classes.Constants.AppVersion)
            {
                case 6:
                {
                    Has6Buttons = true;
                    break;
                }
                case 5:
                {
                    Has6Buttons = false;
                    break;
                }
                case 4:
                {
                    Has6Buttons = true;
                    break;
                }
                default:
                {
                    Has6Buttons = false;
                    break;
                }
            }

        }

        public bool Has6Buttons
        {
            get => _has6Buttons;
            set
            {
                if (value == _has6Buttons) return;
                _has6Buttons = value;
                NotifyOfPropertyChange(() => Has6Buttons);
            }
        }

        public bool HorizontalScroll
        {
            get => _horizontalScroll;

            set
            {
                // The early return on an equal value keeps FireSettingsChangedEvent from running,
                // so assigning the value already held, as AddFile does after a checked click,
                // raises nothing.
                if (_horizontalScroll == value) return;
                _horizontalScroll = value;
                FireSettingsChangedEvent();
                NotifyOfPropertyChange(() => HorizontalScroll);
            }
        }
       
        /// <summary>
        ///QuavaNex_Click event
        /// </summary>
        public void CheckBox_Click()
        {
            // An exception from the registry reads or the list edits is logged, and the list keeps
            // whatever was built before it.
            try
            {
                // Both branches start from an empty list. After this click the list holds only the
                // Excel entry, which Apply and OK write.
                if (_horizontalScroll)
                {

                    InitializeCollection();
                    // AddFile sets Excel's horizontal-scroll slot to AppHScrollFunction and
                    // enables the entry.
                    AddFile("EXCEL.EXE");

                }
                else
                {
                    InitializeCollection();
                    // Clears Excel's slot only when Excel is registered; otherwise the list stays
                    // empty and Apply writes nothing for it.
                    DisableHScroll("EXCEL.EXE");
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
        }

        /// <summary>
        /// Reads Excel's registered path. When the path contains fileName, ignoring case, it loads
        /// Excel's current registration through FetchAppRegistration and sets the horizontal-scroll
        /// slot to 0 (index 5 with six buttons, 4 with five). EnableStatus keeps the value read
        /// from the registry.
        /// </summary>
        private void DisableHScroll(string fileName)
        {
            var excelPath = BrisaTia.RegistryUtils.GetSpecificApplicationFullPath(Classes.Constants.AppVersion,"Microsoft Excel");
            // Without a registered Excel path there is nothing to clear.
            if (excelPath == null) return;
            if (excelPath.IndexOf(fileName, 0, StringComparison.CurrentCultureIgnoreCase) != -1 )
            {
                Log.Information("{FileName} is on the program list", fileName);
                var index = FetchAppRegistration("Microsoft Excel");
                if (Has6Buttons)
                {
                    _buttonFunctionList[index].CustomButtonCollection[5].Function =0;
                }
                else
                {
                    _buttonFunctionList[index].CustomButtonCollection[4].Function = 0;
                }
            }
        }

        /// <summary>
        /// Always returns true, and HorizontalScroll is set after Add even when Add logged an
        /// error.
        /// </summary>
        private bool AddFile(string fileName)
        {
            Add(fileName);
            HorizontalScroll = true;
            return true;
        }

        /// <summary>
        /// Override the on activate method
        /// </summary>
        protected override async System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            // The base activation runs first. The flag is then reread from the registry on each
            // activation, which replaces any unsaved value.
            await base.OnActivateAsync(cancellationToken);
            try
            {
                HorizontalScroll = BrisaTia.RegistryUtils.HorizontalScrollRegistry;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Builds one entry per default app binding that RegistryUtils.CheckAppName does not
        /// already report. Key[0] is used as the application name and Key[1] as the path. Each
        /// entry gets one ButtonFunction per ButtonFunctionRegkeys entry, filled from that app's
        /// defaults for the current AppVersion. An exception ends the loop and keeps the entries
        /// added so far.
        /// </summary>
        public void AddDefaultApps()
        {
            // Read and store Apps installed with versions from BrisaTia.Constants
            try
            {
                foreach (var defaultApp in BrisaTia.Constants.ZalreviaMouseAppsDefaultBindings)
                {
                    Log.Information("{AppName} {FileName}", defaultApp.Key[0], defaultApp.Key[1]);
                    // Skipped apps get no entry, so SaveButtonSettings leaves their stored
                    // settings as they are.
                    if (BrisaTia.RegistryUtils.CheckAppName(defaultApp.Key[1]))
                    {
                        Log.Information("{FileName} is already on the program list", defaultApp.Key[1]);
                        continue;
                    }

                    CustomButtonFunction customBtnFunc = new CustomButtonFunction
                    {
                        ApplicationName = defaultApp.Key[0],
                        ApplicationPath = defaultApp.Key[1],
                        CustomButtonCollection = new List<ButtonFunction>()
                    };
                    Log.Information("Application: {AppName}",customBtnFunc.ApplicationName);
                    for (var i = 0; i < BrisaTia.Constants.ButtonFunctionRegkeys.Length; i++)
                        customBtnFunc.CustomButtonCollection.Add(new ButtonFunction());

                    // Defaults are looked up for the version set by MakeVersionChanges. Both loops
                    // run ButtonFunctionRegkeys.Length times, so stdVal is read by position.
                    defaultApp.Value.TryGetValue(Classes.Constants.AppVersion, out var stdVal);

                    for (var i = 0; i < BrisaTia.Constants.ButtonFunctionRegkeys.Length; i++)
                        customBtnFunc.CustomButtonCollection[i].Function = stdVal[i];

                    _buttonFunctionList.Add(customBtnFunc);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
        }

        /// <summary>
        /// Sets Excel's horizontal-scroll slot in _buttonFunctionList. If the registry already has
        /// an Excel path containing EXCEL.EXE, that registration is loaded and edited. Otherwise a
        /// new Excel entry is built from the version's default button bindings. Either way the
        /// entry ends up enabled. A null exeFilePath returns with no change.
        /// </summary>
        public void Add(string exeFilePath)
        {
            try
            {
                if (exeFilePath == null) return;
                var excelPath = BrisaTia.RegistryUtils.GetSpecificApplicationFullPath(Classes.Constants.AppVersion,"Microsoft Excel");
                // The search ignores case, so a path ending in excel.exe also counts as
                // registered.
                if (excelPath != null && excelPath.IndexOf("EXCEL.EXE",0, StringComparison.CurrentCultureIgnoreCase)  != -1)
                {
                    // Already exists
                    Log.Information("{FileName} is already on the program list","EXCEL.EXE");
                    // Appends the entry read from the registry and returns its index; right after
                    // CheckBox_Click's InitializeCollection that index is 0.
                    var index = FetchAppRegistration("Microsoft Excel");
                    if (Has6Buttons)
                    {
                        _buttonFunctionList[index].CustomButtonCollection[5].Function = BrisaTia.Constants.AppHScrollFunction;
                    }
                    else
                    {
                        _buttonFunctionList[index].CustomButtonCollection[4].Function = BrisaTia.Constants.AppHScrollFunction;
                    }
                    _buttonFunctionList[index].EnableStatus = true;
                    return;
                }

                var customBtnFunc = new CustomButtonFunction
                {
                    ApplicationName = "Microsoft Excel",
                    ApplicationPath = "EXCEL.EXE",
                    CustomButtonCollection = new List<ButtonFunction>()
                };
                Log.Information("Application: {AppName}", customBtnFunc.ApplicationName);


                // The new entry starts from the mouse-wide default bindings for this AppVersion,
                // and then only the chosen slot is overwritten.
                BrisaTia.Constants.ZalreviaMouseButtonsDefaultBindings.TryGetValue(Classes.Constants.AppVersion, out var stdVal);
                for (var i = 0; i < BrisaTia.Constants.ButtonFunctionRegkeys.Length; i++)
                {
                    customBtnFunc.CustomButtonCollection.Add(new ButtonFunction());
                    customBtnFunc.CustomButtonCollection[i].Function = stdVal[i];
                }
                // The same six- or five-button choice that VerifyHorisontalScrollSetting makes
                // between MButton6 and MButton5.
                if (Has6Buttons)
                {
                    customBtnFunc.CustomButtonCollection[5].Function = BrisaTia.Constants.AppHScrollFunction;
                }
                else
                {
                    customBtnFunc.CustomButtonCollection[4].Function = BrisaTia.Constants.AppHScrollFunction;

                }

                customBtnFunc.EnableStatus = true;
                _buttonFunctionList.Add(customBtnFunc);
            }
            catch (Exception ex)
            {
                Log.Error(ex, exeFilePath);
            }
        }

        /// <summary>
        /// Rebuilds appName's stored registration from the registry. It reads the path and enabled
        /// status, then, for each button, the function number, launch path and keystroke record
        /// under the \App\&lt;appName&gt; subkey. Empty values keep the ButtonFunction defaults.
        /// The entry is appended and its index returned, so callers can edit it before
        /// SaveButtonSettings writes it back.
        /// </summary>
        private int FetchAppRegistration(string appName)
        {
            // IsLoading stays true while the values are read and is cleared before the entry is
            // appended.
            IsLoading = true;
            var customFunction = new CustomButtonFunction();
            customFunction.CustomButtonCollection = new List<ButtonFunction>();
            for (var i = 0; i < BrisaTia.Constants.ButtonFunctionRegkeys.Length; i++)
            {
                customFunction.CustomButtonCollection.Add(new ButtonFunction());
            }

            var subKey = Appkey + appName;
            customFunction.ApplicationName   = appName;
            var fullPath                     = BrisaTia.RegistryUtils.GetSpecificApplicationFullPath(Classes.Constants.AppVersion,appName);
            customFunction.ApplicationPath   = fullPath;
            customFunction.EnableStatus      = BrisaTia.RegistryUtils.GetSpecificApplicationEnableStatus(Classes.Constants.AppVersion, appName);
            for (var i = 0; i < BrisaTia.Constants.ButtonFunctionRegkeys.Length; i++)
            {
                var buttonFunction = customFunction.CustomButtonCollection[i];
                // fullPath is reused for each raw value; the function value must be numeric text
                // for Convert.ToInt32.
                fullPath = BrisaTia.RegistryUtils.GetMouseButtonOption(Classes.Constants.AppVersion, BrisaTia.Constants.ButtonFunctionRegkeys[i], subKey);
                if (fullPath.Length != 0) buttonFunction.Function = Convert.ToInt32(fullPath);
                // Indexing ButtonKeyLaunchRegkeys and ButtonKeyStrokeRegkeys with the same i needs
                // each to have at least as many entries as ButtonFunctionRegkeys.
                fullPath = BrisaTia.RegistryUtils.GetMouseButtonOption(Classes.Constants.AppVersion, BrisaTia.Constants.ButtonKeyLaunchRegkeys[i], subKey);
                if (fullPath.Length != 0) buttonFunction.LaunchApplication = fullPath;
                fullPath = BrisaTia.RegistryUtils.GetMouseButtonOption(Classes.Constants.AppVersion, BrisaTia.Constants.ButtonKeyStrokeRegkeys[i], subKey);
                if (fullPath.Length != 0)
                {
                    buttonFunction.KeyStrokeRecordReg = fullPath;
                    // Both the raw registry text and its parsed form are kept.
                    buttonFunction.KeyStrokeRecordString = Helper.Helper.ParseKeyStrokeRegistryValue(fullPath);
                }

            }
            IsLoading = false;
            _buttonFunctionList.Add(customFunction);
            // Index of the entry just appended; for example, 0 for the first entry in a new list.
            return _buttonFunctionList.Count - 1;
        }

       
        #endregion

        /// <summary>
        /// Drops entries from earlier clicks or loads, so a save writes only what was built since.
        /// </summary>
        private void InitializeCollection()
        {
            _buttonFunctionList = new List<CustomButtonFunction>();
        }


        #region overrides

        public override void SaveChanges()
        {
            try
            {
               
                // Only the on/off flag is written here. The per-application button list is written
                // by SaveButtonSettings, which TabsViewModel's Apply and OK call separately.
                BrisaTia.RegistryUtils.HorizontalScrollRegistry = HorizontalScroll;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
        }

        /// <summary>
        /// Both texts follow Has6Buttons, picking the six-button or five-button resource.
        /// </summary>
        public string HorisontalScrollString
        {
            get => Has6Buttons ? Resources.horizontalScroll6 : Resources.horizontalScroll5;
        }

        public string HorisontalScrollString2
        {
            get => Has6Buttons ? Resources.horizontalScroll6_1 : Resources.horizontalScroll5_1;
        }

      
        /// <summary>
        /// Writes each entry's enabled status, path and button functions under its application
        /// name, in list order.
        /// </summary>
        private void SaveButtonSettings(IEnumerable<CustomButtonFunction> btnFunctionList)
        {
            // Save to registry
            foreach (var customBtnItem in btnFunctionList)
            {
                BrisaTia.ButtonAssignment.AddSpecificApplicationEnabledStatus(customBtnItem.ApplicationName, customBtnItem.EnableStatus);
                BrisaTia.ButtonAssignment.AddSpecificApplicationFullpath(customBtnItem.ApplicationName, customBtnItem.ApplicationPath);
                BrisaTia.ButtonAssignment.KeepButtonFunctions(Classes.Constants.AppVersion, customBtnItem.CustomButtonCollection, customBtnItem.ApplicationName);
            }
        }

        /// <summary>
        /// A null list means neither LoadData nor CheckBox_Click has built one yet.
        /// </summary>
        public void SaveButtonSettings()
        {
            if (_buttonFunctionList == null) return;
            SaveButtonSettings(_buttonFunctionList);
        }

        /// <summary>
        /// On a fresh install, it stores the default app bindings and clones the tray registry keys
        /// into the mouse execution tree. It then sets both the stored flag and HorizontalScroll
        /// from whether Excel's registry entry already has the horizontal-scroll function. On a
        /// normal start it only reads the stored flag. IsLoading is cleared even after a logged
        /// exception.
        /// </summary>
        public override void LoadData(bool freshinstallFlag)
        {
            IsLoading = true;
            try
            {
                if (freshinstallFlag)
                {
                    // Freshly installed; write current programs to registry
                    InitializeCollection();
                    AddDefaultApps();
                    SaveButtonSettings();

                    // Clone parameters to mouse execution tree
                    BrisaTia.ButtonAssignment.CloneSystrayRegistryKeysToMouseExecTree(Classes.Constants.AppVersion);

                    // Runs after SaveButtonSettings and the clone, so it reads the values just
                    // written.
                    if (VerifyHorisontalScrollSetting("EXCEL.EXE"))
                    {
                        Log.Information("Horizontal Scroll for {FileName} is enabled", "EXCEL.EXE");
                        BrisaTia.RegistryUtils.HorizontalScrollRegistry = true;
                        HorizontalScroll = true;
                    }
                    else
                    {
                        Log.Information("Horizontal Scroll for {FileName} has been disabled", "EXCEL.EXE");
                        BrisaTia.RegistryUtils.HorizontalScrollRegistry = false;
                        HorizontalScroll = false;
                    }
                }
                else
                {
                    // A normal start builds an empty list, so Apply and OK write no button entries
                    // until the checkbox is clicked.
                    InitializeCollection();
                    HorizontalScroll = BrisaTia.RegistryUtils.HorizontalScrollRegistry;

                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
            IsLoading = false;
        }

            

        #endregion
        /// <summary>
        /// Returns true only when Excel's registered path contains fileName, its Enabled value is
        /// nonzero, and its MButton6 (six buttons) or MButton5 (five buttons) value equals
        /// AppHScrollFunction. For example, Enabled 0 returns false before the button value is
        /// read.
        /// </summary>
        public bool VerifyHorisontalScrollSetting(string fileName)
        {
            var excelPath = BrisaTia.RegistryUtils.GetSpecificApplicationFullPath(Classes.Constants.AppVersion,"Microsoft Excel");
            if (excelPath == null) return false;
            if (excelPath.IndexOf(fileName, 0, StringComparison.CurrentCultureIgnoreCase) == -1 ) return false;
            Log.Information("{FileName} is on the program list", fileName);
            const string appSubkey = Appkey + "Microsoft Excel";
            var value = BrisaTia.RegistryUtils.GetMouseButtonOption(Classes.Constants.AppVersion, "Enabled", appSubkey);
            // Convert.ToInt32 parses the registry text, so the stored value must be numeric.
            if (Convert.ToInt32(value) == 0)
                return false;

            string key;
            if (Has6Buttons)
            {
                key = "MButton6";
            }
            else
            {
                key = "MButton5";

            }
            value = BrisaTia.RegistryUtils.GetMouseButtonOption(Classes.Constants.AppVersion, key, appSubkey);

            if (Convert.ToInt32(value) == BrisaTia.Constants.AppHScrollFunction)
                return true;

            return false;

        }
      
        
    }
}
