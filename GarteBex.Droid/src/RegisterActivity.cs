/*
 * Drives the registration screen: once the layout is inflated and the controls are wired, it
 * creates a RegisterViewModel and turns part of the agreement text into a tinted link. On
 * activation it two-way binds email and password and forwards checkbox changes and submit clicks
 * to view-model commands. It handles the keyboard, the cursor position and password masking
 * itself. Every subscription is tied to the activation scope, so it is removed on deactivation and
 * added again on the next activation. Each completed Register execution moves on to
 * RegisterJobPreferencesActivity.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using Pririrex.Xamarin.Text.Droid;
using ReactiveUI;
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using GarteBex.Mobile;
using EditText = Android.Widget.EditText;

namespace GarteBex.Droid
{
    [Activity(Label = "Register", Theme = "@style/Theme.GarteBex.Primary")]
    public class RegisterActivity : BaseActivity<RegisterViewModel>
    {
        private DefaultEditText EmailAddressEditText { get; set; }

        private DefaultEditText PasswordEditText { get; set; }

        private ImageButton PasswordVisibilityButton { get; set; }

        private Button SubmitButton { get; set; }

        private CheckBox AgreementCheckBox { get; set; }

        private TextView AgreementTextView { get; set; }

        private DefaultButton BackButton { get; set; }

        /// <summary>
        /// Starts false, so the first press of the visibility button shows the password as plain
        /// text.
        /// </summary>
        private bool passwordVisible = false;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.layout_register);

            // Must run after SetContentView so the control properties can be filled from the
            // inflated layout, and before any code below touches them.
            this.WireUpControls();

            ViewModel = new RegisterViewModel();

            // Only the substring equal to the translated link label becomes clickable and
            // accent-coloured, and clicking it runs ShowAgreement. The lambda reads ViewModel at
            // click time, so it uses the instance assigned above.
            var agreementTextView = AgreementTextView.Text.StyleText()
                .WithClickAction(_ => ViewModel.InvokeCommand(ViewModel.ShowAgreement, Unit.Default),
                    false, "Register_TermsLabelLink".Translate(), StringComparison.CurrentCulture)
                .WithColor(new Color(ContextCompat.GetColor(this, Resource.Color.colorAccent)),
                    "Register_TermsLabelLink".Translate(), StringComparison.CurrentCulture);

            AgreementTextView.SetStyledText(agreementTextView);

            this.WhenActivated(d =>
            {
                this.Bind(ViewModel, vm => vm.Email, v => v.EmailAddressEditText.Text)
                    .DisposeWith(d);

                Observable.FromEventPattern<TextChangedEventArgs>(
                        h => EmailAddressEditText.TextChanged += h,
                        h => EmailAddressEditText.TextChanged -= h)
                    .Subscribe(s => OnEmailAddressTextChanged(s.EventArgs))
                    .DisposeWith(d);

                this.Bind(ViewModel, vm => vm.Password, v => v.PasswordEditText.Text)
                    .DisposeWith(d);

                Observable.FromEventPattern<TextView.EditorActionEventArgs>(
                        h => PasswordEditText.EditorAction += h,
                        h => PasswordEditText.EditorAction -= h)
                    .Subscribe(_ => HideKeyboard())
                    .DisposeWith(d);

                Observable.FromEventPattern(
                        h => PasswordVisibilityButton.Click += h,
                        h => PasswordVisibilityButton.Click -= h)
                    .Subscribe(_ => ToggleInputType())
                    .DisposeWith(d);

                // Every checked change, on or off, invokes ToggleAgreed once with no payload, so
                // the view model flips its own state instead of reading the checkbox value.
                Observable.FromEventPattern<CompoundButton.CheckedChangeEventArgs>(
                        h => AgreementCheckBox.CheckedChange += h,
                        h => AgreementCheckBox.CheckedChange -= h)
                    .Select(_ => Unit.Default)
                    .InvokeCommand(ViewModel.ToggleAgreed)
                    .DisposeWith(d);

                // Clicking submit executes Register, and the button's enabled state follows
                // whether the command can execute.
                this.BindCommand(ViewModel, vm => vm.Register, v => v.SubmitButton)
                    .DisposeWith(d);

                // Runs for each result Register emits, so navigation waits for the command to
                // finish rather than reacting to the click itself.
                ViewModel.Register
                    .Subscribe(_ => HandleRegister())
                    .DisposeWith(d);

                Observable.FromEventPattern(
                        h => BackButton.Click += h,
                        h => BackButton.Click -= h)
                    .Subscribe(_ => SupportFinishAfterTransition())
                    .DisposeWith(d);

            });
        }

        private void OnEmailAddressTextChanged(TextChangedEventArgs e)
        {
            // A jump of more than one character, such as 0 before and 10 after from a paste, moves
            // the cursor to the end. A single typed character (1 − 0 = 1) leaves the cursor where
            // it is.
            if( (e.AfterCount - e.BeforeCount) > 1)
            {
                var _editText = (EditText) EmailAddressEditText;
                _editText.SetSelection(_editText.Text.Length);
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Records a screen view each time the activity comes back to the foreground, not only
            // when it is first created.
            AnalyticsHelper.TrackScreen(Screen.Register, ToString());
        }

        private void HandleRegister()
        {
            StartActivityAndForwardResult(typeof(RegisterJobPreferencesActivity));
            // Finishes this activity after starting the next one, so registration is not left
            // behind it in the back stack.
            SupportFinishAfterTransition();
        }

        private void ToggleInputType()
        {
            passwordVisible = !passwordVisible;
            // A null transformation shows the raw text, and a new PasswordTransformationMethod
            // masks it again.
            PasswordEditText.TransformationMethod = passwordVisible
                ? null
                : new PasswordTransformationMethod();
            // Puts the cursor back at the end of the text after the display change.
            PasswordEditText.SetSelection(PasswordEditText.Length());
        }
    }
}
