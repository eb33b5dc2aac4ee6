/*
 * Holds an integer amount and currency code, serialized to JSON as "value" and "currencyCode", and
 * renders the amount raw or as a localized price.
 */
using Newtonsoft.Json;

namespace GarteBex.Mobile
{
    [JsonObject(MemberSerialization.OptIn)]
    public class Money
    {
        [JsonProperty("value")]
        public int Value { get; set; }

        [JsonProperty("currencyCode")]
        public string CurrencyCode { get; set; }

        public override string ToString()
        {
            return Value.ToString();
        }

        public string ToFormattedPrice()
        {
            // Value is read as hundredths, so 1999 becomes 19.99; the symbol and format come from
            // the active country's culture, not from CurrencyCode.
            return (Value / 100d).ToString("C", LocalizationManager.Instance.ActiveCountry.CultureInfo);
        }
    }
}
