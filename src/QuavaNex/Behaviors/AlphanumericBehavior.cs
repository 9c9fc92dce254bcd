/*
 * Strips every character except the ASCII digits 0 to 9 from a TextBox each time its text changes,
 * then puts the caret back. Attaching subscribes to TextChanged and detaching unsubscribes.
 */
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace QuavaNex.Behaviors
{
    public class AlphanumericBehavior : Behavior<TextBox>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.TextChanged += OnTextChanged;
        }

        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            Regex regex = new Regex("^[0-9]*$");
            TextBox textBox = AssociatedObject;

            // Empty text has nothing to filter, so clearing the box is left alone.
            if (string.IsNullOrEmpty(textBox.Text))
                return;

            string value = textBox.Text;
            // The caret is read before Text is replaced; typing a into 12|3 gives 12a3 with caret
            // 3, and after filtering to 123 the caret goes to 3 - 1 = 2.
            int caret = textBox.SelectionStart;
            StringBuilder result = new StringBuilder(value.Length);

            foreach (char character in value)
            {
                // Each character is matched on its own, so only 0 to 9 pass and letters, signs and
                // spaces are dropped.
                if (regex.IsMatch(character.ToString()))
                {
                    result.Append(character);
                }
            }

            textBox.Text = result.ToString();
            // Replacing Text moves the caret, so put it back where it was, less the characters
            // removed, which the edit put before it.
            textBox.SelectionStart = System.Math.Max(0, caret - (value.Length - result.Length));
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.TextChanged -= OnTextChanged;
        }
    }
}
