/*
 * Puts two services behind one object: alerts made by an IAlertBuilder and progress overlays shown
 * by an IProgressHUD. Each alert method gets a new IAlert from CreateAlert, sets its title,
 * message, buttons and cancelability, and then shows it. The Async variants give each button a
 * callback that completes a TaskCompletionSource, so callers can await the button that was
 * pressed. The HUD methods pass their arguments on unchanged. Both services are fixed when the
 * object is constructed, either injected or resolved from the Splat locator, and the shared
 * Instance always uses the locator.
 */
using System;
using Splat;
using System.Threading.Tasks;

namespace Pririrex.Dialogs
{
    public class Dialogs
    {
        public static Dialogs Instance => _instance.Value;
        /// <summary>
        /// Built the first time Instance is read, so IAlertBuilder and IProgressHUD must already be
        /// registered with the locator by then; services registered later never reach this cached
        /// object.
        /// </summary>
        private static Lazy<Dialogs> _instance { get; } = new Lazy<Dialogs>(() => new Dialogs());

        private readonly IAlertBuilder alertBuilder;
        private readonly IProgressHUD progressHUD;

        /// <summary>
        /// Called when a button is pressed and given that button's ButtonType, which is how the
        /// Async methods learn their result.
        /// </summary>
        public delegate void AlertButtonAction(ButtonType buttonIndex);

        /// <summary>
        /// Any argument left null is resolved from Splat's current locator only once, here, and the
        /// services chosen are kept for the object's whole lifetime.
        /// </summary>
        public Dialogs(IAlertBuilder alertBuilder = null, IProgressHUD progressHUD = null)
        {
            this.alertBuilder = alertBuilder ?? Splat.Locator.Current.GetService<IAlertBuilder>();
            this.progressHUD = progressHUD ?? Splat.Locator.Current.GetService<IProgressHUD>();
        }

        /// <summary>
        /// Builds an alert without showing it, so the caller must call Show on the returned IAlert.
        /// A null title, message or button skips that setter; for example, CreateAlert(message:
        /// "Saved") gives an alert with a message and no buttons. Only a neutral button can be set
        /// here.
        /// </summary>
        public IAlert CreateAlert(
            string title = null,
            string message = null,
            string button = null,
            AlertButtonAction action = null,
            bool cancelable = true
            )
        {
            var builder = alertBuilder.Create();

            if (title != null)
            {
                builder.SetTitle(title);
            }

            if (message != null)
            {
                builder.SetMessage(message);
            }

            if (button != null)
            {
                builder.SetNeutralButton(button, action);
            }

            // Applied every time, unlike the text fields, which are set only when not null.
            builder.SetCancelable(cancelable);

            return builder;
        }

        public void ShowAlert(
            string title = null,
            string message = null,
            string button = null,
            AlertButtonAction action = null,
            bool cancelable = true
            )
        {
            var builder = CreateAlert(title, message, button, action, cancelable);
            builder.Show();
        }

        /// <summary>
        /// Returns the pressed button's type cast to int; because ButtonType values are negative, a
        /// press reported as Neutral yields -3.
        /// </summary>
        public Task<int> ShowAlertAsync(
            string title = null,
            string message = null,
            string button = "OK",
            bool cancelable = true
            )
        {
            var tcs = new TaskCompletionSource<int>();

            // Passes no button here because the button is added below with a callback tied to the
            // task.
            var builder = CreateAlert(title, message, null, null, true);

            if (button != null)
            {
                builder.SetNeutralButton(button, (buttonType) => tcs.SetResult((int)buttonType));
            }

            // Set after CreateAlert has already applied true, so the caller's value is the last
            // one applied.
            builder.SetCancelable(cancelable);
            builder.Show();

            // Completes only when a button callback calls SetResult.
            return tcs.Task;
        }

        /// <summary>
        /// Shows a positive button and a neutral button; setting either label to null leaves that
        /// button out, and each press runs its own optional action.
        /// </summary>
        public void ShowConfirm(
            string title = null,
            string message = null,
            string positiveButton = "OK",
            string neutralButton = "Cancel",
            AlertButtonAction positiveAction = null,
            AlertButtonAction neutralAction = null,
            bool cancelable = true
            )
        {
            var builder = CreateAlert(title, message, null, null, true);

            if (positiveButton != null)
            {
                builder.SetPositiveButton(positiveButton, positiveAction);
            }

            if (neutralButton != null)
            {
                builder.SetNeutralButton(neutralButton, neutralAction);
            }

            builder.SetCancelable(cancelable);
            builder.Show();
        }

