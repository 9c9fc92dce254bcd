/*
 * View model for the mouse-button tab. It loads each button's assigned function, launch path and
 * recorded keystroke from the registry into a list of ButtonFunction entries, and shows each
 * entry's selection through ten bound index properties. It writes changes back through
 * ButtonAssignment and RegistryUtils. The button that holds the secondary function depends on
 * Constants.AppVersion, which MakeVersionChanges applies. A combo selection flows through
 * SelectedIndexChanged, which updates both the bound property and the list entry, and may open a
 * shared keystroke or launch-application popup. The popup then reports back through weak event
 * handlers that write into the same list entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;
using Caliburn.Micro;
using QuavaNex.Classes;
using QuavaNex.Helper;
using QuavaNex.ViewModels.Base;
using QuavaNex.ViewModels.Interfaces;
using Rentador.Logger;
using BrisaTia;
using Microsoft.Win32;
using Button = BrisaTia.Button;
using Constants = QuavaNex.Classes.Constants;

namespace QuavaNex.ViewModels
{
    /// <summary>
    /// Ten int properties, First to Tenth, each hold the combo index for one button position, tags
    /// 0 to 9. All of them share the same setter pattern: an equal value returns early, and any
    /// other value raises the settings-changed event and a property notification.
    /// </summary>
    public sealed class MouseButtonsViewModel : BaseViewModel, ITabItem
    {
        #region members

        /// <summary>
        /// Selection index that switches on secondary functions. The fifth and sixth setters and
        /// SelectedIndexChanged compare a chosen index against it to set IsSecondaryFunctions.
        /// </summary>
        private const int SecondaryFunctionsIndex = 42;
        private readonly IWindowManager _windowManager;
        private string _mouseName;
        /// <summary>
        /// Starts on the same image the default branch of MakeVersionChanges assigns, so the view
        /// shows something before a version is applied.
        /// </summary>
        private string _mouseImage = "../Media/vm4 driver.png";
        private bool _isRemoveIcon;
        private bool _isSecondaryFunctions;
        private bool _has6Buttons = true;
        private bool _customizeButtons;
        private string[] _regularButtons;
        private string[] _extendedButtons;
        /// <summary>
        /// One entry per name in BrisaTia.Constants.ButtonFunctionRegkeys. Position i here matches
        /// position i in the three registry key arrays and tag i in _selectedIndexByTag.
        /// </summary>
        private List<ButtonFunction> _buttonFunctionList;
        /// <summary>
        /// The two popups are injected, long-lived instances shared by every button. Each dialog's
        /// SelectedIndex records which list entry a submit belongs to.
        /// </summary>
        private readonly KeyStrokeRecordingViewModel _keyStrokeRecordingViewModelPopup;
        private readonly LaunchApplicationViewModel _launchApplicationViewModelPopup;
        /// <summary>
        /// Maps each tag to the name of its bound property, so a property can be found from a
        /// button position and a position from a property name. FillButtonsSelectedFunction
        /// rebuilds it on every registry fetch.
        /// </summary>
        private List<SelectedIndexByTag> _selectedIndexByTag = new List<SelectedIndexByTag>();
        private int _mouseButtonsNumber;
        /// <summary>
        /// Stored by LoadData and cleared when the view loads. Nothing else in this class reads it.
        /// </summary>
        private bool _freshinstallFlag;
        private int _firstFuctionSelected;
        private int _secondFuctionSelected;
        private int _thirdFuctionSelected;
        private int _fourthFuctionSelected;
        private int _fifthFuctionSelected;
        private int _sixthFunctionSelectedButton;
        private int _seventhFuctionSelected;
        private int _eighthFuctionSelected;
        private int _ninesFuctionSelected;
        private int _tenthFuctionSelected;

        public event EventHandler CustomizeButtonsTabHScrollUpdate;

        #endregion

        #region Properties

        public string VersionString => Helper.Helper.AppVersion();
        /// <summary>
        /// Picks the five- or six-button wording from the current Has6Buttons value.
        /// </summary>
        public string SecondaryFunctionsString => Has6Buttons ? Properties.Resources.selectSecondaryFunctions6 : Properties.Resources.selectSecondaryFunctions5;

        #endregion

        #region Ctor

        public MouseButtonsViewModel(IWindowManager windowManager, KeyStrokeRecordingViewModel keyStrokeRecordingViewModelPopup, LaunchApplicationViewModel launchApplicationViewModelPopup)
        {
            _windowManager = windowManager;
            DisplayName = "Buttons";
            // The display arrays keep the order of Constants.ButtonFunctionsRegular and
            // ButtonFunctionsExtended. SelectedIndexChanged relies on this when it uses a combo
            // index to look up the Function code in those lists.
            RegularButtons = Constants.ButtonFunctionsRegular.Select(x => x.Text).ToArray();
            ExtendedButtons = Constants.ButtonFunctionsExtended.Select(x => x.Text).ToArray();

            _keyStrokeRecordingViewModelPopup = keyStrokeRecordingViewModelPopup;
            _launchApplicationViewModelPopup = launchApplicationViewModelPopup;
            
            // The list is built here, before any LoadData call, because FetchFromRegistry and
            // SetDefaultValues index into it by position.
            InitializeCollection();
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            if (_freshinstallFlag)
            {
                _freshinstallFlag = false;
            }
        }

        #endregion

        #region Binding Properties

        public int MouseButtonsNumber
        {
            get => _mouseButtonsNumber;
            set
            {
                // The equality check means that re-assigning the current value, as
                // MakeVersionChanges and SetPropertiesData often do, raises no settings-changed
                // event.
                if (value == _mouseButtonsNumber)
                {
                    return;
                }

                _mouseButtonsNumber = value;
                FireSettingsChangedEvent();
                NotifyOfPropertyChange(() => MouseButtonsNumber);
            }
        }

        public bool CustomizeButtons
        {
            get => _customizeButtons;
            set
            {
                if (value == _customizeButtons)
                {
                    return;
                }

                _customizeButtons = value;
                FireSettingsChangedEvent();
                NotifyOfPropertyChange(() => CustomizeButtons);
            }
        }

        public int SeventhFuctionSelected
        {
            get => _seventhFuctionSelected;
            set
            {
                if (value == _seventhFuctionSelected)
                {
                    return;
                }

                _seventhFuctionSelected = value;
                FireSettingsChangedEvent();
                NotifyOfPropertyChange(() => SeventhFuctionSelected);
            }
        }

        public int EighthFuctionSelected
        {
            get => _eighthFuctionSelected;
            set
            {
                if (value == _eighthFuctionSelected)
                {
                    return;
                }

                _eighthFuctionSelected = value;
                FireSettingsChangedEvent();
                NotifyOfPropertyChange(() => EighthFuctionSelected);
            }
        }

        public int NinesFuctionSelected
        {
            get => _ninesFuctionSelected;
            set
            {
                if (value == _ninesFuctionSelected)
                {
                    return;
                }

                _ninesFuctionSelected = value;
                FireSettingsChangedEvent();
                NotifyOfPropertyChange(() => NinesFuctionSelected);
            }
        }

        public int TenthFuctionSelected
        {
            get => _tenthFuctionSelected;
            set
            {
                if (value == _tenthFuctionSelected)
                {
                    return;
                }

                _tenthFuctionSelected = value;
                FireSettingsChangedEvent();
                NotifyOfPropertyChange(() => TenthFuctionSelected);
            }
        }
        
        public int FirstFuctionSelected
        {
            get => _firstFuctionSelected;
            set
            {
                if (value == _firstFuctionSelected)
                {
                    return;
                }

                _firstFuctionSelected = value;
                FireSettingsChangedEvent();
                NotifyOfPropertyChange(() => FirstFuctionSelected);
            }
        }

        public int SecondFuctionSelected
        {
            get => _secondFuctionSelected;
            set
            {
                if (value == _secondFuctionSelected)
                {
                    return;
                }

                _secondFuctionSelected = value;

                FireSettingsChangedEvent();
                NotifyOfPropertyChange(() => SecondFuctionSelected);
            }
        }

        public int ThirdFuctionSelected
        {
            get => _thirdFuctionSelected;
            set
            {
                if (value == _thirdFuctionSelected)
                {
                    return;
                }

                _thirdFuctionSelected = value;

                FireSettingsChangedEvent();
                NotifyOfPropertyChange(() => ThirdFuctionSelected);
            }
        }

        public int FourthFuctionSelected
        {
            get => _fourthFuctionSelected;
            set
            {
                if (value == _fourthFuctionSelected)
                {
                    return;
                }
                _fourthFuctionSelected = value;

                FireSettingsChangedEvent();
                NotifyOfPropertyChange(() => FourthFuctionSelected);
            }
        }

        public int FifthFuctionSelected
        {
            get => _fifthFuctionSelected;
            set
            {
                if (value == _fifthFuctionSelected)
                {
                    return;
                }

                _fifthFuctionSelected = value;

                // With five buttons the fifth button carries the secondary function. Has6Buttons
                // is read at set time, so MakeVersionChanges must run before the loaded indices
                // are pushed into these properties.
                if (!Has6Buttons)
                {
                    IsSecondaryFunctions = value == SecondaryFunctionsIndex;
                }
                FireSettingsChangedEvent();
                NotifyOfPropertyChange(() => FifthFuctionSelected);
            }
        }

        public int SixthFunctionSelectedButton
        {
            get => _sixthFunctionSelectedButton;
            set
            {
                if (value == _sixthFunctionSelectedButton)
                {
                    return;
                }

                _sixthFunctionSelectedButton = value;

                // The six-button mirror of the fifth setter. Only the sixth position updates
                // IsSecondaryFunctions when Has6Buttons is true.
                if (Has6Buttons)
                {
                    IsSecondaryFunctions = value == SecondaryFunctionsIndex;
                }
                FireSettingsChangedEvent();
                NotifyOfPropertyChange(() => SixthFunctionSelectedButton);
            }
        }

        public bool IsRemoveIcon
        {
            get => _isRemoveIcon;
            set
            {
                if (value == _isRemoveIcon)
                {
                    return;
                }

                _isRemoveIcon = value;
                FireSettingsChangedEvent();
                // The handler receives IconVisibilityEventArgs through the plain EventArgs
                // parameter, carrying the inverse of IsRemoveIcon. Setting IsRemoveIcon to true
                // therefore sends IsIconVisible false.
                OnSetIconVisibility?.Invoke(this, new IconVisibilityEventArgs { IsIconVisible = !IsRemoveIcon });
                NotifyOfPropertyChange(() => IsRemoveIcon);
            }
        }

        public event EventHandler OnSetIconVisibility;

        public bool IsSecondaryFunctions
        {
            get => _isSecondaryFunctions;
            set
            {
                if (value == _isSecondaryFunctions)
                {
                    return;
                }

                _isSecondaryFunctions = value;
                FireSettingsChangedEvent();
                NotifyOfPropertyChange(() => IsSecondaryFunctions);
            }
        }

        public bool Has6Buttons
        {
            get => _has6Buttons;
            set
            {
                if (value == _has6Buttons)
                {
                    return;
                }

                _has6Buttons = value;
                FireSettingsChangedEvent();
                NotifyOfPropertyChange(() => Has6Buttons);
            }
        }

        public string MouseName
        {
            get => _mouseName;
            set
            {
                if (value == _mouseName)
                {
                    return;
                }

                _mouseName = value;
                FireSettingsChangedEvent();
                NotifyOfPropertyChange(() => MouseName);
            }
        }

        public string MouseImage
        {
            get => _mouseImage;
            set
            {
                if (_mouseImage == value)
                {
                    return;
                }

                _mouseImage = value;
                FireSettingsChangedEvent();
                NotifyOfPropertyChange(() => MouseImage);
            }
        }

        public string[] RegularButtons
        {
            get => _regularButtons;
            set
            {
                // Unlike the other setters, these two have no equality check, so the constructor's
                // assignments already raise the settings-changed event.
                _regularButtons = value;
                FireSettingsChangedEvent();
                NotifyOfPropertyChange(() => RegularButtons);
            }
        }

        public string[] ExtendedButtons
        {
            get => _extendedButtons;
            set
            {
                _extendedButtons = value;
                FireSettingsChangedEvent();
                NotifyOfPropertyChange(() => ExtendedButtons);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The steps run in a fixed order. The customize flag is written first, then the button
        /// list and icon value, then the keys are cloned to the exec tree for the current version,
        /// and last a close message is sent. An exception at any step skips the later ones and is
        /// only logged.
        /// </summary>
        public override void SaveChanges()
        {
            try
            {
                RegistryUtils.CustomizeButtonsRegistry = CustomizeButtons;
                SaveButtonSettings(null, _buttonFunctionList);
                ButtonAssignment.CloneSystrayRegistryKeysToMouseExecTree(Constants.AppVersion);
                Helper.Helper.SendMessageToZalreviaManager(Constants.CloseProgramCode, 1);
            }
            catch (Exception e)
            {
                Log.Error(e.Message);
            }
        }

        /// <summary>
        /// IsLoading stays true for the whole fetch, so no keystroke or launch popup opens while
        /// values are being restored. The finally block clears it even when a registry value fails
        /// to convert.
        /// </summary>
        public override void LoadData(bool freshinstallFlag)
        {
            try
            {
                IsLoading = true;
                FetchFromRegistry(null);
                _freshinstallFlag = freshinstallFlag;
                // CustomizeButtons is read after the button fetch and passes through its normal
                // setter, so a changed value raises the settings-changed event.
                CustomizeButtons = RegistryUtils.CustomizeButtonsRegistry;
            }
            catch (Exception e)
            {
                Log.Error(e.Message);
            }
            finally
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// The chained assignments give MouseButtonsNumber and Constants.SecondaryFnButton the same
        /// value, for example 6 for version 6. Any version other than 3, 5 or 6, such as 4, takes
        /// the default branch.
        /// </summary>
        public void MakeVersionChanges()
        {
            switch (Constants.AppVersion)
            {
                case 6:
                    MouseImage = "../Media/VM6 driver.png";
                    MouseName = "VerticalMouse D";
                    Has6Buttons = true;
                    Constants.SecondaryFunctionIndex = SecondaryFunctionsIndex;
                    MouseButtonsNumber = Constants.SecondaryFnButton = 6;
                    break;

                case 5:
                    MouseImage = "../Media/vm5 driver.png";
                    MouseName = "VerticalMouse C";
                    Has6Buttons = false;
                    Constants.SecondaryFunctionIndex = 41;
                    MouseButtonsNumber = Constants.SecondaryFnButton = 5;
                    break;

                case 3:
                    MouseImage = "../Media/VM3 driver.png";
                    MouseName = "VerticalMouse 3";
                    Has6Buttons = false;
                    IsSecondaryFunctions = false;
                    // With SecondaryFnButton set to -1, no button counts as secondary. In SetData
                    // the comparison becomes -2 == i, and in SelectedIndexChanged tag + 1 == -1,
                    // so neither ever matches. MouseButtonsNumber and SecondaryFunctionIndex keep
                    // whatever values they had before.
                    Constants.SecondaryFnButton = -1;
                    break;

                default:
                    MouseImage = "../Media/vm4 driver.png";
                    MouseName = "VerticalMouse 4";
                    Has6Buttons = true;
                    Constants.SecondaryFunctionIndex = SecondaryFunctionsIndex;
                    MouseButtonsNumber = Constants.SecondaryFnButton = 6;
                    break;
            }
        }

        public void SetDefaultValues()
        {
            // If the version has no entry, TryGetValue leaves the array null and nothing is
            // changed. The loop writes defaults to positions 0 through Length - 1 and leaves later
            // entries as they were.
            BrisaTia.Constants.ZalreviaMouseButtonsDefaultBindings.TryGetValue(Constants.AppVersion, out int[] buttonFunctionDefaults);
            if (buttonFunctionDefaults != null)
            {
                for (int i = 0; i < buttonFunctionDefaults.Length; i++)
                {
                    int function = buttonFunctionDefaults[i];
                    _buttonFunctionList[i].Function = function;
                }

                // SetData, not the property setters, turns the new Function codes into combo
                // indices, so the view reflects the defaults.
                SetData(_buttonFunctionList);
            }
        }

        /// <summary>
        /// A fresh CustomizeFunctionViewModel is built on every call. Its dialog opens 73 units
        /// below and 30 to the right of the main window's top-left corner.
        /// </summary>
        public void ShowCustomizeFunctionPopup()
        {
            CustomizeFunctionViewModel customizeFunction = new CustomizeFunctionViewModel(_windowManager, _keyStrokeRecordingViewModelPopup, _launchApplicationViewModelPopup);

            Window parent = Application.Current.MainWindow;
            dynamic settings = new System.Dynamic.ExpandoObject();
            settings.Title = customizeFunction.Settings["Title"];
            settings.Icon = new BitmapImage(new Uri("pack://application:,,,/QuavaNex;component/icon 256 x 256.ico"));
            settings.Top = parent.Top + 73;
            settings.Left = parent.Left + 30;

            try
            {
                // ShowDialog is modal, so the scroll-update event fires only after the dialog
                // closes. It does not fire if showing the dialog throws.
                _windowManager.ShowDialog(customizeFunction, null, settings);
                CustomizeButtonsTabHScrollUpdate?.Invoke(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
        }

        public void OpenBrowser()
        {
            // Process.Start hands the fixed web address to the shell, which opens it with the
            // default handler.
            System.Diagnostics.Process.Start("http://www.rentador.com");
        }

        public void RestoreDefaultSettings()
        {
            // The settings-changed event is raised even when no defaults exist for the current
            // version.
            SetDefaultValues();
            FireSettingsChangedEvent();
        }

        protected override async System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            await base.OnActivateAsync(cancellationToken);
            // Weak handlers keep the long-lived popups from holding this tab alive. They are
            // removed first, so that a second activation does not add them twice.
            WeakEventManager<KeyStrokeRecordingViewModel, EventArgs>.RemoveHandler(_keyStrokeRecordingViewModelPopup, "MouseButtonsKeyRecordingSubmit", OnKeyRecordingSubmitMessageHandler);
            WeakEventManager<LaunchApplicationViewModel, EventArgs>.RemoveHandler(_launchApplicationViewModelPopup, "MouseButtonsLaunchApplicationSubmit", OnLaunchApplicationSubmitMessageHandler);
            WeakEventManager<KeyStrokeRecordingViewModel, EventArgs>.AddHandler(_keyStrokeRecordingViewModelPopup, "MouseButtonsKeyRecordingSubmit", OnKeyRecordingSubmitMessageHandler);
            WeakEventManager<LaunchApplicationViewModel, EventArgs>.AddHandler(_launchApplicationViewModelPopup, "MouseButtonsLaunchApplicationSubmit", OnLaunchApplicationSubmitMessageHandler);
        }

        private void InitializeCollection()
        {
            _buttonFunctionList = new List<ButtonFunction>();
            // Entries start with whatever values ButtonFunction's constructor gives.
            // FetchFromRegistry only overwrites fields whose registry value is non-empty.
            for (int i = 0; i < BrisaTia.Constants.ButtonFunctionRegkeys.Length; i++)
            {
                _buttonFunctionList.Add(new ButtonFunction());
            }
        }

        private void SaveButtonSettings(string subKey, List<ButtonFunction> btnFunctionList)
        {
            // A null subKey selects the base path. CreateSubKey opens the key or creates it. The
            // subKey only affects where the icon value goes, because KeepButtonFunctions receives
            // the list and version but not this key.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey("SOFTWARE\\Rentador\\Rentador Mouse Manager" + (subKey ?? string.Empty)))
            {
                if (key != null)
                {
                    // The value is stored as the string "1" or "0". FetchFromRegistry reads it
                    // back with Convert.ToInt32 and treats any value above 0 as true.
                    key.SetValue(Constants.RemoveIconOnTaskbar, IsRemoveIcon ? "1" : "0", RegistryValueKind.String);

                    ButtonAssignment.KeepButtonFunctions(Constants.AppVersion, btnFunctionList, "");
                }
                else
                {
                    Log.Error("Key not found");
                }
            }
        }

        private void FetchFromRegistry(string subKey)
        {
            // IsLoading is set but never cleared here, so a caller must reset it afterwards, as
            // LoadData does in its finally block.
            IsLoading = true;

            using (RegistryKey key = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Rentador\\Rentador Mouse Manager" + (subKey ?? string.Empty)))
            {
                // If the key is missing, the icon setting keeps its value; the buttons are still
                // read from the model's key and _selectedIndexByTag is filled below.
                if (key == null)
                {
                    Log.Error("Key not found");
                }
                object value = key?.GetValue(Constants.RemoveIconOnTaskbar);
                if (value != null)
                {
                    IsRemoveIcon = Convert.ToInt32(value) > 0;
                }
            }

            for (var i = 0; i < BrisaTia.Constants.ButtonFunctionRegkeys.Length; i++)
            {
                ButtonFunction buttonFunction = _buttonFunctionList[i];
                // An empty string leaves the entry's Function unchanged. A non-numeric string
                // makes Convert.ToInt32 throw, which aborts the rest of the fetch.
                var function = RegistryUtils.GetMouseButtonOption(Constants.AppVersion, BrisaTia.Constants.ButtonFunctionRegkeys[i], "");
                if (function.Length > 0)
                {
                    buttonFunction.Function = Convert.ToInt32(function);
                }

                var buttonKeyLaunchRegkey = RegistryUtils.GetMouseButtonOption(Constants.AppVersion, BrisaTia.Constants.ButtonKeyLaunchRegkeys[i], "");
                if (buttonKeyLaunchRegkey.Length > 0)
                {
                    buttonFunction.LaunchApplication = buttonKeyLaunchRegkey;
                }

                var buttonKeyStrokeRegkey = RegistryUtils.GetMouseButtonOption(Constants.AppVersion, BrisaTia.Constants.ButtonKeyStrokeRegkeys[i], "");
                if (buttonKeyStrokeRegkey.Length > 0)
                {
                    // The raw registry form is kept for saving. The parsed form is what the
                    // keystroke popup displays.
                    buttonFunction.KeyStrokeRecordReg = buttonKeyStrokeRegkey;
                    buttonFunction.KeyStrokeRecordString = Helper.Helper.ParseKeyStrokeRegistryValue(buttonKeyStrokeRegkey);
                }
            }

            // The tag table has to be rebuilt before SetData, because SetData looks up entries by
            // position in it.
            FillButtonsSelectedFunction();
            SetData(_buttonFunctionList);
        }

        private void FillButtonsSelectedFunction()
        {
            // Each entry is seeded with the property's current value. Positions whose Function is
            // negative keep that value when SetData skips them.
            _selectedIndexByTag = new List<SelectedIndexByTag>
            {
                new SelectedIndexByTag { Tag = 0, SelectedFuctionName = FirstFuctionSelected, Name = nameof(FirstFuctionSelected)},
                new SelectedIndexByTag { Tag = 1, SelectedFuctionName = SecondFuctionSelected, Name = nameof(SecondFuctionSelected)},
                new SelectedIndexByTag { Tag = 2, SelectedFuctionName = ThirdFuctionSelected, Name = nameof(ThirdFuctionSelected)},
                new SelectedIndexByTag { Tag = 3, SelectedFuctionName = FourthFuctionSelected, Name = nameof(FourthFuctionSelected)},
                new SelectedIndexByTag { Tag = 4, SelectedFuctionName = FifthFuctionSelected, Name = nameof(FifthFuctionSelected)},
                new SelectedIndexByTag { Tag = 5, SelectedFuctionName = SixthFunctionSelectedButton, Name = nameof(SixthFunctionSelectedButton)},
                new SelectedIndexByTag { Tag = 6, SelectedFuctionName = SeventhFuctionSelected, Name = nameof(SeventhFuctionSelected)},
                new SelectedIndexByTag { Tag = 7, SelectedFuctionName = EighthFuctionSelected, Name = nameof(EighthFuctionSelected)},
                new SelectedIndexByTag { Tag = 8, SelectedFuctionName = NinesFuctionSelected, Name = nameof(NinesFuctionSelected)},
                new SelectedIndexByTag { Tag = 9, SelectedFuctionName = TenthFuctionSelected, Name = nameof(TenthFuctionSelected)}
            };
        }

        private void SetData(List<ButtonFunction> buttonList)
        {
            for (int i = 0; i < buttonList.Count; i++)
            {
                var functionValue = buttonList[i].Function;
                if (functionValue < 0)
                {
                    continue;
                }

                // For example, with SecondaryFnButton 6, i equals 5, so the sixth entry is treated
                // as the secondary button. With 5, the fifth entry at i 4 is the secondary button.
                var isSecondaryButton = Constants.SecondaryFnButton - 1 == i;
                // This assumes the list has no more entries than the ten tags built by
                // FillButtonsSelectedFunction.
                Helper.Helper.SetSelectedFunction(_selectedIndexByTag[i], functionValue, isSecondaryButton);
            }

            SetPropertiesData();
        }

        private void SetPropertiesData()
        {
            foreach (var item in _selectedIndexByTag)
            {
                // The assignment goes through each property's setter, so changed indices raise the
                // settings-changed event, and the fifth or sixth setter may update
                // IsSecondaryFunctions.
                SetPropertyValue(this, item.Name, item.SelectedFuctionName);
            }
        }

        private void EnableSecondaryFunction(int selectedIndex)
        {
            // The guard stops version 3, whose SecondaryFnButton is -1, from reaching index -2.
            // The secondary button takes its code from the extended list rather than the regular
            // one.
            if (Constants.AppVersion > 3)
            {
                _buttonFunctionList[Constants.SecondaryFnButton - 1].Function = Constants.ButtonFunctionsExtended[selectedIndex].Function;
            }
        }

        private void ShowKeyStrokeRecording(int tag, ButtonFunction buttonValue)
        {
            // SelectedIndex records the button position so that OnKeyRecordingSubmitMessageHandler
            // writes the result back to the right entry. The two flags are cleared because the
            // popup instance is shared with other screens.
            _keyStrokeRecordingViewModelPopup.SelectedIndex = tag;
            _keyStrokeRecordingViewModelPopup.IsCustomPanel = false;
            _keyStrokeRecordingViewModelPopup.IsCustomPrograms = false;
            _keyStrokeRecordingViewModelPopup.SetTextValue(buttonValue.KeyStrokeRecordString, buttonValue.KeyStrokeRecordReg);
            _windowManager.ShowDialog(_keyStrokeRecordingViewModelPopup, null, _keyStrokeRecordingViewModelPopup.Settings);
        }

        private void ShowLaunchApplication(int tag, ButtonFunction buttonValue)
        {
            _launchApplicationViewModelPopup.SelectedIndex = tag;
            _launchApplicationViewModelPopup.SetTextValue(buttonValue.LaunchApplication);
            _launchApplicationViewModelPopup.IsCustomPrograms = false;
            _windowManager.ShowDialog(_launchApplicationViewModelPopup, null, _launchApplicationViewModelPopup.Settings);
        }

        /// <summary>
        /// The name is matched against _selectedIndexByTag to find the button position. For
        /// example, with version 5, "FifthFuctionSelected" gives tag 4, and 4 + 1 equals
        /// SecondaryFnButton 5, so the extended list supplies the code. Any other tag uses the
        /// regular list. A name with no match leaves tag at -1.
        /// </summary>
        public void SelectedIndexChanged(string name, int selectedIndex)
        {
            var tag = -1;

            foreach (var item in _selectedIndexByTag)
            {
                if (name != item.Name)
                {
                    continue;
                }
                tag = item.Tag;
                break;
            }

            // A negative index, as a cleared combo reports, updates neither the property nor the
            // list. The popup check below still runs on the entry's existing Function.
            if (selectedIndex > -1)
            {
                SetPropertyValue(this, name, selectedIndex);

                if (tag + 1 == Constants.SecondaryFnButton)
                {
                    EnableSecondaryFunction(selectedIndex);

                    // This comparison uses the fixed SecondaryFunctionsIndex, not
                    // Constants.SecondaryFunctionIndex set by MakeVersionChanges.
                    IsSecondaryFunctions = selectedIndex == SecondaryFunctionsIndex;
                }
                else
                {
                    _buttonFunctionList[tag].Function = Constants.ButtonFunctionsRegular[selectedIndex].Function;
                }
            }

            ShowKeyStrokeRecordingScreen(tag, _buttonFunctionList[tag]);
        }

        /// <summary>
        /// Only the keystroke-recording and launch-application codes open a popup. The
        /// settings-changed event fires after the modal dialog closes, whatever the user did in it.
        /// </summary>
        private void ShowKeyStrokeRecordingScreen(int tag, ButtonFunction buttonValue)
        {
            if (IsLoading)
            {
                return;
            }

            if (buttonValue.Function == (int)BrisaTia.Constants.ButtonFunctions.FI_KEYSTROKERECORDING)
            {
                ShowKeyStrokeRecording(tag, buttonValue);
                FireSettingsChangedEvent();
            }
            else if (buttonValue.Function == (int)BrisaTia.Constants.ButtonFunctions.FI_LAUNCHAPPLICATION)
            {
                ShowLaunchApplication(tag, buttonValue);
                FireSettingsChangedEvent();
            }
        }

        private void OnKeyRecordingSubmitMessageHandler(object sender, EventArgs e)
        {
            // The popup's SelectedIndex was set by ShowKeyStrokeRecording before the dialog
            // opened, so it names the button the recording belongs to.
            var buttonFunction = _buttonFunctionList[_keyStrokeRecordingViewModelPopup.SelectedIndex];
            buttonFunction.KeyStrokeRecordString = _keyStrokeRecordingViewModelPopup.Collection;
            buttonFunction.KeyStrokeRecordReg = _keyStrokeRecordingViewModelPopup.RegistryKeyString;
        }

        private void OnLaunchApplicationSubmitMessageHandler(object sender, EventArgs e)
        {
            // Only the path is copied. The entry's Function stays as SelectedIndexChanged set it.
            _buttonFunctionList[_launchApplicationViewModelPopup.SelectedIndex].LaunchApplication = _launchApplicationViewModelPopup.ApplicationPath;
        }

        #endregion
    }
}
