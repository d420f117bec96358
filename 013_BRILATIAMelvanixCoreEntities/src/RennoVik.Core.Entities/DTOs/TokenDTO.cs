/*
 * Token response whose snake_case JSON names map to the PascalCase properties through
 * JsonPropertyName.
 */
using System;
using System.Text.Json.Serialization;

namespace RennoVik.Core.Entities.DTOs
{
    public class TokenDTO
    {
        [JsonPropertyName("access_token")]
        public string AccessToken { get; set; }

        [JsonPropertyName("expires_in")]
        public long ExpiresIn { get; set; }

        [JsonPropertyName("token_type")]
        public string TokenType { get; set; }

        [JsonPropertyName("refresh_token")]
        public string RefreshToken { get; set; }

        [JsonPropertyName("scope")]
        public string Scope { get; set; }

        /// <summary>
        /// Has no JsonPropertyName, so it reads and writes as "ExpiresAt" and is not filled from
        /// the expires_in field.
        /// </summary>
        public DateTime ExpiresAt { get; set; }

    }
}