        /// <summary>
        /// Both buttons complete the same task, so the awaited ButtonType tells the caller which
        /// button the alert reported, for example Positive (-1) rather than Neutral (-3).
        /// </summary>
        public Task<ButtonType> ShowConfirmAsync(
            string title = null,
            string message = null,
            string positiveButton = "OK",
            string neutralButton = "Cancel",
            bool cancelable = true
            )
        {
            var tcs = new TaskCompletionSource<ButtonType>();

            var builder = CreateAlert(title, message, null, null, true);

            if (positiveButton != null)
            {
                builder.SetPositiveButton(positiveButton, (buttonType) => tcs.SetResult(buttonType));
            }

            if (neutralButton != null)
            {
                builder.SetNeutralButton(neutralButton, (buttonType) => tcs.SetResult(buttonType));
            }

            builder.SetCancelable(cancelable);
            builder.Show();

            return tcs.Task;
        }

        /// <summary>
        /// Same layout as ShowConfirm, but with a negative button in place of the positive one,
        /// still labelled "OK" by default.
        /// </summary>
        public void ShowConfirmNegative(
            string title = null,
            string message = null,
            string negativeButton = "OK",
            string neutralButton = "Cancel",
            AlertButtonAction negativeAction = null,
            AlertButtonAction neutralAction = null,
            bool cancelable = true
            )
        {
            var builder = CreateAlert(title, message, null, null, true);

            if (negativeButton != null)
            {
                builder.SetNegativeButton(negativeButton, negativeAction);
            }

            if (neutralButton != null)
            {
                builder.SetNeutralButton(neutralButton, neutralAction);
            }

            builder.SetCancelable(cancelable);
            builder.Show();
        }

        /// <summary>
        /// Awaitable form of ShowConfirmNegative; both buttons complete the one task with the
        /// ButtonType they report.
        /// </summary>
        public Task<ButtonType> ShowConfirmNegativeAsync(
            string title = null,
            string message = null,
            string negativeButton = "OK",
            string neutralButton = "Cancel",
            bool cancelable = true
            )
        {
            var tcs = new TaskCompletionSource<ButtonType>();

            var builder = CreateAlert(title, message, null, null, true);

            if (negativeButton != null)
            {
                builder.SetNegativeButton(negativeButton, (buttonType) => tcs.SetResult(buttonType));
            }

            if (neutralButton != null)
            {
                builder.SetNeutralButton(neutralButton, (buttonType) => tcs.SetResult(buttonType));
            }

            builder.SetCancelable(cancelable);
            builder.Show();

            return tcs.Task;
        }

        // IProgressHUD
        public void ShowLoading(string message = null, MaskType? maskType = null)
        {
            // This and the HUD methods below pass every argument straight to the stored
            // IProgressHUD, leaving null values for it to handle.
            progressHUD.ShowLoading(message, maskType);
        }

        public void ShowProgress(float progress, string message = null, MaskType? maskType = null)
        {
            progressHUD.ShowProgress(progress, message, maskType);
        }

        public void ShowInfo(string message = null, MaskType? maskType = null, TimeSpan? timeout = null)
        {
            progressHUD.ShowInfo(message, maskType, timeout);
        }

        public void ShowError(string message = null, MaskType? maskType = null, TimeSpan? timeout = null)
        {
            progressHUD.ShowError(message, maskType, timeout);
        }

        public void ShowSuccess(string message = null, MaskType? maskType = null, TimeSpan? timeout = null)
        {
            progressHUD.ShowSuccess(message, maskType, timeout);
        }

        public void ShowToast(
            string message = null,
            MaskType? maskType = null,
            ToastPosition? toastPosition = null,
            TimeSpan? timeout = null
            )
        {
            progressHUD.ShowToast(message, maskType, toastPosition, timeout);
        }

        public void Dismiss()
        {
            // Goes to the HUD only; an alert is closed through its own IAlert.Dismiss.
            progressHUD.Dismiss();
        }

    }
}
