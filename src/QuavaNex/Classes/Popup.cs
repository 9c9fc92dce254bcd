/*
 * Popup is the base view model for dialogs: it keeps the view handed to AttachView and returns it
 * from GetView, and it exposes the user's outcome as a PopupResult. Result reads as Cancel until
 * Close(result) replaces it, and both Close overloads call TryCloseAsync without awaiting it.
 * PopupResult pairs the pressed button with an optional payload.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Caliburn.Micro;
using QuavaNex.Enums;
using QuavaNex.ViewModels.Base;
using QuavaNex.ViewModels.Interfaces;

namespace QuavaNex.Classes
{
    public abstract class Popup : BaseViewModel, IPopup
    {
        public abstract Dictionary<string, object> Settings { get; }

        // GetView() Added to Link the View - ViewModel.

        private object _popup;
        /// <summary>
        /// Returns the last non-null view passed to AttachView, or null if none has been attached
        /// yet.
        /// </summary>
        public override object GetView(object context = null)
        {
            return _popup;
        }

        public void AttachView(object view, object context = null)
        {
            // The view is the dialog's window or control. A null view is ignored and the earlier
            // one kept, but ViewAttached still fires.
            if (view != null)
            {
                _popup = view;
            }

            ViewAttached(this, new ViewAttachedEventArgs {Context = context, View = _popup});
        }

        /// <summary>
        /// Starts as Cancel, so a popup closed without choosing reports a cancel.
        /// </summary>
        public PopupResult Result { get; private set; } = new PopupResult(PopupButtons.Cancel);
        /// <summary>
        /// The empty delegate means ViewAttached can be raised with no null check.
        /// </summary>
        public event EventHandler<ViewAttachedEventArgs> ViewAttached = delegate { };

        protected void Close() => TryCloseAsync();

        /// <summary>
        /// Result is set before the close is requested.
        /// </summary>
        protected void Close(PopupResult result)
        {
            Result = result;
            TryCloseAsync();
        }
    }

    public class PopupResult
    {
        public PopupButtons UserAction { get; }

        public object Result { get; }

        /// <summary>
        /// Leaves Result null, for buttons that carry no payload.
        /// </summary>
        public PopupResult(PopupButtons userAction)
        {
            UserAction = userAction;
        }

        public PopupResult(PopupButtons userAction, object result)
        {
            Result = result;
            UserAction = userAction;
        }
    }
}
