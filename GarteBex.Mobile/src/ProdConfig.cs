/*
 * Supplies the production values for IAppConfig and is the configuration App.Initialize assigns to
 * App.Config, so its environment name feeds Sentry. Constants cover the environment, the
 * per-platform key, the API version, the shift cap and the share prefix. Languages and Countries
 * are rebuilt with new objects on every read, so callers should keep one read's result instead of
 * relying on object identity or on edits persisting.
 */
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using CountryValidation;

namespace GarteBex.Mobile
{
    /// <summary>
    /// Offers three languages and three countries, with no French language and no France entry, so
    /// any lookup for those must handle finding nothing here.
    /// </summary>
    public class ProdConfig : IAppConfig
    {
        /// <summary>
        /// App.Initialize passes this value to Sentry as the environment of reported events.
        /// </summary>
        public string Environment => "prod";
        /// <summary>
        /// Android receives the first key, and iOS and any other platform receive the second. The
        /// choice is made anew on each read.
        /// </summary>
        public string ApiKey => DeviceInfo.Platform == DevicePlatform.Android ? "YOUR_PROD_ANDROID_API_KEY" : "YOUR_PROD_IOS_API_KEY";
        public string ApiVersion => "v2";
        /// <summary>
        /// A production cap of 30, three times the 10 used by the development, local and staging
        /// classes.
        /// </summary>
        public int MaxSelectedShifts => 30;
        /// <summary>
        /// Differs from the share prefix used by the other environments.
        /// </summary>
        public string ShareJobURLPrefix => "https://shiftapp.app.example/job";
        /// <summary>
        /// Three entries. Each read builds new CultureInfo objects, so compare them by value rather
        /// than by reference.
        /// </summary>
        public List<IAppLanguage> Languages =>
            new List<IAppLanguage>
            {
                new AppLanguage
                {
                    // Uses en-GB, the same culture as the United Kingdom entry below.
                    Identifier = LanguageIdentifier.English,
                    NativeTitle = "English",
                    CultureInfo = new System.Globalization.CultureInfo("en-GB")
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
        /// Only the Netherlands lists banks, and the other Banks values are null. Belgium leaves
        /// BsnNumberType null, and the United Kingdom sets SmallBusinessSchemeType to null.
        /// </summary>
        public List<IAppCountry> Countries =>
            new List<IAppCountry>
            {
                new AppCountry
                {
                    // All three entries share one Domain while each has its own API host. Only the
                    // Netherlands enables ShowKlusCV and SimilarJobsEnabled. Only the United
                    // Kingdom offers BBAN before IBAN, locks the IBAN country code and adds house
                    // and locality name fields. Belgium skips address lookup.
                    Identifier = CountryIdentifier.Netherlands,
                    CountryCode = Country.NL,
                    CultureInfo = new System.Globalization.CultureInfo("nl-NL"),
                    ApiURL = "https://api.shiftapp.example",
                    Domain = "shiftapp.example",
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
                    ApiURL = "https://api.gb.shiftapp.example",
                    Domain = "shiftapp.example",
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
                    ApiURL = "https://api.be.shiftapp.example",
                    Domain = "shiftapp.example",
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
            };
    }
}
