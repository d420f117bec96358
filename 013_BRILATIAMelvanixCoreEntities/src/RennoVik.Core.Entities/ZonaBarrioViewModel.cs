namespace RennoVik.Core.Entities
{
    /// <summary>
    /// Objetivo: Mapear correctamente los resultados del sp consultar_zonas_barrio_paginada y consultar_zona_barrio_por_descripcion obsoleto
    /// </summary>
    public class ZonaBarrioViewModel
    {
        public int ZonaId { get; set; }
        /// <summary>
        /// Nullable so that a zone row without a neighborhood can be read. ZonaId is always
        /// present.
        /// </summary>
        public int? BarrioId { get; set; }
        public string Descripcion { get; set; }
        public string ZonaIdentificador { get; set; }
        public string ZonaDescripcion { get; set; }

    }
}
