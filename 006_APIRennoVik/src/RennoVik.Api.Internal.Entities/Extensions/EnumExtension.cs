/*
 * Adds a display-text lookup to any enum value, read through reflection.
 */
using System;
using System.Reflection;
using System.ComponentModel;

namespace RennoVik.Api.Internal.Entities.Extensions
{
    public static class EnumExtension
    {
        public static string ObtenerDescripcion(this Enum valor)
        {
            // Finds the field named by the value and reads its Description attribute, so
            // ClaimTypeEnum.ADM gives "Administrativo"; a member without the attribute falls back
            // to its name.
            DescriptionAttribute[] atributos = (DescriptionAttribute[])valor.GetType().GetField(valor.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false);
            return atributos != null && atributos.Length > 0 ? atributos[0].Description : valor.ToString();
        }
    }
}
