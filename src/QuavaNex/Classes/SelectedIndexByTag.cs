/*
 * Settable data holder pairing a tag and name with a second integer.
 */
namespace QuavaNex.Classes
{
    public class SelectedIndexByTag
    {
        public int Tag { get; set; }

        public int SelectedFuctionName { get; set; }

        public string Name { get; set; }

        public SelectedIndexByTag() { }
    }
}
