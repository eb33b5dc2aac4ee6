/*
 * Holds one country's settings as plain settable properties behind IAppConfig's country interface,
 * IAppCountry. Each environment configuration builds one instance per supported country, and other
 * code reads them for endpoints, payout options, address fields and tax-number types.
 */
using System.Collections.Generic;
using Xamarin.Essentials;
using CountryValidation;
using static GarteBex.Mobile.OnboardingViewModel;

namespace GarteBex.Mobile
{
    public class AppCountry : IAppCountry
    {
        public CountryIdentifier Identifier { get; set; }
        public Country CountryCode { get; set; }
        public System.Globalization.CultureInfo CultureInfo { get; set; }
        public string ApiURL { get; set; }
        public string Domain { get; set; }
        public string SupportEmailAddress { get; set; }
        public List<PayoutMethodIdentifier> PayoutMethods { get; set; }
        /// <summary>
        /// Null for every country except the Netherlands in the configurations shown.
        /// </summary>
        public Dictionary<string, string> Banks { get; set; }
        public string DefaultIbanCountryCode { get; set; }
        public bool IbanCountryCodeIsEditable { get; set; }
        public bool AddressHasHouseName { get; set; }
        public bool AddressHasLocalityName { get; set; }
        public CocNumberType CocNumberType { get; set; }
        /// <summary>
        /// Nullable: Belgium and France never set it. The United Kingdom sets the small-business
        /// scheme below to null.
        /// </summary>
        public BsnNumberType? BsnNumberType { get; set; }
        public VatNumberType VatNumberType { get; set; }
        public SmallBusinessSchemeType? SmallBusinessSchemeType { get; set; }
        public bool HasVatInvoiceNumber { get; set; }
        public Location CenterCoordinates { get; set; }
        public bool UseAddressLookup { get; set; }
        public IOnboardingManager OnboardingManager { get; set; }
        public bool ShowKlusCV { get; set; }
        public bool SimilarJobsEnabled { get; set; }
    }
}
