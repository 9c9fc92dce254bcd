/*
 * Supplies window settings for a "Lines Per Notch" popup: title, fixed size, border style,
 * centering on its owner and icon, with a new dictionary built on each read. Loading and saving
 * are left empty.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Imaging;
using QuavaNex.Classes;

namespace QuavaNex.ViewModels
{
    class PerNotchPopupViewModel : Popup
    {
        public override Dictionary<string, object> Settings
        {
            get
            {
                return new Dictionary<string, object>()
                {
                    {
                        "Title", "Lines Per Notch"
                    },
                    {
                        "ResizeMode", ResizeMode.NoResize
                    },
                    {
                        "WindowStyle", WindowStyle.SingleBorderWindow
                    },
                    {
                        "WindowStartupLocation", WindowStartupLocation.CenterOwner
                    },
                    {
                        "Icon", new BitmapImage(new Uri("pack://application:,,,/QuavaNex;component/icon 256 x 256.ico"))
                    }
                };

            }
        }
        /// <summary>
        /// Both overrides do nothing, since the popup keeps no state of its own to load or save.
        /// </summary>
        public override void SaveChanges()
        {

        }

        public override void LoadData(bool freshinstallFlag)
        {

        }

    }
}
