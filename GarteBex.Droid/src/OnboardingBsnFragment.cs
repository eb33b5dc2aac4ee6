/*
 * Runs the onboarding step where the user types a number and accepts an agreement before
 * submitting. The fragment inflates its layout, fills its control properties, creates a fresh view
 * model, and inside WhenActivated sets up bindings and subscriptions that are all disposed when
 * the view deactivates. The active country from LocalizationManager picks the keyboard type of the
 * number field. Each checkbox change runs the view model's ToggleAgreed command, and each result
 * of Submit hands control to the hosting onboarding activity.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using ReactiveUI;
using ReactiveUI.AndroidX;
using View = Android.Views.View;
using GarteBex.Mobile;

namespace GarteBex.Droid
{
    public class OnboardingBsnFragment : BaseOnboardingFragment<OnboardingBsnViewModel>
    {
        TextView TitleTextView { get; set; }
        TextView TextTextView { get; set; }
        CheckBox AgreementCheckBox { get; set; }
        TextView AgreementTextView { get; set; }
        Button SubmitButton { get; set; }
        DefaultTextInputLayout BsnNumberDefaultTextInputLayout { get; set; }
        DefaultEditText BsnNumberEditText { get; set; }
        DefaultButton MoreInfoButton { get; set; }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.page_onboarding_bsn, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Must run before the bindings below, which read these control properties and would
            // otherwise find them null.
            this.WireUpControls(view);
            // A new view model is made each time the view is created, so entered values do not
            // survive view recreation.
            this.ViewModel = new OnboardingBsnViewModel();

            this.WhenActivated(d =>
                {
                    this.OneWayBind(this.ViewModel, vm => vm.Title, v => v.TitleTextView.Text).DisposeWith(d);
                    this.OneWayBind(this.ViewModel, vm => vm.Text, v => v.TextTextView.Text).DisposeWith(d);

                    // WhenAnyValue emits the current country on activation and again on every
                    // change, so the input type tracks country switches; null countries are
                    // dropped here.
                    LocalizationManager.Instance
                        .WhenAnyValue(lm => lm.ActiveCountry)
                        .Where(c => c != null)
                        .Select(c => c.BsnNumberType)
                        .Subscribe(SetCorrectInputTypeForBsnField)
                        .DisposeWith(d);

                    // Two-way binding: typed text updates vm.Bsn and changes to vm.Bsn update the
                    // field.
                    this.Bind(this.ViewModel, vm => vm.Bsn, v => v.BsnNumberEditText.Text).DisposeWith(d);
                    this.OneWayBind(this.ViewModel, vm => vm.BsnNumberLabel, v => v.BsnNumberDefaultTextInputLayout.Hint).DisposeWith(d);

                    Observable.FromEventPattern(
                            h => this.MoreInfoButton.Click += h,
                            h => this.MoreInfoButton.Click -= h)
                        .Subscribe(_ => HandleMoreInfoButtonClicked())
                        .DisposeWith(d);

                    this.OneWayBind(this.ViewModel, vm => vm.AgreementText, v => v.AgreementTextView.Text).DisposeWith(d);
                    // SelectUnit discards the checked state, so the view model flips its own flag
                    // on each change rather than reading the checkbox value.
                    Observable.FromEventPattern<CompoundButton.CheckedChangeEventArgs>(
                            h => this.AgreementCheckBox.CheckedChange += h,
                            h => this.AgreementCheckBox.CheckedChange -= h)
                        .SelectUnit()
                        .InvokeCommand(this.ViewModel.ToggleAgreed)
                        .DisposeWith(d);

                    this.BindCommand(this.ViewModel, vm => vm.Submit, v => v.SubmitButton).DisposeWith(d);
                    // Fires once per value the Submit command produces; the Contractor value
                    // itself is not used by HandleSubmit.
                    this.ViewModel.Submit.Subscribe(HandleSubmit).DisposeWith(d);
                });
        }

        public override void OnResume()
        {
            base.OnResume();
            // Runs on every resume, including after the info modal closes.
            AnalyticsHelper.TrackScreen(Screen.OnboardingBsn, this.ToString());
        }

        private void SetCorrectInputTypeForBsnField(BsnNumberType? bsnNumberType)
        {
            if (bsnNumberType == null)
                return;

            // Any other number type leaves the current input type unchanged.
            switch (bsnNumberType)
            {
                case BsnNumberType.BSN:
                    this.BsnNumberEditText.InputType = InputTypes.ClassNumber;
                    break;

                case BsnNumberType.NINO:
                    // Letter-and-digit input, shown in capitals with keyboard suggestions turned
                    // off.
                    this.BsnNumberEditText.InputType = InputTypes.ClassText
                        | InputTypes.TextVariationFilter
                        | InputTypes.TextFlagCapCharacters
                        | InputTypes.TextFlagNoSuggestions;
                    break;
            }
        }

        private void HandleSubmit(Contractor contractor)
        {
            this.OnboardingActivity.HandleSubmit(alternativeBranch: false);
        }

        private void HandleMoreInfoButtonClicked()
        {
            // With no active country the title passed is null.
            var imgBsn = new InfoModalFragment(
                this.Activity,
                this.OnboardingActivity.ContentFrame,
                LocalizationManager.Instance.ActiveCountry?.BsnNumberType.GetLabel(),
                "BsnInfoModal_TextLabel".Translate()
            );
            imgBsn.Show(base.Activity.SupportFragmentManager, imgBsn.Tag);
        }
    }
}
