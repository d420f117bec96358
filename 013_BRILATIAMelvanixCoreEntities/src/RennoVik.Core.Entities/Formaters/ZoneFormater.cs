/*
 * Formats a zone description by turning every underscore into a space and trimming the ends, so
 * "ZONA_NORTE_" becomes "ZONA NORTE". Null or empty input gives an empty string.
 */
using System;
using System.Text;

namespace RennoVik.Core.Entities.Formaters
{
    public static class ZoneFormater
    {

        private const string UNDERSCORE = "_";
        private const string WHITESPACE = " ";

        public static string DescríptionFormat(string description)
        {

            if (string.IsNullOrEmpty(description))
                return string.Empty;

            var stringBuilder = new StringBuilder(description);

            return stringBuilder.Replace(UNDERSCORE, WHITESPACE).ToString().Trim();

        }

    }
}
