using System;
using System.Collections.Generic;

namespace BRILATIA.Melvanix.Core.Entities
{
    /// <summary>
    /// Este objeto debería ser una cabecera, la cual posee su detalle.
    /// Cada detalle debería agruparse por Agrupador
    /// El inner join de cada agrupador debería ser por detalle.
    /// La cantidad de detalles puede ser variable por cada cabecera, no hay un valor fijo.
    /// </summary>
    public class NotificacionFiltro
    {
        public int? NotificacionFiltroId { get; set; }
        public int NotificacionFiltroTipoId { get; set; }
        public string Nombre { get; set; }
        public string Descripcion { get; set; }

        public DateTime FechaUltimaModificacion { get;set;}
        public int UsuarioIdUltimaModificacion { get; set; }

        /// <summary>
        /// The setter is private, so the list can be replaced only through SetAjustes. The
        /// constructor starts it empty.
        /// </summary>
        public List<NotificacionFiltroAjuste> Ajustes { get; private set; }

        public NotificacionFiltro()
        {
            Ajustes = new List<NotificacionFiltroAjuste>();
        }

        /// <summary>
        /// Stores the given reference as is. A null argument leaves Ajustes null, and later changes
        /// to the caller's list show up here.
        /// </summary>
        public void SetAjustes(List<NotificacionFiltroAjuste> value)
        {
            Ajustes = value;
        }
    }
}
