/*
 * Shows a bottom sheet with three masked password fields bound two-way to a
 * MyProfileChangePasswordViewModel, and a submit button bound to its Submit command. OnViewCreated
 * creates the view model and sets up all bindings, which exist only while the fragment is
 * activated. The keyboard hides when Submit starts running. The sheet closes when the view model's
 * Login observable emits or Cancel is tapped.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using ReactiveUI;
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Xamarin.Essentials;
using GarteBex.Mobile;
using Android.Graphics;
using System.Reactive;

namespace GarteBex.Droid
{
    public class MyProfileChangePasswordFragment : BaseBottomSheetDialogFragment<MyProfileChangePasswordViewModel>
    {
        PasswordEditText CurrentPasswordEditText { get; set; }

        PasswordEditText NewPasswordEditText { get; set; }

        PasswordEditText ConfirmNewPasswordEditText { get; set; }

        ImageButton CurrentPasswordVisibilityButton { get; set; }

        ImageButton NewPasswordVisibilityButton { get; set; }

        ImageButton ConfirmNewPasswordVisibilityButton { get; set; }

        DefaultButton SubmitButton { get; set; }

        DefaultButton CancelButton { get; set; }

        public MyProfileChangePasswordFragment()
        {
        }

        public MyProfileChangePasswordFragment(FragmentActivity activity, ViewGroup viewGroup)
            : base(activity, viewGroup)
        {
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.my_profile_change_password, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            // A new view model is created each time the view is created, so its state is not
            // carried over from an earlier view.
            ViewModel = new MyProfileChangePasswordViewModel();

            // The chained assignment gives all three fields one shared
            // PasswordTransformationMethod instance, so every field starts masked.
            CurrentPasswordEditText.TransformationMethod = NewPasswordEditText.TransformationMethod = ConfirmNewPasswordEditText.TransformationMethod = new Android.Text.Method.PasswordTransformationMethod();

            // Each subscription is added to d, so all bindings and handlers are dropped on
            // deactivation and set up again on the next activation.
            this.WhenActivated(d =>
            {
                this.Bind(ViewModel, vm => vm.CurrentPassword, v => v.CurrentPasswordEditText.Text).DisposeWith(d);
                this.Bind(ViewModel, vm => vm.NewPassword, v => v.NewPasswordEditText.Text).DisposeWith(d);
                this.Bind(ViewModel, vm => vm.ConfirmNewPassword, v => v.ConfirmNewPasswordEditText.Text).DisposeWith(d);

                this.BindCommand(ViewModel, vm => vm.Submit, v => v.SubmitButton).DisposeWith (d);

                // The Where filter passes only true values, so the keyboard hides when Submit
                // starts, not when it finishes.
                this.WhenAnyObservable(x => x.ViewModel.Submit.IsExecuting).Where(isExecuting => isExecuting).Subscribe(_ => HideKeyboard()).DisposeWith(d);

                this.WhenAnyObservable(x => x.ViewModel.Login).Subscribe(_ => Dismiss()).DisposeWith(d);

                // FromEventPattern attaches the Click handler on subscribe and detaches it on
                // dispose, so reactivation does not stack duplicate handlers.
                Observable.FromEventPattern(h => CurrentPasswordVisibilityButton.Click += h, h => CurrentPasswordVisibilityButton.Click -= h).Subscribe(_ => CurrentPasswordEditText.ToggleInputType()).DisposeWith(d);
                Observable.FromEventPattern(h => NewPasswordVisibilityButton.Click += h, h => NewPasswordVisibilityButton.Click -= h).Subscribe(_ => NewPasswordEditText.ToggleInputType()).DisposeWith(d);
                Observable.FromEventPattern(h => ConfirmNewPasswordVisibilityButton.Click += h, h => ConfirmNewPasswordVisibilityButton.Click -= h).Subscribe(_ => ConfirmNewPasswordEditText.ToggleInputType()).DisposeWith(d);

                Observable.FromEventPattern(h => CancelButton.Click += h, h => CancelButton.Click -= h).Subscribe(_ => Dismiss()).DisposeWith(d);
            });
        }

        public override void OnResume()
        {
            base.OnResume();

            // This runs on every resume, so the screen is tracked again each time the sheet
            // returns to the foreground.
            AnalyticsHelper.TrackScreen(Screen.MyProfileChangePassword, this.ToString());
        }
    }
}
