/*
 * Binds the Microsoft Graph me response through its camelCase property names.
 * MicrosoftProfileService treats an empty userPrincipalName as an invalid token and copies
 * givenName, surname, userPrincipalName and id into a SocialUser; it reads none of the other
 * properties.
 */
using System.Text.Json.Serialization;

namespace BRILATIA.Framework.Social.Microsoft.Entities
{
    public class MicrosoftApiTokenInfo
    {
        [JsonPropertyName("surname")]
        public string SurName { get; set; }
        [JsonPropertyName("givenName")]
        public string GivenName { get; set; }
        [JsonPropertyName("userPrincipalName")]
        public string UserPrincipalName { get; set; }
        [JsonPropertyName("displayName")]
        public string DisplayName { get; set; }
        [JsonPropertyName("ageGroup")]
        public string AgeGroup { get; set; }
        [JsonPropertyName("id")]
        public string Id { get; set; }
        [JsonPropertyName("jobTitle")]
        public string JobTitle { get; set; }
        [JsonPropertyName("mail")]
        public string Mail { get; set; }
        [JsonPropertyName("mobilePhone")]
        public string MobilePhone { get; set; }
        [JsonPropertyName("officeLocation")]
        public string OfficeLocation { get; set; }
        [JsonPropertyName("preferredLanguage")]
        public string PreferredLanguage { get; set; }
    }
}
