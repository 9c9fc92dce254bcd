using System;
using System.Collections.Generic;
using System.Windows.Forms;
using QuavaNex.Classes;
using Button = BrisaTia.Button;

namespace QuavaNex.Helper
{
    public static class Helper
    {
        private const uint MAPVK_VK_TO_CHAR = 2;
        private const uint MessageTimeout = 1000;

        /// <summary>
        /// Codes 300 and 301 stand for left and right click in a stored keystroke.
        /// </summary>
        public const int LeftClickCode = 300;
        public const int RightClickCode = 301;

        public static string AppVersion()
        {
            return BrisaTia.Constants.SOFTWARE_VERSION;
        }

        /// <summary>
        /// The character a virtual-key code types on this keyboard, e.g. 186 gives ";" on a US
        /// layout; a key that types none is named after its Keys member.
        /// </summary>
        public static string KeycodeToChar(int keyCode)
        {
            // The high bit marks a dead key.
            uint character = Native.MapVirtualKey((uint)keyCode, MAPVK_VK_TO_CHAR) & 0x7FFFFFFF;
            return character == 0 ? ((Keys)keyCode).ToString() : ((char)character).ToString();
        }

        /// <summary>
        /// Returns the chosen program's path, or null when the dialog is cancelled.
        /// </summary>
        public static string OpenExeFileDialog()
        {
            Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog { Filter = "Programs (*.exe)|*.exe" };
            return dialog.ShowDialog() == true ? dialog.FileName : null;
        }

        /// <summary>
        /// Turns a stored keystroke back into the recording dialog's text: "17+65+300+" gives
        /// "Ctrl+A"; the click codes are shown by the dialog's check boxes instead.
        /// </summary>
        public static string ParseKeyStrokeRegistryValue(string registryValue)
        {
            List<string> keys = new List<string>();
            foreach (string part in registryValue.Split(new[] { '+' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int keyCode;
                if (!int.TryParse(part, out keyCode) || keyCode == LeftClickCode || keyCode == RightClickCode)
                    continue;
                keys.Add(KeyName(keyCode));
            }
            return string.Join("+", keys);
        }

        /// <summary>
        /// A key's name as the recording dialog shows it.
        /// </summary>
        private static string KeyName(int keyCode)
        {
            switch ((Keys)keyCode)
            {
                case Keys.ControlKey:
                case Keys.LControlKey:
                    return "Ctrl";
                case Keys.RControlKey:
                    return "Right Ctrl";
                case Keys.Menu:
                    return "Alt";
                case Keys.ShiftKey:
                case Keys.LShiftKey:
                    return "Shift";
                case Keys.RShiftKey:
                    return "Right Shift";
            }
            if (keyCode >= (int)Keys.NumPad0 && keyCode <= (int)Keys.NumPad9)
                return "Num " + (char)(keyCode - 48);
            return ((Keys)keyCode).ToString();
        }

        public static void SendMessageToZalreviaManager(int message, int wParam)
        {
            IntPtr window = Native.FindWindow(null, BrisaTia.Constants.MOUSE_MANAGER_WIN_TITLE);
            IntPtr result;
            if (window != IntPtr.Zero)
                Native.SendMessageTimeout(window, (uint)message, (IntPtr)wParam, IntPtr.Zero, SendMessageTimeoutFlags.SMTO_ABORTIFHUNG, MessageTimeout, out result);
        }

        public static void PostMessageToZalreviaManager(int message, int wParam)
        {
            IntPtr window = Native.FindWindow(null, BrisaTia.Constants.MOUSE_MANAGER_WIN_TITLE);
            if (window != IntPtr.Zero)
                Native.PostMessage(window, (uint)message, (IntPtr)wParam, IntPtr.Zero);
        }

        /// <summary>
        /// Points a button's combo at the entry for a stored function, in the extended list for
        /// the secondary-function button and the regular list for the others.
        /// </summary>
        public static void SetSelectedFunction(SelectedIndexByTag button, int function, bool isSecondaryButton)
        {
            List<Button> functions = isSecondaryButton ? Constants.ButtonFunctionsExtended : Constants.ButtonFunctionsRegular;
            int index = functions.FindIndex(entry => entry.Function == function);
            if (index >= 0)
                button.SelectedFuctionName = index;
        }

        public static string GetWindowsFolderPath()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.Windows);
        }
    }
}
