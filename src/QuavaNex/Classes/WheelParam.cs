/*
 * Read-only bundle of mouse wheel settings: a scroll line count with its enable flag and an
 * acceleration value with its enable flag.
 */
namespace QuavaNex.Classes
{
    public class WheelParam
    {
        /// <summary>
        /// All four values are fixed here; note acceleratedScroll comes first in the argument list.
        /// </summary>
        public WheelParam(int acceleratedScroll, bool enableAcceleration, bool enableScrollLines, int scrollLines)
        {
            AcceleratedScroll = acceleratedScroll;
            EnableAcceleration = enableAcceleration;
            EnableScrollLines = enableScrollLines;
            ScrollLines = scrollLines;
        }

        public bool EnableAcceleration { get; }

        public bool EnableScrollLines { get; }

        public int AcceleratedScroll { get; }

        public int ScrollLines { get; }
    }
}
