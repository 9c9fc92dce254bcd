using System;
using System.Diagnostics;
using Rentador.Logger;
using QuavaNex.ViewModels.Base;
using QuavaNex.ViewModels.Interfaces;

namespace QuavaNex.ViewModels
{
    /// <summary>
    /// This tab holds no settings of its own. It only opens the system mouse dialog, so SaveChanges
    /// and LoadData have nothing to do.
    /// </summary>
    public sealed class PointerOptionsViewModel : BaseViewModel, ITabItem
    {
        /// <summary>
        /// initialize
        /// </summary>
        public PointerOptionsViewModel()
        {
            DisplayName = "Pointer";
        }

        /// <summary>
        /// open system main cpl
        /// </summary>
        public void Settings()
        {
            try
            {
                // The applet receives ",2" as its argument string. The leading comma belongs to
                // that argument.
                var psi = new ProcessStartInfo("main.cpl", ",2");
                Process.Start(psi);
            }
            catch (Exception ex)
            {
                // A failure is only logged; the user sees nothing.
                Log.Error(ex,"Can not open system mouse options");
            }

        }

        /// <summary>
        /// save changes
        /// </summary>
        public override void SaveChanges()
        {
            //Empty
        }

        /// <summary>
        /// load data from registry
        /// </summary>
        /// <param name="freshinstallFlag"></param>
        public override void LoadData(bool freshinstallFlag)
        {
             //Empty
        }
    }
}
