/*
 * Defines a closed set of three notification action types: no action (1), external link (2) and
 * unit number (3). Each is a singleton subclass that supplies a value and a display name to the
 * Enumeration base and a hyphenated Code.
 */
using BRILATIA.Framework.Libreria.Enumeraciones;

namespace BRILATIA.Melvanix.Core.Entities.Enums
{
    public abstract class NotificacionAccionTipoEnum  : Enumeration
    {
        public abstract string Code { get; }


        /// <summary>
        /// The constructor is private, so outside code cannot add members and compares against the
        /// three static fields below.
        /// </summary>
        private NotificacionAccionTipoEnum(int value, string name = null) : base(value, name)
        {
        }

        /// <summary>
        /// Each field holds the only instance of its private nested class.
        /// </summary>
        public static readonly NotificacionAccionTipoEnum SinAccion = new SinAccionNotificacionAccionTipoEnum();
        public static readonly NotificacionAccionTipoEnum EnlaceExterno = new EnlaceExternoNotificacionAccionTipoEnum();
        public static readonly NotificacionAccionTipoEnum NumeroUnidad = new NumeroUnidadNotificacionAccionTipoEnum();

        private class SinAccionNotificacionAccionTipoEnum : NotificacionAccionTipoEnum
        {
            public SinAccionNotificacionAccionTipoEnum() : base(1, "Sin acción")
            {

            }
            public override string Code => "sin-accion";
        }
        private class EnlaceExternoNotificacionAccionTipoEnum : NotificacionAccionTipoEnum
        {
            public EnlaceExternoNotificacionAccionTipoEnum() : base(2, "Enlace Externo")
            {
            }
            public override string Code => "enlace-externo";
        }

        private class NumeroUnidadNotificacionAccionTipoEnum  : NotificacionAccionTipoEnum 
        {
            public NumeroUnidadNotificacionAccionTipoEnum() : base(3, "Número Unidad")
            {
            }
            public override string Code => "numero-unidad";
        }


    }
}
