/*
 * Flags for the Win32 SendMessageTimeout call, combinable with bitwise OR.
 */
using System;

namespace QuavaNex.Classes
{
    [Flags]
    internal enum SendMessageTimeoutFlags : uint
    {
        SMTO_NORMAL = 0x0,
        SMTO_BLOCK = 0x1,
        SMTO_ABORTIFHUNG = 0x2,
        SMTO_NOTIMEOUTIFNOTHUNG = 0x8
    }
}
