/*
 * Code-behind whose one handler forwards a check box click to CheckBox_Click on the
 * HScrollViewModel in DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using QuavaNex.ViewModels;

namespace QuavaNex.Views
{
    public partial class HScrollView : UserControl
    {
        public HScrollView()
        {
            InitializeComponent();
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e) => ((HScrollViewModel)DataContext).CheckBox_Click();
    }
}
