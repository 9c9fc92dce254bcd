using System;
using System.Windows;
using Caliburn.Micro;
using Rentador.Logger;
using QuavaNex.Classes;
using QuavaNex.Helper;
using Microsoft.Win32;

namespace QuavaNex.ViewModels
{
    public class SystemTrayViewModel : Screen
    {
        private readonly IWindowManager _windowManager;
        private readonly TabsViewModel _tabsViewModel;
 
        private bool _isIconVisibled = true;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="windowManager"></param>
        /// <param name="tabsViewModel"></param>
        public SystemTrayViewModel(IWindowManager windowManager, TabsViewModel tabsViewModel)
        {
            _windowManager = windowManager;
            _tabsViewModel = tabsViewModel;
            // The registry is read once, here. Later visibility changes arrive only through
            // OnShowIcon.
            SetIconVisibility();
            _tabsViewModel.MouseButtonsViewModel.OnSetIconVisibility += (sender, e) => OnShowIcon(sender, (IconVisibilityEventArgs)e);
        }

        public bool IsIconVisibled
        {
            get => _isIconVisibled;

            set
            {
                if (value == _isIconVisibled) return;
                _isIconVisibled = value;
                // Notifies only on a real change, so re-reading the same registry value raises no
                // binding update.
                NotifyOfPropertyChange(() => IsIconVisibled);
            }
        }

        /// <summary>
        /// returns the app version
        /// </summary>
        public string AppVersion => Helper.Helper.AppVersion();

        /// <summary>
        /// show window
        /// </summary>
        public void ShowWindow()
        {
            _windowManager.ShowWindow(_tabsViewModel);
            // CanShowWindow and CanHideWindow are computed from _tabsViewModel.IsActive. Caliburn
            // guards do not recompute them, so both must be raised again after every show or hide.
            NotifyOfPropertyChange(() => CanShowWindow);
            NotifyOfPropertyChange(() => CanHideWindow);
        }

        /// <summary>
        /// is most recently active view?
        /// </summary>
        public bool CanShowWindow => !_tabsViewModel.IsActive;

        /// <summary>
        /// hide window
        /// </summary>
        public void HideWindow()
        {
            // TryCloseAsync lets the conductor deactivate the tabs window, which flips IsActive for the
            // guards below.
            _tabsViewModel.TryCloseAsync();
            NotifyOfPropertyChange(() => CanShowWindow);
            NotifyOfPropertyChange(() => CanHideWindow);
        }

        /// <summary>
        /// is active?
        /// </summary>
        public bool CanHideWindow => _tabsViewModel.IsActive;

        /// <summary>
        /// exit application
        /// </summary>
        public void ExitApplication()
        {
            Application.Current.Shutdown();
        }


        /// <summary>
        /// Fires when IconVisibilityEvents is called
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnShowIcon(object sender, IconVisibilityEventArgs e)
        {
            IsIconVisibled = e.IsIconVisible;
        }

        /// <summary>
        /// sets the state of showicontaskbar
        /// </summary>
        private void SetIconVisibility()
        {
            // OpenSubKey opens read-only and returns null when the key is absent. Unlike the
            // TabsViewModel readers, it never creates the key.
            using (var rk = Registry.CurrentUser.OpenSubKey(Constants.Subkey))
            {
                if (rk != null)
                {
                    var showIconRegValue = rk.GetValue(Constants.RemoveIconOnTaskbar);

                    // When the value is missing, IsIconVisibled keeps its default of true, as the
                    // Buttons tab shows the icon unless told to remove it.
                    if (showIconRegValue != null)
                    {
                        // A positive stored value means remove the icon, so 0 or a negative value
                        // shows it. A non-numeric string makes Convert.ToInt32 throw out of the
                        // constructor.
                        IsIconVisibled = Convert.ToInt32(showIconRegValue) <= 0;
                    }
                }
                else
                {
                    Log.Error("Key not found");
                }
            }
        }
    }
}
