/*
 * Reply holding two claim lists, under "reclamos_vp" and "reclamos"; either stays null when its
 * key is absent.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RennoVik.Api.Internal.Entities
{
    public class ClaimListResponse
    {
        public ClaimListResponse()
        { }

        [JsonPropertyName("reclamos_vp")]
        public List<Claim> PublicClaims { get; set; }

        [JsonPropertyName("reclamos")]
        public List<Claim> UnitClaims { get; set; }
    }
}
