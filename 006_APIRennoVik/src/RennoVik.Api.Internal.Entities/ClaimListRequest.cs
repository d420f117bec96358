/*
 * Request body pairing an integer unit with a user id sent as a string.
 */
using System.Text.Json.Serialization;

namespace RennoVik.Api.Internal.Entities
{
    public class ClaimListRequest
    {
        [JsonPropertyName("unidad")]
        public int Unidad { get; set; }

        [JsonPropertyName("usuario_id")]
        public string UsuarioId { get; set; }
    }
}
