/*
 * Holds the fixed data the mouse manager shares: process and window names, device hardware IDs,
 * registry paths, the names of the per-slot registry values, and each model's default and
 * per-application button bindings. Model numbers 3 to 6 link these pieces. They key the binding
 * dictionaries and name the version subkeys under MOUSE_REGKEY. Default binding arrays are read by
 * slot index alongside the three registry-name arrays. Function values are ButtonFunctions members
 * cast to int and stored as decimal text.
 */
using System.Collections.Generic;
using System.Linq;
using System.IO.Pipes;

namespace BrisaTia
{
    /// <summary>
    /// Being internal, the class and its nested public enums are reachable only from inside this
    /// assembly.
    /// </summary>
    internal class Constants
    {
        public const string SOFTWARE_VERSION = "6.0.9.3";
        /// <summary>
        /// KillRentadorManagerAndExec finds the tray window by this exact title, so it must match
        /// the running window's text.
        /// </summary>
        public const string MOUSE_MANAGER_WIN_TITLE = "Rentador Mouse Manager v5.61";
        //Process name changes for Zalrevia3
        public const string ZALREVIA_EXE_PROCESS_NAME = "ZalreviaMouseExec";
        /// <summary>
        /// DriverManager appends a running count to this prefix to find each exec window, so it
        /// expects the first process's window to be titled "Rentador1" and the second "Rentador2".
        /// </summary>
        public const string EME_PUBLIC_MAIN_WINDOW_NAME_PREFIX = "Rentador";

        // Zalrevia SHELL communication
        public static string[] ZalreviaHwidArray  = { HID_ZALREVIA_3, HID_ZALREVIA_3_RIGHTHAND, HID_ZALREVIA_3_LEFTHAND, HID_ZALREVIA_4_RIGHTHAND, HID_ZALREVIA_4_LEFTHAND, HID_ZALREVIA_5_RIGHTHAND, HID_ZALREVIA_5_LEFTHAND, HID_ZALREVIA_6_RIGHTHAND, USB_ZALREVIA_3, USB_ZALREVIA_3_RIGHTHAND, USB_ZALREVIA_3_LEFTHAND, USB_ZALREVIA_4_RIGHTHAND, USB_ZALREVIA_4_LEFTHAND, USB_ZALREVIA_5_RIGHTHAND, USB_ZALREVIA_5_LEFTHAND, USB_ZALREVIA_6_RIGHTHAND};
        /// <summary>
        /// Each model appears in both HID and USB form with the same ID pair. ZalreviaHwidArray lists
        /// both forms, so a new model needs both entries there.
        /// </summary>
        public const string HID_ZALREVIA_3 = @"HID\VID_1A7C&PID_0068";
        /// <summary>
        /// Each hand variant has its own product ID, so right- and left-hand models need separate
        /// constants.
        /// </summary>
        public const string HID_ZALREVIA_3_RIGHTHAND = @"HID\VID_1A7C&PID_0168";
        public const string HID_ZALREVIA_3_LEFTHAND = @"HID\VID_1A7C&PID_0169";
        public const string HID_ZALREVIA_4_RIGHTHAND = @"HID\VID_1A7C&PID_0191";
        public const string HID_ZALREVIA_4_LEFTHAND = @"HID\VID_1A7C&PID_0192";
        public const string HID_ZALREVIA_5_RIGHTHAND = @"HID\VID_1A7C&PID_0195";
        public const string HID_ZALREVIA_5_LEFTHAND = @"HID\VID_1A7C&PID_0196";
        public const string HID_ZALREVIA_6_RIGHTHAND = @"HID\VID_1A7C&PID_0197";
        public const string USB_ZALREVIA_3 = @"USB\VID_1A7C&PID_0068";
        public const string USB_ZALREVIA_3_RIGHTHAND = @"USB\VID_1A7C&PID_0168";
        public const string USB_ZALREVIA_3_LEFTHAND = @"USB\VID_1A7C&PID_0169";
        public const string USB_ZALREVIA_4_RIGHTHAND = @"USB\VID_1A7C&PID_0191";
        public const string USB_ZALREVIA_4_LEFTHAND = @"USB\VID_1A7C&PID_0192";
        public const string USB_ZALREVIA_5_RIGHTHAND = @"USB\VID_1A7C&PID_0195";
        public const string USB_ZALREVIA_5_LEFTHAND = @"USB\VID_1A7C&PID_0196";
        public const string USB_ZALREVIA_6_RIGHTHAND = @"USB\VID_1A7C&PID_0197";

