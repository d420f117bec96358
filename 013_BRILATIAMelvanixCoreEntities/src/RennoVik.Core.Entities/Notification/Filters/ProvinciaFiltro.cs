/*
 * Province filter by country and province id. The constructor presets the FiltroBase paging to
 * page 1 with 100 items.
 */
using BRILATIA.Framework.Libreria.Comun;

namespace RennoVik.Core.Entities.Notification.Filters
{
    public class ProvinciaFiltro : FiltroBase
    {
        public int? PaisId { get; set; }
        public int? ProvinciaId { get; set; }

        public ProvinciaFiltro()
        {
            this.PageIndex = 1;
            this.PageSize = 100;
        }
    }
}
