/*
 * Code-behind for a key-recording dialog. Key events go to KeyStrokeRecordingViewModel wrapped in
 * an ActionExecutionContext, Clear is forwarded, and Submit saves and closes with a true result.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Caliburn.Micro;
using QuavaNex.ViewModels;

namespace QuavaNex.Views
{
    public partial class KeyStrokeRecordingView : UserControl
    {
        public KeyStrokeRecordingView()
        {
            InitializeComponent();
        }

        private KeyStrokeRecordingViewModel ViewModel => (KeyStrokeRecordingViewModel)DataContext;

        private void KeyCombinationInput(object sender, KeyEventArgs e)
        {
            ViewModel.KeyCombinationInput(new ActionExecutionContext { EventArgs = e });
            // Marking the event handled keeps the recorded keys from also acting on the dialog's
            // own controls.
            e.Handled = true;
        }

        private void Clear(object sender, RoutedEventArgs e) => ViewModel.Clear();

        private void Submit(object sender, RoutedEventArgs e)
        {
            ViewModel.Submit();
            Window.GetWindow(this).DialogResult = true;
        }
    }
}
