/*
 * Holds a client's status on an item together with acceptance, cancellation and declaration
 * details, as read from JSON. Equals and GetHashCode both work over the same five fields, which
 * lets instances be compared by value.
 */
using System;

using Newtonsoft.Json;

namespace GarteBex.Mobile
{

    [JsonObject(MemberSerialization.OptIn)]
    public class ClientData
    {

        [JsonProperty("status")] public ClientStatus Status { get; set; }
        [JsonProperty("acceptedAt")] public DateTimeOffset? AcceptedAt { get; set; }
        [JsonProperty("cancelledAt")] public DateTimeOffset? CancelledAt { get; set; }
        [JsonProperty("cancelledRemark")] public string CancelledRemark { get; set; }
        [JsonProperty("declarationStatus")] public DeclarationStatus DeclarationStatus { get; set; }

        public override bool Equals(object obj)
        {
            // Nullable timestamps are compared with Equals, so two nulls match. string.Equals also
            // treats two null remarks as equal.
            if (obj is ClientData clientData && clientData.Status == Status && clientData.AcceptedAt.Equals(AcceptedAt)
                && clientData.CancelledAt.Equals(CancelledAt) &&
                string.Equals(clientData.CancelledRemark, CancelledRemark) &&
                clientData.DeclarationStatus == DeclarationStatus)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Value hash over the same five fields as Equals, so equal instances share a hash.
        /// </summary>
        public override int GetHashCode()
        {
            // unchecked lets the multiply-and-add wrap around on overflow instead of throwing. A
            // null CancelledRemark contributes 0.
            unchecked
            {
                int hash = 17;
                hash = hash * 23 + Status.GetHashCode();
                hash = hash * 23 + AcceptedAt.GetHashCode();
                hash = hash * 23 + CancelledAt.GetHashCode();
                hash = hash * 23 + (CancelledRemark?.GetHashCode() ?? 0);
                hash = hash * 23 + DeclarationStatus.GetHashCode();
                return hash;
            }
        }

    }

}
