/*
 * Reply to a claim creation: long unit and number, a type code, an IsNew flag from "nuevo" and a
 * distribution string from "reparto".
 */
using System.Text.Json.Serialization;

namespace RennoVik.Api.Internal.Entities
{
    public class ClaimResponse
    {
        [JsonPropertyName("unidad")]
        public long Unit { get; set; }

        [JsonPropertyName("num_tram")]
        public long Number { get; set; }

        [JsonPropertyName("tpo_tram")]
        public string Type { get; set; }

        [JsonPropertyName("nuevo")]
        public bool IsNew { get; set; }

        [JsonPropertyName("reparto")]
        public string Distribution { get; set; }
    }
}