        // mapping HID/USB values for product
        public static Dictionary<MouseType, int> ModelCodes = new Dictionary<MouseType, int>
        {
            {MouseType.ZALREVIA3, 3}, {MouseType.ZALREVIA4, 4}, {MouseType.ZALREVIA5, 5}, {MouseType.ZALREVIA6, 6}, {MouseType.Other, 0}
        };

        /// <summary>
        /// Keys match exactly and case-sensitively under the default comparer, and several names
        /// share one MouseType. For example, "Rentador VerticalMouse 5 (left handed)" gives
        /// ZALREVIA5, which ModelCodes turns into 5.
        /// </summary>
        public static Dictionary<string, MouseType> ModelNames = new Dictionary<string, MouseType>
        {
            {"Rentador VerticalMouse 3", MouseType.ZALREVIA3},
            {"Rentador VerticalMouse 3 Wireless - Right Hand", MouseType.ZALREVIA3},
            {"Rentador VerticalMouse 3 Wireless - Left Hand", MouseType.ZALREVIA3},
            {"Rentador VerticalMouse 4", MouseType.ZALREVIA4},
            {"Rentador VerticalMouse 4 (left handed)", MouseType.ZALREVIA4},
            {"Rentador VerticalMouse 5", MouseType.ZALREVIA5},
            {"Rentador VerticalMouse 5 (left handed)", MouseType.ZALREVIA5},
            {"Rentador VerticalMouse Detent", MouseType.ZALREVIA6}
        };

        // Regkey names
        // Software\Rentador\Rentador Mouse Manager (e.g. MButton1, KeyStrokeRecord1, LaunchApplication1)
        public const string TOUCHPAD_REGKEY = @"Software\Microsoft\Windows\CurrentVersion\PrecisionTouchPad";
        /// <summary>
        /// ButtonAssignment opens this under HKEY_CURRENT_USER. Each model has a subkey named by
        /// its number, such as ...\5, with an App subkey beneath it. Values at this root are copied
        /// into those version subkeys and copied back from them.
        /// </summary>
        public const string MOUSE_REGKEY = @"SOFTWARE\Rentador\Rentador Mouse Manager";
        /// <summary>
        /// Same path text as MOUSE_REGKEY.
        /// </summary>
        public const string INSTALLFOLDER_REGKEY = @"SOFTWARE\Rentador\Rentador Mouse Manager";

        // ButtonFunction Registry
        public static readonly string[] ButtonFunctionRegkeys = { "MButton1", "MButton2", "MButton3", "MButton4", "MButton5", "MButton6", "MButton1SecondaryFunc", "MButton2SecondaryFunc", "MButton3SecondaryFunc", "MButton4SecondaryFunc" };
        /// <summary>
        /// Runs parallel to ButtonFunctionRegkeys: entry i names the keystroke value for the same
        /// slot as function entry i.
        /// </summary>
        public static readonly string[] ButtonKeyStrokeRegkeys = { "KeyStrokeRecord1", "KeyStrokeRecord2", "KeyStrokeRecord3", "KeyStrokeRecord4", "KeyStrokeRecord5", "KeyStrokeRecord6", "KeyStrokeRecord6And1", "KeyStrokeRecord6And2", "KeyStrokeRecord6And3", "KeyStrokeRecord6And4" };
        /// <summary>
        /// KeepButtonFunction indexes all three name arrays with one slot number, so all three must
        /// keep the same order and length. A slot added to one must be added to the other two and
        /// to every default binding.
        /// </summary>
        public static readonly string[] ButtonKeyLaunchRegkeys = { "LaunchApplication1", "LaunchApplication2", "LaunchApplication3", "LaunchApplication4", "LaunchApplication5", "LaunchApplication6", "LaunchApplication6And1", "LaunchApplication6And2", "LaunchApplication6And3", "LaunchApplication6And4" };

