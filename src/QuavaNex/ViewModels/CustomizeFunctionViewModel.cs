/*
 * Lets the user keep a list of programs, each with its own mouse button functions, and add,
 * delete, edit and save them. On activation FetchRegistration reads every listed program from the
 * registry into _buttonFunctionList and copies each entry into the bound Programs collection.
 * Choosing a program through SelectedProgramIndex loads its stored functions into ten bound
 * selection properties via SetData. User edits come back through SelectedIndexChanged, which maps
 * a property name to a button tag, stores the chosen function and may open the keystroke or
 * launch-application popup, whose submit events write the result back. SaveChanges deletes the
 * stored program entries, rewrites them from Programs and adjusts a horizontal scroll registry
 * flag.
 */
namespace QuavaNex.ViewModels
{
    #region Using Directives

    using Caliburn.Micro;
    using QuavaNex.Classes;
    using QuavaNex.Properties;
    using BrisaTia;
    using Microsoft.Win32;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Media.Imaging;
    using Constants = QuavaNex.Classes.Constants;

    #endregion Using Directives

    /// <summary>
    /// Two lists back the screen: _buttonFunctionList holds the data that edits and popup results
    /// are written to, and Programs holds the entries the view binds to; they are kept
    /// index-aligned, so each add and remove touches both at the same position and
    /// SelectedProgramIndex indexes either.
    /// </summary>
    public class CustomizeFunctionViewModel : Popup, IViewAware
    {
        #region Properties

        private const int MaxMouseButtons = 6;
        /// <summary>
        /// Position in the function lists that stands for the secondary-function entry; selecting
        /// it on the secondary button turns on the secondary functions panel in
        /// FifthFuctionSelected, SixthFunctionSelected and SelectedIndexChanged.
        /// </summary>
        private const int SecondaryFunctionsIndex = 42;
        /// <summary>
        /// Per-program button data that edits write into; rebuilt by InitializeCollection and
        /// FetchRegistration, and must stay index-aligned with Programs.
        /// </summary>
        private List<CustomButtonFunction> _buttonFunctionList;
        private ObservableCollection<CustomButtonFunction> _programs;
        private bool _isSecondaryFunctionsPanelEnabled;
        private bool _isRegularFunctionsPanelEnabled;
        /// <summary>
        /// These ten fields hold the selected list index for each button; FillListSelectedFunction
        /// ties them to tags 0 to 9, first to tenth.
        /// </summary>
        private int _thirdFuctionSelected;
        private int _seventhFuctionSelected;
        private int _eighthFuctionSelected;
        private int _ninesFuctionSelected;
        private int _tenthFuctionSelected;
        private int _firstFuctionSelected;
        private int _secondFuctionSelected;
        private int _fourthFuctionSelected;
        private int _fifthFuctionSelected;
        private int _sixthFunctionSelected;
        private int _selectedExtendedButton;
        private string[] _regularButtons;
        private string[] _extendedButtons;
        private KeyStrokeRecordingViewModel _keyStrokeRecordingViewModelPopup;
        private IWindowManager _windowManager;
        private LaunchApplicationViewModel _launchApplicationViewModelPopup;
        private int _mouseButtonsNumber;
        /// <summary>
        /// Horizontal scroll flag as read from the registry on activation; SaveChanges compares it
        /// with the current Excel check to decide whether the flag must be written.
        /// </summary>
        private bool _horizontalScroll;
        /// <summary>
        /// Maps each button tag to the name of its selection property; replaced by
        /// FillListSelectedFunction in the constructor.
        /// </summary>
        private List<SelectedIndexByTag> _selectedIndexByTag = new List<SelectedIndexByTag>();
        /// <summary>
        /// Starts at 20, the value SetSourceData uses when the secondary key is button 6, and is
        /// set to 0 otherwise.
        /// </summary>
        private int _isFifthButtonEnabled = 20;
        private string _functionNamesExtended = "Button 6";
        /// <summary>
        /// -1 means no program is selected; SelectPrograms and SetDefaultValues load no button data
        /// while it stays negative.
        /// </summary>
        private int _selectedProgramIndex = -1;
        private bool _has6Buttons = true;

        #endregion Properties

        #region Constructors and Destructors

        /// <summary>
        /// Order matters: the button texts and version settings come first,
        /// FillListSelectedFunction must build the tag list before SetData can index it, and
        /// SetDefaultValues does nothing here because no program is selected yet (index -1).
        /// </summary>
        public CustomizeFunctionViewModel(IWindowManager windowManager, KeyStrokeRecordingViewModel keyStrokeRecordingViewModelPopup, LaunchApplicationViewModel launchApplicationViewModelPopup)
        {
            _launchApplicationViewModelPopup = launchApplicationViewModelPopup;
            _windowManager = windowManager;
            _keyStrokeRecordingViewModelPopup = keyStrokeRecordingViewModelPopup;
            // Only the display text is kept; SelectedIndexChanged later uses the same index into
            // ButtonFunctionsRegular or ButtonFunctionsExtended to fetch the matching function
            // value.
            RegularButtons = Constants.ButtonFunctionsRegular.Select(x => x.Text).ToArray();
            ExtendedButtons = Constants.ButtonFunctionsExtended.Select(x => x.Text).ToArray();
            MakeVersionChanges();
            SetSourceData(Constants.SecondaryFnButton);
            FillListSelectedFunction();
            InitializeCollection();
            SetDefaultValues();
        }

