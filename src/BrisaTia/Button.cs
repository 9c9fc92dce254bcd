/*
 * Pairs a numeric button function with display text; both stay settable after construction.
 */
namespace BrisaTia
{
    public class Button
    {
        public int Function { get; set; }
        public string Text { get; set; }

        public Button(int function, string text)
        {
            this.Function = function;
            this.Text = text;
        }
    }
}
