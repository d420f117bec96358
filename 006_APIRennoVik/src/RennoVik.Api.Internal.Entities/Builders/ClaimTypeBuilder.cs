/*
 * Extension method that turns a short claim-type code string into a ClaimTypeEnum; a null or empty
 * code throws ArgumentException.
 */
using RennoVik.Api.Internal.Entities.Enums;
using System;

namespace RennoVik.Api.Internal.Entities.Builders
{
    public static class ClaimTypeBuilder
    {
        public static ClaimTypeEnum ToClaimTypeEnum(this string type)
        {
            if (string.IsNullOrEmpty(type))
            {
                throw new ArgumentException("Type is empty");
            }
            // Case is ignored, so "tea" gives TEA_AGUAS; any unrecognized code falls to DEFAULT
            // instead of throwing.
            switch (type.ToUpper())
            {
                case "TEA":
                    return ClaimTypeEnum.TEA_AGUAS;
                case "TEC":
                    return ClaimTypeEnum.TEC_CLOACA;
                case "ADM":
                    return ClaimTypeEnum.ADM;
                default:
                    return ClaimTypeEnum.DEFAULT;
            }
        }
    }
}