        #endregion Constructors and Destructors

        #region Public Properties

        /// <summary>
        /// Builds a new dictionary, including a new icon image, on every read.
        /// </summary>
        public override Dictionary<string, object> Settings => new Dictionary<string, object>
        {
            { "Title", "Customize functions for different programs" },
            { "ResizeMode", ResizeMode.NoResize },
            { "WindowStyle", WindowStyle.SingleBorderWindow },
            { "WindowStartupLocation", WindowStartupLocation.Manual },
            { "Icon", new BitmapImage(new Uri("pack://application:,,,/QuavaNex;component/icon 256 x 256.ico")) },
        };

        /// <summary>
        /// Picked on each read from Has6Buttons, choosing the six- or five-button resource text.
        /// </summary>
        public string SecondaryFunctionsString => Has6Buttons ? Resources.selectSecondaryFunctions6 : Resources.selectSecondaryFunctions5;

        public bool Has6Buttons
        {
            get => _has6Buttons;
            set
            {
                if (value != _has6Buttons)
                {
                    _has6Buttons = value;
                    NotifyOfPropertyChange(() => Has6Buttons);
                }
            }
        }

        /// <summary>
        /// Set by MakeVersionChanges to 6 or 5 by app version; each change also raises the
        /// settings-changed event.
        /// </summary>
        public int MouseButtonsNumber
        {
            get => _mouseButtonsNumber;
            set
            {
                if (value != _mouseButtonsNumber)
                {
                    _mouseButtonsNumber = value;
                    FireSettingsChangedEvent();
                    NotifyOfPropertyChange(() => MouseButtonsNumber);
                }
            }
        }

        /// <summary>
        /// Label for the secondary-function button; SetSourceData swaps its digit between 5 and 6.
        /// </summary>
        public string FunctionNamesExtended
        {
            get => _functionNamesExtended;
            set
            {
                if (value != _functionNamesExtended)
                {
                    _functionNamesExtended = value;
                    NotifyOfPropertyChange(() => FunctionNamesExtended);
                }
            }
        }

        public int IsFifthButtonEnabled
        {
            get => _isFifthButtonEnabled;
            set
            {
                if (value != _isFifthButtonEnabled)
                {
                    _isFifthButtonEnabled = value;
                    NotifyOfPropertyChange(() => IsFifthButtonEnabled);
                }
            }
        }

        /// <summary>
        /// Equals here compares array references, so assigning a new array with the same texts
        /// still raises the notification.
        /// </summary>
        public string[] RegularButtons
        {
            get => _regularButtons;

            set
            {
                if (Equals(value, _regularButtons))
                {
                    return;
                }

                _regularButtons = value;
                NotifyOfPropertyChange(() => RegularButtons);
            }
        }

        public string[] ExtendedButtons
        {
            get => _extendedButtons;
            set
            {
                if (Equals(value, _extendedButtons))
                {
                    return;
                }

                _extendedButtons = value;
                NotifyOfPropertyChange(() => ExtendedButtons);
            }
        }

        /// <summary>
        /// Each selection setter stores the new index, raises the settings-changed event and then
        /// notifies the view; assigning the current value does nothing.
        /// </summary>
        public int SeventhFuctionSelected
        {
            get => _seventhFuctionSelected;
            set
            {
                if (value != _seventhFuctionSelected)
                {
                    _seventhFuctionSelected = value;
                    FireSettingsChangedEvent();
                    NotifyOfPropertyChange(() => SeventhFuctionSelected);
                }
            }
        }

        public int EighthFuctionSelected
        {
            get => _eighthFuctionSelected;

            set
            {
                if (value != _eighthFuctionSelected)
                {
                    _eighthFuctionSelected = value;
                    FireSettingsChangedEvent();
                    NotifyOfPropertyChange(() => EighthFuctionSelected);
                }
            }
        }

        public int NinesFuctionSelected
        {
            get => _ninesFuctionSelected;

            set
            {
                if (value != _ninesFuctionSelected)
                {
                    _ninesFuctionSelected = value;
                    FireSettingsChangedEvent();
                    NotifyOfPropertyChange(() => NinesFuctionSelected);
                }
            }
        }

        public int TenthFuctionSelected
        {
            get => _tenthFuctionSelected;

            set
            {
                if (value != _tenthFuctionSelected)
                {
                    _tenthFuctionSelected = value;
                    FireSettingsChangedEvent();
                    NotifyOfPropertyChange(() => TenthFuctionSelected);
                }
            }
        }

        public int FirstFuctionSelected
        {
            get => _firstFuctionSelected;
            set
            {
                if (value != _firstFuctionSelected)
                {
                    _firstFuctionSelected = value;
                    FireSettingsChangedEvent();
                    NotifyOfPropertyChange(() => FirstFuctionSelected);
                }
            }
        }

        public int SecondFuctionSelected
        {
            get => _secondFuctionSelected;

            set
            {
                if (value != _secondFuctionSelected)
                {
                    _secondFuctionSelected = value;
                    FireSettingsChangedEvent();
                    NotifyOfPropertyChange(() => SecondFuctionSelected);
                }
            }
        }

        public int ThirdFuctionSelected
        {
            get => _thirdFuctionSelected;
            set
            {
                if (value != _thirdFuctionSelected)
                {
                    _thirdFuctionSelected = value;
                    FireSettingsChangedEvent();

                    NotifyOfPropertyChange(() => ThirdFuctionSelected);
                }
            }
        }

