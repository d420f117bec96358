/*
 * Carries the data for one claim: user id and name, comment, motive and its description, state,
 * unit, coordinates kept as strings, image URLs and base64 images.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RennoVik.Api.Internal.Entities
{
    public class ClaimDetails
    {
        [JsonPropertyName("usuario_id")]
        public int UsuarioId { get; set; }

        [JsonPropertyName("usuario_nombreusuario")]
        public string NombreUsuario { get; set; }

        [JsonPropertyName("comentario")]
        public string Comentario { get; set; }

        [JsonPropertyName("motivo")]
        public string Motivo { get; set; }

        [JsonPropertyName("motivo_descripcion")]
        public string MotivoDescripcion { get; set; }

        [JsonPropertyName("estado")]
        public string Estado { get; set; }

        [JsonPropertyName("unidad")]
        public int Unidad { get; set; }

        [JsonPropertyName("latitud")]
        public string Latitud { get; set; }

        [JsonPropertyName("longitud")]
        public string Longitud { get; set; }

        /// <summary>
        /// Not initialised, so it stays null unless it is set or present in the JSON.
        /// </summary>
        [JsonPropertyName("imagenes_url")]
        public List<string> ImagenesUrl { get; set; }

        /// <summary>
        /// Starts as an empty list so images can be added without a null check; a JSON null still
        /// replaces it with null.
        /// </summary>
        [JsonPropertyName("imagenes")]
        public List<ImagenBase64DTO> Imagenes { get; set; } = new List<ImagenBase64DTO>();
    }
}
