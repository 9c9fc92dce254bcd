/*
 * Builds a Windows Forms tray icon over SystemTrayViewModel and ties the icon's visibility to the
 * model. The constructor wires the menu items and the double click to the model's actions and
 * subscribes to PropertyChanged, and Dispose releases the icon.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using QuavaNex.ViewModels;

namespace QuavaNex.Views
{
    /// <summary>
    /// SystemTrayViewModel's view: a tray icon, shown while IsIconVisibled, whose menu holds Show,
    /// Hide and Exit, each enabled by its guard when the menu opens. A double click shows the window.
    /// </summary>
    public sealed class SystemTrayView : IDisposable
    {
        private readonly NotifyIcon _notifyIcon;

        public SystemTrayView(SystemTrayViewModel viewModel)
        {
            var show = new ToolStripMenuItem("Show", null, (sender, e) => viewModel.ShowWindow());
            var hide = new ToolStripMenuItem("Hide", null, (sender, e) => viewModel.HideWindow());
            var menu = new ContextMenuStrip();
            menu.Items.AddRange(new ToolStripItem[] { show, hide, new ToolStripMenuItem("Exit", null, (sender, e) => viewModel.ExitApplication()) });
            // The enabled states are read each time the menu opens, so they follow the guards
            // without needing a change notification.
            menu.Opening += (sender, e) =>
            {
                show.Enabled = viewModel.CanShowWindow;
                hide.Enabled = viewModel.CanHideWindow;
            };

            // The icon comes from a resource compiled into the assembly, addressed by a pack URI.
            var icon = System.Windows.Application.GetResourceStream(new Uri("pack://application:,,,/QuavaNex;component/icon 256 x 256.ico")).Stream;
            _notifyIcon = new NotifyIcon
            {
                Icon = new Icon(icon),
                Text = "Rentador Mouse Manager " + viewModel.AppVersion,
                ContextMenuStrip = menu,
                Visible = viewModel.IsIconVisibled
            };
            // The double click checks the same guard as the Show item, so it does nothing while
            // the window cannot be shown.
            _notifyIcon.DoubleClick += (sender, e) =>
            {
                if (viewModel.CanShowWindow)
                    viewModel.ShowWindow();
            };
            // Only IsIconVisibled is mirrored; the tooltip text keeps the AppVersion that was read
            // at construction.
            viewModel.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(viewModel.IsIconVisibled))
                    _notifyIcon.Visible = viewModel.IsIconVisibled;
            };
        }

        public void Dispose()
        {
            // Disposing the NotifyIcon removes it from the notification area.
            _notifyIcon.Dispose();
        }
    }
}
