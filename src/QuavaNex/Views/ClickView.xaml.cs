/*
 * Code-behind that only loads the view's XAML.
 */
using System.Windows.Controls;

namespace QuavaNex.Views
{
    public partial class ClickView : UserControl
    {
        public ClickView()
        {
            InitializeComponent();
        }
    }
}
