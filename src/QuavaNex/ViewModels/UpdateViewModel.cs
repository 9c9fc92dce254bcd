/*
 * Backs the Update tab: LoadData reads the notification flag and downloads JSON update information
 * from the stored address, keeping it only if it is newer than the running version, while
 * SaveChanges writes the flag back. Export and Import run a file dialog, then the SettingsFile
 * copy, then a confirmation dialog through the window manager; a successful import also raises
 * UpdateTabImportSubmit. Every registry, network and file failure is caught, and only its message
 * is logged.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using Caliburn.Micro;
using Microsoft.Win32;
using Newtonsoft.Json;
using QuavaNex.ViewModels.Base;
using QuavaNex.ViewModels.Interfaces;
using QuavaNex.Utilities;
using Rentador.Logger;
using Constants = QuavaNex.Classes.Constants;

namespace QuavaNex.ViewModels
{
    /// <summary>
    /// Update tab: the update information read from the address in the UpdateInfoAddress setting,
    /// shown when it announces a newer version; whether the settings window opens on this tab when
    /// an update is announced; and export and import of all settings.
    /// </summary>
    public sealed class UpdateViewModel : BaseViewModel, ITabItem
    {
        /// <summary>
        /// Shared by both dialogs, so exported files show up when importing.
        /// </summary>
        private const string SettingsFileFilter = "Settings (*.xml)|*.xml";
        /// <summary>
        /// Shows the export and import confirmation dialogs.
        /// </summary>
        private readonly IWindowManager _windowManager;
        private bool _updateNotification;
        private UpdateInfo _updateInfo;

        /// <summary>
        /// Raised after an import, so that every tab reloads.
        /// </summary>
        public event EventHandler UpdateTabImportSubmit;

        public UpdateViewModel(IWindowManager windowManager)
        {
            _windowManager = windowManager;
            DisplayName = "Update";
        }

        public string AppVersion => Helper.Helper.AppVersion();

        public bool UpdateNotification
        {
            get => _updateNotification;
            set
            {
                // An unchanged value raises neither the settings event nor a property change.
                if (value == _updateNotification) return;
                _updateNotification = value;
                FireSettingsChangedEvent();
                NotifyOfPropertyChange(() => UpdateNotification);
            }
        }

        /// <summary>
        /// The announced update, or null when there is none newer than this version.
        /// </summary>
        public UpdateInfo UpdateInfo
        {
            get => _updateInfo;
            private set
            {
                // IsUpdateAvailable and NewVersion derive from this value, so their bindings are
                // refreshed too.
                _updateInfo = value;
                NotifyOfPropertyChange(() => UpdateInfo);
                NotifyOfPropertyChange(() => IsUpdateAvailable);
                NotifyOfPropertyChange(() => NewVersion);
            }
        }

        public bool IsUpdateAvailable => UpdateInfo != null;

        /// <summary>
        /// Joins the version parts, e.g. {2, 1, 0} gives "2.1.0".
        /// </summary>
        public string NewVersion => UpdateInfo == null ? null : string.Join(".", UpdateInfo.version);

        public void Download()
        {
            // Relies on UpdateInfo being set, which IsUpdateAvailable reports.
            Process.Start(UpdateInfo.url);
        }

        public void Export()
        {
            var dialog = new SaveFileDialog { Filter = SettingsFileFilter };
            // ShowDialog returns a nullable bool; only an explicit true continues, so a cancel
            // does nothing.
            if (dialog.ShowDialog() == true)
            {
                ExportSettings(dialog.FileName);
            }
        }

        public void Import()
        {
            var dialog = new OpenFileDialog { Filter = SettingsFileFilter };
            if (dialog.ShowDialog() == true)
            {
                ImportSettings(dialog.FileName);
            }
        }

        public void ExportSettings(string fileName)
        {
            try
            {
                SettingsFile.Export(fileName);
                var notice = new ConfirmationNoticeExportViewModel();
                _windowManager.ShowDialog(notice, null, notice.Settings);
            }
            catch (Exception ex)
            {
                // On failure no confirmation is shown; only the message reaches the log.
                Log.Error(ex.Message);
            }
        }

        public void ImportSettings(string fileName)
        {
            try
            {
                SettingsFile.Import(fileName);
                // Raised after the registry is rewritten and before the notice, so the tabs reload
                // the imported values.
                UpdateTabImportSubmit?.Invoke(this, EventArgs.Empty);
                var notice = new ConfirmationNoticeImportViewModel();
                _windowManager.ShowDialog(notice, null, notice.Settings);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
        }

        public override void SaveChanges()
        {
            try
            {
                using (var rk = Registry.CurrentUser.CreateSubKey(Constants.Subkey))
                {
                    // Stored as the string "1" or "0", the form LoadData parses.
                    rk.SetValue(Constants.UpdateNotification, UpdateNotification ? "1" : "0", RegistryValueKind.String);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
        }

        /// <summary>
        /// Reads the notification flag and the update information; an announced newer version sets
        /// the UpdateAvailable flag, which opens the settings window on this tab.
        /// </summary>
        public override void LoadData(bool freshinstallFlag)
        {
            IsLoading = true;
            try
            {
                using (var rk = Registry.CurrentUser.CreateSubKey(Constants.Subkey))
                {
                    // A missing value defaults to "0", so the flag starts off.
                    UpdateNotification = Convert.ToInt32(rk.GetValue(Constants.UpdateNotification, "0")) > 0;

                    // A value of another type reads as null and skips the check, just like an
                    // empty address.
                    var address = rk.GetValue(Constants.UpdateInfoAddress) as string;
                    if (!string.IsNullOrEmpty(address))
                    {
                        using (var client = new WebClient())
                        {
                            var info = JsonConvert.DeserializeObject<UpdateInfo>(client.DownloadString(address));
                            // Compares as System.Version, so "2.1.0" beats "2.0.9"; text that is
                            // not a version of two to four parts throws into the catch below.
                            UpdateInfo = new Version(string.Join(".", info.version)) > new Version(AppVersion) ? info : null;
                        }
                        // Written only when an address is set, so without one the previous
                        // UpdateAvailable value remains.
                        rk.SetValue(Constants.UpdateAvailable, IsUpdateAvailable ? "1" : "0", RegistryValueKind.String);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
            // Reset after the catch, so it clears even when loading failed.
            IsLoading = false;
        }
    }
}
