using System.Windows.Controls;

namespace QuavaNex.Views
{
    /// <summary>
    /// The button-function combos of the Buttons tab and the per-program dialog: a choice goes to the
    /// view model's SelectedIndexChanged with the property named in the combo's Tag.
    /// </summary>
    internal static class FunctionCombo
    {
        internal static void SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Selections the view model makes itself come back here too; only the user's count.
            if (e.OriginalSource is ComboBox combo && combo.Tag is string name && (combo.IsDropDownOpen || combo.IsKeyboardFocusWithin))
                ((dynamic)combo.DataContext).SelectedIndexChanged(name, combo.SelectedIndex);
        }
    }
}
