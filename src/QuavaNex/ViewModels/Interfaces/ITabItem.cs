namespace QuavaNex.ViewModels.Interfaces
{
    /// <summary>
    /// Marks a view model shown as a tab of the settings window.
    /// </summary>
    public interface ITabItem
    {
    }
}
