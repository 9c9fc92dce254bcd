// Stand-in for WMI's Win32_PointingDevice class: reads the machine's input devices from a file in the
// format of Linux's /proc/bus/input/devices (that file, or the one POINTING_DEVICES_FILE names).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

namespace System.Management
{
    internal static class InputDevices
    {
        internal const string PointingDeviceClass = "Win32_PointingDevice";

        internal static string FilePath
        {
            get { return Environment.GetEnvironmentVariable("POINTING_DEVICES_FILE") ?? "/proc/bus/input/devices"; }
        }

        /// <summary>
        /// One instance per mouse entry (its handlers name a mouseN), keyed by DeviceID:
        /// USB\VID_vvvv&amp;PID_pppp\mouseN from the entry's vendor and product ids, Description from its name.
        /// </summary>
        internal static Dictionary<string, ManagementObject> PointingDevices()
        {
            Dictionary<string, ManagementObject> devices = new Dictionary<string, ManagementObject>();
            string text;
            try
            {
                text = File.ReadAllText(FilePath);
            }
            catch (IOException)
            {
                return devices;
            }

            foreach (string entry in Regex.Split(text, @"\n\s*\n"))
            {
                Match vendor = Regex.Match(entry, @"^I:.*\bVendor=([0-9a-fA-F]+)", RegexOptions.Multiline);
                Match product = Regex.Match(entry, @"^I:.*\bProduct=([0-9a-fA-F]+)", RegexOptions.Multiline);
                Match name = Regex.Match(entry, "^N: Name=\"(.*)\"", RegexOptions.Multiline);
                Match mouse = Regex.Match(entry, @"^H: Handlers=.*\b(mouse\d+)", RegexOptions.Multiline);
                if (!vendor.Success || !product.Success || !mouse.Success)
                    continue;

                string deviceId = string.Format(@"USB\VID_{0:X4}&PID_{1:X4}\{2}",
                    int.Parse(vendor.Groups[1].Value, NumberStyles.HexNumber),
                    int.Parse(product.Groups[1].Value, NumberStyles.HexNumber),
                    mouse.Groups[1].Value);
                ManagementObject device = new ManagementObject();
                device.Set("DeviceID", deviceId);
                device.Set("PNPDeviceID", deviceId);
                device.Set("Description", name.Success ? name.Groups[1].Value : string.Empty);
                devices[deviceId] = device;
            }
            return devices;
        }

        /// <summary>
        /// The class a query reads: "SELECT * FROM Win32_PointingDevice", or the ISA class of an event query.
        /// </summary>
        internal static bool NamesPointingDevices(string query)
        {
            return Regex.IsMatch(query, @"\b(FROM|ISA)\s+'?" + PointingDeviceClass + @"\b", RegexOptions.IgnoreCase);
        }
    }
}
