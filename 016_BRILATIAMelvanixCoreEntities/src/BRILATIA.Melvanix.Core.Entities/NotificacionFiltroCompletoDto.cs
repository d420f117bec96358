/*
 * A filter row extended with its settings list. Ajustes stays null until it is assigned.
 */
using System.Collections.Generic;

namespace BRILATIA.Melvanix.Core.Entities
{
    public class NotificacionFiltroCompletoDto : NotificacionFiltroDto
    {
        public List<NotificacionFiltroAjuste> Ajustes { get; set; }
    }
}
