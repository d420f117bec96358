/*
 * A neighborhood entry with its zone, text and id, the id read from "_id".
 */
using System.Text.Json.Serialization;

namespace RennoVik.Api.Internal.Entities
{
    public class Neighborhood
    {
        [JsonPropertyName("zona")]
        public string Zone { get; set; }

        [JsonPropertyName("text")]
        public string Text { get; set; }

        [JsonPropertyName("_id")]
        public string Id { get; set; }
    }
}
