/*
 * Code-behind that only initializes the XAML-defined view.
 */
using System.Windows.Controls;

namespace QuavaNex.Views
{
    public partial class EyeSaverView : UserControl
    {
        public EyeSaverView()
        {
            InitializeComponent();
        }
    }
}
