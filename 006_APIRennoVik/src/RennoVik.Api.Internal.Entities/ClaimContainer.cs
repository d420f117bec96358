/*
 * Groups a list of claims with an EnableClaim flag read from "habilita_reclamo".
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RennoVik.Api.Internal.Entities
{
    public class ClaimContainer
    {
        [JsonPropertyName("habilita_reclamo")]
        public bool EnableClaim { get; set; }

        [JsonPropertyName("reclamos")]
        public List<Claim> Claims { get; set; }

        public ClaimContainer()
        {
            Claims = new List<Claim>();
        }

        /// <summary>
        /// Counts the current list. The constructor starts it empty, but setting Claims to null
        /// makes this throw.
        /// </summary>
        public int ClaimsCount
        {
            get
            {
                return Claims.Count;
            }
        }
    }
}
