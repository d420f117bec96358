/*
 * Defines a closed set of two message types, Notificacion (1) and Aviso (2), built on the
 * framework Enumeration base, each adding a lowercase Code.
 */
using BRILATIA.Framework.Libreria.Enumeraciones;

namespace BRILATIA.Melvanix.Core.Entities.Enums
{
    public abstract class MensajeTipoEnum : Enumeration
    {

        /// <summary>
        /// The constructor is private, so only the nested classes can derive and the two static
        /// instances are the only values.
        /// </summary>
        private MensajeTipoEnum(int value, string name = null) : base(value, name) {

        }
        public abstract string Code { get; }

        public static readonly MensajeTipoEnum Notificacion = new NotificacionMensajeTipoEnum();
        public static readonly MensajeTipoEnum Aviso = new AvisoMensajeTipoEnum();

        private class NotificacionMensajeTipoEnum : MensajeTipoEnum
        {
            public NotificacionMensajeTipoEnum() : base(1, "Notificacion")
            {

            }
            public override string Code => "notificacion";
        }
        private class AvisoMensajeTipoEnum : MensajeTipoEnum
        {
            public AvisoMensajeTipoEnum() : base(2, "Aviso")
            {
            }
            public override string Code => "aviso";
        }
    }
}