        // ZALREVIA buttons default binding when Tray-Icon is invoked, indexed order 0-9 starting from button 1
        public static int[] ZalreviaMouse3ButtonsDefaultBinding = { (int)ButtonFunctions.FI_LEFTCLICK, (int)ButtonFunctions.FI_COPY, (int)ButtonFunctions.FI_RIGHTCLICK, (int)ButtonFunctions.FI_CLOSE, (int)ButtonFunctions.FI_BACK, (int)ButtonFunctions.FI_DISABLED, (int)ButtonFunctions.FI_DISABLED, (int)ButtonFunctions.FI_DISABLED, (int)ButtonFunctions.FI_DISABLED, (int)ButtonFunctions.FI_DISABLED };
        /// <summary>
        /// Traced through ButtonFunctions, model 4's defaults store as 1, 9, 2, 37, 6, 50, 3, 8,
        /// 47, 31.
        /// </summary>
        public static int[] ZalreviaMouse4ButtonsDefaultBinding = { (int)ButtonFunctions.FI_LEFTCLICK, (int)ButtonFunctions.FI_COPY, (int)ButtonFunctions.FI_RIGHTCLICK, (int)ButtonFunctions.FI_PASTE, (int)ButtonFunctions.FI_BACK, (int)ButtonFunctions.FI_HORIZONTAL_SCROLL, (int)ButtonFunctions.FI_WHEEL_MIDDLECLICK, (int)ButtonFunctions.FI_CLOSE, (int)ButtonFunctions.FI_UNDO, (int)ButtonFunctions.FI_KEYSTROKERECORDING };
        /// <summary>
        /// Differs from model 4 only in slots 4 and 5: horizontal scroll sits in slot 4 instead of
        /// back, and slot 5 is disabled.
        /// </summary>
        public static int[] ZalreviaMouse5ButtonsDefaultBinding = { (int)ButtonFunctions.FI_LEFTCLICK, (int)ButtonFunctions.FI_COPY, (int)ButtonFunctions.FI_RIGHTCLICK, (int)ButtonFunctions.FI_PASTE, (int)ButtonFunctions.FI_HORIZONTAL_SCROLL, (int)ButtonFunctions.FI_DISABLED, (int)ButtonFunctions.FI_WHEEL_MIDDLECLICK, (int)ButtonFunctions.FI_CLOSE, (int)ButtonFunctions.FI_UNDO, (int)ButtonFunctions.FI_KEYSTROKERECORDING };
        /// <summary>
        /// Holds the same values as model 4 but is a separate array, so changing one does not
        /// change the other.
        /// </summary>
        public static int[] ZalreviaMouse6ButtonsDefaultBinding = { (int)ButtonFunctions.FI_LEFTCLICK, (int)ButtonFunctions.FI_COPY, (int)ButtonFunctions.FI_RIGHTCLICK, (int)ButtonFunctions.FI_PASTE, (int)ButtonFunctions.FI_BACK, (int)ButtonFunctions.FI_HORIZONTAL_SCROLL, (int)ButtonFunctions.FI_WHEEL_MIDDLECLICK, (int)ButtonFunctions.FI_CLOSE, (int)ButtonFunctions.FI_UNDO, (int)ButtonFunctions.FI_KEYSTROKERECORDING };

        // The function a program's scroll button takes when horizontal scroll is on for it
        public const int AppHScrollFunction = (int)ButtonFunctions.FI_HORIZONTAL_SCROLL;

        // ZALREVIA buttons system wide binding when target application is Adobe Illustrator
        public static int[] ZalreviaMouse5ButtonsIllustratorBinding = { (int)ButtonFunctions.FI_LEFTCLICK, (int)ButtonFunctions.FI_COPY, (int)ButtonFunctions.FI_RIGHTCLICK, (int)ButtonFunctions.FI_PASTE, (int)ButtonFunctions.FI_SECONDARY_FUNCTION, (int)ButtonFunctions.FI_DISABLED, (int)ButtonFunctions.FI_WHEEL_MIDDLECLICK, (int)ButtonFunctions.FI_CLOSE, (int)ButtonFunctions.FI_UNDO, (int)ButtonFunctions.FI_KEYSTROKERECORDING };
        /// <summary>
        /// Each Illustrator binding is its model's default with FI_SECONDARY_FUNCTION (49) in the
        /// slot where that default has FI_HORIZONTAL_SCROLL. That is slot 4 for model 5 and slot 5
        /// for model 6.
        /// </summary>
        public static int[] ZalreviaMouse6ButtonsIllustratorBinding = { (int)ButtonFunctions.FI_LEFTCLICK, (int)ButtonFunctions.FI_COPY, (int)ButtonFunctions.FI_RIGHTCLICK, (int)ButtonFunctions.FI_PASTE, (int)ButtonFunctions.FI_BACK, (int)ButtonFunctions.FI_SECONDARY_FUNCTION, (int)ButtonFunctions.FI_WHEEL_MIDDLECLICK, (int)ButtonFunctions.FI_CLOSE, (int)ButtonFunctions.FI_UNDO, (int)ButtonFunctions.FI_KEYSTROKERECORDING };
        /// <summary>
        /// Models 3 and 4 reuse the model 6 array. The entries are the same array instances as the
        /// fields above, so editing an element shows through every dictionary holding it.
        /// </summary>
        public static Dictionary<int, int[]> ZalreviaMouseButtonsIllustratorBindings = new Dictionary<int, int[]> { { 3, ZalreviaMouse6ButtonsIllustratorBinding }, { 4, ZalreviaMouse6ButtonsIllustratorBinding }, { 5, ZalreviaMouse5ButtonsIllustratorBinding }, { 6, ZalreviaMouse6ButtonsIllustratorBinding } };

