using System.Text.Json.Serialization;

namespace RennoVik.Core.Entities 
{
    /// <summary>
    /// Entidad que representa el objeto que relaciona el reclamo público con sus imágenes.
    /// </summary>
    public class PublicClaimImage 
    {
        /// <summary>
        /// Identificador del reclamo público asociado a la imagen.
        /// </summary>
        [JsonPropertyName("reclamoPublicoId")]
        public int ReclamoPublicoId { get; set; }

        /// <summary>
        /// Identificador de la imagen.
        /// </summary>
        [JsonPropertyName("reclamoPublicoImagenId")]
        public int ReclamoPublicoImagenId { get; set; }

        /// <summary>
        /// Path asociado a la imagen.
        /// </summary>
        [JsonPropertyName("imagenPath")]
        public string ImagenPath { get; set; }

    }
}
