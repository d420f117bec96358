/*
 * Carries a user identifier read from the "usuario_id" JSON property.
 */
using System.Text.Json.Serialization;

namespace RennoVik.Api.Internal.Entities
{
    public class UserDTO
    {
        [JsonPropertyName("usuario_id")]
        public string UsuarioId { get; set; }
    }
}
