/*
 * Progress-overlay contract that Dialogs forwards to unchanged: loading and progress indicators,
 * timed info, error, success and toast messages, and Dismiss. When optional arguments are null,
 * the mask, position and timeout are left to the implementation.
 */
using System;

namespace Pririrex.Dialogs
{
    public interface IProgressHUD
    {
        void ShowLoading(string message = null, MaskType? maskType = null);
        void ShowProgress(float progress, string message = null, MaskType? maskType = null);
        void ShowInfo(string message = null, MaskType? maskType = null, TimeSpan? timeout = null);
        void ShowError(string message = null, MaskType? maskType = null, TimeSpan? timeout = null);
        void ShowSuccess(string message = null, MaskType? maskType = null, TimeSpan? timeout = null);
        void ShowToast(string message = null, MaskType? maskType = null, ToastPosition? toastPosition = null, TimeSpan? timeout = null);
        void Dismiss();
    }
}