        // ZALREVIA buttons system wide binding when target application is MSEdge
        public static int[] ZalreviaMouse5ButtonsEdgeBinding = { (int)ButtonFunctions.FI_LEFTCLICK, (int)ButtonFunctions.FI_COPY, (int)ButtonFunctions.FI_RIGHTCLICK, (int)ButtonFunctions.FI_PAGEUP, (int)ButtonFunctions.FI_PAGEDOWN, (int)ButtonFunctions.FI_DISABLED, (int)ButtonFunctions.FI_WHEEL_MIDDLECLICK, (int)ButtonFunctions.FI_CLOSE, (int)ButtonFunctions.FI_UNDO, (int)ButtonFunctions.FI_KEYSTROKERECORDING };
        /// <summary>
        /// Model 5's Edge binding puts FI_PAGEUP and FI_PAGEDOWN in slots 3 and 4, over paste and
        /// horizontal scroll. Model 6's puts them in slots 4 and 5, over back and horizontal
        /// scroll.
        /// </summary>
        public static int[] ZalreviaMouse6ButtonsEdgeBinding = { (int)ButtonFunctions.FI_LEFTCLICK, (int)ButtonFunctions.FI_COPY, (int)ButtonFunctions.FI_RIGHTCLICK, (int)ButtonFunctions.FI_PASTE, (int)ButtonFunctions.FI_PAGEUP, (int)ButtonFunctions.FI_PAGEDOWN, (int)ButtonFunctions.FI_WHEEL_MIDDLECLICK, (int)ButtonFunctions.FI_CLOSE, (int)ButtonFunctions.FI_UNDO, (int)ButtonFunctions.FI_KEYSTROKERECORDING };
        /// <summary>
        /// As with Illustrator, models 3 and 4 take the model 6 array.
        /// </summary>
        public static Dictionary<int, int[]> ZalreviaMouseButtonsEdgeBindings = new Dictionary<int, int[]> { { 3, ZalreviaMouse6ButtonsEdgeBinding }, { 4, ZalreviaMouse6ButtonsEdgeBinding }, { 5, ZalreviaMouse5ButtonsEdgeBinding }, { 6, ZalreviaMouse6ButtonsEdgeBinding } };

        // Maps the default binding according to the ZalreviaType
        public static Dictionary<int, int[]> ZalreviaMouseButtonsDefaultBindings = new Dictionary<int, int[]> { { 3, ZalreviaMouse3ButtonsDefaultBinding }, { 4, ZalreviaMouse4ButtonsDefaultBinding }, { 5, ZalreviaMouse5ButtonsDefaultBinding }, { 6, ZalreviaMouse6ButtonsDefaultBinding } };

        /// <summary>
        /// Each key is a string array holding a display name and a process file name. Arrays
        /// compare by reference, so an entry must be found by enumerating the pairs, not by looking
        /// up a newly built array. Only Illustrator's entry points at a dictionary other than
        /// ZalreviaMouseButtonsDefaultBindings.
        /// </summary>
        public static Dictionary<string[], Dictionary<int, int[]>> ZalreviaMouseAppsDefaultBindings = new Dictionary<string[], Dictionary<int, int[]>>
        {
            { new string[]{ "Microsoft Word", "winword.exe" }, ZalreviaMouseButtonsDefaultBindings },
            { new string[]{ "Microsoft Excel", "excel.exe" }, ZalreviaMouseButtonsDefaultBindings },
            { new string[]{ "Microsoft Powerpoint", "powerpnt.exe" }, ZalreviaMouseButtonsDefaultBindings },
            { new string[]{ "Microsoft Publisher", "mspub.exe" }, ZalreviaMouseButtonsDefaultBindings },
            { new string[]{ "Microsoft Outlook", "outlook.exe" }, ZalreviaMouseButtonsDefaultBindings },
            { new string[]{ "Microsoft OneNote", "onenote.exe" }, ZalreviaMouseButtonsDefaultBindings },
            { new string[]{ "Chrome", "chrome.exe" }, ZalreviaMouseButtonsDefaultBindings },
            { new string[]{ "Microsoft Edge", "msedge.exe" }, ZalreviaMouseButtonsDefaultBindings },
            { new string[]{ "Quickbooks", "qbw32.exe" }, ZalreviaMouseButtonsDefaultBindings },
            { new string[]{ "Adobe Illustrator", "illustrator.exe" }, ZalreviaMouseButtonsIllustratorBindings },
            { new string[]{ "Adobe Photoshop", "photoshop.exe" }, ZalreviaMouseButtonsDefaultBindings },
            { new string[]{ "Adobe Acrobat", "acrobat.exe" }, ZalreviaMouseButtonsDefaultBindings },
            { new string[]{ "Adobe Acrobat Reader", "acrord32.exe" }, ZalreviaMouseButtonsDefaultBindings }
        };

