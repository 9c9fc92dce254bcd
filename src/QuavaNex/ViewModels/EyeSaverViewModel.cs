/*
 * Holds the Eye Comfort tab's choices as boolean flags and moves them to and from values kept
 * through RegistryUtils. LoadData unpacks the stored settings integer through EyeComfort into the
 * enable flag, the popup flag and one of three wheel modifier flags. It then maps the hide-popups
 * value and the stored color temperature onto their own flag groups. SaveChanges runs the other
 * way: it packs the flags back into an integer, writes the color and hide-popups values, and
 * finally sends a message through Helper. Every property setter acts only on a real change,
 * raising the settings-changed event before the property notification.
 */
using System;
using Caliburn.Micro;
using QuavaNex.Classes;
using QuavaNex.ViewModels.Base;
using QuavaNex.ViewModels.Interfaces;
using BrisaTia;
using static BrisaTia.Constants;
using Rentador.Logger;

namespace QuavaNex.ViewModels
{
    public sealed class EyeSaverViewModel: BaseViewModel,ITabItem
    {
        #region Private Property

        /// <summary>
        /// Fields start with Eye Comfort on, plain Shift as the wheel modifier, the brightness
        /// indicator on and every other flag off. LoadData overwrites all of them from stored
        /// values.
        /// </summary>
        private bool _isEyeSaver = true;
        private bool _shift = true;
        private bool _shiftAlt;
        private bool _shiftWin;
        private bool _dimPopups;
        private bool _undimPopups;
        private bool _colorDefault;
        private bool _color5000;
        private bool _color5500;
        private bool _color6000;
        #endregion

        /// <summary>
        /// Maps to EyeComfort.IsPopupEnabled in both LoadData and SaveChanges. As with every setter
        /// here, assigning the current value does nothing, so no settings-changed event fires.
        /// </summary>
        public bool IsBrightnessIndicator
        {
            get
            {
                return _isBrightnessIndicator;
            }
            set
            {
                if (value != _isBrightnessIndicator)
                {
                    _isBrightnessIndicator = value;
                    FireSettingsChangedEvent();
                    NotifyOfPropertyChange(() => IsBrightnessIndicator);
                }
            }
        }
        private bool _isBrightnessIndicator = true;

        /// <summary>
        /// A fresh one-element array is built on every read.
        /// </summary>
        public string[] EyeConfortString
        {
            get
            {
                return new[]{"Eye Comfort"};
            }
        }

        public EyeSaverViewModel()
        {
            DisplayName = "Eye Comfort";
        }

        /// <summary>
        /// ColorDefault, Color5000, Color5500 and Color6000 form one group. LoadData sets exactly
        /// one of them, and SaveChanges reads them in that order, so the first true flag wins.
        /// </summary>
        public bool ColorDefault
        {
            get
            {
                return _colorDefault;
            }
            set
            {
                if (value != _colorDefault)
                {
                    _colorDefault = value;
                    FireSettingsChangedEvent();
                    NotifyOfPropertyChange(() => ColorDefault);
                }
            }
        }

        /// <summary>
        /// LoadData sets DimPopups and UndimPopups as opposites, but only DimPopups is read by
        /// SaveChanges; UndimPopups has no effect on what is stored.
        /// </summary>
        public bool DimPopups
        {
            get
            {
                return _dimPopups;
            }
            set
            {
                if (value != _dimPopups)
                {
                    _dimPopups = value;
                    FireSettingsChangedEvent();
                    NotifyOfPropertyChange(() => DimPopups);
                }
            }
        }

        public bool UndimPopups
        {
            get
            {
                return _undimPopups;
            }
            set
            {
                if (value != _undimPopups)
                {
                    _undimPopups = value;
                    FireSettingsChangedEvent();
                    NotifyOfPropertyChange(() => UndimPopups);
                }
            }
        }

        public bool Color5000
        {
            get
            {
                return _color5000;
            }
            set
            {
                if (value != _color5000)
                {
                    _color5000 = value;
                    FireSettingsChangedEvent();
                    NotifyOfPropertyChange(() => Color5000);
                }
            }
        }

        public bool Color5500
        {
            get
            {
                return _color5500;
            }
            set
            {
                if (value != _color5500)
                {
                    _color5500 = value;
                    FireSettingsChangedEvent();
                    NotifyOfPropertyChange(() => Color5500);
                }
            }
        }

        public bool Color6000
        {
            get
            {
                return _color6000;
            }
            set
            {
                if (value != _color6000)
                {
                    _color6000 = value;
                    FireSettingsChangedEvent();
                    NotifyOfPropertyChange(() => Color6000);
                }
            }
        }

        /// <summary>
        /// Shift, ShiftAlt and ShiftWin form the wheel modifier group, and LoadData leaves exactly
        /// one of them true.
        /// </summary>
        public bool Shift
        {
            get
            {
                return _shift;
            }
            set
            {
                if (value != _shift)
                {
                    _shift = value;
                    FireSettingsChangedEvent();
                    NotifyOfPropertyChange(() => Shift);
                }
            }
        }

        public bool ShiftAlt
        {
            get
            {
                return _shiftAlt;
            }
            set
            {
                if (value != _shiftAlt)
                {
                    _shiftAlt = value;
                    FireSettingsChangedEvent();
                    NotifyOfPropertyChange(() => ShiftAlt);
                }
            }
        }

