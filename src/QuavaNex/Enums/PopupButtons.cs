/*
 * Buttons a popup can report as the user's choice.
 */
namespace QuavaNex.Enums
{
    public enum PopupButtons
    {
        Ok,
        Cancel,
        Yes,
        No
    }
}
