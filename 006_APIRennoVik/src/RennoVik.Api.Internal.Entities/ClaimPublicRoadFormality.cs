/*
 * Maps a formality's number, type code, user id and user name from snake_case keys; the number is
 * an int here, unlike the long used in ClaimResponse.
 */
using System.Text.Json.Serialization;

namespace RennoVik.Api.Internal.Entities
{
    public class ClaimPublicRoadFormality
    {
        [JsonPropertyName("num_tram")]
        public int NumeroTramite { get; set; }

        [JsonPropertyName("tpo_tram")]
        public string TipoTramite { get; set; }

        [JsonPropertyName("usuario_id")]
        public string UsuarioId { get; set; }

        [JsonPropertyName("usuario_nombreusuario")]
        public string NombreUsuario { get; set; }
    }
}
