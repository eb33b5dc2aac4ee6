/*
 * Shows a bottom sheet dialog that takes an email address and asks the view model to start a
 * password reset. OnCreateView inflates the layout, and OnViewCreated then creates a new view
 * model and sets up bindings that last while the fragment is active. The submit button and the
 * keyboard action both run the same ForgotPassword command. The sheet closes when that command
 * returns a result, when the view model reports an error, or when Cancel is clicked.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Android.OS;
using Android.Widget;
using AndroidX.Fragment.App;
using ReactiveUI;
using GarteBex.Mobile;

namespace GarteBex.Droid
{
    public class ForgotPasswordFragment : BaseBottomSheetDialogFragment<ForgotPasswordViewModel>
    {
        private DefaultEditText EmailAddressEditText { get; set; }
        private DefaultButton SubmitButton { get; set; }
        private DefaultButton CancelButton { get; set; }

        public ForgotPasswordFragment() { }

        public ForgotPasswordFragment(FragmentActivity activity, Android.Views.ViewGroup viewGroup) : base(activity, viewGroup) { }

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.controls_forgot_password, container, false);
        }

        public override void OnViewCreated(Android.Views.View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            ViewModel = new();
            // Everything added to d is disposed when the fragment deactivates, so the bindings and
            // subscriptions end with it.
            this.WhenActivated(d =>
            {
                this.Bind(ViewModel, vm => vm.EmailAddress, view => view.EmailAddressEditText.Text).DisposeWith(d);
                this.BindCommand(ViewModel, vm => vm.ForgotPassword, v => v.SubmitButton).DisposeWith(d);
                // Any editor action, not only Send, is mapped to Unit and runs the same command as
                // the submit button.
                Observable.FromEventPattern<TextView.EditorActionEventArgs>(h => EmailAddressEditText.EditorAction += h, h => EmailAddressEditText.EditorAction -= h)
                          .SelectUnit()
                          .InvokeCommand(ViewModel.ForgotPassword)
                          .DisposeWith(d);
                // The sheet closes after each result the command emits.
                ViewModel.ForgotPassword.Subscribe(_ => Dismiss()).DisposeWith(d);
                ViewModel.OnForgotPasswordError.Subscribe(_ => Dismiss()).DisposeWith(d);
                Observable.FromEventPattern(h => CancelButton.Click += h, h => CancelButton.Click -= h).Subscribe(_ => Dismiss()).DisposeWith(d);
            });
            // The keyboard's action key gets the translated submit label and the Send action.
            EmailAddressEditText.SetImeActionLabel("ForgotPassword_SubmitButton".Translate(), Android.Views.InputMethods.ImeAction.Send);
        }

        public override void OnResume()
        {
            base.OnResume();

            // Records the screen view each time the fragment resumes.
            AnalyticsHelper.TrackScreen(Screen.ForgotPassword, this.ToString());
        }
    }
}
