/*
 * Offers the description-or-name enum lookup as an extension on string, so a call reads
 * text.GetValueFromDescription<T>().
 */
using System;

namespace RennoVik.Core.Entities.Extensions
{
    public static class EnumExtensions
    {

        /// <summary>
        /// Follows the same rules as EnumHelper.GetValueFromDescription. Matching is exact and
        /// case-sensitive, a member's description takes precedence over its name, and a failed
        /// lookup throws ArgumentException.
        /// </summary>
        public static T GetValueFromDescription<T>(this string description) where T : Enum
        {
            var type = typeof(T);
            foreach (var field in type.GetFields())
            {
                if (Attribute.GetCustomAttribute(field, typeof(System.ComponentModel.DescriptionAttribute)) is System.ComponentModel.DescriptionAttribute attribute)
                {
                    if (attribute.Description == description)
                        return (T)field.GetValue(null);
                }
                else
                {
                    if (field.Name == description)
                        return (T)field.GetValue(null);
                }
            }

            throw new ArgumentException("Not found.", nameof(description));
        }

    }
}
