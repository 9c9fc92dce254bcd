/*
 * Code-behind whose one click handler opens the per-notch popup through
 * WheelViewModel.ShowPerNotchPopup.
 */
using System.Windows;
using System.Windows.Controls;
using QuavaNex.ViewModels;

namespace QuavaNex.Views
{
    public partial class WheelView : UserControl
    {
        public WheelView()
        {
            InitializeComponent();
        }

        private void ShowPerNotchPopup(object sender, RoutedEventArgs e) => ((WheelViewModel)DataContext).ShowPerNotchPopup();
    }
}
