/*
 * Per-unit preferences from JSON: each UnitPreference holds a unit id, its online-invoice status
 * and a debit flag, and UnitPreferenceContainer wraps a list of them.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RennoVik.Api.Internal.Entities
{
    public class UnitPreference
    {
        [JsonPropertyName("unidad")]
        public string Unit { get; set; }

        [JsonPropertyName("factura_online")]
        public UnitPreferencedInvoiceOnline InvoiceOnline { get; set; }

        [JsonPropertyName("debito")]
        public bool Debit { get; set; }
    }

    public class UnitPreferenceContainer
    {
        [JsonPropertyName("preferencias")]
        public List<UnitPreference> UnitPreferences { get; set; }
    }

    public class UnitPreferencedInvoiceOnline
    {
        [JsonPropertyName("asociada")]
        public bool Associate { get; set; }

        /// <summary>
        /// Tells whether the online-invoice association may be changed, separate from its current
        /// state in Associate.
        /// </summary>
        [JsonPropertyName("permite_cambiar")]
        public bool IsAllowedChange { get; set; }
    }
}
