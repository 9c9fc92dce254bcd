using System;
using BrisaTia;
using QuavaNex.Classes;
using QuavaNex.Enums;
using QuavaNex.Helper;
using QuavaNex.Services.Interfaces;

namespace QuavaNex.Services
{
    /// <summary>
    /// Applies wheel settings: lines per notch (or a screen at a time) to Windows, and the scroll
    /// acceleration limit (0 when acceleration is off) to the registry.
    /// </summary>
    public class WheelService : IWheelService
    {
        /// <summary>
        /// The lines-per-notch value that scrolls one screen at a time.
        /// </summary>
        public const uint WheelPageScroll = uint.MaxValue;

        private readonly WheelParam _wheelParam;

        public WheelService(WheelParam wheelParam)
        {
            _wheelParam = wheelParam;
        }

        public void SaveWheelChanges()
        {
            RegistryUtils.ScrollAccelerationLimit = _wheelParam.EnableAcceleration ? (uint)_wheelParam.AcceleratedScroll : 0;

            uint lines = _wheelParam.EnableScrollLines ? (uint)_wheelParam.ScrollLines : WheelPageScroll;
            Native.SystemParametersInfo(SPI.SPI_SETWHEELSCROLLLINES, lines, IntPtr.Zero, SPIF.SPIF_UPDATEINIFILE | SPIF.SPIF_SENDCHANGE);
        }
    }
}
