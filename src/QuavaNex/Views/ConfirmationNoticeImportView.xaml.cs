/*
 * Code-behind that loads its XAML and does nothing else.
 */
using System.Windows.Controls;

namespace QuavaNex.Views
{
    public partial class ConfirmationNoticeImportView : UserControl
    {
        public ConfirmationNoticeImportView()
        {
            InitializeComponent();
        }
    }
}
