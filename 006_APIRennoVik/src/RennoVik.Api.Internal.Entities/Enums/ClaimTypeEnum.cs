/*
 * Claim categories, each carrying a Description attribute that EnumExtension.ObtenerDescripcion
 * returns as display text.
 */
using System.ComponentModel;

namespace RennoVik.Api.Internal.Entities.Enums
{
    public enum ClaimTypeEnum
    {
        [DescriptionAttribute("Agua")]
        TEA_AGUAS,
        [DescriptionAttribute("Cloaca")]
        TEC_CLOACA,
        [DescriptionAttribute("Administrativo")]
        ADM,
        /// <summary>
        /// ClaimTypeBuilder returns this for unrecognized codes.
        /// </summary>
        [DescriptionAttribute("S/D")]
        DEFAULT,
    }
}
