/*
 * Declares advapi32 registry functions as static P/Invoke entry points. Key handles are passed as
 * UIntPtr, so predefined roots and opened keys share one type, and two constants are provided for
 * callers to pass or compare against.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace BeltaTro
{
    /// <summary>
    /// The advapi32 registry calls X64RegistryKey makes. Return values are Win32 error codes.
    /// </summary>
    static class RegistryInterop
    {
        /// <summary>
        /// Access flag OR-ed into samDesired of RegOpenKeyEx or RegDeleteKeyEx to reach the 64-bit
        /// registry view, even from a 32-bit process.
        /// </summary>
        public const int KEY_WOW64_64KEY = 0x0100;
        /// <summary>
        /// Returned when a supplied buffer is too small; the size argument then holds the amount
        /// needed.
        /// </summary>
        public const uint ERROR_MORE_DATA = 234;

        [DllImport("advapi32.dll")]
        public static extern uint RegOpenKeyEx(UIntPtr hKey, string lpSubKey, int ulOptions, int samDesired, out UIntPtr phkResult);

        [DllImport("advapi32.dll")]
        public static extern uint RegCloseKey(UIntPtr hKey);

        [DllImport("advapi32.dll")]
        public static extern uint RegDisableReflectionKey(UIntPtr hBase);

        [DllImport("advapi32.dll")]
        public static extern uint RegEnableReflectionKey(UIntPtr hBase);

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode)]
        public static extern uint RegDeleteTree(UIntPtr hKey, string lpSubKey);

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode)]
        public static extern uint RegDeleteKeyEx(UIntPtr hKey, string lpSubKey, int samDesired, IntPtr Reserved);

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode)]
        public static extern uint RegDeleteValue(UIntPtr hKey, string lpValueName);

        /// <summary>
        /// lpData is raw memory of lpcbData bytes; on return lpcbData holds the size written or,
        /// with ERROR_MORE_DATA, the size required.
        /// </summary>
        [DllImport("advapi32.dll", CharSet = CharSet.Unicode)]
        public static extern uint RegQueryValueEx(UIntPtr hKey, string lpValueName, IntPtr lpReserved, ref uint lpType, IntPtr lpData, ref int lpcbData);

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode)]
        public static extern uint RegQueryInfoKey(UIntPtr hKey, out StringBuilder lpClass, ref uint lpcchClass, IntPtr lpReserved, out uint lpcSubKeys, out uint lpcbMaxSubKeyLen, out uint lpcbMaxClassLen, out uint lpcValues, out uint lpcbMaxValueNameLen, out uint lpcbMaxValueLen, out uint lpcbSecurityDescriptor, IntPtr lpftLastWriteTime);

        /// <summary>
        /// lpcchName goes in as the StringBuilder's capacity in characters and comes back as the
        /// name's length without its terminator.
        /// </summary>
        [DllImport("advapi32.dll", CharSet = CharSet.Unicode)]
        public static extern uint RegEnumKeyEx(UIntPtr hKey, uint dwIndex, StringBuilder lpName, ref uint lpcchName, IntPtr lpReserved, IntPtr lpClass, IntPtr lpcchClass, out long lpftLastWriteTime);
    }
}
