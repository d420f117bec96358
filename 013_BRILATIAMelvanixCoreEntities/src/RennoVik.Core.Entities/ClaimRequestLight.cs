/*
 * Light claim request that carries a unit, a motive and an urgency level, serialized to JSON under
 * the lower camelCase names set by the attributes.
 */
using System.Text.Json.Serialization;

namespace RennoVik.Core.Entities 
{
    public class ClaimRequestLight
    {
        [JsonPropertyName("unit")]
        public long Unit { get; set; }

        [JsonPropertyName("motive")]
        public string Motive { get; set; }

        [JsonPropertyName("urgencyLevel")]
        public string UrgencyLevel { get; set; }

        public override string ToString() 
        {
            // Gives a key=value summary, e.g. unit=12, motive=Leak, urgencyLevel=High.
            return $"unit={Unit}, motive={Motive}, urgencyLevel={UrgencyLevel}";
        }
    }
}
