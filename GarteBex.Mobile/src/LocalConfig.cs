/*
 * Supplies IAppConfig values for the "local" environment as fixed constants plus freshly built
 * language and country lists. Languages and Countries are expression-bodied, so every read
 * constructs new AppLanguage, AppCountry, CultureInfo and onboarding-manager objects. A caller
 * should therefore read a list once and keep it, rather than expect edits or object identity to
 * survive a second read. All four countries point at one API host and one domain, so switching
 * country here changes only the settings that are not endpoints.
 */
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using CountryValidation;
using static GarteBex.Mobile.OnboardingViewModel;

namespace GarteBex.Mobile
{
    /// <summary>
    /// Matches DevConfig field for field except for the environment name and the endpoints. It
    /// reuses the development API keys and share prefix.
    /// </summary>
    public class LocalConfig : IAppConfig
    {
        /// <summary>
        /// This name reaches Sentry through App's Config.Environment only when this class is the
        /// one assigned to App.Config.
        /// </summary>
        public string Environment => "local";
        /// <summary>
        /// Re-evaluated from the running platform on each read. Any platform other than Android,
        /// not only iOS, receives the second key.
        /// </summary>
        public string ApiKey => DeviceInfo.Platform == DevicePlatform.Android ? "YOUR_DEV_ANDROID_API_KEY" : "YOUR_DEV_IOS_API_KEY";
        /// <summary>
        /// Every environment class returns this same version string.
        /// </summary>
        public string ApiVersion => "v2";
        /// <summary>
        /// A cap of 10, the same as development and staging; production uses 30.
        /// </summary>
        public int MaxSelectedShifts => 10;
        /// <summary>
        /// The same share prefix as development and staging.
        /// </summary>
        public string ShareJobURLPrefix => "https://shiftapp.test-app.example/job";
        /// <summary>
        /// Four languages. French uses the neutral culture "fr", unlike the region-specific
        /// cultures of the other three, and Dutch appears twice, once for each region.
        /// </summary>
        public List<IAppLanguage> Languages =>
            new List<IAppLanguage>
            {
                new AppLanguage
                {
                    // Each read builds a new CultureInfo, so compare cultures by value, for
                    // example by Name, rather than by reference.
                    Identifier = LanguageIdentifier.English,
                    NativeTitle = "English",
                    CultureInfo = new System.Globalization.CultureInfo("en-GB")
                },
                new AppLanguage
                {
                    Identifier = LanguageIdentifier.French,
                    NativeTitle = "Français",
                    CultureInfo = new System.Globalization.CultureInfo("fr")
                },
                new AppLanguage
                {
                    Identifier = LanguageIdentifier.Dutch,
                    NativeTitle = "Nederlands",
                    CultureInfo = new System.Globalization.CultureInfo("nl-NL")
                },
                new AppLanguage
                {
                    Identifier = LanguageIdentifier.DutchBelgium,
                    NativeTitle = "Nederlands (België)",
                    CultureInfo = new System.Globalization.CultureInfo("nl-BE")
                }
            };
        /// <summary>
        /// Entries come in the order Netherlands, United Kingdom, Belgium, France. Each entry
        /// creates its own onboarding manager on every read, so anything held in a manager does not
        /// carry over between reads of Countries.
        /// </summary>
        public List<IAppCountry> Countries =>
            new List<IAppCountry>
            {
                new AppCountry
                {
                    // Only the Netherlands lists banks and enables ShowKlusCV and
                    // SimilarJobsEnabled. The United Kingdom entry offers BBAN before IBAN, locks
                    // the IBAN country code to GB and adds house and locality name fields. Belgium
                    // leaves BsnNumberType unset, so it is null. France copies Belgium's company,
                    // VAT, small-business and onboarding settings but keeps its own culture,
                    // default IBAN code and map centre.
                    Identifier = CountryIdentifier.Netherlands,
                    CountryCode = Country.NL,
                    CultureInfo = new System.Globalization.CultureInfo("nl-NL"),
                    ApiURL = "https://api.local.shiftapp.example",
                    Domain = "local.shiftapp.example",
                    SupportEmailAddress = "support@shiftapp.example",
                    Banks = PayoutHelper.NLBanks,
                    PayoutMethods = new List<PayoutMethodIdentifier> { PayoutMethodIdentifier.IBAN },
                    DefaultIbanCountryCode = "NL",
                    IbanCountryCodeIsEditable = true,
                    AddressHasHouseName = false,
                    AddressHasLocalityName = false,
                    CenterCoordinates = GeolocationHelper.Netherlands,
                    CocNumberType = CocNumberType.KVK,
                    BsnNumberType = BsnNumberType.BSN,
                    VatNumberType = VatNumberType.BTW,
                    SmallBusinessSchemeType = SmallBusinessSchemeType.NL,
                    HasVatInvoiceNumber = false,
                    UseAddressLookup = true,
                    OnboardingManager = new OnboardingManagerNetherlands(),
                    ShowKlusCV = true,
                    SimilarJobsEnabled = true
                },
                new AppCountry
                {
                    Identifier = CountryIdentifier.UnitedKingdom,
                    CountryCode = Country.GB,
                    CultureInfo = new System.Globalization.CultureInfo("en-GB"),
                    ApiURL = "https://api.local.shiftapp.example",
                    Domain = "local.shiftapp.example",
                    SupportEmailAddress = "support.uk@shiftapp.example",
                    Banks = null,
                    PayoutMethods = new List<PayoutMethodIdentifier> { PayoutMethodIdentifier.BBAN, PayoutMethodIdentifier.IBAN },
                    DefaultIbanCountryCode = "GB",
                    IbanCountryCodeIsEditable = false,
                    AddressHasHouseName = true,
                    AddressHasLocalityName = true,
                    CenterCoordinates = GeolocationHelper.UnitedKingdom,
                    CocNumberType = CocNumberType.CRN,
                    BsnNumberType = BsnNumberType.NINO,
                    VatNumberType = VatNumberType.UTR,
                    SmallBusinessSchemeType = null,
                    HasVatInvoiceNumber = true,
                    UseAddressLookup = true,
                    OnboardingManager = new OnboardingManagerUnitedKingdom(),
                    ShowKlusCV = false,
                    SimilarJobsEnabled = false
                },
                new AppCountry
                {
                    Identifier = CountryIdentifier.Belgium,
                    CountryCode = Country.BE,
                    CultureInfo = new System.Globalization.CultureInfo("nl-BE"),
                    ApiURL = "https://api.local.shiftapp.example",
                    Domain = "local.shiftapp.example",
                    SupportEmailAddress = "support.be@shiftapp.example",
                    Banks = null,
                    PayoutMethods = new List<PayoutMethodIdentifier> { PayoutMethodIdentifier.IBAN },
                    DefaultIbanCountryCode = "BE",
                    IbanCountryCodeIsEditable = true,
                    AddressHasHouseName = false,
                    AddressHasLocalityName = false,
                    CenterCoordinates = GeolocationHelper.Belgium,
                    CocNumberType = CocNumberType.ON,
                    VatNumberType = VatNumberType.BTW_BE,
                    SmallBusinessSchemeType = SmallBusinessSchemeType.BE,
                    HasVatInvoiceNumber = false,
                    UseAddressLookup = false,
                    OnboardingManager = new OnboardingManagerBelgium(),
                    ShowKlusCV = false,
                    SimilarJobsEnabled = false
                },
                new AppCountry
                {
                    Identifier = CountryIdentifier.France,
                    CountryCode = Country.FR,
                    CultureInfo = new System.Globalization.CultureInfo("fr-FR"),
                    ApiURL = "https://api.local.shiftapp.example",
                    Domain = "local.shiftapp.example",
                    SupportEmailAddress = "support.fr@shiftapp.example",
                    Banks = null,
                    PayoutMethods = new List<PayoutMethodIdentifier> { PayoutMethodIdentifier.IBAN },
                    DefaultIbanCountryCode = "FR",
                    IbanCountryCodeIsEditable = true,
                    AddressHasHouseName = false,
                    AddressHasLocalityName = false,
                    CenterCoordinates = GeolocationHelper.France,
                    CocNumberType = CocNumberType.ON,
                    VatNumberType = VatNumberType.BTW_BE,
                    SmallBusinessSchemeType = SmallBusinessSchemeType.BE,
                    HasVatInvoiceNumber = false,
                    UseAddressLookup = false,
                    OnboardingManager = new OnboardingManagerBelgium(),
                    ShowKlusCV = false,
                    SimilarJobsEnabled = false
                },
            };
    }
}