        public int FourthFuctionSelected
        {
            get => _fourthFuctionSelected;
            set
            {
                if (value != _fourthFuctionSelected)
                {
                    _fourthFuctionSelected = value;
                    FireSettingsChangedEvent();
                    NotifyOfPropertyChange(() => FourthFuctionSelected);
                }
            }
        }

        public int FifthFuctionSelected
        {
            get => _fifthFuctionSelected;
            set
            {
                if (value != _fifthFuctionSelected)
                {
                    _fifthFuctionSelected = value;

                    // With five buttons the fifth is the secondary key: choosing
                    // SecondaryFunctionsIndex turns the secondary panel on and any other index
                    // turns it off.
                    if (!Has6Buttons)
                    {
                        IsSecondaryFunctionsPanelEnabled = value == SecondaryFunctionsIndex;
                    }

                    FireSettingsChangedEvent();
                    NotifyOfPropertyChange(() => FifthFuctionSelected);
                }
            }
        }

        public int SixthFunctionSelected
        {
            get => _sixthFunctionSelected;
            set
            {
                // This check runs before the change test, so with six buttons reassigning the same
                // value still refreshes the panel state. Example: setting 42 enables the panel,
                // setting 3 disables it.
                if (Has6Buttons)
                {
                    IsSecondaryFunctionsPanelEnabled = value == SecondaryFunctionsIndex;
                }

                if (value != _sixthFunctionSelected)
                {
                    _sixthFunctionSelected = value;
                    FireSettingsChangedEvent();
                    NotifyOfPropertyChange(() => SixthFunctionSelected);
                }
            }
        }

        public int SelectedExtendedButton
        {
            get => _selectedExtendedButton;
            set
            {
                if (value != _selectedExtendedButton)
                {
                    _selectedExtendedButton = value;
                    // Uses Constants.SecondaryFunctionIndex rather than the local
                    // SecondaryFunctionsIndex to decide the panel state.
                    IsSecondaryFunctionsPanelEnabled = value == Constants.SecondaryFunctionIndex;
                    SelectedIndexChanged("SelectedExtendedButton", value);

                    FireSettingsChangedEvent();

                    NotifyOfPropertyChange(() => SelectedExtendedButton);
                }
            }
        }

        public bool IsRegularFunctionsPanelEnabled
        {
            get => _isRegularFunctionsPanelEnabled;
            set
            {
                if (value != _isRegularFunctionsPanelEnabled)
                {
                    _isRegularFunctionsPanelEnabled = value;
                    NotifyOfPropertyChange(() => IsRegularFunctionsPanelEnabled);
                }
            }
        }

        public bool IsSecondaryFunctionsPanelEnabled
        {
            get => _isSecondaryFunctionsPanelEnabled;
            set
            {
                if (value != _isSecondaryFunctionsPanelEnabled)
                {
                    _isSecondaryFunctionsPanelEnabled = value;
                    // Turning the secondary panel on or off counts as a settings change.
                    FireSettingsChangedEvent();
                    NotifyOfPropertyChange(() => IsSecondaryFunctionsPanelEnabled);
                }
            }
        }

        public int SelectedProgramIndex
        {
            get => _selectedProgramIndex;
            set
            {
                if (value != _selectedProgramIndex)
                {
                    _selectedProgramIndex = value;
                    // Only a changed index reaches SelectPrograms, so the button selections and
                    // panel state follow the newly chosen program.
                    SelectPrograms();
                    FireSettingsChangedEvent();
                    NotifyOfPropertyChange(() => SelectedProgramIndex);
                }
            }
        }

        public ObservableCollection<CustomButtonFunction> Programs
        {
            // Created on first read, so the getter never returns null.
            get => _programs ?? (_programs = new ObservableCollection<CustomButtonFunction>());
            set
            {
                if (!Equals(value, _programs))
                {
                    _programs = value;
                    FireSettingsChangedEvent();
                    NotifyOfPropertyChange(() => Programs);
                    // Also notifies IsRegularFunctionsPanelEnabled, so its binding is re-read
                    // together with the new list.
                    NotifyOfPropertyChange(() => IsRegularFunctionsPanelEnabled);
                }
            }
        }

        #endregion Public Properties

        #region Public Methods and Operators

