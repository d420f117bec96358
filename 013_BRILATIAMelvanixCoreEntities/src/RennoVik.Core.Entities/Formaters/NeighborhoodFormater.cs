/*
 * Turns a neighborhood description into display text by dropping any prefix before the first
 * underscore and replacing underscores with spaces.
 */
using System;
using System.Text;

namespace RennoVik.Core.Entities.Formaters
{
    public static class NeighborhoodFormater
    {
        private const string UNDERSCORE = "_";
        private const string WHITESPACE = " ";

        public static string DescriptionFormat(string description)
        {

            if (string.IsNullOrEmpty(description))
                return string.Empty;

            var stringBuilder = new StringBuilder();

            var number = description.IndexOf(UNDERSCORE);

            // Index 0 means the text starts with an underscore, so nothing is dropped. For
            // example, "12_VILLA_SOL" becomes "VILLA SOL" and "_VILLA" becomes "VILLA".
            if (number > 0)
            {
                stringBuilder.Append(description.Substring(number));
            } else
            {
                stringBuilder.Append(description);
            }

            return stringBuilder.Replace(UNDERSCORE, WHITESPACE).ToString().Trim();

        }

    }
}
