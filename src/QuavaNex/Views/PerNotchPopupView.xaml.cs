/*
 * Code-behind that loads the popup's XAML and nothing else.
 */
using System.Windows.Controls;

namespace QuavaNex.Views
{
    public partial class PerNotchPopupView : UserControl
    {
        public PerNotchPopupView()
        {
            InitializeComponent();
        }
    }
}
