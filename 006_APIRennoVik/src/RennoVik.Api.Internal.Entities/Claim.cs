/*
 * One claim as listed in JSON: a long number and unit, and text fields for date, motive,
 * description, urgency, state and type. The date stays a string, so no date parsing happens on
 * read.
 */
using System.Text.Json.Serialization;

namespace RennoVik.Api.Internal.Entities
{
    public class Claim
    {
        [JsonPropertyName("nro_tramite")]
        public long Number { get; set; }

        [JsonPropertyName("fecha")]
        public string Date { get; set; }

        [JsonPropertyName("motivo")]
        public string Motive { get; set; }

        [JsonPropertyName("descripcion")]
        public string Description { get; set; }

        [JsonPropertyName("urgencia")]
        public string UrgencyLevel { get; set; }

        [JsonPropertyName("estado")]
        public string State { get; set; }

        [JsonPropertyName("unidad")]
        public long Unit { get; set; }

        [JsonPropertyName("tpo_tram")]
        public string Type { get; set; }
    }
}
