/*
 * Code-behind whose Download, Export and Import clicks call the matching UpdateViewModel methods,
 * casting the view model from DataContext on each click.
 */
using System.Windows;
using System.Windows.Controls;
using QuavaNex.ViewModels;

namespace QuavaNex.Views
{
    public partial class UpdateView : UserControl
    {
        public UpdateView()
        {
            InitializeComponent();
        }

        private UpdateViewModel ViewModel => (UpdateViewModel)DataContext;

        private void Download(object sender, RoutedEventArgs e) => ViewModel.Download();

        private void Export(object sender, RoutedEventArgs e) => ViewModel.Export();

        private void Import(object sender, RoutedEventArgs e) => ViewModel.Import();
    }
}
