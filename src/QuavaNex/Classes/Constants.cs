using System.Collections.Generic;
using BrisaTia;
using Functions = BrisaTia.Constants.ButtonFunctions;

namespace QuavaNex.Classes
{
    /// <summary>
    /// The settings program's shared values: the plugged model and its secondary-function button,
    /// the combo lists of button functions, and the registry names it reads.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// The plugged model code (3 to 6), read from HKCU when the settings window opens.
        /// </summary>
        public static int AppVersion;

        /// <summary>
        /// The 1-based button that holds the secondary functions (6, or 5 on the five-button model;
        /// -1 on model 3, which has none), and its combo index of the secondary-functions entry.
        /// </summary>
        public static int SecondaryFnButton = 6;
        public static int SecondaryFunctionIndex = 42;

        public const string Subkey = @"SOFTWARE\Rentador\Rentador Mouse Manager";
        public const string RemoveIconOnTaskbar = "RemoveIconOnTaskbar";
        public const string FreshInstallation = "FreshInstallation";
        public const string UpdateAvailable = "UpdateAvailable";
        public const string UpdateNotification = "UpdateNotification";
        public const string UpdateInfoAddress = "UpdateInfoAddress";

        /// <summary>
        /// The message that tells the manager its settings changed, as the tabs' SaveChanges send it.
        /// </summary>
        public const int CloseProgramCode = 33004;

        /// <summary>
        /// The functions every button's combo lists, by combo index.
        /// </summary>
        public static readonly List<Button> ButtonFunctionsRegular = new List<Button>
        {
            new Button((int)Functions.FI_DISABLED, "Disabled"),
            new Button((int)Functions.FI_LEFTCLICK, "Left Click"),
            new Button((int)Functions.FI_RIGHTCLICK, "Right Click"),
            new Button((int)Functions.FI_WHEEL_MIDDLECLICK, "Wheel / Middle Click"),
            new Button((int)Functions.FI_ALT, "Alt"),
            new Button((int)Functions.FI_AUTOPAN, "Auto Pan"),
            new Button((int)Functions.FI_BACK, "Back"),
            new Button((int)Functions.FI_BACKSPACE, "Backspace"),
            new Button((int)Functions.FI_CLOSE, "Close"),
            new Button((int)Functions.FI_COPY, "Copy"),
            new Button((int)Functions.FI_CTRL, "Ctrl"),
            new Button((int)Functions.FI_CUT, "Cut"),
            new Button((int)Functions.FI_DELETE, "Delete"),
            new Button((int)Functions.FI_DOUBLECLICK, "Double Click"),
            new Button((int)Functions.FI_DRAGSCROLL, "Drag Scroll"),
            new Button((int)Functions.FI_ENTER, "Enter"),
            new Button((int)Functions.FI_ESC, "Esc"),
            new Button((int)Functions.FI_EXPLORER, "Explorer"),
            new Button((int)Functions.FI_F1, "F1"),
            new Button((int)Functions.FI_F2, "F2"),
            new Button((int)Functions.FI_F3, "F3"),
            new Button((int)Functions.FI_F4, "F4"),
            new Button((int)Functions.FI_F5, "F5"),
            new Button((int)Functions.FI_F6, "F6"),
            new Button((int)Functions.FI_F7, "F7"),
            new Button((int)Functions.FI_F8, "F8"),
            new Button((int)Functions.FI_F9, "F9"),
            new Button((int)Functions.FI_F10, "F10"),
            new Button((int)Functions.FI_F11, "F11"),
            new Button((int)Functions.FI_F12, "F12"),
            new Button((int)Functions.FI_FORWARD, "Forward"),
            new Button((int)Functions.FI_KEYSTROKERECORDING, "Keystroke Recording"),
            new Button((int)Functions.FI_LAUNCHAPPLICATION, "Launch Application"),
            new Button((int)Functions.FI_MAXIMIZE, "Maximize"),
            new Button((int)Functions.FI_MINIMIZE, "Minimize"),
            new Button((int)Functions.FI_PAGEDOWN, "Page Down"),
            new Button((int)Functions.FI_PAGEUP, "Page Up"),
            new Button((int)Functions.FI_PASTE, "Paste"),
            new Button((int)Functions.FI_POINTERSPEEDTOGGLE, "Pointer Speed Toggle"),
            new Button((int)Functions.FI_PRINTSCREEN, "Print Screen"),
            new Button((int)Functions.FI_RUN, "Run"),
            new Button((int)Functions.FI_SHIFT, "Shift"),
            new Button((int)Functions.FI_SHOW_HIDE_DESKTOP, "Show / Hide Desktop"),
            new Button((int)Functions.FI_SPACEBAR, "Spacebar"),
            new Button((int)Functions.FI_START, "Start"),
            new Button((int)Functions.FI_SWITCHAPPLICATION, "Switch Application"),
            new Button((int)Functions.FI_TAB, "Tab"),
            new Button((int)Functions.FI_UNDO, "Undo"),
            new Button((int)Functions.FI_ZOOM, "Zoom"),
            new Button((int)Functions.FI_HORIZONTAL_SCROLL, "Horizontal Scroll"),
            new Button((int)Functions.FI_EYE_COMFORT, "Eye Comfort")
        };

        /// <summary>
        /// The secondary-function button's combo: the regular list with the secondary-functions
        /// entry at index 42.
        /// </summary>
        public static readonly List<Button> ButtonFunctionsExtended = Extended();

        private static List<Button> Extended()
        {
            List<Button> extended = new List<Button>(ButtonFunctionsRegular);
            extended.Insert(42, new Button((int)Functions.FI_SECONDARY_FUNCTION, "Secondary Functions"));
            return extended;
        }
    }
}
