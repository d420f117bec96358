/*
 * Holds one article as returned by the service. The JsonPropertyName attributes bind the Spanish
 * JSON field names to these properties and override the client's camel-case naming policy. The
 * three date fields stay as raw strings and are never parsed here.
 */
using System.Text.Json.Serialization;

namespace Welreno.Api.Client.Entities
{
    public class Article
    {
        [JsonPropertyName("articuloId")]
        public int ArticleId { get; set; }

        [JsonPropertyName("volanta")]
        public string Lead { get; set; }

        [JsonPropertyName("titulo")]
        public string Title { get; set; }

        [JsonPropertyName("bajada")]
        public string Subtitle { get; set; }

        [JsonPropertyName("contenido")]
        public string Content { get; set; }

        [JsonPropertyName("fecha")]
        public string Date { get; set; }

        [JsonPropertyName("fechaIso")]
        public string DateIso { get; set; }

        [JsonPropertyName("fechaFormateada")]
        public string DateFormatted { get; set; }

        [JsonPropertyName("link")]
        public string Link { get; set; }
    }
}
