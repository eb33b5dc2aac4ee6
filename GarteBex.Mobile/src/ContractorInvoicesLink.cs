/*
 * Wraps the invoices link read from the JSON key "invoicesLink".
 */
using Newtonsoft.Json;

namespace GarteBex.Mobile
{
    [JsonObject(MemberSerialization.OptIn)]
    public class ContractorInvoicesLink
    {
        [JsonProperty("invoicesLink")] public string InvoicesLink { get; set; }
    }
}
