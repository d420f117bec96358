/*
 * Describes the action attached to a notification, with copies of its type's name, description and
 * key and free-form Metadata. IsValid checks the pieces that the chosen type needs.
 */
using System;

namespace BRILATIA.Melvanix.Core.Entities
{
    public class NotificacionAccion
    {
        public int? NotificacionAccionId { get; set; }
        public int NotificacionAccionTipoId { get; set; }
        public string NotificacionAccionTipoNombre { get; set; }
        public string NotificacionAccionTipoDescripcion { get; set; }
        public string NotificacionAccionTipoClave { get; set; }
        public int NotificacionId { get; set; }
        public bool TieneAccion { get; set; }
        public string Metadata { get; set; }
        public DateTime FechaUltimaModificacion { get; set; }
        public int UsuarioIdUltimaModificacion { get; set; }

        /// <summary>
        /// Fails when NotificacionId is 0 or below. When TieneAccion is true and the type is
        /// EnlaceExterno or NumeroUnidad, Metadata must be non-null, though an empty string passes.
        /// Other types, or TieneAccion false, need no Metadata.
        /// </summary>
        public bool IsValid
        {
            get
            {
                if (NotificacionId <= 0)
                {
                    return false;
                }

                if (TieneAccion)
                {
                    if (NotificacionAccionTipoId == Enums.NotificacionAccionTipoEnum.EnlaceExterno.Value
                        || NotificacionAccionTipoId == Enums.NotificacionAccionTipoEnum.NumeroUnidad.Value )
                    {
                        if (Metadata == null)
                        {
                            return false;
                        }
                    }
                }

                return true;
            }
        }
    }
}
