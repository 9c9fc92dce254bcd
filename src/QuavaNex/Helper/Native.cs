/*
 * Declares the user32 functions the settings program calls: Helper finds the mouse manager's
 * window, sends or posts messages to it and maps key codes, and WheelService sets the wheel's
 * scroll lines.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using QuavaNex.Classes;
using QuavaNex.Enums;

namespace QuavaNex.Helper
{
    /// <summary>
    /// The user32 calls of the settings program.
    /// </summary>
    internal static class Native
    {
        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern short GetAsyncKeyState(Keys vKey);

        [DllImport("user32.dll")]
        public static extern uint MapVirtualKey(uint uCode, uint uMapType);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        /// <summary>
        /// Returns zero if the call fails or times out, in which case lpdwResult carries no reply.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessageTimeout(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam, SendMessageTimeoutFlags fuFlags, uint uTimeout, out IntPtr lpdwResult);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern bool PostMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        public static extern bool SystemParametersInfo(SPI uiAction, uint uiParam, ref uint pvParam, SPIF fWinIni);

        /// <summary>
        /// This overload passes the value in uiParam with a null pvParam, as
        /// SPI_SETWHEELSCROLLLINES needs; the ref overload above is for actions that read into
        /// pvParam.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool SystemParametersInfo(SPI uiAction, uint uiParam, IntPtr pvParam, SPIF fWinIni);
    }
}
