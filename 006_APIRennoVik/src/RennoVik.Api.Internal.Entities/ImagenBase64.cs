/*
 * Two image shapes: one holds a base64 string and a path, and ImagenBase64DTO holds only the
 * base64 string under "imagen_base64".
 */
using System.Text.Json.Serialization;

namespace RennoVik.Api.Internal.Entities
{
    public class ImagenBase64
    {
        [JsonPropertyName("imagebase64")]
        public string ImageBase64 { get; set; }

        [JsonPropertyName("imagepath")]
        public string ImagePath { get; set; }
    }

    public class ImagenBase64DTO
    {
        [JsonPropertyName("imagen_base64")]
        public string ImageBase64 { get; set; }
    }
}
