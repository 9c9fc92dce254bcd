// Small replacement for Caliburn.Micro's ActionExecutionContext: what a view hands to a view model's
// action, here the event arguments of the event that invoked it.
using System;

namespace Caliburn.Micro
{
    public class ActionExecutionContext
    {
        public EventArgs EventArgs { get; set; }
    }
}
