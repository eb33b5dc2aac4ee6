/*
 * Shows a bottom-sheet dialog where the user enters and confirms a new password for a reset
 * identified by a hash. On view creation it builds a ResetPasswordViewModel from that hash, masks
 * both fields and registers bindings that run while the fragment is activated. The bindings link
 * the fields and the submit button to the view model and let the keyboard action also submit. They
 * close the sheet on a reset result, a reset error or cancel.
 */
using System;
using Android.Text.Method;
using Android.Views.InputMethods;
using GarteBex.Mobile;
using ReactiveUI;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Android.Widget;

namespace GarteBex.Droid
{
    public class ResetPasswordFragment : BaseBottomSheetDialogFragment<ResetPasswordViewModel>
    {
        private readonly string _resetPasswordHash;

        private PasswordEditText NewPasswordEditText { get; set; }
        private ImageButton NewPasswordVisibilityButton { get; set; }

        private PasswordEditText ConfirmNewPasswordEditText { get; set; }
        private ImageButton ConfirmNewPasswordVisibilityButton { get; set; }

        private Button SubmitButton { get; set; }

        private DefaultButton CancelButton { get; set; }

        /// <summary>
        /// Android recreates fragments through a public parameterless constructor. An instance made
        /// this way keeps a null hash, which is then passed to the view model.
        /// </summary>
        public ResetPasswordFragment()
        {
        }

        public ResetPasswordFragment(string resetPasswordHash, AndroidX.Fragment.App.FragmentActivity activity, Android.Views.ViewGroup viewGroup) : base(activity, viewGroup)
        {
            _resetPasswordHash = resetPasswordHash;
        }

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_reset_password, container, false);
        }

        public override void OnViewCreated(Android.Views.View view, Android.OS.Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // The view model must exist before WhenActivated registers the bindings, because
            // Binding uses ViewModel's commands and observables directly.
            ViewModel = new ResetPasswordViewModel(_resetPasswordHash);

            // Both fields share one transformation instance, so their text starts masked.
            NewPasswordEditText.TransformationMethod = ConfirmNewPasswordEditText.TransformationMethod = new PasswordTransformationMethod();
            ConfirmNewPasswordEditText.SetImeActionLabel("Global_Save".Translate(), ImeAction.Send);

            this.WhenActivated(Binding);
        }

        public override void OnResume()
        {
            base.OnResume();

            // This runs on every resume, so each return to this sheet records another screen view.
            AnalyticsHelper.TrackScreen(Screen.ResetPassword, this.ToString());
        }

        private void Binding(CompositeDisposable d)
        {
            this
                .Bind(ViewModel, vm => vm.NewPassword, view => view.NewPasswordEditText.Text)
                .DisposeWith(d);
            this
                .Bind(ViewModel, vm => vm.ConfirmNewPassword, view => view.ConfirmNewPasswordEditText.Text)
                .DisposeWith(d);

            this
                .BindCommand(ViewModel, vm => vm.ResetPassword, v => v.SubmitButton)
                .DisposeWith(d);
            // Any editor action on the confirm field invokes the reset command, not only the Send
            // action labelled above.
            Observable
                .FromEventPattern<TextView.EditorActionEventArgs>(h => ConfirmNewPasswordEditText.EditorAction += h, h => ConfirmNewPasswordEditText.EditorAction -= h)
                .SelectUnit()
                .InvokeCommand(ViewModel.ResetPassword)
                .DisposeWith(d);

            // The sheet closes after each value the reset command produces, and also when the view
            // model reports an error.
            ViewModel.ResetPassword.Subscribe(_ => Dismiss()).DisposeWith(d);
            ViewModel.OnResetPasswordError.Subscribe(_ => Dismiss()).DisposeWith(d);

            Observable
                .FromEventPattern(h => NewPasswordVisibilityButton.Click += h, h => NewPasswordVisibilityButton.Click -= h)
                .Subscribe(_ => NewPasswordEditText.ToggleInputType())
                .DisposeWith(d);

            Observable
                .FromEventPattern(h => ConfirmNewPasswordVisibilityButton.Click += h, h => ConfirmNewPasswordVisibilityButton.Click -= h)
                .Subscribe(_ => ConfirmNewPasswordEditText.ToggleInputType())
                .DisposeWith(d);

            Observable
                .FromEventPattern(h => CancelButton.Click += h, h => CancelButton.Click -= h)
                .Subscribe(_ => Dismiss())
                .DisposeWith(d);
        }
    }
}
