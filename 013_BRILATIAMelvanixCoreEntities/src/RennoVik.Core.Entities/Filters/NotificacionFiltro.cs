/*
 * Criteria for notification messages: ids, identifier strings, status flags and a date range, on
 * top of FiltroBase.
 */
using BRILATIA.Framework.Libreria.Comun;
using System;

namespace RennoVik.Core.Entities.Filters
{

    public class NotificacionFiltro : FiltroBase
    {

        public int? MensajeId { get; set; }

        public string Identificador { get; set; }

        public string Identificador1 { get; set; }

        public string Identificador2 { get; set; }

        public string Identificador3 { get; set; }

        public int? UsuarioId { get; set; }

        /// <summary>
        /// Nullable bools allow three states, so an unset flag is distinct from false.
        /// </summary>
        public bool? Notificado { get; set; }
        
        public bool? Leido { get; set; }
        
        public bool? MeGusta { get; set; }
        
        public bool? Favorito { get; set; }

        public bool? Despachado { get; set; }

        public DateTimeOffset? FechaDesde { get; set; }
        
        public DateTimeOffset? FechaHasta { get; set; }

    }

}
