/*
 * Shows an onboarding step that collects a number bound to the view model's CocNumber, with the
 * title, field hint and skip button text all taken from the view model. After the layout is
 * inflated, the controls are wired from it and a fresh view model is created. On activation every
 * binding and subscription is tied to the activation scope, so all are dropped on deactivation.
 * The active country's number type picks the keyboard style for the field. A skip click and each
 * value the Submit command produces both go to OnboardingActivity.HandleSubmit, with true for skip
 * and false for submit.
 */
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Text;
using ReactiveUI;
using System;
using GarteBex.Mobile;
using Google.Android.Material.TextField;
using System.Reactive.Disposables;
using System.Linq;
using System.Reactive.Linq;
using ReactiveUI.AndroidX;
using System.Reactive;
using static ReactiveUI.PropertyBindingMixins;
using static ReactiveUI.WhenAnyMixin;
using Android.Content;
using Android.App;
using AndroidX.Fragment.App;

namespace GarteBex.Droid
{
    public class OnboardingCocFragment : BaseOnboardingFragment<OnboardingCocViewModel>
    {
        #region Properties

        TextView TitleTextView { get; set; }

        Button SkipButton { get; set; }

        Button SubmitButton { get; set; }

        EditText CocEditText { get; set; }

        DefaultTextInputLayout CocTextInputLayout { get; set; }

        #endregion

        #region Methods

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_onboarding_coc, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            // WireUpControls fills the control properties above from the inflated layout, so it
            // has to run before any binding below touches them.
            this.WireUpControls(view);
            // A new view model is made on every view creation, so nothing typed into an earlier
            // view carries over.
            ViewModel = new OnboardingCocViewModel();

            this.WhenActivated(d =>
            {
                this.OneWayBind(ViewModel, vm => vm.CocNumberTitleLabel, v => v.TitleTextView.Text).DisposeWith(d);
                // Null countries are filtered out before CocNumberType is read, and each later
                // country change resets the field's input type.
                LocalizationManager.Instance
                    .WhenAnyValue(lm => lm.ActiveCountry)
                    .Where(c => c != null)
                    .Select(c => c.CocNumberType)
                    .Subscribe(SetCorrectInputTypeForCocField).DisposeWith(d);
                // This binding runs both ways: typing updates CocNumber, and changes in the view
                // model rewrite the field.
                this.Bind(ViewModel, vm => vm.CocNumber, v => v.CocEditText.Text).DisposeWith(d);
                this.OneWayBind(ViewModel, vm => vm.CocNumberLabel, v => v.CocTextInputLayout.Hint).DisposeWith(d);
                this.BindCommand(ViewModel, vm => vm.Submit, v => v.SubmitButton).DisposeWith(d);
                this.OneWayBind(ViewModel, vm => vm.CocSkipButtonText, v => v.SkipButton.Text).DisposeWith(d);
                // Disposing this subscription removes the Click handler again.
                Observable.FromEventPattern(h => SkipButton.Click += h, h => SkipButton.Click -= h)
                    .Subscribe(_ => HandleSkipButtonClicked())
                    .DisposeWith(d);
                // The Contractor that Submit emits is not used; only the fact that a run produced
                // a value matters here.
                ViewModel.Submit.Subscribe(HandleSubmit).DisposeWith(d);

            });
        }

        public override void OnResume()
        {
            base.OnResume();
            AnalyticsHelper.TrackScreen(Screen.OnboardingCoc, ToString());
        }

        /// <summary>
        /// Types not listed keep the field's current input type. For example, KVK gives a
        /// digits-only keyboard, ON also allows a decimal point, and CRN gives a text keyboard with
        /// capitals and no suggestions.
        /// </summary>
        private void SetCorrectInputTypeForCocField(CocNumberType cocNumberType)
        {
            switch (cocNumberType)
            {
                case CocNumberType.KVK:
                    CocEditText.InputType = InputTypes.ClassNumber;
                    break;

                case CocNumberType.CRN:
                    CocEditText.InputType = InputTypes.ClassText | InputTypes.TextVariationFilter | InputTypes.TextFlagCapCharacters | InputTypes.TextFlagNoSuggestions;
                    break;

                case CocNumberType.ON:
                    CocEditText.InputType = InputTypes.ClassNumber | InputTypes.NumberFlagDecimal;
                    break;
            }
        }

        private void HandleSkipButtonClicked()
        {
            OnboardingActivity.HandleSubmit(true);
        }

        private void HandleSubmit(Contractor contractor)
        {
            OnboardingActivity.HandleSubmit(false);
        }

        #endregion
    }
}
