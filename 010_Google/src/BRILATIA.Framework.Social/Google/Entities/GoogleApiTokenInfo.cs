/*
 * Mirrors the JSON from the tokeninfo endpoint for an ID token, with claim names mapped by
 * JsonPropertyName; GoogleProfileService copies given_name, family_name, email, picture and sub
 * into a SocialUser.
 */
using System.Text.Json.Serialization;

namespace BRILATIA.Framework.Social.Google.Entities
{
    public class GoogleApiTokenInfo
    {
        [JsonPropertyName("iss")]
        public string Issuer { get; set; }
        [JsonPropertyName("at_hash")]
        public string TokenHash { get; set; }
        [JsonPropertyName("aud")]
        public string Audience { get; set; }
        [JsonPropertyName("sub")]
        public string Identifier { get; set; }
        /// <summary>
        /// Every property is a string, including email_verified and the iat and exp times;
        /// System.Text.Json binds a string property only from a JSON string unless configured
        /// otherwise.
        /// </summary>
        [JsonPropertyName("email_verified")]
        public string EmailVerified { get; set; }
        [JsonPropertyName("azp")]
        public string AuthorizedPresenterClientId { get; set; }
        [JsonPropertyName("email")]
        public string Email { get; set; }
        [JsonPropertyName("iat")]
        public string IdTokenIssuedTime { get; set; }
        [JsonPropertyName("exp")]
        public string IdTokenExpireTime { get; set; }
        [JsonPropertyName("name")]
        public string Name { get; set; }
        [JsonPropertyName("picture")]
        public string Picture { get; set; }
        [JsonPropertyName("given_name")]
        public string GivenName { get; set; }
        [JsonPropertyName("family_name")]
        public string FamilyName { get; set; }
        [JsonPropertyName("locale")]
        public string Locale { get; set; }
        [JsonPropertyName("alg")]
        public string Alg { get; set; }
        [JsonPropertyName("kid")]
        public string Kid { get; set; }
    }
}
