/*
 * Holds one button slot's binding: a function number plus keystroke and launch text, all starting
 * empty.
 */
using System;
using Microsoft.Win32;

namespace BrisaTia
{
    public class ButtonFunction
    {
        public ButtonFunction()
        {
            LaunchApplication = String.Empty;
            KeyStrokeRecordString = String.Empty;
            KeyStrokeRecordReg = String.Empty;
        }
        /// <summary>
        /// Defaults to 0, which is FI_DISABLED.
        /// </summary>
        public int Function { get; set; }
        public string KeyStrokeRecordString { get; set; }
        public string KeyStrokeRecordReg { get; set; }
        public string LaunchApplication { get; set; }
    }
}
