namespace TelreTro
{
    partial class ProjectInstaller
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
#pragma warning disable 0414
        private System.ComponentModel.IContainer components = null;
		private System.ServiceProcess.ServiceProcessInstaller UpdateDriverserviceProcessInstaller;
        private System.ServiceProcess.ServiceInstaller updateServiceserviceInstaller;
#pragma warning restore 0414

        #region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.UpdateDriverserviceProcessInstaller = new System.ServiceProcess.ServiceProcessInstaller();
            this.updateServiceserviceInstaller = new System.ServiceProcess.ServiceInstaller();
            // 
            // UpdateDriverserviceProcessInstaller
            // 
            this.UpdateDriverserviceProcessInstaller.Account = System.ServiceProcess.ServiceAccount.LocalSystem;
            this.UpdateDriverserviceProcessInstaller.Password = null;
            this.UpdateDriverserviceProcessInstaller.Username = null;
            // 
            // updateServiceserviceInstaller
            // 
            this.updateServiceserviceInstaller.ServiceName = "ZalreviaDriverUpdater";
            this.updateServiceserviceInstaller.ServicesDependedOn = new string[] {
        "Winmgmt"};
            this.updateServiceserviceInstaller.StartType = System.ServiceProcess.ServiceStartMode.Automatic;
            // 
            // ProjectInstaller
            // 
            this.Installers.AddRange(new System.Configuration.Install.Installer[] {
            this.UpdateDriverserviceProcessInstaller,
            this.updateServiceserviceInstaller});

		}

		#endregion
	}
}
