/*
 * Keeps four wheel settings for a settings tab, loads them from the registry and the system's
 * wheel-lines parameter in LoadData, and writes them through WheelService in SaveChanges. Each
 * setter ignores an unchanged value; otherwise it fires the settings-changed event and then
 * notifies the view. LoadData sets IsLoading while it assigns the properties.
 */
using System;
using BrisaTia;
using Caliburn.Micro;
using QuavaNex.Classes;
using QuavaNex.Enums;
using QuavaNex.Helper;
using QuavaNex.Services;
using QuavaNex.Services.Interfaces;
using QuavaNex.ViewModels.Base;
using QuavaNex.ViewModels.Interfaces;
using Rentador.Logger;

namespace QuavaNex.ViewModels
{
    /// <summary>
    /// Wheel tab: how far one wheel notch scrolls, a number of lines or a screen at a time, and the
    /// scroll acceleration with its limit.
    /// </summary>
    public sealed class WheelViewModel : BaseViewModel, ITabItem
    {
        private readonly IWindowManager _windowManager;
        /// <summary>
        /// These defaults survive LoadData when it reads a limit of 0 or the page-scroll value. In
        /// those cases it sets only the enable flag and leaves the number alone.
        /// </summary>
        private bool _enableScrollLines = true;
        private int _scrollLines = 3;
        private bool _enableAcceleration;
        private int _acceleratedScroll = 10;

        public WheelViewModel(IWindowManager windowManager)
        {
            _windowManager = windowManager;
            DisplayName = "Wheel";
        }

        public bool EnableScrollLines
        {
            get => _enableScrollLines;
            set
            {
                if (value == _enableScrollLines) return;
                _enableScrollLines = value;
                FireSettingsChangedEvent();
                NotifyOfPropertyChange(() => EnableScrollLines);
            }
        }

        public int ScrollLines
        {
            get => _scrollLines;
            set
            {
                if (value == _scrollLines) return;
                _scrollLines = value;
                FireSettingsChangedEvent();
                NotifyOfPropertyChange(() => ScrollLines);
            }
        }

        public bool EnableAcceleration
        {
            get => _enableAcceleration;
            set
            {
                if (value == _enableAcceleration) return;
                _enableAcceleration = value;
                FireSettingsChangedEvent();
                NotifyOfPropertyChange(() => EnableAcceleration);
            }
        }

        public int AcceleratedScroll
        {
            get => _acceleratedScroll;
            set
            {
                if (value == _acceleratedScroll) return;
                _acceleratedScroll = value;
                FireSettingsChangedEvent();
                NotifyOfPropertyChange(() => AcceleratedScroll);
            }
        }

        /// <summary>
        /// Explains lines per notch.
        /// </summary>
        public void ShowPerNotchPopup()
        {
            var popup = new PerNotchPopupViewModel();
            // popup.Settings is passed as the window settings, which the window manager applies as
            // properties of the dialog window.
            _windowManager.ShowDialog(popup, null, popup.Settings);
        }

        public override void SaveChanges()
        {
            try
            {
                // The saved values are the four properties as they stand now. Any exception is
                // logged by its message only and is not rethrown to the caller.
                IWheelService wheelService = new WheelService(new WheelParam(AcceleratedScroll, EnableAcceleration, EnableScrollLines, ScrollLines));
                wheelService.SaveWheelChanges();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
        }

        /// <summary>
        /// A stored acceleration limit of 0 means acceleration is off.
        /// </summary>
        public override void LoadData(bool freshinstallFlag)
        {
            IsLoading = true;
            try
            {
                uint limit = RegistryUtils.ScrollAccelerationLimit;
                // Example: a stored limit of 25 gives EnableAcceleration true and
                // AcceleratedScroll 25. A limit of 0 gives false and leaves AcceleratedScroll at
                // its current value, which is 10 by default.
                EnableAcceleration = limit > 0;
                if (limit > 0)
                {
                    AcceleratedScroll = (int)limit;
                }

                uint lines = 0;
                Native.SystemParametersInfo(SPI.SPI_GETWHEELSCROLLLINES, 0, ref lines, SPIF.None);
                // A value equal to WheelService.WheelPageScroll means a screen per notch, so the
                // lines option is turned off and ScrollLines keeps its previous number.
                EnableScrollLines = lines != WheelService.WheelPageScroll;
                if (EnableScrollLines)
                {
                    ScrollLines = (int)lines;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
            // Placed after the catch so that IsLoading is cleared even when a read throws.
            IsLoading = false;
        }
    }
}
