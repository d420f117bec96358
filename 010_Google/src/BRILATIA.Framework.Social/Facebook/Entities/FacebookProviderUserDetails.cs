/*
 * System.Text.Json maps Facebook's id, first_name, last_name and email fields onto these
 * properties. Any field absent from the JSON stays null.
 */
using System.Text.Json.Serialization;

namespace BRILATIA.Framework.Social.Facebook.Entities
{
    public class FacebookProviderUserDetails
    {
        [JsonPropertyName("id")]
        public string Id { get; set; }
        [JsonPropertyName("first_name")]
        public string FirstName { get; set; }
        [JsonPropertyName("last_name")]
        public string LastName { get; set; }
        [JsonPropertyName("email")]
        public string Email { get; set; }
    }
}
