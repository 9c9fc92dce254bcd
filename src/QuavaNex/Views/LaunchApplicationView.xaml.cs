/*
 * Code-behind whose Add and Submit buttons call LaunchApplicationViewModel. Submit then sets
 * DialogResult to true, which closes the window when it was shown as a dialog.
 */
using System.Windows;
using System.Windows.Controls;
using QuavaNex.ViewModels;

namespace QuavaNex.Views
{
    public partial class LaunchApplicationView : UserControl
    {
        public LaunchApplicationView()
        {
            InitializeComponent();
        }

        private LaunchApplicationViewModel ViewModel => (LaunchApplicationViewModel)DataContext;

        private void Add(object sender, RoutedEventArgs e) => ViewModel.Add();

        private void Submit(object sender, RoutedEventArgs e)
        {
            ViewModel.Submit();
            Window.GetWindow(this).DialogResult = true;
        }
    }
}
