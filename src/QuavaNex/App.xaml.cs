using System.Windows;
using Caliburn.Micro;
using QuavaNex.ViewModels;
using QuavaNex.Views;

namespace QuavaNex
{
    /// <summary>
    /// Builds the view models in one container, shows the tray icon and opens the settings window.
    /// The program ends through the tray's Exit or the window's OK and Cancel.
    /// </summary>
    public partial class App : Application
    {
        private readonly SimpleContainer _container = new SimpleContainer();
        private SystemTrayView _trayIcon;

        private void OnStartup(object sender, StartupEventArgs e)
        {
            _container.Singleton<IWindowManager, WindowManager>();
            _container.Singleton<KeyStrokeRecordingViewModel>();
            _container.Singleton<LaunchApplicationViewModel>();
            _container.Singleton<MouseButtonsViewModel>();
            _container.Singleton<PointerOptionsViewModel>();
            _container.Singleton<WheelViewModel>();
            _container.Singleton<HScrollViewModel>();
            _container.Singleton<EyeSaverViewModel>();
            _container.Singleton<ClickViewModel>();
            _container.Singleton<BreakViewModel>();
            _container.Singleton<UpdateViewModel>();
            _container.Singleton<CustomizeFunctionViewModel>();
            _container.Singleton<TabsViewModel>();
            _container.Singleton<SystemTrayViewModel>();

            var systemTray = _container.GetInstance<SystemTrayViewModel>();
            _trayIcon = new SystemTrayView(systemTray);
            systemTray.ShowWindow();
        }

        private void OnExit(object sender, ExitEventArgs e)
        {
            _trayIcon?.Dispose();
        }
    }
}
