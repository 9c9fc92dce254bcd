// Plain stand-in for dpinst.exe, the driver-package installer: no driver is installed here. It reads
// the packages (*.inf) it is given and answers in DPInst's exit-code layout 0xWWXXYYZZ: WW 0x80 when a
// package could not be installed, 0x40 when a reboot is needed; XX packages that failed; ZZ packages
// installed. A package without a [Version] section fails; one with a Reboot directive asks for a
// reboot. Only the low byte of an exit status reaches the parent process on Linux.
//   dpinst /a /f /lm /sw [/q] /path "<folder>"    installs the packages in folder
//   dpinst /q /u "<file.inf>" /d                  uninstalls one package
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace DPInst
{
    static class Program
    {
        static int Main(string[] args)
        {
            int path = Array.IndexOf(args, "/path");
            int uninstall = Array.IndexOf(args, "/u");
            string[] packages = new string[0];
            if (path >= 0 && path + 1 < args.Length && Directory.Exists(args[path + 1]))
                packages = Directory.GetFiles(args[path + 1], "*.inf");
            else if (uninstall >= 0 && uninstall + 1 < args.Length && File.Exists(args[uninstall + 1]))
                packages = new[] { args[uninstall + 1] };

            int failed = packages.Count(p => !Regex.IsMatch(File.ReadAllText(p), @"^\s*\[Version\]", RegexOptions.Multiline | RegexOptions.IgnoreCase));
            bool reboot = packages.Any(p => Regex.IsMatch(File.ReadAllText(p), @"^\s*Reboot\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase));
            int installed = packages.Length - failed;
            if (packages.Length == 0)
                failed = 1;

            uint exitCode = (failed > 0 ? 0x80000000 : 0) | (reboot ? 0x40000000u : 0) | (uint)failed << 16 | (uint)installed;
            Console.WriteLine("dpinst: {0} installed, {1} failed{2}", installed, failed, reboot ? ", reboot needed" : "");
            return (int)exitCode;
        }
    }
}
