/*
 * One claim type on offer, with its raw type code, motive, urgency and description.
 */
using RennoVik.Api.Internal.Entities.Builders;
using RennoVik.Api.Internal.Entities.Enums;
using RennoVik.Api.Internal.Entities.Extensions;
using System.Text.Json.Serialization;

namespace RennoVik.Api.Internal.Entities
{
    public class ClaimFormality
    {
        [JsonPropertyName("tpo_tram")]
        public string Type { get; set; }

        [JsonPropertyName("motivo")]
        public string Motive { get; set; }

        [JsonPropertyName("urgencia")]
        public string UrgencyLevel { get; set; }

        [JsonPropertyName("descripcion")]
        public string Description { get; set; }

        /// <summary>
        /// Recomputed on every read by passing the raw Type string to
        /// ClaimTypeBuilder.ToClaimTypeEnum; nothing is cached.
        /// </summary>
        public ClaimTypeEnum ClaimType
        {
            get
            {
                return ClaimTypeBuilder.ToClaimTypeEnum(Type);
            }
        }

        /// <summary>
        /// Passes ClaimType to the ObtenerDescripcion extension, so the result follows whatever
        /// Type holds at read time.
        /// </summary>
        public string ClaimTypeDescription
        {
            get
            {
                return ClaimType.ObtenerDescripcion();
            }
        }
    }
}
