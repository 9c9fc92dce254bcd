namespace QuavaNex.Classes
{
    /// <summary>
    /// Positions of the tabs in TabsViewModel's tab list.
    /// </summary>
    public enum TabItemsBaseViewModel
    {
        MouseTab = 0,
        UpdateTab = 7
    }
}
