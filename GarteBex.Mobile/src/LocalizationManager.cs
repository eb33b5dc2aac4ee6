/*
 * Tracks the app's active country and language, restores them from Preferences and applies the
 * language's culture. Init reads the stored country id (0 if none) and calls SetCountry, which
 * resolves the country from App.Config, resolves the stored language through a fallback chain and
 * saves the country. Whenever both values are non-null and either changes, the constructor's
 * subscription sets the default thread culture and AppResources.Culture on the main thread and
 * posts ActiveCountryAndLanguageUpdatedEvent. SetLanguage saves the choice and, only when the
 * resolved identifier differs, assigns it and raises OnActiveLanguageUpdated.
 */
using System.Globalization;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Splat;
using ReactiveUI;
using System;
using Xamarin.Essentials;

namespace GarteBex.Mobile
{
    public class LocalizationManager : ReactiveObject
    {
        /// <summary>
        /// Preference keys whose values are the country and language enums stored as ints.
        /// </summary>
        public const string ActiveCountryIdentifierCacheKey = "active_country_identifier";
        public const string ActiveLanguageIdentifierCacheKey = "active_language_identifier";

        protected static LocalizationManager _instance;

        protected AppCountry _activeCountry;
        public AppCountry ActiveCountry
        {
            get => _activeCountry;
            set
            {
                this.RaiseAndSetIfChanged(ref _activeCountry, value);
            }
        }

        protected AppLanguage _activeLanguage;
        public AppLanguage ActiveLanguage
        {
            get => _activeLanguage;
            set
            {
                this.RaiseAndSetIfChanged(ref _activeLanguage, value);
            }
        }

        /// <summary>
        /// Raised by SetLanguage only after the language actually changes, so views can react.
        /// </summary>
        public readonly Interaction<Unit, Unit> OnActiveLanguageUpdated;

        public static LocalizationManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new LocalizationManager();
                }
                return _instance;
            }
        }

        private LocalizationManager()
        {
            OnActiveLanguageUpdated = new Interaction<Unit, Unit>();

            // Waits until both values are set, so a country without a language, or the reverse,
            // applies nothing.
            this.WhenAnyValue(m => m.ActiveCountry, m => m.ActiveLanguage, (arg1, arg2) => (arg1, arg2)).ObserveOn(RxApp.MainThreadScheduler)
                .Where(t => t.arg1 != null && t.arg2 != null)
                .Subscribe(t => {
                    UpdateActiveCountryAndLanguage(t.arg1, t.arg2);
                });
        }

        public void Init()
        {
            // With nothing stored, 0 is cast to CountryIdentifier and looked up like any other id.
            var countryIdentifier = (CountryIdentifier)Preferences.Get(ActiveCountryIdentifierCacheKey, 0);
            SetCountry(countryIdentifier);
           
            this.Log().Debug("Initialized LocalizationManager");
        }

        private void UpdateActiveCountryAndLanguage(AppCountry appCountry, AppLanguage appLanguage)
        {
            this.Log().Debug($"ActiveCountry: {appCountry.Identifier}");
            this.Log().Debug($"ActiveLanguage: {appLanguage.Identifier}");

            var cultureInfo = appLanguage.CultureInfo;
            CultureInfo.DefaultThreadCurrentCulture = cultureInfo;
            AppResources.Culture = cultureInfo;

            MessageBus.Current.SendMessage(new ActiveCountryAndLanguageUpdatedEvent());
        }

        public void SetCountry(CountryIdentifier countryIdentifier)
        {
            this.Log().Debug($"SetCountry: {countryIdentifier}");

            // Null when no configured country has this identifier.
            ActiveCountry = FindCountryByIdentifier(countryIdentifier);

            if (ActiveCountry != null)
            {
                // This will trigger updating the resources
                var languageIdentifier = (LanguageIdentifier)Preferences.Get(ActiveLanguageIdentifierCacheKey, 0);
                var appLanguage = FindAppLanguageByIdentifier(languageIdentifier);
                ActiveLanguage = appLanguage;

                // Store locally
                Preferences.Set(ActiveCountryIdentifierCacheKey, (int)ActiveCountry.Identifier);

                return;
            }
            
            // If the id matches no country and the config lists exactly one, SetCountry retries
            // with that country; with several countries, ActiveCountry stays null and no culture
            // is applied.
            if (App.Config.Countries.Count == 1)
            {
                SetCountry(App.Config.Countries.FirstOrDefault().Identifier);
                return;
            }
        }

        /// <summary>
        /// The requested id is saved before the comparison, so it is stored even when the resolved
        /// language does not change.
        /// </summary>
        public void SetLanguage(LanguageIdentifier languageIdentifier)
        {
            // Store locally
            Preferences.Set(ActiveLanguageIdentifierCacheKey, (int)languageIdentifier);

            var language = FindAppLanguageByIdentifier(languageIdentifier);
            
            // The comparison uses the resolved language, so a request that falls back to the
            // current language returns early.
            if (ActiveLanguage.Identifier == language.Identifier)
            {
                // No need to update UI if the language hasn't changed.
                return;
            }

            ActiveLanguage = language;

            OnActiveLanguageUpdated.Handle(Unit.Default).Subscribe();
        }

        private AppCountry FindCountryByIdentifier(CountryIdentifier countryIdentifier)
        {
            return App.Config.Countries.FirstOrDefault(l => l.Identifier == countryIdentifier) as AppCountry;
        }

        /// <summary>
        /// Tries the exact id first, then a language matching the installed UI culture name, then
        /// English, then the first configured language; the result is null if there are no
        /// languages or the match is not an AppLanguage.
        /// </summary>
        private AppLanguage FindAppLanguageByIdentifier(LanguageIdentifier languageIdentifier)
        {
            IAppLanguage language = App.Config.Languages.FirstOrDefault(l => l.Identifier == languageIdentifier);

            // Fallback to first language using installed culture
            if (language == null)
            {
                language = App.Config.Languages.FirstOrDefault(l => l.CultureInfo.Name == CultureInfo.InstalledUICulture.Name);

                // Fallback to English
                if (language == null)
                {
                    language = App.Config.Languages.FirstOrDefault(l => l.Identifier == LanguageIdentifier.English);

                    // Fallback to first language available
                    if (language == null)
                    {
                        language = App.Config.Languages.FirstOrDefault();
                    }
                }
            }

            return language as AppLanguage;
        }
    }
}
