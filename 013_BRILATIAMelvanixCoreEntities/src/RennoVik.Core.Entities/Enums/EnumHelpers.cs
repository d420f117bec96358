/*
 * Converts between enum members and their DescriptionAttribute text, falling back to the member
 * name where no description is set.
 */
using System;
using System.ComponentModel;

namespace RennoVik.Core.Entities.Enums
{
    public static class EnumHelper
    {
        /// <summary>
        /// Returns null when T is a non-enum struct such as int. A value with no single named
        /// member, such as a combined flags value, finds no field, so its ToString text is
        /// returned.
        /// </summary>
        public static string GetDescription<T>(this T enumValue)
            where T : struct, IConvertible
        {
            if (!typeof(T).IsEnum)
                return null;

            var description = enumValue.ToString();
            var fieldInfo = enumValue.GetType()
                .GetField(enumValue.ToString());

            if (fieldInfo != null)
            {
                var attrs = fieldInfo.GetCustomAttributes(typeof(DescriptionAttribute), true);

                if (attrs != null && attrs.Length > 0)
                    description = ((DescriptionAttribute)attrs[0]).Description;
            }

            return description;
        }

        /// <summary>
        /// Matching is exact and case-sensitive. A member with a description matches only by that
        /// description, never by its name. If nothing matches, it throws ArgumentException.
        /// </summary>
        public static T GetValueFromDescription<T>(string description) where T : Enum
        {
            var type = typeof(T);
            foreach (var field in type.GetFields())
            {
                if (Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute)) is DescriptionAttribute attribute)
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
