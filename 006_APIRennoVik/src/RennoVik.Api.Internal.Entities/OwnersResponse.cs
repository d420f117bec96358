/*
 * A unit with its list of Owners strings, read from the "razon" key.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RennoVik.Api.Internal.Entities
{
    public class OwnersResponse
    {
        [JsonPropertyName("unidad")]
        public string Unit { get; set; }

        [JsonPropertyName("razon")]
        public List<string> Owners { get; set; }
    }
}
