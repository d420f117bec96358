/*
 * Wraps the list of available claim formalities read from the "reclamos_disponibles" key.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RennoVik.Api.Internal.Entities
{
    public class ClaimAvailableResponse
    {
        [JsonPropertyName("reclamos_disponibles")]
        public List<ClaimFormality> ClaimFormalities { get; set; }
    }
}
