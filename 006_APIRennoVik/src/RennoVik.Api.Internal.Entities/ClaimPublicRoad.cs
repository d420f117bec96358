/*
 * Defines two shapes of a claim record. ClaimPublicRoad is a short camelCase record of number,
 * type and user. ClaimPublicRoadDTO is a snake_case body with motive, coordinates, comments,
 * description, urgency, channel, user and images. The DTO has ClaimPublicRoadRequest's fields
 * minus the number, but its user keys differ and its images use ImagenBase64DTO, which has no path
 * field.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RennoVik.Api.Internal.Entities
{
    public class ClaimPublicRoad
    {
        [JsonPropertyName("claimNumber")]
        public int ClaimNumber { get; set; }

        [JsonPropertyName("claimType")]
        public string ClaimType { get; set; }

        [JsonPropertyName("userId")]
        public string UserId { get; set; }

        [JsonPropertyName("userName")]
        public string UserName { get; set; }
    }

    public class ClaimPublicRoadDTO
    {
        [JsonPropertyName("motivo")]
        public string Motivo { get; set; }

        [JsonPropertyName("latitud")]
        public string Latitud { get; set; }

        [JsonPropertyName("longitud")]
        public string Longitud { get; set; }

        [JsonPropertyName("comentarios")]
        public string Comentarios { get; set; }

        [JsonPropertyName("descripcion")]
        public string Descripcion { get; set; }

        [JsonPropertyName("urgencia")]
        public string Urgencia { get; set; }

        [JsonPropertyName("canal")]
        public string Canal { get; set; }

        [JsonPropertyName("usuario_id")]
        public string UsuarioId { get; set; }

        [JsonPropertyName("usuario_nombreusuario")]
        public string NombreUsuario { get; set; }

        [JsonPropertyName("imagenes")]
        public List<ImagenBase64DTO> Imagenes { get; set; }
    }
}
