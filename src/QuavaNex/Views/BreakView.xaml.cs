/*
 * Code-behind for a view whose four buttons play or browse for the break and resume reminders by
 * calling the matching BreakViewModel methods.
 */
using System.Windows;
using System.Windows.Controls;
using QuavaNex.ViewModels;

namespace QuavaNex.Views
{
    public partial class BreakView : UserControl
    {
        public BreakView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// DataContext is cast on each click, so it must be a BreakViewModel by the time a button
        /// fires.
        /// </summary>
        private BreakViewModel ViewModel => (BreakViewModel)DataContext;

        private void BreakReminderPlay(object sender, RoutedEventArgs e) => ViewModel.BreakReminderPlay();

        private void BrowseBreakReminder(object sender, RoutedEventArgs e) => ViewModel.BrowseBreakReminder();

        private void ResumeReminderPlay(object sender, RoutedEventArgs e) => ViewModel.ResumeReminderPlay();

        private void BrowseResumeReminder(object sender, RoutedEventArgs e) => ViewModel.BrowseResumeReminder();
    }
}
