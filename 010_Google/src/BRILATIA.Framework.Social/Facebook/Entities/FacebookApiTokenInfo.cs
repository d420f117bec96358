/*
 * Shape of the data object in the debug_token response, bound through snake_case JSON names.
 */
using System.Text.Json.Serialization;

namespace BRILATIA.Framework.Social.Facebook.Entities
{
    public class FacebookApiTokenInfo
    {
        [JsonPropertyName("app_id")]
        public string AppId { get; set; }
        [JsonPropertyName("type")]
        public string Type { get; set; }
        [JsonPropertyName("application")]
        public string Application { get; set; }
        /// <summary>
        /// Both timestamps are Unix seconds; FacebookProfileService turns ExpiresAt into a UTC
        /// DateTime and also requires IsValid to be true.
        /// </summary>
        [JsonPropertyName("data_access_expires_at")]
        public long DataAccessExpiresAt { get; set; }
        [JsonPropertyName("expires_at")]
        public long ExpiresAt { get; set; }
        [JsonPropertyName("is_valid")]
        public bool IsValid { get; set; }
        [JsonPropertyName("issued_at")]
        public long IssuedAt { get; set; }
        [JsonPropertyName("scopes")]
        public string[] Scopes { get; set; }
        [JsonPropertyName("user_id")]
        public string UserId { get; set; }
    }
}
