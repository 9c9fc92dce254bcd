/*
 * Holds the click settings, a click-lock flag and time, an auto-click flag and time, and single
 * and double click choices, as bound properties that raise the settings-changed event and a
 * property notice only when a value changes. LoadData reads them from the settings key under
 * HKEY_CURRENT_USER between setting IsLoading and clearing it, and SaveChanges writes each one as
 * text and then sends a message through Helper.
 */
namespace QuavaNex.ViewModels
{
    using Base;
    using Rentador.Logger;
    using Helper;
    using Microsoft.Win32;
    using System;

    public sealed class ClickViewModel : BaseViewModel
    {
        #region Private Fields

        private bool _clickLock;
        private bool _autoClick;
        private bool _doubleClick;

        /// <summary>
        /// Both times start at 1 and single click starts on until LoadData finds stored values.
        /// </summary>
        private decimal _upDownClickLock = 1;
        private decimal _upDownAutoClick = 1;
        private bool _singleClick = true;

        #endregion

        #region Constructor

        public ClickViewModel()
        {
            this.DisplayName = "Click";
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// SingleClick and DoubleClick are separate flags, stored and loaded separately; no setter
        /// here clears one when the other is set.
        /// </summary>
        public bool SingleClick
        {
            get
            {
                return this._singleClick;
            }

            set
            {
                if (value != this._singleClick)
                {
                    this._singleClick = value;
                    this.FireSettingsChangedEvent();
                    this.NotifyOfPropertyChange(() => this.SingleClick);
                }
            }
        }

        public bool DoubleClick
        {
            get
            {
                return this._doubleClick;
            }

            set
            {
                if (value != this._doubleClick)
                {
                    this._doubleClick = value;
                    this.FireSettingsChangedEvent();
                    this.NotifyOfPropertyChange(() => this.DoubleClick);
                }
            }
        }

        public decimal UpDownClickLock
        {
            get
            {
                return this._upDownClickLock;
            }

            set
            {
                if (value != this._upDownClickLock)
                {
                    this._upDownClickLock = value;
                    this.FireSettingsChangedEvent();
                    this.NotifyOfPropertyChange(() => this.UpDownClickLock);
                }
            }
        }

        public decimal UpDownAutoClick
        {
            get
            {
                return this._upDownAutoClick;
            }

            set
            {
                if (value != this._upDownAutoClick)
                {
                    this._upDownAutoClick = value;
                    this.FireSettingsChangedEvent();
                    this.NotifyOfPropertyChange(() => this.UpDownAutoClick);
                }
            }
        }

        public bool ClickLock
        {
            get
            {
                return this._clickLock;
            }

            set
            {
                if (value != this._clickLock)
                {
                    this._clickLock = value;
                    this.FireSettingsChangedEvent();
                    this.NotifyOfPropertyChange(() => this.ClickLock);
                }
            }
        }

        public bool AutoClick
        {
            get
            {
                return this._autoClick;
            }

            set
            {
                if (value != this._autoClick)
                {
                    this._autoClick = value;
                    this.FireSettingsChangedEvent();
                    this.NotifyOfPropertyChange(() => this.AutoClick);
                }
            }
        }

        #endregion

        #region Public Methods

        public override void SaveChanges()
        {
            try
            {
                // CreateSubKey opens the key or creates it with write access; the using block
                // closes it before the message below is sent.
                using (var settings = Registry.CurrentUser.CreateSubKey("SOFTWARE\\Rentador\\Rentador Mouse Manager"))
                {
                    if (settings == null)
                    {
                        Log.Error("Key not found");
                        return;
                    }

                    // Flags are written as the strings "1" and "0". Times use decimal.ToString,
                    // which follows the current culture, so 1.5 may be stored as 1,5 and is read
                    // back the same way under that culture.
                    settings.SetValue("CheckClickLock", this.ClickLock ? "1" : "0", RegistryValueKind.String);
                    settings.SetValue("ZalreviaClickLockTime", this.UpDownClickLock.ToString(), RegistryValueKind.String);

                    settings.SetValue("CheckAutoClick", this.AutoClick ? "1" : "0", RegistryValueKind.String);
                    settings.SetValue("ZalreviaAutoClickTime", this.UpDownAutoClick.ToString(), RegistryValueKind.String);

                    settings.SetValue("RadioPerformSingleClick", this.SingleClick ? "1" : "0", RegistryValueKind.String);
                    settings.SetValue("RadioPerformDoubleClick", this.DoubleClick ? "1" : "0", RegistryValueKind.String);
                }

                // Sent only after every write succeeded and the key was closed; a missing key or
                // any exception skips it.
                Helper.SendMessageToZalreviaManager(Classes.Constants.CloseProgramCode, 4);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
        }

        public override void LoadData(bool freshinstallFlag)
        {
            // Set before the try so that the finally below always pairs it with a reset.
            this.IsLoading = true;

            try
            {
                using (var settings = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Rentador\\Rentador Mouse Manager"))
                {
                    if (settings == null)
                    {
                        Log.Error("Key not found");
                        return;
                    }

                    // Each value is applied only when present. A value that fails to convert, such
                    // as non-numeric text, throws; the catch logs it, and the settings after it in
                    // this sequence keep their previous state.
                    var value = settings.GetValue("CheckClickLock");
                    if (value != null)
                    {
                        this.ClickLock = Convert.ToInt32(value) > 0;
                    }

                    value = settings.GetValue("ZalreviaClickLockTime");
                    if (value != null)
                    {
                        // Convert.ToDecimal parses the stored text with the current culture,
                        // matching how SaveChanges wrote it.
                        this.UpDownClickLock = Convert.ToDecimal(value);
                    }

                    value = settings.GetValue("CheckAutoClick");
                    if (value != null)
                    {
                        this.AutoClick = Convert.ToInt32(value) > 0;
                    }

                    value = settings.GetValue("ZalreviaAutoClickTime");
                    if (value != null)
                    {
                        this.UpDownAutoClick = Convert.ToDecimal(value);
                    }

                    value = settings.GetValue("RadioPerformSingleClick");
                    if (value != null)
                    {
                        this.SingleClick = Convert.ToInt32(value) > 0;
                    }

                    value = settings.GetValue("RadioPerformDoubleClick");
                    if (value != null)
                    {
                        this.DoubleClick = Convert.ToInt32(value) > 0;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
            finally
            {
                // Also reached after the early return for a missing key, and after an exception
                // has been caught and logged.
                this.IsLoading = false;
            }
        }

        #endregion
    }
}
