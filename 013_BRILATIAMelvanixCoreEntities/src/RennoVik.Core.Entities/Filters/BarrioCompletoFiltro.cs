/*
 * Filter criteria by zone id and zone description, extending FiltroBase.
 */
using BRILATIA.Framework.Libreria.Comun;

namespace RennoVik.Core.Entities.Filters
{
    public class BarrioCompletoFiltro : FiltroBase
    {
        public int ZonaId { get; set; }

        public string ZonaDescripcion { get; set; }
    }
}
