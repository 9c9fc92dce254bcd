/*
 * Code-behind that forwards its three button clicks to MouseButtonsViewModel and routes combo
 * selections through FunctionCombo.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using QuavaNex.ViewModels;

namespace QuavaNex.Views
{
    public partial class MouseButtonsView : UserControl
    {
        public MouseButtonsView()
        {
            InitializeComponent();
            // Registered on the whole control, so a SelectionChanged from any nested combo reaches
            // FunctionCombo, which passes on only the choices the user made.
            AddHandler(Selector.SelectionChangedEvent, new SelectionChangedEventHandler(FunctionCombo.SelectionChanged));
        }

        private MouseButtonsViewModel ViewModel => (MouseButtonsViewModel)DataContext;

        private void OpenBrowser(object sender, RoutedEventArgs e) => ViewModel.OpenBrowser();

        private void ShowCustomizeFunctionPopup(object sender, RoutedEventArgs e) => ViewModel.ShowCustomizeFunctionPopup();

        private void RestoreDefaultSettings(object sender, RoutedEventArgs e) => ViewModel.RestoreDefaultSettings();
    }
}
