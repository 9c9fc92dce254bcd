// Plain stand-in for RebootApp.exe, which asks the user to restart Windows after a driver install: it
// says that a reboot was asked, and exits.
using System;

namespace RebootApp
{
    static class Program
    {
        static void Main()
        {
            Console.WriteLine("RebootApp: a reboot was asked");
        }
    }
}
