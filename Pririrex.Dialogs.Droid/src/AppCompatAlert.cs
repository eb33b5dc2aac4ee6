/*
 * Builds a Material alert through a fluent interface and registers the alert itself as the click
 * and cancel listener, so button presses reach the stored actions. Title, message, buttons and
 * cancelability are set before Show. Show creates the dialog from the builder's state and then
 * applies the cancelable flag. Dismiss works only after Show, and Dispose releases the builder,
 * the dialog and the actions.
 */
using System;
using Android.Content;
using AndroidX.AppCompat.App;
using static Pririrex.Dialogs.Dialogs;
using AlertDialogBuilder = Google.Android.Material.Dialog.MaterialAlertDialogBuilder;

namespace Pririrex.Dialogs.Droid
{
    public class AppCompatAlert : Java.Lang.Object, IAlert, IDialogInterfaceOnClickListener, IDialogInterfaceOnCancelListener
    {
        private AlertDialogBuilder builder;
        private AlertDialog alertDialog;
        private AlertButtonAction positiveAction;
        private AlertButtonAction negativeAction;
        private AlertButtonAction neutralAction;

        /// <summary>
        /// Applied only in Show, so a change made after Show takes effect only on a later Show.
        /// </summary>
        private bool cancelable = true;

        public AppCompatAlert(Context activity)
        {
            builder = new AlertDialogBuilder(activity);
        }

        public IAlert SetTitle(string title)
        {
            builder.SetTitle(title);

            return this;
        }

        public IAlert SetMessage(string message)
        {
            builder.SetMessage(message);

            return this;
        }

        /// <summary>
        /// A later call for the same button replaces both its label and its action.
        /// </summary>
        public IAlert SetPositiveButton(string label, AlertButtonAction action = null)
        {
            positiveAction = action;
            builder.SetPositiveButton(label, this);

            return this;
        }

        public IAlert SetNegativeButton(string label, AlertButtonAction action = null)
        {
            negativeAction = action;
            builder.SetNegativeButton(label, this);

            return this;
        }

        public IAlert SetNeutralButton(string label, AlertButtonAction action = null)
        {
            neutralAction = action;

            // The cancel listener is registered only here, so cancelling by back press or an
            // outside tap reaches OnCancel only when a neutral button was set.
            builder.SetOnCancelListener(this);
            builder.SetNeutralButton(label, this);

            return this;
        }

        public IAlert SetCancelable(bool setCancelable)
        {
            cancelable = setCancelable;

            return this;
        }

        public void OnClick(IDialogInterface dialog, int buttonType)
        {
            // Each known button id invokes its matching action, and a null action does nothing.
            // Any other id throws ArgumentOutOfRangeException, listing the valid names.
            var buttonEvent = (DialogButtonType)buttonType;

            switch (buttonEvent)
            {
                case DialogButtonType.Neutral:
                    // ButtonType receives the Android enum's numeric value unchanged.
                    neutralAction?.Invoke((ButtonType)Android.Content.DialogButtonType.Neutral);
                    break;

                case DialogButtonType.Negative:
                    negativeAction?.Invoke((ButtonType)Android.Content.DialogButtonType.Negative);
                    break;

                case DialogButtonType.Positive:
                    positiveAction?.Invoke((ButtonType)Android.Content.DialogButtonType.Positive);
                    break;

                default:
                    throw new ArgumentOutOfRangeException(nameof(buttonType), buttonType, $"Use {string.Join(",", Enum.GetNames(typeof(DialogButtonType)))}");
            }
        }

        public void OnCancel(IDialogInterface dialog)
        {
            // Cancelling reports to the neutral action with the Negative button type.
            neutralAction?.Invoke((ButtonType)Android.Content.DialogButtonType.Negative);
        }

        public void Show()
        {
            alertDialog = builder.Show();

            alertDialog.SetCancelable(cancelable);
            alertDialog.SetCanceledOnTouchOutside(cancelable);
        }

        public void Dismiss()
        {
            if (alertDialog == null)
            {
                throw new NullReferenceException("The AlertDialog needs to be shown before it can be dismissed.");
            }

            alertDialog.Dismiss();
        }

        protected override void Dispose(bool disposing)
        {
            // Nulling each field after release makes a repeated Dispose skip the builder and the
            // dialog.
            positiveAction = null;
            neutralAction = null;
            negativeAction = null;

            builder?.Dispose();
            builder = null;

            alertDialog?.Dispose();
            alertDialog = null;

            base.Dispose(disposing);
        }
    }
}
