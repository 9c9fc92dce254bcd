using System;
using System.Threading;
using System.Windows.Forms;

namespace PelvoVia
{
    static class Program
    {
        /// <summary>
        /// The service waits for this helper with no time limit, so a helper still running after this
        /// long ends itself.
        /// </summary>
        private static readonly TimeSpan KillProcessTimeout = TimeSpan.FromMinutes(10);
        private static System.Threading.Timer killProcessTimer;

        /// <summary>
        /// The command line, e.g. -DriverUpdate "Rentador VerticalMouse 4", read by CustomInstallWindow.
        /// </summary>
        public static string[] Arguments { get; set; }

        [STAThread]
        static void Main(string[] args)
        {
            Arguments = args;
            Application.EnableVisualStyles();
            Application.Run(new CustomInstallWindow());
        }

        public static void StartKillProccTimer()
        {
            killProcessTimer = new System.Threading.Timer(state => Environment.Exit(1), null, KillProcessTimeout, Timeout.InfiniteTimeSpan);
        }
    }
}
