/*
 * An alert being set up: each setter returns the alert so calls can be chained, Show displays it
 * and Dismiss closes it, and it can be disposed.
 */
using System;

namespace Pririrex.Dialogs
{
    public interface IAlert : IDisposable
    {
        IAlert SetTitle(string title);
        IAlert SetMessage(string message);

        IAlert SetPositiveButton(string label, Dialogs.AlertButtonAction action = null);
        IAlert SetNegativeButton(string label, Dialogs.AlertButtonAction action = null);
        IAlert SetNeutralButton(string label, Dialogs.AlertButtonAction action = null);

        IAlert SetCancelable(bool cancelable);

        void Show();
        void Dismiss();
    }
}