        /// <summary>
        /// Members take implicit values counting up from FI_DISABLED = 0, and these numbers are
        /// what a button's function stores. Inserting a member mid-list shifts every later value
        /// and changes what saved settings mean, so new members belong after FI_EYE_COMFORT.
        /// </summary>
        public enum ButtonFunctions
        {
            /// <summary>
            /// FI_LEFTCLICK is 1, FI_RIGHTCLICK 2 and FI_WHEEL_MIDDLECLICK 3.
            /// </summary>
            FI_DISABLED = 0, FI_LEFTCLICK, FI_RIGHTCLICK, FI_WHEEL_MIDDLECLICK,
            FI_ALT, FI_AUTOPAN, FI_BACK, FI_BACKSPACE, FI_CLOSE,
            FI_COPY, FI_CTRL, FI_CUT, FI_DELETE, FI_DOUBLECLICK, FI_DRAGSCROLL, FI_ENTER,
            FI_ESC, FI_EXPLORER, FI_F1, FI_F2, FI_F3, FI_F4, FI_F5, FI_F6, FI_F7, FI_F8, FI_F9, FI_F10,
            /// <summary>
            /// Counting from 0, FI_KEYSTROKERECORDING lands on 31 and FI_LAUNCHAPPLICATION on 32.
            /// </summary>
            FI_F11, FI_F12, FI_FORWARD, FI_KEYSTROKERECORDING, FI_LAUNCHAPPLICATION, FI_MAXIMIZE, FI_MINIMIZE,
            /// <summary>
            /// FI_PAGEDOWN is 35, FI_PAGEUP 36 and FI_PASTE 37.
            /// </summary>
            FI_PAGEDOWN, FI_PAGEUP, FI_PASTE, FI_POINTERSPEEDTOGGLE, FI_PRINTSCREEN,
            FI_RUN, FI_SHIFT, FI_SHOW_HIDE_DESKTOP, FI_SPACEBAR, FI_START, FI_SWITCHAPPLICATION, FI_TAB, FI_UNDO, FI_ZOOM,
            /// <summary>
            /// FI_SECONDARY_FUNCTION is 49, FI_HORIZONTAL_SCROLL 50 and FI_EYE_COMFORT 51, the
            /// highest value.
            /// </summary>
            FI_SECONDARY_FUNCTION, FI_HORIZONTAL_SCROLL, FI_EYE_COMFORT
        };

        public enum EyeSaverColorTemperature
        {
            /// <summary>
            /// ES_Default is 0, so an uninitialized value of this type reads as the default choice.
            /// </summary>
            ES_Default = 0, ES_5000K = 1, ES_5500K = 2, ES_6000K = 3
        };
        public enum EyeSaverWheelModifier
        {
            /// <summary>
            /// ES_Invalid takes 0, so an unset value of this type reads as invalid rather than as a
            /// modifier.
            /// </summary>
            ES_Invalid = 0, ES_Shift = 1, ES_ShiftAlt = 2, ES_ShiftWin = 3
        };

        /// <summary>
        /// These numbers are not the model numbers: ZALREVIA3 is 1 here but 3 in ModelCodes. Convert
        /// through ModelCodes.
        /// </summary>
        public enum MouseType // Corresponds to 'productVersion'
        {
            /// <summary>
            /// For example, (int)MouseType.ZALREVIA5 is 3, the key of the model 3 bindings, whereas
            /// ModelCodes gives 5.
            /// </summary>
            Other = 0, ZALREVIA3 = 1, ZALREVIA4 = 2, ZALREVIA5 = 3, ZALREVIA6 = 4
        };
    }
}