        /// <summary>
        /// Stored program entries are first deleted through ButtonAssignment and then rewritten
        /// from Programs. The deletion runs outside the try, so a failure there reaches the caller,
        /// while failures in the later steps are only logged.
        /// </summary>
        public override void SaveChanges()
        {
            ButtonAssignment.DeleteAllSpecificApplications();

            try
            {
                if (Programs != null && Programs.Count != 0)
                {
                    SaveButtonSettings(Programs);

                    // The registry flag is written only when the cached flag and the current Excel
                    // check disagree: flag on but check false sets it false, flag off but check
                    // true sets it true; matching states leave it unchanged.
                    if (_horizontalScroll)
                    {
                        if (VerifyHorisontalScrollSetting("EXCEL.EXE"))
                        {
                            Rentador.Logger.Log.Information("Horizontal Scroll for {FileName} is enabled", "EXCEL.EXE");

                        }
                        else
                        {
                            Rentador.Logger.Log.Information("Horizontal Scroll for {FileName} has been disabled", "EXCEL.EXE");
                            RegistryUtils.HorizontalScrollRegistry = false;
                        }
                    }
                    else
                    {
                        if (VerifyHorisontalScrollSetting("EXCEL.EXE"))
                        {
                            Rentador.Logger.Log.Information("Horizontal Scroll for {FileName} is enabled", "EXCEL.EXE");
                            RegistryUtils.HorizontalScrollRegistry = true;
                        }
                        else
                        {
                            Rentador.Logger.Log.Information("Horizontal Scroll for {FileName} has been disabled", "EXCEL.EXE");
                        }
                    }

                    // Sent only after a non-empty save; the empty-list branch sends nothing.
                    Helper.Helper.SendMessageToZalreviaManager(Constants.CloseProgramCode, 1);
                }
                else
                {
                    // With no programs to save, an enabled flag is cleared and a disabled one is
                    // left alone.
                    if (_horizontalScroll)
                    {
                        Rentador.Logger.Log.Information("Program list is empty. Horizontal Scroll for {FileName} has been disabled", "EXCEL.EXE");
                        RegistryUtils.HorizontalScrollRegistry = false;
                    }

                }
            }
            catch (Exception ex)
            {
                Rentador.Logger.Log.Error(ex.Message);
            }
        }

        /// <summary>
        /// Selects the last program, or -1 when the list is empty; IsLoading is set first so the
        /// resulting SetData does not open popups.
        /// </summary>
        public override void LoadData(bool freshinstallFlag)
        {
            try
            {
                IsLoading = true;
                SelectedProgramIndex = Programs.Count - 1;
            }
            catch (Exception ex)
            {
                Rentador.Logger.Log.Error(ex.Message);
            }
        }

        /// <summary>
        /// Runs on every activation: re-attaches the popup handlers, reloads the program list from
        /// the registry, then caches the horizontal scroll flag that SaveChanges compares against.
        /// </summary>
        protected override async System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            await base.OnActivateAsync(cancellationToken);
            // The handlers are held weakly, so the popups do not keep this view model alive. They
            // are removed first, so that a second activation does not add them twice.
            WeakEventManager<KeyStrokeRecordingViewModel, EventArgs>.RemoveHandler(_keyStrokeRecordingViewModelPopup, "CustomProgramsKeyRecordingSubmit", OnKeyRecordingSubmitMessageHandler);
            WeakEventManager<LaunchApplicationViewModel, EventArgs>.RemoveHandler(_launchApplicationViewModelPopup, "CustomProgramsLaunchApplicationSubmit", OnLaunchApplicationSubmitMessageHandler);
            WeakEventManager<KeyStrokeRecordingViewModel, EventArgs>.AddHandler(_keyStrokeRecordingViewModelPopup, "CustomProgramsKeyRecordingSubmit", OnKeyRecordingSubmitMessageHandler);
            WeakEventManager<LaunchApplicationViewModel, EventArgs>.AddHandler(_launchApplicationViewModelPopup, "CustomProgramsLaunchApplicationSubmit", OnLaunchApplicationSubmitMessageHandler);
            // \App is the registry subkey under which each program's button values are read.
            FetchRegistration("\\App");
            _horizontalScroll = RegistryUtils.HorizontalScrollRegistry;
        }

        /// <summary>
        /// Does nothing when the file dialog returns null. The name comes from the file's
        /// description when it has one, else from the file name: a path ending in tool.exe with no
        /// description gives tool.exe.
        /// </summary>
        public void Add()
        {
            string fileName = string.Empty;
            FileVersionInfo info = null;
            try
            {
                fileName = Helper.Helper.OpenExeFileDialog();

                if (fileName != null)
                {
                    Rentador.Logger.Log.Information("Filename: {FilePath}", fileName);
                    // Version info is read only for an existing file; for a missing one info stays
                    // null and the file name is used.
                    if (File.Exists(fileName))
                    {
                        info = FileVersionInfo.GetVersionInfo(fileName);
                    }

                    var bfItem = new CustomButtonFunction();
                    if (info == null || string.IsNullOrEmpty(info.FileDescription))
                    {
                        bfItem.ApplicationName = Path.GetFileName(fileName);
                    }
                    else
                    {
                        bfItem.ApplicationName = info.FileDescription;
                    }

                    Rentador.Logger.Log.Information("Application: {AppName}", bfItem.ApplicationName);

                    bfItem.ApplicationPath = fileName;

                    bfItem.CustomButtonCollection = new List<ButtonFunction>();

                    // Default bindings for the current app version fill one ButtonFunction per
                    // registry key; if the version has no entry or too few, the indexing throws
                    // and the catch logs it before anything is added to either list.
                    BrisaTia.Constants.ZalreviaMouseButtonsDefaultBindings.TryGetValue(Constants.AppVersion, out var buttonDefaultBindings);

                    for (var i = 0; i < BrisaTia.Constants.ButtonFunctionRegkeys.Length; i++)
                    {
                        bfItem.CustomButtonCollection.Add(new ButtonFunction());
                        bfItem.CustomButtonCollection[i].Function = buttonDefaultBindings[i];
                    }

                    bfItem.EnableStatus = true;

                    // Added to both lists so they stay index-aligned; Programs gets its own
                    // CustomButtonFunction built from the same field values.
                    _buttonFunctionList.Add(bfItem);
                    Programs.Add(new CustomButtonFunction { ApplicationName = bfItem.ApplicationName, ApplicationPath = bfItem.ApplicationPath, EnableStatus = bfItem.EnableStatus, CustomButtonCollection = bfItem.CustomButtonCollection });
                    // Selecting the new last entry loads it through the setter; SetData then loads
                    // its functions into the ten selections once more.
                    SelectedProgramIndex = Programs.Count - 1;
                    SetData(_buttonFunctionList[SelectedProgramIndex].CustomButtonCollection);
                }
            }
            catch (Exception ex)
            {
                // The chosen file name is logged with the exception; it is still empty if the
                // dialog itself failed.
                Rentador.Logger.Log.Error(ex, fileName);
            }
        }

