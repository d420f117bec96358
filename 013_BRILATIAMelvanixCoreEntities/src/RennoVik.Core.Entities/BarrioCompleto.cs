using RennoVik.Core.Entities.Formaters;
using RennoVik.Core.Entities.Util;

namespace RennoVik.Core.Entities
{
    public class BarrioCompleto
    {
        private string _identificador;

        public int ZonaId { get; set; }
        public string ZonaIdentificador { get; set; }
        public string ZonaDescripcion { get; set; }
        public int? BarrioId { get; set; }
        public string BarrioIdentificador { get; set; }
        public string BarrioDescripcion { get; set; }
        
        /// <summary>
        /// Todas las unidades (activas, inactivas y de baja) en este barrio.
        /// Limitado a 1000 cuando es 'Todos los barrios'.
        /// </summary>
        public int UnidadesCantidad { get; set; }
        
        /// <summary>
        /// Todas las unidades (activas, inactivas y de baja) que pertenecen a
        /// al menos un usuario que tiene o tuvo el estado 'Verificado' (HumanValidationStatus.VerifiedHuman) en este barrio.
        /// O Todas aquellas unidades que no tienen 'ningún usuario asociado' en este barrio.
        /// Si 'BarrioId' es nulo o una cadena vacía, entonces se devuelven todos los barrios.
        /// Limitado a 1000 cuando es 'Todos los barrios'.
        /// </summary>
        public int UsuariosCantidadHistorica { get; set; }
        
        /// <summary>
        /// Todas las unidades (activas, inactivas y de baja) que pertenecen a
        /// al menos un usuario que está habilitado (HumanValidationStatus.VerifiedHuman) en este barrio.
        /// Limitado a 1000 cuando es 'Todos los barrios'.
        /// </summary>
        public int UsuariosHabilitadosCantidad { get; set; }
        public string BarrioDescripcionFormateado => NeighborhoodFormater.DescriptionFormat(BarrioDescripcion);
        public string ZonaDescripcionFormateada => StringUtil.PrimeraLetraMayuscula(ZonaDescripcion);
        public string ZonaBarrioDescripcionFormateada => BarrioId.HasValue
            ? $"{ZonaDescripcionFormateada} [{ZonaIdentificador}] - {BarrioDescripcionFormateado} [{BarrioIdentificador}] (👤 {UsuariosHabilitadosCantidad})"
            : $"{ZonaDescripcionFormateada} [{ZonaIdentificador}] - Todos los barrios (👤 {UsuariosHabilitadosCantidad})";
        
        /// <summary>
        /// Propiedad utilizada para acceder al identificador posta del objecto.
        /// </summary>
        public string Identificador 
        { 
            // Always built from ZonaId and BarrioId. For example, zone 3 with neighborhood 12
            // gives "3,12", and a null BarrioId gives "3,". The value given to the setter is not
            // what the getter returns.
            get => $"{ZonaId},{BarrioId}"; 
            set => _identificador = value; 
        }
    }
}
