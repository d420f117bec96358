/*
 * Wraps the "unidades" JSON array, keeping each entry as an unparsed JsonElement.
 */
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RennoVik.Api.Internal.Entities
{
    public class UnitList
    {
        [JsonPropertyName("unidades")]
        public List<JsonElement> Units { get; set; }
    }
}
