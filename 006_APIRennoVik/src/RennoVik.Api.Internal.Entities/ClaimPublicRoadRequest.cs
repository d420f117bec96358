/*
 * Incoming claim body with an optional number, motive, string coordinates, comments, description,
 * urgency, channel, user and images.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RennoVik.Api.Internal.Entities
{
    public class ClaimPublicRoadRequest
    {
        /// <summary>
        /// Nullable, so a body without "number", or with null there, reads as no value instead of
        /// zero.
        /// </summary>
        [JsonPropertyName("number")]
        public long? Numero { get; set; }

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

        [JsonPropertyName("usuarioId")]
        public string UsuarioId { get; set; }

        [JsonPropertyName("nombreusuario")]
        public string NombreUsuario { get; set; }

        /// <summary>
        /// Uses ImagenBase64, which also carries a path, while the DTO and ClaimDetails hold
        /// ImagenBase64DTO; converting between them means copying each image's base64 string.
        /// </summary>
        [JsonPropertyName("imagenes")]
        public List<ImagenBase64> Imagenes { get; set; }
    }
}
