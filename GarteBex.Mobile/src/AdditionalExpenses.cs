/*
 * Holds one extra expense as a money amount plus a remark; opt-in mode serializes only the two
 * tagged properties.
 */
using Newtonsoft.Json;

namespace GarteBex.Mobile
{
    [JsonObject(MemberSerialization.OptIn)]
    public class AdditionalExpenses
    {
        [JsonProperty("amountInMoney")]
        public Money Amount { get; set; }

        [JsonProperty("remark")]
        public string Remark { get; set; }
    }
}
