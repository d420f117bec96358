/*
 * Wraps the list of per-period consumptions read from the "consumo" key.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RennoVik.Api.Internal.Entities
{
    public class ConsumptionResponse
    {
        [JsonPropertyName("consumo")]
        public List<Consumption> Consumptions { get; set; }
    }
}
