/*
 * Shows the declaration screen for one job, where the contractor reports worked hours, a no-show,
 * additional expenses, a review and a payout preference. The job arrives as JSON in the launching
 * intent built by CreateIntent. The Job property deserializes it on first access, and OnCreate
 * hands it to a JobDeclarationViewModel. Inside WhenActivated, view model properties are bound to
 * the views, view events write values back or invoke commands, and the pickers and dialogs store
 * their results directly in the view model. Section visibility follows the no-show state, client
 * settings and a feature flag, and a submitted declaration or no-show closes the screen.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Widget;
using Android.Views;
using Android.Text;
using Android.Graphics;

using AndroidX.Core.Content;
using AndroidX.Fragment.App;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Disposables;
using System.Linq.Expressions;

using Newtonsoft.Json;

using ReactiveUI;

using GarteBex.Mobile;
using Pririrex.Xamarin.Text.Droid;
using FFImageLoading;

using Extensions = Pririrex.Xamarin.Text.Droid.Extensions;

namespace GarteBex.Droid
{
	[Activity(Theme = "@style/Theme.GarteBex.StatusBar", WindowSoftInputMode = SoftInput.AdjustResize)]
    public class JobDeclarationActivity : BaseJobActivity<JobDeclarationViewModel>
    {
        /// <summary>
        /// Intent extra key shared by CreateIntent, which writes the serialized job, and the Job
        /// getter, which reads it back.
        /// </summary>
        protected const string JobExtra = "job";

        /// <summary>
        /// Cache for the deserialized job; stays null until the Job getter first runs, then holds
        /// that same instance.
        /// </summary>
        protected Job _job;

		private ImageView HeaderImageView { get; set; }
		private View HeaderImageGradientView { get; set; }
		private ImageButton BackButton { get; set; }
		private LinearLayout StatusView { get; set; }
		private TextView StatusTextView { get; set; }
		private TextView StatusDescriptionTextView { get; set; }
		private DefaultButton SubstituteRequestInfoButton { get; set; }
		private TextView ClientCompanyNameTextView { get; set; }
		private TextView TitleTextView { get; set; }
		private TextView DateTextView { get; set; }
		private TextView TimeTextView { get; set; }
		private TextView ShiftIndicatorTextView { get; set; }
		private TextView LocationTextView { get; set; }
		private TextView HourlyRateTextView { get; set; }
		private LinearLayout NoShowWrapperLayout { get; set; }
		private DefaultSwitch NoShowSwitch { get; set; }
		private LinearLayout HoursAndReviewRows { get; set; }
		private TextView StartAtDateTextView { get; set; }
		private TextView EndAtDateTextView { get; set; }
		private TextView BreakTimeTextView { get; set; }
		private TextView TotalTimeTextView { get; set; }
		private EditText CommentEditText { get; set; }
		private LinearLayout AdditionalExpensesHeaderLinearLayout { get; set; }
		private ImageView AdditionalExpensesMoreInfoImageView { get; set; }
		private LinearLayout AdditionalExpensesSwitchWrapperLayout { get; set; }
		private DefaultSwitch AdditionalExpensesSwitch { get; set; }
		private LinearLayout AdditionalExpensesWrapperLayout { get; set; }
		private DefaultTextView AdditionalExpensesAmountTitleTextView { get; set; }
		private TextView AdditionalExpensesAmountCurrencySymbolTextView { get; set; }
		private EditText AdditionalExpensesAmountIntegralPartEditText { get; set; }
		private TextView AdditionalExpensesAmountNumberDecimalSeparatorTextView { get; set; }
		private EditText AdditionalExpensesAmountFractionalPartEditText { get; set; }
		private EditText AdditionalExpensesRemarkEditText { get; set; }
		private TextView AdditionalExpensesRemarkErrorTextView { get; set; }
		private TextView ReviewTitleTextView { get; set; }
		private StarView ReviewScoreStarView { get; set; }
		private EditText ReviewRemarkEditText { get; set; }
		private LinearLayout ButtonWrapperLayout { get; set; }
		private Button SubmitButton { get; set; }
		private LinearLayout PayoutPreferencesRows { get; set; }
		private TextView PayoutPreferenceTitleTextView { get; set; }
		private TextView PayoutPreferenceDisabledTextView { get; set; }
		private RadioGroup PayoutPreferenceRadioGroup { get; set; }
		private RadioButton PayoutAfterClientPaidInvoiceRadioButton { get; set; }
		private RadioButton PayoutPreferenceWithinDaysGuaranteeRadioButton { get; set; }
		private DefaultTextView PayoutPreferenceWithinDaysGuaranteeSubTextView { get; set; }
		private ImageView PayoutTermInfoImageView { get; set; }

		/// <summary>
		/// Hides the base CreateIntent with 'new'. The job travels as a JSON string, so the Job
		/// getter must deserialize it with the same serializer.
		/// </summary>
		public static new Intent CreateIntent(Context context, Job job)
		{
			var intent = new Intent(context, typeof(JobDeclarationActivity));
			intent.PutExtra(JobExtra, JsonConvert.SerializeObject(job));
			
			return intent;
		}

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			// Inflating the layout must come before WireUpControls and FindViewById, or the view
			// lookups have nothing to find.
			SetContentView(Resource.Layout.activity_job_declaration);
			this.WireUpControls();

			// Looked up by its resource id after WireUpControls; UpdateHeaderImageView toggles it
			// and would fail if it stayed null.
			HeaderImageGradientView = FindViewById<View>(Resource.Id.header_image_gradient_view);

			// This is the first read of Job, so the intent extra is deserialized here and a
			// missing extra throws during creation.
			ViewModel = new JobDeclarationViewModel(Job);

			// Invisible rather than Gone, so the indicator still takes up its layout space.
			ShiftIndicatorTextView.Visibility = ViewStates.Invisible;

			// Fills the fixed labels around the two amount fields from the current culture, e.g.
			// the integral "12", separator "," and fractional "50" read as 12,50.
			AdditionalExpensesAmountCurrencySymbolTextView.Text = CultureHelper.CurrencySymbol;
			AdditionalExpensesAmountNumberDecimalSeparatorTextView.Text = CultureHelper.NumberDecimalSeparator;
			PayoutAfterClientPaidInvoiceRadioButton.Text = "JobDeclaration_PayoutPreferenceAfterClientPaidInvoiceButton".Translate();

			ReviewScoreStarView.ButtonsEnabled = true;

			// Makes the translated link phrase inside the sub text clickable, invoking
			// OpenDeedOfAssignment, and colours it orange. The same translated phrase is passed to
			// both calls so that both styles target the same span of text.
			var payoutPreferenceWithinDaysGuaranteeSubText = TextStyler.StyleText(PayoutPreferenceWithinDaysGuaranteeSubTextView.Text)
				.WithLineSpacing(0.75F)
				.WithClickAction((_) => ViewModel.InvokeCommand(ViewModel.OpenDeedOfAssignment, Unit.Default), false, "PayoutPreference_WithinDaysGuaranteeSubTextLink".Translate())
				.WithColor(new Color(ContextCompat.GetColor(this, Resource.Color.orange)), "PayoutPreference_WithinDaysGuaranteeSubTextLink".Translate());

			Extensions.SetStyledText(PayoutPreferenceWithinDaysGuaranteeSubTextView, payoutPreferenceWithinDaysGuaranteeSubText);

			// Only the VAT phrase inside the title is shrunk to text size 10; the rest keeps the
			// view's own appearance.
			var additionalExpensesAmountTitleText = TextStyler.StyleText(AdditionalExpensesAmountTitleTextView.Text)
				.WithTextAppearance(new TextAppearanceStyle { TextSize = 10 }, "Declaration_AdditionalExpensesVat".Translate());

			Extensions.SetStyledText(AdditionalExpensesAmountTitleTextView, additionalExpensesAmountTitleText);

			// Everything registered on d is disposed when the activity deactivates, so bindings
			// and event subscriptions do not outlive the visible screen.
			this.WhenActivated(d =>
			{
				// Reloads the header image each time the job's client changes, including the first
				// value on activation.
				this.WhenAnyValue(v => v.ViewModel.Job.Client)
					.Subscribe(UpdateHeaderImageView)
					.DisposeWith(d);

				BackButton.Events().Click
					.Subscribe(_ => SupportFinishAfterTransition())
					.DisposeWith(d);

				// The whole status block follows the substitute request flag, not just the info
				// button inside it.
				this.OneWayBind(ViewModel, vm => vm.ShowSubstituteRequestInfoButton, v => v.StatusView.Visibility, show => show ? ViewStates.Visible : ViewStates.Gone)
					.DisposeWith(d);

				this.OneWayBind(ViewModel, vm => vm.Job.JobStatusString, v => v.StatusTextView.Text)
					.DisposeWith(d);

				// Visibility and text come from the same property: a null or empty description
				// hides the view, and any other value is shown by the next binding.
				this.OneWayBind(ViewModel, vm => vm.Job.JobStatusDescriptionString, v => v.StatusDescriptionTextView.Visibility, status => string.IsNullOrEmpty(status) ? ViewStates.Gone : ViewStates.Visible)
					.DisposeWith(d);

				this.OneWayBind(ViewModel, vm => vm.Job.JobStatusDescriptionString, v => v.StatusDescriptionTextView.Text)
					.DisposeWith(d);

				this.OneWayBind(ViewModel, vm => vm.Job.Client.CompanyName, v => v.ClientCompanyNameTextView.Text)
					.DisposeWith(d);

				this.OneWayBind(ViewModel, vm => vm.Job.Title, v => v.TitleTextView.Text)
					.DisposeWith(d);

				this.OneWayBind(ViewModel, vm => vm.Job.DateString, v => v.DateTextView.Text)
					.DisposeWith(d);

				this.OneWayBind(ViewModel, vm => vm.Job.TimeRangeString, v => v.TimeTextView.Text)
					.DisposeWith(d);

				this.OneWayBind(ViewModel, vm => vm.Job.Address.City, v => v.LocationTextView.Text)
					.DisposeWith(d);

				this.OneWayBind(ViewModel, vm => vm.Job.HourlyRateStringShort, v => v.HourlyRateTextView.Text)
					.DisposeWith(d);

				this.OneWayBind(ViewModel, vm => vm.PayoutPreferenceWithinDaysGuaranteeText, v => v.PayoutPreferenceWithinDaysGuaranteeRadioButton.Text)
					.DisposeWith(d);

				this.OneWayBind(ViewModel, vm => vm.ShowDeedOfAssignment, v => v.PayoutPreferenceWithinDaysGuaranteeSubTextView.Visibility, show => show ? ViewStates.Visible : ViewStates.Gone)
					.DisposeWith(d);

				this.OneWayBind(ViewModel, vm => vm.PayoutPreferenceTitle, v => v.PayoutPreferenceTitleTextView.Text)
					.DisposeWith(d);

				// This binding and the next one read the same flag with opposite mappings, so
				// exactly one of the radio group and the disabled text is visible.
				this.OneWayBind(ViewModel, vm => vm.ShowPayoutPreferenceButtons, v => v.PayoutPreferenceRadioGroup.Visibility, show => show ? ViewStates.Visible : ViewStates.Gone)
					.DisposeWith(d);

				this.OneWayBind(ViewModel, vm => vm.ShowPayoutPreferenceButtons, v => v.PayoutPreferenceDisabledTextView.Visibility, show => show ? ViewStates.Gone : ViewStates.Visible)
					.DisposeWith(d);

				// A no-show already recorded on the job (NoShowAt set) hides the switch row and
				// the submit buttons through HandleNoShowChanged.
				this.WhenAnyValue(v => v.ViewModel.Job.ContractorData.NoShowAt)
					.Select(noShow => noShow != null)
					.Subscribe(HandleNoShowChanged)
					.DisposeWith(d);

				// The switch state is ORed with a recorded NoShowAt, so a job that already has a
				// no-show keeps the no-show layout even while NoShow is false.
				this.WhenAnyValue(v => v.ViewModel.NoShow)
					.Select(noShowSelected => noShowSelected || ViewModel.Job.ContractorData?.NoShowAt != null)
					.Subscribe(HandleNoShowSwitchChanged)
					.DisposeWith(d);

				// Reads StartAtDate.Value directly, so the binding expects the view model to hold
				// a start date here; the same holds for EndAtDate below.
				this.OneWayBind(ViewModel, vm => vm.StartAtDate.Value, v => v.StartAtDateTextView.Text, dateTime => dateTime.ToString(CultureHelper.DateTimeFormatSimple))
					.DisposeWith(d);

				this.OneWayBind(ViewModel, vm => vm.EndAtDate.Value, v => v.EndAtDateTextView.Text, dateTime => dateTime.ToString(CultureHelper.DateTimeFormatSimple))
					.DisposeWith(d);

				this.OneWayBind(ViewModel, vm => vm.BreakDuration, v => v.BreakTimeTextView.Text, duration => duration.ToFormattedTime(true))
					.DisposeWith(d);

				this.OneWayBind(ViewModel, vm => vm.TotalTime, v => v.TotalTimeTextView.Text)
					.DisposeWith(d);

				this.Bind(ViewModel, vm => vm.Comment, v => v.CommentEditText.Text)
					.DisposeWith(d);

				// Moves to the main thread before the handler changes view visibility.
				this.WhenAnyValue(v => v.ViewModel.AdditionalExpenses)
					.ObserveOn(RxApp.MainThreadScheduler)
					.Subscribe(HandleAdditionalExpensesSwitchUpdated)
					.DisposeWith(d);

				// The amount is edited as two separate strings, integral and fractional part, each
				// bound two ways to its own view model property.
				this.Bind(ViewModel, vm => vm.AdditionalExpensesAmountIntegralPart, v => v.AdditionalExpensesAmountIntegralPartEditText.Text)
					.DisposeWith(d);

				this.Bind(ViewModel, vm => vm.AdditionalExpensesAmountFractionalPart, v => v.AdditionalExpensesAmountFractionalPartEditText.Text)
					.DisposeWith(d);

				this.Bind(ViewModel, vm => vm.AdditionalExpensesRemark, v => v.AdditionalExpensesRemarkEditText.Text)
					.DisposeWith(d);

				this.OneWayBind(ViewModel, vm => vm.ShowAdditionalExpensesRemarkError, v => v.AdditionalExpensesRemarkErrorTextView.Visibility, show => show ? ViewStates.Visible : ViewStates.Gone)
					.DisposeWith(d);

				this.OneWayBind(ViewModel, vm => vm.ReviewTitle, v => v.ReviewTitleTextView.Text)
					.DisposeWith(d);

				// Maps the int score to the star view's double? and back. A null view value
				// becomes 0, and Convert.ToInt32 rounds half to even, so 3.5 gives 4 and 2.5 gives
				// 2.
				this.Bind(ViewModel, vm => vm.ReviewScore, v => v.ReviewScoreStarView.Value, i => (double?)i, value => Convert.ToInt32(value.GetValueOrDefault()))
					.DisposeWith(d);

				this.Bind(ViewModel, vm => vm.ReviewRemark, v => v.ReviewRemarkEditText.Text)
					.DisposeWith(d);

				this.BindCommand(ViewModel,
					vm => vm.Submit,
					view => view.SubmitButton)
					.DisposeWith(d);

				// Reads Checked inside the event rather than the event args, so ViewModel.NoShow
				// always receives the switch's current state.
				NoShowSwitch
					.Events().CheckedChange
					.Select(_ => NoShowSwitch.Checked)
					.BindTo(this, view => view.ViewModel.NoShow)
					.DisposeWith(d);

				// The click only invokes ShowPaymentTermInfo; the dialog opens from that command's
				// output in the subscription below.
				PayoutTermInfoImageView
					.Events().Click
					.SelectUnit()
					.InvokeCommand(ViewModel.ShowPaymentTermInfo)
					.DisposeWith(d);

				// Show payment term info from current declared Job
				this.WhenAnyObservable(v => v.ViewModel.ShowPaymentTermInfo)
					.Subscribe(_ => ShowPayoutTermInfo())
					.DisposeWith(d);

				StartAtDateTextView.Events().Click
					.Subscribe(_ => HandleStartAtDateTextViewClick())
					.DisposeWith(d);

				EndAtDateTextView.Events().Click
					.Subscribe(_ => HandleEndAtDateTextViewClick())
					.DisposeWith(d);

				BreakTimeTextView.Events().Click
					.Subscribe(_ => HandleBreakTimeTextViewClick())
					.DisposeWith(d);

				// Either submit path closes the screen with the transition as soon as it emits.
				ViewModel.SubmitNoShow
					.Subscribe(_ => SupportFinishAfterTransition())
					.DisposeWith(d);

				ViewModel.SubmitDeclaration
					.Subscribe(_ => SupportFinishAfterTransition())
					.DisposeWith(d);

				// Keeps both radio buttons in step with the view model, including when the
				// preference is reset to null.
				this.WhenAnyValue(v => v.ViewModel.PayoutPreference)
					.Subscribe(HandlePayoutPreference)
					.DisposeWith(d);

				// Sets the preference only; the WhenAnyValue subscription above then updates the
				// Checked state of both buttons.
				PayoutAfterClientPaidInvoiceRadioButton.Events().Click
					.Subscribe(_ => ViewModel.PayoutPreference = PayoutPreference.AfterClientPaidInvoice)
					.DisposeWith(d);

				PayoutPreferenceWithinDaysGuaranteeRadioButton.Events().Click
					.Subscribe(_ => HandlePayoutPreferenceWithinDaysGuaranteeButtonClicked())
					.DisposeWith(d);

				// Same pattern as the no-show switch; the new value comes back through the
				// AdditionalExpenses subscription to update visibility.
				AdditionalExpensesSwitch
					.Events().CheckedChange
					.Select(_ => AdditionalExpensesSwitch.Checked)
					.BindTo(this, view => view.ViewModel.AdditionalExpenses)
					.DisposeWith(d);

				AdditionalExpensesMoreInfoImageView
					.Events().Click
					.Subscribe(_ => HandleJobDeclarationAdditionalExpensesMoreInfoButtonClicked())
					.DisposeWith(d);

				SubstituteRequestInfoButton
					.Events().Click
					.Subscribe(_ => ShowSubstituteRequestInfo())
					.DisposeWith(d);

				// Two-way, so a client change from either side reaches the favourite button's view
				// model and the job.
				this.Bind(ViewModel, vm => vm.Job.Client, v => v.ClientFavoriteButtonView.ViewModel.Client)
					.DisposeWith(d);
			});
		}

		/// <summary>
		/// Compares against each option separately, so a null preference unchecks both buttons.
		/// </summary>
		private void HandlePayoutPreference(PayoutPreference? payoutPreference)
		{
			PayoutAfterClientPaidInvoiceRadioButton.Checked = payoutPreference == PayoutPreference.AfterClientPaidInvoice;
			PayoutPreferenceWithinDaysGuaranteeRadioButton.Checked = payoutPreference == PayoutPreference.WithinDaysGuarantee;
		}

		protected override void OnResume()
        {
            base.OnResume();

            // Records the screen on every resume, not only on first creation.
            AnalyticsHelper.TrackScreen(Screen.JobDeclaration, this.ToString());
        }

        private void ShowPayoutTermInfo()
        {
            // Receives the job deserialized from this activity's intent.
            PaymentTermInfoFragment fragment = new PaymentTermInfoFragment(this, null, Job);

            fragment.Show(SupportFragmentManager, fragment.Tag);
        }

        private void ShowSubstituteRequestInfo()
        {
            SubstituteRequestInfoFragment fragment = new SubstituteRequestInfoFragment(this, null);

            fragment.Show(SupportFragmentManager, fragment.Tag);
        }

		private void HandleJobDeclarationAdditionalExpensesMoreInfoButtonClicked()
        {
            JobDeclarationAdditionalExpensesMoreInfoFragment fragment = new JobDeclarationAdditionalExpensesMoreInfoFragment(this, null, Job);

            fragment.Show(SupportFragmentManager, fragment.Tag);
        }

		private void HandleNoShowChanged(bool noShow)
		{
			// Assigns both layouts in one chained statement, so the no-show row and the button row
			// are always hidden or shown together.
			NoShowWrapperLayout.Visibility = ButtonWrapperLayout.Visibility = noShow ? ViewStates.Gone : ViewStates.Visible;
		}

		/// <summary>
		/// Hides the hours, review and payout rows for a no-show. Payout rows also stay hidden
		/// unless the payout guarantee feature flag is true, which defaults to false
		/// when absent.
		/// </summary>
		private void HandleNoShowSwitchChanged(bool noShow)
		{
			// Changing Checked raises CheckedChange, which the binding in OnCreate writes back
			// into ViewModel.NoShow.
			NoShowSwitch.Checked = noShow;
			HoursAndReviewRows.Visibility = noShow ? ViewStates.Gone : ViewStates.Visible;
			// Example: with noShow false and the flag true the rows show; with noShow true or the
			// flag false or absent they are hidden.
			PayoutPreferencesRows.Visibility = noShow || !GlobalDataManager.Instance.GlobalData.Settings.GetBoolValue(SettingsIdentifiers.FeatureFlagPayoutGuaranteeEnabled, false)
				? ViewStates.Gone : ViewStates.Visible;

			if (noShow)
			{
				AdditionalExpensesSwitchWrapperLayout.Visibility = ViewStates.Gone;
				AdditionalExpensesWrapperLayout.Visibility = ViewStates.Gone;
			}
			else
			{
				// On leaving the no-show state, restores the expense sections from the current
				// switch value instead of leaving them hidden.
				HandleAdditionalExpensesSwitchUpdated(ViewModel.AdditionalExpenses);
			}
		}

        /// <summary>
        /// The header and switch follow the client setting alone. The amount area needs both the
        /// setting and the switch: enabled and on shows it, enabled and off hides it, and disabled
        /// hides it whatever the switch says.
        /// </summary>
        private void HandleAdditionalExpensesSwitchUpdated(bool showAdditionalExpenses)
        {
			AdditionalExpensesHeaderLinearLayout.Visibility = ViewModel.Job.Client.AdditionalExpensesEnabled ? ViewStates.Visible : ViewStates.Gone;
			AdditionalExpensesSwitchWrapperLayout.Visibility = ViewModel.Job.Client.AdditionalExpensesEnabled ? ViewStates.Visible : ViewStates.Gone;
            AdditionalExpensesWrapperLayout.Visibility = (!showAdditionalExpenses || !ViewModel.Job.Client.AdditionalExpensesEnabled) ? ViewStates.Gone : ViewStates.Visible;
        }

        /// <summary>
        /// Chains two pickers. The chosen date is stored first, then the time picker opens seeded
        /// from that stored value and overwrites it with the full date and time.
        /// </summary>
        private void HandleStartAtDateTextViewClick()
        {
			DatePickerFragment.NewInstance(ViewModel.StartAtDate.Value, date =>
			{
				ViewModel.StartAtDate = date;

				TimePickerFragment.NewInstance(ViewModel.StartAtDate.Value, dateTime =>
				{
					ViewModel.StartAtDate = dateTime;
				})
				.Show(SupportFragmentManager, TimePickerFragment.TAG);

			}, null).Show(SupportFragmentManager, DatePickerFragment.TAG);
        }

        private void HandleEndAtDateTextViewClick()
        {
            // Same chain as the start picker, but passes ViewModel.StartAtDate as the third
            // argument where the start picker passes null.
            DatePickerFragment.NewInstance(ViewModel.EndAtDate.Value, date =>
            {
				ViewModel.EndAtDate = date;

				TimePickerFragment.NewInstance(ViewModel.EndAtDate.Value, dateTime =>
				{
					ViewModel.EndAtDate = dateTime;
				})
				.Show(SupportFragmentManager, TimePickerFragment.TAG);

			}, ViewModel.StartAtDate).Show(SupportFragmentManager, DatePickerFragment.TAG);
        }

        private void HandleBreakTimeTextViewClick()
        {
			// Seeded with the current break; the picked duration is written straight into the view
			// model, and the TextView updates through its binding.
			DurationPickerFragment fragment = new DurationPickerFragment(ViewModel.BreakDuration, breakDuration =>
			{
				ViewModel.BreakDuration = breakDuration;
			},
			this, null);

			fragment.Show(SupportFragmentManager, fragment.Tag);
		}

		private void UpdateHeaderImageView(Client client)
        {
            // Invisible keeps the layout space while hiding the gradient over the default artwork.
            HeaderImageGradientView.Visibility = client.IsDefaultBackgroundImage ? ViewStates.Invisible : ViewStates.Visible;

			if (!client.IsDefaultBackgroundImage)
			{
				// Remote image downsampled to 375x240 dip, with up to 3 retries 200 ms apart.
				ImageService.Instance.LoadUrl(client.BackgroundImage)
					.DownSampleInDip(375, 240)
					.Retry(3, 200)
					.Into(HeaderImageView);
			}
			else
			{
				// The fallback image depends on the client's highlighted jobs setting.
				var defaultBackgroundImageKey = client.HighlightedJobsEnabled ? "boomerang_background" : "job_default_background";

				ImageService.Instance.LoadCompiledResource(defaultBackgroundImageKey)
					.DownSampleInDip(375, 240)
					.Into(HeaderImageView);
			}
        }

		/// <summary>
		/// The preference is set before the dialog opens; cancelling the dialog resets it to null,
		/// so the radio buttons clear through HandlePayoutPreference.
		/// </summary>
		private void HandlePayoutPreferenceWithinDaysGuaranteeButtonClicked()
		{
			ViewModel.PayoutPreference = PayoutPreference.WithinDaysGuarantee;

			// Without factoring authorization the choice takes effect at once with no dialog.
			if (ViewModel.FactoringAuthorizationEnabled)
			{
				FactoringAuthorizationfragment fragment = new FactoringAuthorizationfragment(() =>
				{
					HandleCancelFactoringAuthorization();
				},
				this, null);

				fragment.Show(SupportFragmentManager, fragment.Tag);
			}
		}

		private void HandleCancelFactoringAuthorization()
		{
			// Null matches neither option in HandlePayoutPreference, so both radio buttons end up
			// unchecked.
			ViewModel.PayoutPreference = null;
		}

		private ClientFavoriteButtonView ClientFavoriteButtonView { get; set; }

		/// <summary>
		/// Deserializes the intent extra once and caches it in _job. Throws ArgumentNullException
		/// when the extra is absent, for example if the activity was started without CreateIntent.
		/// </summary>
		private Job Job
        {
            get
            {
                if (_job == null)
                {
                    string jobString = Intent.GetStringExtra(JobExtra);

                    if (jobString == null)
                    {
                        throw new ArgumentNullException(JobExtra, "You should pass a Job Extra");
                    }

                    _job = JsonConvert.DeserializeObject<Job>(jobString);
                }

                return _job;
            }
        }
    }
}
