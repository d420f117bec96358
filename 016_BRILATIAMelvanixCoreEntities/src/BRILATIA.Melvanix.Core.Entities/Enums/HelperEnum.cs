/*
 * Holds a description and a lowercase key for each of seven movement states: draft, scheduled
 * send, sending in progress, sent, error, cancelled and disabled.
 */
namespace BRILATIA.Melvanix.Core.Entities.Enums
{
    public static class MovimientoEstadoTipoEnumDetail
    {
        /// <summary>
        /// Each state pairs a readable Spanish description with a hyphenated key, for example
        /// "Envio programado" with "pendiente-envio".
        /// </summary>
        private const string BORRADOR_DESCRIPCION = "En borrador";
        private const string BORRADOR_CLAVE = "borrador";

        private const string PENDIENTE_DESCRIPCION = "Envio programado";
        private const string PENDIENTE_CLAVE = "pendiente-envio";

        private const string ENVIO_PROGRESO_DESCRIPCION = "Envio en progreso";
        private const string ENVIO_PROGRESO_CLAVE = "envio-progreso";

        private const string ENVIADA_DESCRIPCION = "Enviada";
        private const string ENVIADA_CLAVE = "enviada";

        private const string ERROR_DESCRIPCION = "Error";
        private const string ERROR_CLAVE = "error";

        private const string CANCELADA_DESCRIPCION = "Cancelada";
        private const string CANCELADA_CLAVE = "cancelada";

        private const string DESHABILITADA_DESCRIPCION = "Deshabilitada";
        private const string DESHABILITADA_CLAVE = "deshabilitada";
    }
}
