/*
 * Code-behind for a window whose Ok, Cancel and Apply clicks call OnOkButton, OnCancelButton and
 * Apply on the TabsViewModel in DataContext.
 */
using System.Windows;
using QuavaNex.ViewModels;

namespace QuavaNex.Views
{
    public partial class TabsView : Window
    {
        public TabsView()
        {
            InitializeComponent();
        }

        private TabsViewModel ViewModel => (TabsViewModel)DataContext;

        private void Ok(object sender, RoutedEventArgs e) => ViewModel.OnOkButton();

        private void Cancel(object sender, RoutedEventArgs e) => ViewModel.OnCancelButton();

        private void Apply(object sender, RoutedEventArgs e) => ViewModel.Apply();
    }
}
