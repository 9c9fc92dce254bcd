/*
 * Code-behind that forwards button and check box clicks to CustomizeFunctionViewModel and, after
 * Sumbit, closes the dialog with a true result.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using QuavaNex.ViewModels;

namespace QuavaNex.Views
{
    public partial class CustomizeFunctionView : UserControl
    {
        public CustomizeFunctionView()
        {
            InitializeComponent();
            // One handler on the whole control catches SelectionChanged as it bubbles up from
            // every combo inside it. FunctionCombo forwards only the choices the user made.
            AddHandler(Selector.SelectionChangedEvent, new SelectionChangedEventHandler(FunctionCombo.SelectionChanged));
        }

        private CustomizeFunctionViewModel ViewModel => (CustomizeFunctionViewModel)DataContext;

        private void Add(object sender, RoutedEventArgs e) => ViewModel.Add();

        private void Delete(object sender, RoutedEventArgs e) => ViewModel.Delete();

        private void RestoreDefaultSettings(object sender, RoutedEventArgs e) => ViewModel.RestoreDefaultSettings();

        private void CheckBox_Click(object sender, RoutedEventArgs e) => ViewModel.CheckBox_Click();

        private void Sumbit(object sender, RoutedEventArgs e)
        {
            ViewModel.Sumbit();
            // Set after Sumbit, because assigning DialogResult closes the dialog.
            Window.GetWindow(this).DialogResult = true;
        }
    }
}
