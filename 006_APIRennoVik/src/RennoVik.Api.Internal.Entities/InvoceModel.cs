/*
 * Identifies an invoice by prefix, number and type, with an optional format.
 */
using System.Text.Json.Serialization;

namespace RennoVik.Api.Internal.Entities
{
    public class InvoceModel
    {
        [JsonPropertyName("pre_com")]
        public string Prefix { get; set; }

        [JsonPropertyName("num_com")]
        public string Number { get; set; }

        [JsonPropertyName("tpo_com")]
        public string Type { get; set; }

        /// <summary>
        /// Left null by default and skipped on write while null, so "form_imp" appears only when it
        /// is set.
        /// </summary>
        [JsonPropertyName("form_imp")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string Format { get; set; } = null;
    }
}
