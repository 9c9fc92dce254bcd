using Caliburn.Micro;

namespace QuavaNex.ViewModels.Base
{
    /// <summary>
    /// Callback that receives the view model whose settings changed.
    /// </summary>
    public delegate void delegateSettingsChanged(BaseViewModel baseControl);

    /// <summary>
    /// The Caliburn screen behind every tab and popup: it loads its settings from the registry,
    /// saves them back, and reports each change so that Apply can be enabled.
    /// </summary>
    public abstract class BaseViewModel : Screen
    {
        /// <summary>
        /// Set while settings are being loaded, so that loaded values open no dialogs.
        /// </summary>
        public bool IsLoading { get; set; }

        public event delegateSettingsChanged SettingsChangedEvent;

        public abstract void SaveChanges();

        public abstract void LoadData(bool freshinstallFlag);

        protected void FireSettingsChangedEvent()
        {
            SettingsChangedEvent?.Invoke(this);
        }

        /// <summary>
        /// Sets the property called name on target, e.g. a combo's selected index by its property name.
        /// </summary>
        protected static void SetPropertyValue(object target, string name, object value)
        {
            target.GetType().GetProperty(name).SetValue(target, value);
        }
    }
}
