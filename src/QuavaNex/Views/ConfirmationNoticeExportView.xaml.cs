/*
 * Code-behind that only loads this view's XAML markup.
 */
using System.Windows.Controls;

namespace QuavaNex.Views
{
    public partial class ConfirmationNoticeExportView : UserControl
    {
        public ConfirmationNoticeExportView()
        {
            InitializeComponent();
        }
    }
}
