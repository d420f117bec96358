/*
 * One field-level error: a message and the name of the field it concerns.
 */
using System.Text.Json.Serialization;

namespace RennoVik.Api.Internal.Entities
{
    public class ErrorMessageDetailResponse
    {
        [JsonPropertyName("mensaje")]
        public string Message { get; set; }

        [JsonPropertyName("campo")]
        public string Field { get; set; }
    }
}
