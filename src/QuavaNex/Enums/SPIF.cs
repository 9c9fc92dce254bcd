/*
 * SystemParametersInfo update flags; SPIF_SENDCHANGE and SPIF_SENDWININICHANGE share one value.
 */
using System;

namespace QuavaNex.Enums
{
    [Flags]
    public enum SPIF
    {
        None = 0x00,
        SPIF_UPDATEINIFILE = 0x0001,
        SPIF_SENDCHANGE = 0x0002,
        SPIF_SENDWININICHANGE = 0x0002
    }
}
