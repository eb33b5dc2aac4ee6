/*
 * Runs the factoring authorization step in a bottom sheet backed by its own view model. Submit is
 * bound to the view model's command, and the view model closes the sheet through the DismissModal
 * interaction, whose handler dismisses the sheet and answers with Unit. The Cancel button and a
 * cancelled dialog both call onCancel, while a close through DismissModal does not. Each resume
 * records a screen view for analytics.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using ReactiveUI;
using GarteBex.Mobile;

namespace GarteBex.Droid
{
    /// <summary>
    /// Bottom sheet asking the contractor to sign the factoring authorization: Submit opens the signing link, and the
    /// sheet closes once the contractor has signed. Cancelling it runs onCancel.
    /// </summary>
    public class FactoringAuthorizationfragment : BaseBottomSheetDialogFragment<FactoringAuthorizationViewModel>
    {
        /// <summary>
        /// Not null-checked; it is called directly by the Cancel button and by OnCancel.
        /// </summary>
        private readonly Action onCancel;

        private TextView TitleTextView { get; set; }
        private TextView TextTextView { get; set; }
        private Button SubmitButton { get; set; }
        private DefaultButton CancelButton { get; set; }

        public FactoringAuthorizationfragment(Action onCancel, FragmentActivity activity, ViewGroup viewGroup) : base(activity, viewGroup)
        {
            this.onCancel = onCancel;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_factoring_authorization, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            ViewModel = new FactoringAuthorizationViewModel();

            TitleTextView.Text = "FactoringAuthorization_TitleLabel".Translate();
            TextTextView.Text = "FactoringAuthorization_TextLabel".Translate();
            SubmitButton.Text = "FactoringAuthorization_SubmitButton".Translate();

            this.WhenActivated(d =>
            {
                this.BindCommand(ViewModel, vm => vm.Submit, v => v.SubmitButton)
                    .DisposeWith(d);

                ViewModel.DismissModal.RegisterHandler(context =>
                {
                    Dismiss();
                    // SetOutput answers the interaction, so the view model's side of DismissModal
                    // can go on.
                    context.SetOutput(Unit.Default);
                })
                .DisposeWith(d);

                Observable.FromEventPattern(h => CancelButton.Click += h, h => CancelButton.Click -= h)
                    .Subscribe(_ =>
                    {
                        // Android calls OnCancel when the dialog is cancelled, not on Dismiss, so
                        // onCancel is called here by hand, once.
                        Dismiss();
                        onCancel();
                    })
                    .DisposeWith(d);
            });
        }

        /// <summary>
        /// Reached when the dialog is cancelled, for example by the back button, so that way out
        /// reports the same as the Cancel button.
        /// </summary>
        public override void OnCancel(IDialogInterface dialog)
        {
            base.OnCancel(dialog);
            onCancel();
        }

        public override void OnResume()
        {
            base.OnResume();
            // Runs on every resume, so coming back to the sheet is tracked again.
            AnalyticsHelper.TrackScreen(Screen.FactoringAuthorization, ToString());
        }
    }
}
