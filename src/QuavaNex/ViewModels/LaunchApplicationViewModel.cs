/*
 * Backs a dialog for choosing a program path, which is either typed or picked with Add. Submit
 * raises one of two events chosen by IsCustomPrograms, passing this as sender so the path is
 * reached through ApplicationPath. LoadData and SaveChanges do nothing.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Imaging;
using QuavaNex.Classes;
using QuavaNex.Helper;

namespace QuavaNex.ViewModels
{
    public class LaunchApplicationViewModel:Popup
    {
        private string _applicationPath;
        private bool _isSumbit;
        public event EventHandler MouseButtonsLaunchApplicationSubmit;
        public event EventHandler CustomProgramsLaunchApplicationSubmit;

        public LaunchApplicationViewModel()
        {
          
        }

        public int SelectedIndex { get; set; }
        /// <summary>
        /// ApplicationPath's setter sets this to whether the new path is non-empty.
        /// </summary>
        public bool IsSumbit
        {
            get
            {
                return _isSumbit;
            }
            set
            {
                if (value != _isSumbit)
                {
                    _isSumbit = value;
                    NotifyOfPropertyChange(()=>IsSumbit);
                }
            }
        }
        public string ApplicationPath
        {
            get
            {
                return _applicationPath;
            }
            set
            {
                if (value != _applicationPath)
                {
                    _applicationPath = value;
                    // Setting the path also recomputes IsSumbit, so an empty path turns it off.
                    IsSumbit = !string.IsNullOrEmpty(_applicationPath);
                    NotifyOfPropertyChange(() => IsSumbit);
                    NotifyOfPropertyChange(() => ApplicationPath);
                }
            }
        }
        public bool IsCustomPrograms { get; set; }
        /// <summary>
        /// A new dictionary and icon image are built on each read.
        /// </summary>
        public override Dictionary<string, object> Settings
        {
            get
            {
                return new Dictionary<string, object>()
                {
                    {
                        "Title", "Launch Application"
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

        public override void SaveChanges()
        {
           
        }

        public override void LoadData(bool freshinstallFlag)
        {
            
        }

        /// <summary>
        /// Null becomes an empty string, so this method never sets ApplicationPath to null.
        /// </summary>
        public void SetTextValue(string stringValue)
        {
            ApplicationPath = string.IsNullOrEmpty(stringValue) ? string.Empty : stringValue;
        }

        /// <summary>
        /// An empty or null file name from the dialog leaves the current path as it was.
        /// </summary>
        public void Add()
        {
            var fileName = Helper.Helper.OpenExeFileDialog();
            if (!string.IsNullOrEmpty(fileName))
            {
                SetTextValue(fileName);
            }
        }
        /// <summary>
        /// Exactly one event fires: the custom programs one when IsCustomPrograms is true, and the
        /// mouse buttons one otherwise.
        /// </summary>
        public void Submit()
        {
            if (IsCustomPrograms)
            {
                CustomProgramsLaunchApplicationSubmit?.Invoke(this, EventArgs.Empty);
                return;
            }
            MouseButtonsLaunchApplicationSubmit?.Invoke(this, EventArgs.Empty);
        }
    }
}
