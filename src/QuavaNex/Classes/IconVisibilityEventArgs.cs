/*
 * Event data holding one flag: whether the icon is visible.
 */
using System;

namespace QuavaNex.Classes
{
    public class IconVisibilityEventArgs : EventArgs
    {
        public bool IsIconVisible { get; set; }
    }
}
