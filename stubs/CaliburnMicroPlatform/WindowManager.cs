// Small replacement for Caliburn.Micro's WPF window manager (the package Caliburn.Micro is not served):
// it finds the view for a view model by name (Foo.ViewModels.BarViewModel -> Foo.Views.BarView, in
// the view model's assembly), shows it as a window or dialog with the settings applied to the window,
// attaches the view and activates the screen, and deactivates it when the window closes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace Caliburn.Micro
{
    public interface IWindowManager
    {
        void ShowWindow(object rootModel, object context = null, IDictionary<string, object> settings = null);

        bool? ShowDialog(object rootModel, object context = null, IDictionary<string, object> settings = null);
    }

    public class WindowManager : IWindowManager
    {
        public WindowManager()
        {
            PlatformProvider.Current = new WindowPlatformProvider();
        }

        public void ShowWindow(object rootModel, object context = null, IDictionary<string, object> settings = null)
        {
            CreateWindow(rootModel, context, settings).Show();
        }

        public bool? ShowDialog(object rootModel, object context = null, IDictionary<string, object> settings = null)
        {
            Window window = CreateWindow(rootModel, context, settings);
            // The owner is the main window only, whereas Caliburn.Micro prefers the active window
            // and falls back to the main window.
            Window owner = Application.Current.MainWindow;
            if (owner != null && owner != window && owner.IsVisible)
                window.Owner = owner;
            return window.ShowDialog();
        }

        private static Window CreateWindow(object rootModel, object context, IDictionary<string, object> settings)
        {
            string viewName = rootModel.GetType().FullName.Replace(".ViewModels.", ".Views.");
            viewName = viewName.Substring(0, viewName.Length - "Model".Length);
            // A missing view type throws TypeLoadException here, whereas Caliburn.Micro's
            // ViewLocator shows a placeholder text saying the view cannot be found.
            Type viewType = rootModel.GetType().Assembly.GetType(viewName, true);
            object view = Activator.CreateInstance(viewType);

            Window window = view as Window ?? new Window { Content = view, SizeToContent = SizeToContent.WidthAndHeight };
            window.DataContext = rootModel;
            IHaveDisplayName named = rootModel as IHaveDisplayName;
            if (view != window && named != null)
                window.Title = named.DisplayName;
            if (settings != null)
            {
                foreach (KeyValuePair<string, object> setting in settings)
                    window.GetType().GetProperty(setting.Key).SetValue(window, setting.Value);
            }

            IViewAware viewAware = rootModel as IViewAware;
            if (viewAware != null)
                viewAware.AttachView(window, context);
            IActivate activate = rootModel as IActivate;
            if (activate != null)
                activate.ActivateAsync();
            IDeactivate deactivate = rootModel as IDeactivate;
            if (deactivate != null)
                window.Closed += (sender, e) => deactivate.DeactivateAsync(true);
            return window;
        }
    }

    /// <summary>
    /// Lets Screen.TryCloseAsync close the window that shows the screen, on the application's
    /// dispatcher.
    /// </summary>
    internal class WindowPlatformProvider : DefaultPlatformProvider
    {
        public override Task OnUIThreadAsync(Func<Task> action)
        {
            Dispatcher dispatcher = Application.Current.Dispatcher;
            return dispatcher.CheckAccess() ? action() : dispatcher.InvokeAsync(action).Task.Unwrap();
        }

        public override Func<CancellationToken, Task> GetViewCloseAction(object viewModel, ICollection<object> views, bool? dialogResult)
        {
            return cancellationToken =>
            {
                foreach (Window window in Application.Current.Windows.OfType<Window>().Where(w => w.DataContext == viewModel).ToList())
                {
                    if (dialogResult != null && window.Owner != null)
                        window.DialogResult = dialogResult;
                    window.Close();
                }
                return Task.CompletedTask;
            };
        }
    }
}
