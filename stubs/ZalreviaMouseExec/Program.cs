// Plain stand-in for ZalreviaMouseExec.exe, the exec tool that JalleTo launches: it says that it
// started, with which arguments, and exits.
using System;

namespace ZalreviaMouseExec
{
    static class Program
    {
        static void Main(string[] args)
        {
            Console.WriteLine("ZalreviaMouseExec started: " + string.Join(" ", args));
        }
    }
}
