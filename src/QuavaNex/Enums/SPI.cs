/*
 * SystemParametersInfo action codes for reading and writing mouse, mouse speed and wheel scroll
 * line settings.
 */
using System;

namespace QuavaNex.Enums
{
    [Flags]
    public enum SPI
    {
        SPI_GETMOUSE = 0x0003,
        SPI_SETMOUSE = 0x0004,
        SPI_GETMOUSESPEED = 112,
        SPI_SETMOUSESPEED = 113,
        SPI_GETWHEELSCROLLLINES = 104,
        SPI_SETWHEELSCROLLLINES = 105
    }
}
