using RennoVik.Core.Entities.Formaters;
using System;

namespace RennoVik.Core.Entities
{
    /// <summary>
    /// Representa el valor asociado a una unidad (Nro. de cliente).
    /// </summary>
    public class Unit : Pagination
    {
        /// <summary>
        /// Inherits TotalFilas from Pagination, so each unit row also carries the total count for
        /// its query.
        /// </summary>
        public int UnidadId { get; set; }
        public int ClienteId { get; set; }
        public long Numero { get; set; }
        public string Alias { get; set; }
        public DateTime? Fecha { get; set; }

        /// <summary>
        /// De ser posible muestra el alias, sino, el numero de cliente.
        /// Cuando se muestra el alias, al lado aparece el numero de cliente, entre paréntesis.
        /// </summary>
        public string Descripcion
        {
            get
            {
                if (!string.IsNullOrEmpty(Alias))
                {
                    return $"{Alias} ({Numero})";
                }
                return $"{Numero}";
            }
        }

        /// <summary>
        /// Returns the alias alone when present, for example "Casa". Descripcion gives "Casa (123)"
        /// for the same unit, and without an alias both give "123".
        /// </summary>
        public string DescripcionFormateada
        {
            get
            {
                if (!string.IsNullOrEmpty(Alias))
                {
                    return $"{Alias}";
                }
                return $"{Numero}";
            }
        }

        public string Categoria { get; set; }
        public string Situacion { get; set; }
        public string Reparto { get; set; }
        public string Direccion { get; set; }
        public int? BarrioId { get; set; }
        public string BarrioIdentificador { get; set; }
        public string BarrioDescripcion { get; set; }
        public string BarrioDescripcionFormateado => NeighborhoodFormater.DescriptionFormat(BarrioDescripcion);
        /// <summary>
        /// Checks the description text, while TieneBarrio checks BarrioId, so the two can disagree.
        /// </summary>
        public bool PoseeBarrio => string.IsNullOrEmpty(BarrioDescripcion) ? false : true;

        /// <summary>
        /// Dirección de la unidad + nombre de la zona.
        /// En caso de no tener dirección, solo se muestra la zona.
        /// </summary>
        public string DireccionZonaDescripcion
        {
            get
            {
                // With no address, only the zone is shown, and it may be empty. With both empty
                // the result is "", and PoseeDireccionZonaDescripcion is then false.
                if (string.IsNullOrEmpty(Direccion))
                {
                    return $"{ZonaDescripcionFormateada}";
                }
                else if (string.IsNullOrEmpty(ZonaDescripcionFormateada))
                {
                    return $"{Direccion}";
                }
                return $"{Direccion} - {ZonaDescripcionFormateada}";
            }
        }

        public bool PoseeDireccionZonaDescripcion => string.IsNullOrEmpty(DireccionZonaDescripcion) ? false : true;
        
        public int? ZonaId { get; set; }
        public string ZonaIdentificador { get; set; }
        public string ZonaDescripcion { get; set; }
        public string ZonaDescripcionFormateada => ZoneFormater.DescríptionFormat(ZonaDescripcion);
        public string Email { get; set; }
        public string EmailAlternativo { get; set; }
        public string EmailAutogestion { get; set; }
        public bool TieneZona => ZonaId.HasValue;
        public bool TieneBarrio => BarrioId.HasValue;
        /// <summary>
        /// True when either id is null. The descriptions are not consulted.
        /// </summary>
        public bool FaltaZonaOBarrio => !TieneBarrio || !TieneZona;
    }
}
