/*
 * Maps a unit record from JSON with Spanish snake_case keys onto English-named properties through
 * System.Text.Json JsonPropertyName attributes.
 */
using System.Text.Json.Serialization;

namespace RennoVik.Api.Internal.Entities
{
    public class UnitDTO
    {
        [JsonPropertyName("razon")]
        public string Reason { get; set; }

        [JsonPropertyName("direccion")]
        public string Direction { get; set; }

        /// <summary>
        /// Declared as double, so the JSON value must be a number; by default a quoted string fails
        /// deserialization.
        /// </summary>
        [JsonPropertyName("unidad")]
        public double UnitNumber { get; set; }

        [JsonPropertyName("situacion")]
        public string Situation { get; set; }

        [JsonPropertyName("zona")]
        public string Zone { get; set; }

        [JsonPropertyName("reparto")]
        public string Distribution { get; set; }

        [JsonPropertyName("barrio_id")]
        public string BarrioId { get; set; }

        [JsonPropertyName("barrio")]
        public string Barrio { get; set; }

        [JsonPropertyName("zona_desc")]
        public string ZoneDesc { get; set; }

        [JsonPropertyName("email_autogestion")]
        public string SelfManagmentEmail { get; set; }

        [JsonPropertyName("email")]
        public string Email { get; set; }

        [JsonPropertyName("categoria")]
        public string Category { get; set; }

        /// <summary>
        /// Declared as object, so System.Text.Json stores it as a JsonElement of whatever shape
        /// arrives.
        /// </summary>
        [JsonPropertyName("email_alternativo")]
        public object AlternativeEmail { get; set; }
    }
}
