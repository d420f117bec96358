/*
 * Minimal error reply: an integer status code read from "code" and a message.
 */
using System.Text.Json.Serialization;

namespace RennoVik.Api.Internal.Entities
{
    public class ErrorResponse
    {
        [JsonPropertyName("code")]
        public int StatusCode { get; set; }

        [JsonPropertyName("message")]
        public string Message { get; set; }
    }
}
