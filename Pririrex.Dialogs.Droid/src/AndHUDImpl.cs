/*
 * Implements the progress HUD contract on Android by forwarding each request to the shared AndHUD
 * instance, attached to the activity that is current at call time. Each method takes the mask type
 * from its argument or the static default. The info, error, success and toast methods fall back to
 * a length-based timeout from CalculateDismissTimeout. The static defaults are shared by every
 * instance, so changing them affects all later calls.
 */
using System;
using AndroidHUD;
using Plugin.CurrentActivity;
using Context = Android.Content.Context;

namespace Pririrex.Dialogs.Droid
{
    public class AndHUDImpl : IProgressHUD
    {
        #region Constants

        /// <summary>
        /// Floor in seconds for computed timeouts; with the default 5, any message of 75 characters
        /// or fewer stays for 5 seconds.
        /// </summary>
        public static float MinimumDismissTimeInterval { get; set; } = 5;
        public static MaskType DefaultMaskType { get; set; } = MaskType.Gradient;
        public static ToastPosition DefaultToastPosition { get; set; } = ToastPosition.Center;

        #endregion

        #region Public methods

        public void ShowLoading(string message = null, MaskType? maskType = null)
        {
            var type = maskType ?? DefaultMaskType;

            AndHUD.Shared.Show(CrossCurrentActivity.Current.Activity, message, maskType: type.ToAndroidHUD());
        }

        public void ShowProgress(float progress, string message = null, MaskType? maskType = null)
        {
            var type = maskType ?? DefaultMaskType;

            // Convert.ToInt32 rounds to the nearest integer, with halves going to the even value:
            // 42.5 shows as 42 and 43.5 as 44. No timeout is passed, so this HUD stays until
            // dismissed.
            AndHUD.Shared.Show(CrossCurrentActivity.Current.Activity, message, Convert.ToInt32(progress), type.ToAndroidHUD());
        }

        public void ShowInfo(string message = null, MaskType? maskType = null, TimeSpan? timeout = null)
        {
            var type = maskType ?? DefaultMaskType;

            // Always centered, unlike ShowToast, which honours a position.
            AndHUD.Shared.ShowToast(
                CrossCurrentActivity.Current.Activity,
                message,
                type.ToAndroidHUD(),
                timeout ?? CalculateDismissTimeout(message),
                true);
        }

        public void ShowError(string message = null, MaskType? maskType = null, TimeSpan? timeout = null)
        {
            var type = maskType ?? DefaultMaskType;

            AndHUD.Shared.ShowError(
                CrossCurrentActivity.Current.Activity,
                message,
                type.ToAndroidHUD(),
                timeout ?? CalculateDismissTimeout(message));
        }

        public void ShowSuccess(string message = null, MaskType? maskType = null, TimeSpan? timeout = null)
        {
            var type = maskType ?? DefaultMaskType;

            AndHUD.Shared.ShowSuccess(
                CrossCurrentActivity.Current.Activity,
                message,
                type.ToAndroidHUD(),
                timeout ?? CalculateDismissTimeout(message));
        }

        public void ShowToast(string message = null, MaskType? maskType = null, ToastPosition? toastPosition = null, TimeSpan? timeout = null)
        {
            var type = maskType ?? DefaultMaskType;
            // A null position reads as DefaultToastPosition; only Center maps to true (centered),
            // every other value to false.
            var position = (toastPosition ?? DefaultToastPosition) == ToastPosition.Center;

            AndHUD.Shared.ShowToast(
                CrossCurrentActivity.Current.Activity,
                message,
                type.ToAndroidHUD(),
                timeout ?? CalculateDismissTimeout(message),
                position);
        }

        public void Dismiss()
        {
            //Only dismiss the currentDialog if it is still attached (showing) to the (parent)Activity 
            if (AndHUD.Shared.CurrentDialog != null && AndHUD.Shared.CurrentDialog.IsShowing)
            {
                // Unwraps the dialog's context to find the activity the dialog was created on,
                // which may differ from the current activity passed to Dismiss.
                if (((Android.Content.ContextWrapper)AndHUD.Shared.CurrentDialog.Context).BaseContext is Android.App.Activity currentDialogActivity)
                {
                    //Check if the activity still exists before dismissing the Dialog
                    if (!currentDialogActivity.IsFinishing && !currentDialogActivity.IsDestroyed)
                    {
                        //Dismiss the CurrentDialog
                        AndHUD.Shared.Dismiss(CrossCurrentActivity.Current.Activity);
                    }
                }
                else
                {
                    // A base context that is not an Activity has no lifecycle to check, so the
                    // dialog is dismissed directly.
                    AndHUD.Shared.Dismiss(CrossCurrentActivity.Current.Activity);
                }
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Allows 0.06 seconds per character plus 0.5, never below MinimumDismissTimeInterval. A
        /// null message gives 0.5, so 5 seconds by default, while 100 characters gives 6.5 seconds.
        /// </summary>
        private static TimeSpan CalculateDismissTimeout(string message)
        {
            return TimeSpan.FromSeconds(Math.Max(Convert.ToSingle((message?.Length ?? 0) * 0.06 + 0.5), MinimumDismissTimeInterval));
        }

        #endregion
    }
}
