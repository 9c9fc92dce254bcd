using System.Collections.Generic;
using BrisaTia;

namespace QuavaNex.Classes
{
    /// <summary>
    /// One program of the per-program list, with one ButtonFunction per button registry key.
    /// </summary>
    public class CustomButtonFunction
    {
        public string ApplicationName { get; set; }

        public string ApplicationPath { get; set; }

        public bool EnableStatus { get; set; } = true;

        public List<ButtonFunction> CustomButtonCollection { get; set; } = new List<ButtonFunction>();
    }
}
