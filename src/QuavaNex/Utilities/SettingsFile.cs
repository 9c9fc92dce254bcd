/*
 * Copies the HKCU settings key tree to and from an XML file by recursion. ToXml walks a key's
 * values and then its subkeys into nested elements, and FromXml replays them in the same order,
 * creating keys as it goes.
 */
using System;
using System.Globalization;
using System.Xml.Linq;
using Microsoft.Win32;
using QuavaNex.Classes;

namespace QuavaNex.Utilities
{
    /// <summary>
    /// Export and import of the settings key (HKCU Constants.Subkey, with its subkeys) as an XML file:
    /// &lt;key&gt;&lt;value name="MButton1" kind="String"&gt;1&lt;/value&gt;&lt;key name="5"&gt;...&lt;/key&gt;&lt;/key&gt;.
    /// The key holds string and DWORD values.
    /// </summary>
    public static class SettingsFile
    {
        public static void Export(string fileName)
        {
            // CreateSubKey rather than OpenSubKey, so a missing key exports as an empty root
            // element instead of failing.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(Constants.Subkey))
            {
                ToXml(key, null).Save(fileName);
            }
        }

        /// <summary>
        /// Writes the file's values over the settings; values the file does not hold stay.
        /// </summary>
        public static void Import(string fileName)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(Constants.Subkey))
            {
                FromXml(XElement.Load(fileName), key);
            }
        }

        private static XElement ToXml(RegistryKey key, string name)
        {
            // Only the root has no name; XElement ignores the null content.
            XElement element = new XElement("key", name == null ? null : new XAttribute("name", name));
            foreach (string valueName in key.GetValueNames())
            {
                // The kind is the enum's name, e.g. DWord. A DWORD comes back as Int32, so
                // 4294967295 is written as -1 and reads back to the same bits.
                element.Add(new XElement("value",
                    new XAttribute("name", valueName),
                    new XAttribute("kind", key.GetValueKind(valueName)),
                    Convert.ToString(key.GetValue(valueName), CultureInfo.InvariantCulture)));
            }

            foreach (string subKeyName in key.GetSubKeyNames())
            {
                // Opened read-only and closed before the next sibling is read.
                using (RegistryKey subKey = key.OpenSubKey(subKeyName))
                {
                    element.Add(ToXml(subKey, subKeyName));
                }
            }
            return element;
        }

        private static void FromXml(XElement element, RegistryKey key)
        {
            foreach (XElement value in element.Elements("value"))
            {
                RegistryValueKind kind = (RegistryValueKind)Enum.Parse(typeof(RegistryValueKind), (string)value.Attribute("kind"));
                // Any kind other than DWord takes the element text as its data.
                object data = kind == RegistryValueKind.DWord ? (object)int.Parse(value.Value, CultureInfo.InvariantCulture) : value.Value;
                key.SetValue((string)value.Attribute("name"), data, kind);
            }

            foreach (XElement subKeyElement in element.Elements("key"))
            {
                // Opens the subkey when present and creates it otherwise; nothing is ever deleted.
                using (RegistryKey subKey = key.CreateSubKey((string)subKeyElement.Attribute("name")))
                {
                    FromXml(subKeyElement, subKey);
                }
            }
        }
    }
}
