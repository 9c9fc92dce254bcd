/*
 * Supplies the window options for the import settings notice popup; only the title differs from
 * the export notice, and its save and load overrides are empty.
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
    class ConfirmationNoticeImportViewModel : Popup, IViewAware
    {
        public override Dictionary<string, object> Settings
        {
            get
            {
                // Built fresh on each get: a fixed size, a single border and centring over the
                // owner, with the icon loaded from the application's pack resources.
                var Settings = new Dictionary<string, object>
                {
                    { "Title", "Import Settings" },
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
