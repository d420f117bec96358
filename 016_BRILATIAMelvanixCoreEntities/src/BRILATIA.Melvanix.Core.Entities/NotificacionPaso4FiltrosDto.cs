using System.Collections.Generic;
using System.Linq;

namespace BRILATIA.Melvanix.Core.Entities
{
    /// <summary>
    /// Este objeto está asociado al paso 4 donde se indican qué usuarios deberían recibir el mensaje y permite guardar esa información en un solo objeto.
    /// Cada NotificacionFiltroId sería un filtro distinto el cual al combinarlo se formaría una lista de usuarios que deberían recibir el mensaje.
    /// </summary>
    public class NotificacionPaso4FiltrosDto
    {
        public int NotificacionId { get; set; }
        public int UsuarioId { get; set; }
        public List<int> NotificacionFiltroIds { get; set; }
        public NotificacionPaso4FiltrosDto()
        {
            NotificacionFiltroIds = new List<int>();
        }

        /// <summary>
        /// Returns this so calls can chain, as in Add(3).Add(7). Duplicate ids are kept.
        /// </summary>
        public NotificacionPaso4FiltrosDto Add(int notificacionFiltroId)
        {
            NotificacionFiltroIds.Add(notificacionFiltroId);
            return this;
        }

        /// <summary>
        /// Needs a positive NotificacionId and UsuarioId and at least one filter id. The filter ids
        /// themselves are not range-checked.
        /// </summary>
        public bool IsValid()
        {
            if (NotificacionId <= 0)
            {
                return false;
            }

            if (UsuarioId <= 0)
            {
                return false;
            }

            if (NotificacionFiltroIds == null)
            {
                return false;
            }

            if (!NotificacionFiltroIds.Any())
            {
                return false;
            }

            return true;
        }
    }

}
