/*
 * Reply to a claim creation with every identifier kept as a string. Its type key is "tipo_tram",
 * whereas ClaimResponse reads "tpo_tram" and uses typed numbers.
 */
using System.Text.Json.Serialization;

namespace RennoVik.Api.Internal.Entities
{
    public class ClaimPublicRoadResponse
    {
        [JsonPropertyName("unidad")]
        public string Unidad { get; set; }

        [JsonPropertyName("num_tram")]
        public string NumeroTramite { get; set; }

        [JsonPropertyName("tipo_tram")]
        public string TipoTramite { get; set; }

        [JsonPropertyName("nuevo")]
        public bool EsNuevoTramite { get; set; }

        [JsonPropertyName("reparto")]
        public string Reparto { get; set; }
    }
}
