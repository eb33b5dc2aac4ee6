/*
 * Shows a bottom sheet for changing the profile email address. Its layout is inflated in
 * OnCreateView, then OnViewCreated creates a new view model and wires bindings that live only
 * while the fragment is activated. Typed text flows into the view model, and the submit button
 * runs its Submit command. Starting a submit hides the keyboard, while a finished submit or a
 * cancel click dismisses the sheet. Each resume records a screen view for analytics.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Android.Views;
using AndroidX.Fragment.App;
using ReactiveUI;
using GarteBex.Mobile;

namespace GarteBex.Droid
{
    public class MyProfileChangeEmailAddressFragment : BaseBottomSheetDialogFragment<MyProfileChangeEmailAddressViewModel>
    {
        DefaultEditText EmailAddressEditText { get; set; }

        DefaultButton SubmitButton { get; set; }

        DefaultButton CancelButton { get; set; }

        public MyProfileChangeEmailAddressFragment()
        {

        }

        public MyProfileChangeEmailAddressFragment(FragmentActivity activity, ViewGroup viewGroup) : base(activity, viewGroup)
        {

        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_my_profile_change_email_address, container, false);
        }

        public override void OnViewCreated(View view, Android.OS.Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // A fresh view model is made on every view creation, so an address typed earlier is
            // not restored when the view is recreated.
            ViewModel = new MyProfileChangeEmailAddressViewModel();

            this.WhenActivated(d =>
            {
                // This is a two-way binding, so edits update EmailAddress and changes to
                // EmailAddress update the field.
                this.Bind(ViewModel, vm => vm.EmailAddress, v => v.EmailAddressEditText.Text)
                    .DisposeWith(d);

                this.BindCommand(ViewModel, vm => vm.Submit, view => view.SubmitButton)
                    .DisposeWith(d);

                // Only true values pass the filter, so the keyboard hides when Submit starts, not
                // when it ends.
                this.WhenAnyObservable(view => view.ViewModel.Submit.IsExecuting)
                    .Where(isExecuting => isExecuting)
                    .Subscribe(_ => HideKeyboard())
                    .DisposeWith(d);

                // The command's own observable emits each result, so the sheet closes after every
                // successful Submit. A thrown error goes to ThrownExceptions and does not reach
                // this subscription.
                this.WhenAnyObservable(view => view.ViewModel.Submit)
                    .Subscribe(_ => Dismiss())
                    .DisposeWith(d);

                // Disposing this subscription on deactivation removes the Click handler again.
                Observable.FromEventPattern(h => CancelButton.Click += h, h => CancelButton.Click -= h)
                    .Subscribe(_ => Dismiss())
                    .DisposeWith(d);
            });
        }       

        public override void OnResume()
        {
            base.OnResume();

            Mobile.AnalyticsHelper.TrackScreen(Screen.MyProfileChangeEmailAddress, ToString());
        }
    }
}
