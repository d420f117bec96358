using RennoVik.Core.Entities.Interfaces;
using System;
using System.Text.Json.Serialization;

namespace RennoVik.Core.Entities.Usuario 
{
    public class Token : IToken
    {
        /// <summary>
        /// Access token that applications use when making requests to the API
        /// </summary>
        [JsonPropertyName("access_token")]
        public string AccessToken { get; set; }

        /// <summary>
        /// The duration (in seconds) of the access token
        /// </summary>
        [JsonPropertyName("expires_in")]
        public long ExpiresIn { get; set; }

        /// <summary>
        /// This comprises <see cref="DateTime.Now"/> + <see cref="ExpiresIn"/>
        /// </summary>
        [JsonPropertyName("expires_at")]
        public DateTime ExpiresAt { get; set; }

        /// <summary>
        /// Token used to get a new access token (when/if it expires).
        /// </summary>
        [JsonPropertyName("refresh_token")]
        public string RefreshToken { get; set; }

        /// <summary>
        /// Scopes, if any, issued along with the access token (space-delimited)
        /// </summary>
        [JsonPropertyName("scope")]
        public string Scope { get; set; }

        /// <summary>
        /// Access token type, usually JWT
        /// </summary>
        [JsonPropertyName("token_type")]
        public string TokenType { get; set; } = "JWT";

        /// <summary>
        /// Leaves every field at its default except TokenType, which starts as "JWT" and is
        /// replaced by any token_type read from JSON.
        /// </summary>
        public Token()
        {

        }

        /// <summary>
        /// Constructor in charge of instantiating the token with the specified values.
        /// </summary>
        /// <param name="accessToken">JWT</param>
        /// <param name="expiresIn">Duration in seconds</param>
        public Token(string accessToken, long expiresIn)
        {
            // Neither constructor sets ExpiresAt, so it stays DateTime.MinValue until assigned.
            // For example, ExpiresIn 3600 issued at 10:00 should give 11:00.
            AccessToken = accessToken;
            ExpiresIn = expiresIn;
        }
    }
}
