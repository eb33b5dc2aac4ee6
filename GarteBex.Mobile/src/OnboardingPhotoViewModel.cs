/*
 * Backs the onboarding photo step. UpdateProfileImage uploads a stream through the rest service,
 * shows a loading dialog while it runs, reports failures, and on success replaces the shared
 * current contractor. While the view is active, the contractor's image URL is mirrored into
 * ImageUrl, and the title switches between two texts depending on whether that URL is empty.
 */
using System;
using System.IO;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using DynamicData.Binding;
using Pririrex.Dialogs;
using ReactiveUI;
using Splat;

namespace GarteBex.Mobile
{
    public class OnboardingPhotoViewModel : ReactiveObject, IActivatableViewModel, IPhotoUploadViewModel
    {
        public ViewModelActivator Activator { get; } = new ViewModelActivator();

        private ObservableAsPropertyHelper<String> _title;
        public string Title => _title.Value;

        private string _imageUrl;
        public string ImageUrl
        {
            get { return _imageUrl; }
            set { this.RaiseAndSetIfChanged(ref _imageUrl, value); }
        }

        public ReactiveCommand<Stream, Contractor> UpdateProfileImage { get; set; }

        public OnboardingPhotoViewModel()
        {
            // Each Stream passed to the command goes to PostUpdateImage, and the returned
            // Contractor goes to OnPostImage.
            UpdateProfileImage = ReactiveCommand.CreateFromObservable<Stream, Contractor>(GarteBexRestService.Instance.PostUpdateImage);

            UpdateProfileImage.IsExecuting.Subscribe(OnPostImageIsExecuting);
            UpdateProfileImage.ThrownExceptions.Subscribe(OnPostImageThrownExceptions);
            UpdateProfileImage.Subscribe(OnPostImage);

            this.WhenActivated(d =>
            {
                // Null contractors are skipped, so ImageUrl keeps its last value.
                ContractorManager.Instance.WhenAnyValue(vm => vm.CurrentContractor)
                    .Where(contractor => contractor is object)
                    .Subscribe(contractor =>
                    {
                        ImageUrl = contractor.Image;
                    })
                    .DisposeWith(d);

                // deferSubscription delays subscribing to ImageUrl until Title is first read.
                this.WhenAnyValue(vm => vm.ImageUrl)
                    .Select(imageUrl => String.IsNullOrEmpty(imageUrl) ? AppResources.OnboardingPhoto_TitleLabelA.FormatAppResource() : AppResources.OnboardingPhoto_TitleLabelB.FormatAppResource())
                    .ToProperty(this, vm => vm.Title, out _title, deferSubscription: true)
                    .DisposeWith(d);
            });
        }

        private void OnPostImageIsExecuting(bool isExecuting)
        {
            if (isExecuting)
            {
                Dialogs.Instance.ShowLoading(AppResources.Global_Uploading.FormatAppResource());
            }
            else
            {
                Dialogs.Instance.Dismiss();
            }
        }
        private void OnPostImageThrownExceptions(Exception exception)
        {
            this.Log().Warn(exception, "Error while uploading contractor profile image");

            CrashesHelper.TrackError(exception);

            ExceptionHelper.ShowAssertionOrGenericError(exception, AppResources.OnboardingPhoto.FormatAppResource());
        }
        private void OnPostImage(Contractor contractor)
        {
            AnalyticsHelper.TrackEvent("update_profile_update_image");

            // The new contractor flows back through the activation subscription, updating ImageUrl
            // and so the title.
            ContractorManager.Instance.CurrentContractor = contractor;
        }
    }
}
