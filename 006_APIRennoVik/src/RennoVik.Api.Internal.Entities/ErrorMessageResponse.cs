/*
 * Error reply with a status code, cause and type, plus a list of field-level details under
 * "errores", which is null when that key is absent.
 */
using System.Text.Json.Serialization;
using System.Collections.Generic;

namespace RennoVik.Api.Internal.Entities
{
    public class ErrorMessageResponse
    {
        [JsonPropertyName("code")]
        public int StatusCode { get; set; }

        [JsonPropertyName("cause")]
        public string Cause { get; set; }

        [JsonPropertyName("type")]
        public string Type { get; set; }

        [JsonPropertyName("errores")]
        public List<ErrorMessageDetailResponse> Errors { get; set; }
    }
}
