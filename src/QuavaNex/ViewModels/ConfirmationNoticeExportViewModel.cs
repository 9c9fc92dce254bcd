/*
 * Supplies the window options for the export settings notice popup through the Settings property;
 * the save and load overrides that Popup requires do nothing here.
 */
using Caliburn.Micro;
using QuavaNex.Classes;
using QuavaNex.Utilities;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Imaging;

namespace QuavaNex.ViewModels
{
    class ConfirmationNoticeExportViewModel : Popup, IViewAware
    {
        public override Dictionary<string, object> Settings
        {
            get
            {
                // The keys are Window property names. Each read builds a new dictionary and a new
                // icon image, so callers never share one instance.
                var Settings = new Dictionary<string, object>
                {
                    { "Title", "Export Settings" },
                    { "ResizeMode", ResizeMode.NoResize },
                    { "WindowStyle", WindowStyle.SingleBorderWindow },
                    { "WindowStartupLocation", WindowStartupLocation.CenterOwner },
                    { "Icon", new BitmapImage(new Uri("pack://application:,,,/QuavaNex;component/icon 256 x 256.ico")) }
                };

                return Settings;
            }
        }

        public override void SaveChanges() { }

        public override void LoadData(bool freshinstallFlag) { }
    }
}
