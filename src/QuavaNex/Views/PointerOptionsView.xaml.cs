/*
 * Code-behind whose one click handler calls Settings on the PointerOptionsViewModel in
 * DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using QuavaNex.ViewModels;

namespace QuavaNex.Views
{
    public partial class PointerOptionsView : UserControl
    {
        public PointerOptionsView()
        {
            InitializeComponent();
        }

        private void Settings(object sender, RoutedEventArgs e) => ((PointerOptionsViewModel)DataContext).Settings();
    }
}
