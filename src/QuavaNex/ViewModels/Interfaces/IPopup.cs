/*
 * Lets callers read a popup's outcome without knowing its concrete view model type.
 */
using QuavaNex.Classes;

namespace QuavaNex.ViewModels.Interfaces
{
    public interface IPopup
    {
        PopupResult Result { get; }
    }
}
