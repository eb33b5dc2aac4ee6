/*
 * Runs the photo step of onboarding, where the user picks a profile picture. The view model is
 * created when the view is created, and the bindings are set up only while the fragment is active.
 * An empty or set ImageUrl switches the screen between an upload state (placeholder and upload
 * button) and a confirm state (confirm frame and buttons). Every ImageUrl change loads that image
 * as a circle into UserImageView. Photo choosing and submitting are handed to OnboardingActivity,
 * while cancel clears the chosen image here.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using FFImageLoading;
using FFImageLoading.Transformations;
using ReactiveUI;
using ReactiveUI.AndroidX;
using GarteBex.Mobile;

namespace GarteBex.Droid
{
    public class OnboardingPhotoFragment : BaseOnboardingFragment<OnboardingPhotoViewModel>
    {
        TextView TitleTextView { get; set; }
        FrameLayout ImageContainer { get; set; }
        ImageView UserImageView { get; set; }
        DefaultButton SubmitButton { get; set; }
        DefaultButton UploadButton { get; set; }
        DefaultButton CancelButton { get; set; }
        LinearLayout ConfirmButtonsLayout { get; set; }
        ImageView PlaceholderImageView { get; set; }
        FrameLayout ConfirmFrameLayout { get; set; }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The view is not attached to the container here, because the fragment host adds the
            // returned view itself.
            return inflater.Inflate(Resource.Layout.fragment_onboarding_photo, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            // This must run before any other step, since it fills the control properties that the
            // following lines and the bindings use.
            this.WireUpControls(view);
            ViewModel = new OnboardingPhotoViewModel();
            // Clipping to the outline keeps the image inside the container's outline shape.
            ImageContainer.ClipToOutline = true;
            // The bindings are made on activation and disposed through the CompositeDisposable on
            // deactivation, so no subscription outlives the view.
            this.WhenActivated(this.SetupBindings);
        }

        public override void OnResume()
        {
            base.OnResume();
            AnalyticsHelper.TrackScreen(Screen.OnboardingPhoto, ToString());
        }

        void HandleSubmitButtonClicked()
        {
            OnboardingActivity.HandleSubmit(false);
        }
        void SetupBindings(global::System.Reactive.Disposables.CompositeDisposable d)
        {
            this.OneWayBind(ViewModel, vm => vm.Title, v => v.TitleTextView.Text).DisposeWith(d);
            // With a null or empty URL the confirm buttons and frame are Gone and the upload
            // button and placeholder are Visible; any non-empty URL flips all four.
            this.OneWayBind(ViewModel, vm => vm.ImageUrl, v => v.ConfirmButtonsLayout.Visibility, url => string.IsNullOrEmpty(url) ? ViewStates.Gone : ViewStates.Visible).DisposeWith(d);
            this.OneWayBind(ViewModel, vm => vm.ImageUrl, v => v.UploadButton.Visibility, url => string.IsNullOrEmpty(url) ? ViewStates.Visible : ViewStates.Gone).DisposeWith(d);
            this.OneWayBind(ViewModel, vm => vm.ImageUrl, v => v.PlaceholderImageView.Visibility, url => string.IsNullOrEmpty(url) ? ViewStates.Visible : ViewStates.Gone).DisposeWith(d);
            this.OneWayBind(ViewModel, vm => vm.ImageUrl, v => v.ConfirmFrameLayout.Visibility, url => string.IsNullOrEmpty(url) ? ViewStates.Gone : ViewStates.Visible).DisposeWith(d);
            // This also fires with the current value when subscribed. The image is downsampled to
            // 160 dip, with up to 3 retries 200 ms apart.
            this.WhenAnyValue(v => v.ViewModel.ImageUrl).Subscribe(imageUrl =>
            {
                ImageService.Instance.LoadUrl(imageUrl)
                    .Transform(new CircleTransformation())
                    .DownSampleInDip(width: 160)
                    .Retry(3, 200)
                    .Into(UserImageView);

            }).DisposeWith(d);
            // The placeholder and the upload button both open the same action sheet with this view
            // model.
            Observable.FromEventPattern(h => PlaceholderImageView.Click += h, h => PlaceholderImageView.Click -= h).Subscribe(_ =>
                {
                    OnboardingActivity.ShowPhotoUploadActionSheet(ViewModel);
                }).DisposeWith(d);

            Observable.FromEventPattern(h => UploadButton.Click += h, h => UploadButton.Click -= h).Subscribe(_ =>
            {
                OnboardingActivity.ShowPhotoUploadActionSheet(ViewModel);
            }).DisposeWith(d);

            Observable.FromEventPattern(h => CancelButton.Click += h, h => CancelButton.Click -= h).Subscribe(_ =>
            {
                // Setting ImageUrl to null flips the bindings back to the upload state, and
                // clearing the bitmap empties the image view.
                ContractorManager.Instance.CurrentContractor.Image = null;
                ViewModel.ImageUrl = null;
                UserImageView.SetImageBitmap(null);
            }).DisposeWith(d);

            Observable.FromEventPattern(h => SubmitButton.Click += h, h => SubmitButton.Click -= h).Subscribe(_ =>
            {
                HandleSubmitButtonClicked();
            }).DisposeWith(d);
        }
    }
}
