/*
 * Body for opening a claim on a unit, with motive, description, urgency and channel.
 */
using System.Text.Json.Serialization;

namespace RennoVik.Api.Internal.Entities
{
    public class ClaimRequest
    {
        [JsonPropertyName("unidad")]
        public long Unit { get; set; }

        [JsonPropertyName("motivo")]
        public string Motive { get; set; }

        [JsonPropertyName("descripcion")]
        public string Description { get; set; }

        [JsonPropertyName("urgencia")]
        public string UrgencyLevel { get; set; }

        [JsonPropertyName("canal")]
        public string Channel { get; set; }

        /// <summary>
        /// Renders all five fields as key=value pairs in declaration order, e.g. unit=12,
        /// motive=...; null strings print as empty.
        /// </summary>
        public override string ToString()
        {
            return string.Format("unit={0}, motive={1}, description={2}, urgencyLevel={3}, channel={4}",
                Unit, Motive, Description, UrgencyLevel, Channel);
        }
    }
}
