/*
 * Holds the reply to a checkout: a URL string and an external reference string, both kept as
 * received.
 */
using System.Text.Json.Serialization;

namespace RennoVik.Api.Internal.Entities
{
    public class CheckoutResponse
    {
        [JsonPropertyName("url")]
        public string Url { get; set; }

        [JsonPropertyName("external_reference")]
        public string ExternalReference { get; set; }
    }
}
