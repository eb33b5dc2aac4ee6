/*
 * Turns exceptions into dialogs for the user. Each generic path first passes the exception to
 * CrashesHelper.TrackError. It then shows text from GetErrorMessage through ShowError, an alert,
 * or a retry confirmation. ShowAssertionOrGenericError shows the server's own message only for a
 * REST error that carries AssertionFailed.
 */
using Pririrex.Dialogs;
using ReactiveUI;
using Refit;
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Security.Authentication;

namespace GarteBex.Mobile
{
    public static class ExceptionHelper
    {
        public static void ShowAssertionOrGenericError(this Exception exception, string title)
        {
            // Any other REST error, and any exception that is not a REST error, falls through to
            // the generic alert.
            if (exception is GarteBexRestRequestException restException && restException.HasErrorOfType(ExceptionIdentifier.AssertionFailed))
            {
                Dialogs.Instance.ShowAlert(title, restException.GetErrorMessageForType(ExceptionIdentifier.AssertionFailed), "Ok");
            }
            else
            {
                // Some generic error occured (for example: EndpointNotFound, InvalidInput, InternalServerError, ModelBindingFailed, ActionExecutionFailedException, MethodNotAllowed)
                HandleGenericErrorAlert(exception, title);
            }
        }

        public static void HandleGenericError(Exception exception)
        {
            CrashesHelper.TrackError(exception);

            Dialogs.Instance.ShowError(GetErrorMessage(exception));
        }

        public static void HandleGenericErrorAlert(this Exception exception, string title)
        {
            CrashesHelper.TrackError(exception);

            Dialogs.Instance.ShowAlert(title, GetErrorMessage(exception), "Ok");
        }

        public static IObservable<bool> HandleGenericErrorWithRetry(Exception exception)
        {
            CrashesHelper.TrackError(exception);

            // The confirm task becomes an observable delivered on the UI scheduler; it yields true
            // only for the positive try-again button and false for cancel.
            return Dialogs.Instance.ShowConfirmAsync(AppResources.Global_Error.FormatAppResource(), GetErrorMessage(exception), AppResources.Global_TryAgain.FormatAppResource(), AppResources.Global_Cancel.FormatAppResource(), true).ToObservable().ObserveOn(RxApp.MainThreadScheduler).Select(index => index == ButtonType.Positive);
        }

        private static string GetErrorMessage(Exception exception)
        {
            // Stays empty for exceptions without an HTTP status, so the translated text receives
            // an empty placeholder.
            string statusCode = string.Empty;

            if (exception is GarteBexRestRequestException restException)
            {
                // Example: a 404 response gives (404).
                statusCode = $"({(int)restException.StatusCode})";
            }
            else if (exception is ApiException apiException)
            {
                statusCode = $"({(int) apiException.StatusCode})";
            }

            // The order matters: a missing connection wins over everything, then an SSL failure
            // wrapped as the inner exception, then the generic message with the status code.
            if (!ConnectivityManager.Instance.ConnectionAvailable)
                return $"Global_GenericErrorNoConnection".Translate(statusCode);
            else if (exception.InnerException is AuthenticationException)
                return "Global_GenericErrorSSL".Translate();
            else
                return $"Global_GenericError".Translate(statusCode);
        }
    }
}
