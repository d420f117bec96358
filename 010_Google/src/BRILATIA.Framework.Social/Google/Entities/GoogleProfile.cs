/*
 * Holds the userinfo response. EmailIsEmpty is true for a null or empty email, and UsernameGeneric
 * builds a fallback name from the subject, so sub 123 gives google-123.
 */
using System.Text.Json.Serialization;

namespace BRILATIA.Framework.Social.Google.Entities
{
    public class GoogleProfile
    {
        public bool EmailIsEmpty => string.IsNullOrEmpty(Email);
        public string UsernameGeneric => $"google-{Sub}";

        [JsonPropertyName("sub")]
        public string Sub { get; set; }
        [JsonPropertyName("name")]
        public string Name { get; set; }
        [JsonPropertyName("given_name")]
        public string GivenName { get; set; }
        [JsonPropertyName("family_name")]
        public string FamilyName { get; set; }
        [JsonPropertyName("picture")]
        public string Picture { get; set; }
        [JsonPropertyName("locale")]
        public string Locale { get; set; }
        [JsonPropertyName("email")]
        public string Email { get; set; }
    }
}
