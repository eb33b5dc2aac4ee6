/*
 * A start-screen view model that fills its label and button texts from app resources when it is
 * activated. It derives Country from the localization manager's active country and turns it into
 * the translated country button text. Whenever an active-country-and-language update is published,
 * it re-reads every text. The subscriptions are tied to the activation and disposed on
 * deactivation.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using ReactiveUI;

namespace GarteBex.Mobile
{
	public class StartViewModel : ReactiveObject, IActivatableViewModel
	{
		protected ObservableAsPropertyHelper<CountryIdentifier> _country;
		protected bool _showCountrySelect;
		protected string _selectCountryLabel;
		protected string _selectCountryButtonText;
		protected string _registerButtonText;
		protected string _loginButtonText;

		public CountryIdentifier Country => _country.Value;

		public bool ShowCountrySelect
		{
			get => _showCountrySelect;
			set => this.RaiseAndSetIfChanged(ref _showCountrySelect, value);
		}
		
		public string SelectCountryLabel
		{
			get => _selectCountryLabel;
			set => this.RaiseAndSetIfChanged(ref _selectCountryLabel, value);
		}
		
		public string SelectCountryButtonText
		{
			get => _selectCountryButtonText;
			set => this.RaiseAndSetIfChanged(ref _selectCountryButtonText, value);
		}

		public string RegisterButtonText
		{
			get => _registerButtonText;
			set => this.RaiseAndSetIfChanged(ref _registerButtonText, value);
		}
		
		public string LoginButtonText
		{
			get => _loginButtonText;
			set => this.RaiseAndSetIfChanged(ref _loginButtonText, value);
		}
		
		public ViewModelActivator Activator { get; } = new ViewModelActivator();

		public StartViewModel()
		{
			this.WhenActivated(d =>
			{
				// The country picker is shown only when more than one country is configured.
				ShowCountrySelect = App.Config.Countries.Count > 1;
				SelectCountryLabel = StringExtensions.FormatAppResource(AppResources.Start_CountrySelectTitle);
				RegisterButtonText = StringExtensions.FormatAppResource(AppResources.Start_RegisterButtonTitle);
				LoginButtonText = StringExtensions.FormatAppResource(AppResources.Start_LoginButtonTitle);
				
				// Null active countries are filtered out, so Country keeps its last value until a
				// non-null country arrives.
				LocalizationManager.Instance
					.WhenAnyValue(lm => lm.ActiveCountry)
					.Where(c => c != null)
					.Select(c => c.Identifier)
					.ToProperty(this, vm => vm.Country, result: out _country)
					.DisposeWith(d);

				// The default identifier is skipped. Otherwise the resource key is built from the
				// identifier's string form, as in "Country_" followed by that name.
				this.WhenAnyValue(view => view.Country)
					.Where(c => c != default(CountryIdentifier))
					.Select(c => CultureExtensions.Translate(string.Format("Country_{0}", c)))
					.BindTo(this, vm => vm.SelectCountryButtonText)
					.DisposeWith(d);
				
				// Events are observed on the main scheduler, so the property changes below raise
				// their notifications on the UI thread.
				MessageBus.Current.Listen<ActiveCountryAndLanguageUpdatedEvent>().ObserveOn(RxApp.MainThreadScheduler).Subscribe(_ =>
				{
					HandleActiveCountryAndLanguageUpdated();
				})
				.DisposeWith(d);
			});
		}
		
		/// <summary>
		/// Uses the Country value current at the time of the event to rebuild the button text.
		/// </summary>
		private void HandleActiveCountryAndLanguageUpdated()
		{
			SelectCountryLabel = StringExtensions.FormatAppResource(AppResources.Start_CountrySelectTitle);
			SelectCountryButtonText = CultureExtensions.Translate(string.Format("Country_{0}", Country));
			RegisterButtonText = StringExtensions.FormatAppResource(AppResources.Start_RegisterButtonTitle);
			LoginButtonText = StringExtensions.FormatAppResource(AppResources.Start_LoginButtonTitle);
		}
	}
}
