namespace QuavaNex.ViewModels.Base
{
    /// <summary>
    /// Callback that receives the view model whose settings changed.
    /// </summary>
    public delegate void delegateSettingsChanged(BaseViewModel baseControl);
}
