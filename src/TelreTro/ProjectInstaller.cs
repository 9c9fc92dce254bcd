/*
 * Registers a Windows service when an installer tool finds this class through RunInstaller(true).
 * The constructor builds the designer components, then hooks a handler that starts the service
 * after installation; Install and Commit only pass through to the base Installer.
 */
using System.Collections.Generic;
using System.Configuration.Install;
using System.ServiceProcess;
using System.ComponentModel;

namespace TelreTro
{
    [RunInstaller(true)]
    public partial class ProjectInstaller : Installer
    {
        public ProjectInstaller()
        {
            // Must run first, because it creates updateServiceserviceInstaller, which the handler
            // below reads.
            InitializeComponent();
            // Starts the service as soon as installation finishes, because the Automatic start
            // type alone would wait for the next boot.
            this.updateServiceserviceInstaller.AfterInstall += new InstallEventHandler((sender, args) =>
                {
                    // Start only requests the start and does not wait for the Running state, so
                    // the controller is disposed right away.
                    using (var sc = new ServiceController(this.updateServiceserviceInstaller.ServiceName))
                        sc.Start();
                });

        }

        public override void Install(System.Collections.IDictionary stateSaver)
        {
            base.Install(stateSaver);
        }

        public override void Commit(System.Collections.IDictionary savedState)
        {
            base.Commit(savedState);
        }

#pragma warning disable 0414
        protected override void Dispose(bool disposing)
        {
            // Only disposes managed components on an explicit Dispose call, and only if the
            // designer created a container.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
#pragma warning restore 0414
    }
}
