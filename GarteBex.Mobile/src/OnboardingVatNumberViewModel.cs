/*
 * Backs the onboarding screen where the contractor enters a VAT number and, in countries that have
 * one, sees a small-business-scheme row. While the view is active, labels, placeholder and
 * visibility flags are derived from LocalizationManager's active country, and ContractorManager's
 * current contractor seeds VatNumber and SmallBusinessSchemeDate. Submit is enabled only when the
 * active country's VAT number type accepts VatNumber. It either hands back the stored contractor
 * unchanged or posts an update, and the resulting contractor is written back to ContractorManager
 * and logged to analytics. Failures are logged, tracked, and shown as a dialog.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Pririrex.Dialogs;
using ReactiveUI;
using Splat;
using Xamarin.Essentials;

namespace GarteBex.Mobile
{
	public class OnboardingVatNumberViewModel : ReactiveObject, IActivatableViewModel
	{
		#region Data

		/// <summary>
		/// Stays null until the user types or a contractor arrives; HandleCurrentContractorUpdated
		/// fills it only while it is still null.
		/// </summary>
		protected string _vatNumber;
		/// <summary>
		/// This helper and the other output-property helpers except _canSelectSmallBusinessScheme
		/// are assigned only inside WhenActivated through ToProperty(out ...), so their getters
		/// must not be read before the first activation.
		/// </summary>
		protected ObservableAsPropertyHelper<string> _title;
		protected ObservableAsPropertyHelper<string> _vatInfoText;
		protected ObservableAsPropertyHelper<string> _vatInfoTextLink;
		protected ObservableAsPropertyHelper<string> _vatInputPlaceholder;
		protected ObservableAsPropertyHelper<bool> _showSmallBusinessSchemeRow;
		protected ObservableAsPropertyHelper<string> _smallBusinessSchemeLabel;
		protected string _smallBusinessSchemeText;
		protected string _smallBusinessSchemeTextLink;
		/// <summary>
		/// A value means the scheme is on and null means off; HandleSmallBusinessSchemeDate picks
		/// the On or Off texts from this.
		/// </summary>
		protected DateTime? _smallBusinessSchemeDate;
		protected string _smallBusinessSchemeButtonText;
		/// <summary>
		/// Assigned in the constructor, unlike the other helpers, so it is available before
		/// activation.
		/// </summary>
		protected ObservableAsPropertyHelper<bool> _canSelectSmallBusinessScheme;
		protected ObservableAsPropertyHelper<string> _noVatButtonText;
		protected ObservableAsPropertyHelper<bool> _showNoVatButton;

		#endregion
		#region Properties

		public string VatNumber { get => _vatNumber; set => this.RaiseAndSetIfChanged(ref _vatNumber, value); }
		public string Title => _title.Value;
		public string VatInfoText => _vatInfoText.Value;
		public string VatInfoTextLink => _vatInfoTextLink.Value;
		public string VatInputPlaceholder => _vatInputPlaceholder.Value;
		public bool ShowSmallBusinessSchemeRow => _showSmallBusinessSchemeRow.Value;
		public string SmallBusinessSchemeLabel => _smallBusinessSchemeLabel.Value;
		/// <summary>
		/// These four settable properties are written by HandleSmallBusinessSchemeDate, and
		/// SmallBusinessSchemeDate is also written whenever the current contractor updates.
		/// </summary>
		public string SmallBusinessSchemeText { get => _smallBusinessSchemeText; set => this.RaiseAndSetIfChanged(ref _smallBusinessSchemeText, value); }
		public string SmallBusinessSchemeTextLink { get => _smallBusinessSchemeTextLink; set => this.RaiseAndSetIfChanged(ref _smallBusinessSchemeTextLink, value); }
		public DateTime? SmallBusinessSchemeDate { get => _smallBusinessSchemeDate; set => this.RaiseAndSetIfChanged(ref _smallBusinessSchemeDate, value); }
		public string SmallBusinessSchemeButtonText { get => _smallBusinessSchemeButtonText; set => this.RaiseAndSetIfChanged(ref _smallBusinessSchemeButtonText, value); }
		public bool CanSelectSmallBusinessScheme => _canSelectSmallBusinessScheme.Value;
		public string NoVatButtonText => _noVatButtonText.Value;
		public bool ShowNoVatButton => _showNoVatButton.Value;

		#endregion
		#region ReactiveCommands

		/// <summary>
		/// Emits the contractor to keep: either the unchanged stored one or the one returned by the
		/// update request.
		/// </summary>
		public readonly ReactiveCommand<Unit, Contractor> Submit;
		public readonly ReactiveCommand<Unit, Unit> ShowSmallBusinessScheme;
		public readonly ReactiveCommand<Unit, Unit> ShowVatInfo;

		#endregion
		#region ViewModel Activation

		public ViewModelActivator Activator { get; } = new ViewModelActivator();

		#endregion

		public OnboardingVatNumberViewModel()
		{
			// Re-evaluated only when VatNumber changes, against whichever country is active at
			// that moment; a country change alone does not recompute it.
			_canSelectSmallBusinessScheme = this.WhenAnyValue(vm => vm.VatNumber, (vat) => LocalizationManager.Instance.ActiveCountry.VatNumberType.IsValidVatNumber(vat)).ToProperty(this, vm => vm.CanSelectSmallBusinessScheme);

			// Uses the same validity check as CanSelectSmallBusinessScheme. Subscribing
			// ThrownExceptions keeps failures from reaching ReactiveUI's default exception
			// handler.
			Submit = ReactiveCommand.CreateFromObservable(DoSubmit, this.WhenAnyValue(vm => vm.VatNumber, HasValidInputField), RxApp.MainThreadScheduler);
			Submit.IsExecuting.Subscribe(OnSubmitIsExecuting);
			Submit.ThrownExceptions.Subscribe(OnSubmitThrownExceptions);
			Submit.Subscribe(OnSubmit);

			// Both link commands have no canExecute, so they are always enabled.
			ShowSmallBusinessScheme = ReactiveCommand.CreateFromTask(HandleShowSmallBusinessScheme, null, RxApp.MainThreadScheduler);
			ShowVatInfo = ReactiveCommand.CreateFromTask(HandleShowVatInfo, null, RxApp.MainThreadScheduler);

			// Everything subscribed here is disposed on deactivation, and the ToProperty helpers
			// are recreated on each activation.
			this.WhenActivated((CompositeDisposable d) =>
			{
				// Null contractors are filtered out so HandleCurrentContractorUpdated can read
				// their fields directly.
				ContractorManager.Instance.WhenAnyValue(vm => vm.CurrentContractor)
					.Where(c => c != null)
					.Subscribe(HandleCurrentContractorUpdated)
					.DisposeWith(d);

				// Each pipeline from here on maps the active country to one value; a null country
				// is skipped, so the property keeps its last value, or its default before the
				// first country.
				LocalizationManager.Instance
					.WhenAnyValue(lm => lm.ActiveCountry)
					.Where(c => c != null)
					.Select(c => c.VatNumberType.GetTitleLabel())
					.ToProperty(this, vm => vm.Title, out _title)
					.DisposeWith(d);

				LocalizationManager.Instance
					.WhenAnyValue(lm => lm.ActiveCountry)
					.Where(c => c != null)
					.Select(c => c.VatNumberType.GetVatInfoText())
					.ToProperty(this, vm => vm.VatInfoText, out _vatInfoText)
					.DisposeWith(d);

				LocalizationManager.Instance
					.WhenAnyValue(lm => lm.ActiveCountry)
					.Where(c => c != null)
					.Select(c => c.VatNumberType.GetVatInfoTextLink())
					.ToProperty(this, vm => vm.VatInfoTextLink, out _vatInfoTextLink)
					.DisposeWith(d);

				LocalizationManager.Instance
					.WhenAnyValue(lm => lm.ActiveCountry)
					.Where(c => c != null)
					.Select(c => c.VatNumberType.GetLabel())
					.ToProperty(this, vm => vm.VatInputPlaceholder, out _vatInputPlaceholder)
					.DisposeWith(d);

				LocalizationManager.Instance
					.WhenAnyValue(lm => lm.ActiveCountry)
					.Where(c => c != null)
					.Select(c => c.VatNumberType.GetNoVatButtonText())
					.ToProperty(this, vm => vm.NoVatButtonText, out _noVatButtonText)
					.DisposeWith(d);

				// The row is shown only when the country defines a small business scheme type.
				LocalizationManager.Instance
					.WhenAnyValue(lm => lm.ActiveCountry)
					.Where(c => c != null)
					.Select(c => c.SmallBusinessSchemeType.HasValue)
					.ToProperty(this, vm => vm.ShowSmallBusinessSchemeRow, out _showSmallBusinessSchemeRow)
					.DisposeWith(d);

				LocalizationManager.Instance
					.WhenAnyValue(lm => lm.ActiveCountry)
					.Where(c => c != null)
					.Select(c => c.SmallBusinessSchemeType.GetTitleLabel())
					.ToProperty(this, vm => vm.SmallBusinessSchemeLabel, out _smallBusinessSchemeLabel)
					.DisposeWith(d);

				// CombineLatest fires once both sources have emitted, which happens at once
				// because WhenAnyValue emits the current value on subscribe. Countries without a
				// scheme type are dropped. Example: a date with a scheme country yields the On
				// texts; a null date yields the Off texts.
				this.WhenAnyValue(vm => vm.SmallBusinessSchemeDate)
					.CombineLatest(LocalizationManager.Instance.WhenAnyValue(cm => cm.ActiveCountry), (DateTime? smallBusinessSchemeDate, AppCountry activeCountry) => (smallBusinessSchemeDate, activeCountry))
					.Where(t => t.activeCountry != null && t.activeCountry.SmallBusinessSchemeType.HasValue)
					.Subscribe(HandleSmallBusinessSchemeDate)
					.DisposeWith(d);

				// The no-VAT button is shown when the country's VatNumber onboarding step has an
				// alternative step.
				LocalizationManager.Instance
					.WhenAnyValue(lm => lm.ActiveCountry)
					.Where(c => c != null)
					.Select(c => c.OnboardingManager.Steps.FirstOrDefault(s => s.Identifier == OnboardingStepIdentifier.VatNumber).AlternativeStepIdentifier.HasValue)
					.ToProperty(this, vm => vm.ShowNoVatButton, out _showNoVatButton)
					.DisposeWith(d);
			});
		}

		private void HandleCurrentContractorUpdated(Contractor contractor)
		{
			// A number the user already typed wins, but the scheme date is always replaced by the
			// contractor's. Example: typed "X" stays, while the date resets on each contractor
			// update.
			VatNumber = VatNumber ?? contractor.VatNumber;
			SmallBusinessSchemeDate = contractor.SmallBusinessScheme;
		}

		private IObservable<Contractor> DoSubmit()
		{
			var contractor = ContractorManager.Instance.CurrentContractor;

			// When nothing changed, no request is sent, but Observable.Return still emits, so
			// OnSubmit and its analytics run.
			if(contractor.VatNumber == VatNumber && contractor.SmallBusinessScheme == SmallBusinessSchemeDate)
			{
				return Observable.Return(contractor);
			}

			// Every other business field is copied from the stored contractor; only VatNumber and
			// SmallBusinessSchemeDate come from this screen.
			return GarteBexRestService.Instance.PostUpdateContractor(new PostUpdateContractor(new BusinessInformation(contractor.CompanyName, contractor.CocNumber, VatNumber, contractor.PayoutMethod, contractor.PayoutNumber, contractor.SortCode, contractor.AccountNumber, SmallBusinessSchemeDate, contractor.VatInvoiceNumber)));
		}

		private void OnSubmitIsExecuting(bool isExecuting)
		{
			// IsExecuting turns false after failures too, so the loading dialog is dismissed
			// either way.
			if(isExecuting)
			{
				Dialogs.Instance.ShowLoading(AppResources.Global_Saving.FormatAppResource());
			}
			else
			{
				Dialogs.Instance.Dismiss();
			}
		}

		private void OnSubmitThrownExceptions(Exception exception)
		{
			this.Log().Warn(exception, "Error while updating VAT number");
			CrashesHelper.TrackError(exception);

			// A queued verification gets its own country-specific alert and skips the generic
			// error path.
			if(exception is GarteBexRestRequestException ex && ex.HasErrorOfType(ExceptionIdentifier.VatVerificationQueued))
			{
				Dialogs.Instance.ShowAlert(LocalizationManager.Instance.ActiveCountry.VatNumberType.GetVatVerificationQueuedTitle(), LocalizationManager.Instance.ActiveCountry.VatNumberType.GetVatVerificationQueuedDescription(), "Ok");
				return;
			}

			ExceptionHelper.ShowAssertionOrGenericError(exception, LocalizationManager.Instance.ActiveCountry.VatNumberType.GetLabel());
		}

		/// <summary>
		/// Assigning the contractor re-triggers HandleCurrentContractorUpdated while the view is
		/// active.
		/// </summary>
		private void OnSubmit(Contractor contractor)
		{
			ContractorManager.Instance.CurrentContractor = contractor;

			AnalyticsHelper.SetUserProperty("HasVatNumber", true.ToString());
			AnalyticsHelper.TrackEvent("entered_vat_number");
			FacebookHelper.LogEvent("entered_vat_number", true);
			BranchHelper.LogEvent("entered_vat_number", true);
		}

		/// <summary>
		/// Reads the active country at call time and assumes it is non-null.
		/// </summary>
		private bool HasValidInputField(string vatNumber)
		{
			return LocalizationManager.Instance.ActiveCountry.VatNumberType.IsValidVatNumber(vatNumber);
		}

		private void HandleSmallBusinessSchemeDate((DateTime? smallBusinessSchemeDate, AppCountry activeCountry) t)
		{
			SmallBusinessSchemeText = t.smallBusinessSchemeDate.HasValue ? t.activeCountry.SmallBusinessSchemeType.GetSmallBusinessSchemeOnText() : t.activeCountry.SmallBusinessSchemeType.GetSmallBusinessSchemeOffText();
			// The link text is the same whether the scheme is on or off.
			SmallBusinessSchemeTextLink = t.activeCountry.SmallBusinessSchemeType.GetSmallBusinessSchemeCheckboxTextLink();
			SmallBusinessSchemeButtonText = t.smallBusinessSchemeDate.HasValue ? t.activeCountry.SmallBusinessSchemeType.GetSmallBusinessSchemeOnButtonText() : t.activeCountry.SmallBusinessSchemeType.GetSmallBusinessSchemeOffButtonText();
		}

		private async Task HandleShowSmallBusinessScheme()
		{
			AnalyticsHelper.TrackEvent("show_small_business_scheme");
			// The URL is read from global settings on each call.
			await BrowserHelper.OpenUrl(GlobalDataManager.Instance.GlobalData.Settings.GetStringValue(SettingsIdentifiers.SmallBusinessSchemeURL), BrowserLaunchMode.SystemPreferred);
		}

		private async Task HandleShowVatInfo()
		{
			AnalyticsHelper.TrackEvent("show_vat_info");
			await BrowserHelper.OpenUrl(GlobalDataManager.Instance.GlobalData.Settings.GetStringValue(SettingsIdentifiers.VatInfoURL), BrowserLaunchMode.SystemPreferred);
		}
	}
}
