/*
 * Requests the contractor's KlusCV from the REST service through one ReactiveCommand and turns
 * each stage of the request into user feedback. The constructor wires three subscriptions that
 * last as long as the view model. The executing flag drives a loading dialog. Failures are logged,
 * reported and shown as an alert. A completed response records an analytics event and posts a
 * success banner on the message bus.
 */
using System;
using System.Reactive;
using Pririrex.Dialogs;
using ReactiveUI;
using Splat;
using ObvaTra.NotificationBanner;

namespace GarteBex.Mobile
{
    public class MyProfileKlusCVViewModel : ReactiveObject, IActivatableViewModel
    {
        public ViewModelActivator Activator { get; } = new ViewModelActivator();
        public readonly ReactiveCommand<Unit, string> RequestKlusCV;
        
        
        public MyProfileKlusCVViewModel()
        {
            // Results are delivered on the main thread scheduler, so the success handler can call
            // UI services directly.
            RequestKlusCV = ReactiveCommand.CreateFromObservable<Unit, string>(_ => GarteBexRestService.Instance.GetContractorKlusCV(), outputScheduler: RxApp.MainThreadScheduler);
            
            RequestKlusCV.IsExecuting.Subscribe(OnRequestKlusCVIsExecuting);
            RequestKlusCV.ThrownExceptions.Subscribe(HandleRequestKlusCVException);
            RequestKlusCV.Subscribe(OnRequestKlusCV);
        }

        private void OnRequestKlusCVIsExecuting(bool isExecuting)
        {
            // IsExecuting goes back to false when a run ends, whether it succeeded or failed, so
            // the loading dialog is dismissed after errors too.
            if (isExecuting)
            {
                Dialogs.Instance.ShowLoading(AppResources.Global_Executing.FormatAppResource());
            }
            else
            {
                Dialogs.Instance.Dismiss();
            }
        }

        private void HandleRequestKlusCVException(Exception exception)
        {
            this.Log().Warn(exception, "Error while requesting KlusCV");
            
            CrashesHelper.TrackError(exception);
            
            // The KlusCV button label is passed in, presumably so the alert can name the action
            // that failed.
            exception.HandleGenericErrorAlert(AppResources.MyProfile_KlusCVButton.FormatAppResource());
        }
        
        private void OnRequestKlusCV(string response)
        {
            AnalyticsHelper.TrackEvent(AnalyticsHelper.Events.RequestKlusCV);

            // The banner is sent through MessageBus.Current, so whichever listener handles
            // NotificationBannerEvent shows it; this view model needs no view reference.
            MessageBus.Current.SendMessage(new NotificationBannerEvent(BannerStyle.Success, AppResources.MyProfileKlusCV_SuccessMessage.FormatAppResource()));
        }
    }
}