        /// <summary>
        /// Resets the selected program's button functions to the version defaults; does nothing
        /// when no program is selected.
        /// </summary>
        public void RestoreDefaultSettings()
        {
            SetDefaultValues();
        }

        /// <summary>
        /// Removes the selected program from both lists at the same index, then keeps the same
        /// position if it still exists or moves to the previous one. Example: with three programs
        /// and index 2 selected, two remain and index 1 is chosen.
        /// </summary>
        public void Delete()
        {
            try
            {
                if (Programs.Count > 0 && SelectedProgramIndex >= 0)
                {
                    var index = SelectedProgramIndex;
                    _buttonFunctionList.RemoveAt(SelectedProgramIndex);
                    Programs.RemoveAt(SelectedProgramIndex);

                    if (Programs.Count > 0)
                    {
                        if (index < Programs.Count)
                        {
                            // The index is unchanged, so the setter does not reload the panels.
                            SelectedProgramIndex = index;
                            SelectPrograms();
                        }
                        else
                        {
                            // Deleting the last entry moves the selection to the new last one, and
                            // the changed index reloads the panels through the setter.
                            SelectedProgramIndex = index - 1;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Rentador.Logger.Log.Error(ex.Message);
            }
        }

        /// <summary>
        /// SaveChanges catches most errors itself; this catch also covers its deletion step, which
        /// runs outside that try.
        /// </summary>
        public void Sumbit()
        {
            try
            {
                SaveChanges();
            }
            catch (Exception ex)
            {
                Rentador.Logger.Log.Error(ex.Message);
            }
        }

        #endregion Public Methods and Operators

        #region Methods

        /// <summary>
        /// Enables both panels only when a program is selected, loads its functions, and turns both
        /// off again for a program whose EnableStatus is false. IsLoading is cleared only after a
        /// load with a selected program, so it stays true for index -1.
        /// </summary>
        private void SelectPrograms()
        {
            try
            {
                IsLoading = true;

                EnableDisableButtonFunction(SelectedProgramIndex >= 0);

                if (SelectedProgramIndex >= 0)
                {
                    SetData(_buttonFunctionList[SelectedProgramIndex].CustomButtonCollection);

                    if (!Programs[SelectedProgramIndex].EnableStatus)
                    {
                        EnableDisableButtonFunction(false);
                    }

                    IsLoading = false;
                }
            }
            catch (Exception ex)
            {
                Rentador.Logger.Log.Error(ex.Message);
            }
        }

        /// <summary>
        /// Re-runs SelectPrograms, which reads the selected program's EnableStatus again to set
        /// both panels.
        /// </summary>
        public void CheckBox_Click()
        {
            try
            {
                SelectPrograms();
            }
            catch (Exception ex)
            {
                Rentador.Logger.Log.Error(ex.Message);
            }
        }

        /// <summary>
        /// Any value other than 6 sets the fifth-button value to 0 and turns every '6' in the label
        /// into '5'; 6 sets 20 and turns '5' into '6'. Example: "Button 6" with argument 5 becomes
        /// "Button 5". Calling it twice with the same argument leaves the same result.
        /// </summary>
        private void SetSourceData(int secondaryFunctionButton)
        {
            if (secondaryFunctionButton != 6)
            {
                IsFifthButtonEnabled = 0;
                FunctionNamesExtended = FunctionNamesExtended.Replace('6', '5');
            }
            else
            {
                IsFifthButtonEnabled = 20;
                FunctionNamesExtended = FunctionNamesExtended.Replace('5', '6');
            }
        }

        private void EnableDisableButtonFunction(bool enableStatus)
        {
            // The chained assignment sets the secondary panel first, then gives the regular panel
            // the same value.
            IsRegularFunctionsPanelEnabled = IsSecondaryFunctionsPanelEnabled = enableStatus;
        }

        /// <summary>
        /// Overwrites the stored function of each button of the selected program with the version
        /// defaults and reloads the selections; with no selection or no defaults for this version
        /// it does nothing. Only functions change; stored keystrokes and launch paths stay.
        /// </summary>
        private void SetDefaultValues()
        {
            if (SelectedProgramIndex >= 0)
            {
                BrisaTia.Constants.ZalreviaMouseButtonsDefaultBindings.TryGetValue(Constants.AppVersion, out var buttonDefaultBindings);

                if (buttonDefaultBindings != null)
                {
                    for (var i = 0; i < buttonDefaultBindings.Length; i++)
                    {
                        var function = buttonDefaultBindings[i];
                        _buttonFunctionList[SelectedProgramIndex].CustomButtonCollection[i].Function = function;
                    }

                    SetData(_buttonFunctionList[SelectedProgramIndex].CustomButtonCollection);
                }
            }
        }

        /// <summary>
        /// Negative functions are skipped, so that tag keeps its previous index. The button at
        /// SecondaryFnButton - 1 is passed as extended: with SecondaryFnButton 6, index 5, the
        /// sixth button. buttonList must not be longer than the ten tags. SetPropertiesData then
        /// pushes every tag's stored index to its property.
        /// </summary>
        private void SetData(List<ButtonFunction> buttonList)
        {
            for (var i = 0; i < buttonList.Count; i++)
            {
                var function = buttonList[i].Function;
                if (function >= 0)
                {
                    var isExtended = Constants.SecondaryFnButton - 1 == i;
                    Helper.Helper.SetSelectedFunction(_selectedIndexByTag[i], function, isExtended);
                }
            }

            SetPropertiesData();
        }

        /// <summary>
        /// For each program, writes its full path, its enabled status and its button functions
        /// under the current app version, keyed by application name.
        /// </summary>
        private void SaveButtonSettings(IEnumerable<CustomButtonFunction> btnFunctionList)
        {
            foreach (var buttonFunction in btnFunctionList)
            {
                ButtonAssignment.AddSpecificApplicationFullpath(buttonFunction.ApplicationName, buttonFunction.ApplicationPath);
                ButtonAssignment.AddSpecificApplicationEnabledStatus(buttonFunction.ApplicationName, buttonFunction.EnableStatus);
                ButtonAssignment.KeepButtonFunctions(Constants.AppVersion, buttonFunction.CustomButtonCollection, buttonFunction.ApplicationName);
            }
        }

        /// <summary>
        /// IsLoading is set first so the property setters run during the load do not open dialogs.
        /// When the registry lists no programs, the method returns with IsLoading still true.
        /// Programs is emptied first, so a second activation lists each program once.
        /// </summary>
        private void FetchRegistration(string subKey)
        {
            IsLoading = true;

            // After Clear, InitializeCollection finds no programs and just leaves
            // _buttonFunctionList empty.
            Programs.Clear();
            InitializeCollection();
            string[] applications = RegistryUtils.GetSpecificApplications(Constants.AppVersion);

            if (applications == null || applications.Length == 0)
            {
                return;
            }

            _buttonFunctionList = new List<CustomButtonFunction>();

            // The first pass builds one empty entry per listed program, each with one
            // ButtonFunction per registry key, so the second pass can index them directly.
            for (var i = 0; i < applications.Length; i++)
            {
                var sbItem = new CustomButtonFunction();
                sbItem.CustomButtonCollection = new List<ButtonFunction>();
                for (var j = 0; j < BrisaTia.Constants.ButtonFunctionRegkeys.Length; j++)
                {
                    sbItem.CustomButtonCollection.Add(new ButtonFunction());
                }

                _buttonFunctionList.Add(sbItem);
            }

            for (int i = 0; i < applications.Length; i++)
            {
                // Example: subKey \App and program Notepad give \App\Notepad as the key holding
                // that program's button values.
                var appSubKey = subKey + "\\" + applications[i];
                var appName = applications[i];
                var ciItem = _buttonFunctionList[i];
                ciItem.ApplicationName = appName;
                var value = RegistryUtils.GetSpecificApplicationFullPath(Constants.AppVersion, appName);
                ciItem.ApplicationPath = value;
                ciItem.EnableStatus = RegistryUtils.GetSpecificApplicationEnableStatus(Constants.AppVersion, appName);

                for (var j = 0; j < BrisaTia.Constants.ButtonFunctionRegkeys.Length; j++)
                {
                    var functionController = ciItem.CustomButtonCollection[j];
                    value = RegistryUtils.GetMouseButtonOption(Constants.AppVersion, BrisaTia.Constants.ButtonFunctionRegkeys[j], appSubKey);
                    // An empty registry value leaves the ButtonFunction's default in place; a
                    // non-empty function value must be numeric for Convert.ToInt32.
                    if (value.Length != 0)
                    {
                        functionController.Function = Convert.ToInt32(value);
                    }

                    value = RegistryUtils.GetMouseButtonOption(Constants.AppVersion, BrisaTia.Constants.ButtonKeyLaunchRegkeys[j], appSubKey);
                    if (value.Length != 0)
                    {
                        functionController.LaunchApplication = value;
                    }

                    value = RegistryUtils.GetMouseButtonOption(Constants.AppVersion, BrisaTia.Constants.ButtonKeyStrokeRegkeys[j], appSubKey);
                    if (value.Length != 0)
                    {
                        functionController.KeyStrokeRecordReg = value;
                        // Both the raw registry form and the parsed text of the keystroke are
                        // kept; ShowKeyStrokeRecording hands both to the popup.
                        functionController.KeyStrokeRecordString = Helper.Helper.ParseKeyStrokeRegistryValue(value);
                    }
                }
            }

            // Programs is filled from the freshly read data, then the last program is selected,
            // which loads its functions through the setter when the index changes.
            FillListCollection(_buttonFunctionList);

            if (_buttonFunctionList.Count > 0)
            {
                SelectedProgramIndex = Programs.Count - 1;
            }
        }

        /// <summary>
        /// Builds a fresh _buttonFunctionList with one entry per existing program and one
        /// ButtonFunction per registry key in each; with no programs it is just emptied.
        /// </summary>
        private void InitializeCollection()
        {
            _buttonFunctionList = new List<CustomButtonFunction>();

            if (Programs != null && Programs.Count != 0)
            {
                // refresh the function list data
                for (var i = 0; i < Programs.Count; i++)
                {
                    _buttonFunctionList.Add(new CustomButtonFunction());
                    for (var j = 0; j < BrisaTia.Constants.ButtonFunctionRegkeys.Length; j++)
                    {
                        _buttonFunctionList[i].CustomButtonCollection.Add(new ButtonFunction());
                    }
                }
            }
        }

        /// <summary>
        /// Stores the extended-list function for the secondary button of the selected program; for
        /// app versions 3 and below nothing is written.
        /// </summary>
        private void EnableSecondaryFunction(int selectedIndex)
        {
            if (Constants.AppVersion > 3)
            {
                _buttonFunctionList[SelectedProgramIndex].CustomButtonCollection[Constants.SecondaryFnButton - 1].Function = Constants.ButtonFunctionsExtended[selectedIndex].Function;
            }
        }

        /// <summary>
        /// Appends to Programs rather than replacing it, so the caller clears it first; each entry
        /// is a new object built from the item's fields.
        /// </summary>
        private void FillListCollection(IEnumerable<CustomButtonFunction> list)
        {
            foreach (CustomButtonFunction item in list)
            {
                Programs.Add(new CustomButtonFunction { ApplicationName = item.ApplicationName, ApplicationPath = item.ApplicationPath, EnableStatus = item.EnableStatus, CustomButtonCollection = item.CustomButtonCollection });
            }
        }

        /// <summary>
        /// Tag i is button i counting from 0, and Name must match the property name exactly, since
        /// SelectedIndexChanged looks tags up by name and SetPropertiesData passes it on. The
        /// starting indexes are the property values at the time of the call.
        /// </summary>
        private void FillListSelectedFunction()
        {
            _selectedIndexByTag = new List<SelectedIndexByTag>
            {
                new SelectedIndexByTag { Tag = 0, SelectedFuctionName = FirstFuctionSelected, Name = "FirstFuctionSelected" },
                new SelectedIndexByTag { Tag = 1, SelectedFuctionName = SecondFuctionSelected, Name = "SecondFuctionSelected" },
                new SelectedIndexByTag { Tag = 2, SelectedFuctionName = ThirdFuctionSelected, Name = "ThirdFuctionSelected" },
                new SelectedIndexByTag { Tag = 3, SelectedFuctionName = FourthFuctionSelected, Name = "FourthFuctionSelected" },
                new SelectedIndexByTag { Tag = 4, SelectedFuctionName = FifthFuctionSelected, Name = "FifthFuctionSelected" },
                new SelectedIndexByTag { Tag = 5, SelectedFuctionName = SixthFunctionSelected, Name = "SixthFunctionSelected" },
                new SelectedIndexByTag { Tag = 6, SelectedFuctionName = SeventhFuctionSelected, Name = "SeventhFuctionSelected" },
                new SelectedIndexByTag { Tag = 7, SelectedFuctionName = EighthFuctionSelected, Name = "EighthFuctionSelected" },
                new SelectedIndexByTag { Tag = 8, SelectedFuctionName = NinesFuctionSelected, Name = "NinesFuctionSelected" },
                new SelectedIndexByTag { Tag = 9, SelectedFuctionName = TenthFuctionSelected, Name = "TenthFuctionSelected" }
            };
        }

        /// <summary>
        /// Hands each tag's property name and stored index to SetPropertyValue, which SetData
        /// relies on to show a loaded program's functions.
        /// </summary>
        private void SetPropertiesData()
        {
            foreach (SelectedIndexByTag tag in _selectedIndexByTag)
            {
                SetPropertyValue(this, tag.Name, tag.SelectedFuctionName);
            }
        }

        /// <summary>
        /// Versions 4 and 6 get six buttons and version 5 gets five; any other version gets
        /// Has6Buttons false, the secondary panel off and MouseButtonsNumber left as it was.
        /// </summary>
        private void MakeVersionChanges()
        {
            switch (Constants.AppVersion)
            {
                case 6:
                    Has6Buttons = true;
                    MouseButtonsNumber = 6;
                    break;

                case 5:
                    Has6Buttons = false;
                    MouseButtonsNumber = 5;
                    break;

                case 4:
                    Has6Buttons = true;
                    MouseButtonsNumber = 6;
                    break;

                default:
                    Has6Buttons = false;
                    IsSecondaryFunctionsPanelEnabled = false;
                    break;
            }

            SetSourceData(Constants.SecondaryFnButton);
        }

        /// <summary>
        /// Needs a selected program, since it indexes both lists with SelectedProgramIndex. Unknown
        /// names and index -1, a cleared selection, are ignored. Example: with SecondaryFnButton 6,
        /// SixthFunctionSelected has tag 5 and 5 + 1 = 6, so the extended list and the panel check
        /// are used; any other tag takes its function from ButtonFunctionsRegular.
        /// </summary>
        public void SelectedIndexChanged(string name, int selectedIndex)
        {
            int tag = -1;

            foreach (var param in _selectedIndexByTag)
            {
                if (name == param.Name)
                {
                    tag = param.Tag;
                    break;
                }
            }

            if (tag == -1 || selectedIndex == -1)
            {
                return;
            }

            SetPropertyValue(this, name, selectedIndex);

            if (tag + 1 == Constants.SecondaryFnButton)
            {
                EnableSecondaryFunction(selectedIndex);
                IsSecondaryFunctionsPanelEnabled = (selectedIndex == SecondaryFunctionsIndex);
            }
            else
            {
                _buttonFunctionList[SelectedProgramIndex].CustomButtonCollection[tag].Function = Constants.ButtonFunctionsRegular[selectedIndex].Function;
            }

            // The popup check reads the function just stored, and the Programs entry is updated
            // last, after any modal dialog has closed.
            ShowKeyStrokeRecordingScreen(tag, _buttonFunctionList[SelectedProgramIndex].CustomButtonCollection[tag]);

            Programs[SelectedProgramIndex].CustomButtonCollection[tag].Function = _buttonFunctionList[SelectedProgramIndex].CustomButtonCollection[tag].Function;
        }

        /// <summary>
        /// Skipped while IsLoading is true, so loading a program's functions into the selections
        /// never opens a popup; otherwise only the keystroke and launch-application functions open
        /// one.
        /// </summary>
        private void ShowKeyStrokeRecordingScreen(int tag, ButtonFunction buttonValue)
        {
            if (!IsLoading)
            {
                if (buttonValue.Function.Equals((int)BrisaTia.Constants.ButtonFunctions.FI_KEYSTROKERECORDING))
                {
                    ShowKeyStrokeRecording(tag, buttonValue);
                    FireSettingsChangedEvent();
                }
                else if (buttonValue.Function.Equals((int)BrisaTia.Constants.ButtonFunctions.FI_LAUNCHAPPLICATION))
                {
                    ShowLaunchApplication(tag, buttonValue);
                    FireSettingsChangedEvent();
                }
            }
        }

        /// <summary>
        /// The popup gets the button tag and the current recording before the modal dialog opens;
        /// OnKeyRecordingSubmitMessageHandler reads that tag back to know which button to update.
        /// </summary>
        private void ShowKeyStrokeRecording(int tag, ButtonFunction buttonValue)
        {
            _keyStrokeRecordingViewModelPopup.SelectedIndex = tag;
            _keyStrokeRecordingViewModelPopup.IsCustomPanel = false;
            _keyStrokeRecordingViewModelPopup.IsCustomPrograms = true;
            _keyStrokeRecordingViewModelPopup.SetTextValue(buttonValue.KeyStrokeRecordString, buttonValue.KeyStrokeRecordReg);
            _windowManager.ShowDialog(_keyStrokeRecordingViewModelPopup, null, _keyStrokeRecordingViewModelPopup.Settings);
        }

        /// <summary>
        /// Passes the current launch path and the tag, which
        /// OnLaunchApplicationSubmitMessageHandler uses to write the chosen path back.
        /// </summary>
        private void ShowLaunchApplication(int tag, ButtonFunction buttonValue)
        {
            _launchApplicationViewModelPopup.SetTextValue(buttonValue.LaunchApplication);
            _launchApplicationViewModelPopup.IsCustomPrograms = true;
            _launchApplicationViewModelPopup.SelectedIndex = tag;
            _windowManager.ShowDialog(_launchApplicationViewModelPopup, null, _launchApplicationViewModelPopup.Settings);
        }

        /// <summary>
        /// Writes into the program selected at the time of the event, so it relies on the selection
        /// not changing while the modal popup is open.
        /// </summary>
        private void OnKeyRecordingSubmitMessageHandler(object sender, EventArgs e)
        {
            var buttonFunction = _buttonFunctionList[SelectedProgramIndex].CustomButtonCollection[_keyStrokeRecordingViewModelPopup.SelectedIndex];
            buttonFunction.KeyStrokeRecordString = _keyStrokeRecordingViewModelPopup.Collection;
            buttonFunction.KeyStrokeRecordReg = _keyStrokeRecordingViewModelPopup.RegistryKeyString;
        }

        private void OnLaunchApplicationSubmitMessageHandler(object sender, EventArgs e)
        {
            _buttonFunctionList[SelectedProgramIndex].CustomButtonCollection[_launchApplicationViewModelPopup.SelectedIndex].LaunchApplication = _launchApplicationViewModelPopup.ApplicationPath;
        }

        #endregion Methods

        /// <summary>
        /// Returns true only when the stored path of the Microsoft Excel entry contains fileName
        /// ignoring case, that entry's Enabled value is not 0, and its MButton6 or MButton5 value,
        /// chosen by Has6Buttons, equals 50. A null path gives false; a non-numeric stored value
        /// makes Convert.ToInt32 throw to the caller.
        /// </summary>
        public bool VerifyHorisontalScrollSetting(string fileName)
        {
            string appName = RegistryUtils.GetSpecificApplicationFullPath(Constants.AppVersion, "Microsoft Excel");

            if (appName == null)
            {
                return false;
            }

            if (appName.IndexOf(fileName, 0, StringComparison.CurrentCultureIgnoreCase) != -1)
            {
                Rentador.Logger.Log.Information("{FileName} is on the program list", fileName);

                var regKeyPath = "\\App\\Microsoft Excel";

                var isEnabled = Convert.ToInt32(RegistryUtils.GetMouseButtonOption(Constants.AppVersion, "Enabled", regKeyPath));

                if (isEnabled == 0)
                {
                    return false;
                }

                string button;
                if (Has6Buttons)
                {
                    button = "MButton6";
                }
                else
                {
                    button = "MButton5";
                }

                var currentFunction = Convert.ToInt32(RegistryUtils.GetMouseButtonOption(Constants.AppVersion, button, regKeyPath));
                if (currentFunction == 50)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
