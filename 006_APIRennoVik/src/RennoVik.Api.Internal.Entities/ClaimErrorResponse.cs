/*
 * Error reply with an integer code and a message, read from "code" and "message" and exposed
 * through IErrorResponse.
 */
using RennoVik.Api.Internal.Entities.Interfaces;
using System.Text.Json.Serialization;

namespace RennoVik.Api.Internal.Entities
{
    public class ClaimErrorResponse : IErrorResponse
    {
        [JsonPropertyName("code")]
        public int Code { get; set; }

        [JsonPropertyName("message")]
        public string Message { get; set; }
    }
}
