/*
 * Hosts the settings tabs in a conductor and coordinates their startup, saving and reloading. The
 * constructor reads and clears the fresh-install flag and fills registry defaults when the app is
 * not installed for the user. It then sets Classes.Constants.AppVersion and the version-dependent
 * tab layouts and loads every tab. Only after that does it subscribe to their settings-changed
 * events, so loading does not enable Apply. Apply and OK both go through SaveAll, and weak event
 * handlers reload tabs when the update tab imports or the buttons tab changes custom buttons.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using Caliburn.Micro;
using Rentador.Logger;
using QuavaNex.Classes;
using QuavaNex.Helper;
using QuavaNex.ViewModels.Base;
using Microsoft.Win32;
using Newtonsoft.Json;
using ButtonAssignment = BrisaTia.ButtonAssignment;
using Constants = QuavaNex.Classes.Constants;
using RegistryUtils = BrisaTia.RegistryUtils;

namespace QuavaNex.ViewModels
{
    public class TabsViewModel : Conductor<BaseViewModel>.Collection.OneActive
    {
        private readonly MouseButtonsViewModel _mouseButtonsViewModel;
        private readonly HScrollViewModel _hScrollViewModel;
        private readonly UpdateViewModel _updateViewModel;
        private int _defaultSelectedIndex;
        private bool _canApply;
        /// <summary>
        /// Kept outside Items, so LoadData and the import handler load it explicitly.
        /// </summary>
        private CustomizeFunctionViewModel _customizeFunctionViewModel;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="mouseButtonsViewModel"></param>
        /// <param name="pointerOptionsViewModel"></param>
        /// <param name="wheelViewModel"></param>
        /// <param name="clickViewModel"></param>
        /// <param name="breakViewModel"></param>
        /// <param name="eyeSaverViewModel"></param>
        /// <param name="customizeFunctionViewModel"></param>
        /// <param name="hScrollViewModel"></param>
        /// <param name="updateViewModel"></param>
        public TabsViewModel(MouseButtonsViewModel mouseButtonsViewModel, PointerOptionsViewModel pointerOptionsViewModel,
            WheelViewModel wheelViewModel, ClickViewModel clickViewModel, BreakViewModel breakViewModel, EyeSaverViewModel eyeSaverViewModel, 
            CustomizeFunctionViewModel customizeFunctionViewModel, 
            HScrollViewModel hScrollViewModel,UpdateViewModel updateViewModel)
        {

            _customizeFunctionViewModel = customizeFunctionViewModel;

            // The loops in LoadData, SaveAll and the import handler walk Items in this order.
            List<BaseViewModel> items = new List<BaseViewModel>()
            {
                mouseButtonsViewModel, pointerOptionsViewModel, wheelViewModel, hScrollViewModel,
                eyeSaverViewModel, clickViewModel, breakViewModel, updateViewModel
            };

            _mouseButtonsViewModel = mouseButtonsViewModel;
            _hScrollViewModel = hScrollViewModel;
            _updateViewModel = updateViewModel;
            Items.AddRange(items);

            // Read before anything loads and cleared in the registry right away, so only this run
            // treats the install as fresh.
            var isNewFlag = ResetFreshInstallationFlag() > 0;
            if (!RegistryUtils.IsApplicationInstalledForCurrentUser())
            {
                ButtonAssignment.PopulateRegistryWithDefaults(true);
            }

            // Must come before LoadData, because HScrollViewModel's load reads AppVersion and
            // Has6Buttons to pick the button slot.
            MakeVersionChanges();
            LoadData(isNewFlag);
            // Subscribed after LoadData so that properties set while loading do not turn CanApply
            // on.
            SettingsChangedEvent();
            FrmRentadorSystray();
            // && binds tighter than ||, so the update tab opens when both update flags are set or
            // on a fresh install. For example, an available update with notification off on a
            // normal start selects the mouse tab.
            if (GetUpdateFlag() && GetUpdateNotificationFlag()|| isNewFlag)
            {
                DefaultSelectedIndex = (int)TabItemsBaseViewModel.UpdateTab;
            }
            else
            {
                DefaultSelectedIndex = (int)TabItemsBaseViewModel.MouseTab;
            }

            // The event names are strings and must match events on the source types.
            // WeakEventManager holds the handlers weakly, so the sources do not keep this object
            // alive.
            WeakEventManager<UpdateViewModel,EventArgs>.AddHandler(_updateViewModel, "UpdateTabImportSubmit",OnUpdateTabImportMessageHandler);
            WeakEventManager<MouseButtonsViewModel, EventArgs>.AddHandler(_mouseButtonsViewModel, "CustomizeButtonsTabHScrollUpdate",
                OnCustomizeButtonsChangeMessageHandler);
        }

        /// <summary>
        /// Reloads every tab and the customize view as on a normal start, then sends
        /// CloseProgramCode with 1 to the manager.
        /// </summary>
        private void OnUpdateTabImportMessageHandler(object sender, EventArgs e)
        {
            foreach (var baseViewModel in Items)
            {
                baseViewModel.LoadData(false);
            }
            _customizeFunctionViewModel.LoadData(false);
            Helper.Helper.SendMessageToZalreviaManager(Constants.CloseProgramCode, 1);
        }

        /// <summary>
        /// Only the horizontal-scroll tab is reloaded, which empties its button list and rereads
        /// its flag.
        /// </summary>
        private void OnCustomizeButtonsChangeMessageHandler(object sender, EventArgs e)
        {
            _hScrollViewModel.LoadData(false);
            Helper.Helper.SendMessageToZalreviaManager(Constants.CloseProgramCode, 1);
        }

        public int DefaultSelectedIndex
        {
            get => _defaultSelectedIndex;
            // There is no equality check, so assigning the same index still notifies the view.
            set
            {
                _defaultSelectedIndex = value;
                NotifyOfPropertyChange(() => DefaultSelectedIndex);
            }
        }

        public MouseButtonsViewModel MouseButtonsViewModel => _mouseButtonsViewModel;

        public HScrollViewModel HScrollViewModel => _hScrollViewModel;


        public bool CanApply
        {
            get => _canApply;
            set
            {
                if (value == _canApply) return;
                _canApply = value;
                NotifyOfPropertyChange(() => CanApply);
            }
        }


        /// <summary>
        ///sabe changes 
        /// </summary>
        public void Apply()
        {
            try
            {
                // If any save throws, the later tabs are skipped and CanApply stays true.
                SaveAll();
                CanApply = false;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
        }


        /// <summary>
        /// Method that is bound the OK button
        /// </summary>
        public void OnOkButton()
        {
            // Saves what Apply saves. Nothing is caught, so an exception prevents the shutdown.
            SaveAll();

            Application.Current.Shutdown();
        }

        /// <summary>
        /// The Excel button list is written before the tabs' SaveChanges. SaveButtonSettings
        /// returns early when no list was built.
        /// </summary>
        private void SaveAll()
        {
            _hScrollViewModel.SaveButtonSettings();
            foreach (var tabItem in Items)
                tabItem.SaveChanges();
        }

        /// <summary>
        /// Method that is bound to Cancel button
        /// </summary>
        public void OnCancelButton()
        {
            Application.Current.Shutdown();
        }

        /// <summary>
        /// on deavtiave
        /// </summary>
        /// <param name="close"></param>
        protected override System.Threading.Tasks.Task OnDeactivateAsync(bool close, System.Threading.CancellationToken cancellationToken)
        {
            //Empty
            return System.Threading.Tasks.Task.CompletedTask;
        }

        /// <summary>
        /// reset fresh-installion flag in registry
        /// </summary>
        private int ResetFreshInstallationFlag()
        {
            // CreateSubKey opens the key, or creates it if missing. A value above 0 is returned
            // and reset to the string "0"; a missing value counts as 0.
            using (var rk = Registry.CurrentUser.CreateSubKey(Constants.Subkey))
            {
                var value = 0;
                if (rk != null)
                {
                    value = Convert.ToInt32(rk.GetValue(Constants.FreshInstallation, "0"));          //Used when app is freshly installed
                    if (value > 0)
                    {
                        rk.SetValue(Constants.FreshInstallation, "0", RegistryValueKind.String);
                        return value;
                    }
                }
                else
                {
                    Log.Error("Key not found");
                }
                return value;

            }
        }

        /// <summary>
        /// True when UpdateAvailable is stored as a number above 0; a missing value reads as 0.
        /// </summary>
        private bool GetUpdateFlag()
        {
            using (var rk = Registry.CurrentUser.CreateSubKey(Constants.Subkey))
            {
                var value = false;
                if (rk != null)
                {
                    value = Convert.ToInt32(rk.GetValue(Constants.UpdateAvailable, "0")) > 0;
                    return value;
                }

                Log.Error("Key not found");

                return value;

            }
        }

        /// <summary>
        /// Same pattern as GetUpdateFlag, for UpdateNotification.
        /// </summary>
        private bool GetUpdateNotificationFlag()
        {
            using (var rk = Registry.CurrentUser.CreateSubKey(Constants.Subkey))
            {
                var value = false;
                if (rk != null)
                {
                    value = Convert.ToInt32(rk.GetValue(Constants.UpdateNotification, "0")) > 0;
                    return value;
                }

                Log.Error("Key not found");

                return value;

            }
        }


        /// <summary>
        /// Every tab gets the same fresh-install flag, and the customize view, which is outside
        /// Items, is loaded last.
        /// </summary>
        private  void LoadData(bool isNewFlag)
        {
            foreach (var baseViewModel in Items)
            {
                baseViewModel.LoadData(isNewFlag);
            }

            _customizeFunctionViewModel.LoadData(isNewFlag);
        }

        /// <summary>
        /// AppVersion is a shared static that later loads and saves read, so it is set before the
        /// two tabs adjust their button count.
        /// </summary>
        private void MakeVersionChanges()
        {
            Classes.Constants.AppVersion = RegistryUtils.GetVersionFromRegistryLocal();
            _mouseButtonsViewModel.MakeVersionChanges();
            _hScrollViewModel.MakeVersionChanges();
        }

        /// <summary>
        /// settings changed event
        /// </summary>
        private void SettingsChangedEvent()
        {
            // Routes each tab's settings-changed event to the overload below.
            foreach (var baseViewModel in Items)
                baseViewModel.SettingsChangedEvent += SettingsChangedEvent;
        }

        /// <summary>
        /// settings chnage
        /// </summary>
        /// <param name="baseControl"></param>
        private void SettingsChangedEvent(BaseViewModel baseControl)
        {
            // Any tab change enables Apply, and Apply sets it back to false after a full save.
            CanApply = true;
        }

        /// <summary>
        /// bring the application window to the foreground
        /// </summary>
        private void FrmRentadorSystray()
        {
            try
            {
                // Errors from the native call are logged so that construction continues.
                Native.SetForegroundWindow(Process.GetCurrentProcess().MainWindowHandle);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
        }
    }
}
