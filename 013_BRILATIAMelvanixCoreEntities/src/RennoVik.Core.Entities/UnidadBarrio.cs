using System;

namespace RennoVik.Core.Entities
{
    /// <summary>
    /// Representa el valor de la relación 1 a 1 entre una unidad con un barrio.
    /// </summary>
    public class UnidadBarrio
    {
        public int UnidadBarrioId { get; set; }
        public int UnidadId { get; set; }
        public string UnidadNumero { get; set; }
        /// <summary>
        /// The identifiers before and after the change, held as text rather than ids.
        /// </summary>
        public string BarrioIdentificadorAnterior { get; set; }
        public string BarrioIdentificadorNuevo { get; set; }
        public DateTime FechaCreacion { get; set; }
        public DateTime FechaUltimaModificacion { get; set; }
    }
}
