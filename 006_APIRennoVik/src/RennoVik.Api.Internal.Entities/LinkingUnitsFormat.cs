/*
 * JSON body that links a list of unit ids to an email through a channel, using the keys "canal",
 * "email" and "unidades".
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RennoVik.Api.Internal.Entities
{
    public class LinkingUnitsFormat
    {
        [JsonPropertyName("canal")]
        public string Channel { get; set; }

        [JsonPropertyName("email")]
        public string Email { get; set; }

        [JsonPropertyName("unidades")]
        public List<string> Units { get; set; }
    }
}