        public bool ShiftWin
        {
            get
            {
                return _shiftWin;
            }
            set
            {
                if (value != _shiftWin)
                {
                    _shiftWin = value;
                    FireSettingsChangedEvent();
                    NotifyOfPropertyChange(() => ShiftWin);
                }
            }
        }
        public bool IsEyeSaver
        {
            get
            {
                return _isEyeSaver;
            }
            set
            {
                if (value != _isEyeSaver)
                {
                    _isEyeSaver = value;
                    FireSettingsChangedEvent();
                    NotifyOfPropertyChange(() => IsEyeSaver);
                }
            }
        }

        /// <summary>
        /// Any exception is logged by its message only and swallowed, so a failure partway leaves
        /// the earlier writes in place. For example, if writing the color fails, the packed
        /// settings integer has already been stored and no message is sent.
        /// </summary>
        public override void SaveChanges()
        {
            try
            {
                // The EyeComfort is built from the currently stored integer. After that, only
                // Enabled, IsPopupEnabled and possibly WheelModifier are assigned before it is
                // packed again.
                var ec = new EyeComfort(RegistryUtils.EyeComfortSettings)
                         {
                             Enabled = IsEyeSaver,
                             IsPopupEnabled = IsBrightnessIndicator
                         };

                // The checks run ShiftAlt, ShiftWin, then Shift, so a later true flag overwrites
                // an earlier one: with Shift and ShiftAlt both true, ES_Shift is saved. If all
                // three are false, WheelModifier is left as the constructor set it.
                if (ShiftAlt)
                {
                    ec.WheelModifier = EyeSaverWheelModifier.ES_ShiftAlt;
                }
                if (ShiftWin)
                {
                    ec.WheelModifier = EyeSaverWheelModifier.ES_ShiftWin;
                }
                if (Shift)
                {
                    ec.WheelModifier = EyeSaverWheelModifier.ES_Shift;
                }
                // The packed integer is written back before the color and hide-popups values,
                // which are stored separately.
                RegistryUtils.EyeComfortSettings = ec.ToInt32();

                // Unlike the wheel modifier, this chain stops at the first true flag. If none is
                // true, no color value is written and the stored one stays.
                if (ColorDefault)
                {
                    RegistryUtils.EyeComfortColorRegistry = (int)EyeSaverColorTemperature.ES_Default;
                }
                else if (Color5000)
                {
                    RegistryUtils.EyeComfortColorRegistry = (int)EyeSaverColorTemperature.ES_5000K;
                }
                else if (Color5500)
                {
                    RegistryUtils.EyeComfortColorRegistry = (int)EyeSaverColorTemperature.ES_5500K;
                }
                else if (Color6000)
                {
                    RegistryUtils.EyeComfortColorRegistry = (int)EyeSaverColorTemperature.ES_6000K;
                }

                // Only DimPopups decides the stored hide-popups value.
                RegistryUtils.EyeComfortHidePopupsRegistry = DimPopups;
                // Reached only after every write above succeeded, since any earlier exception
                // jumps to the catch.
                Helper.Helper.SendMessageToZalreviaManager(Classes.Constants.CloseProgramCode, 5);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
        }

        /// <summary>
        /// The freshinstallFlag argument is not used. Values go through the property setters, so
        /// each one that differs from the current field raises the settings-changed event as well
        /// as a property notification.
        /// </summary>
        public override void LoadData(bool freshinstallFlag)
        {
            var ec = new EyeComfort(RegistryUtils.EyeComfortSettings);
            IsEyeSaver = ec.Enabled;
            IsBrightnessIndicator = ec.IsPopupEnabled;
            // Any wheel modifier other than ES_ShiftAlt or ES_ShiftWin, including an unknown
            // value, selects Shift.
            switch (ec.WheelModifier)
            {
                case EyeSaverWheelModifier.ES_ShiftAlt:
                    {
                        ShiftAlt = true;
                        ShiftWin = false;
                        Shift = false;

                        break;
                    }
                case EyeSaverWheelModifier.ES_ShiftWin:
                    {
                        ShiftWin = true;
                        Shift = false;
                        ShiftAlt = false;

                        break;
                    }
                case EyeSaverWheelModifier.ES_Shift:
                default:
                    {
                        Shift = true;
                        ShiftWin = false;
                        ShiftAlt = false;

                        break;
                    }
            }
            // The stored hide-popups boolean goes into DimPopups, and its opposite into
            // UndimPopups.
            if (RegistryUtils.EyeComfortHidePopupsRegistry)
            {
                DimPopups = true;
                UndimPopups = false;
            }
            else
            {
                DimPopups = false;
                UndimPopups = true;
            }
            // The stored integer is cast straight to the enum. A number that matches no named
            // member falls to the default case, which selects ColorDefault just as ES_Default
            // does.
            var colorMode = (EyeSaverColorTemperature)RegistryUtils.EyeComfortColorRegistry;
            switch (colorMode)
            {
                case EyeSaverColorTemperature.ES_Default:
                    {
                        ColorDefault = true;
                        Color5000 = false;
                        Color5500 = false;
                        Color6000 = false;
                        break;
                    }
                case EyeSaverColorTemperature.ES_5000K:
                    {
                        ColorDefault = false;
                        Color5000 = true;
                        Color5500 = false;
                        Color6000 = false;
                        break;
                    }
                case EyeSaverColorTemperature.ES_5500K:
                    {
                        ColorDefault = false;
                        Color5000 = false;
                        Color5500 = true;
                        Color6000 = false;
                        break;
                    }
                case EyeSaverColorTemperature.ES_6000K:
                    {
                        ColorDefault = false;
                        Color5000 = false;
                        Color5500 = false;
                        Color6000 = true;
                        break;
                    }
                default:
                    {
                        ColorDefault = true;
                        Color5000 = false;
                        Color5500 = false;
                        Color6000 = false;
                        break;
                    }
            }
        }
    }
}
