/*
 * Stores one setting row of a notification filter, linked by NotificacionFiltroId. It holds a
 * string key, three int identifiers, three slots of each value type, a date range and a user id
 * range, with audit fields. The class has no logic and gives the slots no meaning.
 */
using System;

namespace BRILATIA.Melvanix.Core.Entities
{
    public class NotificacionFiltroAjuste
    {
        public int NotificacionFiltroAjusteId { get; set; }
        public int NotificacionFiltroId { get; set; }

        public string Identificador { get; set; }
        public int? Identificador1 { get; set; }
        public int? Identificador2 { get; set; }
        public int? Identificador3 { get; set; }

        public int? ValorInt1 { get; set; }
        public int? ValorInt2 { get; set; }
        public int? ValorInt3 { get; set; }
        public long? ValorBigInt1 { get; set; }
        public long? ValorBigInt2 { get; set; }
        public long? ValorBigInt3 { get; set; }
        public string ValorVarchar1 { get; set; }
        public string ValorVarchar2 { get; set; }
        public string ValorVarchar3 { get; set; }
        public decimal? ValorDecimal1 { get; set; }
        public decimal? ValorDecimal2 { get; set; }
        public decimal? ValorDecimal3 { get; set; }
        public DateTime? ValorFecha1 { get; set; }
        public DateTime? ValorFecha2 { get; set; }
        public DateTime? ValorFecha3 { get; set; }
        /// <summary>
        /// Bit slots are bytes here, not the bool? used by Mensaje, so they hold numbers rather
        /// than true or false.
        /// </summary>
        public byte? ValorBit1 { get; set; }
        public byte? ValorBit2 { get; set; }
        public byte? ValorBit3 { get; set; }
        public string ValorJson1 { get; set; }
        public string ValorJson2 { get; set; }
        public string ValorJson3 { get; set; }

        /// <summary>
        /// The date range is non-nullable, so an unset date is DateTime.MinValue; the user id range
        /// may be null.
        /// </summary>
        public DateTime FechaDesde { get; set; }
        public DateTime FechaHasta { get; set; }

        public int? UsuarioIdDesde { get; set; }
        public int? UsuarioIdHasta { get; set; }

        public DateTime FechaUltimaModificacion { get; set; }
        public int UsuarioIdUltimaModificacion { get; set; }
    }
}
